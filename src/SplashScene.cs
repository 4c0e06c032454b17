/*
 * Runs once at startup and loads the JSON config from Resources, putting its store update info
 * into PlayerConfig. It then loads achievements, player data, PlayerConfig and LibaoConfig, and on
 * Android asks the current activity to log in. Finally it goes to the tutorial or to the main
 * scene. Both routes set GameState.preloadLevelName before loading LoadingResScene, so that scene
 * knows which level comes next.
 */
using UnityEngine;
using System.Collections;
using LitJson;


public class SplashScene: MonoBehaviour
{

    void Start()
    {
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Inside the editor all saved PlayerPrefs are wiped on every launch, so each editor
			// run starts without saved preferences.
			PlayerPrefs.DeleteAll();
		}
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "kkddz");
		
		// load config
		TextAsset configText = Resources.Load("UI/config") as TextAsset;
		if(configText == null)
		{
			// Without the config asset, Start stops here, so nothing is loaded and no scene change
			// happens.
			return;
		}
        string configStr = configText.text;
        JSONNode configJson = JSON.Parse(configStr);
		
        // The config_info node is turned back into a string and parsed again by ParseJSON into a
        // typed Config_info.
        Config_info configInfo = ParseJSON.GetInstance().Parse_Config_info(configJson["config_info"].ToString());
		Debug.Log("configinfo " + configInfo.store_update_info.buff_price);
		PlayerConfig.storeInfo = configInfo.store_update_info;
		
        AchievementsConfig.LoadAchievements();
        GameData.LoadPlayerInfo();
        PlayerConfig.LoadPlayerConfig();
		LibaoConfig.Init();
		
        // Native Service Call
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls the Java method UnityCallLogin on the current activity; the using
                    // blocks dispose both Java references afterwards.
                    currentActivity.Call("UnityCallLogin");
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }

        if (GameData.IsFirstLogin())
        {
            StartCoroutine(GotoTutorialScene());
        }
        else
        {
            StartCoroutine(GotoMainscene());
        }
    }

    IEnumerator GotoMainscene()
    {
        // A zero-second wait still yields, so the scene load happens on a later frame rather than
        // inside Start.
        yield return new WaitForSeconds(0f);
        GameState.preloadLevelName = "MainScene";
        Application.LoadLevel("LoadingResScene");
    }

    IEnumerator GotoTutorialScene()
    {
        yield return new WaitForSeconds(0.0f);
        // UpdatePowerupItem is called with 1 only for a POWERUP_CLEARENEMY or POWERUP_XUEPING item
        // whose count is below 1.
        PowerupItemAttribute clearenemyItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
        if (clearenemyItem.count < 1)
        {
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
        }
        PowerupItemAttribute xuepingItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
        if (xuepingItem.count < 1)
        {
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
        }
        // These flags plus EndlessScene as the preload target send a first login into the endless
        // level in tutorial mode.
        GameState.isTutorialMode = true;
        GameState.isTutorialShowed = true;
        GameState.preloadLevelName = "EndlessScene";
        Application.LoadLevel("LoadingResScene");
    }
    
    void Update()
    {
      
    }
}
