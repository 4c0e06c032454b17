/*
 * Holds the shared list of achievement records. LoadAchievements clears the list, then builds and
 * restores one record for each id from 1 to 7. GetAchievement searches that list by id and returns
 * null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsConfig {
	
	public static List<AchievementsAttribute> achievements = new List<AchievementsAttribute>();
	
	
	
	public static void LoadAchievements()
	{
		achievements.Clear();
		for(int i=1; i<8;i++)
		{
			AchievementsAttribute att = new AchievementsAttribute();
			att.id = i;
			att.LoadAttribute();
			achievements.Add(att);
		}
	}
	
	public static List<AchievementsAttribute> GetAchievementList() 
	{
		return achievements;
	}
	
	public static AchievementsAttribute GetAchievement(int id)
	{
		foreach(AchievementsAttribute ach in achievements)
		{
			if(ach.id == id)
			{
				return ach;
			}
		}
		return null;
	}
}
