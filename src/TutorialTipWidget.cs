 /*
  * Shows a tutorial tip bubble whose background and icon slide into view. It types out pages of
  * text one click at a time. On the last page it raises the end-loop tutorial event for its id,
  * then fades a mask in and out before destroying itself. Awake hides the label and disables the
  * mask tween. Start runs the entry animation, after which the label reappears. SetContent
  * supplies the pages and the id passed to the event.
  */
 using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using LitJson;

public class TutorialTipWidget : MonoBehaviour
{
    private string[] tipContent;
    private string[] tipIconName;

    Transform tipLabelTransform;
    Transform tipIconTransform;
    Transform tipBgTransform;
    Transform tipArrowTransform;

    TypewriterEffect effect;

    int totalCount;
    int count;
    int tipid;

    Transform mask;
    TweenAlpha alphaTween;
    /// <summary>
    /// Set on the first last-page click so that later clicks raise the event and start the mask
    /// coroutine only once.
    /// </summary>
    bool bMaskShowed;
    // Use this for initialization
    void Awake()
    {
        tipLabelTransform = transform.FindChild("Label");
        tipIconTransform = transform.FindChild("Icon");
        tipBgTransform = transform.FindChild("Tip Bg");
        tipArrowTransform = transform.FindChild("Tip Bg/Arrow");
        mask = transform.FindChild("Mask");
        alphaTween = mask.GetComponent<TweenAlpha>();
        alphaTween.enabled = false;

        effect = tipLabelTransform.GetComponent<TypewriterEffect>();
        effect.enabled = false;
        tipLabelTransform.gameObject.SetActive(false);

        UIEventListener.Get(gameObject).onClick = OnWidgetClick;
        TipConfig.bShowTipDialog = true;
        tipLabelTransform.gameObject.SetActive(false);
  
    }

    void Start()
    {
        StartCoroutine(ShowEnterAnimation());
    }

    private IEnumerator ShowEnterAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        // The 0.4 s wait after these 0.4 s tweens shows the label only once both slides have
        // finished.
        HOTween.To(tipBgTransform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0f, -197f, 0f)).Ease(EaseType.EaseInOutBack));
        HOTween.To(tipIconTransform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(300f, -34f, 0f)).Ease(EaseType.EaseInOutBack));
        yield return new WaitForSeconds(0.4f);
        tipLabelTransform.gameObject.SetActive(true);
    }

    public void SetContent(string[] content, int id)
    {
        tipContent = content;
        // content must hold at least one page; the id is kept until the last page is clicked.
        totalCount = tipContent.Length;
        tipid = id;
        tipLabelTransform.GetComponent<UILabel>().text = tipContent[0];

        count = 0;
        tipLabelTransform.gameObject.SetActive(true);
        effect.enabled = true;
    }

    public void OnWidgetClick(GameObject button)
    {

        // Example: with 2 pages, the first click shows page 1 and restarts the typewriter, and
        // every later click takes the closing branch.
        if (count < totalCount - 1)
        {
            count++;
            effect.enabled = false;
            tipLabelTransform.GetComponent<UILabel>().text = tipContent[count];
            effect.enabled = true;
            effect.ResetToBeginning();
        }
        else
        {
            TipConfig.bShowTipDialog = false;
            // The flag is cleared on each last-page click, but the event and the mask sequence run
            // only once.
            if (!bMaskShowed)
            {
                bMaskShowed = true;
                GameEventManager.TriggerEndLoopTutorial(tipid);
                StartCoroutine(ShowHideMask());
            }
        }
    }

    private IEnumerator ShowHideMask()
    {
        // Timeline after the last click: a 0.1 s wait, the mask fades forward, after 1 s the tip
        // elements are hidden and the fade reverses, and after 0.8 s more the widget is destroyed.
        yield return new WaitForSeconds(0.1f);

        alphaTween.enabled = true;
        alphaTween.PlayForward();
        yield return new WaitForSeconds(1f);
        tipLabelTransform.gameObject.SetActive(false);
        tipIconTransform.gameObject.SetActive(false);
        tipBgTransform.gameObject.SetActive(false);
        tipArrowTransform.gameObject.SetActive(false);
        alphaTween.PlayReverse();
        yield return new WaitForSeconds(0.8f);
        DestroyImmediate(this.gameObject);
    }

    void Update()
    {

    }
}
