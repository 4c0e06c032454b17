/*
 * Sends game requests to a PHP endpoint as HTTP form posts and handles the JSON replies, through
 * one object kept alive across scene loads. Each public request method packs its arguments into a
 * string dictionary and starts the POST coroutine with a fixed action name. POST turns that
 * dictionary into form fields, appends the action to the URL query, waits for the download and
 * then branches on the same action name to read the reply. Replies with status 1 are turned into
 * typed objects through ParseJSON. Login and gacha results are handed on through GameEventManager,
 * and register and login also pass the parsed rank lists to GameData.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class ClientConnect : MonoBehaviour {

	/// <summary>
	/// Set by Awake, so it stays null until an instance has woken, and a later instance's Awake
	/// replaces it.
	/// </summary>
	public static ClientConnect clientConnect;
    /// <summary>
    /// Base address shared by every request; host below is built from it.
    /// </summary>
    public static string ip = "http://game.example";
    public static string host = ip + "/ggbond/index.php";

	/// <summary>
	/// Returns null if called before any instance's Awake has run, so callers in other Awake
	/// methods cannot rely on it.
	/// </summary>
	public static ClientConnect GetInstance () {
		return clientConnect;
	}

	void Awake () {
		// Unity runs every Awake in a scene before any Start, so scripts that fetch the instance
		// in Start find it set.
		clientConnect = this;
		// Keeps the object, and with it the request coroutines started on this MonoBehaviour,
		// alive when a new scene loads.
		DontDestroyOnLoad (gameObject);
	}


	/*
	 *	登入
	 */
	public void Login(string uuid, string channel, int store_version_id, int pay_version_id) {
		// Dictionary.Add throws on a repeated key, so each field name may appear only once per
		// request.
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("uuid", uuid);
		post.Add ("channel", channel);
		// Numbers go out as their decimal text because form fields carry only strings; for example
		// 3 becomes "3" and -1 becomes "-1".
		post.Add ("store_version_id", store_version_id+"" );
		post.Add ("pay_version_id", pay_version_id+"" );
		// Returns at once without a result; the reply is handled later inside POST, and login
		// results reach the game only through GameEventManager.
		StartCoroutine (POST ("login", post));
	}

	/*
	 *	注册
	 */
	public void Register(string uuid, string channel, string device_name, int store_version_id, int pay_version_id) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("channel", channel);
		post.Add ("uuid", uuid);
		post.Add ("device_name", device_name);
		post.Add ("store_version_id", store_version_id+"" );
		post.Add ("pay_version_id", pay_version_id+"" );

		// The register reply fires no event; its parsed data is used only inside POST.
		StartCoroutine (POST ("register", post));
	}

	/*
	 *	排行
	 */
	public void Rank(int user_id,int area_id, int zone_id) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id+"" );
		post.Add ("area_id", area_id+"" );
		post.Add ("zone_id", zone_id+"" );

		// The rank reply is only checked for status and logged; no parsed ranking leaves POST.
		StartCoroutine (POST ("rank", post));
	}

	/*
	 *	加载Buff
	 */
	public void Load_buff(int user_id, int area_id) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id+"" );
		post.Add ("area_id", area_id+"" );
		// The load_buff reply is only checked for status 1 and logged.
		StartCoroutine (POST ("load_buff", post));
	}

	/*
	 *	游戏开始
	 */
	public void Fight_begin(int user_id,int area_id) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id+"" );
		post.Add ("area_id", area_id+"" );
		// POST maps statuses 1, -1 and -2 of this reply to three different log messages and does
		// nothing else with it.
		StartCoroutine (POST ("fight_begin", post));
	}

	/*
	 *	游戏结束
	 */
	public void Fight_end(int user_id,int area_id,int charactor_id,int charactor_lv, int score,int distance,int get_coin, int shield_get, int iron_get, int monster_beat) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "" );
		post.Add ("charactor_id", charactor_id + "");
		post.Add ("charactor_lv", charactor_lv + "");
		post.Add ("score", score + "");
		post.Add ("distance", distance + "");
		post.Add ("get_coin", get_coin + "");
		post.Add ("shield_get", shield_get + "");
		post.Add ("iron_get", iron_get + "");
		post.Add ("monster_beat", monster_beat + "");

		// The fight_end reply, on status 1, is parsed for player data, rank data and an integer
		// is_new_record.
		StartCoroutine (POST ("fight_end", post));
	}

	/*
	 *	加载商店
	 */
	public void Load_store() {
		Dictionary <string, string> post = new Dictionary <string, string> ();
		// Sends an empty channel and zero version ids instead of caller values; POST parses the
		// reply's config_info without checking status.
		post.Add ("channel", "");	
		post.Add ("store_version_id", "0" );
		post.Add ("pay_version_id", "0" );
		StartCoroutine (POST ("load_store", post));
	}

	/*
	 *	商店购买
	 */
	public void Buy_store(int user_id, int area_id, int buy_type, int buy_index, int is_onekey) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "" );
		post.Add ("buy_type", buy_type + "");
		post.Add ("buy_index", buy_index + "");
		post.Add ("is_onekey", is_onekey + "");
		// Like the other purchase replies, buy_store is parsed into a Player_info only when status
		// is 1.
		StartCoroutine (POST ("buy_store", post));
	}

	/*
	 *	Buy charactor
	 */
	public void Buy_charactor(int user_id, int area_id, int buy_index, int is_onekey) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("buy_index", buy_index + "");
		post.Add ("is_onekey", is_onekey + "");

		// Handled in POST by the buy_charactor case, which parses player data on status 1.
		StartCoroutine (POST ("buy_charactor", post));
	}

	/*
	 *	Buy effect
	 */
	public void Buy_effect(int user_id,int area_id,int buy_index) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("buy_index", buy_index + "");

		// Handled in POST by the buy_effect case, which parses player data on status 1.
		StartCoroutine (POST ("buy_effect", post));
	}

	/*
	 *	Buy ticket
	 */
	public void Buy_ticket(int user_id,int area_id,int buy_index) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("buy_index", buy_index + "");
		// Handled in POST by the buy_ticket case, which parses player data on status 1.
		StartCoroutine (POST ("buy_ticket", post));
	}

	/*
	 *	Buy buff
	 */
	public void Buy_buff(int user_id,int area_id,int buy_index) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("buy_index", buy_index + "");
		// Handled in POST by the buy_buff case, which parses player data on status 1.
		StartCoroutine (POST ("buy_buff", post));
	}

	/*
	 * Buy coin
	 */
	public void Buy_coin(int user_id,int area_id,int buy_index) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("buy_index", buy_index + "");
		// Handled in POST by the buy_coin case, which parses player data on status 1.
		StartCoroutine (POST ("buy_coin", post));
	}

	/*
	 * 签到 sign_in
	 */
	public void Sign_in(int user_id,int area_id) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		// Sign-in, achievement and daily task replies are only checked for status 1 and logged.
		StartCoroutine (POST ("sign_in", post));
	}

	/*
	 * 成就 get_achievement
	 */
	public void Get_achievement(int user_id,int area_id,string ach_type) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		// ach_type is sent unchanged, unlike the numeric fields, which are converted to text.
		post.Add ("ach_type", ach_type);
		StartCoroutine (POST ("get_achievement", post));
	}

	/*
	 * 每日任务 get_daily_task
	 */
	public void Get_daily_task(int user_id,int area_id,int task_index) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("task_index", task_index + "");
		StartCoroutine (POST ("get_daily_task", post));
	}

	/*
	 * 扭蛋 get_gacha
	 */
	public void Get_Gacha(int user_id,int area_id,int gacha_type) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("gacha_type", gacha_type + "");
		// On status 1 this reply is passed on through GameEventManager.TriggerNetworkGacha; a
		// failed reply fires nothing.
		StartCoroutine (POST ("get_gacha", post));
	}



	/*
	 * 无尽模式结束 
	 */
	public void Endless_End(int user_id,int area_id,int role_id,int role_lv,int pet_id,int pet_lv,
		int get_coin,int shield_get,int iron_get,int monster_beat,int time,int score) {

		// Twelve fields are sent; on status 1 POST reads player_info, rank_info and is_new_record
		// from the reply.
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id +"");
		post.Add ("area_id", area_id + "");
		post.Add ("role_id", role_id + "");
		post.Add ("role_lv", role_lv + "");
		post.Add ("pet_id", pet_id + "");
		post.Add ("pet_lv", pet_lv + "");

        post.Add ("time", time + "");	
		post.Add ("score", score + "");

		post.Add ("get_coin", get_coin +"");
		post.Add ("shield_get", shield_get + "");
		post.Add ("iron_get", iron_get + "");
		post.Add ("monster_beat", monster_beat + "");

		StartCoroutine (POST ("endless_end", post));
		
	}

	/*
	 * 关卡结束
	 */
	public void Stage_End(int user_id,int area_id,int role_id,int role_lv,int pet_id,int pet_lv,
		int get_coin,int shield_get,int iron_get,int monster_beat,int stage_id,int is_pass,int star) {

		// Thirteen fields including stage_id, is_pass and star; on status 1 POST reads player and
		// rank data from the reply.
		Dictionary <string, string> post = new Dictionary <string, string> ();

		post.Add ("user_id", user_id +"");
		post.Add ("area_id", area_id + "");
		post.Add ("role_id", role_id + "");
		post.Add ("role_lv", role_lv + "");
		post.Add ("pet_id", pet_id + "");
		post.Add ("pet_lv", pet_lv + "");

		post.Add ("stage_id", stage_id + "");
		post.Add ("is_pass", is_pass + "");
		post.Add ("star", star + "");	

		post.Add ("get_coin", get_coin +"");
		post.Add ("shield_get", shield_get + "");
		post.Add ("iron_get", iron_get + "");
		post.Add ("monster_beat", monster_beat + "");

		StartCoroutine (POST ("stage_end", post));

	}

	/*
	 * 购买Gem
	 */
	public void Buy_Gem(int user_id,int area_id,int buy_index) {
		Dictionary <string, string> post = new Dictionary <string, string> ();

		//参数封装
		post.Add ("user_id", user_id + "");
		post.Add ("area_id", area_id + "");
		post.Add ("buy_index", buy_index + "");
		// On status 1 POST parses the reply's player_info into a Buy_Gem_Return.
		StartCoroutine (POST ("buy_gem", post));		
	}


	//post request
	private IEnumerator POST(string action, Dictionary<string, string> post ){

		// Each dictionary entry becomes one form field, so the body carries just the keys the
		// caller added.
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post){
			form.AddField (post_arg.Key, post_arg.Value);
		}
		
		string url = host +"?action="+ action;

		Debug.Log(url);

		// Giving WWW a form makes it send a POST rather than a GET.
		WWW www = new WWW (url, form);  
		Debug.Log(url);
		// Suspends the coroutine until the download finishes or fails, so the code below runs in a
		// later frame.
		yield return www;    
	 	//等待接收请求
		if (www.error == null){ 
			
			// Reached only when no transport error was reported; the body is parsed once, before
			// the switch, and every case reads from the same node.
			string ret = www.text;
            JSONNode data = JSON.Parse(ret);

			// Stays 0 in cases that never read status, such as load_store.
			int status = 0;

			Debug.Log(action + "*****" + www.text);
			
			// The case labels must match the action strings the request methods pass; an action
			// with no case falls to default and is only logged.
			switch(action){
			case "version":
				Debug.Log("request version ok : "+ www.text);
				// status comes from the node's text, so a reply with status 1 gives 1 here.
				status = Convert.ToInt32(data["status"].ToString());
                if (status == 1){
					Debug.Log("request version ok : "+ status);
				}
				break;
			case "register":
					Debug.Log("request ok2222 : "+ www.text);
					Register_Return register_return = new Register_Return ();
				// Only status 1 leads to parsing; any other register status leaves register_return
				// empty.
				status = Convert.ToInt32(data["status"].ToString());
				if (status == 1){
					//玩家本人信息
					Player_info player_info = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());

					//排行信息
					List<Rank_info>  rank_info = new List<Rank_info>();
                    // The loop bound is the reply array's Count, so an empty array yields an empty
                    // list.
                    for (int i = 0; i < data["rank_info"].Count; i++) {
				        Rank_info rank = ParseJSON.GetInstance().Parse_Rank_info(data["rank_info"][i].ToString());
						rank_info.Add(rank);
                        
					}
						
					register_return.player_info = player_info;
					register_return.rank_list = rank_info;

					// UpdatedRankInfo is called before SaveRankInfo receives the new list; the
					// login case repeats this pair in the same order.
					GameData.UpdatedRankInfo();
					GameData.SaveRankInfo(rank_info);

					//宠物信息
					List<Pet_info>  pet_list = new List<Pet_info>();
					for (int i = 0; i < data["pet_info"].Count; i++) {
						Pet_info pet = ParseJSON.GetInstance().Parse_Pet_info(data["pet_info"] [i].ToString());
						pet_list.Add(pet);
					}
					register_return.pet_list = pet_list;

					//配置表
					register_return.config_info =  ParseJSON.GetInstance().Parse_Config_info(data["config_info"].ToString());
					Debug.Log("userid "+register_return.player_info.user_id + " areaid "+register_return.player_info.area_id);
					// The user and area ids of the parsed player are handed to PlayerConfig after
					// the rest of the reply has been read.
					PlayerConfig.SavePlayUserAreaId(register_return.player_info.user_id, 
						register_return.player_info.area_id);
				}else if (status == -2){
			
                }
				break;
			case "login":
				// status is read before Login_Return is built so that the event below can report
				// it.
				status = Convert.ToInt32(data["status"].ToString());
				Login_Return  login_return = new Login_Return ();

				if (status == 1){
                    

                    //玩家本人信息
                    Player_info player_info = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
	
					//排行信息
					List<Rank_info>  rank_info = new List<Rank_info>();

					for (int i = 0; i < data["rank_info"].Count; i++) {
						Rank_info rank = ParseJSON.GetInstance().Parse_Rank_info(data["rank_info"][i].ToString());
						rank_info.Add(rank);
						// Each entry also writes itself to PlayerPrefs under "rank_info" plus its
						// rank, for example key rank_info3 for rank 3; the register case skips
						// this.
						rank.SerializeInfo ();
					}
					
					login_return.player_info = player_info;
					login_return.rank_list = rank_info;
					GameData.UpdatedRankInfo();
					GameData.SaveRankInfo(rank_info);

					//宠物信息
					List<Pet_info>  pet_list = new List<Pet_info>();
					for (int i = 0; i < data["pet_info"].Count; i++) {
						Pet_info pet = ParseJSON.GetInstance().Parse_Pet_info(data["pet_info"] [i].ToString());
						pet_list.Add(pet);
					}
					login_return.pet_list = pet_list;

					//配置表
					login_return.config_info =  ParseJSON.GetInstance().Parse_Config_info(data["config_info"].ToString());
				}

				// Fires for every status, failures included; when status is not 1 the Login_Return
				// fields stay null, so listeners must check status first.
				GameEventManager.TriggerNetwork(3, status, login_return);
				 Debug.Log("request ok1111 : ");
				break;
			case "get_gacha":
				status = Convert.ToInt32(data["status"].ToString());
				Gacha_Return  gacha_return = new Gacha_Return ();

				if (status == 1){
					gacha_return.player_info = ParseJSON.GetInstance ().Parse_Player_info (data ["player_info"].ToString ());
					// gacha_type and gacha_value are read as integers from the reply text, like
					// status.
					gacha_return.gacha_type = Convert.ToInt32 (data ["gacha_type"].ToString ());
					gacha_return.gacha_value = Convert.ToInt32 (data ["gacha_value"].ToString ());

					//宠物信息
					List<Pet_info>  pet_list = new List<Pet_info>();
					for (int i = 0; i < data["pet_info"].Count; i++) {
						Pet_info pet = ParseJSON.GetInstance().Parse_Pet_info(data["pet_info"] [i].ToString());
						pet_list.Add(pet);
					}
					gacha_return.pet_list = pet_list;
					// Raised only inside the status 1 branch, after pet_list is filled, so
					// listeners get a complete Gacha_Return.
					GameEventManager.TriggerNetworkGacha (1, gacha_return);
				}
				break;
			case "buy_gem":
				status = Convert.ToInt32(data["status"].ToString());
				Buy_Gem_Return  buy_gem_return = new Buy_Gem_Return ();

				if (status == 1){
					buy_gem_return.player_info = ParseJSON.GetInstance ().Parse_Player_info (data ["player_info"].ToString ());
				}
				break;
			case "endless_end":
				status = Convert.ToInt32(data["status"].ToString());
				Endless_End_Return  endless_end_return = new Endless_End_Return ();
				if (status == 1){
					//玩家本人信息
					endless_end_return.player_info = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());

					//排行信息
					List<Rank_info>  rank_info = new List<Rank_info>();
					for (int i = 0; i < data["rank_info"].Count; i++) {
						Rank_info rank = ParseJSON.GetInstance().Parse_Rank_info(data["rank_info"][i].ToString());
						rank_info.Add(rank);
					}

					endless_end_return.rank_list = rank_info;
					// is_new_record is read only on status 1; otherwise it keeps its default of 0.
					endless_end_return.is_new_record = Convert.ToInt32(data["is_new_record"].ToString());
				}
				break;
			case "stage_end":
				status = Convert.ToInt32(data["status"].ToString());
				Stage_End_Return stage_end_return = new Stage_End_Return ();
				if (status == 1){
					//玩家本人信息
					stage_end_return.player_info = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());

					//排行信息
					List<Rank_info>  rank_info = new List<Rank_info>();
					for (int i = 0; i < data["rank_info"].Count; i++) {
						Rank_info rank = ParseJSON.GetInstance().Parse_Rank_info(data["rank_info"][i].ToString());
						rank_info.Add(rank);
					}

					// The rank list is stored only on status 1; other stage_end replies leave the
					// object empty.
					stage_end_return.rank_list = rank_info;
				}
				break;
			case "rank":
				status = Convert.ToInt32(data["status"].ToString());
                if (status == 1){
				}
				Debug.Log("request ok : "+ www.text);
				break;
			case "load_buff":		
				Debug.Log("request ok : "+ www.text);
				status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						Debug.Log("SUCCESS");
					}
					break;
			case "fight_begin":		
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						Debug.Log("SUCCESS");
					}else if(status == -1){
						Debug.Log("TICKET NOT ENOUGH");
					}
					else if(status == -2){
						Debug.Log("BUFF NOT EXIST");
					}
					break;
			case "fight_end":		
					GameEnd_info gameend_info = new GameEnd_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						//玩家本人信息
						Player_info player_info = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());

						//排行信息
						List<Rank_info>  rank_info = new List<Rank_info>();
						for (int i = 0; i < data["rank_info"].Count; i++) {
							// Entries are parsed and added in reply order, so the list keeps the
							// server's ranking order.
							rank_info.Add(ParseJSON.GetInstance().Parse_Rank_info(data["rank_info"][i].ToString()));
						}
		
						gameend_info.player_info = player_info;
						gameend_info.rank_info = rank_info;
						// Read only on status 1, like the player and rank data above it.
						gameend_info.is_new_record = Convert.ToInt32(data["is_new_record"].ToString());
					}
					break;
			case "load_store":		
					Debug.Log("request ok : "+ www.text);
										
					// Read without a status check, so the reply must carry config_info.
					Config_info config_info = ParseJSON.GetInstance().Parse_Config_info(data["config_info"].ToString());
					Debug.Log("asdasd" + config_info);
					break;
			case "buy_charactor":
					// Starts as an empty Player_info and is replaced by the parsed one only on
					// status 1; the other purchase cases follow the same pattern.
					Player_info player_info_charactor = new Player_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						player_info_charactor = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
					}
					break;
			case "buy_effect":		
					Player_info player_info_effect = new Player_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						//玩家本人信息
						player_info_effect = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
					}
					break;
			case "buy_buff":		
					Player_info player_info_buff = new Player_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						//玩家本人信息
						player_info_buff = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
					}
					break;
			case "buy_ticket":		
					Player_info player_info_ticket = new Player_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						//玩家本人信息
						player_info_ticket = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
					}
					break;
			case "buy_coin":
					Player_info player_info_coin = new Player_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						//玩家本人信息
						player_info_coin = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
					}
					break;
			case "buy_store":	
					Player_info buy_store_info = new Player_info();
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						//玩家本人信息
						buy_store_info = ParseJSON.GetInstance().Parse_Player_info(data["player_info"].ToString());
					}
					break;
			case "sign_in":		
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						Debug.Log("SUCCESS");
					}
					break;
			case "get_achievement":		
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						Debug.Log("SUCCESS");
					}
					break;
			case "get_daily_task":		
					Debug.Log("request ok : "+ www.text);
					status = Convert.ToInt32(data["status"].ToString());
					if (status == 1){
						Debug.Log("SUCCESS");
					}
					break;
			default:
					Debug.Log("DEFAULT");
					break;
			}
		}else{
			// On a transport error no case runs and no event fires, login included, so a login
			// caller gets no callback; only the error text is logged.
			Debug.Log("error is :"+www.error); 
		}
		 
	}
	

}
