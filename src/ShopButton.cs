/*
 * Tab button that swaps between on and off sprites. On first enable it caches its Button image,
 * hooks clicks to SetSpriteOn and starts off. A click shows the on sprite and raises clickToButton
 * so the header can switch the others off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
	public Sprite buttonOn;

	public Sprite buttonOff;

	private Image buttonSprite;

	private Button button;

	public Action<ShopButton> clickToButton;

	public ShopType shopType;

	private bool isInitialized;

	private void OnEnable()
	{
		if (!isInitialized)
		{
			button = GetComponent<Button>();
			if (button)
			{
				buttonSprite = button.image;
				button.onClick.AddListener(SetSpriteOn);
			}
			SwitchOff();
			isInitialized = true;
		}
	}

	public void SetSpriteOn()
	{
		if (buttonSprite && buttonOn)
		{
			buttonSprite.sprite = buttonOn;
		}
		if (clickToButton != null)
		{
			clickToButton(this);
		}
	}

	public void SwitchOff()
	{
		if (buttonSprite && buttonOff)
		{
			buttonSprite.sprite = buttonOff;
		}
	}
}
