using UnityEngine;
using System.Collections;
using System;

public class LoadLevelAsync : MonoBehaviour {
	public UILabel tipsLabel;
	public UISlider progressBar;
	AsyncOperation async;
	public UITexture bg;
	public static String[] tipscontent = {"闯关模式下，只有无伤通关才有可能得到三星评价","跳起来按攻击键，可以滑翔一段距离","二段跳后再长按跳跃键，可以继续在空中滑行","跑动时体力会随时间持续减少哦","首次购买金蛋即可获得超值大礼包！极品宠物狸狸带回家！","想要获得极品宠物？快去抽奖界面用金蛋抽取吧","体力不够用？试试带上鲨鱼队长吧","羊年吉祥，购买咩咩享受超长体力的奔跑快感","满级企鹅每日登录最高可领20金蛋哦","拥有超人强，拥有超高战斗力！"};
	GameObject uiroot;
	
	// Use this for initialization
	void Start ()
	{
		// The integer overload of Random.Range excludes the upper bound, so this is always a valid
		// index into tipscontent.
		int t = UnityEngine.Random.Range(0,tipscontent.Length);
		tipsLabel.text="Tips："+tipscontent[t];
		uiroot = GameObject.Find("UI Root");
		if(Application.platform == RuntimePlatform.Android||Application.platform == RuntimePlatform.IPhonePlayer){
			progressBar.value=0;
			StartCoroutine(LoadLevel());
		}else{
			progressBar.value=0;
			StartCoroutine(LoadLevel());
		}
	}

	void OnDestroy(){
		Debug.Log("Destory LoadLevelAsync");
	}
	
	// The coroutine runs independently of the game,
	// so you can yield for seconds and the performance of the game is unaffected (won't freeze on yield like it normally would)
	IEnumerator LoadLevel()
	{

		UnityEngine.Object thumb = null;
		// The upper bound is exclusive, so t is only ever 1 or 2, picking one of two background
		// pictures.
		int t = UnityEngine.Random.Range(1,3);
		Debug.Log("t " + t);
		String s = "loading_thumb"+t;
		Debug.Log("s "+s);
		thumb = Resources.Load(s);
		bg.mainTexture = (Texture2D)Instantiate(thumb);
		thumb=null;

		yield return new WaitForSeconds(0.5f);//手动增加0.5s提高切换图片效果


		async = Application.LoadLevelAsync(GameState.preloadLevelName);
		
		// Until you allow the async operation to change scenes
		// the progress will stay at 0.9 and the scene will not be changed
		// That's why you need to allow it to allow it when you are ready
		async.allowSceneActivation = false;
		
		while (!async.isDone) {
			// While the asyncronous operation to change the scene is
			// executing the-loading bar will be filling up
			// Since the scene can't change we will allow it to show only
			// 80% (which represents 0.8 of a 1 value)
			// all else you are doing is just resizing the loading bar
			if (progressBar.value < async.progress || Mathf.Approximately(async.progress,0)) {
				progressBar.value += Time.fixedDeltaTime;
				if(progressBar.value > 0.8f || Mathf.Approximately(progressBar.value,0.8f))
					break;
			}
			
			yield return null;
		}


		// Now the loading bar is filled up to this point, but the scene can't be switched
		// until we turn it back on.
		if (progressBar.value < 1)
		{
			float delta = 0.01f;
			// This loop never yields, so the bar climbs from about 0.8 in 0.01 steps to 0.9, then
			// jumps to 1 and allows activation, all within one frame.
			while(!async.allowSceneActivation){
				progressBar.value += delta;
				if(progressBar.value > 0.9f || Mathf.Approximately(progressBar.value,0.9f)){
					progressBar.value = 1;
					async.allowSceneActivation = true;
				}
			}
		}
		
		// Waits here until the new scene has been switched in.
		yield return async;
	}
}
