/*
 * Checks that progress written to data.json comes back after a restart, that the clear cheat
 * resets it and rewrites balance.json, and how SaveManager reads and writes fields by name and
 * sets the weapon in hand.
 */
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests : Play
{
    [Fact]
    public void ProgressIsBackAfterARestartAndTheCheatClearZeroesIt()
    {
        Run("cheat money 200", "click Play", "click Axe", "click CloseShop");
        Assert.True(File.Exists(Path.Combine(DataPath, "data.json")));
        Restart();
        // 200 minus the axe's 150 leaves 50.
        Assert.Equal(50, MoneyController.Instance.Money);
        Assert.Equal(1, Saved.CURRENT_WEAPON);
        Assert.Equal(2, Saved.WEAPONS[1].state);
        Assert.Single(Active("Axe"));
        File.Delete(Path.Combine(DataPath, "balance.json"));
        Run("cheat clear");
        Assert.True(File.Exists(Path.Combine(DataPath, "balance.json")));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, MoneyController.Instance.Money);
        Assert.Equal(0, Saved.CURRENT_WEAPON);
        // After clearing, only the first weapon stays at state 2 and the others drop to 0.
        Assert.Equal(new[] { 2, 0, 0 }, System.Array.ConvertAll(Saved.WEAPONS, w => w.state));
        Restart();
        Assert.Equal(0, MoneyController.Instance.Money);
    }

    [Fact]
    public void FieldsAreReadAndWrittenByNameOnlyWhenTheyExist()
    {
        Assert.Equal(2, SaveManager.Instance.GetValueByName("WARRIOR"));
        // Unknown names read as 0.
        Assert.Equal(0, SaveManager.Instance.GetValueByName("DRAGON"));
        Assert.False(SaveManager.Instance.SetIntValueByName("DRAGON", 2));
        Assert.True(SaveManager.Instance.SetIntValueByName("VIKING", 1));
        Assert.Equal(1, Saved.VIKING);
    }

    [Fact]
    public void SettingTheCurrentWeaponDemotesOnlyTheOneInHand()
    {
        Saved.WEAPONS[0].state = 2;
        Saved.WEAPONS[1].state = 1;
        Saved.WEAPONS[2].state = 0;
        SaveManager.Instance.SetCurrentWeapon(2);
        // The weapon in hand drops from 2 to 1, the chosen one rises to 2, and weapon 1 stays at
        // 1.
        Assert.Equal(new[] { 1, 1, 2 }, System.Array.ConvertAll(Saved.WEAPONS, w => w.state));
        SaveManager.Instance.SetCurrentWeapon(5);
        // An index past the array still demotes the weapon in hand but promotes none, leaving all
        // three at 1.
        Assert.Equal(new[] { 1, 1, 1 }, System.Array.ConvertAll(Saved.WEAPONS, w => w.state));
    }
}
