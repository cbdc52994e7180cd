using System;

/// <summary>
/// A saved booster: its time left, its full time and its value.
/// </summary>
[Serializable]
public struct TotemData
{
    public string totem;
    public float time;
    public float maxTime;
    public float value;
}
