// Stand-in for the publisher's SDK: start-up and remote values (GBNHZinit), ads (GBNHZshow),
// analytics (LANRIDORFlurry), the cloud balance sheets (LANRIDORCloud), the cheat menu
// (LANRIDORCheatGUI), text localisation (LANRIDORTextLocalizator) and dialogs (GBNAPI.Dialogs).
// Ads only print their placement; nothing here is a purchase.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public static class GBNHZinit
{
    /// <summary>Setting: the balance file StreamingAssets/ID.json that the sheets are read from.</summary>
    public static string CloudBalanceId = "balance";

    /// <summary>The stand-in has nothing to load, so each listener is told "loaded" at once and not kept.</summary>
    public static void AddOnLoadListener(Action<bool> listener) { listener(true); }

    public static void RemoveOnLoadListener(Action<bool> listener) { }

    public static float GetDelay(string key)
    {
        foreach (JsonNode row in LANRIDORCloud.Sheet(CloudBalanceId, "vars"))
            if ((string)row["name"] == key) return (float)row["value"];
        return 0f;
    }
}

public class GBNHZshow : UnityEngine.Object
{
    static GBNHZshow instance;
    public static GBNHZshow Instance { get { return instance ?? (instance = new GBNHZshow()); } }

    public void Show(string placement) { Console.WriteLine("ad: " + placement); }
}

public class LANRIDORFlurry : UnityEngine.Object
{
    static LANRIDORFlurry instance;
    public static LANRIDORFlurry Instance { get { return instance ?? (instance = new LANRIDORFlurry()); } }

    public void pSetEventStr(string eventName) { Console.WriteLine("event: " + eventName); }

    public void pSetEventKeyVal(string eventName, string value) { Console.WriteLine("event: " + eventName + " " + value); }

    public void pSetEventNameKeyVal(string eventName, string key, string value) { Console.WriteLine("event: " + eventName + " " + key + "=" + value); }
}

public static class LANRIDORCloud
{
    static string FileOf(string id) { return Path.Combine(Application.streamingAssetsPath, id + ".json"); }

    internal static JsonArray Sheet(string id, string sheet)
    {
        JsonNode rows = JsonNode.Parse(File.ReadAllText(FileOf(id)))[sheet];
        return rows == null ? new JsonArray() : rows.AsArray();
    }

    public static T[] ReadSheet<T>(string id, string sheet) where T : new()
    {
        JsonArray rows = Sheet(id, sheet);
        T[] result = new T[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            result[i] = new T();
            JsonUtility.FromJsonOverwrite(rows[i].ToJsonString(), result[i]);
        }
        return result;
    }

    public static void WriteAllToFile()
    {
        string id = GBNHZinit.CloudBalanceId;
        File.Copy(FileOf(id), Path.Combine(Application.persistentDataPath, id + ".json"), true);
    }
}

public class LANRIDORCheatGUI : MonoBehaviour
{
    public static event Action<int> OnAddMoney;
    public static event Action OnClearPrefs;

    /// <summary>The cheat menu's add-money entry.</summary>
    public static void AddMoney(int money)
    {
        if (OnAddMoney != null) OnAddMoney(money);
    }

    /// <summary>The cheat menu's clear entry.</summary>
    public static void ClearPrefs()
    {
        if (OnClearPrefs != null) OnClearPrefs();
    }
}

public class LANRIDORTextLocalizator : MonoBehaviour { }

namespace GBNAPI
{
    public static class Dialogs
    {
        public static void NoInternetAccessWarning() { Console.WriteLine("warning: no internet"); }
    }
}
