// Stand-in for NGUI (EventDelegate): callback lists such as UITweener.onFinished, with Add/Execute.
using System.Collections.Generic;

/// <summary>One entry of a callback list. Equal entries (same target and method) are added only once.</summary>
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    /// <summary>When true the entry is removed from its list after it has run once.</summary>
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    /// <summary>Runs the callback; returns false when there is none.</summary>
    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback cb) return System.Delegate.Equals(mCallback, cb);
        if (obj is EventDelegate ed) return System.Delegate.Equals(mCallback, ed.mCallback);
        return false;
    }

    public override int GetHashCode() { return mCallback == null ? 0 : mCallback.GetHashCode(); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>Adds the callback unless an equal one is already in the list (then that one is returned).</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate entry = new EventDelegate(callback);
        entry.oneShot = oneShot;
        list.Add(entry);
        return entry;
    }

    /// <summary>Runs every entry of the list in order. Callbacks may change the list while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null || list.Count == 0) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d == null) continue;
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }
}
