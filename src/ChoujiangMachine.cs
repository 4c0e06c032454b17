/*
 * Plays a shake-then-showball sequence on the legacy Animation component and shows one randomly
 * chosen ball from resultBall during showball. PlayCacha picks the ball and queues the clips.
 * Update polls the clip states each frame to set the running flag and the ball visibility.
 */
using UnityEngine;

public class ChoujiangMachine : MonoBehaviour {
	
	private AnimationState idle;
	private AnimationState choujiang;
	private AnimationState ballout;
	
	private bool isInGacha;
	
	public GameObject[] resultBall = null;
	
	private bool bStartPlay = false;
	private int ballId;
	
	// Use this for initialization
	void Start () {
		choujiang = animation["shake"];
		idle = animation["idle"];
		ballout = animation["showball"];
		bStartPlay = false;
	}
	
	public void PlayCacha()
	{
		// The integer overload of Random.Range excludes 8, so ballId is 0 to 7.
		ballId = Random.Range(0,8);
		for(int i = 0; i < resultBall.Length; ++i)
		{
			if(ballId == i)
			{
				resultBall[i].SetActive(true);
			}
			else
			{
				resultBall[i].SetActive(false);
			}
		}
		animation.Play(choujiang.name);
		// Shake plays twice, then showball.
		animation.PlayQueued(choujiang.name);
		animation.PlayQueued(ballout.name);
		bStartPlay = true;
	}
	
	public bool IsGachaRunning()
	{
		return isInGacha;
	}
	
	// Update is called once per frame
	void Update () {
		if(animation.IsPlaying(choujiang.name)){
			isInGacha = true;
		}else{
			isInGacha = false;
		}
		
		if(animation.IsPlaying(ballout.name)){
			for(int i = 0; i < resultBall.Length; ++i)
			{
				if(ballId == i)
				{
					resultBall[i].SetActive(true);
				}
				else
				{
					resultBall[i].SetActive(false);
				}
			}	
		}else{
			// Outside showball every ball is hidden, including the one PlayCacha just activated.
			for(int i = 0; i < resultBall.Length; ++i)
			{
				if(ballId == i)
				{
					resultBall[i].SetActive(false);
				}
				else
				{
					resultBall[i].SetActive(false);
				}
			}
		}
		
		
		
		
	}
}
