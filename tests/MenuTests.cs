/*
 * Walks the menu screens by clicking named buttons and checks which panel is active, that pause
 * stops time, and the analytics and ad lines printed for each tap.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void ScreensShowOnlyTheirPanelAndPauseStopsTime()
    {
        Run("click Play");
        Assert.Single(Active("ShopScreen"));
        Assert.Empty(Active("FirstScreen"));
        string output = Run("click Start", "click Pause");
        Assert.Contains("ad: pause", output);
        Assert.Equal(0f, Time.timeScale);
        Assert.Single(Active("PauseScreen"));
        Run("click Quests");
        Assert.Single(Active("QuestScreen"));
        Run("click CloseQuests");
        // Quests opened from pause close back to pause; the next test shows them closing to the
        // first screen when opened from there.
        Assert.Single(Active("PauseScreen"));
        Assert.Contains("event: Tap Resume PW", Run("click Resume"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Single(Active("GameScreen"));
        Assert.Contains("event: Tap Main Menu PW", Run("click Pause", "click MainMenu"));
        Assert.Single(Active("FirstScreen"));
        // Leaving to the main menu removes the spawned mobs.
        Assert.Empty(Active("Mob(Clone)"));
    }

    [Fact]
    public void QuestsCloseToTheFirstScreenWhenOpenedFromIt()
    {
        Run("click Quests", "click CloseQuests");
        Assert.Single(Active("FirstScreen"));
        Assert.Empty(Active("QuestScreen"));
    }

    [Fact]
    public void TapEventsTellWhereTheTapCameFrom()
    {
        string menu = Run("click MoreGames", "click RateGame", "click Share");
        // The suffix depends on where the tap happened: MM on the first screen, PW on the pause
        // screen.
        Assert.Contains("event: Tap More Games MM", menu);
        Assert.Contains("event: Tap Rate Game MM", menu);
        Assert.Contains("event: Tap Share MM", menu);
        string pause = Run("click Play", "click Start", "click Pause", "click MoreGames", "click RateGame");
        Assert.Contains("event: Tap More Games PW", pause);
        Assert.Contains("event: Tap Rate Game PW", pause);
    }

    [Fact]
    public void LicenseOpensClosesAndClosesWithTheShop()
    {
        Run("click License");
        Assert.Single(Active("LicensePanel"));
        Assert.StartsWith("Sounds, fonts", TextOf("LicenseText"));
        Run("click CloseLicense");
        Assert.Empty(Active("LicensePanel"));
        Assert.Single(Active("License"));
        // Opening the shop while the licence panel is up, then closing the shop, leaves the panel
        // closed.
        Run("click License", "click Play", "click CloseShop");
        Assert.Empty(Active("LicensePanel"));
    }

    [Fact]
    public void UnknownNamesAndCommandsPrintAnErrorAndPlayGoesOn()
    {
        // Failed commands print an error line instead of throwing, and the last line shows the
        // game still answers.
        Assert.Contains("error: no button Resume to tap", Run("click Resume"));
        Assert.Contains("error: unknown command dance", Run("dance"));
        Assert.Contains("Play", Run("show"));
    }

    [Fact]
    public void AdsActivatorSwitchesItsAdsOn()
    {
        // The banner must already be active right after start.
        Assert.Single(Active("AdBanner"));
    }
}
