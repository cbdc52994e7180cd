/*
 * Checks the game scene's HUD, pause and shop menus, a restart that reloads scene 2 with a fresh
 * GameManager, and the way back to the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameSceneTests : Play
{
    [Fact]
    public void GameSceneMenusPauseShopAndReload()
    {
        Run("cheat money 30", "scene 2");
        Assert.Equal("30", TextOf("Money"));
        Run("click Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Single(Active("PauseMenu"));
        Run("click Resume", "click Shop");
        Assert.Equal(1f, Time.timeScale);
        Assert.Single(Active("ShopMenu"));
        Assert.Empty(Active("GameHUD"));
        Run("click CloseShop", "click Pause");
        // The instance is kept so the reload can be shown to replace it rather than reuse it.
        GameManager before = GameManager.Instance;
        Assert.Contains("event: Tap Restart PW", Run("click Restart"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotEqual(before, GameManager.Instance);
        // Restarting from the paused state must leave time running again.
        Assert.Equal(1f, Time.timeScale);
        Run("click Pause", "click Menu");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Single(Active("FirstScreen"));
    }
}
