using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ToolTests
{
    static int Code(int row, int col) => PlayTests.Code(row, col);

    static int SecondsLeft(TestGame game)
    {
        var clock = System.Text.RegularExpressions.Regex.Match(game.Screen(), @"Time-Label: (\d+) : (\d+)");
        return int.Parse(clock.Groups[1].Value) * 60 + int.Parse(clock.Groups[2].Value);
    }

    [Fact]
    public void PauseStopsTheBoardAndItsButtonsResumeRestartOrLeave()
    {
        var game = PlayTests.Play(stage: 2);
        int before = SecondsLeft(game);
        game.Do("tap PauseButton", "wait 1.2");
        Assert.True(GameEngine.GetInstance().IsGamePause());
        System.Threading.Thread.Sleep(3000);   // the clock reads the wall time
        game.Do("tap PauseContinueButton", "wait 1.2");
        Assert.False(GameEngine.GetInstance().IsGamePause());
        Assert.InRange(before - SecondsLeft(game), 0, 1);

        game.Do("key escape", "wait 1.2", "tap PausePanelClick", "wait 1.2");
        Assert.False(GameEngine.GetInstance().IsGamePause());

        game.Do("tap PauseButton", "wait 1.2", "tap PauseNewGameButton", "wait 4");
        Assert.Equal(1500, UserManager.GetInstance().Corns);
        Assert.True(GameEngine.GetInstance().GameTimePlaying());

        UserManager.GetInstance().Corns = 100;
        Assert.Contains("Not enough gold coins!!! get more???", game.Do("tap PauseButton", "wait 1.2", "tap PauseNewGameButton", "show"));
        game.Do("tap NOButton", "tap PauseBackButton1", "wait 0.1");
        Assert.Contains("view 1", game.Screen());
        Assert.Equal("bgmClipmainmenu", ((AudioSource)UnityEngine.Object.FindObjectOfType(typeof(AudioSource))).clip.name);
    }

    [Fact]
    public void SystemWindowRestartsTheDealOrEndsTheGame()
    {
        var game = PlayTests.Play();
        game.Do("tap SystemButton");
        Assert.True(GameEngine.GetInstance().IsGamePause());
        game.Do("tap PauseRestartButton", "wait 3");
        Assert.True(GameEngine.GetInstance().GameTimePlaying());
        Assert.False(GameEngine.GetInstance().IsGamePause());
        Assert.All(Enumerable.Range(0, 64), i => Assert.InRange(Board.Jewel(i / 8, i % 8), 1, 7));
        game.Do("tap SystemButton", "tap PauseBackButton", "wait 0.1");
        Assert.False(GameEngine.GetInstance().GameTimePlaying());
    }

    [Fact]
    public void HammerAimsThenStrikesAJewelAndCharges()
    {
        var game = PlayTests.Play();
        Assert.DoesNotContain("ChuiScript: chuiIcon", game.Screen());
        game.Do("tap ChuiButton", "touch 4 4");
        Assert.True(GameEngine.GetInstance().ChuiMode);
        Assert.Contains("ChuiScript: chuiIcon", game.Screen());
        Assert.Equal(2000, UserManager.GetInstance().Corns);
        game.Do("touch 4 4", "wait 2");
        Assert.False(GameEngine.GetInstance().ChuiMode);
        Assert.Equal(1700, UserManager.GetInstance().Corns);
        Assert.Equal(2, Code(4, 4));
        game.Do("tap ChuiButton", "tap ChuiButton");
        Assert.False(GameEngine.GetInstance().ChuiMode);
        UserManager.GetInstance().Corns = 100;
        Assert.Contains("Not enough gold coins!!! get more???", game.Do("tap ChuiButton", "show"));
        Assert.Contains("GoldPurchaseWindow(Clone)/Purchase2000Corns", game.Do("tap OKButton", "wait 0.1", "show"));
    }

    [Fact]
    public void HammerTakesALockFromAChainAndCracksWalls()
    {
        var game = PlayTests.Play(stage: 3);
        Assert.Equal(5, Code(0, 2));
        game.Do("tap ChuiButton", "touch 0 2", "touch 0 2", "wait 1");
        Assert.Equal(4, Code(0, 2));
        Assert.Equal(1700, UserManager.GetInstance().Corns);

        game = PlayTests.Play(stage: 4);
        Assert.Equal(9, Code(0, 1));
        game.Do("tap ChuiButton", "touch 0 1", "touch 0 1", "wait 1");
        Assert.Equal(8, Code(0, 1));
        Assert.Equal(1700, UserManager.GetInstance().Corns);
    }

    [Fact]
    public void HintShowsTheArrowBesideAJewelWithAMove()
    {
        var game = PlayTests.Play();
        game.Do("tap HintButton");
        Assert.Equal(1950, UserManager.GetInstance().Corns);
        GameObject hint = GameHint.GetInstance().gameObject;
        Assert.True(hint.GetComponent<UISprite>().alpha > 0.9f);
        Vector3 p = hint.transform.localPosition;
        // The arrow stands between the jewel and the one to swap it with.
        bool across = Math.Abs(p.x % 80) < 0.01f;
        int row = across ? (int)((p.y - 40) / 80) : (int)(p.y / 80) - 1;
        int col = across ? (int)(p.x / 80) - 1 : (int)((p.x - 40) / 80);
        Assert.NotEmpty(Board.LineCells((row, col, across ? "right" : "up")));
    }

    [Fact]
    public void ShuffleDealsAgain()
    {
        var game = PlayTests.Play();
        string before = string.Concat(Enumerable.Range(0, 64).Select(i => Board.Jewel(i / 8, i % 8)));
        game.Do("tap RefreshButton", "wait 3");
        string after = string.Concat(Enumerable.Range(0, 64).Select(i => Board.Jewel(i / 8, i % 8)));
        Assert.Equal(1700, UserManager.GetInstance().Corns);
        Assert.NotEqual(before, after);
        Assert.All(after, ch => Assert.InRange(ch, '1', '7'));
    }

    [Fact]
    public void ExtraTimeGivesBackUpToSixtyUsedSeconds()
    {
        var game = PlayTests.Play();
        FieldInfo start = typeof(GameEngine).GetField("_gameStartTime", BindingFlags.Instance | BindingFlags.NonPublic);
        start.SetValue(GameEngine.GetInstance(), DateTime.Now.AddSeconds(-100));
        Assert.Contains("Time-Label: 3 : 20", game.Do("wait 0.1", "show"));
        Assert.Contains("Time-Label: 4 : 20", game.Do("tap TimePlusButton", "wait 0.1", "show"));
        Assert.Equal(1880, UserManager.GetInstance().Corns);
    }
}
