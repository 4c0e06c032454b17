// Stand-in for NGUI (TypewriterEffect): reveals the text of the UILabel on the same object a few characters per second.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Types out the label's text in unscaled time. New text set on the label, enabling the component,
/// or ResetToBeginning starts the typing over; at the end the full text is shown and onFinished runs.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // Typing state: like Unity, a clone starts fresh.
    [System.NonSerialized] UILabel mLabel;
    [System.NonSerialized] string mFullText = "";
    [System.NonSerialized] string mShown;
    [System.NonSerialized] float mOffset;
    [System.NonSerialized] bool mReset = true;
    [System.NonSerialized] bool mActive;

    protected void OnEnable() { mReset = true; }

    protected void Update() { Step(Time.unscaledDeltaTime); }

    public void ResetToBeginning()
    {
        mReset = true;
        Step(0f);
    }

    void Step(float dt)
    {
        if (mLabel == null) mLabel = GetComponent<UILabel>();
        if (mLabel == null) return;

        bool changed = mLabel.text != mShown;
        if (mReset || changed)
        {
            if (changed) mFullText = mLabel.text;
            mReset = false;
            mOffset = 0f;
            mActive = true;
        }
        if (!mActive) return;

        mOffset += charsPerSecond > 0 ? charsPerSecond * dt : mFullText.Length;
        int n = mOffset >= mFullText.Length ? mFullText.Length : (int)mOffset;
        mShown = mFullText.Substring(0, n);
        mLabel.text = mShown;
        if (n < mFullText.Length) return;
        mActive = false;
        EventDelegate.Execute(onFinished);
    }
}
