/*
 * Drives the arena game through the Play base class's string commands (clicks, waits, moves, hits)
 * and then inspects the scene. The tests cover mob placement on distinct spots in a ring, the
 * health values from the stats sheets, the boss's spawn, naming, death and cooldown, the punch
 * combo's damage and stamina costs, and the HUD bars. Each scene test begins with the same Play,
 * Start and wait sequence.
 */
using System.Linq;
using Invector;
using UnityEngine;
using Xunit;

public class ArenaTests : Play
{
    /// <summary>
    /// Gives the ground-plane distance, ignoring height, clamped to 0..1000. For a at (3, 9, 4) and
    /// b at zero it gives 5.
    /// </summary>
    static float DistanceXZ(GameObject a, Vector3 b)
    {
        Vector3 v = a.transform.position - b;
        return Mathf.Clamp((float)System.Math.Sqrt(v.x * v.x + v.z * v.z), 0, 1000);
    }

    [Fact]
    public void MobsStandInTheRingWithSheetStatsComeBackNearAndLeaveWithTheMainMenu()
    {
        Run("click Play", "click Start", "wait 1.5");
        GameObject[] mobs = Active("Mob(Clone)");
        Assert.Equal(5, mobs.Length);
        Assert.All(mobs, m => Assert.InRange(DistanceXZ(m, Vector3.zero), 20f, 40f));
        Assert.All(mobs, m => Assert.Equal(60, m.GetComponent<v_AIController>().maxHealth, 3));
        Run("goto 50 0", "wait 1.5");
        // 1600 is 40 squared, so after the goto command every remaining mob must be within 40
        // units of the hero, with height included.
        Assert.All(Active("Mob(Clone)"), m => Assert.True((m.transform.position - Hero.transform.position).sqrMagnitude <= 1600));
        Run("click Pause", "click MainMenu");
        Assert.Empty(Active("Mob(Clone)"));
        Assert.Empty(Active("Boss(Clone)"));
    }

    [Fact]
    public void NoMobIsPlacedOnASpotAnEnemyHolds()
    {
        BotsController bots = Find<BotsController>("BotsController");
        // Only waypoints 24 to 26 units from the origin with x at least 24 are kept, which leaves
        // few spots. The five mobs must still end up at five different positions.
        bots.waypointArea.waypoints.RemoveAll(w => w.position.magnitude < 24 || w.position.magnitude > 26 || w.position.x < 24);
        Run("click Play", "click Start", "wait 1.5");
        Vector3[] spots = Active("Mob(Clone)").Select(m => m.transform.position).ToArray();
        Assert.Equal(5, spots.Length);
        Assert.Equal(5, spots.Distinct().Count());
        Assert.Contains(new Vector3(25, 1, 0), spots);
        Assert.Contains(new Vector3(27, 1, 0), spots);
    }

    [Fact]
    public void BossAppearsFarEnoughNamedOnTheQuestAndMapAndItsDeathCountsAKill()
    {
        Run("click Play", "click Start", "wait 0.5");
        GameObject boss = Active("Boss(Clone)").Single();
        Assert.True(DistanceXZ(boss, Vector3.zero) >= 20);
        Assert.Equal(300, boss.GetComponent<EnemyBot>().maxHealth);
        Assert.Equal("Grim Troll", TextOf("BossTask"));
        Assert.Equal("Grim Troll", TextOf("BossName"));
        Assert.Equal(boss.transform.position.x, Active("BossMark").Single().transform.position.x);
        Run(Enumerable.Repeat("hit Hero Boss(Clone)", 30).ToArray());
        Assert.True(boss.GetComponent<EnemyBot>().isDead);
        Assert.Equal(1, QuestController.Instance.BossKills);
        Run("wait 2.1");
        Assert.Empty(Active("BossTask"));
        Assert.Empty(Active("BossMark"));
    }

    [Fact]
    public void BossNamesAreReadWithoutASpawnSettingsSheet()
    {
        BotsStatsLoader loader = BotsStatsLoader.Instance;
        // The mob and boss sheet names are emptied and the spawn sheet cannot be found. Init must
        // still refill the cleared boss name list.
        loader.mobSheetName = loader.bossesSheetName = "";
        loader.spawnStatsSheetName = "missing";
        loader.bossesNames.Clear();
        loader.Init();
        Assert.Contains("Grim Troll", loader.bossesNames);
    }

    [Fact]
    public void NextBossWaitsTheCooldownAndComesOnceTheChanceHasFallen()
    {
        Run("click Play", "click Start", "wait 0.5");
        Run(Enumerable.Repeat("hit Hero Boss(Clone)", 30).ToArray());
        // Nine seconds after the kill no living boss may exist. Within 45 more seconds exactly one
        // new boss must appear, with 450 health and its own quest name.
        Run("wait 9");
        Assert.DoesNotContain(Active("Boss(Clone)"), b => !b.GetComponent<EnemyBot>().isDead);
        Run("wait 45");
        GameObject next = Active("Boss(Clone)").Single(b => !b.GetComponent<EnemyBot>().isDead);
        Assert.Equal(450, next.GetComponent<EnemyBot>().maxHealth);
        Assert.Equal("Stone Giant", TextOf("BossTask"));
    }

    [Fact]
    public void PunchesStepThroughTheWeaponsDamageAndResetAfterASecond()
    {
        Run("click Play", "click Start", "wait 1.5");
        v_AIController mob = Active("Mob(Clone)").Select(m => m.GetComponent<v_AIController>()).OrderBy(m => m.transform.position.sqrMagnitude).First();
        // The large health pool keeps the mob nearest the origin alive through five punches. Zero
        // recovery makes the stamina drop show only the punch costs.
        mob.maxHealth = mob.currentHealth = 1000;
        Hero.staminaRecoveryinUnits = 0;
        float[] taken = new float[4];
        for (int i = 0; i < 4; i++)
        {
            float before = mob.currentHealth;
            Run("hit Hero Mob(Clone)");
            taken[i] = before - mob.currentHealth;
        }
        // The fourth hit deals 10 again, like the first, so the combo wraps after three punches.
        // Stamina ends at 200 - 60 = 140.
        Assert.Equal(new float[] { 10, 12, 18, 10 }, taken);
        Assert.Equal(200 - 10 - 15 - 25 - 10, Hero.currentStamina, 0);
        Run("wait 1.1", "hit Hero Mob(Clone)");
        // After 1.1 s without a hit the combo restarts, so the fifth punch deals 10. That leaves
        // 1000 - 50 (the first four hits) - 10 = 940.
        Assert.Equal(1000 - 50 - 10, mob.currentHealth, 3);
    }

    [Fact]
    public void AttackButtonIsOffWhileStaminaIsBelowTheCostAndLowHealthWarns()
    {
        Run("click Play", "click Start", "wait 1.5");
        Hero.staminaRecoveryinUnits = 0;
        Hero.currentStamina = 5;
        Run("wait 1.1");
        Assert.False(Find<UnityEngine.UI.Button>("Attack").interactable);
        Assert.Equal(5f / 200, Find<UnityEngine.UI.Image>("StaminaBar").fillAmount, 3);
        Hero.currentStamina = 200;
        Hero.currentHealth = 10;
        string output = Run("wait 5");
        Assert.True(Find<UnityEngine.UI.Button>("Attack").interactable);
        // A health of 10 shown as a fill of 0.1 means a maximum of 100.
        Assert.Equal(0.1f, Find<UnityEngine.UI.Image>("HealthBar").fillAmount, 3);
        Assert.Contains("sound: little_health", output);
    }
}
