using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void AnInstantiatedFriendIconPointsAtItsOwnChildrenAndIsNullOnceDestroyed()
    {
        var game = new TestGame();
        GameObject prefab = FacebookLeaderboardPannel.GetInstance().facebookFriendIconPrefab;
        var clone = (GameObject)Object.Instantiate(prefab);
        var script = clone.GetComponent<FriendIconItemScript>();
        Assert.Same(clone.transform.Find("PlayerName-Label").GetComponent<UILabel>(), script._playerName);
        Assert.Same(clone.transform.Find("DefaultIcon").GetComponent<UISprite>(), script._defaultIcon);
        Assert.NotSame(prefab.GetComponent<FriendIconItemScript>()._playerName, script._playerName);
        Object.Destroy(clone);
        Assert.True(clone != null);
        game.Do("wait 0.02");
        Assert.True(clone == null);
        Assert.False(script);
    }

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
