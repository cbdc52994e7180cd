/*
 * Builds the weapon store from a cloud sheet. Each row becomes a weapon whose ID is its row index,
 * paired with a slot in the saved WEAPONS array and a ShopItemPanel card with damage and mobility
 * bars and a sprite from the prefab list. A slot's state is 0 for not owned, 1 owned and 2
 * equipped, and the equipped ID is mirrored in CURRENT_WEAPON. Taps call BuyWeapon, which equips
 * an owned weapon or first charges its price; SetNewWeapon then saves the choice and raises
 * ChangeItemAction. GetWeaponStats gives other code the three attack and endurance values for an
 * ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class WeaponShop : Shop {
    public WeaponPrefabs[] weapons;

    [Header("Prefabs:")]
    public ShopItemPanel shopItemPrefab;
    public RenderTexture exampleTexture;

    [Header("Root for content:")]
    public Transform rootWindowTransform;

    /// <summary>
    /// Stays 0 until a saved slot holds 2. BuyWeapon unequips the card for this ID before
    /// switching.
    /// </summary>
    int currentWeaponID;

    /// <summary>
    /// Keyed by sheet row index, the same index used for save slots and for ShopItemPanel.itemID.
    /// The card dictionary is keyed by weapon name instead.
    /// </summary>
    public Dictionary<int, WeaponsCloudData> weaponsDictionary = new Dictionary<int, WeaponsCloudData>();
    public Dictionary<string, ShopItemPanel> shopItemsDictionary = new Dictionary<string, ShopItemPanel>();

    /// <summary>
    /// Keyed by exact prefab name, which must equal the sheet row name for a card to get its
    /// sprite.
    /// </summary>
    private Dictionary<string, WeaponPrefabs> modelsDictionary = new Dictionary<string, WeaponPrefabs>();
    private int maxValue = 10;

    public override void Init()
    {
        if (weapons.Length > 0) {
            foreach (WeaponPrefabs ww in weapons) {
                this.modelsDictionary.Add(ww.name, ww);
            }        
        }
        WeaponsCloudData[] weaponsList = LANRIDORCloud.ReadSheet<WeaponsCloudData>(GBNHZinit.CloudBalanceId, sheetName);
        if (weaponsList != null) {
            // Nothing is built without sheet rows and a loaded save cell.
            if (weaponsList.Length > 0 && SaveManager.Instance && SaveManager.Instance.saveCell) {
                float maxAttack = 0f;
                float maxMobility = 0f;
                int i = 0;
                // A save with no weapon slots gets one per sheet row; a shorter saved array grows
                // with unbought slots when the sheet grows.
                if (SaveManager.Instance.saveCell.WEAPONS == null || SaveManager.Instance.saveCell.WEAPONS.Length == 0) {
                    SaveManager.Instance.SetWeapons (weaponsList.Length);
                }
                else if (SaveManager.Instance.saveCell.WEAPONS.Length < weaponsList.Length) {
                    Array.Resize(ref SaveManager.Instance.saveCell.WEAPONS, weaponsList.Length);
                }
                foreach (WeaponsCloudData weapon in weaponsList) {
                    // Row order defines IDs, so reordering the sheet changes which saved slot each
                    // weapon reads.
                    this.weaponsDictionary.Add(i, weapon);
                    if (maxAttack<weapon.shopDamage) {
                        maxAttack = weapon.shopDamage;
                    }
                    if (maxMobility<weapon.shopMobility) {
                        maxMobility = weapon.shopMobility;
                    }
                    int boughtValue = SaveManager.Instance.saveCell.WEAPONS[i].state;
                    // The slot's name is rewritten from the sheet so the save follows the row
                    // names.
                    SaveManager.Instance.saveCell.WEAPONS [i].name = weapon.name;
                    weapon.isBought = (boughtValue >= 1);
                    if (boughtValue == 2) {
                        currentWeaponID = i;
                        // If more than one row has state 2, the last one wins.
                        SaveManager.Instance.saveCell.CURRENT_WEAPON = currentWeaponID;
                    }

                    if (rootWindowTransform && shopItemPrefab) {
                        ShopItemPanel item = Instantiate (shopItemPrefab, rootWindowTransform);
                        if(item != null) {
                            // Activating the card first lets its Awake cache the button image
                            // before SetShopItem swaps sprites.
                            item.gameObject.SetActive (true);
                            item.SetShopItem (shopType, weapon.price, weapon.name, i, weapon.isBought, false);
                            if (weapon.isBought) {
                                item.SetChanged (boughtValue == 2);
                            }
                            // Dictionary.Add throws on a duplicate name, so two rows with the same
                            // name stop Init.
                            shopItemsDictionary.Add(weapon.name, item);
                        }
                    }
                    i++;
                }

                if (shopItemsDictionary.Count > 0) {
                    foreach (WeaponsCloudData item in weaponsDictionary.Values) {
                        if (item != null) {
                            ShopItemPanel weaponItem = this.shopItemsDictionary[item.name];
                            if (weaponItem != null) {
                                // Bar fill is the rounded stat, with zero raised to one so every
                                // bar shows a nonzero fill. For example, 0.4 rounds to 0 and
                                // becomes 1, while 3.6 becomes 4.
                                int fillDamage = Mathf.RoundToInt(item.shopDamage);
                                if (fillDamage == 0) {
                                    fillDamage = 1;
                                }
                                int fillMobility = Mathf.RoundToInt(item.shopMobility);
                                if (fillMobility == 0) {
                                    fillMobility = 1;
                                }
                                weaponItem.SetBars (fillDamage, fillMobility);
                                if (weaponItem.itemImage && this.modelsDictionary.ContainsKey(item.name)) {
                                    weaponItem.itemImage.sprite = this.modelsDictionary[item.name].weaponSprite;
                                    weaponItem.itemImage.gameObject.SetActive(true);
                                }

                                weaponItem.tapToButton += BuyWeapon;
                            }
                        }
                    }
                    if (rootWindowTransform) {
                        GridLayoutGroup layoutGroup = rootWindowTransform.GetComponent<GridLayoutGroup>();
                        RectTransform rt = rootWindowTransform.GetComponent<RectTransform>();
                        if (rt) {
                            // Follows the same width rule as the skin store: each card adds cell
                            // width plus spacing, or 400 without a GridLayoutGroup. For example, 8
                            // cards at 250 plus 10 give 2080.
                            rt.sizeDelta = new Vector2((!layoutGroup ? 400 : layoutGroup.cellSize.x + layoutGroup.spacing.x) * shopItemsDictionary.Count, rt.sizeDelta.y);        
                        }
                    }
                }          
            }        
        }
    }

    public override void OpenShop()
    {
        base.OpenShop();
        foreach (ShopItemPanel item in shopItemsDictionary.Values) {
            item.gameObject.SetActive (true);
        }
    }

    public void BuyWeapon(ShopItemPanel itemPanel) {
        if (itemPanel == null) {
            return;
        }
        int itemID = itemPanel.itemID;
        // When there is no MoneyController or the ID is unknown, the tap does nothing.
        if (MoneyController.Instance != null && weaponsDictionary.ContainsKey(itemID)) {
            if (weaponsDictionary [itemID].isBought==true) {
                // The previous card is unequipped before SetNewWeapon, because SetNewWeapon
                // overwrites currentWeaponID.
                shopItemsDictionary [weaponsDictionary[currentWeaponID].name].SetChanged (false);
                SetNewWeapon (itemID);
                itemPanel.SetChanged (true);
            }
            else {
                // If BuyItem returns false, every card and saved value stays unchanged.
                if (MoneyController.Instance.BuyItem(weaponsDictionary[itemID].price)) {
                    weaponsDictionary [itemID].isBought = true;
                    shopItemsDictionary [weaponsDictionary[currentWeaponID].name].SetChanged (false);
                    SetNewWeapon (itemID);
                    itemPanel.SetChanged (true);
                    if (LANRIDORFlurry.Instance != null)
                    {
                        LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", weaponsDictionary[itemID].name);
                    }
                    GBNHZshow.Instance.Show("buyitem");
                }
            }
        }
    }

    void SetNewWeapon(int weaponID)
    {
        if (SaveManager.Instance != null)
        {
            // SetCurrentWeapon runs first; then CURRENT_WEAPON is set directly and the save is
            // written.
            SaveManager.Instance.SetCurrentWeapon(weaponID);
            SaveManager.Instance.saveCell.CURRENT_WEAPON = weaponID;
            SaveManager.Instance.SaveData();
        }
        currentWeaponID = weaponID;
        if (ChangeItemAction != null)
        {
            ChangeItemAction(currentWeaponID);
        }
    }

    /// <summary>
    /// For a known ID, replaces both ref arrays with new three-element arrays in first, second,
    /// third order and returns true. Otherwise it returns false and leaves both arrays as they
    /// were.
    /// </summary>
    public bool GetWeaponStats(int weaponID, ref float[] damageArray, ref float[] staminaArray) {
        if (weaponsDictionary.ContainsKey(weaponID)) {
            damageArray = new float[]{weaponsDictionary[weaponID].firstAttack, weaponsDictionary[weaponID].secondAttack, weaponsDictionary[weaponID].thirdAttack};
            staminaArray = new float[]{weaponsDictionary[weaponID].firstAttackEndurance, weaponsDictionary[weaponID].secondAttackEndurance, weaponsDictionary[weaponID].thirdAttackEndurance};
            return true;
        }
        return false;
    }
}

[Serializable]
public class WeaponsCloudData
{
    public string name;
    public int price;
    public float firstAttack;
    public float secondAttack;
    public float thirdAttack;
    public float firstAttackEndurance;
    public float secondAttackEndurance;
    public float thirdAttackEndurance;
    public float shopMobility;
    public float shopDamage;
    /// <summary>
    /// Not read from the sheet's meaning of ownership: Init sets it from the slot state, and
    /// BuyWeapon sets it after a purchase.
    /// </summary>
    public bool isBought;
}
