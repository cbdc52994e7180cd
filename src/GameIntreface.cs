using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: health and stamina bars, potion count, event text, attack and focus buttons, the
/// lose panel and the timers of the bought boosters, which run down while the round is played.
/// </summary>
public class GameIntreface : MonoBehaviour
{
    public static GameIntreface Instance { get; private set; }

    public GameObject gamePanel;
    public Image healthBar;
    public Image staminaBar;
    public Text healthPotionText;
    public Text eventText;
    public Button attackButton;
    public Button FocusButton;
    public WinLosePanel LosePanel;
    public TotemItem[] TotemItems;

    Coroutine eventCoroutine;

    void Awake()
    {
        Instance = this;
        if (eventText)
        {
            eventText.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (SaveManager.Instance)
        {
            SetHealthPotion(SaveManager.Instance.saveCell.HEALTH_POTIONS);
        }
    }

    void Update()
    {
        if (!MenuManager.Instance || MenuManager.Instance.state != MenuState.Game || !SaveManager.Instance)
        {
            return;
        }

        TotemData[] totems = SaveManager.Instance.saveCell.TOTEMS;
        for (int i = 0; i < TotemItems.Length; i++)
        {
            for (int j = 0; j < totems.Length; j++)
            {
                if (totems[j].totem == TotemItems[i].TotemName && totems[j].time > 0)
                {
                    totems[j].time = Mathf.Clamp(totems[j].time - Time.deltaTime, 0, totems[j].maxTime);
                    TotemItems[i].SetTotemTime(totems[j].time, totems[j].maxTime);
                }
            }
        }
    }

    /// <summary>
    /// Shows the text for the given seconds; a newer text replaces it and restarts the time.
    /// </summary>
    public void SetEventText(string text, float seconds)
    {
        if (!eventText)
        {
            return;
        }

        eventText.text = text;
        eventText.gameObject.SetActive(true);
        if (eventCoroutine != null)
        {
            StopCoroutine(eventCoroutine);
        }
        eventCoroutine = StartCoroutine(HideEventText(seconds));
    }

    IEnumerator HideEventText(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        eventText.gameObject.SetActive(false);
    }

    public void SetHealthPotion(int count)
    {
        if (healthPotionText)
        {
            healthPotionText.text = count.ToString();
        }
    }

    public void SetGamePanel(bool isActive)
    {
        if (gamePanel)
        {
            gamePanel.SetActive(isActive);
        }
    }

    /// <summary>
    /// Both values are fractions of their maximum.
    /// </summary>
    public void SetHealthAndStamina(float health, float stamina)
    {
        if (healthBar)
        {
            healthBar.fillAmount = health;
        }
        if (staminaBar)
        {
            staminaBar.fillAmount = stamina;
        }
    }

    public void SetAttackButtonActive(bool isActive)
    {
        if (attackButton)
        {
            attackButton.interactable = isActive;
        }
    }
}
