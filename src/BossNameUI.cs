using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Names the boss from the boss names sheet by boss kills, the last name once they run out.
/// </summary>
public class BossNameUI : MonoBehaviour
{
    public Text BossNameText;

    void Awake()
    {
        var names = BotsStatsLoader.Instance.bossesNames;
        if (BossNameText && names.Count > 0)
        {
            int kills = QuestController.Instance ? QuestController.Instance.BossKills : 0;
            BossNameText.text = names[kills < names.Count ? kills : names.Count - 1];
        }
    }
}
