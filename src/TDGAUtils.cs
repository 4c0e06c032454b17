/*
 * Keeps one scene-persistent component that opens a TalkingDataGA session on Start, ends it on
 * pause or destroy, reopens it on resume, and forwards game events to the SDK. Awake records the
 * object in a static field read by GetInstance, so callers get null until an instance has woken.
 * Mission, item and reward events are skipped when running in the macOS or Windows editor, while
 * charge events are always sent.
 */
using UnityEngine;

public class TDGAUtils : MonoBehaviour {

	private static TDGAUtils instance;
	private TDGAAccount account;
	
	private string appID="YOUR_TALKINGDATA_APP_ID";
	private string channelID="Baidu";//当前渠道
	// Use this for initialization
	void Awake () 
	{
		// A later instance overwrites this field, so GetInstance returns whichever instance woke
		// last.
		instance=this;
		DontDestroyOnLoad(gameObject);
		
	}
	
	void Start () 
	{

        Debug.Log("TalkingDataGA Start");
			TalkingDataGA.OnStart(appID,channelID);
	}
	/// <summary>
	/// Registers the given id with the SDK, marks the account as anonymous, and keeps the returned
	/// account object in the field.
	/// </summary>
	public void SetAccount(string id)
	{
		account=TDGAAccount.SetAccount(id);
		account.SetAccountType(AccountType.ANONYMOUS);
	}

	void OnDestroy()
	{
		Debug.Log("TalkingDataGA OnEnd");
        TalkingDataGA.OnEnd();
	}
	
	/// <summary>
	/// A true status ends the session when the app is paused; false starts it again with the same
	/// app and channel IDs used in Start.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){
			TalkingDataGA.OnEnd();
		}
		else
		{
			TalkingDataGA.OnStart(appID,channelID);
		}
	}
	public static TDGAUtils GetInstance()
	{
		return instance;
	}
	
#region TalkingDataSDK

	//充值请求（正在充值）
	public void OnChargeRequest(string orderId,string iapId,double currencyAmount,string currencyType,double virtualCurrencyAmount,string paymentType){
		TDGAVirtualCurrency.OnChargeRequest(orderId,iapId,currencyAmount,currencyType,virtualCurrencyAmount,paymentType);
	}
	//充值成功
	public void OnChargeSuccess(string orderId){

		TDGAVirtualCurrency.OnChargeSuccess(orderId);
	}
	
		public void OnMissionBegin(string  missionId)
	{
		// Editor platforms are excluded, so play-testing in those editors sends no mission events.
		if(Application.platform!=RuntimePlatform.OSXEditor && Application.platform!=RuntimePlatform.WindowsEditor)
		{
			TDGAMission.OnBegin(missionId);
		}
	}
	
	public void OnMissionCompleted(string missionId)
	{
		if(Application.platform!=RuntimePlatform.OSXEditor && Application.platform!=RuntimePlatform.WindowsEditor)
		{
			TDGAMission.OnCompleted(missionId);
		}
	}
	public void OnMissionFailed(string missionId,string cause)
	{
		if(Application.platform!=RuntimePlatform.OSXEditor && Application.platform!=RuntimePlatform.WindowsEditor)
		{
			TDGAMission.OnFailed(missionId,cause);
		}
	}
	
	public void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		if(Application.platform!=RuntimePlatform.OSXEditor && Application.platform!=RuntimePlatform.WindowsEditor)
		{
			TDGAItem.OnPurchase(item,itemNumber,priceInVirtualCurrency);
		}
	}
	
	public void OnUse(string item, int itemNumber)
	{
		if(Application.platform!=RuntimePlatform.OSXEditor && Application.platform!=RuntimePlatform.WindowsEditor)
		{
			TDGAItem.OnUse(item,itemNumber);
		}
	}
	
	//玩家在虚拟币类型关卡中等获得虚拟币
	public void OnReward(double virtualCurrencyAmount,string reason)
	{
		if(Application.platform!=RuntimePlatform.OSXEditor && Application.platform!=RuntimePlatform.WindowsEditor)
		{
			TDGAVirtualCurrency.OnReward(virtualCurrencyAmount,reason);
		}
	}

  
#endregion
}
