/// <summary>
/// Prize kinds for mob drops and bonuses: gold or a health potion.
/// </summary>
public enum PrizeType
{
    GOLD,
    HEALTH_POTION
}
