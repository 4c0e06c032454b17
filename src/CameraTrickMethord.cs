/// <summary>
/// Camera effect of a spring; the value indexes CameraTrick.trickName, so the order must follow it.
/// </summary>
public enum CameraTrickMethord {
    None = 0,
    PentagramTrick = 1,
    FunnelTrick = 2
}
