/*
 * Trigger that, when the runner enters, tells the main camera's CameraTrick either to zoom toward
 * the runner or to zoom out and turn, chosen by type.
 */
using UnityEngine;

public class CameraTutorial : MonoBehaviour
{
	private static int TYPE_ZOOMIN = 1;
    private static int TYPE_ZOOMOUT = 2;

    public int type;
    public float deltaEulerAngles = 30f;
    public float duration = 2.0f;
	
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
			
			// Type 1 aims at (-1.2, 0.1, 0) from the runner and narrows the view by 20 over 0.5 s.
			// Type 2 widens the view and turns the camera 25 degrees. Any other value does
			// nothing.
			if(type == TYPE_ZOOMIN)
			{
            	Camera.main.GetComponent<CameraTrick>().ZoomInToTarget2(other.transform,-1.2f,0.1f,0f, 0.5f, 20);
			}
			else if (type == TYPE_ZOOMOUT)
			{
				Camera.main.GetComponent<CameraTrick>().ZoomOut(0.5f, 15);
        		Camera.main.GetComponent<CameraTrick>().CameraRotate(0.5f, 25);
			}
        }
    }
}
