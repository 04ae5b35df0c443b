using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunShowsMainViewAndSavesDefaults()
    {
        var game = new TestGame();
        string screen = game.Screen();
        Assert.Contains("view 1", screen);
        Assert.Contains("label UI Root/MainView/CornsLabel: 2000", screen);
        Assert.Contains("label UI Root/MainView/HighScoreValueLabel: 0", screen);
        Assert.Contains("\"UserRecord\"", File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json")));
        Assert.Contains("view 3", game.Do("tap AboutButton", "show"));
    }
}
