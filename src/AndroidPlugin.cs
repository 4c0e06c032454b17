/*
 * Calls Java methods on the current Android activity by name through Unity's JNI bridge, and
 * forces a fullscreen resolution 640 pixels high that keeps the display's aspect ratio.
 */
using UnityEngine; 

public class AndroidPlugin  
{
    /// <summary>  
    /// 这个方法会调用指定的android方法  
    /// </summary>  
    /// <param name="functionName">方法名</param>  
    /// <param name="functionParams">传进的参数</param>  
    public static void CallAndroidFunction(string functionName, string functionParams)
    {
        // The running activity is read from the static currentActivity field of UnityPlayer, so
        // the named method must exist on that activity.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");        

        if (functionParams == null)
        {
            jo.Call(functionName);
        }
        else
        {
	        Debug.Log("CallAndroidFunction ");
            jo.Call(functionName, functionParams);
        }
    }

    public static void SetScreenRotation()
    {
    	int width = Screen.currentResolution.width;
    	int height = Screen.currentResolution.height;


    	// Width is scaled by the same factor as height: 1920x1080 gives factor 1.6875 and width
    	// 1920/1.6875 = 1137 after truncation, so 1137x640.
    	int tmpwidth = (int)(width/(height*1f/640));
    	Screen.SetResolution(tmpwidth, 640, true);
	}
}
