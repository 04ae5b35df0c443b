using System.IO;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
    static string Stored(TestGame game) => File.ReadAllText(Path.Combine(game.DataDir, "web/data.example/users/1001"));

    [Fact]
    public void OnceLoggedInCoinsAndStageGoToTheDataServerAndAtTheNextStartAHigherStageAndTheFriendsComeBack()
    {
        var game = new TestGame();
        UserManager.GetInstance().AddCorns(1);
        Assert.False(File.Exists(Path.Combine(game.DataDir, "web/data.example/users/1001")));
        game.Do("tap FacebookConnectButton", "wait 0.1");
        UserManager.GetInstance().AddCorns(5);
        game.Do("wait 0.1");
        Assert.Contains("\"coins\":4006", Stored(game));
        UserManager.GetInstance().Stage = 3;
        game.Do("wait 0.1");
        Assert.Contains("\"stage\":3", Stored(game));

        File.WriteAllText(Path.Combine(game.DataDir, "web/data.example/users/1001"), "{\"id\":\"1001\",\"stage\":40,\"coins\":1}");
        game = game.Restart();
        string map = game.Do("wait 0.1", "tap ContinuePlayButton", "show");
        Assert.Equal(40, UserManager.GetInstance().Stage);
        Assert.Contains("FriendIcons1/FriendIcon(Clone)/PlayerName-Label: Ada Example", map);

        File.WriteAllText(Path.Combine(game.DataDir, "web/data.example/users/1001"), "{\"id\":\"1001\",\"stage\":2,\"coins\":1}");
        game = game.Restart();
        game.Do("wait 0.1");
        Assert.Equal(40, UserManager.GetInstance().Stage);
    }
}
