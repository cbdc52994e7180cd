/*
 * A gold pickup whose value is credited once. It then empties its source chest and destroys itself
 * two seconds later.
 */
using UnityEngine;

public class Gold : MonoBehaviour 
{
    int goldValue = 1;
    bool isCollected = false;
    [HideInInspector]
    public Chest chest;

    public void SetGold(int gold)
    {
        // Negative amounts become 0.
        goldValue = gold >= 0 ? gold : 0;
    }

    public void AddGold()
    {
        if (!isCollected)
        {
            if (MoneyController.Instance)
            {
                MoneyController.Instance.AddMoney(goldValue);
            }
            // Stops repeat credits during the two seconds before the object is destroyed.
            isCollected = true;
            if (chest != null)
            {
                chest.TakeFromChest();
            }
            Destroy(gameObject, 2f);
        }
    }    
}
