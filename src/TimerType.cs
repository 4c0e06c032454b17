/// <summary>
/// Once: one Tick after the period, then OnComplete. Loop: a Tick every period.
/// </summary>
public enum TimerType {
    Once,
    Loop
}
