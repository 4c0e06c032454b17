/// <summary>
/// Runner states. Each value is a bit index into Runner's state mask (Runner.SetState/AppendState/
/// SubState/IsStated), so the values must stay below 31.
/// </summary>
public enum RunnerState {
    Normal,
    Dead,
    Magnet,
    Protection,
    Sprint,
    Hurtless,
    Flash,
    ReachEndPoint,
    Tiger,
    Bear,
    Crane,
    Monkey,
    Deer
}
