/*
 * Fills in a lose panel by activating the potion and money texts and writing each amount with a
 * leading minus, so 3 shows as "-3".
 */
using UnityEngine;
using UnityEngine.UI;

public class WinLosePanel : MonoBehaviour
{
    public Text HealthPotionText;
    public Text MoneyText;

    public void SetLosePanel(int healthPotion = 0, int money = 0)
    {
        // Any text left unassigned is skipped.
        if (HealthPotionText)
        {
            HealthPotionText.gameObject.SetActive(true);
            HealthPotionText.text = "-" + healthPotion;
        }

        if (MoneyText)
        {
            MoneyText.gameObject.SetActive(true);
            MoneyText.text = "-" + money;
        }
    }
}
