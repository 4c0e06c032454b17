/*
 * Grants a pack's content by type: currencies, character or pet unlocks, or power-up counts. It
 * then marks the pack owned, both in memory and in PlayerPrefs, and saves PlayerConfig.
 * PlayerConfig must already be loaded, since every branch reads its records.
 */
using UnityEngine;

/// <summary>
/// A gift pack ("libao"). The id is the pack type; OnLibaoRecieved grants the content after the
/// payment and saves it.
/// </summary>
public class LibaoAttribute {
	
	/// <summary>
	/// Type codes 0-7; LibaoConfig.Init makes one pack per code, so a code is also the pack's index
	/// there.
	/// </summary>
	public static int LIBAO_SUPER = 0;
	public static int LIBAO_RES = 1;
	public static int LIBAO_XINSHOU = 2;
	public static int LIBAO_SHOUCHONG = 3;
	public static int LIBAO_PETS = 4;
	public static int LIBAO_POWERUPS = 5;
	public static int LIBAO_DAIMENG = 6;
	public static int LIBAO_ZHUANGB = 7;
	
	public int id;
	public int type;
	// Resources path of the pack's picture
	public string imageName;
	public bool owned;
	
	public void OnLibaoRecieved()
	{
		// A type that matches no branch grants nothing, but the pack is still marked owned and
		// saved.
		if(type == LIBAO_SUPER)
		{
			UnlockCharacters(new int[]{1, 2, 3, 4});
		}
		else if(type == LIBAO_RES)
		{
			GameData.LolipopNum += 20000;
			GameData.GoldEggNum += 100;
			GameData.EnergyNum += 10;
			AddPowerups(new int[]{PowerupItemAttribute.POWERUP_EXTRABLOOD, PowerupItemAttribute.POWERUP_KAIJUCHONGCI, PowerupItemAttribute.POWERUP_SIWANGCHONGCI}, 3);
		}
		else if(type == LIBAO_XINSHOU)
		{
			GameData.LolipopNum += 2000;
			AddPowerups(new int[]{PowerupItemAttribute.POWERUP_CLEARENEMY, PowerupItemAttribute.POWERUP_XUEPING}, 2);
		}
		else if(type == LIBAO_SHOUCHONG)
		{
			GameData.GoldEggNum += 68;
			PlayerConfig.GetPet(8).isLocked = false;
		}
		else if(type == LIBAO_PETS)
		{
			foreach(int petId in LibaoConfig.packPets)
			{
				PlayerConfig.GetPet(petId).isLocked = false;
			}
		}
		else if(type == LIBAO_POWERUPS)
		{
			AddPowerups(new int[]{PowerupItemAttribute.POWERUP_CLEARENEMY, PowerupItemAttribute.POWERUP_XUEPING}, 5);
		}
		else if(type == LIBAO_DAIMENG)
		{
			UnlockCharacters(new int[]{1, 3});
		}
		else if(type == LIBAO_ZHUANGB)
		{
			UnlockCharacters(new int[]{2, 4});
		}
		
		owned = true;
		// Keyed by id, not type; LibaoConfig.Init reads this key back into owned.
		PlayerPrefs.SetInt("libao_owned" + id, 1);
		PlayerConfig.SavePlayerConfig();
	}
	
	private static void UnlockCharacters(int[] ids)
	{
		foreach(int cid in ids)
		{
			// Characters that are already unlocked are skipped, so UnlockCharacter does not put
			// them back to level 1.
			if(PlayerConfig.GetCharacter(cid).isLocked)
			{
				PlayerConfig.UnlockCharacter(cid);
			}
		}
	}
	
	private static void AddPowerups(int[] ids, int count)
	{
		foreach(int pid in ids)
		{
			// Adds to the current count, e.g. 2 held plus 3 gives 5. Each id saves all power-ups
			// again.
			PlayerConfig.UpdatePowerupItem(pid, PlayerConfig.GetPowerupItem(pid).count + count);
		}
	}
}
