// Stand-in for NGUI (UI widgets): UIWidget, UIBasicSprite, UISprite, UISpriteData, UILabel, UITexture keep their values.
using UnityEngine;

/// <summary>Base of every drawn element: colour/alpha, depth and size in UI pixels.</summary>
public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;
    int mDepth;
    int mWidth = 100;
    int mHeight = 100;

    /// <summary>Number of Invalidate calls, so tests can see that a refresh was asked for.</summary>
    [System.NonSerialized] public int invalidateCount;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = value < 0 ? 0 : value; } }
    public int height { get { return mHeight; } set { mHeight = value < 0 ? 0 : value; } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>Asks for the widget (and its children) to be redrawn; nothing is drawn here.</summary>
    public void Invalidate(bool includeChildren) { invalidateCount++; }
}

/// <summary>Common base of UISprite and UITexture: flip and fill amount.</summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally }

    Flip mFlip = Flip.Nothing;
    float mFillAmount = 1f;

    public Flip flip { get { return mFlip; } set { mFlip = value; } }

    /// <summary>Filled part, clamped to 0..1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

/// <summary>Size of a sprite in its atlas.</summary>
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

/// <summary>A sprite from an atlas, chosen by name.</summary>
public class UISprite : UIBasicSprite
{
    string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>
    /// There are no atlases here: the data is never null and reports the sprite's name and the
    /// widget's current size, so "SetDimensions(GetAtlasSprite().width, ...height)" keeps the size.
    /// </summary>
    public UISpriteData GetAtlasSprite()
    {
        UISpriteData data = new UISpriteData();
        data.name = mSpriteName ?? "";
        data.width = width;
        data.height = height;
        return data;
    }
}

/// <summary>A text widget. Setting null stores "".</summary>
public class UILabel : UIWidget
{
    string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

/// <summary>A widget that draws one texture.</summary>
public class UITexture : UIBasicSprite
{
    Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
