using UnityEngine;

public class TransformTheme : MonoBehaviour
{

    public GameObject nextBackground;
    public float transformDuration = 0.2f;

    // Shared by the scene's theme triggers, so each one fades out the background the last swap
    // brought in.
    static GameObject lastBackground;
    Renderer[] oldBgs;
    Renderer[] newBgs;

    GameObject newBackground;

    // Use this for initialization
    void Start()
    {
        lastBackground = GameObject.FindWithTag(TagManager.CameraBackground);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains(TagManager.Runner))
        {
            // The renderers to fade are taken from the background tagged at Start, or the one the
            // last swap of any trigger brought in.
            oldBgs = lastBackground.GetComponentsInChildren<Renderer>();
            newBackground = (GameObject)Instantiate(nextBackground);
            newBackground.transform.parent = Camera.main.transform;
            newBackground.transform.localPosition = Vector3.zero;
            newBgs = newBackground.GetComponentsInChildren<Renderer>();
            
            foreach (Renderer child in newBgs)
            {
                if (child.material.HasProperty("_Color"))
                {
                    Color c = child.material.GetColor("_Color");
                    // The new background starts fully transparent so the crossfade opens on the
                    // old one alone.
                    c.a = 0f;
                    child.material.SetColor("_Color", c);
                }
            }
            TransformBackground();
        }
    }


    void TransformBackground()
    {
        // value runs from 1 to 0; old backgrounds take it as alpha and new ones 1 - value, so
        // together they always total 1.
        iTween.ValueTo(gameObject, iTween.Hash("time", transformDuration, "from", 1, "to", 0, 
            "onupdatetarget", gameObject, 
            "onupdate", "UpdateAlpha",
            "easetype", iTween.EaseType.linear,
            "oncomplete","OnComplete"));
    }

    void UpdateAlpha(float value)
    {
        foreach (Renderer child in oldBgs)
        {
            if (child.material.HasProperty("_Color"))
            {

                Color c = child.material.GetColor("_Color");
                c.a = value;
                child.material.SetColor("_Color", c);

            }
        }

        foreach (Renderer child in newBgs)
        {
            if (child.material.HasProperty("_Color"))
            {

                Color c = child.material.GetColor("_Color");
                c.a = 1f - value;
                child.material.SetColor("_Color", c);

            }
        }
    }

    void OnComplete()
    {
        // The old background goes and the new one becomes the one the next swap fades out.
        Destroy(lastBackground);
        lastBackground = newBackground;
        ScrollPicture[] scrollPics = newBackground.GetComponentsInChildren<ScrollPicture>();
        foreach (ScrollPicture scroll in scrollPics)
        {
            // Scrolling starts only after the fade has finished.
            scroll.enabled = true;
        }
    }
}
