/*
 * Provides a static publish/subscribe hub through which game code announces state changes (start,
 * pause, movement, power-ups, shape shifts, combat, network replies, tutorials, scenes) without
 * holding references to the listeners. Listeners add and remove handlers on the static events, and
 * any code can call a matching Trigger method to run every current handler at once. The events are
 * static, so subscriptions outlive any one scene or object and stay until the handler is removed
 * or UnregisterAll resets that event. UnregisterAll clears only part of the events, so listeners
 * of the rest must unsubscribe themselves.
 */
using UnityEngine;


/// <summary>
/// Game event manager. Manage all the game events.
/// </summary>
public static class GameEventManager
{
	/// <summary>
	/// Parameterless handler type shared by most events here; a handler needs no data beyond the
	/// fact that the event happened.
	/// </summary>
	public delegate void GameEvent();
	/// <summary>
	/// Being field-like events, outside code can only add or remove handlers; only this class can
	/// raise them or set them to null, which is why every raise goes through a Trigger method.
	/// </summary>
	public static event GameEvent GameStart;
	public static event GameEvent GameOver;
	public static event GameEvent GamePause;
	public static event GameEvent GameResume;
	public static event GameEvent GameReborn;
	public static event GameEvent GamePlayIdle;
	public static event GameEvent GameStopIdle;
	public static event GameEvent Runned;
	public static event GameEvent Landed;
	public static event GameEvent Jumped;
	public static event GameEvent JumpTwo;
	public static event GameEvent Falled;
	public static event GameEvent Idled;
	public static event GameEvent HuddleUp;
	public static event GameEvent FlyMode;
	public static event GameEvent StopFlyMode;
	public static event GameEvent TryJump;
	public static event GameEvent Hurt;
	public static event GameEvent Magnet;
	public static event GameEvent StopMagnet;
	public static event GameEvent Sprint;
	public static event GameEvent StopSprint;
	public static event GameEvent Protection;
	public static event GameEvent StopProtection;
	public static event GameEvent Hurtless;
	public static event GameEvent StopHurtless;
	/// <summary>
	/// The five transform events are raised only by TriggerShapeShifting, each for one exact beast
	/// name.
	/// </summary>
	public static event GameEvent TransformIntoTiger;
	public static event GameEvent TransformIntoDeer;
	public static event GameEvent TransformIntoBear;
	public static event GameEvent TransformIntoCrane;
	public static event GameEvent TransformIntoMonkey;
	/// <summary>
	/// Stop counterparts of the transform events, raised only by TriggerStopShapeShifting with the
	/// same five names.
	/// </summary>
	public static event GameEvent StopTransformIntoCrane;
	public static event GameEvent StopTransformIntoBear;
    public static event GameEvent StopTransformIntoTiger;
    public static event GameEvent StopTransformIntoDeer;
    public static event GameEvent StopTransformIntoMonkey;
	public static event GameEvent DestroyBlock;
	public static event GameEvent GotoRewardScene;
	public static event GameEvent FireMissles;
	
	public delegate void GameEventWithGO(GameObject go);
	
	/// <summary>
	/// The third parameter is called i here and id in TriggerCollectCoin; it is passed by position,
	/// so both names carry the same value.
	/// </summary>
	public delegate void CollectCointEvent(int type, GameObject obj, int i);
	public static event CollectCointEvent CollectCoin;
	
	/// <summary>
	/// One handler type is shared by SpeedUp and SlowDown; both receive the caller's delta
	/// unchanged, and nothing here changes its sign or clamps it.
	/// </summary>
	public delegate void ChangeSpeedEvent(float deltaSpeed);
	public static event ChangeSpeedEvent SpeedUp;
	public static event ChangeSpeedEvent SlowDown;
	public static event GameEvent InsertLivelyRun;

	public delegate void GameEventWithFloat(float param);
	public static event GameEventWithFloat HuddleUp2;
	public static event GameEventWithFloat HuddleUp3;
	
