/// <summary>
/// Roll-over animation of a spring; the value indexes AnimController.rollOverName, so the order
/// must follow it.
/// </summary>
public enum RollOverType {
    RollOver = 0,
    RollOver02 = 1,
    RollOver03 = 2
}
