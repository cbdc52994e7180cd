/*
 * Sells health potions at a price that grows with boss kills. Init reads the base price from the
 * first cloud row and wires the buy button. OpenShop recomputes the price and refreshes the
 * labels. BuyHealthPotion charges that price and adds one potion bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthPotionShop : Shop
{
	private AddStatsCloudData[] cloudData;

	public KillsCounter killsCounter;

	private int healthPotionPrice = 1;

	private int basePotionPrice = 1;

	[Header("UI:")]
	public Text PotionNumberText;

	public Text PriceText;

	public Button BuyButton;

	public override void Init()
	{
		cloudData = LANRIDORCloud.ReadSheet<AddStatsCloudData>(GBNHZinit.CloudBalanceId, sheetName);
		if (cloudData != null && cloudData.Length > 0)
		{
			// With a missing or empty sheet the base price stays 1.
			basePotionPrice = cloudData[0].health_potion_price;
		}
		healthPotionPrice = basePotionPrice;
		if (BuyButton)
		{
			BuyButton.onClick.AddListener(BuyHealthPotion);
		}
	}

	public override void OpenShop()
	{
		if (killsCounter)
		{
			// For example, a base of 1 and 3 boss kills gives a price of 4. Without a kills
			// counter the last computed price is kept.
			healthPotionPrice = killsCounter.BossKills + basePotionPrice;
		}
		ViewStats();
	}

	public void BuyHealthPotion()
	{
		// Because of short-circuit order, BuyItem is called only when all three singletons exist,
		// so money is never taken without a bonus being granted.
		if (MoneyController.Instance != null && SaveManager.Instance != null && BonusCounter.Instance != null && MoneyController.Instance.BuyItem(healthPotionPrice))
		{
			if (LANRIDORFlurry.Instance)
			{
				LANRIDORFlurry.Instance.pSetEventKeyVal("Buy booster", "HealthPotion");
			}
			BonusCounter.Instance.AddBonus(PrizeType.HEALTH_POTION);
			ViewStats();
		}
	}

	private void ViewStats()
	{
		if (PotionNumberText && SaveManager.Instance.saveCell != null)
		{
			PotionNumberText.text = SaveManager.Instance.saveCell.HEALTH_POTIONS.ToString();
		}
		if (PriceText)
		{
			// Shown as, for example, "4 GOLD".
			PriceText.text = healthPotionPrice + " GOLD";
		}
	}
}