	/// <summary>
	/// Carries a request id, a status code and the login reply object to listeners exactly as the
	/// caller supplies them.
	/// </summary>
	public delegate void NetworkEvent(int id,int status,Login_Return o);
	public static event NetworkEvent NetworkResult;
	
	public delegate void NetworkGachaEvent(int status,Gacha_Return o);
	public static event NetworkGachaEvent NetworkGachaResult;
	
	public static event GameEvent GameTransitionComplete;
	/// <summary>
	/// Integer handler type shared by ChangeGameScene, EndTutorialLoop and ShowTutorial.
	/// </summary>
	public delegate void GameEventWithInt(int param);
	public static event GameEventWithInt ChangeGameScene;
	
	public delegate void GameAttackEvent(AttackState state);
	public static event GameAttackEvent Attack;
	public static event GameEvent ClearAttackRange;
	public static event GameEvent CriticalStrike;
	public static event GameEvent HitMonster;
	public static event GameEvent CheckHit;
	public static event GameEvent ClearFullScreenEnemy;
	
	public static event GameEvent UpdateEnergy;
	
	public static event GameEventWithInt EndTutorialLoop;
	public static event GameEventWithInt ShowTutorial;
	
	public static event GameEvent DismissTipDialog;
	
	public static event GameEvent EnterQteMode;
	public static event GameEvent ExitQteMode;
	public static event GameEvent ReplacePlatform;
	
	public static event GameEvent MoveRunnerAndMonster;
	
	public static event GameEvent ForceShapeShift;
	public static event GameEvent ShapeShiftReplacePlatform;
	
	
	#region trigger event
	
	public static void TriggerGameStart ()
{
		// Raising an event that has no subscribers would throw a NullReferenceException, so every
		// Trigger method checks first; raising with no listeners is therefore a no-op.
		if (GameStart != null)
		{
			// Handlers run synchronously, in the order they subscribed; if one throws, the later
			// ones are skipped and the exception reaches the caller of the Trigger method.
			GameStart();
		}
	}

/// <summary>
/// Triggers the game over.
/// </summary>


	public static void TriggerGameOver ()
{
		if (GameOver != null)
		{
			GameOver();
		}
	}
	
	public static void TriggerGamePause()
	{
		if (GamePause != null)
		{
			GamePause();
		}
	}
	
	public static void TriggerGameResume()
	{
		if(GameResume != null)
		{
			GameResume();
		}
	}
	
	
	public static void TriggerGameReborn()
	{
		if(GameReborn != null)
		{
			GameReborn();
		}
	}
	
	/// <summary>
	/// Raises GotoRewardScene; the method name differs from the event name, and UnregisterAll
	/// clears this event.
	/// </summary>
	public static void TriggerRewardScene()
	{
		if(GotoRewardScene != null)
		{
			GotoRewardScene();
		}
	}


	/// <summary>
	/// Triggers the landed.
	/// </summary>
	public static void TriggerLanded ()
	{
		if (Landed != null) {

			Landed ();
		}
	}
	
	/// <summary>
	/// Triggers the jumped.
	/// </summary>
	public static void TriggerJumped ()
	{
		if (Jumped != null) {
			Jumped ();
		}
	}
	
	/// <summary>
	/// Triggers the jump two.
	/// </summary>
	public static void TriggerJumpTwo ()
	{
		if (JumpTwo != null) {
			JumpTwo ();
		}
	}
	
	/// <summary>
	/// Triggers the huddle up.
	/// </summary>
	public static void TriggerHuddleUp ()
	{
		if (HuddleUp != null) {
			HuddleUp ();
		}
	}

	/// <summary>
	/// The AttackState argument is passed straight to each Attack handler.
	/// </summary>
	public static void TriggerAttack(AttackState state)
	{
		if (Attack != null) {
			Attack (state);
		}
	}

