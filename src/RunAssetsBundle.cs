/*
 * Runs the first scene: Awake sets a game flag and a 45 fps target, and Start waits two seconds
 * before loading SplashScene. DownLoadToLocal fetches a zip by URL unless a file of that name is
 * already in persistentDataPath, then writes and unpacks it and loads SplashScene. A failed
 * download shows a popup instead, and its confirm button quits the application. ShowTipPopup and
 * OnTipConfirmBtnClick share the popup objects held in the tipPopup fields.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Holoville.HOTween;

public class RunAssetsBundle : MonoBehaviour 
{
	public UILabel tips;
	private WWW www = null;
	private int progressValue = 0;
	public UILabel percentageLabel;
	public GameObject bg;
	/// <summary>
	/// Set by ShowTipPopup and read by the confirm handler and DismissTipPopupEx, so the popup must
	/// be shown before either of them runs.
	/// </summary>
	private GameObject tipPopup;
	private GameObject tipPopupContent;
	private GameObject tipPopupConfirmBtn;

	void Awake()
	{
        GameData.bShowComboLibao = true;
        Application.targetFrameRate = 45;
	}	

	void Start () 
	{
		www = null;
		progressValue = 0;

        StartCoroutine(EnterScene());
    }

    IEnumerator EnterScene()
    {
        yield return new WaitForSeconds(2);

        Application.LoadLevel("SplashScene");
    }

    void Update()
	{
        
	}

    IEnumerator DownLoadToLocal(string url, string number)
	{
		// The local file name is the URL text after the last '/', e.g. a URL ending in /pack.zip
		// gives pack.zip. A file already stored under that name skips the download.
		string img_name = url.Substring(url.LastIndexOf('/') + 1);
		Debug.Log ("downloadlocal "+Application.persistentDataPath);
		if(File.Exists(Application.persistentDataPath + "/" + img_name))
		{
			tips.text = "完成资源检测...";
			percentageLabel.text = "Loading...100%";
			yield return new WaitForSeconds(0.2f);
			Application.LoadLevel("SplashScene");
		}
		else
		{
			www = new WWW(url);
			yield return www;
			if(www.error == null)
			{
				FileStream fs = File.Create (Application.persistentDataPath + "/" + img_name);
				Debug.Log ("file path  "+Application.persistentDataPath + "/" + img_name);
				Debug.Log ("file length "+www.bytes.Length);
				fs.Write(www.bytes, 0, www.bytes.Length);
				fs.Close();
				UnZipFile(Application.persistentDataPath + "/" + img_name, "asset");
				Application.LoadLevel("SplashScene");
			}
			else
			{
				Debug.Log(www.error);
				ShowTipPopup("啊欧，网络不给力啊，请检查下网络设置吧");
			}
		}
	}

	bool checkDecompressingFiles(string flag_file)
	{
		  // Marker file check: the first call creates the file and returns false, and every later
		  // call returns true while the file exists.
		  if (!File.Exists(Application.persistentDataPath + "/" + flag_file))
		  {
			File.WriteAllText(Application.persistentDataPath + "/" + flag_file, "a");  
			return false;
		  }
		return true;  
	}
	
	void OnDestroy()
	{
	}

	private void UnZipFile(string zipFilePath, string dir)
	{
		using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
		{
			ZipEntry theEntry;
			// Entries are read in archive order, and Read on the stream returns data only for the
			// current entry.
			while ((theEntry = s.GetNextEntry()) != null)
			{
				// Every entry is written under persistentDataPath using its full entry name; a name
				// that leads outside that folder is skipped.
				string directoryName = "asset";
				string fileName = Path.GetFileName(theEntry.Name);
				string filePath = Path.GetFullPath(Path.Combine(Application.persistentDataPath, theEntry.Name));


				print("directoryName:" + directoryName);
				print("fileName:" + fileName);
				if (directoryName.Length > 0 && directoryName.Contains(dir))
				{
					Debug.Log ("contain dir fileName:"+dir);
					Directory.CreateDirectory(Application.persistentDataPath+"/"+directoryName);
					
					// Directory entries have names ending in '/', for which Path.GetFileName is
					// empty, so they write no file.
					if (fileName != String.Empty && filePath.StartsWith(Path.GetFullPath(Application.persistentDataPath + "/")))
					{
						Debug.Log("file name" + Path.GetFullPath(fileName));
						using (FileStream writer = File.Create(filePath))
						{
							int size = 2048;
							byte[] data = new byte[2048];
							while (true)
							{
								// Copies in 2048-byte chunks. Read returns 0 at the end of the
								// current entry, which ends this loop and lets GetNextEntry move
								// on.
								size = s.Read(data, 0, data.Length);
								if (size > 0)
								{
									writer.Write(data, 0, size);
								}
								else
								{
									break;
								}
							}
						}
					}
				}
			}
		}
	}
	
	public void ShowTipPopup(string s)
	{
		GameObject uiRoot = GameObject.Find("UI Root");
		tipPopup = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Tip Popup Panel"));
		tipPopupContent =tipPopup.transform.FindChild("Panelbg").gameObject;
		tipPopupConfirmBtn = tipPopupContent.transform.FindChild("Confirm Button").gameObject;
		UIEventListener.Get(tipPopupConfirmBtn).onClick = OnTipConfirmBtnClick;		
		tipPopupContent.transform.FindChild("Label").GetComponent<UILabel>().text=s;
		TweenParms tp=new TweenParms();
		
		// Slides the panel to the local origin over 0.3 s after a 0.1 s delay. Time-scale
		// independent updates keep it moving even when Time.timeScale is 0.
		tp.Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack, 1, HOTween.defEasePeriod).Delay(0.1f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(tipPopupContent.transform, 0.3f, tp);
	}
	
	public void OnTipConfirmBtnClick(GameObject btn)
	{		
		Application.Quit();
		TweenParms tp=new TweenParms();
		
		tp.Prop("localPosition", new Vector3(0, 1000, 0)).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(tipPopupContent.transform, 0.3f, tp);
		
		SoundManager.PlaySfxClickButton();
		
		
		string s=tipPopupContent.transform.FindChild("Label").GetComponent<UILabel>().text;
		// DismissTipPopupEx waits 0.3 s, the length of the slide-out tween, before it destroys the
		// popup.
		StartCoroutine(DismissTipPopupEx());
	}
	
	IEnumerator DismissTipPopupEx()
	{
		yield return new WaitForSeconds(0.3f);
		GameObject.Destroy(tipPopup);
		Application.Quit();
	}
}
