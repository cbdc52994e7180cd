using System;

/// <summary>
/// One row of the boss names sheet.
/// </summary>
[Serializable]
public class BossNamesCloudData
{
    public string name;
}