	public static void TriggerClearAttackRange()
	{
		if( ClearAttackRange != null )
			ClearAttackRange();
	}
	
	public static void TriggerClearFullScreenEnemy()
	{
		if( ClearFullScreenEnemy != null )
			ClearFullScreenEnemy();
	}
	
	/// <summary>
	/// Triggers the network gacha.
	/// </summary>
	/// <param name='status'>
	/// Status.
	/// </param>
	/// <param name='o'>
	/// O.
	/// </param>
	public static void TriggerNetworkGacha(int status,Gacha_Return o)
	{
		// Status and reply are forwarded without any check, so a null reply object reaches every
		// handler as null.
		if(NetworkGachaResult != null)
		{
			NetworkGachaResult(status,o);
		}
	}
	
	/// <summary>
	/// Triggers the network.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='status'>
	/// Status.
	/// </param>
	/// <param name='o'>
	/// O.
	/// </param>
	public static void TriggerNetwork(int id,int status,Login_Return o)
	{
		if(NetworkResult != null)
		{
			NetworkResult(id,status,o);
		}
	}
	
	/// <summary>
	/// Triggers the huddle up2.
	/// </summary>
	/// <param name='param'>
	/// Param.
	/// </param>
	public static void TriggerHuddleUp2 (float param)
	{
		if (HuddleUp2 != null) {
			HuddleUp2 (param);
		}
	}

	/// <summary>
	/// Triggers the huddle up3.
	/// </summary>
	/// <param name='param'>
	/// Param.
	/// </param>
	public static void TriggerHuddleUp3 (float param)
	{
		if (HuddleUp3 != null) {
			HuddleUp3 (param);
		}
	}

	/// <summary>
	/// Triggers the falled.
	/// </summary>
	public static void TriggerFalled ()
	{
		if (Falled != null) {
			Falled ();
		}
	}

	/// <summary>
	/// Triggers the idled.
	/// </summary>
	public static void TriggerIdled ()
	{
		if (Idled != null) {
			Idled ();
		}
	}
	
	/// <summary>
	/// Triggers the runned.
	/// </summary>
	public static void TriggerRunned ()
	{
		if (Runned != null) {
			Runned ();
		}
	}
	
	public static void TriggerFlyMode ()
	{
		if (FlyMode != null) {
			FlyMode ();
		}
	}
	
	public static void TriggerStopFlyMode()
	{
		if (StopFlyMode != null) {
			StopFlyMode ();
		}
	}

	public static void TriggerSprint ()
	{
		if (Sprint != null) {
			Sprint ();
		}
	}
	
	public static void TriggerStopSprint()
	{
		if (StopSprint != null) {
			StopSprint ();
		}
	}
	
	public static void TriggerMagnet ()
	{
		if (Magnet != null) {
			Magnet ();
		}
	}
	
	public static void TriggerStopMagnet()
	{
		if (StopMagnet != null) {
			StopMagnet ();
		}
	}

	public static void TriggerProtection ()
	{
		if (Protection != null) {
			Protection ();
		}
	}

	public static void TriggerStopProtection()
	{
		if (StopProtection != null) {
			StopProtection ();
		}
	}

	public static void TriggerHurtless ()
	{
		if (Hurtless != null) {
			Hurtless ();
		}
	}

