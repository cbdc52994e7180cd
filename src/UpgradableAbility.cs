/*
 * Shows one upgradable ability as a level bar, a price and a buy button. SetAbility loads the
 * price table and the current level. TapToUpgrade only raises UpgradeEvent with this instance. The
 * level changes only when UpgradeAbility is called, which steps it by one and refreshes the
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpgradableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public GameObject buyButton;
    public int[] levelsPrices;
    public Bar bar;
    public Text priceText;
    public Text nameText;

    [HideInInspector]
    public int index = 0;

	public Action<UpgradableAbility> UpgradeEvent;

    void OnValidate() {
    }

    public void Awake() {
    }

    public void SetAbility(int[] prices, int level) {
        index = level;

        levelsPrices = prices;

        // The bar has one segment per price, so the number of prices is the maximum level.
        bar.total = levelsPrices.Length;
        bar.Initialize();

        bar.Fill = level <= bar.total ? level : bar.total;

        SetBarAbility();
    }

    public void TapToUpgrade()
    {
        if (UpgradeEvent != null)
        {
            UpgradeEvent(this);
        }
    }

    public void UpgradeAbility()
    {
        index++;

        SetBarAbility();
    }

    private void SetBarAbility()
    {
        // At or past the last level, the button and price are hidden, so levelsPrices[index] is
        // never read past its end. For example, with 3 prices, level 2 shows levelsPrices[2] and
        // level 3 hides both.
        bool equalMax = index >= bar.total;

        bar.Fill = equalMax ? bar.total : index;

        buyButton.SetActive(!equalMax);

        if (equalMax)
        {
            priceText.gameObject.SetActive(false);
        }
        else
        {
			priceText.gameObject.SetActive(true);
			priceText.text = levelsPrices[index].ToString();
        }
    }
}
