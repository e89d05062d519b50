/*
 * Plays the game through scripted clicks, waits and throws to check the reward boxes. These are
 * the daily box that opens once ten points are saved, the periodic box that is ready on a new
 * save, the opening screen that reveals one card a tap while throws are blocked, and the five
 * store boxes bought with coins. Box timers are checked across Player.Start restarts, and the card
 * ids from every opened box go through AssertCards against that box's count range and id tiers.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BoxTests : GameTest
{
    /// <summary>
    /// Counts and tiers are both inclusive. The black box, for example, passes with 10 to 12 cards
    /// whose ids lie in 0..28 or 83..84, so an id of 29 fails.
    /// </summary>
    private static void AssertCards(int[] cards, int min, int max, params (int first, int last)[] tiers)
    {
        Assert.InRange(cards.Length, min, max);
        Assert.All(cards, id => Assert.Contains(tiers, t => id >= t.first && id <= t.last));
    }

    [Fact]
    public void DailyBoxOpensAtTenPointsAndCountsDownAcrossRestarts()
    {
        Play();
        Do("click DailyBox");
        Assert.Null(Find("OpenBoxCanvas"));

        // Nine saved points plus one standing throw after the restart make the ten that the daily
        // box needs.
        PlayerPrefsData.SaveDailyBoxScore(9);
        Player.Start();
        Play();
        Assert.Equal("9/10", Text("DailyText"));
        ThrowStanding();
        Assert.NotNull(Find("DailyOpen"));
        Assert.Null(Find("DailyText"));
        Do("click DailyBox");
        Assert.Equal("caja_roja", SpriteOf("Box"));
        // A fresh ten-hour countdown, allowing one or two seconds gone: 09:59:58 or 09:59:59.
        Assert.Matches(new Regex("^09:59:5[89]$"), Text("DailyText"));
        Assert.Equal(0, PlayerPrefsData.GetDailyBoxScore());
        AssertCards(OpenBox(), 4, 6, (29, 82));

        Player.Start();
        Play();
        // After a restart the countdown goes on rather than starting over, and a throw during it
        // adds no daily points.
        Assert.Matches(new Regex("^09:59:5[0-9]$"), Text("DailyText"));
        ThrowStanding();
        Assert.Equal(0, PlayerPrefsData.GetDailyBoxScore());
    }

    [Fact]
    public void PeriodicBoxIsReadyOnANewSaveThenCountsDown()
    {
        Play();
        Assert.NotNull(Find("PeriodicOpen"));
        Do("click PeriodicBox");
        Assert.Equal("caja_amarilla", SpriteOf("Box"));
        Assert.Matches(new Regex("^09:59:5[89]$"), Text("PeriodicText"));
        AssertCards(OpenBox(), 2, 4, (0, 69));
        Do("click PeriodicBox");
        Assert.Null(Find("OpenBoxCanvas"));

        Player.Start();
        Play();
        Assert.Null(Find("PeriodicOpen"));
    }

    [Fact]
    public void OpeningABoxShowsOneCardATapAndBlocksThrowsUntilItCloses()
    {
        Play();
        Do("click PeriodicBox", "click Bottle");
        Assert.True(Find("Bottle").GetComponent<UnityEngine.Rigidbody2D>().IsSleeping());
        Do("click Box", "wait 1");
        int left = int.Parse(Text("CounterText"));
        int shown = ItemsController.GetCards(int.Parse(SpriteOf("Card").Split('_')[1]));
        Assert.Equal(1, shown);
        float sun = Find("Sun").transform.rotation.eulerAngles.z;
        Do("click Box", "click Box");
        Assert.Equal((left - 1).ToString(), Text("CounterText"));
        Assert.Equal(sun + 1, Find("Sun").transform.rotation.eulerAngles.z, 3);
        Do("wait 1");
        OpenBox();
        ThrowStanding();
        Assert.Equal("1", Text("ScoreText"));
    }

    [Fact]
    public void StoreOpensFromSplashAndGameAndGoesBack()
    {
        Do("wait 0.5");
        AssertOpensAndGoesBack("Store", "StoreScene");
    }

    [Fact]
    public void BuyingBoxesTakesThePriceAndGivesTheBoxsCardsAndTiers()
    {
        Do("wait 0.5", "click Store", "wait 1", "click BuyYellow");
        Assert.Contains("Not enough coins. Purchase coins to buy this item", output.ToString());
        Assert.Equal(100, Coins);
        Assert.Null(Find("OpenBoxCanvas"));

        // The 100 starting coins plus 4550 make 4650, which the five purchases must use up exactly
        // for Coins to end at 0.
        CoinsController.AddCoin(4550);
        var boxes = new (string button, string art, int min, int max, (int, int)[] tiers)[]
        {
            ("BuyYellow", "caja_amarilla", 2, 4, new[] { (0, 69) }),
            ("BuyBlue", "caja_azul", 10, 12, new[] { (70, 84) }),
            ("BuyRed", "caja_roja", 4, 6, new[] { (29, 82) }),
            ("BuyGreen", "caja_verde", 6, 8, new[] { (49, 84) }),
            ("BuyBlack", "caja_negra", 10, 12, new[] { (0, 28), (83, 84) })
        };
        foreach (var box in boxes)
        {
            Do("click " + box.button);
            Assert.Equal(box.art, SpriteOf("Box"));
            AssertCards(OpenBox(), box.min, box.max, box.tiers);
        }
        Assert.Equal(0, Coins);
    }
}
