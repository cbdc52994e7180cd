/*
 * Each frame, after other updates, places the minimap camera over the hero and the boss mark over
 * the boss, both handed in through the singleton's setters. Without a hero the camera stays put;
 * without a boss, or once it is dead, the mark is hidden.
 */
using Invector.CharacterController;
using UnityEngine;

/// <summary>
/// Keeps the minimap camera MapHeight above the hero and the boss mark over the living boss.
/// </summary>
public class MinimapController : MonoBehaviour
{
    public static MinimapController Instance { get; private set; }

    public float MapHeight = 50f;
    public Transform mapCamera;
    public GameObject bossMark;

    Transform playerTransform;
    Transform bossTransform;

    void Awake()
    {
        Instance = this;
    }

    public void SetPlayerTransform(vThirdPersonController player)
    {
        playerTransform = player ? player.transform : null;
    }

    public void SetBossTransform(Transform boss)
    {
        bossTransform = boss;
    }

    void LateUpdate()
    {
        if (playerTransform && mapCamera)
        {
            mapCamera.position = playerTransform.position + Vector3.up * MapHeight;
        }

        if (bossMark)
        {
            bool bossAlive = bossTransform && !IsDead(bossTransform);
            bossMark.SetActive(bossAlive);
            if (bossAlive)
            {
                // The mark sits 5 units below the camera height: with MapHeight 50 it is 45 above
                // the boss, under the camera.
                bossMark.transform.position = bossTransform.position + Vector3.up * (MapHeight - 5);
            }
        }
    }

    /// <summary>
    /// Either kind of boss counts: a plain EnemyBot or an Invector character, whichever flags
    /// death.
    /// </summary>
    bool IsDead(Transform boss)
    {
        EnemyBot bot = boss.GetComponent<EnemyBot>();
        vCharacter character = boss.GetComponent<vCharacter>();
        return (bot && bot.isDead) || (character && character.isDead);
    }
}
