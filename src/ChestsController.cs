using UnityEngine;

/// <summary>
/// Makes the prize of an opened chest from the prefab set for its type.
/// </summary>
public class ChestsController : MonoBehaviour
{
    public static ChestsController Instance { get; private set; }

    public GameObject goldPrize;
    public GameObject healthPotionPrize;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns null when no prefab is set for the chest's type.
    /// </summary>
    public Transform CreateChestPrize(Chest chest)
    {
        GameObject prefab = chest.type == ChestType.GOLD ? goldPrize : healthPotionPrize;
        if (prefab == null)
        {
            return null;
        }

        GameObject prize = Instantiate(prefab);
        Bonus bonus = prize.GetComponent<Bonus>();
        Gold gold = prize.GetComponent<Gold>();
        HealthPotion potion = prize.GetComponent<HealthPotion>();
        if (bonus)
        {
            bonus.chest = chest;
        }
        if (gold)
        {
            gold.chest = chest;
        }
        if (potion)
        {
            potion.chest = chest;
        }
        return prize.transform;
    }
}
