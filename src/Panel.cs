using System;
using UnityEngine;

/// <summary>
/// The objects shown in one menu state and the time scale while it is shown.
/// </summary>
[Serializable]
public class Panel
{
    public MenuState state;
    public GameObject[] gameObjects;
    public float timeScale = 1f;
}
