using UnityEngine;

/// <summary>
/// Keeps this object's x ten units behind the camera; y and z stay unchanged.
/// </summary>
public class WaterFollow : MonoBehaviour {
    
    private GameObject mainCamera;
    
	// Use this for initialization
	void Start () {
        // Looked up once, so a camera tagged MainCamera must exist when Start runs.
        mainCamera = GameObject.FindWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
        
        // camera pos
        float moveDistance = mainCamera.transform.position.x - 10;
        // new pos
        Vector3 newPos = transform.position;
        newPos.x = moveDistance;
        transform.position = newPos;
        
        
	}
}
