/*
 * Drives one shop card for an item identified by a numeric ID. The card shows a price until the
 * item is bought, then an equip state, and it reports taps to whoever subscribed to tapToButton.
 * Awake must run before SetShopItem or SetChanged, because it caches the price button's image that
 * both methods swap sprites on. SetShopItem fills the card and hands bought cards to SetChanged,
 * which OnEnable also reruns so a re-enabled bought card shows its stored equip state again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopItemPanel : MonoBehaviour
{
    public Image itemImage;
    public Text PriceText;
    public Text ItemNameText;
    public Button PriceButton;

    private LANRIDORTextLocalizator textLocalizator;

    public Bar damageBar;
	public Bar mobilityBar;

    private Image buttonBackImage;
    private Button[] buttons;

    [Header("Sprites for buttons:")]
    public Sprite changedSprite;
    public Sprite standartSprite;
    public Sprite boughtedSprite;

    public GameObject ChangedSprite;
    public GameObject GoldImage;

    [HideInInspector]
    public ShopType shopType;

    [HideInInspector]
    public int itemID = -1;
    private bool isBought;
    private bool isChanged;

    public Action<ShopItemPanel> tapToButton;

    private void Awake()
    {
        // Collects every child Button. Only buttons whose own GameObject is active at this moment
        // get the click listener, so one activated later never reports taps.
        buttons = GetComponentsInChildren<Button>();
		if (PriceButton) {
            buttonBackImage = PriceButton.image;
        }

        if (buttons.Length > 0) {
            foreach (Button button in buttons)
            {
                if (button.gameObject.activeSelf) {
                    button.onClick.AddListener (ClickToButton);				
                }
            }        
        }

		if (ChangedSprite) {
            ChangedSprite.SetActive (false);
        }

		if (ItemNameText && !textLocalizator) {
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
    /// Used for bought items. It hides the gold icon and labels the button "IN HAND" when equipped
    /// or "EQUIP" otherwise. It then swaps in the matching sprite, falling back to the bought
    /// sprite when no equipped sprite is set.
    /// </summary>
    public void SetChanged(bool __isChanged) {
        if (GoldImage) {
            GoldImage.SetActive (false);
        }
        isChanged = __isChanged;
		if (PriceText) {
            PriceText.text = (__isChanged == false) ? "EQUIP" : "IN HAND";
            if (buttonBackImage) {
                if (__isChanged == true && changedSprite!=null) {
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
    /// The isChanged parameter matters only for bought items, where it goes to SetChanged. Unbought
    /// cards show the numeric price on the standard sprite, and the gold icon is visible only while
    /// the item is unbought.
    /// </summary>
    public void SetShopItem(ShopType type, int price, string headerText, int id, bool __isBought = false, bool isChanged = false)
    {
        itemID = id;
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

		if (itemImage) {
            itemImage.gameObject.SetActive(true);
        }
    }

    public void SetBars(int fillDamage, int fillMobility)
    {
		if (damageBar) {
            // Each bar is initialized before its fill is set, every time SetBars is called.
            damageBar.Initialize();
			damageBar.Fill = fillDamage;
		}

		if (mobilityBar) {
            mobilityBar.Initialize();
			mobilityBar.Fill = fillMobility;
		}
    }
}
