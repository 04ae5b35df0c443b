using Xunit;

public class OfferWallTests
{
    [Fact]
    public void TheWallShowsAndABalanceBecomesCoins()
    {
        var game = new TestGame();
        Assert.Contains("Tapjoy content shown: OfferWallPlacement", game.Log("tap MyTapjoyOfferwallButton"));
        MyTapjoyEventScript.GetInstance().offerwallPlacement = null;
        Assert.Contains("Offer wall is still loading. Try later.", game.Do("tap MyTapjoyOfferwallButton", "show"));
        MyTapjoyEventScript.GetInstance().HandleGetCurrencyBalanceResponse("coins", 50);
        Assert.Equal(2050, UserManager.GetInstance().Corns);
        Assert.Contains("Got 50 coins reward from offer wall. Have Fun.", game.Screen());
    }
}
