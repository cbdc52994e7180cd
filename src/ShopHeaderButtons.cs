/*
 * Keeps one header tab selected. On first enable it gathers child ShopButtons if none were
 * assigned and hooks their clicks. SetButtons forwards the clicked button's shop type through
 * setShopAction and switches every other button off.
 */
using System;
using UnityEngine;

public class ShopHeaderButtons : MonoBehaviour
{
	public Action<ShopType> setShopAction;

	public ShopButton[] buttons;

	private bool isInited;

	private void OnEnable()
	{
		if (!isInited)
		{
			if (buttons.Length == 0)
			{
				buttons = GetComponentsInChildren<ShopButton>();
			}
			if (buttons.Length > 0)
			{
				isInited = true;
				foreach (ShopButton shopButton in buttons)
				{
					if (shopButton)
					{
						shopButton.clickToButton += SetButtons;
					}
				}
			}
		}
	}

	public void SetButtons(ShopButton btn)
	{
		if (btn != null)
		{
			if (setShopAction != null)
			{
				setShopAction(btn.shopType);
			}
			foreach (ShopButton shopButton in buttons)
			{
				if (shopButton && !shopButton.Equals(btn))
				{
					shopButton.SwitchOff();
				}
			}
		}
	}
}
