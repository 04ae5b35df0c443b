using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FacebookTests
{
    static string ShareTimeKey = "LastShareTimeRecord";

    [Fact]
    public void ConnectLogsInRewardsOnceAndShowsFriendsOnTheMap()
    {
        var game = new TestGame();
        string screen = game.Do("tap FacebookConnectButton", "wait 0.1", "show");
        Assert.Contains("Facebook connection established! Reward 2000 Cash!", screen);
        Assert.Equal(4000, UserManager.GetInstance().Corns);
        Assert.Contains("label UI Root/MainView/FacebookConnectButton/Label: Connected", screen);
        string map = game.Do("tap NOButton", "tap ContinuePlayButton", "show");
        Assert.Contains("FriendIcons1/FriendIcon(Clone)/PlayerName-Label: Ada Example", map);
        Assert.Contains("FriendIcons1/FriendIcon(Clone)/Texture: 128x128", map);
        Assert.Contains("FriendIcons2/FriendIcon(Clone)/PlayerName-Label: Milo Example", game.Do("tap MapNextButton", "show"));
        Assert.True(UserProfileImageManager.GetInstance().IsHaveProfile("1002"));

        string me = Path.Combine(game.WebDir, "graph.facebook.com/me/index");
        File.Move(me, me + ".away");
        game = game.Restart();
        File.Move(me + ".away", me);
        Assert.Contains("FacebookConnectButton/Label: Connect", game.Do("wait 0.1", "show"));
        game.Do("tap FacebookConnectButton", "wait 0.1");
        Assert.Equal(4000, UserManager.GetInstance().Corns);
        Assert.Contains("Message-Label: Facebook connection established!", game.Screen());
    }

    [Fact]
    public void LoginWithNoUserFails()
    {
        var game = new TestGame();
        File.Delete(Path.Combine(game.WebDir, "graph.facebook.com/me/index"));
        Assert.Contains("Message-Label: Facebook login failed!", game.Do("tap FacebookConnectButton", "show"));
        Assert.Equal(2000, UserManager.GetInstance().Corns);
    }

    [Fact]
    public void SharingPaysOnceADayAndCountsDown()
    {
        var game = new TestGame();
        Assert.Contains("Login you facebook first, continue?", game.Do("tap ShareRewardButton", "show"));
        game.Do("tap OKButton", "wait 0.1", "tap NOButton");
        Assert.Equal(4000, UserManager.GetInstance().Corns);
        string shared = game.Do("tap ShareRewardButton", "wait 0.1", "show");
        Assert.Contains("Share success. Reward 1000 coins! Have fun!", shared);
        Assert.Equal(5000, UserManager.GetInstance().Corns);
        Assert.Matches(@"ShareRewardButton/Label: 2[34]:\d\d:\d\d", shared);
        game.Do("tap NOButton", "tap ShareRewardButton", "wait 0.1");
        Assert.Equal(5000, UserManager.GetInstance().Corns);
        PlayerPrefs.SetString(ShareTimeKey, DateTime.Now.AddHours(-25).ToString());
        game = game.Restart();
        Assert.Contains("ShareRewardButton/Label: Share", game.Screen());
    }

    [Fact]
    public void InvitesAskForLoginFirstThenSend()
    {
        var game = new TestGame();
        Assert.Contains("Login you facebook first, continue?", game.Do("tap InviteFreeCoinsButton", "show"));
        game.Do("tap NOButton", "tap FacebookButtonScript");
        Assert.Contains("FacebookWindow/InviteButton", game.Screen());
        string log = game.Log("tap FacebookLoginButton", "wait 0.1", "tap NOButton", "tap InviteButton", "tap InviteFreeCoinsButton");
        Assert.Equal(2, log.Split('\n').Count(l => l.StartsWith("Facebook app invite sent")));
        Assert.Single(log.Split('\n'), l => l.Contains("NotifyLoginButtonClicked  enter"));
        Assert.DoesNotContain("FacebookWindow/InviteButton", game.Do("tap CloseFacebookWindowButton", "show"));
    }

    [Fact]
    public void AHigherStageOnTheServerComesToThisDeviceAndALowerOneIsLeft()
    {
        var game = new TestGame();
        File.WriteAllText(Path.Combine(game.WebDir, "graph.facebook.com/me/scores"), "{\"data\":[{\"score\":20,\"user\":{\"id\":\"1001\",\"name\":\"Robin Example\"}}]}");
        Assert.Contains("Have synced your game progress to this device!", game.Do("tap FacebookConnectButton", "wait 0.1", "show"));
        Assert.Equal(20, UserManager.GetInstance().Stage);

        game = new TestGame();
        UserManager.GetInstance().Stage = 30;
        game.Do("tap FacebookConnectButton", "wait 0.1");
        Assert.Equal(30, UserManager.GetInstance().Stage);
    }

    [Fact]
    public void FriendsReplyFillsTheFriendListAndOneWithoutDataThrows()
    {
        var game = new TestGame();
        var panel = FacebookLeaderboardPannel.GetInstance();
        List<object> friends = panel.DeserializeJSONFriendsEx(File.ReadAllText(Path.Combine(game.WebDir, "graph.facebook.com/me/friends")));
        Assert.Equal(2, panel.GetFriendsCount());
        Assert.Equal("1003", panel.GetFriendsId(1));
        Assert.Equal(new[] { "Ada", "Milo" }, panel.GetFriendsNames());
        Assert.Equal("Milo", panel.GetFriendNameByFacebookId("1003"));
        Assert.Throws<KeyNotFoundException>(() => panel.DeserializeJSONFriendsEx("{\"paging\":{}}"));
    }
}
