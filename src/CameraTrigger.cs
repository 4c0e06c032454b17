using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
	public float zoffset ;
	public float yoffset = 0.8f;
	public float duration = 1f;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
            // Passes this trigger's y/z offsets and duration to the main camera's CameraTrack with
            // a last argument of 0.
            Camera.main.GetComponent<CameraTrack>().MoveCameraY(yoffset, zoffset, duration, 0f);
        }
    }
}
