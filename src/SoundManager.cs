/*
 * Wraps AudioController playback in static calls that game code can make with no setup. Each call
 * is gated by one of two shared flags: bEnableMusic for tracks started with PlayMusic, and
 * bEnableSfx for clips started with Play or stopped with Stop. Several methods pick a
 * per-character clip from GameState.iCurrentCharacter (0 to 4). The hurt, die and running lines
 * share one field, so one of these lines does not start over another that is still playing. The
 * Enable/Disable methods at the end set the flags, which only affect later calls.
 */
using UnityEngine;

public static class SoundManager{
	
	/// <summary>
	/// Checked first by each method that starts a track with PlayMusic; PauseMusic, ResumeMusic and
	/// SetMusicVolume never read it.
	/// </summary>
	public static bool bEnableMusic = true;
	/// <summary>
	/// Checked first by each method that calls Play or Stop, including the dialogue methods that
	/// return an ID.
	/// </summary>
	public static bool bEnableSfx = true;
	
	// some team want dialogue one by one
	private static string mutexSfxDlgInRunning;
	
	#region Game Sound
	
	#region Background Music
	/// <summary>
	/// Maps a scene number to a music entry. Values 1 to 6 each have a track; any other value
	/// returns without calling AudioController, so whatever music is already running is left as it
	/// is.
	/// </summary>
	public static void PlayGameBgSound (int iGameScene)
	{
		if (!bEnableMusic)
			return ;
		
		if (iGameScene == 1) {
			AudioController.PlayMusic ("Forest");
		} else if (iGameScene == 2) {
			AudioController.PlayMusic ("Desert");
		} else if (iGameScene == 3) {
			AudioController.PlayMusic ("Dungeon");
		} else if (iGameScene == 4) {
			AudioController.PlayMusic ("Castle");
		} else if (iGameScene == 5) {
			AudioController.PlayMusic ("Castleout");
		} else if (iGameScene == 6) {
			AudioController.PlayMusic ("Iceworld");
		}
	}
	
	#region Mute/Pause BGMusic, SFX
	
	/// <summary>
	/// Unlike the play methods, this pair does not look at bEnableMusic; both call
	/// AudioController.EnableMusic directly, so they act even when music is turned off.
	/// </summary>
	public static void PauseMusic ()
	{	
		AudioController.EnableMusic (false);		
	}
	
	public static void ResumeMusic ()
	{
		AudioController.EnableMusic (true);	
	}
	#endregion
	
	
	/// <summary>
	/// Plays the same Adventure_vic entry as PlayAdventureVicSound below, gated the same way.
	/// </summary>
	public static void PlayResultSceneSound ()
	{
		if (!bEnableMusic)
			return ;
		
		AudioController.PlayMusic ("Adventure_vic");
	}
	
			
	
	public static void PlayAdventureVicSound ()
	{
		if (!bEnableMusic)
			return ;
		
		AudioController.PlayMusic ("Adventure_vic");
	}
	
	public static void PlayAdventureFailSound ()
	{
		if (!bEnableMusic)
			return ;
		
		AudioController.PlayMusic ("Adventure_fail");
	}
	
	
	/// <summary>
	/// Starts Chongci through PlayMusic, so this call is gated by the music flag, not the sfx flag.
	/// </summary>
	public static void PlayPowerUpSound ()
	{
		if (!bEnableMusic)
			return ;
		
		AudioController.PlayMusic ("Chongci");
	}
	
	/// <summary>
	/// Goes through Play and the sfx flag, unlike PlayPowerUpSound above, which uses the music
	/// channel.
	/// </summary>
	public static void PlayFlyPowerSound ()
	{
		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Flypowerup");
	}
	
	public static void PlayMainSceneMusic ()
	{
		if (!bEnableMusic)
			return ;
		
			AudioController.PlayMusic ("Mainscene");
	}
	