	public static void TriggerStopHurtless()
	{
		if (StopHurtless != null) {
			StopHurtless ();
		}
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive: "tiger" raises TransformIntoTiger, while "Tiger", an
	/// unknown name or null matches no branch and raises nothing, with no error.
	/// </summary>
	public static void TriggerShapeShifting (string beastName)
{
		if (beastName == "tiger") {
			if (TransformIntoTiger != null) {
				TransformIntoTiger ();
			}
		} else if (beastName == "bear") {
			if (TransformIntoBear != null) {
				TransformIntoBear ();
			}
		} else if (beastName == "deer") {
			if (TransformIntoDeer != null) {
				TransformIntoDeer ();
			}
		} else if (beastName == "crane") {
			if (TransformIntoCrane != null) {
				TransformIntoCrane ();
			}
		}else if (beastName == "monkey") {
			if (TransformIntoMonkey != null) {
				TransformIntoMonkey ();
			}
		}
	}

	/// <summary>
	/// Accepts the same five names as TriggerShapeShifting, only tested in another order; any other
	/// string, including null, raises nothing.
	/// </summary>
	public static void TriggerStopShapeShifting (string beastName)
{
	
		if (beastName == "crane") {

			if (StopTransformIntoCrane != null) {


				StopTransformIntoCrane ();
			}
		} else if (beastName == "bear") {
			
			if (StopTransformIntoBear != null) {
				
				
				StopTransformIntoBear ();
			}
		}
		else if (beastName == "tiger") 
			{
			if (StopTransformIntoTiger != null) {


					StopTransformIntoTiger ();
				}
			}
			else if (beastName == "deer") 
			{
				if (StopTransformIntoDeer != null) {
					
					
					StopTransformIntoDeer ();
				}
			}
			else if (beastName == "monkey") 
			{
				if (StopTransformIntoMonkey != null) {
					
					
					StopTransformIntoMonkey ();
				}
			}
	}

	public static void TriggerDestroyBlock ()
{
		if (DestroyBlock != null) {
			
			
			DestroyBlock ();
		}
	}
	
	/// <summary>
	/// Forwards type, object and id in that order to each CollectCoin handler.
	/// </summary>
	public static void TriggerCollectCoin (int type, GameObject obj, int id)
{
		if (CollectCoin != null) {
			CollectCoin (type, obj, id);
		}
	}
	
	/// <summary>
	/// For example, TriggerSpeedUp(2.5f) gives each SpeedUp handler 2.5 as its deltaSpeed.
	/// </summary>
	public static void TriggerSpeedUp (float deltaSpeed)
{
		if (SpeedUp != null) {
			SpeedUp (deltaSpeed);
		}
	}
	
	public static void TriggerSlowDown (float deltaSpeed)
{
		if (SlowDown != null) {
			SlowDown (deltaSpeed);
		}
	}

	public static void TriggerInsertLivelyRun ()
{
		if (InsertLivelyRun != null) {
			InsertLivelyRun ();
		}
	}

	public static void TriggerFireMissles ()
{
		if (FireMissles != null) {
			FireMissles ();
		}
	}
	
	public static void TriggerGameTransitionComplete()
	{
		if(GameTransitionComplete != null)
		{
			GameTransitionComplete();
		}
	}
	
	public static void TriggerChangeGameScene(int sceneid)
	{
		if(ChangeGameScene != null)
		{
			ChangeGameScene( sceneid );
		}
	}

	#endregion
	
	/// <summary>
	/// TryJump is its own event, separate from Jumped and JumpTwo; raising it does not raise either
	/// of them.
	/// </summary>
	public static void TriggerTryJump()
	{
		if (TryJump != null) {
			TryJump ();
		}
	}
	
	/// <summary>
	/// Raises GamePlayIdle, not Idled; UnregisterAll clears Idled but leaves GamePlayIdle.
	/// </summary>
	public static void TriggerPlayIdle()
	{
		if (GamePlayIdle != null) {
			GamePlayIdle ();
		}
	}
	
	public static void TriggerStopIdle()
	{
		if (GameStopIdle != null) {
			GameStopIdle ();
		}
	}
	
	public static void TriggerHurt()
	{
		if(Hurt != null){
			Hurt();
		}
	}
	
	public static void TriggerCriticalStrike()
	{
		if(CriticalStrike != null)
		{
			CriticalStrike();
		}
	}
	
	public static void TriggerHitMonster()
	{
		if(HitMonster != null)
		{
			HitMonster();
		}
	}
	
	public static void TriggerCheckHit()
	{
		if( CheckHit != null )
			CheckHit();
	}
	
	/// <summary>
	/// Raises the UpdateEnergy event despite the method's spelling; that event keeps its handlers
	/// across UnregisterAll.
	/// </summary>
	public static void TriggerUpdateEngergy()
	{
		if( UpdateEnergy != null )
			UpdateEnergy();
	}
	
	/// <summary>
	/// Raises EndTutorialLoop, which UnregisterAll clears, while ShowTutorial, raised below with
	/// the same integer type, keeps its handlers.
	/// </summary>
	public static void TriggerEndLoopTutorial(int id)
	{
		if( EndTutorialLoop != null )
			EndTutorialLoop( id );
	}
	
	public static void TriggerShowTutorial(int id)
	{
		if( ShowTutorial != null )
		{
			ShowTutorial( id );
		}
	}
	
	public static void TriggerDismissTipDialogue()
	{
		if( DismissTipDialog != null )
			DismissTipDialog();
	}
	
	public static void TriggerEnterQteMode()
	{
		if( EnterQteMode != null )
			EnterQteMode();
	}

	public static void TriggerExitQteMode()
	{
		if( ExitQteMode != null )
			ExitQteMode();
	}
	
	public static void TriggerMoveRunnerAndMonster()
	{
		if( MoveRunnerAndMonster != null )
			MoveRunnerAndMonster();
	}
	
	public static void TriggerReplacePlatform()
	{
		if( ReplacePlatform != null )
			ReplacePlatform();
	}
	
	public static void TriggerForceShapeShift()
	{
		if( ForceShapeShift != null )
			ForceShapeShift();
	}
	
	/// <summary>
	/// Raises ShapeShiftReplacePlatform, which UnregisterAll clears, unlike ReplacePlatform raised
	/// by TriggerReplacePlatform.
	/// </summary>
	public static void TriggerForceShapeShiftReplacePlatform()
	{
		if( ShapeShiftReplacePlatform != null )
			ShapeShiftReplacePlatform();
	}
	
	/// <summary>
	/// Sets only some events back to null. GamePause, GameResume, GameReborn, the idle, fly, hurt,
	/// attack, network, tutorial-show, scene, energy and platform events keep their handlers. Code
	/// that relies on this reset must unsubscribe from those itself.
	/// </summary>
	public static void UnregisterAll()
	{
		// Setting an event to null drops all its handlers at once without notifying them;
		// listeners must subscribe again to hear it later. TryJump, the HuddleUp events,
		// InsertLivelyRun, GameTransitionComplete, CriticalStrike, HitMonster, CheckHit,
		// ClearFullScreenEnemy and MoveRunnerAndMonster also keep their handlers.
		GameStart = null;
		GameOver = null;
		Runned = null;
		Landed = null;
		Jumped = null;
		JumpTwo = null;
		Falled = null;
		Idled = null;
		Sprint = null;
		StopSprint = null;
		Magnet = null;
		StopMagnet = null;
		Protection = null;
		StopProtection = null;
		Hurtless = null;
		StopHurtless = null;
		TransformIntoCrane = null;
		TransformIntoDeer = null;
		TransformIntoBear = null;
		TransformIntoTiger = null;
		TransformIntoMonkey = null;
		StopTransformIntoCrane = null;
		StopTransformIntoBear = null;
		StopTransformIntoTiger = null;
		StopTransformIntoDeer = null;
		StopTransformIntoMonkey = null;
		DestroyBlock = null;
		CollectCoin = null;
		SpeedUp = null;
		SlowDown = null;
		GotoRewardScene = null;
		FireMissles = null;
		EndTutorialLoop = null;
		DismissTipDialog = null;
		EnterQteMode = null;
		ExitQteMode = null;
		ForceShapeShift = null;
		ShapeShiftReplacePlatform = null;
	}
}
