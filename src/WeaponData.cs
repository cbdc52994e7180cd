using System;

/// <summary>
/// A saved weapon slot: state 0 not bought, 1 bought, 2 in hand.
/// </summary>
[Serializable]
public struct WeaponData
{
    public int state;
    public string name;
}
