/*
 * Base for shop tabs. OpenShop and CloseShop toggle the panel, Init is an empty hook for
 * subclasses, and SetItem stores the chosen item in PlayerPrefs.
 */
using System;
using UnityEngine;

public class Shop : MonoBehaviour
{
	public GameObject shopPanel;

	public ShopType shopType;

	public ShopPanelMode panelMode;

	public Action<string> BoughtAction;

	public Action<int> ChangeItemAction;

	public Action<string> ChangeItemNameAction;

	public Action ShopInitAction;

	public string sheetName = string.Empty;

	private string changedItem = string.Empty;

	private void Awake()
	{
	}

	public virtual void OpenShop()
	{
		if (shopPanel)
		{
			shopPanel.SetActive(true);
		}
	}

	public virtual void CloseShop()
	{
		if (shopPanel)
		{
			shopPanel.SetActive(false);
		}
	}

	public virtual void SetItem(string itemName)
	{
		changedItem = itemName;
		// The key is the shopType enum name plus "_changedItem", giving one stored item per shop
		// type.
		PlayerPrefs.SetString(shopType.ToString() + "_changedItem", changedItem);
	}

	public virtual void Init()
	{
	}
}
