using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>What Google Play would report for a paid purchase: only tests may send it.</summary>
    static void Paid(string productId) =>
        GameObject.Find("MyGoogleIABEventListener").SendMessage("purchaseSucceededEvent", new GooglePurchase { productId = productId });

    [Fact]
    public void UnpaidPurchasesFailAndChangeNothing()
    {
        var game = new TestGame();
        UserManager.GetInstance().Stage = 5;
        UserManager.GetInstance().Corns = 100;
        game.Do("tap ContinuePlayButton", "tap OKButton");
        Assert.Contains("Message-Label: Purchase failed!", game.Do("tap Purchase2000Corns", "show"));
        Assert.Equal(100, UserManager.GetInstance().Corns);

        game = PlayTests.Play();
        UserManager.GetInstance().Corns = 10;
        game.Do("tap HintButton", "tap OKButton");
        Assert.Contains("Message-Label: Purchase failed!", game.Do("tap Purchase5Minutes", "show"));
        Assert.False(UserManager.GetInstance().Plus5Min);
        Assert.Equal(10, UserManager.GetInstance().Corns);
    }

    [Fact]
    public void PaidCoinsAreAddedAndPaidTimeLengthensTheNextStage()
    {
        var game = new TestGame();
        Paid("js_2000c");
        Assert.Equal(4000, UserManager.GetInstance().Corns);
        Assert.Contains("Message-Label: Purchase succeed. Have fun!!", game.Screen());
        Paid("js_2min");
        Assert.True(UserManager.GetInstance().Plus2Min);
        Assert.Contains("Time-Label: 7 : 00", game.Do("tap OKButton", "tap NOButton", "tap ContinuePlayButton", "tap ContinueGoButton", "wait 3", "show"));
    }
}
