/*
 * Sends login, payment and gameplay events to a PHP log server as HTTP form posts, and mirrors
 * some of them to analytics and payment helpers. One instance survives scene loads and is reached
 * through a static field. On Android, Start asks the current activity to run UnityCallLogin. The
 * Native* methods split pipe-delimited strings, fill the static device fields and call a Log*
 * method. Each Log* method builds a key-value dictionary and starts the POST coroutine, which
 * sends it with an action query and parses the gift list returned for game_gift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class LogClientConnect : MonoBehaviour {
	public static LogClientConnect clientConnect;
	// Server
	public static string ip = "http://www.logserver.example";
	/// <summary>
	/// host is computed once during static initialization from ip, so assigning ip later does not
	/// change host.
	/// </summary>
	public static string host = ip + "/ggbond_log/index.php";

	/// <summary>
	/// These device fields are filled by NativeCallLogin; until then LogOrder, LogBuy and the other
	/// Log* methods send empty strings for them.
	/// </summary>
	public static string device_uuid = string.Empty;
	public static string device_name = string.Empty;
	public static string app_channel = string.Empty;
	public static string app_version = string.Empty;
	public static string sim_type = String.Empty;

	/// <summary>
	/// True only from Start until the first accepted NativeCallLogin, so that callback is reported
	/// as a download and every later one as a login.
	/// </summary>
	private bool bFirstSplash = false;
	
	// Use this for initialization
	void Awake () {
		// Keeps this object across scene loads; clientConnect points at the last instance whose
		// Awake ran, and GetInstance returns null before any Awake.
		DontDestroyOnLoad (gameObject);
		clientConnect = this;
	}
	public static LogClientConnect GetInstance(){
		return clientConnect;
	}
	void Start () {
		this.bFirstSplash = true;
		if (Application.platform == RuntimePlatform.Android) 
		{	
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.Call ("UnityCallLogin");
				}
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}


	}

	/// <summary>
	/// Expects exactly five fields in the order uuid|channel|device|version|sim. For example,
	/// "u1|ch|dev|1.0|2" sets device_uuid "u1", app_channel "ch", device_name "dev", app_version
	/// "1.0" and sim_type "2". Any other field count is ignored.
	/// </summary>
	public void NativeCallLogin(string param)
	{
		if(param != null)
		{
			string[] ret = param.Split('|');
			if(ret.Length == 5)
			{
				device_uuid = ret[0];
				app_channel = ret[1];
				device_name = ret[2];
				app_version = ret[3];
                sim_type = ret[4];

                Debug.Log("sim_type" + sim_type);

				// If this callback arrives before Start has set the flag, it is logged as a login
				// rather than a download.
				if(this.bFirstSplash)
				{
					LogDownload(device_uuid, app_channel, device_name, app_version);
					this.bFirstSplash = false;
					TDGAUtils.GetInstance().SetAccount(device_uuid);
				}
				else
				{
					LogLogin(device_uuid, app_channel, device_name, app_version);
					TDGAUtils.GetInstance().SetAccount(device_uuid);
				}
			}

		}
	}
	
	/// <summary>
	/// Fields are name|value|pointId|type; "coins|6|p1|a" calls LogOrder("coins", 6, "p1", "a"). If
	/// the value does not parse as a float, nothing is logged.
	/// </summary>
	public void NativeCallPaying(string param)
	{
		if(param != null)
		{
			string[] ret = param.Split('|');
			string order_name = ret[0];
			string pointId = ret[2];
			string type = ret[3];
			float order_value;

			if(float.TryParse(ret[1], out order_value))
			{
				LogOrder(order_name,order_value,pointId,type);
			}
		}		
	}
	
	/// <summary>
	/// Only the first two fields, name|value, are read; a value that fails to parse skips the log.
	/// </summary>
	public void NativeCallPaied(string param)
	{
		if(param != null)
		{
			string[] args = param.Split('|');
			string order_name = args[0];
			float order_value;
			if(float.TryParse(args[1], out order_value))
			{
				LogPay(order_name, order_value);
			}
		}	
	}
	
	public void LogDownload (string uuid, string channel, string device, string version) {
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", uuid);
		post.Add("version", version);
		post.Add("channel", channel);
		post.Add("device", device);
		StartCoroutine(POST("log_download", post));
	}
	
	public void LogLogin (string uuid, string channel, string device, string version) {
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", uuid);
		post.Add("channel", channel);
		post.Add("device", device);
		post.Add("version", version);
		// Numbers become form text by concatenation with string.Empty.
		post.Add("coin", GameData.LolipopNum + string.Empty);
		post.Add("gem", GameData.GoldEggNum + string.Empty);
		post.Add("ticket", GameData.EnergyNum + string.Empty);
		// Reports the stage one below iCurrentMaxGuanka; a value of 5 is sent as "4".
		int stage_id = GameData.iCurrentMaxGuanka - 1;
		post.Add("stage_id", stage_id + string.Empty);
		post.Add("endless_score", GameData.historyScore + string.Empty);

		// role_1 to role_5 describe characters 0 to 4: "0" means locked and "1" means unlocked.
		for(int i = 0; i < 5; i ++)
		{
			if(PlayerConfig.GetCharacter(i).isLocked == true)
			{
				post.Add("role_"+(i+1), "0"); // lock
			}
			else
			{
				post.Add("role_"+(i+1), "1");
			}
		}

		Debug.Log("unity function LogLogin\nuuid:" + uuid + ", channel:" + channel + ", device:" + device + ", version:" + version);
		
		StartCoroutine(POST("log_login", post));
	}
	
	/// <summary>
	/// Looks up the payment type, product description and virtual currency for pointId. The
	/// description is sent as order_type and also passed to the analytics charge request, with the
	/// currency "CNY".
	/// </summary>
	public void LogOrder(string order_name, float order_value, string pointId, string type) {
		string paymentType = AnyPaySDK.PayToolkit.GetInstance().GetPaymentType ();
		string productDesc = AnyPaySDK.PayToolkit.GetInstance().GetProductDesc (pointId);
		float VirtualCurrency = AnyPaySDK.PayToolkit.GetInstance ().GetVirtualCurrency (pointId);
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", device_uuid);
		post.Add("channel", app_channel);
		post.Add("device", device_name);
		post.Add("order_name", order_name);
		post.Add("order_value", order_value + string.Empty);
		post.Add("version", app_version);
		post.Add("order_type", productDesc);
		StartCoroutine(POST("log_order", post));
		TDGAUtils.GetInstance ().OnChargeRequest (order_name, productDesc, order_value, "CNY", VirtualCurrency, paymentType);
	}
	
	/// <summary>
	/// The paid totals grow as soon as this runs, whatever the server answers, because POST runs as
	/// a coroutine whose outcome is not checked here.
	/// </summary>
	public void LogPay(string order_name, float order_value) {
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", device_uuid);
		post.Add("order_name", order_name);
		post.Add("order_value", order_value + string.Empty);
		StartCoroutine(POST("log_pay", post));
		GameData.RMBPayed += order_value;
		GameData.iRMBPayedPerGame += order_value;
		TDGAUtils.GetInstance ().OnChargeSuccess (order_name);
	}
	
	public void LogBuy (int buy_type, int buy_id) {
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", device_uuid);
		post.Add("channel", app_channel);
		post.Add("device", device_name);
		post.Add("buy_type", buy_type + string.Empty);
		post.Add("buy_id", buy_id + string.Empty);
		post.Add("version", app_version);
		StartCoroutine (POST("log_buy", post));
	}
	
	public void LogEndless (long game_time, int score, float pay, float user_pay, int role_id, int pet_id, int prop_1, int prop_2, int prop_3, int prop_4)
	{
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", device_uuid);
		post.Add("channel", app_channel);
		post.Add("device", device_name);
		post.Add("game_time", game_time + string.Empty);
		post.Add("score", score + string.Empty);
		post.Add("pay", pay + string.Empty);
		post.Add("user_pay", user_pay + string.Empty);
		post.Add("role_id", role_id + string.Empty);
		post.Add("pet_id", pet_id + string.Empty);
		post.Add("prop_1", prop_1 + string.Empty);
		post.Add("prop_2", prop_2 + string.Empty);
		post.Add("prop_3", prop_3 + string.Empty);
		post.Add("prop_4", prop_4 + string.Empty);
		post.Add("version", app_version);
		
		post.Add("prop_5", GameData.xuepingUsePerGame + string.Empty);
		post.Add("prop_6", GameData.clearUsePerGame + string.Empty);
		post.Add("reborn_num", GameData.rebornPurchasePerGame + string.Empty);
		post.Add("gift_num", GameData.powerPackPurchasePerGame + string.Empty);

		// The analytics event carries the same game values as the form, but it omits uuid,
		// channel, device and version. It adds the current character and pet as plain objects and
		// is sent before the post starts.
		Dictionary<string, System.Object> dico = new Dictionary<string, System.Object> ();
		dico.Add("character", GameState.iCurrentCharacter);
		dico.Add("pet", PlayerConfig.iCurUsedPet);
		dico.Add("game_time", game_time + string.Empty);
		dico.Add("score", score + string.Empty);
		dico.Add("pay", (pay + string.Empty));
		dico.Add("user_pay", (user_pay + string.Empty));
		dico.Add("role_id", (role_id + string.Empty));
		dico.Add("pet_id", (pet_id + string.Empty));
		dico.Add("prop_1", (prop_1 + string.Empty));
		dico.Add("prop_2", (prop_2 + string.Empty));
		dico.Add("prop_3", (prop_3 + string.Empty));
		dico.Add("prop_4", (prop_4 + string.Empty));

		dico.Add("prop_5", (GameData.xuepingUsePerGame + string.Empty));
		dico.Add("prop_6", (GameData.clearUsePerGame + string.Empty));
		dico.Add("reborn_num", (GameData.rebornPurchasePerGame + string.Empty));
		dico.Add("gift_num", (GameData.powerPackPurchasePerGame + string.Empty));
		TalkingDataGA.OnEvent ("endless_mode_end", dico);
		
		StartCoroutine (POST("log_endless", post));
	}
	
	public void LogStage (int stage_id, long game_time, int is_pass, int star, float user_pay, int role_id, int pet_id)
	{
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("uuid", device_uuid);
		post.Add("channel", app_channel);
		post.Add("device", device_name);
		post.Add("stage_id", stage_id + string.Empty);
		post.Add("game_time", game_time + string.Empty);
		post.Add("is_pass", is_pass + string.Empty);
		post.Add("star", star + string.Empty);
		post.Add("user_pay", user_pay + string.Empty);
		post.Add("role_id", role_id + string.Empty);
		post.Add("pet_id", pet_id + string.Empty);
		post.Add("version", app_version);
		StartCoroutine(POST("log_stage", post));

		Debug.Log("unity function LogStage\nuuid:" + device_uuid + ", channel:" + app_channel + ", device:" + device_name);
	}	

	/// <summary>
	/// Holds one gift parsed from the game_gift response, with its reward list taken from
	/// gift_value.
	/// </summary>
	public class Gift_info{
		public string gift_name;
		public string gift_title;
		public string gift_content;
		public List<Gift_value> gift_value;
	}
	/// <summary>
	/// One "type|value" pair taken from a gift's gift_value string.
	/// </summary>
	public class Gift_value{
		public int type;
		public int value;
	}
	public class GiftInfo{
		public string giftName;
		public string giftTitle;
		public string giftContent;
		public List<Gift_info> value;
	}
	
	public class Gift_Return{
		//字段对应
		public List<Gift_info> gifts_info;
	}
	
	public void GameGift (){
		Dictionary<string, string> post = new Dictionary<string, string> ();
		// Sends the literal version "1.0.1" rather than app_version.
		post.Add("version","1.0.1");
		StartCoroutine (POST ("game_gift",post));
	}

	static Dictionary<string, int> ib;
	/// <summary>
	/// Posts the dictionary as form fields to host plus "?action=" and the action name; "log_pay"
	/// gives host + "?action=log_pay". The yield suspends until the request finishes. Responses are
	/// examined only for game_gift.
	/// </summary>
	IEnumerator POST(string action, Dictionary<string, string> post) {
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		var    url=host + "?action=" + action ;
		Debug.Log(url);
		WWW www = new WWW(url, form);
		Debug.Log(url);
		yield return www;
		if(www.error == null)
		{
			string WwwStr = www.text;
			JSONNode data = JSON.Parse(WwwStr);
			Debug.Log(action + "*****" + www.text);
			switch(action)
			{
			    case "game_gift":
				Gift_Return Gift_R = new Gift_Return();
				List<Gift_info> gifts_info = new List<Gift_info>();//gifts_info
				
				for (int i = 0; i < data ["gifts_info"].Count; i++) {
					Gift_info g_info = new Gift_info();
					// Each array element is turned back into JSON text and parsed again as its own
					// node.
					string info = data ["gifts_info"][i].ToString();
					JSONNode gift = JSON.Parse(info);
					g_info.gift_name = gift["gift_name"].Value;
					g_info.gift_title = gift["gift_title"].Value;
					g_info.gift_content = gift["gift_content"].Value;
					
					string gift_value=gift["gift_value"].Value;
					Debug.Log("value = "+ gift["gift_value"].Value);
					List<Gift_value> gifts_value = new List<Gift_value>();//gifts_value
					// Segments are separated by ';' and parts by '|': "1|100;2|5" yields {type 1,
					// value 100} and {type 2, value 5}. Each segment needs two integer parts,
					// otherwise Convert.ToInt32 or the index throws and the coroutine ends.
					string[] strs = gift_value.Split(';');
					Debug.Log("array " + gift_value+" name "+ g_info.gift_name +" title "+ g_info.gift_title +" content " + g_info.gift_content+ " strs length "+strs.Length );
					for (int j = 0; j < strs.Length; j++) {
						Gift_value gv = new Gift_value();
						Debug.Log("strs[j] "+j +" xxx "+strs[j]);
						string[] vals = strs [j].Split ('|');
						Debug.Log("strs[j] "+j +" yyy "+strs[j]);
						gv.type = System.Convert.ToInt32 (vals [0]);
						gv.value = System.Convert.ToInt32 (vals [1]);
						gifts_value.Add (gv);
					}//gifts_value_end
					g_info.gift_value = gifts_value;
					// This is a substring test: a gift is kept only if its name does not occur
					// anywhere in this string. An empty name always occurs, so it is dropped.
					string mygift = "qwe,asd,zc";
                    if (!mygift.Contains ( g_info.gift_name))
                    {
                        gifts_info.Add(g_info);
                    }
				}//gifts_info_end
				break;
			    default:
				Debug.Log("DEFAULT");
				break;
			}
		}
		else
		{
			// A network error is only logged; no retry or callback follows.
			Debug.Log("error is :" + www.error);
		}
	}
}
