/*
 * Builds an ability upgrade table from two cloud sheets and handles upgrade purchases. Init first
 * reads the characteristics sheet into charaDict under a normalized key. It then fills each
 * entry's prices and saved level from the prices sheet, hands both to each matching
 * UpgradableAbility and subscribes CheckUpgrade to its UpgradeEvent. CheckUpgrade charges the
 * price for the current level, raises the level and saves it, then raises ChangeItemNameAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One characteristics sheet row, holding a name, a base value and ten per-level values that Init
/// packs into a 10-element array.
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
/// One prices sheet row, whose ten prices Init packs into the matching characteristic's prices
/// array.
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

public class CharacteristicsShop : Shop
{
	public UpgradableAbility[] AbilityShopItems;

	public string sheetCharacteristicsPricesName = string.Empty;

	/// <summary>
	/// Keyed by the sheet name with spaces and hyphens turned into underscores, filled only by
	/// Init.
	/// </summary>
	public Dictionary<string, Characteristics> charaDict = new Dictionary<string, Characteristics>();

	public override void Init()
	{
		CharacteristicsCloudData[] characteristicsList = LANRIDORCloud.ReadSheet<CharacteristicsCloudData>(GBNHZinit.CloudBalanceId, sheetName);
		if (characteristicsList != null && characteristicsList.Length > 0)
		{
			for (int i = 0; i < characteristicsList.Length; i++)
			{
				Characteristics characteristics = new Characteristics();
				characteristics.name = characteristicsList[i].name;
				// For example, "Attack Speed-Boost" becomes "Attack_Speed_Boost".
				string key = characteristics.name.Replace(" ", "_").Replace("-", "_").Trim();
				characteristics.baseValue = characteristicsList[i].baseValue;
				characteristics.values = new int[10]
				{
					characteristicsList[i].value1,
					characteristicsList[i].value2,
					characteristicsList[i].value3,
					characteristicsList[i].value4,
					characteristicsList[i].value5,
					characteristicsList[i].value6,
					characteristicsList[i].value7,
					characteristicsList[i].value8,
					characteristicsList[i].value9,
					characteristicsList[i].value10
				};
				// Two rows whose names normalize to the same key make Add throw, which stops Init.
				charaDict.Add(key, characteristics);
			}
		}
		// The prices sheet is read after the characteristics sheet because each price row writes
		// into an entry that must already exist.
		CharacteristicsPricesCloudData[] pricesList = LANRIDORCloud.ReadSheet<CharacteristicsPricesCloudData>(GBNHZinit.CloudBalanceId, sheetCharacteristicsPricesName);
		if (pricesList != null && pricesList.Length > 0)
		{
			for (int j = 0; j < pricesList.Length; j++)
			{
				string key = pricesList[j].name.Replace(" ", "_").Replace("-", "_").Trim();
				// A price row with no matching characteristics row makes the indexer throw.
				charaDict[key].prices = new int[10]
				{
					pricesList[j].price1,
					pricesList[j].price2,
					pricesList[j].price3,
					pricesList[j].price4,
					pricesList[j].price5,
					pricesList[j].price6,
					pricesList[j].price7,
					pricesList[j].price8,
					pricesList[j].price9,
					pricesList[j].price10
				};
				if (SaveManager.Instance != null)
				{
					// The saved level is read under the same normalized key. Without a SaveManager
					// the level keeps its default.
					charaDict[key].level = SaveManager.Instance.GetValueByName(key);
				}
			}
		}
		// Null slots are skipped. Abilities whose key is absent get neither prices nor the upgrade
		// handler.
		for (int k = 0; k < AbilityShopItems.Length; k++)
		{
			if (AbilityShopItems[k] == null)
			{
				continue;
			}
			string key = AbilityShopItems[k].abilityTypeName.Replace(" ", "_").Replace("-", "_").Trim();
			if (charaDict.ContainsKey(key))
			{
				AbilityShopItems[k].SetAbility(charaDict[key].prices, charaDict[key].level);
				AbilityShopItems[k].UpgradeEvent += CheckUpgrade;
			}
		}
	}

	public void CheckUpgrade(UpgradableAbility ability)
	{
		// Looks up charaDict by abilityTypeName as it stands, without the normalization Init
		// applies.
		if (MoneyController.Instance != null && charaDict.ContainsKey(ability.abilityTypeName))
		{
			// The current level indexes the price table, so level 0 costs prices[0] and level 9
			// costs prices[9].
			int price = charaDict[ability.abilityTypeName].prices[charaDict[ability.abilityTypeName].level];
			if (MoneyController.Instance.BuyItem(price))
			{
				ability.UpgradeAbility();
				// The level is raised only after BuyItem has taken the money, and it is then saved
				// under the ability name.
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
