using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HouseAdTests
{
    static HouseAdListItem[] Slots() =>
        Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<HouseAdListItem>()).Where(s => s != null).ToArray();

    [Fact]
    public void KeptPicturesPopTheWindowFromStageTwoEvenOffline()
    {
        var game = new TestGame();
        File.WriteAllBytes(Path.Combine(game.WebDir, "cdn.example/houseads/orcharddrop-icon.png"), new Texture2D(64, 64).EncodeToPNG());
        game = new TestGame(webDir: game.WebDir);   // a first run where one icon is small
        string screen = game.Do("wait 0.5", "show");
        Assert.DoesNotContain("HouseAdWindow", screen);
        Assert.DoesNotContain("CrossPromotionDownloadButtonScript", screen);
        Assert.Equal(3, HouseAdManager.GetInstance().GetHouseAdPicNumber());
        UserManager.GetInstance().Stage = 2;

        game = game.Restart(web: false);
        game.Do("wait 1");
        Assert.Equal(3, HouseAdManager.GetInstance().GetHouseAdPicNumber());
        HouseAdListItem[] slots = Slots();
        Assert.Equal(2, slots.Length);
        Assert.NotEqual(slots[0].AdIndex, slots[1].AdIndex);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(game.Screen(), @"texture .*HouseAdListItem\S*: \d+x\d+").Count);
        string package = HouseAdManager.GetInstance().GetHouseAdAndroidPackageId(slots[0].AdIndex);
        Assert.Contains("open URL market://details?id=" + package, game.Do("tap HouseAdListItem"));
        Assert.DoesNotContain("HouseAdWindow", game.Do("tap HouseAdWindowCloseButton", "wait 0.1", "show"));
        Assert.Contains("open URL market://details?id=", game.Do("tap CrossPromotionDownloadButtonScript"));
        Assert.Contains("open URL market://details?id=com.example.GemQuestSuperHero", game.Do("tap HouseAdListDefaultSpriteItem"));
    }

    [Fact]
    public void APictureOfANewVersionIsDownloadedAgain()
    {
        var game = new TestGame();
        game.Do("wait 0.5");
        string config = Path.Combine(game.WebDir, "cdn.example/houseads/HouseAd.json");
        File.WriteAllText(config, File.ReadAllText(config).Replace("\"PicVersion\": 1,\n  \"GooglePackage\": \"com.example.orcharddrop\"", "\"PicVersion\": 2,\n  \"GooglePackage\": \"com.example.orcharddrop\""));
        File.Copy(Path.Combine(game.WebDir, "graph.facebook.com/1001/picture"), Path.Combine(game.WebDir, "cdn.example/houseads/orcharddrop.png"), true);
        game.Restart().Do("wait 0.5");
        Assert.Equal(2, PlayerPrefs.GetInt("HouseAdPicVersionOrchard Drop"));
        Assert.Equal(128, HouseAdManager.GetInstance().GetPicFromRecord("Orchard Drop").width);
        Assert.Equal(400, HouseAdManager.GetInstance().GetPicFromRecord("Pebble Path").width);
    }
}
