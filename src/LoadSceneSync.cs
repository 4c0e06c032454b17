/*
 * Shows a random tip line and loads the scene named by GameState.preloadLevelName asynchronously,
 * writing the load percentage into tips1Label each frame. Once the reported progress reaches 80
 * the label jumps to 100, and the coroutine then just waits for the load to finish.
 */
using System;
using UnityEngine;
using System.Collections;

public class LoadSceneSync : MonoBehaviour
{
    public UILabel tips1Label;
    public UILabel tips2Label;
    
    private AsyncOperation async = null;
    private int progress = 0;
    private GameObject uiroot;

    /// <summary>
    /// Several lines appear twice, so the uniform pick in Start draws those more often.
    /// </summary>
    public static string[] tipscontent = {
        "跑着跑着，我就发现我迷路了（汗。。。）正在使用GPS定位中。",
        "由于加载过快，导致服务器已死过一回，请耐心等待服务器起死回生。",
        "隔壁菲菲喊你洗盘子！快去洗，洗完回来就加载好啦，乖！",
        "偷偷预告下，这个游戏的好玩程度，将会超越你想象！不信？那等等看！",
        "哼哼哼，我陪你一起鄙视服务器，我们都急成这样了，它还慢慢跑！",
        "咦，服务器君你又在闹脾气吗？做人呢，最要紧是要开心。",
        "我要尽快加载完成你的心！你绝对不懂！！",
        "小呆呆发现你的网速有点慢，更新可能会有点长哦。",
        "北鼻！陪伴是最长情的告白，猪猪侠好有趣，明明白白我的心。",
        "啦啦啦啦啦啦，成为猪猪侠需要等待一会啦~",
        "咩哈哈！再送一句诗给你：再见封侯万户，猪猪侠好好玩。",
        "补充能量完成，再走起~走时再吟一句：眉心浓黛直点，猪猪侠好好玩。",
        "我与服务器龟兔赛跑，你猜我是龟还是兔？",
        "情不自禁想给自己点一百二十万个赞呢么么哒！",
        "算了，我用火箭助推器吧，出绝招了！",
        "隔壁菲菲喊你洗盘子！快去洗，洗完回来就加载好啦，乖！",
        "格叽格叽格叽格叽格叽格叽我们爱你，猪猪侠！",
        "跑着跑着，我就发现我迷路了（汗。。。）正在使用GPS定位中。",
        "咩哈哈！再送一句诗给你：眉心浓黛直点，猪猪侠好好玩。",
        "乡亲们，请耐心等候，我要让所有人知道这个游戏，被你承包了！",
        "不要走开，不要走开，加载之后更加精彩哦！哒哒哒~",
        "我要尽快加载完成你的心！你绝对不懂！！",
        "不要走开，不要走开，加载之后更加精彩哦！哒哒哒~",
        "啦啦啦啦啦啦，成为猪猪侠需要等待一会啦！",
        "火箭助推器正在装载燃料，加载完一起感受嗖的一声吧~",
        "格叽格叽格叽格叽格叽格叽我们爱你，猪猪侠！",
        "带你长发及腰之时，便是游戏加载完毕之际，ohyeah~",
        "不要说我是小霸王服务器，我真的比小霸王帅气很多！",
        "情不自禁想给自己点一百二十万个赞呢么么哒！",
        "算了，我用火箭助推器吧，出绝招了！",
        "火箭助推器正在装载燃料，加载完一起感受嗖的一声吧~",
        "情不自禁想给自己点一百二十万个赞呢么么哒！",
        "你去啃个苹果休息下，是不是觉得我萌萌哒！",
        "亲，你的下载速度已超速，请放慢脚步休息片刻。",
        "前方发生啥情况，道路被阻挡了，服务器需要一点时间清理现场。。。",
    };

    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the index always lands inside the
        // array.
        int i = UnityEngine.Random.Range(0, tipscontent.Length);
        tips2Label.text = tipscontent[i];
        
        progress = 0;
        StartCoroutine(LoadLevel());
        uiroot = GameObject.Find("UI Root");
    }

    IEnumerator LoadLevel()
    {
        // WaitForEndOfFrame resumes after the frame is rendered, so the tip text is drawn once
        // before loading starts.
        yield return new WaitForEndOfFrame();  
        async = Application.LoadLevelAsync(GameState.preloadLevelName);

        while (!async.isDone) 
        {
            // async.progress runs from 0 to 1; 0.456 becomes 45 because the int cast truncates.
            progress = (int)(async.progress * 100);
            tips1Label.text = "Loading " + progress.ToString() + "% (正在解压资源）";
            if (progress >= 80)
            {
                progress = 100;
                tips1Label.text = "Loading " + progress.ToString() + "% (正在解压资源）";
                break;
            }
            
            yield return null;
        }

        // Yielding the AsyncOperation suspends until the scene has loaded, also after the early
        // break.
        yield return async;
        
    }

    void OnDestroy()
    {

    }

    void OnGUI()
    {
        // A clear GUI color makes the 1x1 button at the top-left corner invisible.
        GUI.color = Color.clear;
        GUI.Button(new Rect(0, 0, 1, 1), string.Empty);
    }
}
