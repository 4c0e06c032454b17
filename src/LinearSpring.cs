/*
 * Holds waypoint transforms together with duration, curve flag and camera trick type, and returns
 * their world positions and the trick's name.
 */
using UnityEngine;

public class LinearSpring : MonoBehaviour {
	public Transform[] wayPoints;
	public float duration;
	public bool useCurve;
	public CameraTrickMethord cameraTrickType;

	public Vector3[] GetWayPoints() {
		Vector3[] result = new Vector3[wayPoints.Length];
		int index = 0;
		
		foreach(Transform t in wayPoints) {
			result[index] = t.position;
			index ++;
		}	
		
		return result;
	}

	/// <summary>
	/// Returns positions from startIndex onward; for example, 5 waypoints with startIndex 2 give
	/// the points at 2, 3 and 4. startIndex must lie in 0..Length.
	/// </summary>
	public Vector3[] GetWayPoints(int startIndex) {
		Vector3[] result = new Vector3[wayPoints.Length];
		int index = 0;
		
		foreach(Transform t in wayPoints) {
			result[index] = t.position;
			index ++;
		}

		Vector3[] ret = new Vector3[wayPoints.Length - startIndex];
		index = 0;
		for(;index < ret.Length;index++){
			ret[index] = result[index + startIndex];
		}	
		
		return ret;
	}

	public string GetCameraTrickName() {
		int index = (int) cameraTrickType;
		// Enum values past the end of CameraTrick.trickName yield an empty string.
		if(index < CameraTrick.trickName.Length)
			return CameraTrick.trickName [index];
		return string.Empty;
	}
}
