/// <summary>
/// ActionCtrl's movement state; a runner starts in Stop.
/// </summary>
public enum ActionState {
    Stop,
    Run,
    Jumped,
    Falled,
    Spring,
    Sprinted,
    ShortAttack,
    LongAttack
}
