using System;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void AShortRecordIsReplacedByTheDefaultsAndWrittenBack()
    {
        var game = new TestGame();
        DataManager.saveRecord("UserRecord", new byte[] { 1, 2, 3 });
        game.Restart();
        Assert.Equal(2000, UserManager.GetInstance().Corns);
        Assert.Equal(1, UserManager.GetInstance().Stage);
        Assert.Equal(25, DataManager.loadRecord("UserRecord").Length);
        Assert.Empty(DataManager.loadRecord("NoSuchRecord"));
        UserManager.GetInstance().SetUserName("Chloé");   // six bytes in five characters
        Assert.Contains("HighScoreLabel: Chloé", game.Restart().Screen());
    }

    [Fact]
    public void CoinsStayBetweenZeroAndTheCapAndTheStageAtMost128()
    {
        var game = new TestGame();
        UserManager user = UserManager.GetInstance();
        user.AddCorns(999000);
        Assert.Equal(999999, user.Corns);
        user.UseCorns(1000000);
        Assert.Equal(0, user.Corns);
        user.Corns = -5;
        Assert.Equal(0, user.Corns);
        user.Stage = 128;
        user.Stage = 129;
        Assert.Equal(128, user.Stage);
        user.Stage = -1;
        Assert.Equal(128, user.Stage);
    }

    [Fact]
    public void TheThreeSettingsSurviveARestart()
    {
        var game = new TestGame();
        SettingManager.GetInstance().SetMagicEffectEnable(false);
        SettingManager.GetInstance().SetSEEnable(false);
        game.Restart();
        Assert.False(SettingManager.GetInstance().IsMagicEffectEnable());
        Assert.True(SettingManager.GetInstance().IsBGMEnable());
        Assert.False(SettingManager.GetInstance().IsSEEnable());
    }
}
