/*
 * Reads bot balance tables, one sheet each, into a single persistent component: mob and boss stats
 * keyed by level, spawn settings and boss names. Awake claims the instance and fills the tables
 * through Init, and any later copy removes itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class BotsStatsLoader : MonoBehaviour
{
    [Header("Sheets:")]
    public string mobSheetName = "mobs";
    public string bossesSheetName = "bosses";
    public string spawnStatsSheetName = "add_stats";
    public string bossNamesSheetName = "boss_names";


    public Dictionary<int, MobCloudData> mobsStats = new Dictionary<int, MobCloudData>();
    public Dictionary<int, BossCloudData> bossesStats = new Dictionary<int, BossCloudData>();
    public List<string> bossesNames = new List<string>();


    [HideInInspector]
    public AddStatsCloudData spawnStats = new AddStatsCloudData();



    #region Singleton

    private static BotsStatsLoader _instance;

    public static BotsStatsLoader Instance
    {
        get
        {
            // Looks for a loader already in the scene first, and creates a new persistent object
            // only when none exists. AddComponent runs the new loader's Awake at once, so its
            // tables are filled before Instance returns.
            if (_instance == null)
            {
                _instance = FindObjectOfType<BotsStatsLoader>();
                if (_instance == null)
                {
                    var container = new GameObject("BotsStatsLoader");
                    _instance = container.AddComponent<BotsStatsLoader>();
                    DontDestroyOnLoad(container);
                }
            }
            return _instance;
        }
    }

    #endregion


    void Awake()
    {
        // A loader that comes back with its scene leaves the one kept from the first load.
        if (_instance != null && _instance != this)
        {
            // Destroys only this component and leaves its GameObject in place.
            Destroy(this);
            return;
        }
        _instance = this;
        Init();
        DontDestroyOnLoad(this);
    }




    public void Init()
    {
        // A blank sheet name skips that table, leaving it empty or at its defaults.
        if (mobSheetName.Trim().Length > 0)
        {
            MobCloudData[] mobs = LANRIDORCloud.ReadSheet<MobCloudData>(GBNHZinit.CloudBalanceId, mobSheetName);
            if (mobs != null && mobs.Length > 0)
            {
                for (int i = 0; i < mobs.Length; i++)
                {
                    // Dictionary.Add throws on a repeated level, which ends Init and leaves the
                    // later tables unread.
                    mobsStats.Add(mobs[i].level, mobs[i]);
                }
            }
        }

        if (bossesSheetName.Trim().Length > 0)
        {
            BossCloudData[] bosses = LANRIDORCloud.ReadSheet<BossCloudData>(GBNHZinit.CloudBalanceId, bossesSheetName);
            if (bosses != null && bosses.Length > 0)
            {
                for (int i = 0; i < bosses.Length; i++)
                {
                    bossesStats.Add(bosses[i].level, bosses[i]);
                }
            }
        }

        if (spawnStatsSheetName.Trim().Length > 0)
        {
            AddStatsCloudData[] addStats = LANRIDORCloud.ReadSheet<AddStatsCloudData>(GBNHZinit.CloudBalanceId,
            spawnStatsSheetName);
            if (addStats != null && addStats.Length > 0)
            {
                // Only the first row is used; with no rows, the defaults below stay in effect.
                spawnStats = addStats[0];
            }
        }

        if (bossNamesSheetName.Trim().Length > 0)
        {
            BossNamesCloudData[] bossNamesCloud = LANRIDORCloud.ReadSheet<BossNamesCloudData>(GBNHZinit.CloudBalanceId,
            bossNamesSheetName);
            if (bossNamesCloud != null && bossNamesCloud.Length > 0)
            {
                for (int i = 0; i < bossNamesCloud.Length; i++)
                {
                    bossesNames.Add(bossNamesCloud[i].name);
                }
            }
        }
    }
}


/// <summary>
/// Row shape for the mobs sheet; level is the key BotsController looks up by boss-kill count.
/// </summary>
[Serializable]
public class MobCloudData
{
    public int level;
    public float health;
    public float damage;
}

[Serializable]
public class BossCloudData
{
    public int level;
    public float health;
    public float damage1;
    public float damage2;
    public float damage3;
}

[Serializable]
public class AddStatsCloudData
{
    /// <summary>
    /// Defaults used when no spawn row loads; BotsController overrides its inspector values with
    /// any of these that are above zero.
    /// </summary>
    public int max_numbers = 7;
    public float min_distance = 20;
    public int health_potion_price = 1;
}
