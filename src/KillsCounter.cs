using UnityEngine;

/// <summary>
/// Counts the bosses killed in this session.
/// </summary>
public class KillsCounter : MonoBehaviour
{
    public int BossKills { get; private set; }

    public void AddBossKill(GameObject boss)
    {
        BossKills++;
    }
}
