/*
 * Builds the skin store. It indexes skin prefabs and the cloud sheet's rows by a normalized key,
 * creates one SkinItemPanel per row, gives each card a live render texture of its skin's camera,
 * and sizes the scroll content to fit. Ownership comes from SaveManager per key: 0 is not owned, 1
 * owned, 2 equipped. A tap on a card calls BuySkin, which either equips an owned skin or first
 * charges the price through MoneyController. SetNewSkin then moves the saved 2 from the old key to
 * the new one and raises ChangeItemNameAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SkinsShop : Shop {
    public SkinsPrefabs[] Skins;

    [Header("Prefabs:")]
    public SkinItemPanel ShopItemPrefab;
    public RenderTexture ExampleTexture;

    [Header("Root for content:")]
    public Transform rootWindowTransform;

    /// <summary>
    /// Keyed by the normalized key, while the card dictionary below is keyed by the sheet's display
    /// name. Lookups between the two therefore go through SkinCloudData.name.
    /// </summary>
    public  Dictionary<string, SkinCloudData> skinsDictionary = new Dictionary<string, SkinCloudData>();
    public  Dictionary<string, SkinItemPanel> shopItemsDictionary = new Dictionary<string, SkinItemPanel>();

    /// <summary>
    /// Prefabs use the same normalization as sheet rows, so a prefab named "Red Hat-2" matches a
    /// row named "red hat 2" through the key "RED_HAT_2".
    /// </summary>
    private Dictionary<string, SkinsPrefabs> modelsDictionary = new Dictionary<string, SkinsPrefabs>();
    private string currentSkinName = string.Empty;

    public override void Init()
    {
        if (Skins.Length > 0) {
            foreach (SkinsPrefabs ss in Skins) {
                // Dictionary.Add throws on a duplicate key, so two prefabs that normalize to the
                // same key stop Init.
                string key = ss.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
                this.modelsDictionary.Add(key, ss);
            }        
        }
        SkinCloudData[] skinsList = LANRIDORCloud.ReadSheet<SkinCloudData>(GBNHZinit.CloudBalanceId, sheetName);
        if (skinsList != null) {
            if (skinsList.Length > 0) {
                foreach (SkinCloudData skin in skinsList) {
                    string key = skin.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
                    string priceKey = shopType.ToString() + "_" + key;
                    this.skinsDictionary.Add(key, skin);
                    int boughtValue = SaveManager.Instance.GetValueByName(key);
                    skin.isBought = (boughtValue >= 1);
                    if (boughtValue == 2) {
                        // If several saved keys hold 2, the last row read stays current.
                        currentSkinName = key;
                    }
                    if (rootWindowTransform && ShopItemPrefab) {
                        SkinItemPanel item = Instantiate (ShopItemPrefab, rootWindowTransform);
                        if(item != null) {
                            // Activating the card before SetShopItem ensures its Awake has run and
                            // cached the button image that the sprite swaps below need.
                            item.gameObject.SetActive (true);
                            // A bought card first gets the unequipped look from SetShopItem;
                            // SetChanged then applies the saved equipped state.
                            item.SetShopItem (shopType, skin.price, skin.name, key, skin.isBought, false);
                            if (skin.isBought) {
                                item.SetChanged (boughtValue == 2);
                            }
                            shopItemsDictionary.Add(skin.name, item);
                        }
                    }
                }

                if (shopItemsDictionary.Count > 0) {
                    foreach (SkinCloudData item in skinsDictionary.Values) {
                        if (item != null) {
                            SkinItemPanel skinItem = this.shopItemsDictionary[item.name];
                            if (skinItem != null) {
                                if (skinItem.itemImage && ExampleTexture && this.modelsDictionary.Count > 0) {
                                    string key = item.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
                                    Camera itemCamera = this.modelsDictionary[key].prefab.GetComponentInChildren<Camera>(true);
                                    // The implicit bool on targetTexture is false only when the
                                    // camera has no target. A camera that already renders
                                    // somewhere keeps its texture, and its card gets no image.
                                    if (itemCamera && itemCamera.targetTexture == false) {
                                        // Each card gets its own texture with the size, depth and
                                        // format of ExampleTexture, so cards never show one shared
                                        // image.
                                        RenderTexture itemTexture = new RenderTexture (this.ExampleTexture.width, this.ExampleTexture.height, this.ExampleTexture.depth, this.ExampleTexture.format);
                                        itemCamera.targetTexture = itemTexture;
                                        skinItem.itemImage.texture = itemCamera.targetTexture;
                                        itemCamera.gameObject.SetActive(true);
                                    }
                                }
                                skinItem.tapToButton += BuySkin;
                            }
                        }
                    }

                    if (rootWindowTransform) {
                        GridLayoutGroup layoutGroup = rootWindowTransform.GetComponent<GridLayoutGroup>();
                        RectTransform rt = rootWindowTransform.GetComponent<RectTransform>();
                        if (rt) {
                            // Content width is one cell per card. With a GridLayoutGroup of cell
                            // width 300 and spacing 20, five cards give 1600; without a layout
                            // group, each card counts as 400.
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
        foreach (SkinItemPanel item in shopItemsDictionary.Values) {
            item.gameObject.SetActive (true);
        }

    }

    public void BuySkin(SkinItemPanel itemPanel) {
        if (itemPanel == null) {
            return;
        }
        string itemName = itemPanel.itemName;
		// Does nothing when there is no MoneyController or when the key is not in the sheet.
		if (MoneyController.Instance != null && skinsDictionary.ContainsKey(itemName)) {
            if (skinsDictionary [itemName].isBought==true) {
                // Unequips the previous skin's card by mapping its key back to its display name;
                // with no skin equipped there is none to unequip.
                if (skinsDictionary.ContainsKey(currentSkinName)) {
                    shopItemsDictionary [skinsDictionary[currentSkinName].name].SetChanged (false);
                }
                SetNewSkin (itemName);
                itemPanel.SetChanged (true);
            }
            else {
                // A failed purchase leaves ownership, equip state and every card unchanged.
                if (MoneyController.Instance.BuyItem(skinsDictionary[itemName].price)) {
                    skinsDictionary [itemName].isBought = true;
                    if (skinsDictionary.ContainsKey(currentSkinName)) {
                        shopItemsDictionary [skinsDictionary[currentSkinName].name].SetChanged (false);
                    }
                    SetNewSkin (itemName);
                    itemPanel.SetChanged (true);
                    if (LANRIDORFlurry.Instance != null)
                    {
                        LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", itemName);
                    }
                    GBNHZshow.Instance.Show("buyitem");
                }
            }
        }
    }

    void SetNewSkin(string newSkinName)
    {
        if (SaveManager.Instance != null)
        {
            // The old key drops back to owned before the new key is marked equipped, and both
            // changes are then saved together.
            SaveManager.Instance.SetIntValueByName(currentSkinName, 1);
            SaveManager.Instance.SetIntValueByName(newSkinName, 2);
            SaveManager.Instance.SaveData();
        }
        currentSkinName = newSkinName;
        if (ChangeItemNameAction != null)
        {
            ChangeItemNameAction(currentSkinName);
        }
    }
}

[Serializable]
public class SkinCloudData {
    public string name;
    public int price;
    public bool isBought;
}
