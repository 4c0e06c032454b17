/*
 * When a runner-tagged collider enters this trigger, tells the main camera's CameraTrick to
 * rotate.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour 
{
	public float deltaEulerAngles = 30; 
	public float duration = 2; 
	void OnTriggerEnter(Collider other) 
	{
		if( other.CompareTag(TagManager.Runner) ) 
		{
			Camera.main.GetComponent<CameraTrick>().CameraRotate(duration, deltaEulerAngles);
		}
	}
}
