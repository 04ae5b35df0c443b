using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TheStageIntroStartsTheGameOnceWhenGoRestartsItsTween()
    {
        var game = new TestGame();
        game.Do("tap ContinuePlayButton", "tap ContinueGoButton", "wait 4");
        Assert.Equal(1, GameView.GetInstance().Stage);
        Assert.Equal(64, Engine.Objects.Count(g => g.GetComponent<GameCube>() != null));
        Assert.True(GameEngine.GetInstance().GameTimePlaying());
    }
}
