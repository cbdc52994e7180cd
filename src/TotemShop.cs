/*
 * Manages timed totems by matching scene totem buttons by name to save-cell slots and to rows of
 * the cloud sheet. A slot's time is what remains and maxTime is the full duration; a totem is
 * active while time is above zero, and its button shows time / maxTime. Init must build the slot
 * index before the buttons and the sheet use it. Buying, through BuyTotem when online or through
 * BuyTotemByReward, refills time to maxTime, saves, and raises buyTotemAction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TotemShop : Shop {
    public Dictionary<string, TotemCloudData> totemsDict = new Dictionary<string, TotemCloudData>();
    private Dictionary<string, Totem> totemsButtonDict = new Dictionary<string, Totem>();
    /// <summary>
    /// Maps a totem name to its index in the saved TOTEMS array.
    /// </summary>
    public Dictionary<string, int> totemsSaveCellDict = new Dictionary<string, int>();

    public Totem[] Totems;

    public Action<string> buyTotemAction;

    public override void Init()
    {
        if (SaveManager.Instance && SaveManager.Instance.saveCell) {
            for (int i = 0; i < SaveManager.Instance.saveCell.TOTEMS.Length; i++) {
                totemsSaveCellDict.Add(SaveManager.Instance.saveCell.TOTEMS[i].totem, i);
            }
        }

        if (Totems.Length > 0) {
            for (int i = 0; i < Totems.Length; i++) {
                // Totems with an empty name are skipped: they get no save lookup and no buy
                // handler.
                if (Totems [i].TotemName.Length > 0) {
                    totemsButtonDict.Add (Totems [i].TotemName, Totems [i]);
                    float amount = 0f;
                    bool isActive = false;
                    if (totemsSaveCellDict.ContainsKey(Totems [i].TotemName)) {
                        int id = totemsSaveCellDict [Totems [i].TotemName];
                        isActive = SaveManager.Instance.saveCell.TOTEMS [id].time > 0;
                        // Gives the fraction left; for example, time 30 with maxTime 60 gives 0.5.
                        // It uses the saved maxTime, read before the sheet values below replace
                        // it.
                        amount = SaveManager.Instance.saveCell.TOTEMS [id].time / SaveManager.Instance.saveCell.TOTEMS [id].maxTime;
                    }
                    // A totem with no save slot starts inactive with an amount of 0.
                    Totems[i].InitTotem (isActive);
                    Totems[i].buyTotemAction += BuyTotem;
                    Totems[i].SetAmount (amount);
                }
            }
        }

        TotemCloudData[] totemsCloudList = LANRIDORCloud.ReadSheet<TotemCloudData>(GBNHZinit.CloudBalanceId, sheetName);


        if (totemsCloudList != null && totemsCloudList.Length>0) {
            for (int i = 0; i < totemsCloudList.Length; i++) {
                totemsDict.Add (totemsCloudList [i].name, totemsCloudList [i]);
                if (totemsSaveCellDict.ContainsKey(totemsCloudList[i].name)) {
                    int id = totemsSaveCellDict [totemsCloudList [i].name];
                    // Sheet values overwrite the saved duration and value on every Init. Names
                    // without a slot are only stored in totemsDict.
                    SaveManager.Instance.saveCell.TOTEMS [id].maxTime = totemsCloudList [i].time;
                    SaveManager.Instance.saveCell.TOTEMS [id].value = totemsCloudList [i].value;
                }
            }
        }
    }

    public override void OpenShop()
    {
        base.OpenShop();
        string[] keys = new string[totemsSaveCellDict.Keys.Count];
        totemsSaveCellDict.Keys.CopyTo (keys, 0);
        for (int i = 0; i < keys.Length; i++) {
            if (totemsButtonDict.ContainsKey(keys[i])) {
                bool isActive = SaveManager.Instance.saveCell.TOTEMS [totemsSaveCellDict [keys [i]]].time > 0;
                totemsButtonDict[keys[i]].SetActiveTotem(isActive);
                // Inactive totems keep whatever amount they last showed.
                if (isActive) {
                    totemsButtonDict [keys [i]].SetAmount (SaveManager.Instance.saveCell.TOTEMS [totemsSaveCellDict [keys [i]]].time / SaveManager.Instance.saveCell.TOTEMS [totemsSaveCellDict [keys [i]]].maxTime);
                }
            }
        }
    }

    /// <summary>
    /// Grants a totem without the internet check that BuyTotem makes. Unknown names, or names
    /// without a save slot, do nothing.
    /// </summary>
    public void BuyTotemByReward(string totemName) {
        if (totemsDict.ContainsKey(totemName) && totemsSaveCellDict.ContainsKey(totemName)) {
            if (LANRIDORFlurry.Instance) {
				LANRIDORFlurry.Instance.pSetEventStr ("Reward Booster " + totemName + " Earned");
            }
            SaveManager.Instance.saveCell.TOTEMS [totemsSaveCellDict [totemName]].time = SaveManager.Instance.saveCell.TOTEMS [totemsSaveCellDict [totemName]].maxTime;
            SaveManager.Instance.SaveData ();
            totemsButtonDict[totemName].SetActiveTotem(true);
            totemsButtonDict [totemName].SetAmount (1f);
            if (buyTotemAction != null) {
                buyTotemAction (totemName);
            }
        }
    }

    /// <summary>
    /// Wired to each Totem's buyTotemAction in Init. With no connection it only shows the warning
    /// and leaves the timer untouched.
    /// </summary>
    void BuyTotem(string totemName) {
        if (totemsDict.ContainsKey(totemName) && totemsSaveCellDict.ContainsKey(totemName)) {
            
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (GBNHZshow.Instance)
                {
                    GBNHZshow.Instance.Show("missiontrigger1");
                }
                if (LANRIDORFlurry.Instance)
                {
                    LANRIDORFlurry.Instance.pSetEventStr("Buy Item Totem " + totemName);
                }
                // Refills to the full duration rather than adding to the time left, so buying an
                // active totem resets it instead of stacking.
                SaveManager.Instance.saveCell.TOTEMS[totemsSaveCellDict[totemName]].time = SaveManager.Instance.saveCell.TOTEMS[totemsSaveCellDict[totemName]].maxTime;
                SaveManager.Instance.SaveData();
                totemsButtonDict[totemName].SetActiveTotem(true);
                totemsButtonDict[totemName].SetAmount(1f);
                if (buyTotemAction != null)
                {
                    buyTotemAction(totemName);
                }
            } else {
                GBNAPI.Dialogs.NoInternetAccessWarning();
            }
        }
    }
}

[Serializable]
public class TotemCloudData
{
    public string name;
    public float time;
    public float value;
}
