/*
 * Drives the store scene against the test store, whose price and approval are set per test, and
 * checks that coin packs and boxes pay only on approval, that the check image colours follow a
 * purchase, and that an unknown product or the free video end correctly.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    private static Color Check
    {
        get { return Find("Check").GetComponent<Image>().color; }
    }

    [Fact]
    public void IapHandlerPaysOnlyWhenTheStoreApproves()
    {
        // The price is set before restarting so that the store labels show it, with a euro sign.
        TestStore.SetPrice(1.99m);
        Player.Start();
        Do("wait 0.5", "click Store", "wait 1");
        Assert.Equal("1.99€", Text("Iap300Price"));
        Assert.Equal("1.99€", Text("IapBlackPrice"));
        Do("click Iap300");
        Assert.Contains("FAILED buying ... 300_coins", output.ToString());
        Assert.Equal(100, Coins);

        TestStore.ApprovePurchases(true);
        Do("click Iap300", "click Iap700", "click Iap2400", "click Iap3300");
        // Approved packs add their own amounts: 100 + 6700 = 6800.
        Assert.Equal(100 + 300 + 700 + 2400 + 3300, Coins);
        Do("click IapBlue");
        Assert.Equal("caja_azul", SpriteOf("Box"));
        // A bought box opens the box screen, which adds between 10 and 12 cards.
        Assert.InRange(OpenBox().Length, 10, 12);
        Do("click IapBlack");
        Assert.Equal("caja_negra", SpriteOf("Box"));
    }

    [Fact]
    public void PurchaserColoursTheCheckAndPaysOnlyWhenApproved()
    {
        TestStore.SetPrice(0.5m);
        Player.Start();
        Do("wait 0.5", "click Store", "wait 1");
        Assert.Equal("0.5€", Text("Pay2400Price"));
        // Gray while idle, green once a purchase starts, red 0.02 s later when declined, white
        // again by 0.6 s; an approved one turns blue at once.
        Assert.Equal(Color.gray, Check);
        // Invoked directly, with no wait, so the green state can be read before time moves on.
        Find("Pay300").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Color.green, Check);
        Do("wait 0.02");
        Assert.Equal(Color.red, Check);
        Assert.Equal(100, Coins);
        Do("wait 0.6");
        Assert.Equal(Color.white, Check);

        TestStore.ApprovePurchases(true);
        Do("click Pay700");
        Assert.Equal(Color.blue, Check);
        Assert.Equal(800, Coins);
        Do("wait 0.6");
        Assert.Equal(Color.white, Check);
        Do("click PayGreen");
        Assert.Equal("caja_verde", SpriteOf("Box"));
    }

    [Fact]
    public void AnUnknownProductEndsTheWaitWithoutPaying()
    {
        Do("wait 0.5", "click Store", "wait 1");
        TestStore.ApprovePurchases(true);
        Find("IAP").GetComponent<Iap>().Purchase("box_gold");
        Do("wait 0.1");
        Assert.Contains("BuyProductID: fail, not found box_gold", output.ToString());
        Assert.Contains("In your derive you must hide the 'iap waiting' panel", output.ToString());
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void FreeCoinsVideoGivesSixtyCoins()
    {
        Do("wait 0.5", "click Store", "wait 1", "click FreeCoins", "wait 0.5");
        // The free video adds 60 to the starting 100.
        Assert.Equal(160, Coins);
    }
}
