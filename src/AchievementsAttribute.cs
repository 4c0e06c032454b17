using UnityEngine;

/// <summary>
/// One achievement with three tiers. level indexes price and totalCount (0..2); level 3 means the
/// gold tier is claimed. Progress is stored in PlayerPrefs under prefix plus id.
/// </summary>
public class AchievementsAttribute {
	
	public static int ACH_COLLECT_SHIELD = 1;
	public static int ACH_COLLECT_MAGNETIC = 2;
	public static int ACH_LOGIN_DAYS = 3;
	public static int ACH_PLAY_GAMES = 4;
	public static int ACH_COLLECT_LOLIPOP = 5;
	public static int ACH_CONSUME_LOLIPOP = 6;
	public static int ACH_KILL_MONSTER = 7;
	
	
	private static string ACH_LEVEL_KEY_PREFIX = "ach_level";
	private static string ACH_CURRENT_KEY_PREFIX = "ach_current";
	
	
	public int id;
	
	public string desp;
	
	// level 0, 1,2
	public int[] price = new int[3];
	// the numner to reach
	public int[] totalCount = new int[3];
	
	public int currentCount;
	
	public int level;
	
	public void LoadAttribute()
	{
		// -1 marks an achievement that has never been saved.
		int curLevel = PlayerPrefs.GetInt(ACH_LEVEL_KEY_PREFIX + id.ToString(),-1);
		if(curLevel==-1)
		{
			ResetAttribute();
		}
		else
		{
			// Tier tables and desp are always rebuilt from code. Here the tier and currentCount are
			// read back from storage.
			ResetAttribute();
			
			level = PlayerPrefs.GetInt(ACH_LEVEL_KEY_PREFIX + id.ToString(),-1);
			currentCount = PlayerPrefs.GetInt(ACH_CURRENT_KEY_PREFIX + id.ToString(), 0);
		}
	}
	
	/// <summary>
	/// The tier to show: level, or the gold tier once it is claimed (level 3).
	/// </summary>
	public int GetShownTier()
	{
		return Mathf.Min(level, totalCount.Length - 1);
	}
	
	public void SetDesp()
	{
		int tier = GetShownTier();
		if(id == ACH_COLLECT_SHIELD)
		{
			desp = "累计得到"+totalCount[tier]+"个无敌盾";
		}
		else if(id == ACH_COLLECT_MAGNETIC)
		{
			desp = "累计得到"+totalCount[tier]+"个磁铁";
		}
		else if(id == ACH_LOGIN_DAYS)
		{
			desp = "累计登录"+totalCount[tier]+"天";
		}
		else if(id == ACH_PLAY_GAMES)
		{
			desp = "累计进行"+totalCount[tier]+"局游戏";
		}
		else if(id == ACH_COLLECT_LOLIPOP)
		{
			desp = "累计得到"+totalCount[tier]+"个棒棒糖";
		}
		else if(id == ACH_CONSUME_LOLIPOP)
		{
			desp = "累计消费"+totalCount[tier]+"个棒棒糖";
		}
		else if(id == ACH_KILL_MONSTER)
		{
			desp = "累计打击"+totalCount[tier]+"个怪物";
		}
	}
	
	public bool IsSatisfied() 
	{
		// Nothing is left to claim once the gold tier is claimed (level 3).
		if(level < totalCount.Length && currentCount>= totalCount[level])
		{
			return true;
		}
		return false;
	}
	
	public void SaveAttribute()
	{
		PlayerPrefs.SetInt(ACH_LEVEL_KEY_PREFIX + id.ToString(),level);
		PlayerPrefs.SetInt(ACH_CURRENT_KEY_PREFIX + id.ToString(),currentCount);
		
		// Flushes PlayerPrefs to disk right away.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Restores the tier thresholds and rewards. An id outside 1..7 leaves totalCount all zero and
	/// desp unchanged.
	/// </summary>
	public void ResetAttribute()
	{
		
		price = null;
		totalCount = null;
		
		price = new int[3];
		totalCount = new int[3];

		price[0] = 5;
		price[1] = 10;
		price[2] = 20;
		
		level = 0;
		currentCount = 0;
		if(id == ACH_COLLECT_SHIELD)
		{
			totalCount[0] = 50;
			totalCount[1] = 100;
			totalCount[2] = 300;
			desp = "累计得到"+totalCount[level]+"个无敌盾";
		}
		else if(id == ACH_COLLECT_MAGNETIC)
		{
			totalCount[0] = 50;
			totalCount[1] = 100;
			totalCount[2] = 300;
			desp = "累计得到"+totalCount[level]+"个磁铁";
		}
		else if(id == ACH_LOGIN_DAYS)
		{
			totalCount[0] = 5;
			totalCount[1] = 10;
			totalCount[2] = 30;
			desp = "累计登录"+totalCount[level]+"天";
		}
		else if(id == ACH_PLAY_GAMES)
		{
			totalCount[0] = 100;
			totalCount[1] = 200;
			totalCount[2] = 500;
			desp = "累计进行"+totalCount[level]+"局游戏";
		}
		else if(id == ACH_COLLECT_LOLIPOP)
		{
			totalCount[0] = 20000;
			totalCount[1] = 80000;
			totalCount[2] = 200000;
			desp = "累计得到"+totalCount[level]+"个棒棒糖";
		}
		else if(id == ACH_CONSUME_LOLIPOP)
		{
			totalCount[0] = 20000;
			totalCount[1] = 80000;
			totalCount[2] = 200000;
			desp = "累计消费"+totalCount[level]+"个棒棒糖";
		}
		else if(id == ACH_KILL_MONSTER)
		{
			totalCount[0] = 200;
			totalCount[1] = 500;
			totalCount[2] = 1200;
			desp = "累计打击"+totalCount[level]+"个怪物";
		}
	}
}
