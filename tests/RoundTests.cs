/*
 * Plays rounds through death, the lose screen, both continue options and restart, then checks the
 * ad timer, music and volume settings, the move buttons and the camera button. Die makes the boss
 * hit the hero eight times, which the tests treat as enough to kill.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class RoundTests : Play
{
    static string Die()
    {
        return Run(Enumerable.Repeat("hit Boss(Clone) Hero", 8).ToArray());
    }

    [Fact]
    public void DeathShowsTheLosePanelRespawnsAndContinueSpawnsMobsAgain()
    {
        Run("cheat money 40", "click Play", "click Start", "wait 1.5");
        string output = Die();
        Assert.Contains("sound: death", output);
        Assert.Contains("event: Death", output);
        Assert.Contains("ad: lose", output);
        // The HUD goes at once; the lose screen comes a second later.
        Assert.Empty(Active("HUD"));
        Run("wait 1");
        Assert.Single(Active("LoseScreen"));
        Assert.Equal("-0", TextOf("LostPotions"));
        // 40 gold and no potions were held, so those are the amounts listed as lost.
        Assert.Equal("-40", TextOf("LostGold"));
        // The hero is already back at full health on the lose screen.
        Assert.Equal(Hero.maxHealth, Hero.currentHealth);
        Run(Enumerable.Repeat("hit Hero Mob(Clone)", 5).ToArray());
        Run("wait 1.5");
        // While the lose screen is up, only four mobs are alive 1.5 seconds later.
        Assert.Equal(4, Active("Mob(Clone)").Count(m => !m.GetComponent<Invector.v_AIController>().isDead));
        Run("click Continue");
        Assert.Single(Active("LoadingPanel"));
        Run("wait 1.5");
        // Continue shows the loading panel and brings the living mobs back to five.
        Assert.Equal(5, Active("Mob(Clone)").Count(m => !m.GetComponent<Invector.v_AIController>().isDead));
        Run("wait 4");
        Assert.Empty(Active("LoadingPanel"));
        Assert.Single(Active("HUD"));
        // Plain Continue keeps the 40 gold the lose screen listed as lost.
        Assert.Equal(40, MoneyController.Instance.Money);
    }

    [Fact]
    public void DeleteAllAndContinueZeroesPotionsAndGoldAndRestartStartsANewRound()
    {
        Run("cheat money 40", "click Play", "click BuyPotion", "click Start", "wait 1.5");
        Die();
        Run("wait 1", "click DeleteAllAndContinue");
        // This variant drops the money and the bought potion for good.
        Assert.Equal(0, MoneyController.Instance.Money);
        Assert.Equal(0, Saved.HEALTH_POTIONS);
        Assert.Equal("0", TextOf("Potions"));
        GameObject oldMob = Active("Mob(Clone)").First();
        Run("goto 5 5", "click Pause", "click Restart");
        Assert.False(oldMob);
        // Restart from pause destroys the old mobs and puts the hero back at the origin despite
        // the goto.
        Assert.Equal(Vector3.zero, Hero.transform.position);
        Run("wait 1.5");
        Assert.Equal(5, Active("Mob(Clone)").Length);
    }

    [Fact]
    public void AnAdShowsAfterTheTimerUnlessTheHeroWasJustHurt()
    {
        Run("click Play", "click Start");
        // The hit lands at 140 seconds, so there is no ad up to 10 seconds after it and one by
        // 11.5 seconds after it.
        Assert.DoesNotContain("ad: missiontrigger1", Run("wait 140", "hit Mob(Clone) Hero", "wait 9"));
        Assert.DoesNotContain("ad: missiontrigger1", Run("wait 1"));
        Assert.Contains("ad: missiontrigger1", Run("wait 1.5"));
    }

    [Fact]
    public void MusicFollowsTheStateAndVolumesAreKeptAcrossRestarts()
    {
        SoundManager sound = SoundManager.Instance;
        Assert.Equal("menu_music", sound.musicSource.clip.name);
        Assert.Contains("sound: battle_music", Run("click Play", "click Start"));
        Assert.Equal("battle_music", sound.musicSource.clip.name);
        Run("click Pause", "click MainMenu", "slide SoundSlider 0.3", "click MusicButton");
        // The slider sets the first sound source and the one-shot source to 0.3, and the music
        // button mutes only the music.
        Assert.Equal(0.3f, sound.soundSources[0].volume);
        Assert.Equal(0.3f, sound.playerOneShotSoundSource.volume);
        Assert.Equal(0f, sound.musicSource.volume);
        Assert.Equal("music_off", Find<UnityEngine.UI.Image>("MusicButton").sprite.name);
        Restart();
        // After a restart the sliders and button sprites come back from the saved settings.
        Assert.Equal(0.3f, Find<UnityEngine.UI.Slider>("SoundSlider").value);
        Assert.Equal(0f, Find<UnityEngine.UI.Slider>("MusicSlider").value);
        Assert.Equal("music_off", Find<UnityEngine.UI.Image>("MusicButton").sprite.name);
        Assert.Equal("sound_on", Find<UnityEngine.UI.Image>("SoundButton").sprite.name);
        Run("scene 2");
        // Opening scene 2 directly must still give a SettingsManager and print no error.
        Assert.DoesNotContain("error", Run(() => Assert.NotNull(SettingsManager.Instance)));
    }

    [Fact]
    public void MoveButtonsDriveTheForwardAxis()
    {
        Run("click Play", "click Start", "press Forward");
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Forward"));
        Run("press Backward");
        // Backward overrides Forward while both are held, and releasing Forward keeps -1 until
        // Backward is released too.
        Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Forward"));
        Run("release Forward");
        Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Forward"));
        Run("release Backward");
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Forward"));
        Run("press Forward", "release Forward");
        Assert.Equal(0f, Find<AdditionalControls>("MoveControls").axisValue);
    }

    [Fact]
    public void CameraButtonCyclesTheFollowTargetAndItsFlags()
    {
        SmoothFollow follow = Find<SmoothFollow>("Main Camera");
        Assert.Equal(Hero.transform, follow.target);
        Assert.True(follow.useWallClip && follow.useDamping);
        Run("click Play", "click Start", "click Camera");
        Assert.Equal("CameraPoint", follow.target.name);
        Assert.False(follow.useWallClip || follow.useDamping);
        Assert.Equal(new Vector3(0, 4.6f, -6), follow.transform.position);
        Run("click Camera", "goto 0 10", "wait 2");
        Assert.Equal(Hero.transform, follow.target);
        // With the hero moved to z 10 the camera must settle within 0.1 of (0, 3, 4), six units
        // behind on z, inside 2 seconds.
        Assert.InRange((follow.transform.position - new Vector3(0, 3, 4)).magnitude, 0f, 0.1f);
    }
}
