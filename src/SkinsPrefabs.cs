using System;
using UnityEngine;

/// <summary>
/// The preview model of the skin of the same name in the skins sheet.
/// </summary>
[Serializable]
public class SkinsPrefabs
{
    public string name;
    public GameObject prefab;
}
