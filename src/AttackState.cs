/// <summary>
/// Three attack kinds, numbered 0, 1 and 2 in declaration order.
/// </summary>
public enum AttackState {
	ShortRange,
	LongRange,
	OneHit,
}
