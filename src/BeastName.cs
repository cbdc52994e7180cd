/*
 * Reports this creature's death to the quest system by its trimmed name, hooking whichever death
 * event the attached AI component offers and unhooking after the first call.
 */
using Invector;
using UnityEngine;
using UnityEngine.Events;

public class BeastName:MonoBehaviour
{
    private v_AIController aiMonster;
    private EnemyBot beast;
    public string Name = string.Empty;

    private void Awake()
    {
        Name = Name.Trim();
        aiMonster = GetComponent<v_AIController>();
        // v_AIController takes precedence; EnemyBot is only looked up when it is absent.
        if (aiMonster)
        {
            aiMonster.onDead.AddListener(SendDeath);
        }
        else
        {
            beast = GetComponent<EnemyBot>();
            if (beast)
            {
                beast.onDead += SendDeath;
            }
        }
    }

    private void SendDeath(GameObject obj)
    {
        if (aiMonster)
        {
            aiMonster.onDead.RemoveListener(SendDeath);
        }
        else if (beast)
        {
            beast.onDead -= SendDeath;
        }

        // A blank name, or no quest controller instance, skips the report.
        if (QuestController.Instance && Name.Length > 0)
        {
            QuestController.Instance.KillMonster(Name);
        }
    }
}
