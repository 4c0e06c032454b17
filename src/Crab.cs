using UnityEngine;

public class Crab : SimpleMonster {

	public bool patrol = true;
	public float patrolRadius = 0.1f;
	
	private Vector3 leftDest;
	private Vector3 rightDest;
	private int direction;
	private float speed;
	
	private AnimationState animWalk;
	
	// Use this for initialization
	void Start () {
		animWalk 				= animation["walk"];
		animWalk.wrapMode		= WrapMode.Loop;
		
		if(patrol)
		{
			// Patrol endpoints are fixed from the spawn position, patrolRadius to each side along
			// x.
			leftDest = transform.position + new Vector3(-patrolRadius, 0, 0);
			rightDest = transform.position + new Vector3(patrolRadius, 0, 0);
			direction 	 = 1;
			speed 	 = 0.1f;
			animation.Play(animWalk.name);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(patrol)
		{
			// direction 1 heads to leftDest and 0 heads to rightDest. MoveTowards lands exactly on
			// the target, so the equality test is what flips the direction.
			if(direction == 1)
			{
				if(transform.position != leftDest)
				{
					transform.position = Vector3.MoveTowards(transform.position, leftDest, speed*Time.deltaTime);
				}
				else
				{
					direction = 0;
				}
			}
			else
			{
				if(transform.position != rightDest)
				{
					transform.position = Vector3.MoveTowards(transform.position, rightDest, speed*Time.deltaTime);
				}
				else
				{
					direction = 1;
				}
			}
		}
	}
}
