using System;
using UnityEngine;

/// <summary>
/// The particle effect of a bonus and how long it plays; 0 or less keeps it playing.
/// </summary>
[Serializable]
public class BonusEffect
{
    public PrizeType type;
    public ParticleSystem particle;
    public float time;
}
