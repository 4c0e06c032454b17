// Stand-in for NGUI (controls and layout): UIButton, UIEventListener, UIProgressBar/UISlider, UIGrid, UIScrollView, UIRoot.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clickable button. Its normal sprite is shown on the UISprite of the same object.</summary>
public class UIButton : MonoBehaviour
{
    string mNormalSprite;
    bool mIsEnabled = true;

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sprite = GetComponent<UISprite>();
                if (sprite != null) mNormalSprite = sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(value) && isEnabled) sprite.spriteName = value;
        }
    }

    /// <summary>False when the component is disabled, or its collider is off, or it was set false.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled || !mIsEnabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            mIsEnabled = value;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
        }
    }
}

/// <summary>
/// Per-object click receiver. The game assigns the onClick field; a test "clicks" by calling
/// listener.onClick(go) (or sending the OnClick message).
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    /// <summary>Returns the listener of the object, adding it the first time.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>A bar whose value is clamped to 0..1.</summary>
public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

/// <summary>A progress bar that can be dragged; only the value is used.</summary>
public class UISlider : UIProgressBar { }

/// <summary>Lays its child Transforms out in cells.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    [System.NonSerialized] bool mReposition;

    /// <summary>Setting true lays the children out on the grid's next Update.</summary>
    public bool repositionNow
    {
        get { return mReposition; }
        set { mReposition = value; if (value) enabled = true; }
    }

    /// <summary>Children in hierarchy order (or by name), without inactive ones when hideInactive.</summary>
    public List<Transform> GetChildList()
    {
        return Collect(!hideInactive);
    }

    /// <summary>All children, inactive ones included.</summary>
    public List<Transform> GetChildListEx()
    {
        return Collect(true);
    }

    List<Transform> Collect(bool includeInactive)
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (includeInactive || child.gameObject.activeSelf) list.Add(child);
        }
        if (sorting == Sorting.Alphabetic)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0;
        foreach (Transform child in list)
        {
            Vector3 pos = child.localPosition;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, pos.z);
            if (arrangement == Arrangement.Horizontal)
            {
                if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
            }
            else
            {
                if (++y >= maxPerLine && maxPerLine > 0) { y = 0; ++x; }
            }
        }
    }

    protected void Start() { Reposition(); }

    protected void Update()
    {
        if (mReposition) Reposition();
    }
}

/// <summary>A scrolled area; ResetPosition puts the content back where it started.</summary>
public class UIScrollView : MonoBehaviour
{
    [System.NonSerialized] bool mHasStart;
    [System.NonSerialized] Vector3 mStartPos;

    protected void Awake() { Remember(); }

    void Remember()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPos = transform.localPosition;
    }

    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStartPos;
    }
}

/// <summary>Top of a UI hierarchy; activeHeight is the virtual screen height in UI pixels.</summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            bool mobile = Application.platform == RuntimePlatform.Android
                       || Application.platform == RuntimePlatform.IPhonePlayer;
            if (scalingStyle == Scaling.FixedSize || (scalingStyle == Scaling.FixedSizeOnMobiles && mobile))
                return manualHeight;
            int h = Screen.height;
            if (h < minimumHeight) h = minimumHeight;
            if (h > maximumHeight) h = maximumHeight;
            return h;
        }
    }
}
