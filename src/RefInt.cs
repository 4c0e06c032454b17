using UnityEngine;

/// <summary>
/// Ref int.
/// </summary>
public class RefInt
{
    /// <summary>
    /// Holding the int in a class lets several holders read and change one shared value.
    /// </summary>
    public int i;

    public RefInt(int value)
    {
        this.i = value;
    }
}
