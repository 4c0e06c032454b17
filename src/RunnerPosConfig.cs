/*
 * Four static, writable start positions; any code can read or overwrite them, and changes are
 * shared.
 */
using UnityEngine;

 
public class RunnerPosConfig {

	public static Vector3 streetStartPos=new Vector3(-0.146f,0.27f,0);
 	
	public static Vector3 forestStartPos=new Vector3(-1.8f,0.36f,1);
	
	public static Vector3 desertStartPos=new Vector3(-2f,0.3f,1);
	
	public static Vector3 dungeonStartPos=new Vector3(0.5f,0.44f,1f);

}
