using UnityEngine;

public class DeerPill : MonoBehaviour {
	// Use this for initialization
	void Start () {
			
		// Only the listed characters can see this pill; for any other character, it and its parent
		// are hidden.
		if (Runner.id != "Slowpoke"&&Runner.id!="Panda_super")
		{
			this.gameObject.SetActive(false);
			this.transform.parent.gameObject.SetActive (false);
		}
				
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, Time.deltaTime*50, 0);

	}
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{



			// The whole parent holder is removed when the runner collects the pill.
			Destroy(this.transform.parent.gameObject);
		}
	}
}
