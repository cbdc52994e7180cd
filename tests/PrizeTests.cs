/*
 * Drives mob kills and chest touches and checks the prizes they drop and what touching them adds.
 * Prize chances are edited on the first mob prefab before the round starts.
 */
using System.Linq;
using Invector;
using UnityEngine;
using Xunit;

public class PrizeTests : Play
{
    static BotPrize Prize(PrizeType type)
    {
        // Returns the first prize entry of the given type; First throws if the prefab lists none.
        return Find<BotsController>("BotsController").mobsPrefabs[0].GetComponent<BotPrizeChance>().prizesList.First(p => p.type == type);
    }

    static void KillNearestMob()
    {
        // Six hits from the hero are expected to kill one mob.
        Run(Enumerable.Repeat("hit Hero Mob(Clone)", 6).ToArray());
    }

    [Fact]
    public void KilledMobDropsItsPrizesAndTouchingThemAddsThem()
    {
        Prize(PrizeType.GOLD).chance = 1;
        Prize(PrizeType.HEALTH_POTION).chance = 1;
        Run("click Play", "click Start", "wait 1.5");
        KillNearestMob();
        Assert.Equal("Wolf: 1", Find<UnityEngine.UI.Text>("Kills").text.Trim());
        GameObject gold = Active("GoldPrize(Clone)").Single();
        string output = Run("touch GoldPrize(Clone)");
        // The gold amount must fall between 5 and 15, and the event text shows that same amount.
        Assert.InRange(MoneyController.Instance.Money, 5, 15);
        Assert.Equal("+" + MoneyController.Instance.Money + " golds", TextOf("EventText"));
        Assert.Contains("sound: money", output);
        Assert.True(Find<ParticleSystem>("GoldEffect").isPlaying);
        Assert.False(gold);
        Run("touch PotionPrize(Clone)");
        Assert.Equal("+1 HEALTH POTION", TextOf("EventText"));
        Assert.Equal("1", TextOf("Potions"));
        Run("wait 2.1");
        // The event text hides itself after about two seconds.
        Assert.Empty(Active("EventText"));
    }

    [Fact]
    public void LuckRaisesOnlyTheGoldChance()
    {
        Prize(PrizeType.GOLD).chance = 0.5f;
        Prize(PrizeType.HEALTH_POTION).chance = 0;
        Saved.LUCK = 10;
        Run("click Play", "click Start", "wait 1.5");
        for (int i = 0; i < 3; i++)
        {
            KillNearestMob();
        }
        // With luck 10 a gold chance of 0.5 still gives gold on all three kills, while a potion
        // chance of 0 gives none.
        Assert.Equal(3, Active("GoldPrize(Clone)").Length);
        Assert.Empty(Active("PotionPrize(Clone)"));
    }

    [Fact]
    public void TouchedChestOpensAndTakingItsPrizeEmptiesIt()
    {
        Run("click Play", "click Start");
        Chest chest = Find<Chest>("GoldChest");
        Assert.Contains("sound: chest", Run("touch GoldChest"));
        Assert.Equal(ChestState.OPENS, chest.state);
        Run("wait 2");
        Assert.Equal(ChestState.FULL, chest.state);
        // Once FULL, the prize sits above the chest at a height over 0.5.
        Assert.True(Active("GoldPrize(Clone)").Single().transform.position.y > 0.5f);
        Run("touch GoldPrize(Clone)");
        Assert.Equal(ChestState.EMPTY, chest.state);
        Assert.Equal(1, MoneyController.Instance.Money);
        // Taking the prize hides the chest's map mark.
        Assert.False(chest.MapMark.activeSelf);
        Run("touch PotionChest", "wait 2", "touch PotionBottle(Clone)");
        Assert.Equal(ChestState.EMPTY, Find<Chest>("PotionChest").state);
        Assert.Equal(1, Saved.HEALTH_POTIONS);
        Assert.Empty(Active("PotionBottle(Clone)"));
    }
}
