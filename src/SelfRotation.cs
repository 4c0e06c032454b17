/*
 * Spins the object continuously about one local axis chosen by Axis_my, converted to a vector in
 * Start.
 */
using UnityEngine;

public class SelfRotation : MonoBehaviour {
    public enum Axis{
		Vector3_up,
		Vector3_right,
		Vector3_forward
	}
	public Axis Axis_my = Axis.Vector3_forward;
	public float speed = 150;

    private Vector3 rotationAxis;
	bool isVisible = true;

    void Start () {

		switch (Axis_my) {
		case Axis.Vector3_forward:
			rotationAxis = Vector3.forward;
			break;
		case Axis.Vector3_right:
			rotationAxis = Vector3.right;
			break;
		case Axis.Vector3_up:
			rotationAxis = Vector3.up;
			break;
		}
	}
	
	void FixedUpdate () {
		if (isVisible) {
			// speed is degrees per second; the minus sign reverses the turn direction.
			transform.Rotate (rotationAxis, -Time.deltaTime * speed);
		}
	}
}
