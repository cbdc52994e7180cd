using System;
using UnityEngine;

/// <summary>
/// The shop picture of the weapon of the same name in the weapons sheet.
/// </summary>
[Serializable]
public class WeaponPrefabs
{
    public string name;
    public Sprite weaponSprite;
}
