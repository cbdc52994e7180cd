/*
 * Checks which shop tabs and buttons show depending on whether the shop was opened from the menu
 * or during a game.
 */
using Xunit;

public class ShopTabTests : Play
{
    static string Sprite(string tab)
    {
        // Reads the sprite name of the first active object with that name, which tells whether the
        // tab is selected.
        return Active(tab)[0].GetComponent<UnityEngine.UI.Image>().sprite.name;
    }

    [Fact]
    public void FromTheMenuOnlyGameTabsHideAndTappingATabOpensItsShop()
    {
        Run("click Play");
        Assert.Empty(Active("BoostersTab"));
        Assert.Single(Active("SkinsTab"));
        Assert.Equal("tab_on", Sprite("WeaponsTab"));
        Assert.Single(Active("WeaponShopPanel"));
        Run("click SkinsTab");
        Assert.Single(Active("SkinShopPanel"));
        Assert.Empty(Active("WeaponShopPanel"));
        Assert.Equal("tab_on", Sprite("SkinsTab"));
        Assert.Equal("tab_off", Sprite("WeaponsTab"));
        Assert.Single(Active("Start"));
        Assert.Empty(Active("BackToGame"));
    }

    [Fact]
    public void FromTheGameOnlyMenuTabsHide()
    {
        Run("click Play", "click SkinsTab", "click Start", "click ShopFromGame");
        Assert.Empty(Active("SkinsTab"));
        Assert.Single(Active("BoostersTab"));
        // Opened from the game, the shop starts on the weapon panel even though skins were chosen
        // from the menu.
        Assert.Single(Active("WeaponShopPanel"));
        Assert.Single(Active("BackToGame"));
        Assert.Empty(Active("Start"));
    }
}
