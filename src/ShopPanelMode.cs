/// <summary>
/// Where a shop tab is shown: everywhere, only when the shop is opened from the game, or only from
/// the menu.
/// </summary>
public enum ShopPanelMode
{
    Everywhere,
    OnlyGame,
    OnlyMenu
}
