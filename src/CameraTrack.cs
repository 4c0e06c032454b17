/*
 * Keeps the camera moving right with a tracked transform, so that the target never goes past a
 * vertical line placed at targetRelativePosX of the visible width. Start leaves the camera idle by
 * marking the game as over and subscribes to the game over, pause and resume events. GameStart
 * must then find the runner-tagged object, reset the position and arm the follow. Each LateUpdate
 * recomputes the visible world edges at the target's depth and shifts the camera by however far
 * the target is past the line. Other code can also tween the camera's height, depth and rotation,
 * and GameOver eases the rigidbody's x velocity to zero.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Camera track.
/// Camera always move forward,if the position of target is forward of camera center.
/// </summary>
public class CameraTrack : MonoBehaviour
{
	/// <summary>
	/// World position that every GameStart call resets the camera to.
	/// </summary>
	public Vector3 startPosition; 

	// targetRelativePosX's percent forward to the camera.and it determins the position where camera start to follow the runner. 
	public float targetRelativePosX = 0.3f; 
	
	// targetRelativePosY's percent forward to the camera,and it determins the position where camera start to follow the runner vertically. 
	public float targetRelativePosY = 0.7f; 
		
	private Vector3 bottomLeftPos; 
	
	private Vector3 rightTop; 
	
	/// <summary>
	/// World x of the follow line, recomputed each frame by UpdateCoordinates.
	/// </summary>
	private float targetLine; 
	
	private float heightLine; 
	
	private bool followedVertically; 
	
	private float originalPosY; 
	
	private float targetPosY; 
	
	private float targetLastPosY; 

	private bool canMove;
	
	private bool isGameOver;
	
	private bool isGamePause;
	
	private Transform target; 
	
	
	#region 奔跑浏览流程
	
	public bool CanMove
	{
		get{return canMove;}
		set{canMove = value;}
	}

	public Transform Target 
	{
		get 
		{
			return target;
		}
		set 
		{
			target = value; 
		}
	}
	
	/// <summary>
	/// Set once the target first reaches targetLine after GameStart; until then LateUpdate only
	/// waits for that crossing.
	/// </summary>
	bool bBeganFollowed;
	
	private void Start() 
	{
		// Keeps LateUpdate idle, so target is not read before GameStart assigns it.
		isGameOver = true;
		GameEventManager.GameOver += GameOver;
		GameEventManager.GamePause += GamePause;
		GameEventManager.GameResume += GameResume;
	}
	
	
	/// <param name='targetY'>
	/// Target y.
	/// </param>
	/// <param name='targetZ'>
	/// Target z.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	public void MoveCameraY(float targetY, float targetZ, float duration, float delay = 0)
	{
		//当targetZ不是0，也就是溶洞后视角的伸出
		if( targetZ != 0)
		{
			// A nonzero targetZ tweens depth along with height, both linearly over duration after
			// delay; zero leaves z where it is.
			iTween.MoveTo(gameObject, iTween.Hash("y", targetY, "z", targetZ, "delay", delay, "time", duration, "easetype", iTween.EaseType.linear));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("y", targetY, "delay", delay, "time", duration, "easetype", iTween.EaseType.linear));
		}	
	}
	
	public void RotateCamera(float x, float y, float z, float duration)
	{
		HOTween.To(transform, duration, new TweenParms().Prop("localEulerAngles", new Vector3(x, y, z)).Ease(EaseType.EaseInOutCubic) );
	}
	
	void LateUpdate()
	{
		if(isGameOver || isGamePause) return;

		// This check uses targetLine from the previous frame, because UpdateCoordinates runs after
		// it.
		if(!bBeganFollowed)
		{
			if(targetLine <= target.position.x)
			{
				bBeganFollowed = true;
				canMove = true;
			}
		}
		
		UpdateCoordinates();
		
		
		if(canMove)
		{
			if(target.position.x > targetLine)
			{
				// Shifts by exactly the overshoot: with visible x from 0 to 10 and
				// targetRelativePosX 0.3 the line is at 3, so a target at 3.5 moves the camera 0.5
				// to the right and the target sits on the line again.
				transform.position += new Vector3(target.position.x - targetLine, 0,0);
			}
		}
	}
	
	private void UpdateCoordinates()
	{
		// Uses the target's depth in view so the edges are measured in the plane the target moves
		// in.
		float distanceFromCam = camera.WorldToViewportPoint(target.position).z;
		bottomLeftPos = camera.ViewportToWorldPoint(new Vector3(0f, 0f, distanceFromCam));	
		rightTop = camera.ViewportToWorldPoint(new Vector3(1f, 1f, distanceFromCam));
		
		// Interpolates between the left and right visible edges, where 0 is the left edge and 1
		// the right.
		targetLine = targetRelativePosX * (rightTop.x - bottomLeftPos.x) + bottomLeftPos.x;
	}
	
	#endregion
	
	#region 游戏过程主动调用
	
	/// <summary>
	/// Games the start.
	/// </summary>
	public void GameStart()
	{
		// If no runner is found, the flags below stay unchanged, so a camera that was idle stays
		// idle.
		GameObject runnerObject = GameObject.FindWithTag(TagManager.Runner);
		target = runnerObject != null ? runnerObject.transform : null;
		if(target == null)
		{
			Debug.LogError("Target value can't not be null, and there isn't a object with \"runner\" tag.");
			return;
		}

		transform.position = startPosition;
		// Recomputes targetLine for the reset position before following is armed.
		UpdateCoordinates();

		originalPosY = 0; 
		followedVertically = false; 
		canMove = true;
		isGameOver = false;
		isGamePause = false;
		bBeganFollowed = false;
		
		if(rigidbody == null)
		{
			Debug.LogError("There isn't a rigidbody component attach to camera.");
		}
		
		//bottomLeftPos与rightTop都是世界坐标系，还有targetLine等等
		
		float distanceFromCam = camera.WorldToViewportPoint(target.position).z;
		bottomLeftPos = camera.ViewportToWorldPoint(new Vector3(0f, 0f, distanceFromCam));	
		rightTop = camera.ViewportToWorldPoint(new Vector3(1f, 1f, distanceFromCam));
		// Same interpolation as targetLine, done on y with targetRelativePosY.
		heightLine = targetRelativePosY * (rightTop.y - bottomLeftPos.y) + bottomLeftPos.y;
		
		// Records the starting local rotation in CameraTrick's static field.
		CameraTrick.originLocalEuler = transform.localEulerAngles;
	}
	
	public void GameOver()
	{
		canMove = false;
		isGameOver = true;
		isGamePause = false;
		// Eases the rigidbody's x velocity from its current value to 0 over one second, passing
		// each step's value to SlowDown.
		iTween.ValueTo(gameObject,iTween.Hash("from", rigidbody.velocity.x,"to",0,"onupdatetarget",gameObject,"onupdate", "SlowDown", "time", 1, "easetype", iTween.EaseType.easeOutSine));
	}
	
	public void GamePause()
	{
		isGamePause = true;
		CanMove = false;
	}
	
	public void GameResume()
	{
		isGamePause = false;
		CanMove = true;
	}
	// slow down
	private void SlowDown(float value)
	{
		// Adding the difference sets x to value while leaving y and z as they are.
		rigidbody.velocity += new Vector3(value - rigidbody.velocity.x, 0, 0);
	}
	
	// changed by Platform
	public void SetTargetVelocity(float v)
	{
	}
	
	#endregion
	
	private void OnDestroy()
	{
		// Removes the handlers added in Start so the events stop calling into a destroyed
		// component.
		GameEventManager.GameOver -= GameOver;
		GameEventManager.GamePause -= GamePause;
		GameEventManager.GameResume -= GameResume;
	}
	
	
	
	
	
}
