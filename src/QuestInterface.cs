using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss task text in the game and the kill counts on the quest screen.
/// </summary>
public class QuestInterface : MonoBehaviour
{
    public Text taskBossText;
    public Text killsText;

    public void SetTaskBossText(bool isVisible, string bossName)
    {
        if (taskBossText)
        {
            taskBossText.text = bossName;
            taskBossText.gameObject.SetActive(isVisible);
        }
    }

    public void SetKills(Dictionary<string, int> monsterKills)
    {
        if (killsText)
        {
            killsText.text = string.Empty;
            foreach (KeyValuePair<string, int> kills in monsterKills)
            {
                killsText.text += kills.Key + ": " + kills.Value + "\n";
            }
        }
    }
}
