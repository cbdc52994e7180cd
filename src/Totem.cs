/*
 * One buyable totem in a list. Before purchase it shows a buy button, and after purchase it shows
 * a bought marker and an amount bar. Tapping the button passes TotemName to buyTotemAction, which
 * the owner assigns before calling InitTotem. SetActiveTotem and SetAmount update the display as
 * the state changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Totem : MonoBehaviour
{
    public string TotemName = string.Empty;
    public Button BuyButton;
    public GameObject BoughtedObject;
    public Slider AmountBar;

    public Action<string> buyTotemAction = null;

    public void InitTotem(bool isBoughted = false)
    {
        if (BuyButton)
        {
            BuyButton.onClick.AddListener(TapToButton);
        }

        SetActiveTotem(isBoughted);

        if (AmountBar)
        {
            // The bar starts full.
            AmountBar.value = 1f;
        }
    }

    private void TapToButton()
    {
        if(buyTotemAction != null)
        {
            buyTotemAction(TotemName);
        }
    }

    public void SetActiveTotem(bool isBoughted)
    {
        if (BuyButton)
        {
            // The button and the bought visuals are always in opposite states.
            BuyButton.gameObject.SetActive(!isBoughted);
        }

        if (BoughtedObject)
        {
            BoughtedObject.SetActive(isBoughted);
        }

        if(AmountBar)
        {
            AmountBar.gameObject.SetActive(isBoughted);
        }
    }

    public void SetAmount(float rate)
    {
        if(AmountBar)
        {
            // A rate of zero or less hides the bar but still stores the value.
            AmountBar.gameObject.SetActive(rate > 0f);
            AmountBar.value = rate;
        }
    }
}