	/// <summary>
	/// Sets the volume of the Music category whatever bEnableMusic holds; the float is passed on
	/// unchanged, with no clamping here.
	/// </summary>
	public static void SetMusicVolume(float volume)
	{
		AudioController.SetCategoryVolume("Music",volume);
	}

	
	public static void PlayGuankaSceneMusic ()
	{		
		if (!bEnableMusic)
			return ;
		
			AudioController.PlayMusic ("guanka_music");
	}
	#endregion
	
	
	#region Common Game SFX
	
	/// <summary>
	/// This and the one-clip methods that follow share one shape: return if bEnableSfx is false,
	/// otherwise play the named entry.
	/// </summary>
	public static void PlayJump ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Jump");
	}
	
	public static void PlayJump2 ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Jump2");
	}
	
	public static void PlayLanded ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Landing");
	}
	
	public static void PlayCarTrunk ()
	{		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("CarHorn");
	}
	
	/// <summary>
	/// Picks the clip by character index 0 to 4. Any other index leaves dlgStr as string.Empty,
	/// which is still stored in the guard field and passed to Play.
	/// </summary>
	public static void PlaySfxHurt ()
	{
		if (!bEnableSfx)
			return ;
		
		if (AudioController.IsPlaying (mutexSfxDlgInRunning))
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "Hurt_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "Hurt_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "Hurt_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "Hurt_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "Hurt_CRQ";
		}
		
		// Stored before Play, so the next hurt, die or running call waits on this clip.
		mutexSfxDlgInRunning = dlgStr;
		AudioController.Play (dlgStr);
	}
	
	/// <summary>
	/// Follows the same steps as PlaySfxHurt with the Die_ clips and shares its guard. A death line
	/// is therefore dropped, not queued, while a hurt or running line plays.
	/// </summary>
	public static void PlaySfxDie ()
	{
		
		if (!bEnableSfx)
			return ;
		
		if (AudioController.IsPlaying (mutexSfxDlgInRunning))
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "Die_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "Die_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "Die_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "Die_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "Die_CRQ";
		}
		
		mutexSfxDlgInRunning = dlgStr;
		AudioController.Play (dlgStr);
	}
	
	public static void PlayBeingHit ()
	{
	}
	
	public static void PlayExposionSound ()
	{
		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Explosion");
	}
	
	public static void PlayCoinSound ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Coin");
	}
	
	public static void PlayCoinBonusSound ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("CollectBonusitem");
	}
	
	public static void PlayBrokenShield ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("BrokenShieldc");
	}
	
	public static void PlayShield ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Invicible");
	}
	
	/// <summary>
	/// Stop is also gated by bEnableSfx. If the flag turns false while Invicible plays, this call
	/// returns and the clip keeps running.
	/// </summary>
	public static void StopSheild ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Stop ("Invicible");
	}
	
	public static void PlayMagnetFx ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("StartMagnet");
	}
	
	/// <summary>
	/// The same gating as StopSheild applies when stopping StartMagnet.
	/// </summary>
	public static void StopMagnetFx ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Stop ("StartMagnet");
	}
	
	public static void PlayCollectMagnet ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("collect_magnet");
	}
	
	public static void PlaySprintFx ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("StartSprint");
	}
	
	/// <summary>
	/// The same gating applies when stopping StartSprint.
	/// </summary>
	public static void StopSprintFx ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Stop ("StartSprint");
	}
	
	public static void PlayShapeShifting ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("StartShifting");
	}
	
	
	public static void PlayHitFloorFx ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("HitFloor");
	}
	
	public static void PlayHitMushroom ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("mushroom");
	}
	
	public static void PlayHitPillow ()
	{

		
		if(!bEnableSfx)
			return;
		
		AudioController.Play("Pillow");
	}
	
	public static void PlayGem1Sound()
	{
		if (!bEnableSfx)
			return ;
		AudioController.Play("gem1");
	}
	public static void PlayGem2Sound()
	{
		if (!bEnableSfx)
			return ;
		AudioController.Play("gem1");
	}
	
	public static void PlayGemSound()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_gem");
	}
	public static void PlayStarSound()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_star");
	}
	
	public static void PlayDiamondSound()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_diamond");
	}
	
	public static void PlayCardShowSound()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_card_show");
	}
	
	public static void PlayCardturnSound()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_card_turn");
	}
	
	
	public static void PlayWarningSound()
	{

		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_warning");
		
	}
	
	#region SFX in minigame
	
	
	public static void PlaySfxShapeShift ()
	{		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("ShiftShape");
	}
	
	
	
	
	public static void PlayOnestudioCoin1 ()
	{		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("onestudio_coin1");
	}
	
	public static void PlayOnestudioCoin5 () {
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("onestudio_coin5");
	}
	
	
	
	public static void PlayTigerImpactSound ()
	{	
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("tiger_impact");
	}
	
	public static void PlayCraneCollisionSound ()
	{		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("crane_explosion");
	}
	
	
	public static void PlayStepBoxSound ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("stepbox");
	}
	
	
	public static void PlayCollectPowerupSound ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("collect_powerup");
	}
	
	public static void PlayBearFootSound ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("footbig");
	}
	
	public static void PlayPunchSfx ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_punch");
	}
		
		
	public static void PlaySfxHitContact ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("HitContact");
	}
	public static void PlaySfxHitStart ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("HitStart");
	}
	
	public static void PlaySfxSea ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Sea");
	}
	
	/// <summary>
	/// Button clicks go through the sfx flag too, so disabling sfx also silences this clip.
	/// </summary>
	public static void PlaySfxClickButton ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("ClickButton");
	}
	
	public static void PlaySfxScoreAnim ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Score_anim");
	}
	
	public static void PlaySfxSlotInsert ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("SlotInsert");
	}
	
	public static void PlaySfxSlotMachine ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Slot_Machine");
	}
	
	public static void PlaySfxSlotResult ()
	{
		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("slot_result");
	}
	
	
	public static void PlaySfxRebornDrop ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_reborn_drop");
	}
	
	public static void PlaySfxClearFullEnemy ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_clearfullenemy");
	}
	
	public static void PlaySfxLightning ()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_lightning");
	}
	#endregion
	#endregion

	#region dialog
	/// <summary>
	/// Returns the audioID of the AudioObject that Play gives back, so the caller can refer to the
	/// clip later. Returns string.Empty when sfx are off, without playing anything.
	/// </summary>
	public static string PlaySfxDialogueBobe ()
	{
		if (!bEnableSfx)
			return string.Empty;
		
		AudioObject ai = AudioController.Play ("DialogueBobe");
		return ai.audioID;
	}
	
	public static string PlaySfxDialogueFeifei ()
	{
		if (!bEnableSfx)
			return string.Empty;
		
		AudioObject ai = AudioController.Play ("DialogueFeifei");
		return ai.audioID;
	}
	public static string PlaySfxDialogueCRQ ()
	{
		if (!bEnableSfx)
			return string.Empty;
		
		AudioObject ai = AudioController.Play ("DialogueCRQ");
		return ai.audioID;
	}
	public static string PlaySfxDialogueZZX ()
	{
		if (!bEnableSfx)
			return string.Empty;
		
		AudioObject ai = AudioController.Play ("DialogueZZX");
		return ai.audioID;
	}
	
	public static string PlaySfxDialogueXDD ()
	{
		if (!bEnableSfx)
			return string.Empty;
		
		AudioObject ai = AudioController.Play ("DialogueXDD");
		return ai.audioID;
	}
	
	/// <summary>
	/// No character index is involved here; the clip is chosen only by its fixed name.
	/// </summary>
	public static string PlaySfxDialoguePanda ()
	{
		if (!bEnableSfx)
			return string.Empty;
		
		AudioObject ai = AudioController.Play ("DialoguePanda");
		return ai.audioID;
	}
	
	/// <summary>
	/// Uses the same 0 to 4 character mapping as PlaySfxHurt but neither checks nor sets
	/// mutexSfxDlgInRunning, so it can overlap a hurt, die or running line.
	/// </summary>
	public static void PlaySfxReadyToRunDialog ()
	{
		if (!bEnableSfx)
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "ReadyToRun_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "ReadyToRun_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "ReadyToRun_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "ReadyToRun_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "ReadyToRun_CRQ";
		}
		
		AudioController.Play (dlgStr);
	}
	
	/// <summary>
	/// Shares the guard with hurt and die. For example, with character 4 it stores Running_CRQ, and
	/// hurt or die calls made while that clip plays return silently.
	/// </summary>
	public static void PlaySfxRunningDialog ()
	{
		if (!bEnableSfx)
			return ;
		
		if (AudioController.IsPlaying (mutexSfxDlgInRunning))
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "Running_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "Running_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "Running_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "Running_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "Running_CRQ";
		}
		
		mutexSfxDlgInRunning = dlgStr;
		AudioController.Play (dlgStr);
	}
	
	/// <summary>
	/// Like the ready line, the result, adventure success, adventure fail and Xue_ lines below pick
	/// a clip by character but ignore the guard field.
	/// </summary>
	public static void PlaySfxResultDlg ()
	{
		if (!bEnableSfx)
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "Result_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "Result_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "Result_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "Result_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "Result_CRQ";
		}
		
		AudioController.Play (dlgStr);
	}
	
	
	public static void PlaySfxAdventureSuccess ()
	{
		if (!bEnableSfx)
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "AdSuccess_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "AdSuccess_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "AdSuccess_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "AdSuccess_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "AdSuccess_CRQ";
		}
		
		AudioController.Play (dlgStr);
	}
	
	public static void PlaySfxAdventureFail ()
	{
		if (!bEnableSfx)
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "AdFail_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "AdFail_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "AdFail_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "AdFail_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "AdFail_CRQ";
		}
		
		AudioController.Play (dlgStr);
	}
	
	/// <summary>
	/// Same mapping again; an index outside 0 to 4 reaches Play with string.Empty as the name.
	/// </summary>
	public static void PlaySfxAddBlood ()
	{
		if (!bEnableSfx)
			return ;
		
		string dlgStr = string.Empty;
		if (GameState.iCurrentCharacter == 0) {
			dlgStr = "Xue_ZZX";
		} else if (GameState.iCurrentCharacter == 1) {
			dlgStr = "Xue_Feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			dlgStr = "Xue_Bobe";
		} else if (GameState.iCurrentCharacter == 3) {
			dlgStr = "Xue_XDD";
		} // CRQ
		else if (GameState.iCurrentCharacter == 4) {
			dlgStr = "Xue_CRQ";
		}
		
		AudioController.Play (dlgStr);
	}
	
	public static void PlaySfxCountdown(){
		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("countdown");
	}
	
	public static void PlaySfxBaoji(){
		
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("sfx_baoji");
	}
	
	public static void PlaySfxFireworks()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("Fireworks");
	}
	#endregion
	
	#region QTE SFX
	/// <summary>
	/// The QTE clips are plain sfx calls with no character choice and no guard.
	/// </summary>
	public static void PlaySfxQteWarning()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("qte_boss_appear");
	}
	
	public static void PlaySfxQteRight()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("qte_right");
	}
	
	public static void PlaySfxQteWrong()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("qte_wrong");
	}
	
	public static void PlaySfxQteComplete()
	{
		if (!bEnableSfx)
			return ;
		
		AudioController.Play ("qte_complete");
	}
	#endregion QTE SFX
	#endregion
	
	
	
	
	/// <summary>
	/// These four only change the flags read by later calls. They make no AudioController call, so
	/// they do not themselves stop audio that is already playing.
	/// </summary>
	public static void DisableMusics()
	{
		bEnableMusic = false;
	}
	
	public static void EnableMusics()
	{
		bEnableMusic = true;
	}
	
	public static void EnableSfx()
	{
		bEnableSfx = true;
	}
	
	public static void DisableSfx()
	{
		bEnableSfx = false;
	}
}
