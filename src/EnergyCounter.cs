using UnityEngine;

public class EnergyCounter : MonoBehaviour {

	private float startTime;
	// the interval between two second , (10 minute)
	private float interval;

	void Awake() {
		// Survives scene loads, so the refill timer keeps counting across scenes.
		DontDestroyOnLoad(transform.gameObject);
	}

	// Use this for initialization
	void Start () {
		startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {

		// Nothing refills while energy is 10 or more, and the clock restarts then.
		if(GameData.EnergyNum >= 10){
			startTime = Time.realtimeSinceStartup;
		}else{
			interval = Time.realtimeSinceStartup - startTime;

			// One point every 600 seconds (10 minutes) of real time, regardless of Time.timeScale.
			if(interval > 600){
				Debug.Log("interval "+interval);
				GameData.EnergyNum++;
				startTime = Time.realtimeSinceStartup;
				GameEventManager.TriggerUpdateEngergy();
			}
		}
	}
}
