/*
 * Pairs a menu state with the music clip for its panel.
 */
using System;
using UnityEngine;

[Serializable]
public class PanelMusic
{
    public MenuState state;
    public AudioClip clip;
}
