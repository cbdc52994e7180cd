/*
 * Buys weapons, upgrades, skins, boosters and potions through the shop screens and checks the
 * money charged, saved states, labels, and the hero's stats and hits afterwards. PriceOf reads the
 * label shown for an item name and MobHealth finds the most damaged living mob.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    static string PriceOf(string item)
    {
        ShopItemPanel weapon = All<ShopItemPanel>().FirstOrDefault(p => p.ItemNameText.text == item);
        // Weapon panels are searched first and skin panels only when no weapon has that name;
        // First throws when neither does.
        return weapon != null ? weapon.PriceText.text : All<SkinItemPanel>().First(p => p.ItemNameText.text == item).PriceText.text;
    }

    static float MobHealth()
    {
        // Min picks the lowest health, which is the mob the single hit reached.
        return Active("Mob(Clone)").Select(m => m.GetComponent<Invector.v_AIController>().currentHealth).Min();
    }

    [Fact]
    public void BoughtWeaponIsHeldAndHitsWithTheSheetsDamageAndStamina()
    {
        Run("click Play");
        Assert.Equal(3, Active("WeaponCard(Clone)").Length);
        Assert.Equal("150", PriceOf("Axe"));
        Run("cheat money 200", "click Axe");
        Assert.Equal(50, MoneyController.Instance.Money);
        Assert.Equal("IN HAND", PriceOf("Axe"));
        Assert.Equal("EQUIP", PriceOf("Sword"));
        Assert.Equal(2, Saved.WEAPONS[1].state);
        Assert.Single(Active("Axe"));
        Assert.Empty(Active("Sword"));
        Run("click Start", "wait 1.5", "hit Hero Mob(Clone)");
        // One axe hit takes 16 from a mob at 60 and costs 15 stamina out of 200.
        Assert.Equal(60 - 16, MobHealth(), 3);
        Assert.Equal(200 - 15, Hero.currentStamina, 0);
        Run("click Pause", "click MainMenu", "click Play", "click Sword");
        Assert.Equal("IN HAND", PriceOf("Sword"));
        Assert.Single(Active("Sword"));
    }

    [Fact]
    public void UpgradesTakeThePriceRaiseTheLevelAndTheHeroFollows()
    {
        Run("cheat money 300", "click Play", "click UpgradesTab", "click UpgradeHEALTH");
        // The first HEALTH level costs 50, from 300 to 250, and the next is priced at 100.
        Assert.Equal(250, MoneyController.Instance.Money);
        Assert.Equal(1, Saved.HEALTH);
        Assert.Equal("100", Find<UpgradableAbility>("HEALTHUpgrade").priceText.text);
        // Level 1 fills a tenth of the bar; level 10 fills it all in the next test.
        Assert.Equal(0.1f, Find<UpgradableAbility>("HEALTHUpgrade").bar.fillImage.fillAmount, 3);
        Assert.Equal(120, Hero.maxHealth);
        Run("click UpgradeENDURANCE", "click UpgradeDAMAGE");
        Assert.Equal(220, Hero.maxStamina);
        // One level each gives 220 maximum stamina and recovery of 11.
        Assert.Equal(11, Hero.staminaRecoveryinUnits);
        Run("click Start", "wait 1.5", "hit Hero Mob(Clone)");
        // The damage level adds 2 to the hit of 10, so the mob drops from 60 to 48.
        Assert.Equal(60 - 10 - 2, MobHealth(), 3);
    }

    [Fact]
    public void AtTheLastLevelTheBarIsFullAndNoPriceIsOffered()
    {
        Saved.HEALTH = 10;
        // Saved before Restart because a restart loads from the saved data.
        SaveManager.Instance.SaveData();
        Restart();
        Run("click Play", "click UpgradesTab");
        Assert.Empty(Active("UpgradeHEALTH"));
        Assert.False(Find<UpgradableAbility>("HEALTHUpgrade").priceText.gameObject.activeSelf);
        Assert.Equal(1f, Find<UpgradableAbility>("HEALTHUpgrade").bar.fillImage.fillAmount);
        // Health is 120 at level 1 and 300 at level 10.
        Assert.Equal(300, Hero.maxHealth);
    }

    [Fact]
    public void BoughtSkinIsSelectedSavedAndWornByTheHero()
    {
        Run("click Play", "click SkinsTab");
        Assert.Equal(3, Active("SkinCard(Clone)").Length);
        Assert.All(Active("Preview"), p => Assert.NotNull(p.GetComponent<UnityEngine.UI.RawImage>().texture));
        Run("click Viking");
        Assert.Single(Active("NoMoneyPanel"));
        Assert.Equal("200", PriceOf("Viking"));
        Run("click CloseNoMoney", "cheat money 200", "click Viking");
        Assert.Equal(0, MoneyController.Instance.Money);
        Assert.Equal("SELECTED", PriceOf("Viking"));
        Assert.Equal("BOUGHT", PriceOf("Warrior"));
        Assert.Equal(2, Saved.VIKING);
        // Buying selects the new skin with 2 and drops the old one to bought with 1.
        Assert.Equal(1, Saved.WARRIOR);
        Assert.Single(Active("VikingModel"));
        Assert.Empty(Active("WarriorModel"));
        // The hero's animator now belongs to the Viking model.
        Assert.Equal(Find<Animator>("VikingModel"), Hero.animator);
        Run("click Warrior");
        Assert.Single(Active("WarriorModel"));
        Assert.Equal(1, Saved.VIKING);
    }

    [Fact]
    public void AnOlderSaveGrowsItsWeaponSlotsAndBuysASkinWithNoneSelected()
    {
        // Cutting the saved weapon list to two entries and clearing the selected skin gives the
        // restart an older save to read.
        Saved.WEAPONS = Saved.WEAPONS.Take(2).ToArray();
        Saved.WARRIOR = 0;
        SaveManager.Instance.SaveData();
        Restart();
        Run("cheat money 600", "click Play", "click Hammer");
        Assert.Equal("IN HAND", PriceOf("Hammer"));
        // The missing third slot is created when the hammer is bought.
        Assert.Equal(2, Saved.WEAPONS[2].state);
        Run("click SkinsTab", "click Viking");
        Assert.Equal("SELECTED", PriceOf("Viking"));
        Assert.Equal(2, Saved.VIKING);
    }

    [Fact]
    public void BoostersNeedTheInternetTheRewardDoesNotAndTheirTimeRunsDownInTheGame()
    {
        Run("click Play", "click Start", "click ShopFromGame", "click BoostersTab", "net off");
        Assert.Contains("warning: no internet", Run("click GetStrength"));
        // Offline the booster is refused and its time stays 0, while the reward booster still sets
        // 90 seconds.
        Assert.Equal(0, Saved.TOTEMS[0].time);
        Run("click RewardSpeed");
        Assert.Equal(90, Saved.TOTEMS[1].time);
        Assert.Contains("ad: missiontrigger1", Run("net on", "click GetStrength"));
        // Back online, the booster plays an ad and starts at 60 seconds, a full slider.
        Assert.Equal(60, Saved.TOTEMS[0].time);
        Assert.Equal(1f, Find<UnityEngine.UI.Slider>("StrengthTime").value);
        Assert.Empty(Active("GetStrength"));
        Run("click BackToGame", "wait 2");
        Assert.Equal("58", TextOf("StrengthSeconds"));
        // Two seconds of play leave 58 of 60 seconds, about 0.967 of the fill.
        Assert.Equal(58f / 60, Find<UnityEngine.UI.Image>("StrengthFill").fillAmount, 2);
    }

    [Fact]
    public void PotionsCostMoreAfterBossKillsAndHealAFifthOfMaxHealth()
    {
        Run("cheat money 100", "click Play", "click BuyPotion");
        Assert.Equal("1", TextOf("PotionCount"));
        // One potion costs 10, from 100 to 90.
        Assert.Equal(90, MoneyController.Instance.Money);
        Assert.Equal(1, Saved.HEALTH_POTIONS);
        Run("click Start", "wait 1", "hit Boss(Clone) Hero", "hit Boss(Clone) Hero", "hit Boss(Clone) Hero");
        Assert.Equal(50, Hero.currentHealth);
        Run("click UsePotion");
        // The potion heals 20, from 50 to 70.
        Assert.Equal(70, Hero.currentHealth);
        Assert.Equal("0", TextOf("Potions"));
        Assert.True(Find<ParticleSystem>("HealEffect").isPlaying);
        Assert.Equal(Hero.transform, Find<ParticleSystem>("HealEffect").transform.parent);
        QuestController.Instance.AddBossKill(null);
        Run("click ShopFromGame");
        // One boss kill raises the potion price from 10 to 11 gold.
        Assert.Equal("11 GOLD", TextOf("PotionPrice"));
    }
}
