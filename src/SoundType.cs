/// <summary>
/// The sound kinds that Sounds entries pair with clips.
/// </summary>
public enum SoundType
{
    MONEY,
    CHEST,
    DEATH,
    LITTLE_HEALTH,
    LITTLE_ENDURANCE
}
