/*
 * Keeps a set number of melee mobs alive around the player and periodically spawns one boss, in
 * two coroutines started by the menu's start or continue actions and torn down by its stop action.
 * CheckBots prunes dead mobs, pulls distant mobs back onto waypoints in a ring around the player
 * and fills the gaps. CheckBosses waits between bosses with a rising spawn chance. Both read
 * per-level stats from BotsStatsLoader by the quest's boss-kill count, which a boss's death
 * raises, so the kill count picks the row later spawns use. Distances are kept squared throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Invector;
using Invector.CharacterController;
using UnityEngine.UI;
using UnityEngine.Events;

public class BotsController : MonoBehaviour
{
    /// <summary>
    /// Seconds between CheckBosses passes and the amount each pass takes off bossTimer; yiBosses
    /// reads it once at field initialization, so later changes alter only the decrement.
    /// </summary>
    public static float timerForBoss = 2;


    /// <summary>
    /// Контроллер геймплейного интерфейса
    /// </summary>
    public GameIntreface gameInterface;
    /// <summary>
    /// Контроллер квестов
    /// </summary>
    public QuestController questController;


    /// <summary>
    /// Массив с характеристиками мобов
    /// </summary>
    private BotsStatsLoader statsLoader;


    /// <summary>
    /// Максимальное количество живых мобов
    /// </summary>
    [Range(1, 20)]
    public int maxBotsNumber = 5;
    /// <summary>
    /// Минимальное растояние появления мобов от игрока
    /// </summary>
    [Range(15, 75)]
    public float minBotDistance = 20;
    /// <summary>
    /// Максимальное растояние появления мобов от игрока
    /// </summary>
    private float maxBotDistance = 50;


    /// <summary>
    /// Префабы мобов
    /// </summary>
    [Header("Mobs:")]
    public vCharacter[] mobsPrefabs;
    /// <summary>
    /// Used only when mobsPrefabs is empty; the first kind always takes precedence when spawning.
    /// </summary>
    public EnemyBot[] mobsPrefabs2;
    /// <summary>
    /// Префабы боссов
    /// </summary>
    public GameObject[] bossesPrefabs;


    /// <summary>
    /// Точки появления мобов
    /// </summary>
    List<vWaypoint> waypoints;
    /// <summary>
    /// Относительные координаты смещения точки появления
    /// </summary>
    Vector3[] shiftVectors = new Vector3[]
    {
        Vector3.up,
        Vector3.right * 2f + Vector3.up,
        Vector3.right * -2f + Vector3.up,
        Vector3.forward * 2f + Vector3.up,
        Vector3.forward * -2f + Vector3.up
    };


    /// <summary>
    /// Список мобов первого типа
    /// </summary>
    List<v_AIController> mobsList = new List<v_AIController>();
    /// <summary>
    /// Список мобов второго типа
    /// </summary>
    List<EnemyBot> mobsList2 = new List<EnemyBot>();


    /// <summary>
    /// Контроллер зоны для поиска точек появления мобов
    /// </summary>
    [Header("Waypoint area:")]
    public vWaypointArea waypointArea;


    [Header("Player transform:")]
    /// <summary>
    /// Трансформ игрока
    /// </summary>
    public Transform playerTransform;
    /// <summary>
    /// Контроллер игрока
    /// </summary>
    vThirdPersonController playerController;


    /// <summary>
    /// Контроллер босса для первого типа мобов
    /// </summary>
    v_AIController bossController;
    /// <summary>
    /// Контроллер босса для второго типа мобов
    /// </summary>
    EnemyBot bossController2;


    BossNameUI bossNameUI;


    [Header("Bosses points:")]
    /// <summary>
    /// Точки появления боссов
    /// </summary>
    public Transform bossPointsTransform;
    List<Transform> bossesPoints;


    /// <summary>
    /// Корутина осблуживания мобов первого типа
    /// </summary>
    Coroutine botsCoroutine;
    /// <summary>
    /// Корутина обслуживания боссов
    /// </summary>
    Coroutine bossCoroutine;


    /// <summary>
    /// Shared waits reused by every pass instead of allocating one per loop: 1 s for mobs and
    /// timerForBoss (2 s by default) for bosses.
    /// </summary>
    YieldInstruction yi = new WaitForSeconds(1);
    YieldInstruction yiPause = new WaitForSeconds(0.5f);
    YieldInstruction yiBosses = new WaitForSeconds(timerForBoss);


    int layerEnemy;


    void Awake()
    {
        // Spawn spots are rejected when an Enemy-layer collider lies under them, which keeps new
        // mobs from stacking.
        layerEnemy = LayerMask.NameToLayer("Enemy");
        statsLoader = BotsStatsLoader.Instance;
        // Squared from here on: a radius of 20 becomes 400 and maxBotDistance becomes 1600, a ring
        // reaching out to twice the radius (40).
        minBotDistance *= minBotDistance;
        maxBotDistance = minBotDistance * 4;


        if (bossPointsTransform != null)
        {
            // GetComponentsInChildren lists the parent's own transform first, and RemoveAt(0)
            // drops it so only the child points remain.
            bossesPoints = bossPointsTransform.GetComponentsInChildren<Transform>().vToList();
            bossesPoints.RemoveAt(0);
        }
    }

    /// <summary>
    /// Инициализация корутин
    /// </summary>
    void Start()
    {
        if (MenuManager.Instance)
        {
            // Spawning is driven by the menu's start, continue and stop actions.
            MenuManager.Instance.startGameAction += StartWorking;
            MenuManager.Instance.continueGameAction += StartWorking;
            MenuManager.Instance.stopGameAction += StopWorking;
        }
    }

    /// <summary>
    /// Старт проверки мобов
    /// </summary>
    public void StartWorking()
    {
        // StartWorking needs a current player; without one, no coroutine starts and a later call
        // is needed.
        playerController = vGameController.instance.currentController;

        if (playerController != null)
        {
            if (BotsStatsLoader.Instance)
            {
                // spawnStats starts with defaults of 20 and 7, so unless a loaded row sets them to
                // zero, these replace the inspector values.
                if (BotsStatsLoader.Instance.spawnStats.min_distance > 0)
                {
                    minBotDistance = BotsStatsLoader.Instance.spawnStats.min_distance;
                    minBotDistance *= minBotDistance;
                    maxBotDistance = minBotDistance * 4;
                }
                if (BotsStatsLoader.Instance.spawnStats.max_numbers > 0)
                {
                    maxBotsNumber = BotsStatsLoader.Instance.spawnStats.max_numbers;
                }
            }

            playerTransform = playerController.transform;
            if (waypointArea != null)
            {
                waypoints = waypointArea.waypoints;
                if (mobsPrefabs.Length > 0 || mobsPrefabs2.Length > 0)
                {
                    // Stopping the previous coroutine keeps a repeated start or continue from
                    // running two loops over the same lists.
                    if (botsCoroutine != null) StopCoroutine(botsCoroutine);
                    botsCoroutine = StartCoroutine(CheckBots());
                }
            }
            // Bosses need prefabs and at least one child point; this runs whether or not a
            // waypoint area is set.
            if (bossesPrefabs.Length > 0 && bossesPoints != null && bossesPoints.Count > 0)
            {
                if (bossCoroutine != null) StopCoroutine(bossCoroutine);
                bossCoroutine = StartCoroutine(CheckBosses());
            }
        }
    }


    /// <summary>
    /// Метод остановки проверки
    /// </summary>
    public void StopWorking()
    {
        if (botsCoroutine != null)
        {
            StopCoroutine(botsCoroutine);
            botsCoroutine = null;
        }
        if (bossCoroutine != null)
        {
            StopCoroutine(bossCoroutine);
            bossCoroutine = null;
        }

        // Removes every spawned mob and boss so that a new start begins from an empty field;
        // entries already destroyed are skipped by the null checks.
        int count = mobsList.Count;
        int i;
        if (count > 0)
        {
            for (i = 0; i < count; i++)
            {
                if (mobsList[i] != null) Destroy(mobsList[i].gameObject);
            }
            mobsList.Clear();
        }

        int count2 = mobsList2.Count;
        if (count2 > 0)
        {
            for (int i2 = 0; i2 < count2; i2++)
            {
                if (mobsList2[i2] != null) Destroy(mobsList2[i2].gameObject);
            }
            mobsList2.Clear();
        }

        if (bossController != null)
        {
            Destroy(bossController.gameObject);
            bossController = null;
        }
        if (bossController2 != null)
        {
            Destroy(bossController2.gameObject);
            bossController2 = null;
        }


    }


    /// <summary>
    /// Метод проверки мобов
    /// </summary>
    IEnumerator CheckBots()
    {
        // Runs once per second while the player has health. The check comes after each wait, so
        // the loop always makes at least one pass.
        List<Transform> nearestPoints = new List<Transform>();
        Vector3 lastPos = Vector3.zero;
        int count = 0;
        int aliveMobs = 0;
        int count2 = 0;
        int aliveMobs2 = 0;
        // Cached once, so waypoints added to the area after the loop starts are not considered.
        int waypointsCount = waypoints.Count;

        do
        {
            count = aliveMobs = mobsList.Count;
            int i;
            for (i = 0; i < count; i++)
            {
                // Removing an item shifts later items down, so i steps back and the bound shrinks
                // to revisit the same slot; aliveMobs ends as the survivor count.
                if (mobsList[i] == null || mobsList[i].isDead)
                {
                    mobsList.RemoveAt(i);
                    count--;
                    i--;
                    aliveMobs--;
                }
            }
            count2 = aliveMobs2 = mobsList2.Count;
            for (int i2 = 0; i2 < count2; i2++)
            {
                if (mobsList2[i2] == null || mobsList2[i2].isDead)
                {
                    mobsList2.RemoveAt(i2);
                    count2--;
                    i2--;
                    aliveMobs2--;
                }
            }


            nearestPoints.Clear();
            for (i = 0; i < waypointsCount; i++)
            {
                // The ring test uses horizontal distance only, so a point far above or below the
                // player still qualifies: with min 400 and max 1600, a point 30 units away (900)
                // is kept.
                var vec = (playerTransform.position - waypoints[i].position);
                float distXZ = vec.x * vec.x + vec.z * vec.z;
                if (distXZ >= minBotDistance && distXZ < maxBotDistance)
                {
                    nearestPoints.Add(waypoints[i].transform);
                }
            }

            for (i = 0; i < aliveMobs; i++)
            {
                Vector3 vec1 = mobsList[i].transform.position;
                var vec = (playerTransform.position - vec1);
                // This check uses full 3D squared distance. A mob beyond the outer ring is moved
                // to a random ring point rather than destroyed, and it stays put when the ring is
                // empty.
                if (vec.sqrMagnitude > maxBotDistance && nearestPoints.Count > 0)
                {
                    mobsList[i].transform.position = nearestPoints.RandomItem().position;
                }
            }

            for (i = 0; i < aliveMobs2; i++)
            {
                Vector3 vec1 = mobsList2[i].transform.position;
                var vec = (playerTransform.position - vec1);
                if (vec.sqrMagnitude > maxBotDistance && nearestPoints.Count > 0)
                {
                    mobsList2[i].transform.position = nearestPoints.RandomItem().position;
                }
            }


            if (aliveMobs + aliveMobs2 < maxBotsNumber)
            {
                // One spawn attempt per missing mob: with 5 allowed and 3 alive, this pass makes
                // two attempts.
                for (i = aliveMobs + aliveMobs2; i < maxBotsNumber; i++)
                {
                    // With no waypoint inside the ring, boss points act as fallback spawn spots;
                    // with neither, nothing spawns this pass.
                    if (nearestPoints.Count == 0 && (bossesPoints == null || bossesPoints.Count == 0)) break;
                    Transform pointTransform = nearestPoints.Count != 0 ? nearestPoints.RandomItem() : bossesPoints.RandomItem();

                    bool canInstantiate = false;
                    // An offset is accepted when the downward sphere cast hits nothing or hits no
                    // Enemy-layer collider, and the first accepted offset wins. If all five are
                    // blocked the attempt is skipped and lastPos is left unused.
                    for (int m = 0; m < shiftVectors.Length; m++)
                    {
                        lastPos = pointTransform.position + shiftVectors[m];
                        RaycastHit[] hitInfo = Physics.SphereCastAll(lastPos, 0.75f, Vector3.down);
                        if (hitInfo.Length > 0)
                        {
                            canInstantiate = true;
                            for (int j = 0; j < hitInfo.Length; j++)
                            {
                                if (hitInfo[j].collider.gameObject.layer == layerEnemy)
                                {
                                    canInstantiate = false;
                                    break;
                                }
                            }
                            if (canInstantiate) break;
                        }
                        else
                        {
                            canInstantiate = true;
                            break;
                        }
                    }

                    // A new mob joins mobsList or mobsList2, so it counts toward maxBotsNumber
                    // from the next pass.
                    if (canInstantiate)
                    {
                        if (mobsPrefabs.Length > 0)
                        {   // первый класс мобов
                            // A random prefab with a random yaw; the controller is fetched from
                            // the spawned object.
                            v_AIController botController = Instantiate(mobsPrefabs[UnityEngine.Random.Range(0, mobsPrefabs.Length)],
                            lastPos, Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0)).GetComponent<v_AIController>();


                            if (waypointArea != null)
                            {
                                // Spawned mobs patrol the same area whose waypoints feed the spawn
                                // ring, visiting them in random order.
                                botController.pathArea = waypointArea;

                                botController.randomWaypoints = true;
                            }

                            if (statsLoader != null)
                            {
                                // Picks the stats keyed by the boss-kill count, clamped to the
                                // last index: with 3 rows and 5 kills the key is 2. Only one
                                // damage step with stamina 20 is passed, so the hit cycle in
                                // BotStatManager always stays at step 0.
                                MobCloudData mobStats = statsLoader.mobsStats[questController.BossKills < statsLoader.mobsStats.Count ? questController.BossKills : statsLoader.mobsStats.Count - 1];

                                BotStatManager botStatManager = botController.GetComponent<BotStatManager>();
                                if (botStatManager != null)
                                {
                                    botStatManager.SetStats(mobStats.health, new float[] { mobStats.damage }, new float[] { 20 });
                                }
                            }

                            mobsList.Add(botController);
                        }
                        else if (mobsPrefabs2.Length > 0)
                        {     // второй класс мобов

                            EnemyBot botController = Instantiate(mobsPrefabs2[UnityEngine.Random.Range(0, mobsPrefabs2.Length)],
                            lastPos, Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0)).GetComponent<EnemyBot>();


                            if (waypointArea != null)
                            {
                                botController.pathArea = waypointArea;

                                botController.randomWaypoints = true;
                            }

                            if (statsLoader != null)
                            {
                                // Same clamped lookup and single-step stats as for the first kind.
                                MobCloudData mobStats = statsLoader.mobsStats[questController.BossKills < statsLoader.mobsStats.Count ? questController.BossKills : statsLoader.mobsStats.Count - 1];
                                BotStatManager botStatManager = botController.GetComponent<BotStatManager>();
                                if (botStatManager != null)
                                {
                                    botStatManager.SetStats(mobStats.health, new float[] { mobStats.damage }, new float[] { 20 });
                                }
                            }

                            mobsList2.Add(botController);
                        }
                    }
                }
            }
            yield return yi;
        } while (playerController.currentHealth > 0);
    }


    /// <summary>
    /// Метод обновления работы с боссами
    /// </summary>
    IEnumerator CheckBosses()
    {
        // bossIsDeath starts true with the timer and the bar at 0, so the first pass spawns a boss
        // at once, since a roll in 0..100 is always at least 0.
        bool bossIsDeath = true;
        float bossTimer = 0;
        float bossAppearChance = 0;

        do
        {
            // A boss counts as gone only when neither controller reference holds a live boss.
            if (bossController == null || bossController.isDead)
            {
                if (bossController2 == null || bossController2.isDead)
                {
                    // Runs once per death: the boss is marked gone, the next attempt is set 10
                    // seconds out with a bar of 80, and the quest's boss line is cleared.
                    if (!bossIsDeath)
                    {
                        bossIsDeath = true;
                        bossTimer = 10;
                        bossAppearChance = 80;

                        if (questController)
                            questController.QuestInterface.SetTaskBossText(false, string.Empty);
                    }
                    else
                    {
                        // Counts down by the pass interval: starting from 10 at 2 s per pass, the
                        // roll comes on the fifth pass. A failed roll restarts the wait and lowers
                        // the bar by 20, so after a death the chances run 20, 40, 60 and 80
                        // percent, then certain once the bar reaches 0.
                        bossTimer -= timerForBoss;
                        if (bossTimer <= 0)
                        {
                            if (UnityEngine.Random.Range(0, 100f) >= bossAppearChance)
                            {
                                Transform pointTransform = null;
                                int index = UnityEngine.Random.Range(0, bossesPoints.Count);
                                pointTransform = bossesPoints[index];

                                var vec = (pointTransform.position - playerTransform.position);
                                // A point inside the inner radius is swapped for the first other
                                // point far enough away. If none qualifies, no boss spawns, and
                                // because the timer stays at or below 0, the next pass tries
                                // again.
                                if (vec.sqrMagnitude < minBotDistance)
                                {
                                    pointTransform = null;
                                    for (int i = 0; i < bossesPoints.Count; i++)
                                    {
                                        if (i != index && bossesPoints[i] != null)
                                        {
                                            var vec1 = (bossesPoints[i].position - playerTransform.position);
                                            if (vec1.sqrMagnitude >= minBotDistance)
                                            {
                                                pointTransform = bossesPoints[i];
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (pointTransform != null)
                                {
                                    // Only the first boss prefab is ever spawned.
                                    Transform bossTransform = Instantiate(bossesPrefabs[0], pointTransform.position,
                                    pointTransform.rotation).transform;
                                    if (bossTransform != null)
                                    {
                                        bossIsDeath = false;

                                        if (MinimapController.Instance)
                                        {
                                            MinimapController.Instance.SetBossTransform(bossTransform);
                                        }

                                        // The boss may carry either controller kind; the EnemyBot
                                        // lookup happens only when no v_AIController is found.
                                        bossController = bossTransform.GetComponent<v_AIController>();
                                        if (bossController == null)
                                        {
                                            bossController2 = bossTransform.GetComponent<EnemyBot>();
                                        }

                                        // The name text is searched for among inactive children
                                        // too and shown as the quest's boss task; without a
                                        // BossNameUI the line is cleared.
                                        bossNameUI = bossTransform.GetComponentInChildren<BossNameUI>(true);

                                        if (questController)
                                        {
                                            if (bossNameUI)
                                            {
                                                questController.QuestInterface.SetTaskBossText(true, bossNameUI.BossNameText.text);
                                            }
                                            else
                                            {
                                                questController.QuestInterface.SetTaskBossText(false, string.Empty);
                                            }
                                        }


                                        if (questController)
                                        {
                                            if (bossController)
                                            {
                                                // Each boss kill raises the quest's kill count,
                                                // which selects the stats row for later mobs and
                                                // bosses.
                                                bossController.onDead.AddListener(questController.AddBossKill);
                                            }
                                            else if (bossController2)
                                            {
                                                bossController2.onDead += questController.AddBossKill;
                                            }

                                            if (statsLoader != null)
                                            {
                                                // Same clamped lookup by kill count as for mobs.
                                                // Three damage steps with rising stamina costs let
                                                // BotStatManager cycle the boss through them on
                                                // consecutive hits.
                                                BossCloudData bossStats = statsLoader.bossesStats[questController.BossKills <
                                                statsLoader.bossesStats.Count ? questController.BossKills : statsLoader.bossesStats.Count - 1];
                                                BotStatManager botStatManager = bossTransform.GetComponent<BotStatManager>();
                                                if (botStatManager != null)
                                                {
                                                    botStatManager.SetStats(bossStats.health, new float[] { bossStats.damage1, bossStats.damage2,
                                                    bossStats.damage3}, new float[] { 20, 30, 40 });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //чтоба мы что-то вообще увидели
                                bossTimer = 10;
                                bossAppearChance -= 20;
                            }
                        }
                    }
                }
            }
            // As in CheckBots, the health check follows the wait, so the loop ends within one
            // interval after the player's health reaches zero.
            yield return yiBosses;
        } while (playerController.currentHealth > 0);
    }
}
