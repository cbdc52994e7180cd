/// <summary>
/// Shop tabs, one per Shop in ShopControllerNew.
/// </summary>
public enum ShopType
{
    CHARACTERISTICS,
    WEAPON,
    SKINS,
    TOTEMS
}
