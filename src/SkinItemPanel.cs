/*
 * Mirrors the weapon card for skins. The item is identified by a string key in itemName, the
 * picture is a RawImage that the skin shop points at a render texture, and bought cards read
 * "BOUGHT" or "SELECTED". Awake caches the price button image and hooks active child buttons to
 * tapToButton, so it must run before SetShopItem or SetChanged swap sprites. OnEnable reapplies
 * the stored equip state to bought cards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SkinItemPanel : MonoBehaviour
{
    public RawImage itemImage;
    public Text PriceText;
    public Text ItemNameText;
    public Button PriceButton;

    private Image buttonBackImage;
    private Button[] buttons;
    private LANRIDORTextLocalizator textLocalizator;

    [Header("Sprites for buttons:")]
    public Sprite changedSprite;
    public Sprite standartSprite;
    public Sprite boughtedSprite;

    public GameObject ChangedSprite;
    public GameObject GoldImage;

    [HideInInspector]
    public string itemName = string.Empty;
    [HideInInspector]
    public ShopType shopType = ShopType.SKINS;

    private bool isBought;
    private bool isChanged;

    public Action<SkinItemPanel> tapToButton;

    void Awake()
    {
        buttons = GetComponentsInChildren<Button>();

		if (PriceButton) {
            buttonBackImage = PriceButton.image;
        }

        if (buttons.Length > 0) {
            foreach (Button button in buttons)
            {
                // A button whose own GameObject is inactive when Awake runs never gets the
                // listener, even if it is activated later.
                if (button.gameObject.activeSelf) {
                    button.onClick.AddListener (ClickToButton);				
                }
            }        
        }

		if (ChangedSprite) {
            ChangedSprite.SetActive (false);
        }

		if (ItemNameText) {
            textLocalizator = ItemNameText.GetComponent<LANRIDORTextLocalizator>();
        }
    }

    private void OnEnable()
    {
        if (isBought) {
            SetChanged (isChanged);
        }
    }

    void ClickToButton() {
        if (tapToButton != null) {
            tapToButton(this);
        }
    }

    /// <summary>
    /// Hides the gold icon, then sets the text and sprite for the equip state. Without an equipped
    /// sprite, an equipped card keeps the bought sprite.
    /// </summary>
    public void SetChanged(bool __isChanged) {
        if (GoldImage) {
            GoldImage.SetActive (false);
        }
        isChanged = __isChanged;
		if (PriceText) {
            PriceText.text = (__isChanged == false) ? "BOUGHT" : "SELECTED";
            if (buttonBackImage) {
                if (__isChanged == true && changedSprite) {
                    buttonBackImage.sprite = changedSprite;
                }
                else
                    if (boughtedSprite) {
                        buttonBackImage.sprite = boughtedSprite;
                    }
            }
        }
			
		if (ChangedSprite) {
            ChangedSprite.SetActive(__isChanged);
		}
    }

    /// <summary>
    /// itemName is set first so that a later tap reports the key. Unbought cards show the raw price
    /// on the standard sprite, and the gold icon follows !isBought.
    /// </summary>
    public void SetShopItem(ShopType type, int price, string headerText, string item = "", bool __isBought = false, bool isChanged = false)
    {
        itemName = item;
        shopType = type;
        isBought = __isBought;

		if (PriceText) {
            if (isBought) {
                SetChanged(isChanged);
            }
            else {
                PriceText.text = price.ToString();
                if (buttonBackImage && standartSprite) {
                    buttonBackImage.sprite = standartSprite;                
                }
            }
        }

        if (ItemNameText) {
			ItemNameText.text = "" + headerText;
        }

        if (GoldImage) {
            GoldImage.SetActive (!isBought);
        }
    }
}
