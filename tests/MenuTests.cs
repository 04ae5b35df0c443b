using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static AudioSource Music() => (AudioSource)Object.FindObjectOfType(typeof(AudioSource));

    [Fact]
    public void StartPlaysMenuMusicAndLaterRunReadsProfileBack()
    {
        var game = new TestGame();
        Assert.Equal("bgmClipmainmenu", Music().clip.name);
        Assert.True(Music().isPlaying);
        Assert.Equal(1f, Music().volume);
        UserManager.GetInstance().Corns = 1234;
        UserManager.GetInstance().Stage = 7;
        var again = game.Restart();
        Assert.Contains("label UI Root/MainView/CornsLabel: 1234", again.Screen());
        Assert.Equal(7, UserManager.GetInstance().Stage);
    }

    [Fact]
    public void NewGameAtStageOneOpensMap()
    {
        var game = new TestGame();
        Assert.Contains("view 6", game.Do("tap PlayGameButton", "show"));
    }

    [Fact]
    public void NewGamePastStageOneAsksFirst()
    {
        var game = new TestGame();
        UserManager.GetInstance().Stage = 9;
        string asked = game.Do("tap PlayGameButton", "show");
        Assert.Contains("Message-Label: Your record will lost", asked);
        string no = game.Do("tap NOButton", "wait 0.1", "show");
        Assert.Contains("view 1", no);
        Assert.DoesNotContain("Message-Label", no);
        Assert.Equal(9, UserManager.GetInstance().Stage);
        Assert.Contains("view 6", game.Do("tap PlayGameButton", "tap OKButton", "show"));
        Assert.Equal(1, UserManager.GetInstance().Stage);
    }

    [Fact]
    public void ContinueChargesAndPlaysTheSavedStage()
    {
        var game = new TestGame();
        UserManager.GetInstance().Stage = 5;
        Assert.Contains("view 6", game.Do("tap ContinuePlayButton", "show"));
        Assert.Equal(1500, UserManager.GetInstance().Corns);
        MapPanel map = MapPanel.GetInstance();
        Assert.Equal(map.stageObjs1[0].transform, map.playerSprite.transform.parent);
        Assert.Equal(map.stageObjs1[0].transform.Find("d5").localPosition.x, map.playerSprite.transform.localPosition.x);
        Assert.Contains("label UI Root/GameView/GameViewStageLabel: Stage 5", game.Do("tap ContinueGoButton", "wait 3", "show"));
        Assert.Equal(5, StageManager.GetInstance().CurrentStage);
    }

    [Fact]
    public void ContinueAtStageOneIsFreeAndShortOfCoinsOffersTheShop()
    {
        var game = new TestGame();
        Assert.Contains("view 6", game.Do("tap ContinuePlayButton", "show"));
        Assert.Equal(2000, UserManager.GetInstance().Corns);
        game.Do("tap ContinueBackButton");
        UserManager.GetInstance().Stage = 5;
        UserManager.GetInstance().Corns = 100;
        Assert.Contains("Not enough gold coins, get more now?", game.Do("tap ContinuePlayButton", "show"));
        Assert.Contains("view 5", game.Do("tap OKButton", "show"));
        Assert.Equal(100, UserManager.GetInstance().Corns);
    }

    [Fact]
    public void MapShowsReachedStagesFlagsAndSwitchesMaps()
    {
        var game = new TestGame();
        UserManager.GetInstance().Stage = 17;
        string map = game.Do("tap PlayGameButton", "tap NOButton", "tap ContinuePlayButton", "show");
        Assert.Contains("Map1/Chapter3/d1:", map);
        Assert.DoesNotContain("Map1/Chapter3/d2:", map);
        Assert.Contains("Map1/Chapter2/Sprite (mapFlag)", map);
        Assert.DoesNotContain("Map1/Chapter3/Sprite (mapFlag)", map);
        MapPanel panel = MapPanel.GetInstance();
        float onMap1 = panel.mapObj2.transform.localPosition.x;
        game.Do("tap MapNextButton");
        Assert.True(panel.mapObj2.transform.localPosition.x < onMap1);
        Assert.Contains("MapPrevButton", game.Do("show"));
        game.Do("tap MapPrevButton");
        Assert.Equal(onMap1, panel.mapObj2.transform.localPosition.x);
        Assert.Contains("view 1", game.Do("tap ContinueBackButton", "show"));
    }

    [Fact]
    public void EscapeClosesMessagesLeavesViewsAndQuitsFromMain()
    {
        var game = new TestGame();
        Assert.Contains("view 1", game.Do("tap AboutButton", "key escape", "show"));
        Assert.Contains("view 1", game.Do("tap TheChartButton", "key escape", "show"));
        UserManager.GetInstance().Stage = 3;
        Assert.DoesNotContain("Message-Label", game.Do("tap PlayGameButton", "key escape", "wait 0.1", "show"));
        Assert.Contains("Message-Label: Quit game?", game.Do("key escape", "show"));
        game.Do("tap OKButton");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void MusicAndSoundSwitchesAreKept()
    {
        var game = new TestGame();
        string screen = game.Do("tap MusicButton", "tap SoundButton", "show");
        Assert.Contains("sprite UI Root/MainView/MusicButton: iconMO", screen);
        Assert.Contains("sprite UI Root/MainView/SoundButton: iconVO", screen);
        Assert.Equal(0f, Music().volume);
        game.Restart();
        Assert.False(SettingManager.GetInstance().IsBGMEnable());
        Assert.False(SettingManager.GetInstance().IsSEEnable());
        Assert.Contains("MusicButton: iconMO", game.Screen());
        Assert.Equal(0f, Music().volume);
        game.Do("tap MusicButton");
        Assert.True(SettingManager.GetInstance().IsBGMEnable());
        Assert.True(Music().volume > 0);
    }

    [Fact]
    public void AboutScrollsCreditsAndChartOpens()
    {
        var game = new TestGame();
        game.Do("tap AboutButton");
        Transform panel = AutoScrollLabel.GetInstance().transform.parent;
        float y = panel.localPosition.y;
        game.Do("wait 1");
        Assert.NotEqual(y, panel.localPosition.y);
        Assert.Contains("view 1", game.Do("tap AboutBackButton", "show"));
        Assert.Contains("view 4", game.Do("tap TheChartButton", "show"));
    }
}
