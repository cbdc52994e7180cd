/*
 * Pairs a sound type with the clip played for it.
 */
using System;
using UnityEngine;

[Serializable]
public class Sounds
{
    public SoundType type;
    public AudioClip clip;
}
