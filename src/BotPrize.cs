using System;
using UnityEngine;

/// <summary>
/// A prize a mob drops with the given chance (0 to 1); a gold prize is worth minValue to maxValue.
/// </summary>
[Serializable]
public class BotPrize
{
    public PrizeType type;
    public GameObject Prefab;
    public float chance;
    public int minValue;
    public int maxValue;
}
