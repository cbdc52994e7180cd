/*
 * Keeps the game's persistent record, a SaveCell, as JSON in data.json under the persistent data
 * path. Awake loads that file into saveCell, or writes the current saveCell to create it, and
 * keeps the object alive across scene loads. Other code reaches it through Instance, which finds
 * the first SaveManager in the scene on first use. It can also read or write SaveCell fields by
 * name through reflection. In WEAPONS, state 2 marks the current weapon, and SetCurrentWeapon
 * demotes any other 2 to 1.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class SaveManager : MonoBehaviour
{
    private static SaveManager _instance;
    public SaveCell saveCell;

    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SaveManager>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        LoadData();

        DontDestroyOnLoad(this);
    }

    public void LoadData()
    {
        string path = Path.Combine(Application.persistentDataPath, "data.json");

        // Does file exist?
        if (File.Exists(path))
        {
            saveCell = Load(path);
        }
        else
        {
            SaveData();
        }
    }

    public void SaveData()
    {
        Save(Path.Combine(Application.persistentDataPath, "data.json"));
    }

    void Save(string path)
    {
        string savedCell = JsonUtility.ToJson(saveCell);

        File.WriteAllText(path, savedCell);
    }

    SaveCell Load(string path)
    {
        string savedCell = File.ReadAllText(path);

        // Fills the existing saveCell in place, so fields missing from the file keep the values
        // they already had.
        JsonUtility.FromJsonOverwrite(savedCell, saveCell);

        return saveCell;
    }

    public int GetValueByName(string fieldName)
    {
        // Found variable exists?
        if (saveCell == null)
        {
            return -1;
        }

        // Get variable type
        Type type = saveCell.GetType();

        // Find field
        FieldInfo field = type.GetField(fieldName);
        if (field != null)
        {
            // The field must be public and hold an int; an unknown name gives 0, while a missing
            // saveCell gives -1.
            return (int)field.GetValue(saveCell);
        }

        return 0;
    }

    public bool SetIntValueByName(string fieldName, int value)
    {
        // Found variable exists?
        if (saveCell == null)
        {
            return false;
        }

        // Get variable type
        Type type = saveCell.GetType();

        // Find field
        FieldInfo field = type.GetField(fieldName);
        if (field != null)
        {
            field.SetValue(saveCell, value);

            return true;
        }

        return false;
    }

    public void SetWeapons(int length)
    {
        Instance.saveCell.WEAPONS = new WeaponData[length];

        for (int i = 0; i < saveCell.WEAPONS.Length; i++)
        {
            // The first weapon starts as current (state 2) and the rest at 0; for length 3 the
            // states are 2, 0, 0.
            saveCell.WEAPONS[i].state = i == 0 ? 2 : 0;
        }
    }

    public void SetCurrentWeapon(int id)
    {
        for (int i = 0; i < saveCell.WEAPONS.Length; i++)
        {
            if (i == id)
            {
                saveCell.WEAPONS[i].state = 2;
            }
            else if (saveCell.WEAPONS[i].state == 2)
            {
                saveCell.WEAPONS[i].state = 1;
            }
        }
    }

    public void ClearData()
    {
        if (saveCell == null)
        {
            return;
        }

        saveCell.MONEY = saveCell.LUCK = saveCell.ENDURANCE = saveCell.DAMAGE =
            saveCell.HEALTH = 0;
        saveCell.HEALTH_POTIONS = 0;
        saveCell.WEAPONS = null;

        for (int i = 0; i < saveCell.TOTEMS.Length; i++)
        {
            // Totems are reset rather than removed, each to time 0, maxTime 60 and value 100.
            saveCell.TOTEMS[i].time = 0;
            saveCell.TOTEMS[i].maxTime = 60;
            saveCell.TOTEMS[i].value = 100;
        }

        SaveData();
    }
}
