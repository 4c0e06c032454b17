/*
 * Moves a monster along the x axis in reaction to trigger contacts. A runner entering its trigger
 * starts a slow approach toward negative x when moveForward is set. A deer entering it starts the
 * Escape coroutine, which shows the mark, turns the monster, crossfades to the run clip and then
 * sets bEscape so FixedUpdate moves it toward positive x.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic ;

public class SimpleMonster : MonoBehaviour {
	
	public float moveSpeed = 1.0f ;
	public bool moveForward ;
	public GameObject amazedMark ;
	
	AnimationState animRun ;
	bool bEscape ;
	bool enterRange ;
	protected void Start () {
		animRun = animation [ "run" ] ;
		if( animRun != null )
		{
			animRun.wrapMode = WrapMode.PingPong ;
		}
	}
	
	protected void FixedUpdate () {
		if (bEscape){
			//转身逃离
			if (animRun != null && animation.IsPlaying (animRun.name))
			{
				// Moves only while the run clip plays, at moveSpeed units per second; moveSpeed 1
				// with a 0.02 fixed step adds 0.02 per step.
				transform.position += new Vector3 (Time.fixedDeltaTime * moveSpeed , 0 , 0 );
			}
			
		}//慢慢逼近
		else if (moveForward && enterRange)
		{
			transform.position -= new Vector3 (Time.fixedDeltaTime * moveSpeed , 0 , 0 );
		}
		
	}
	
	protected void OnTriggerEnter( Collider other )
	{
		if(other.CompareTag(TagManager.Runner))
		{
			enterRange = true ;
			if(animRun != null && moveForward )
			{
				animation.Play( animRun.name ) ;
			}
		}
		if( other.CompareTag(TagManager.Deer) )
		{
			//逃走
			if( animation["run"]!= null )
			{
				StartCoroutine( Escape() ) ;
			}
		}
	}
	
	public void HandleDestroyBlock( )
	{
		// Destroy takes effect after this frame, so the collider is still readable below.
		Destroy(this.gameObject);
		
		Transform explosion = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn( "baozha" ) ;
		explosion.position = collider.bounds.center  + new Vector3(0,0.1f,-collider.bounds.size.x*0.5f) ;
		collider.enabled = false;
		SoundManager.PlayExposionSound() ;
	}
	
	/// <summary>
	/// 逃跑
	/// </summary>
	/// <returns>The run away.</returns>
	IEnumerator Escape( )
	{
		//显示抓狂表情 
		if( amazedMark != null )
		{
			amazedMark.SetActive( true );
			float amazedMarkDuration = amazedMark.GetComponent<AmazedMark>().timer;
			// Waits the mark's own timer before turning away.
			yield return new WaitForSeconds( amazedMarkDuration );

		}
		
		float turnbackDuration = 0.3f;
		HOTween.To (transform, turnbackDuration, new TweenParms ().Prop ("localEulerAngles", new Vector3 (0, 90, 0)));
		yield return new WaitForSeconds(turnbackDuration);
		
		//将怪物移动状态设置为 逍遥法外
		if( animation[ "run" ]!= null  )
		{
			animRun = animation["run"];
			animRun.wrapMode = WrapMode.PingPong ;
			animation.CrossFade( animRun.name ) ;
		}
		bEscape = true ;
		yield return null ;
	}
	
}
