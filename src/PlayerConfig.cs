/*
 * Keeps the player's records in memory and persists them. storeInfo must be set before
 * LoadPlayerConfig. That method rebuilds characters, pets and power-ups from the tables, plus
 * pipe-separated PlayerPrefs strings. It then sets each character's and pet's level values through
 * GetCharacterAttribute or GetPetAttribute, which upgrades and unlocks also call. Lookups index
 * directly, without checks: characters and pets by id, power-ups by id-1. The save methods write
 * the same string formats back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Characters, pets and power-ups: built from the store tables (storeInfo, from UI/config) and the
/// progress saved in PlayerPrefs. The role_price and pet_price lists are in id order, and a level's
/// entry is role_level_price[level-1] / pet_level_price[level-1], whose price is the cost of the
/// upgrade from that level.
/// </summary>
public class PlayerConfig {
	
	public static Store_info storeInfo;
	
	/// <summary>
	/// Five slots indexed by role id, so role ids must be 0-4. SaveCharactersConfig walks every
	/// slot, so each must have been filled by a load.
	/// </summary>
	public static CharacterAttribute[] players = new CharacterAttribute[5];
	/// <summary>
	/// GetPet and GetPetAttribute index this list by pet id, so each pet's id must equal its
	/// position in pet_price.
	/// </summary>
	public static List<PetAttribute> pets = new List<PetAttribute>();
	private static List<PowerupItemAttribute> powerups = new List<PowerupItemAttribute>();
	public static int iCurUsedPet;
	
	// power-up ids 1..6
	private static string[] powerupName = {"额外血量", "开局冲刺", "死亡冲刺", "磁铁", "血瓶", "祝福"};
	private static string[] powerupImage = {"extrablood", "kaiju", "end_chongci", "citie", "xueping", "zhufu"};
	
	public static void LoadPlayerConfig()
	{
		foreach(Role_price r in storeInfo.role_price)
		{
			CharacterAttribute ca = new CharacterAttribute();
			ca.id = r.id;
			ca.maxLevel = r.max_lv;
			ca.ownPriceType = r.own_type;
			ca.ownPrice = r.own_value;
			ca.specialSkillType = r.skill_type;
			ca.skillDesp = r.skill_desc;
			ca.maxHP = r.max_hp;
			ca.maxSkillValue = r.max_skill_value;
			ca.maxScoreBuf = r.max_score_add;
			ca.maxLolipopoBuf = r.max_coin_add;
			// "locked|level|wuling"; only the free character starts unlocked
			string[] s = PlayerPrefs.GetString("pc_char" + r.id, (r.own_type == ConsumeType.FREE ? "0" : "1") + "|1|0").Split('|');
			ca.isLocked = s[0] == "1";
			ca.isWulingUnLock = s[2] == "1";
			players[r.id] = ca;
			// Runs after the slot is stored, because GetCharacterAttribute reads players[id]. A
			// saved level of 0 would give index -1 and throw.
			GetCharacterAttribute(r.id, System.Convert.ToInt32(s[1]));
		}
		
		// Pets are cleared and added again, while characters overwrite fixed slots, so a second
		// load duplicates neither.
		pets.Clear();
		foreach(Pet_price p in storeInfo.pet_price)
		{
			PetAttribute pet = new PetAttribute();
			pet.id = p.id;
			pet.imagename = p.name;
			pet.displayName = p.show_name;
			pet.classStr = p.qua;
			pet.maxLevel = p.max_lv;
			pet.bufType = p.skill_type;
			pet.bufDesp = p.skill_desc;
			pet.maxbuf = p.max_skill_value;
			// "locked|level"; only the free pet starts unlocked
			string[] s = PlayerPrefs.GetString("pc_pet" + p.id, (p.own_type == ConsumeType.FREE ? "0" : "1") + "|1").Split('|');
			pet.isLocked = s[0] == "1";
			pets.Add(pet);
			// Must follow Add, since GetPetAttribute finds the pet by list position.
			GetPetAttribute(p.id, System.Convert.ToInt32(s[1]));
		}
		iCurUsedPet = PlayerPrefs.GetInt("pc_curpet", 0);
		
		powerups.Clear();
		for(int i=1; i<=6; i++)
		{
			PowerupItemAttribute item = new PowerupItemAttribute();
			item.id = i;
			item.name = powerupName[i-1];
			item.imageName = powerupImage[i-1];
			// "count|bUse|bufType|bufValue"
			string[] s = PlayerPrefs.GetString("pc_powerup" + i, "0|0|0|0").Split('|');
			item.count = System.Convert.ToInt32(s[0]);
			item.bUse = s[1] == "1";
			item.bufType = System.Convert.ToInt32(s[2]);
			item.bufValue = System.Convert.ToSingle(s[3]);
			// a buff_price entry of this type gives the power-up's value (the extra blood's hp)
			foreach(Buff_price b in storeInfo.buff_price)
			{
				// This replaces the saved bufValue on every load. If several entries share the
				// type, the last one wins.
				if(b.type == i)
				{
					item.bufValue = b.value;
				}
			}
			powerups.Add(item);
		}
	}
	
	public static void SavePlayerConfig()
	{
		SaveCharactersConfig();
		foreach(PetAttribute pet in pets)
		{
			// No PlayerPrefs.Save here; SavePowerupsConfig, called last, flushes the pet keys as
			// well.
			PlayerPrefs.SetString("pc_pet" + pet.id, (pet.isLocked ? "1" : "0") + "|" + pet.level);
		}
		PlayerPrefs.SetInt("pc_curpet", iCurUsedPet);
		SavePowerupsConfig();
	}
	
	public static void SaveCharactersConfig()
	{
		foreach(CharacterAttribute ca in players)
		{
			PlayerPrefs.SetString("pc_char" + ca.id, (ca.isLocked ? "1" : "0") + "|" + ca.curLevel + "|" + (ca.isWulingUnLock ? "1" : "0"));
		}
		PlayerPrefs.Save();
	}
	
	public static void SavePowerupsConfig()
	{
		foreach(PowerupItemAttribute item in powerups)
		{
			PlayerPrefs.SetString("pc_powerup" + item.id, item.count + "|" + (item.bUse ? "1" : "0") + "|" + item.bufType + "|" + item.bufValue);
		}
		PlayerPrefs.Save();
	}
	
	public static void SavePlayUserAreaId(int userId, int areaId)
	{
		PlayerPrefs.SetInt("pc_userid", userId);
		PlayerPrefs.SetInt("pc_areaid", areaId);
		PlayerPrefs.Save();
	}
	
	public static CharacterAttribute GetCharacter(int id)
	{
		return players[id];
	}
	
	/// <summary>
	/// Sets the character's level-dependent values to those of level and returns the record itself.
	/// </summary>
	public static CharacterAttribute GetCharacterAttribute(int id, int level)
	{
		CharacterAttribute ca = players[id];
		Role_price r = storeInfo.role_price[id];
		Role_level_price cur = r.role_level_price[level-1];
		// Below max_lv this is the next level's entry, otherwise the same entry. With max_lv 5 and
		// level 5, cur and next both use index 4, so the next values equal the current ones.
		Role_level_price next = r.role_level_price[level < r.max_lv ? level : level-1];
		ca.curLevel = level;
		ca.curHP = cur.hp;
		ca.nextHP = next.hp;
		ca.curScoreBuf = cur.score_add;
		ca.nextScoreBuf = next.score_add;
		ca.curLolipopBuf = cur.coin_add;
		ca.nextLolipopBuf = next.coin_add;
		ca.curSkillValue = cur.skill_value;
		ca.nextSkillValue = next.skill_value;
		// The current level's entry holds the price of going from this level to the next.
		ca.upgradePriceType = cur.type;
		ca.upgradPrice = cur.value;
		return ca;
	}
	
	public static void UpgradeCharacter(int id, int level)
	{
		GetCharacterAttribute(id, level);
	}
	
	public static void UnlockCharacter(int id)
	{
		players[id].isLocked = false;
		GetCharacterAttribute(id, 1);
	}
	
	public static PetAttribute GetPet(int id)
	{
		return pets[id];
	}
	
	/// <summary>
	/// Sets the pet's level-dependent values to those of level and returns the record itself.
	/// </summary>
	public static PetAttribute GetPetAttribute(int id, int level)
	{
		PetAttribute pet = pets[id];
		Pet_price p = storeInfo.pet_price[id];
		Pet_level_price cur = p.pet_level_price[level-1];
		Pet_level_price next = p.pet_level_price[level < p.max_lv ? level : level-1];
		pet.level = level;
		pet.upgradePriceType = cur.type;
		pet.upgradPrice = cur.value;
		// index = PetBufType code
		float[] c = new float[10];
		float[] n = new float[10];
		c[pet.bufType] = cur.skill_value;
		n[pet.bufType] = next.skill_value;
		pet.curLolipopbuf = c[PetBufType.LOLIPOPBUF]; pet.nextLolipopbuf = n[PetBufType.LOLIPOPBUF];
		pet.curScorebuf = c[PetBufType.SCOREBUF]; pet.nextScorebuf = n[PetBufType.SCOREBUF];
		pet.curEnergyBuf = c[PetBufType.ENERGYBUF]; pet.nextEnergyBuf = n[PetBufType.ENERGYBUF];
		pet.curExtraGem = c[PetBufType.EXTRAGETBUF]; pet.nextExtrGem = n[PetBufType.EXTRAGETBUF];
		pet.curDailyLoginLolipop = c[PetBufType.DAILYLOGIN_LOLIPOP_BUF]; pet.nextDailyLoginLolipop = n[PetBufType.DAILYLOGIN_LOLIPOP_BUF];
		pet.curDailyLoginBuf = c[PetBufType.DAILYLOGIN_BUF]; pet.nextDailyLoginBuf = n[PetBufType.DAILYLOGIN_BUF];
		pet.curSlowEnergy = c[PetBufType.ENERGY_SLOW_BUF]; pet.nextSlowEnergy = n[PetBufType.ENERGY_SLOW_BUF];
		pet.curDailyLoginEgg = c[PetBufType.GOLDEGG_BUF]; pet.nextDailyLognEgg = n[PetBufType.GOLDEGG_BUF];
		pet.curXuepingBuf = c[PetBufType.XUEPING_BUF]; pet.nextXuepingBuf = n[PetBufType.XUEPING_BUF];
		return pet;
	}
	
	public static int[] GetOwnedPetId()
	{
		List<int> ids = new List<int>();
		foreach(PetAttribute pet in pets)
		{
			if(!pet.isLocked)
			{
				ids.Add(pet.id);
			}
		}
		return ids.ToArray();
	}
	
	public static PowerupItemAttribute GetPowerupItem(int id)
	{
		// Power-up ids start at 1, so id 0 or an id above 6 is out of range and throws.
		return powerups[id-1];
	}
	
	/// <summary>
	/// Sets the count (not adds to it) and saves the power-ups.
	/// </summary>
	public static void UpdatePowerupItem(int id, int count)
	{
		powerups[id-1].count = count;
		SavePowerupsConfig();
	}
}
