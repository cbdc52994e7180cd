/*
 * Registers with the PlayerTriggerCollider on the same object at start. For each object reported
 * entering, it acts only on the first component found in the order bonus, gold, potion, chest.
 */
using UnityEngine;

/// <summary>
/// The hero's item checker: picks up the bonuses, gold and potions it touches and opens chests.
/// </summary>
public class PlayerItemChecker : MonoBehaviour, IItemChecker
{
    void Start()
    {
        GetComponent<PlayerTriggerCollider>().itemCheckers.Add(this);
    }

    public void CheckItem(GameObject item)
    {
        Bonus bonus = item.GetComponent<Bonus>();
        Gold gold = item.GetComponent<Gold>();
        HealthPotion potion = item.GetComponent<HealthPotion>();
        Chest chest = item.GetComponent<Chest>();
        if (bonus)
        {
            bonus.AddBonus();
        }
        else if (gold)
        {
            gold.AddGold();
        }
        else if (potion)
        {
            BonusCounter.Instance.AddBonus(PrizeType.HEALTH_POTION);
            potion.TakePotion();
            // Only the potion branch destroys the item here, after counting it as a bonus and
            // taking it.
            Destroy(item);
        }
        else if (chest)
        {
            chest.OpenChest();
        }
    }

    public void UncheckItem(GameObject item)
    {
    }
}
