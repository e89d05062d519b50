/*
 * Checks the first start from an empty save: after 0.5 s the splash shows with its kept objects
 * and no fade, and the save is seeded with 100 coins, four cards of bottle 15 and the first table
 * and background.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartSetsUpTheCollectionAndASecondStartKeepsTheSave()
    {
        Do("wait 0.5");
        Assert.Equal("SplashScene", Scene);
        foreach (string kept in new[] { "GSD", "AdsManager", "IAP", "Facebook" })
        {
            Assert.NotNull(Find(kept));
        }
        Assert.Null(Find("Fade"));
        Assert.Equal(100, Coins);
        Assert.Equal(4, ItemsController.GetCards(15));
        Assert.Equal(1, ItemsController.GetTable(0));
        Assert.Equal(1, ItemsController.GetBackground(0));
        Assert.Equal("agua", PlayerPrefsData.GetBottleData().Name);
        Assert.Equal("mesa_01", PlayerPrefsData.GetTable());
        Assert.Equal("fondo_01", PlayerPrefsData.GetBackground());

        // A restart keeps the changed coins and does not seed the cards again.
        PlayerPrefsData.SaveCoins(250);
        Player.Start();
        Do("wait 0.5");
        Assert.Equal("SplashScene", Scene);
        Assert.Equal(250, Coins);
        Assert.Equal(4, ItemsController.GetCards(15));
    }
}
