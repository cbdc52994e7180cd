/*
 * A fresh start must land in scene 1 with the menu shown and balance.json written to the data
 * folder.
 */
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests : Play
{
    [Fact]
    public void StartWritesTheBalanceAndOpensTheMenu()
    {
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(File.Exists(Path.Combine(DataPath, "balance.json")));
        Assert.Contains("Play", Run("show"));
    }
}
