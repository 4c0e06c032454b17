using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the timers and drives the running ones each frame with Time.deltaTime, so they freeze
/// while the game is paused. It creates itself on first use in a scene and goes, with its timers, when the scene does.
/// </summary>
public class TimerManager : MonoBehaviour {
    private static TimerManager instance;
    private static int lastId;
    // Started timers; a stopped one is dropped on the next frame, and GetTimer then returns null.
    public Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

    public static TimerManager GetInstance() {
        if (instance == null) {
            instance = new GameObject("TimerManager").AddComponent<TimerManager>();
        }
        return instance;
    }

    /// <summary>
    /// duration is the period in seconds; repeatCount is the number of Loop ticks (-1: endless).
    /// </summary>
    public Timer CreateTimer(float duration, TimerType type = TimerType.Once, int repeatCount = -1) {
        lastId++;
        return new Timer(lastId, duration, type, repeatCount);
    }

    public Timer GetTimer(int timerId) {
        Timer timer;
        timers.TryGetValue(timerId, out timer);
        return timer;
    }

    void Update() {
        foreach (Timer timer in new List<Timer>(timers.Values)) {
            timer.Advance(Time.deltaTime);
            if (timer.IsStop()) {
                timers.Remove(timer.timerId);
            }
        }
    }
}
