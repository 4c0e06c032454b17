/*
 * A spinning pickup. Unless Runner.id matches one of four listed values, it hides itself and its
 * parent at start; otherwise it spins, and a Runner-tagged collider touching it destroys the
 * parent.
 */
using UnityEngine;

public class BearPill : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		if (Runner.id != "StrongPig"&&Runner.id!="Panda_bfx"&&Runner.id!="Panda_zzx"&&Runner.id!="Panda_ldx")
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



			// Destroying the parent removes this pickup along with it.
			Destroy(this.transform.parent.gameObject);
		}
	}
}
