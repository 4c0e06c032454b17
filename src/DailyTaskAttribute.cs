/*
 * One daily task whose target count, progress and claimed flag are kept in PlayerPrefs under three
 * prefixes followed by the id. ResetAttribute clears progress, rolls a random target for the id
 * and writes all three values back. LoadAttribute reads the stored values and falls back to a
 * reset when the progress or target key is missing. SetDesp builds the display text from the
 * target. IsSatisfied tells whether progress has reached the target, and IsCollected whether the
 * reward has been claimed.
 */
using UnityEngine;

[System.Serializable]
public class DailyTaskAttribute {
	
	public static int DT_PLAY_GAMES = 1;
	public static int DT_COLLECT_LOLIPOP = 2;
	public static int DT_CONSUME_LOLIPOP = 3;
	public static int DT_COLLECT_MAGNET = 4;
	public static int DT_COLLECT_SHIELD = 5;
	public static int DT_KILL_MONSTER = 6;
	
	public static string DT_CURRENT_PREFIX = "dt_current";
	public static string DT_TOTAL_PREFIX   = "dt_total";
	public static string DT_COLLECT_PREFIX = "dt_collect";
	
	// task id
	public int id;
	
	public string desp;
	
	// task total coun
	public int totalCount;
	
	// task current count
	public int currentCount;
	
	// task iCollect -1 mean not collect else collect
	public int iCollect;
	
	public DailyTaskAttribute(int tid)
	{
		id = tid;
	}
	
	public void ResetAttribute()
	{
		currentCount = 0;
		iCollect     = -1;
		
		if(id == DT_PLAY_GAMES)
		{
			// Random.Range with int arguments excludes the upper bound, so this target is 3 to 6;
			// the ranges below likewise give 500 to 2000 and 10 to 20.
			totalCount   = Random.Range(3,7);
		}
		else if(id == DT_COLLECT_LOLIPOP)
		{
			totalCount   = Random.Range(500,2001);
		}
		else if(id == DT_CONSUME_LOLIPOP)
		{
			totalCount   = Random.Range(500,2001);
		}
		else if(id == DT_COLLECT_MAGNET)
		{
			totalCount   = Random.Range(3,7);
		}
		else if(id == DT_COLLECT_SHIELD)
		{
			totalCount   = Random.Range(3,7);
		}
		else if(id == DT_KILL_MONSTER)
		{
			totalCount   = Random.Range(10,21);
		}
		
		SaveAttribute();
	}
	
	public void SaveAttribute()
	{
		PlayerPrefs.SetInt(DT_CURRENT_PREFIX + id.ToString(),currentCount);
		PlayerPrefs.SetInt(DT_TOTAL_PREFIX + id.ToString(),   totalCount);
		PlayerPrefs.SetInt(DT_COLLECT_PREFIX + id.ToString(), iCollect);
	}
	
	public void LoadAttribute()
	{
		// -1 marks a key that was never written; a missing claimed flag needs no reset, since -1
		// already means unclaimed.
		currentCount = PlayerPrefs.GetInt(DT_CURRENT_PREFIX + id.ToString(),   -1);
		
		totalCount   = PlayerPrefs.GetInt(DT_TOTAL_PREFIX + id.ToString(),-1);
		
		iCollect     = PlayerPrefs.GetInt(DT_COLLECT_PREFIX + id.ToString(), -1);
		
		if(currentCount == -1 || totalCount == -1)
		{
			ResetAttribute();
			SaveAttribute();
		}
	}
	
	public void SetDesp()
	{
		if(id == DT_PLAY_GAMES)
		{	
			desp = "完成"+totalCount+"局游戏";
		}
		else if(id == DT_COLLECT_LOLIPOP)
		{
			desp = "获得"+totalCount+"个棒棒糖";
		}
		else if(id == DT_CONSUME_LOLIPOP)
		{
			desp = "消费"+totalCount+"个棒棒糖";
		}
		else if(id == DT_COLLECT_MAGNET)
		{
			desp = "关卡中获得"+totalCount+"个磁铁";
		}
		else if(id == DT_COLLECT_SHIELD)
		{
			desp = "关卡中获得"+totalCount+"个保护盾";
		}
		else if(id == DT_KILL_MONSTER)
		{
			desp = "打击"+totalCount+"个怪物";
		}
	}
	
	public bool IsSatisfied() 
	{
		if(currentCount >= totalCount)
		{
			return true;
		}
		return false;
	}
	
	public bool IsCollected()
	{
		if(iCollect!=-1)
		{
			return true;
		}
		return false;
	}
}
