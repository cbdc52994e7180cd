using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cloud sheet row: base value plus ten per-level values.
/// </summary>
[Serializable]
public class CharacteristicsCloudData
{
	public string name;

	public int baseValue;

	public int value1;

	public int value2;

	public int value3;

	public int value4;

	public int value5;

	public int value6;

	public int value7;

	public int value8;

	public int value9;

	public int value10;
}

/// <summary>
/// One cloud sheet row: ten per-level upgrade prices.
/// </summary>
[Serializable]
public class CharacteristicsPricesCloudData
{
	public string name;

	public int price1;

	public int price2;

	public int price3;

	public int price4;

	public int price5;

	public int price6;

	public int price7;

	public int price8;

	public int price9;

	public int price10;
}

/// <summary>
/// Upgrade shop whose values and prices come from two cloud sheets, joined by name.
/// </summary>
public class CharacteristicsShop : Shop
{
	public UpgradableAbility[] AbilityShopItems;

	public string sheetCharacteristicsPricesName = string.Empty;

	public Dictionary<string, Characteristics> charaDict = new Dictionary<string, Characteristics>();

	public override void Init()
	{
		CharacteristicsCloudData[] array = LANRIDORCloud.ReadSheet<CharacteristicsCloudData>(GBNHZinit.CloudBalanceId, sheetName);
		if (array != null && array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				Characteristics characteristics = new Characteristics();
				characteristics.name = array[i].name;
				// Keys normalise spaces and hyphens to underscores, e.g. "Fire Rate" becomes
				// "Fire_Rate"; duplicates after normalising throw.
				string item = characteristics.name.Replace(" ", "_").Replace("-", "_").Trim();
				characteristics.baseValue = array[i].baseValue;
				characteristics.values = new int[10]
				{
					array[i].value1,
					array[i].value2,
					array[i].value3,
					array[i].value4,
					array[i].value5,
					array[i].value6,
					array[i].value7,
					array[i].value8,
					array[i].value9,
					array[i].value10
				};
				charaDict.Add(item, characteristics);
			}
		}
		CharacteristicsPricesCloudData[] array2 = LANRIDORCloud.ReadSheet<CharacteristicsPricesCloudData>(GBNHZinit.CloudBalanceId, sheetCharacteristicsPricesName);
		if (array2 != null && array2.Length > 0)
		{
			for (int j = 0; j < array2.Length; j++)
			{
				string key = array2[j].name.Replace(" ", "_").Replace("-", "_").Trim();
				// Every price row needs a matching value row under the same normalised key, or the
				// lookup throws.
				charaDict[key].prices = new int[10]
				{
					array2[j].price1,
					array2[j].price2,
					array2[j].price3,
					array2[j].price4,
					array2[j].price5,
					array2[j].price6,
					array2[j].price7,
					array2[j].price8,
					array2[j].price9,
					array2[j].price10
				};
				if (SaveManager.Instance != null)
				{
					// Saved level is restored only for rows in the price sheet.
					charaDict[key].level = SaveManager.Instance.GetValueByName(key);
				}
			}
		}
		for (int k = 0; k < AbilityShopItems.Length; k++)
		{
			if (AbilityShopItems[k] == null)
			{
				continue;
			}
			string text = AbilityShopItems[k].abilityTypeName.Replace(" ", "_").Replace("-", "_").Trim();
			if (charaDict.ContainsKey(text))
			{
				AbilityShopItems[k].SetAbility(charaDict[text].prices, charaDict[text].level);
				AbilityShopItems[k].UpgradeEvent += CheckUpgrade;
			}
		}
	}

	public void CheckUpgrade(UpgradableAbility ability)
	{
		if (MoneyController.Instance != null && charaDict.ContainsKey(ability.abilityTypeName))
		{
			// Level indexes the price array; at level 10 the index exceeds the ten prices.
			int price = charaDict[ability.abilityTypeName].prices[charaDict[ability.abilityTypeName].level];
			if (MoneyController.Instance.BuyItem(price))
			{
				ability.UpgradeAbility();
				// Level rises only after a successful purchase, then is saved under the raw
				// ability name.
				charaDict[ability.abilityTypeName].level++;
				if (LANRIDORFlurry.Instance != null)
				{
					LANRIDORFlurry.Instance.pSetEventNameKeyVal("Buy Upgrade", ability.abilityTypeName, charaDict[ability.abilityTypeName].level.ToString());
				}
				GBNHZshow.Instance.Show("upgrade");
				if (SaveManager.Instance != null)
				{
					SaveManager.Instance.SetIntValueByName(ability.abilityTypeName, charaDict[ability.abilityTypeName].level);
					SaveManager.Instance.SaveData();
				}
				if (ChangeItemNameAction != null)
				{
					ChangeItemNameAction(ability.abilityTypeName);
				}
			}
		}
	}
}
