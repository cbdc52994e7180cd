/*
 * A potion pickup that only tells its source chest, if it has one, that the potion was taken.
 */
using UnityEngine;

public class HealthPotion : MonoBehaviour 
{
    [HideInInspector]
    public Chest chest;

    public void TakePotion()
    {
        if (chest != null)
        {
            chest.TakeFromChest();
        }
    }
}
