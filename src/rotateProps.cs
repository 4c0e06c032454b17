using UnityEngine;
public class RotateProps : MonoBehaviour {
    public float rotationSpeed = 100;
    void Start () {
	}
	void Update () {
        // Spins around local Z by rotationSpeed degrees per second.
        transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * rotationSpeed);
	}
}
