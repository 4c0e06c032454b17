/*
 * Shows a click-through tip dialogue built from two parallel arrays, one of texts and one of icon
 * resource paths. SetContent shows the first text and icon pair. Each click on the widget moves to
 * the next pair and restarts the typewriter effect. A click on the last page clears
 * TipConfig.bShowTipDialog, raises the dismiss event and destroys the widget. The flag stays true
 * from Awake until that final click.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using LitJson;

public class TipDialogueWidget : MonoBehaviour
{
    private string[] tipContent;
    private string[] tipIconName;

    Transform tipLabelTransform;
    Transform tipIconTransform;

    TypewriterEffect effect;
    
    int totalCount;
    int count;
    // Use this for initialization
    void Awake()
    {
        tipLabelTransform = transform.FindChild("Label");
        tipIconTransform = transform.FindChild("Icon");
        // The typewriter stays disabled and the label hidden until SetContent supplies text.
        effect = tipLabelTransform.GetComponent<TypewriterEffect>();
        effect.enabled = false;
        tipLabelTransform.gameObject.SetActive(false);
        UIEventListener.Get(gameObject).onClick = OnWidgetClick;
        TipConfig.bShowTipDialog = true;
    }

    public void SetContent(string[] content, string[] iconName)
    {
        tipContent = content;
        tipIconName = iconName;
        // content needs at least one entry, and iconName at least as many as content, since both
        // are indexed by the same page counter.
        totalCount = tipContent.Length;
        tipLabelTransform.GetComponent<UILabel>().text = tipContent[0];

        // The icon widget is resized to the loaded texture's own pixel size.
        Texture2D icon = (Texture2D)Resources.Load(tipIconName[0]);
        int width = icon.width;
        int height = icon.height;
        tipIconTransform.GetComponent<UITexture>().mainTexture = icon;
        tipIconTransform.GetComponent<UITexture>().SetDimensions(width, height);

        count = 0;
        tipLabelTransform.gameObject.SetActive(true);
        effect.enabled = true;
    }

    public void OnWidgetClick(GameObject button)
    {

        // Example: with 3 pages, clicks at count 0 and 1 move to pages 1 and 2, and the click at
        // count 2 closes the dialogue.
        if (count < totalCount - 1)
        {
            count++;
            effect.enabled = false;
            tipLabelTransform.GetComponent<UILabel>().text = tipContent[count];

            Texture2D icon = (Texture2D)Resources.Load(tipIconName[count]);
            int width = icon.width;
            int height = icon.height;
            tipIconTransform.GetComponent<UITexture>().mainTexture = icon;
            tipIconTransform.GetComponent<UITexture>().SetDimensions(width, height);
            effect.enabled = true;
            effect.ResetToBeginning();
        }
        else
        {
            TipConfig.bShowTipDialog = false;
            GameEventManager.TriggerDismissTipDialogue();
            // The widget is removed within this click handler, right after the dismiss event is
            // raised.
            DestroyImmediate(this.gameObject);
        }
    }

    void Start()
    {

    }
}
