/*
 * Spins the camera on its own up axis and orbits it around target about world up, then moves it
 * along the line from target to keep the distance captured at Start.
 */
using UnityEngine;

public class EffectCamera : MonoBehaviour {
	

	public Transform target;
	private Vector3 point;
	private float speedMod = 10.0f;
	public float DesiredMoonDistance;
	public float RotationSpeed = 100;
	public float OrbitSpeed = 50;
	 
	
	void Start()
	{
		point = target.transform.position;
		DesiredMoonDistance = Vector3.Distance(target.position, transform.position);
	}
	
	void Update()
	{
		transform.Rotate(Vector3.up, RotationSpeed * Time.deltaTime, Space.Self);
		transform.RotateAround(target.position, Vector3.up, 	OrbitSpeed * Time.deltaTime);
		
		float curDist = Vector3.Distance(target.position, transform.position);
		
		Vector3 dis = transform.position - target.position;
		
		// Radial correction: with a desired distance of 10 and a current distance of 10.2, the
		// camera moves 0.2 toward the target.
		transform.position += (DesiredMoonDistance - curDist) * dis.normalized;
	}
}
