/*
 * Flying enemy that appears 30 units ahead of and 2 above the runner and closes in each frame.
 * Once near, it holds 0.5 ahead of the runner with a sine bob and eases its rotation toward 90
 * degrees about y. Hurt and Die switch to their clips and set flags that stop all movement in
 * Update.
 */
using UnityEngine;
using PathologicalGames;

public class QteDuhuane : MonoBehaviour {

	public static int ENTER_SCENE = 0;
	private AnimationState animFly1;
	private AnimationState animFly2;
	private AnimationState animFly3;
	private AnimationState animHurt;
	private AnimationState animDie;
	
	private Runner runner;
	private Transform runnerTrans;
	private Vector3 ownpos;
	private Vector3 runnerPos;
	private Vector3 eulerangel;
	private float yoffsetRadian;
	private bool  bHurt; // have attack runner , means qte has been called
	private bool  bDie;
	// Use this for initialization
	void Start () {
		animFly1       = animation["fly1"];
		animFly2 	   = animation["fly2"];
		animFly3       = animation["fly3"];
		animHurt       = animation["hurt"];
		animDie        = animation["die"];
		
		animFly1.wrapMode  = WrapMode.Loop;
		animFly2.wrapMode  = WrapMode.Loop;
		animFly3.wrapMode  = WrapMode.Loop;
		animHurt.wrapMode  = WrapMode.Default;
		animDie.wrapMode   = WrapMode.Default;
		
		GameObject runnerObject = GameObject.FindGameObjectWithTag(TagManager.Runner);
		runner      = runnerObject.GetComponent<Runner>();
		runnerTrans = runner.transform;
		Vector3 pos = runner.transform.position;
		
		transform.position = new Vector3(pos.x+30.0f, pos.y+2.0f, pos.z);
		
		eulerangel  = new Vector3(0,90.0f,0);
		
		animation.Play(animFly1.name);
		
		yoffsetRadian = 0.0f;
		
		bHurt = false;
		bDie = false;
	}
    
	public void Hurt()
	{
		Debug.Log("dhe hurt");
		animation.Play(animHurt.name);
		bHurt = true;
	}
	
	public void Die()
	{

		animation.CrossFade(animDie.name);
		bDie = true;
	}
	// Update is called once per frame
	void Update () {
	
		if(bHurt || bDie)
		{
			return;
		}
		
		if((transform.position.x - runnerTrans.position.x) > 0.5f)
		{
			// Lerp with a factor of 2 times deltaTime covers that share of the remaining gap each
			// frame, so the approach slows as it nears; at 60 fps each frame closes about 3.3% of
			// the distance.
			transform.position = Vector3.Lerp(transform.position,runnerTrans.position,2.0f*Time.deltaTime);
		}
		else
		{
			ownpos.x = runnerTrans.position.x + 0.5f;
			// The phase grows by 0.1 per frame rather than per second, so the bob's rate follows
			// frame rate; y stays between 0.35 and 0.65.
			yoffsetRadian += 0.1f;
			ownpos.y = 0.5f+Mathf.Sin(yoffsetRadian)*0.15f;
			ownpos.z = runnerTrans.position.z;
			transform.position = ownpos;
			transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles,eulerangel,3.0f*Time.deltaTime);
		}
	}
}
