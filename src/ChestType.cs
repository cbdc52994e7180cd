/// <summary>
/// The prize a chest holds; ChestsController keeps a prefab for each.
/// </summary>
public enum ChestType
{
    GOLD,
    HEALTH_POTION
}
