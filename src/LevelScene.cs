/*
 * Adds the "Guanka Scroll View" prefab under the UI Root, wires the back button, may show a
 * one-off tip, and returns to the main scene through the Loading scene. Clicks and single touches
 * are raycast from the UI camera, and a hit on a collider tagged LevelButton also goes back.
 * BuyLibao starts a pay request tagged with an id suffix, and OnPaySuccess matches that suffix to
 * deliver the bag through LibaoConfig.
 */
using System.Collections;
using UnityEngine;

public class LevelScene : MonoBehaviour
{
    private GameObject uiRoot;
    private Transform tipPanel;
    private TipDialogueWidget tipDialogue;
    private Transform backBtn;

    /// <summary>
    /// Set only by ShowScorllView; OnDestroy checks it to tell whether the map came from the asset
    /// bundle.
    /// </summary>
    private WWW www;
    AssetBundle assetBundle;
    GameObject map;
    

    void Awake()
    {
        uiRoot = GameObject.Find("UI Root");
        // FindChild searches direct children of the UI Root, so both objects must sit directly
        // under it.
        tipPanel = uiRoot.transform.FindChild("Tips Panel");
        backBtn = uiRoot.transform.FindChild("back button");
        // NGUI clicks go to OnBackButtonClickEx, which takes the clicked object but otherwise does
        // what OnBackButtonClick does.
        UIEventListener.Get(backBtn.gameObject).onClick = OnBackButtonClickEx;
    }

    // Use this for initialization
    void Start()
    {
        Object obj = Resources.Load("UI Elements/Guanka Scroll View");
        map  = NGUITools.AddChild(uiRoot, (GameObject)obj);
        obj = null;
        // The tip is skipped whenever GameData.bXMEanble is true, even if TipConfig says this
        // level's tip is due.
        if (TipConfig.ShouldShowTip(GameData.iCurrentMaxGuanka) && GameData.bXMEanble == false)
        {
            StartCoroutine(ShowTip());
        }

        SoundManager.PlayGuankaSceneMusic();
        
        // Paired with the unsubscribe in OnDestroy so the static event stops calling into a
        // destroyed scene.
        GameEventManager.DismissTipDialog += DismissTipDialog;
    }


    IEnumerator ShowResLibao(float delay = 0.1f)
    {
        yield return new WaitForSeconds(delay);
        GameObject giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
        LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
        // The panel gets this scene and is filled with the bag id LibaoConfig picks for the main
        // scene.
        panel.SetLevelScene(this);
        panel.SetContent(LibaoConfig.GetLibaoIDForMainScene());
        
    }

    private void DismissTipDialog()
    {
    }

    void OnDestroy()
    {
        //关闭关卡界面时，回收关卡界面占用的内存
        Debug.Log("release map assetbundle ");
        if (www != null)
        {
            Debug.Log("inner release map assetbundle ");
            Object.DestroyImmediate(map, true);
            map = null;
            www = null;
        }

        GameEventManager.DismissTipDialog -= DismissTipDialog;

        Object.DestroyImmediate(map, true);
        map = null;
    }

    IEnumerator ShowScorllView()
    {
        www = WWW.LoadFromCacheOrDownload("file://" + Application.persistentDataPath + "/guankamap_0617.assetbundle", 0);
        Debug.Log("file://" + Application.persistentDataPath + "/guankamap_0617.assetbundle");
        yield return www;

        assetBundle = www.assetBundle;

        Object obj = null;
        // If the bundle lacks the prefab, obj stays null and that null is passed on to AddChild.
        if (assetBundle.Contains("Guanka Scroll View"))
        {
            obj = assetBundle.Load("Guanka Scroll View");
        }
        map = NGUITools.AddChild(uiRoot, (GameObject)obj);
        obj = null;
        // Unload(false) releases the bundle but keeps objects already loaded from it, so the added
        // map stays intact.
        assetBundle.Unload(false);
    }

