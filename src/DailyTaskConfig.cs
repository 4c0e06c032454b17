/*
 * Chooses and stores the three daily tasks. ResetDailyTasks takes the first three entries that
 * MathUitl.BuildRandomSequence returns for ids DT_PLAY_GAMES to DT_KILL_MONSTER, resets each task
 * and saves their ids as a comma-separated string. LoadDailyTasks rebuilds the tasks from that
 * string, or resets them when it is absent. The task list and dtIDs are shared statics read by
 * GetDailyTask and GetDailyTaskIDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class DailyTaskConfig {

	
	public static List<DailyTaskAttribute> dailyTasks = new List<DailyTaskAttribute>();
	
	private static string DTC_TASK_IDS_KEY = "dtc_ids";
	
	private static string idsStr = string.Empty;
	
	private static int[] dtIDs = new int[3];
	
	public static void ResetDailyTasks()
	{
		int[] arr = MathUitl.BuildRandomSequence(DailyTaskAttribute.DT_PLAY_GAMES,DailyTaskAttribute.DT_KILL_MONSTER);
		dailyTasks.Clear();
		PlayerPrefs.DeleteKey(DTC_TASK_IDS_KEY);
		
		idsStr = string.Empty;
		for(int i=0;i<3;i++)
		{
			DailyTaskAttribute att= new DailyTaskAttribute(arr[i]);
			att.ResetAttribute();
			dailyTasks.Add(att);
			if(i!=2)
			{
				// The separator is left off after the last id, so tasks 4, 1 and 6 are stored as
				// "4,1,6".
				idsStr += arr[i] + ",";
			}
			else
			{
				idsStr += arr[i];
			}
			dtIDs[i] = arr[i];
		}

		PlayerPrefs.SetString(DTC_TASK_IDS_KEY,idsStr);
		PlayerPrefs.Save ();
	}
	
	public static void LoadDailyTasks()
	{
		idsStr = PlayerPrefs.GetString(DTC_TASK_IDS_KEY,string.Empty);
		if(idsStr.Length == 0)
		{
			ResetDailyTasks();
		}
		else
		{
			string[] strarr = idsStr.Split(',');
			dailyTasks.Clear();
			for(int i=0;i<strarr.Length;i++)
			{
				DailyTaskAttribute att = new DailyTaskAttribute(Convert.ToInt32(strarr[i]));
				att.LoadAttribute();
				dailyTasks.Add(att);
				dtIDs[i] = att.id;
			}
		}
	}
	
	/// <summary>
	/// Unlike the other members this is an instance method, and it writes nothing until a load or
	/// reset has filled idsStr.
	/// </summary>
	public void SaveDailyTasks()
	{
		if(idsStr.Length !=0)
		{
			PlayerPrefs.SetString(DTC_TASK_IDS_KEY,idsStr);
			foreach(DailyTaskAttribute att in dailyTasks)
			{
				att.SaveAttribute();
			}
		}
	}
	
	public static DailyTaskAttribute GetDailyTask(int id)
	{
		foreach(DailyTaskAttribute attr in dailyTasks)
		{
			if(attr.id == id)
			{
				return attr;
			}
		}
		return null;
	}

	public static int[] GetDailyTaskIDs()
	{
		return dtIDs;
	}
}
