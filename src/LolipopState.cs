/// <summary>
/// A candy lies still (Normal) until a magnet pulls it toward the runner (TriggerMagnet).
/// </summary>
public enum LolipopState {
    Normal,
    TriggerMagnet
}
