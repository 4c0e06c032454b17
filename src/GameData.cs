/*
 * Holds the player's currencies, character progress, settings and login-related flags as static
 * fields, and persists them through PlayerPrefs. LoadPlayerInfo fills the backing fields and
 * static arrays from saved keys and then calls the character, bianshen and settings loaders.
 * SavePlayerInfo writes the values back through matching save helpers. The four currency
 * properties also write and save on every accepted change. Per-character tables are picked by
 * GameState.iCurrentCharacter through the getCurrent methods, and daily-award, tutorial,
 * first-login and rank state live in small integer keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData
{
    public static bool bXMEanble = false;
    public static bool bResetDailyTask = false;
    public static bool bResetDailyAward = false;
    public static bool bShowDailyAward = false;
    public static bool bShowComboLibao = false;

    public static float XuepingHP = 30;
    public static float MaxLifeHP = 100;

    public static float distancePerGame = 0;
    public static float timePerEndlessGame = 0;


    public static float ratioScoreCandy = 0.005f;
    /// <summary>
    /// Loaded from "currentmaxguanka" with default 1, and written back by SaveMaxGuanKa and
    /// SavePlayerInfo.
    /// </summary>
    public static int iCurrentMaxGuanka = 1; 
    public static int MaxGuanka = 24; 
    public static int iCurrentCharacter = 0;
    public static bool bLeftAttackOp = true;
    public static int LolipopPerGame = 0;
    public static int GemPerGame = 0;
    public static int clearUsePerGame = 0;
    public static int xuepingUsePerGame = 0;

    public static int powerPackPurchasePerGame = 0;
    public static int rebornPurchasePerGame = 0;

    /// <summary>
    /// A negative value or the current value is ignored without any write, so setting -5 keeps the
    /// old count. Any other value is stored, written to "lolipopNum" and flushed with
    /// PlayerPrefs.Save at once. GoldEggNum, EnergyNum and RMBPayed follow the same rule with their
    /// own keys.
    /// </summary>
    public static int LolipopNum {
        get{
            return _LolipopNum;
        }
        set {
            if (value >= 0 && value != _LolipopNum) {
                _LolipopNum = value;
                PlayerPrefs.SetInt("lolipopNum", _LolipopNum);
                PlayerPrefs.Save();
            }
        }
    }
    public static int GoldEggNum {
        get {
            return _GoldEggNum;
        }
        set {
            if(value >= 0 && value != _GoldEggNum) {
                _GoldEggNum = value;
                PlayerPrefs.SetInt("goldNum", _GoldEggNum);
                PlayerPrefs.Save();
            }
        }
    }
    public static int EnergyNum {
        get {
            return _EnergyNum;
        }
        set {
            if (value >= 0 && value != _EnergyNum) {
                _EnergyNum = value;
                PlayerPrefs.SetInt("energyNum", _EnergyNum);
                PlayerPrefs.Save();
            }
        }
    }
    /// <summary>
    /// The float counterpart of the setters above; it skips the write only when the new value
    /// compares exactly equal to the stored float.
    /// </summary>
    public static float RMBPayed {
        get {
            return _RMBPayed;
        }
        set {
            if(value >= 0 && value != _RMBPayed) {
                _RMBPayed = value;
                PlayerPrefs.SetFloat("rmbpayed", _RMBPayed);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// These starting values match the defaults LoadPlayerInfo passes to PlayerPrefs (3000, 20, 10,
    /// 0), so a first load with no saved data leaves them unchanged.
    /// </summary>
    private static int _GoldEggNum = 20;
    private static int _LolipopNum = 3000;
    private static int _EnergyNum = 10;
    private static float _RMBPayed = 0;
    public static float iRMBPayedPerGame = 0;

    
    public static int MonsterNum = 0;
    public static float GoldValue = 100f;
    public static float MonsterValue = 500f;
    public static float GoldSum = 0;
    
    public static int HP = 5;
    public static bool bHurtInAdventure = false;
    /// <summary>
    /// Starts at 1000000, but LoadPlayerInfo replaces it with the saved score, or 0 when none is
    /// stored.
    /// </summary>
    public static int historyScore = 1000000;
    public static int iCurrentCharacterLevel = 1;

    public static int[] zzxBonus = new int[]{};
    public static int[] feifeiBonus = new int[]{};
    public static int[] xddBonus = new int[]{};
    public static int[] bobeBonus = new int[]{};
    public static int[] crqBonus = new int[]{};

    public static int[] zzxLolipopBonus = new int[]{5, 20, 40, 60, 100};
    public static int[] feifeiLolipopBonus = new int[]{5, 30, 40, 60, 80};
    public static int[] xddLolipopBonus = new int[]{5, 20, 40, 60, 90};
    public static int[] bobiLolipopBonus = new int[]{5, 30, 40, 50, 70};
    public static int[] crqLolipopBonus = new int[]{5, 30, 50, 80, 120} ;

    public static int[] zzxHP = new int[]{ 2, 2, 2, 2, 3 };
    public static int[] feifeiHP = new int[]{ 1, 2, 3, 3, 4};
    public static int[] xddHP = new int[]{ 1, 2, 2, 3, 4 };
    public static int[] bobiHP = new int[]{1, 1, 2, 3, 4 };
    public static int[] crqHP = new int[]{ 1, 2, 3, 4, 5};

    public static int[] zzxScoreBonus = new int[]{5, 10, 30, 50, 80 };
    public static int[] feifeiScoreBonus = new int[]{5, 20, 30, 50, 80 };
    public static int[] xddScoreBonus = new int[]{5, 20, 40, 60, 90 };
    public static int[] bobiScoreBonus = new int[]{5, 30, 40, 50, 70 };
    public static int[] crqScoreBonus = new int[]{5, 20, 40, 60, 100 };

    /// <summary>
    /// Holds {4, 1, 1, 1, 1} only until LoadCharacterInfo runs. A load with no saved string sets
    /// every entry to 1.
    /// </summary>
    public static int[] characterOwned = new int[]{4, 1, 1, 1, 1};

    public static int[] iCurrentBianshenLevels = new int[]{1, 1, 1, 1, 1};

    /// <summary>
    /// Five rows by four columns; daojuPrice below is five rows by five columns.
    /// </summary>
    public static int[,] upgradePrice = new int[,]{
        { 3000, 15000, 30000, 50} ,
        { 2000, 6000, 15000, 25} ,
        { 2000, 6000, 12000, 30} ,
        { 3000, 8000, 18000, 30} ,
        { 2000, 6000, 12000, 40}
    };
    public static int[,] daojuPrice = new int[,] {
        {500, 1500, 5000, 20000, 30},
        {500, 1500, 5000, 20000, 30},
        {500, 1500, 5000, 20000, 30},
        {500, 1500, 5000, 20000, 30},
        {500, 1500, 5000, 20000, 30},
    };

    public static string[] jueseDesp = new string[]{
        "虽然看起来喜欢偷懒、耍小聪明、油腔滑调、玩世不恭，内心深处却很有正义感。",
        "美丽善良、温柔又勇敢。最怕看到别人不幸福。",
        "高傲霸道，容易冲动，但极具正义感，梦想成为一个大英雄。",
        "胆小又爱拍马屁，总拍到马蹄上，虽然出身富豪家族，却甘愿做超人强的小跟班。",
        "单纯天真，积极乐观，擅长发明，整天忙于清洁城市，甘愿做一名无私的自愿者。"
    };

    public static string[] bianshenDesp = new string[]{
        "铁拳虎变身分数加成",
        "火焰鹤变身分数加成",
        "石甲熊变身分数加成",
        "冰封鹿变身分数加成",
        "神木猿变身分数加成"
    };

    public static int[,] bianshenBonus = new int[,]{
        { 10, 20, 30, 40, 50},
        { 10, 20, 30, 40, 50},
        { 10, 20, 30, 40, 50},
        { 10, 20, 30, 40, 50},
        { 10, 20, 30, 40, 50}
    };

    /// <summary>
    /// Seven rows of two values, the same count as the day values 0 to 6 that GetDay cycles
    /// through.
    /// </summary>
    public static int[,] dailyAwardBonus = new int[,] {
        {388, 0},
        {588, 0},
        {5, 1},
        {888, 0},
        {1888, 0},
        {2888, 0},
        {12, 1}
    };

    /// <summary>
    /// Maps character index 0 to zzx, 1 to feifei, 2 to crq, 3 to bobi and 4 to xdd, an order that
    /// differs from the field declarations above. Any other index returns null. The shared array
    /// itself is returned, so a caller's write changes the table. getCurrentHPArray and
    /// getCurrentScoreArray use the same mapping.
    /// </summary>
    public static int[] getCurrentLolipopBonus() {
        if (GameState.iCurrentCharacter == 0) {
            return zzxLolipopBonus;
        } else if (GameState.iCurrentCharacter == 1) {
            return feifeiLolipopBonus;
        } else if (GameState.iCurrentCharacter == 2) {
            return crqLolipopBonus;
        } else if (GameState.iCurrentCharacter == 3) {
            return bobiLolipopBonus;
        } else if (GameState.iCurrentCharacter == 4) {
            return xddLolipopBonus;
        }
        return null;
    }

    public static int[] getCurrentHPArray() {
        if (GameState.iCurrentCharacter == 0) {
            return zzxHP;
        } else if (GameState.iCurrentCharacter == 1) {
            return feifeiHP;
        } else if (GameState.iCurrentCharacter == 2) {
            return crqHP;
        } else if (GameState.iCurrentCharacter == 3) {
            return bobiHP;
        } else if (GameState.iCurrentCharacter == 4) {
            return xddHP;
        }
        return null;
    }

    public static int[] getCurrentScoreArray() {
        if (GameState.iCurrentCharacter == 0) {
            return zzxScoreBonus;
        } else if (GameState.iCurrentCharacter == 1) {
            return feifeiScoreBonus;
        } else if (GameState.iCurrentCharacter == 2) {
            return crqScoreBonus;
        } else if (GameState.iCurrentCharacter == 3) {
            return bobiScoreBonus;
        } else if (GameState.iCurrentCharacter == 4) {
            return xddScoreBonus;
        }
        return null;
    }
    /// <summary>
    /// The key is the day number followed by "dayaward", so day 3 uses "3dayaward". A missing key
    /// reads as 0 and means not collected, and any nonzero value means collected.
    /// </summary>
    public static bool IsDailyAwardCollected(int day) {
        int dailyaward = PlayerPrefs.GetInt(day + "dayaward", 0);
        if (dailyaward != 0) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Collect and Reset write the flag without calling PlayerPrefs.Save.
    /// </summary>
    public static void CollectDailyAward(int day) {
        PlayerPrefs.SetInt(day + "dayaward", 1);
    }

    public static void ResetDailyAwardCollected(int day) {
        PlayerPrefs.SetInt(day + "dayaward", 0);
    }
    /// <summary>
    /// Counts consecutive daily logins from a timestamp stored with DateTime.ToBinary. The first
    /// call ever stores the current time and returns 0. TimeSpan.Days counts only whole days: more
    /// than one day resets the streak to 0, exactly one day (24 up to 48 hours) advances it, and
    /// under 24 hours returns -1 and leaves both keys untouched. A stored string that is not a
    /// valid Int64 makes Convert.ToInt64 throw.
    /// </summary>
    public static int GetDay() {
        string loginTime = PlayerPrefs.GetString("logintime", string.Empty);
        int currentDay = PlayerPrefs.GetInt("currentday", 0);
        if (loginTime.Length == 0) {
            PlayerPrefs.SetString("logintime", System.DateTime.Now.ToBinary().ToString());
            return 0;
        }
        System.DateTime lastLogin = System.DateTime.FromBinary(System.Convert.ToInt64(loginTime));
        System.TimeSpan span = System.DateTime.Now - lastLogin;
        if (span.Days > 1) {
            PlayerPrefs.SetString("logintime", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("currentday", 0);
            return 0;
        } else if (span.Days == 1){
            PlayerPrefs.SetString("logintime", System.DateTime.Now.ToBinary().ToString());
            // Example: a stored day of 6 and a login 30 hours later gives 7, which wraps to 0, so
            // the cycle restarts with 0 returned.
            currentDay ++;
            if (currentDay > 6) currentDay = 0;
            PlayerPrefs.SetInt("currentday", currentDay);
            return currentDay;
        }
        return -1;
    }

    /// <summary>
    /// Writes the flag in the same call that reads it, so only the first call ever returns true.
    /// Calling it merely to check uses up that answer, and IsFirstShowWulingGuide behaves the same
    /// way.
    /// </summary>
    public static bool IsFirstLogin() {
        int firstLogin = PlayerPrefs.GetInt("firstlogin", -1);
        if(firstLogin == -1 ) {
            PlayerPrefs.SetInt("firstlogin", 1);
            return true;
        }
        return false;
    }
    public static bool IsFirstShowWulingGuide() {
        int firstwuling = PlayerPrefs.GetInt("firstwuling", -1);
        if(firstwuling == -1 ) {
            PlayerPrefs.SetInt("firstwuling", 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Assigns the backing fields directly instead of going through the property setters, so
    /// loading triggers no PlayerPrefs writes. characterOwned and iCurrentBianshenLevels are
    /// overwritten in place by the helper loaders.
    /// </summary>
    public static void LoadPlayerInfo() {
        _LolipopNum = PlayerPrefs.GetInt("lolipopNum", 3000);
        _GoldEggNum = PlayerPrefs.GetInt("goldNum", 20);
        _EnergyNum = PlayerPrefs.GetInt("energyNum", 10);
        _RMBPayed= PlayerPrefs.GetFloat("rmbpayed", 0);
        if (bXMEanble) {
            GameState.iCurrentCharacter = PlayerPrefs.GetInt("currentcharacter", 0);
        } else {
            GameState.iCurrentCharacter = PlayerPrefs.GetInt("currentcharacter", 0);
        }


        historyScore = PlayerPrefs.GetInt("history_score", 0);
        LoadCharacterInfo();
        LoadBianshenInfo();
        iCurrentMaxGuanka = PlayerPrefs.GetInt("currentmaxguanka", 1);
        LoadSettings();
    }

    /// <summary>
    /// Under the BasePay channel, both music and sound effects follow
    /// CmBillingAndroid.Instance.IsMusicEnabled(), and the stored toggles are not read. Under any
    /// other channel, def is still 1, so a missing "musictoggle" or "sfxtoggle" key enables that
    /// sound, and only a stored 1 enables it.
    /// </summary>
    public static void LoadSettings() {

		int def = 1;
		if (AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay) {
            Debug.Log("bmusic base " + CmBillingAndroid.Instance.IsMusicEnabled());
            if (CmBillingAndroid.Instance.IsMusicEnabled()) {
                def = 1;
            } else {
                def = 0;
            }
            if (def == 1) {
                SoundManager.bEnableMusic = true;
                SoundManager.bEnableSfx = true;
            } else {
                SoundManager.bEnableMusic = false;
                SoundManager.bEnableSfx = false;
            }
		} else {
			int music = PlayerPrefs.GetInt("musictoggle", def);
			if (music == 1) {
				SoundManager.bEnableMusic = true;
			} else {
				SoundManager.bEnableMusic = false;
			}
			int sfx = PlayerPrefs.GetInt("sfxtoggle", def);
			if (sfx == 1) {
				SoundManager.bEnableSfx = true;
			} else {
				SoundManager.bEnableSfx = false;
			}
		}
		
        // A missing key defaults to 1, so left attack stays on unless a 0 was saved.
        int attack = PlayerPrefs.GetInt("leftattack", 1);
        if (attack == 1) {
            bLeftAttackOp = true;
        } else {
            bLeftAttackOp = false;
        }
    }

    /// <summary>
    /// Reads one '|'-separated part per characterOwned slot. A saved string with fewer than five
    /// parts makes strvals[i] throw IndexOutOfRangeException, extra parts are ignored, and a
    /// non-numeric part makes Convert.ToInt32 throw FormatException. LoadBianshenInfo parses its
    /// own key the same way.
    /// </summary>
    public static void LoadCharacterInfo() {
        string str = PlayerPrefs.GetString("character", "1|1|1|1|1");
        string[] strvals = str.Split('|');
        for (int i = 0; i < characterOwned.Length; i ++) {
            characterOwned[i] = System.Convert.ToInt32(strvals[i]);
        }
    }
    public static void LoadBianshenInfo() {
        string str = PlayerPrefs.GetString("bianshen", "1|1|1|1|1");
        string[] strvals = str.Split('|');
        for (int i = 0; i < iCurrentBianshenLevels.Length; i ++) {
            iCurrentBianshenLevels[i] = System.Convert.ToInt32(strvals[i]);
        }
    }
    /// <summary>
    /// Writes the currencies, current character and max guanka, flushes, then runs the three
    /// helpers. SaveBianshenInfo does not flush itself, so the Save inside SaveSettings, called
    /// right after it, is what puts its key on disk. "rmbpayed" and "history_score" are not written
    /// here.
    /// </summary>
    public static void SavePlayerInfo() {
        PlayerPrefs.SetInt("lolipopNum", _LolipopNum);
        PlayerPrefs.SetInt("goldNum", _GoldEggNum);
        PlayerPrefs.SetInt("energyNum", EnergyNum);
        PlayerPrefs.SetInt("currentcharacter", GameState.iCurrentCharacter);
        PlayerPrefs.SetInt("currentmaxguanka", iCurrentMaxGuanka);
        
        PlayerPrefs.Save();
        
        SaveCharacterInfo();
        SaveBianshenInfo();
        SaveSettings();
    }

    public static void SaveHistoryScore() {
        // Writes without calling PlayerPrefs.Save.
        PlayerPrefs.SetInt("history_score", historyScore);
    }

    public static void SaveMaxGuanKa() {
        PlayerPrefs.SetInt("currentmaxguanka", iCurrentMaxGuanka);    
        PlayerPrefs.Save();
    }

    public static void SavePropsInfo() {
        PlayerPrefs.SetInt("lolipopNum", _LolipopNum);
        PlayerPrefs.SetInt("goldNum", _GoldEggNum);
        PlayerPrefs.SetInt("energyNum", EnergyNum);
        PlayerPrefs.Save();    
    }

    public static void SaveSettings() {
        if (SoundManager.bEnableMusic) {
            PlayerPrefs.SetInt("musictoggle", 1);
        } else {
            PlayerPrefs.SetInt("musictoggle", 0);
        }
        if (SoundManager.bEnableSfx) {
            PlayerPrefs.SetInt("sfxtoggle", 1);
        } else {
            PlayerPrefs.SetInt("sfxtoggle", 0);
        }
        if (bLeftAttackOp) {
            PlayerPrefs.SetInt("leftattack", 1);
        } else {
            PlayerPrefs.SetInt("leftattack", 0);
        }
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Joins the slots with '|' and no trailing separator, so {4, 1, 1, 1, 1} becomes "4|1|1|1|1",
    /// the format LoadCharacterInfo splits.
    /// </summary>
    public static void SaveCharacterInfo() {
        string finalStr = string.Empty;
        for (int i = 0; i < characterOwned.Length; i ++) {
            finalStr += characterOwned[i].ToString();
                if (i < characterOwned.Length - 1) {
                finalStr += "|";
            }
        }
        PlayerPrefs.SetString("character", finalStr);
        PlayerPrefs.Save();
    }

    public static void SaveBianshenInfo() {
        string finalStr = string.Empty;
        for (int i = 0; i < iCurrentBianshenLevels.Length; i ++) {
            finalStr += iCurrentBianshenLevels[i].ToString();
            if (i < iCurrentBianshenLevels.Length - 1) {
                finalStr += "|";
            }
        }
        PlayerPrefs.SetString("bianshen", finalStr);
    }

    /// <summary>
    /// The key is "tutorial" followed by the id, so id 2 uses "tutorial2". Only a missing key or a
    /// stored 0 counts as not shown.
    /// </summary>
    public static bool IsTutorialShowed(int id) {
        string key = "tutorial" + id;
        int showed = PlayerPrefs.GetInt(key, 0);
        if (showed == 0) {
            return false;
        }
        return true;
    }

    public static void SetTutorialShowed(int id) {
        string key = "tutorial" + id;
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
    }

    public static bool IsRankInfoUpdated() {
        int updated = PlayerPrefs.GetInt("rankinfoupdated", 0);
        if (updated == 0) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Sets the flag that IsRankInfoUpdated reads, without calling PlayerPrefs.Save.
    /// </summary>
    public static void UpdatedRankInfo() {
        PlayerPrefs.SetInt("rankinfoupdated", 1);
    }

    /// <summary>
    /// With bdefault true, the list holds a single placeholder entry at rank 1 with character 0,
    /// level 1 and score 0. Otherwise it always holds 30 entries ranked 1 to 30, each filled by its
    /// own DeserializeInfo after the rank is set.
    /// </summary>
    public static List<Rank_info> LoadRankInfo(bool bdefault) {
        List<Rank_info> list = new List<Rank_info>();
        if (bdefault) {
            Rank_info r = new Rank_info();
            r.rank = 1;
            r.nick_name = "小灰机";
            r.week_charactor_id = 0;
            r.week_charactor_lv = 1;
            r.week_score = 0;
            list.Add(r);
        } else {
            for (int i = 0; i < 30; i ++) {
                Rank_info r = new Rank_info();
                r.rank = i + 1;
                r.DeserializeInfo();
                list.Add(r);
            }
        }
        return list;
    }

    public static void SaveRankInfo(List<Rank_info> list) {
        foreach (Rank_info r in list) {
            r.SerializeInfo();
        }
    }

    /// <summary>
    /// Returns 0 until SaveFirstPass has stored 1.
    /// </summary>
    public static int GetFirstPass() {
        return PlayerPrefs.GetInt("firstPassAdventure", 0);
    }
    public static void SaveFirstPass() {
        PlayerPrefs.SetInt("firstPassAdventure", 1);
        PlayerPrefs.Save();
    }
}
