using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdTests
{
    [Fact]
    public void FreeCoinsOfferAVideoFirstThenRewardAHundred()
    {
        var game = new TestGame();
        Assert.Contains("Watch a video to get 100 coins?", game.Do("tap VideoADSButtonClickScript", "show"));
        Assert.Equal(2000, UserManager.GetInstance().Corns);
        Assert.Contains("Message-Label: 100 coins rewarded!", game.Do("tap NOButton", "tap VideoADSButtonClickScript", "show"));
        Assert.Equal(2100, UserManager.GetInstance().Corns);
    }

    [Fact]
    public void VideoBonusResumesTheGameWithUpToSixtyMoreSeconds()
    {
        var game = PlayTests.Play();
        var start = typeof(GameEngine).GetField("_gameStartTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        start.SetValue(GameEngine.GetInstance(), DateTime.Now.AddSeconds(-100));
        game.Do("tap PauseButton", "wait 1.2");
        System.Threading.Thread.Sleep(2000);   // paused on the wall clock that the game reads
        game.Do("tap VideoAdsStageBonusButton", "wait 0.1");
        Assert.False(GameEngine.GetInstance().IsGamePause());
        Assert.Contains("Time-Label: 4 : 20", game.Screen());
        Assert.Contains("Time-Label: 4 : 20", game.Do("tap PauseContinueButton", "wait 1.2", "show"));
        Assert.True(GameEngine.GetInstance().VideoAdsBonusFlag);
    }

    [Fact]
    public void InterstitialsFollowTheRotationAfterLossRestartAndReturnUntilDisabled()
    {
        var game = PlayTests.Play();
        GameEngine.GetInstance().timeLimit = 0;
        Assert.Contains("Unity Ads shown", game.Log("wait 2.5"));
        UserManager.GetInstance().Stage = 2;
        game.Do("tap ContinuePlayButton", "tap ContinueGoButton", "wait 3");
        Assert.Contains("AdColony interstitial shown", game.Log("tap PauseButton", "wait 1.2", "tap PauseNewGameButton"));
        Assert.Contains("AdMob interstitial shown", game.Log("wait 4", "tap PauseButton", "wait 1.2", "tap PauseBackButton1"));
        AdBannerManager.GetInstance().DisableAd();
        game.Do("tap ContinuePlayButton", "tap ContinueGoButton", "wait 3");
        Assert.DoesNotContain("shown", game.Log("tap PauseButton", "wait 1.2", "tap PauseBackButton1"));
        game = game.Restart();
        AdBannerManager.GetInstance().EnableAd();
        game.Do("tap ContinuePlayButton", "tap ContinueGoButton", "wait 3");
        Assert.Contains("AdMob interstitial shown", game.Log("tap PauseButton", "wait 1.2", "tap PauseBackButton1"));
    }

    [Fact]
    public void AServerConfigOfTwoPinsInterstitialsToAdMobFromTheNextStart()
    {
        var game = new TestGame();
        File.WriteAllText(Path.Combine(game.WebDir, "ads-config.example/AdsConfig/InterstitialConfig.php"), "2\n");
        game.Restart().Do("wait 0.1");
        game = game.Restart();
        Assert.Contains("AdMob interstitial shown", game.Log("tap ContinuePlayButton", "tap ContinueGoButton", "wait 3", "tap NOButton", "tap PauseButton", "wait 1.2", "tap PauseBackButton1"));
        Assert.Contains("AdMob interstitial shown", game.Log("tap ContinuePlayButton", "tap ContinueGoButton", "wait 3", "tap PauseButton", "wait 1.2", "tap PauseBackButton1"));
    }
}
