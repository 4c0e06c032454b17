public delegate void TimerEvent();

/// <summary>
/// A countdown made by TimerManager.CreateTimer. It runs only after Start, on scaled game time.
/// A Once timer fires Tick and then OnComplete after one period. A Loop timer fires Tick every
/// period and, with a positive count, OnComplete after that many ticks; with -1 it never ends.
/// </summary>
public class Timer {
    public int timerId;
    public event TimerEvent Tick;
    public event TimerEvent OnComplete;

    private float duration;
    private TimerType type;
    private int repeatCount;
    private float elapsed;
    private int ticks;
    private bool stopped = true;

    public Timer(int id, float duration, TimerType type, int repeatCount) {
        timerId = id;
        this.duration = duration;
        this.type = type;
        this.repeatCount = repeatCount;
    }

    /// <summary>
    /// Starts again from zero, also on a running or finished timer.
    /// </summary>
    public void Start() {
        elapsed = 0;
        ticks = 0;
        stopped = false;
        TimerManager.GetInstance().timers[timerId] = this;
    }

    public void Restart() {
        Start();
    }

    /// <summary>
    /// Stops without firing anything.
    /// </summary>
    public void Stop() {
        stopped = true;
    }

    public bool IsStop() {
        return stopped;
    }

    /// <summary>
    /// Called by TimerManager every frame; at most one period passes per frame.
    /// </summary>
    public void Advance(float deltaTime) {
        if (stopped) {
            return;
        }
        elapsed += deltaTime;
        if (elapsed < duration) {
            return;
        }
        elapsed -= duration;
        ticks++;
        bool done = type == TimerType.Once || (repeatCount > 0 && ticks >= repeatCount);
        // Marked stopped before the callbacks, so a handler may Start it again or Stop it.
        if (done) {
            stopped = true;
        }
        if (Tick != null) {
            Tick();
        }
        if (done && OnComplete != null) {
            OnComplete();
        }
    }
}
