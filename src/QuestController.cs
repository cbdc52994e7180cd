using System.Collections.Generic;

/// <summary>
/// The kills counter with quests: counts the kills of each monster name and shows them on the quest
/// screen.
/// </summary>
public class QuestController : KillsCounter
{
    public static QuestController Instance { get; private set; }

    public QuestInterface QuestInterface;

    Dictionary<string, int> monsterKills = new Dictionary<string, int>();

    void Awake()
    {
        Instance = this;
    }

    public void KillMonster(string monsterName)
    {
        int kills;
        monsterKills.TryGetValue(monsterName, out kills);
        monsterKills[monsterName] = kills + 1;
        if (QuestInterface)
        {
            QuestInterface.SetKills(monsterKills);
        }
    }
}