    IEnumerator ShowTip()
    {
        yield return new WaitForSeconds(0.5f);

        GameObject tipwidget = NGUITools.AddChild(tipPanel.gameObject, (GameObject)Resources.Load("UI/Tip Widget"));
        // Storing the widget here makes MousePick and MobilePick ignore input while its object is
        // active.
        tipDialogue = tipwidget.GetComponent<TipDialogueWidget>();
        tipDialogue.SetContent(TipConfig.GetTipContent(GameData.iCurrentMaxGuanka), TipConfig.GetTipIcon(GameData.iCurrentMaxGuanka));
        TipConfig.SetTipShowed(GameData.iCurrentMaxGuanka);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            GameData.SavePlayerInfo();
            OnBackButtonClick();
        }
    }

    // Once a frame, so a touch or click released in a frame is picked exactly once.
    void LateUpdate()
    {
        // Editor platforms read the mouse; every other platform reads touches.
        if (Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsEditor)
            MousePick();
        else
            MobilePick();
    }

    private void MobilePick()
    {
        // Zero or several simultaneous touches are ignored; only a single finger can pick.
        if (Input.touchCount != 1)
        {
            return;
        }

        if (tipDialogue != null && tipDialogue.gameObject.activeSelf)
            return;

        // Acting on Ended fires the pick when the finger lifts, not when it lands.
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            GameObject uiRoot = GameObject.Find("UI Root");
            // The ray is built from the Camera under the UI Root, so the touch position is read in
            // that camera's view.
            Camera camera = uiRoot.transform.FindChild("Camera").GetComponent<Camera>();

            RaycastHit hit;
            Ray r = camera.ScreenPointToRay(Input.GetTouch(0).position);
            if (Physics.Raycast(r, out hit))
            {
                // Raycast reports only the nearest collider; a hit with any other tag does
                // nothing.
                if (hit.collider.tag == TagManager.LevelButton)
                {
                    OnBackButtonClick();
                }

            }
        }

    }

    private void MousePick()
    {
        if (tipDialogue != null && tipDialogue.gameObject.activeSelf)
            return;

        // 如果点击“主界面键”按钮
        if (Input.GetMouseButtonUp(0))
        {
            GameObject uiRoot = GameObject.Find("UI Root");
            Camera camera = uiRoot.transform.FindChild("Camera").GetComponent<Camera>();

            Ray r = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(r, out hit))
            {
                if (hit.collider.tag == TagManager.LevelButton)
                {
                    OnBackButtonClick();
                }

            }
        }
    }

    public void OnBackButtonClickEx(GameObject button)
    {
        SoundManager.PlaySfxClickButton();
        StartCoroutine(BackToMainScene());
    }
    public void OnBackButtonClick()
    {
        SoundManager.PlaySfxClickButton();
        StartCoroutine(BackToMainScene());
    }

    IEnumerator BackToMainScene()
    {
        // After 0.2 seconds the main screen id is set and the Loading scene is opened;
        // preloadLevelName names the scene LoadSceneSync loads next.
        yield return new WaitForSeconds(0.2f);
        GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "MainScene";
    }


    void OnPaySuccess(string id)
    {
        Debug.Log("level button OnPaySuccess " + id);
        // Checks run in order on substrings of the id, so the first of 116, 115 and 119 found
        // wins; other ids do nothing.
        if (id.Contains("116"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("115")) // 超级解锁
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
            libao.OnLibaoRecieved();
            // Only this bag also saves the character config after it is received.
            PlayerConfig.SaveCharactersConfig();
        }
        else if (id.Contains("119"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            libao.OnLibaoRecieved();
        }

    }

    public void BuyLibao(int index)
    {
        Debug.Log("buy libao");
        // Each pay call gets this prefix plus a suffix that OnPaySuccess later matches with
        // Contains.
        string param = "GUI|OnPaySuccess|";
        // 购买成功后 调用的监听
        
        if (index == LibaoAttribute.LIBAO_RES)
        {
            // An index matching none of the three bag constants starts no payment.
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, (param + "116"), "");
        }
        else if (index == LibaoAttribute.LIBAO_SUPER) // 超级解锁
        {

            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, (param + "115"), "");

        }
        else if (index == LibaoAttribute.LIBAO_PETS)
        {

            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, (param + "119"), "");

        }

    }
}
