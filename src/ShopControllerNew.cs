/*
 * Coordinates the shop tabs. Awake initializes each shop and the potion shop and indexes the shops
 * by type. OpenShop, subscribed to MenuManager.openShopAction, shows only the tabs allowed where
 * the shop was opened, toggles the game and menu button sets and selects the first tab.
 * SetCurrentShop opens one shop and closes the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopControllerNew : MonoBehaviour
{
	public ShopHeaderButtons shopButtons;

	public Shop[] shops;

	private Shop currentShop;

	public HealthPotionShop healthPotionShop;

	public Action<ShopItemPanel> setItemAction;

	public GameObject[] DownPanelButtons;

	public GameObject[] GamePanelButtons;

	public GameObject BuyHealthPotionButton;

	public Dictionary<ShopType, Shop> shopsDictionary = new Dictionary<ShopType, Shop>();

	private void Awake()
	{
		if (shops.Length > 0)
		{
			for (int i = 0; i < shops.Length; i++)
			{
				shops[i].Init();
				// Init runs in Awake so shop data is ready before OpenShop can fire. Two shops
				// with the same ShopType make Add throw.
				shopsDictionary.Add(shops[i].shopType, shops[i]);
			}
		}
		if (healthPotionShop)
		{
			healthPotionShop.Init();
		}
		if (shopButtons)
		{
			shopButtons.setShopAction += SetCurrentShop;
		}
	}

	public void OpenShop()
	{
		bool openedFromGame = false;
		int buttonsCount = shopButtons.buttons.Length;
		if (MenuManager.Instance)
		{
			// MenuManager has already switched to Shop before raising openShopAction, so prevState
			// holds the screen the shop was opened from.
			openedFromGame = (MenuManager.Instance.prevState == MenuState.Game);
			for (int i = 0; i < buttonsCount; i++)
			{
				ShopPanelMode panelMode = shopsDictionary[shopButtons.buttons[i].shopType].panelMode;
				// OnlyGame tabs are hidden when opened from the menu and OnlyMenu tabs are hidden
				// when opened from the game. Every button's type must be in shopsDictionary, or
				// the indexer throws.
				bool hidden = (panelMode == ShopPanelMode.OnlyGame && !openedFromGame) || (panelMode == ShopPanelMode.OnlyMenu && openedFromGame);
				shopButtons.buttons[i].gameObject.SetActive(!hidden);
			}
		}
		for (int j = 0; j < GamePanelButtons.Length; j++)
		{
			GamePanelButtons[j].SetActive(openedFromGame);
		}
		for (int k = 0; k < DownPanelButtons.Length; k++)
		{
			DownPanelButtons[k].SetActive(!openedFromGame);
		}
		if (shopButtons && buttonsCount > 0)
		{
			// SetSpriteOn also raises clickToButton, which the header forwards through
			// setShopAction to SetCurrentShop once it has hooked its buttons.
			shopButtons.buttons[0].SetSpriteOn();
			SetCurrentShop(shopButtons.buttons[0].shopType);
		}
		if (BuyHealthPotionButton)
		{
			BuyHealthPotionButton.SetActive(healthPotionShop != null);
		}
		if (healthPotionShop)
		{
			healthPotionShop.OpenShop();
		}
	}

	private void SetCurrentShop(ShopType type)
	{
		if (shopsDictionary.Count > 0)
		{
			// Throws if the type has no shop, unless the dictionary is empty.
			currentShop = shopsDictionary[type];
			currentShop.OpenShop();
			foreach (Shop shop in shopsDictionary.Values)
			{
				if (shop.shopType != type)
				{
					shop.CloseShop();
				}
			}
		}
	}

	private void Start()
	{
		if (MenuManager.Instance)
		{
			MenuManager.Instance.openShopAction += OpenShop;
		}
	}
}
