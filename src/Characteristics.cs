/// <summary>
/// An upgradable characteristic: its base value, the value and price of each level and the level
/// reached.
/// </summary>
public class Characteristics
{
    public string name;
    public int baseValue;
    public int[] values;
    public int[] prices;
    public int level;
}
