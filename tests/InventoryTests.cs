/*
 * Drives the inventory scene from an empty save: it opens and returns from both scenes, each of
 * its three tabs shows only its own panel, bottle cards unlock at their needed count, and tables
 * and backgrounds cost coins once and can be chosen only when owned. Choices are read back from
 * the save and from the game scene's sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    /// <summary>
    /// An item counts as unlocked only when its button takes clicks and no lock overlay object
    /// exists for it.
    /// </summary>
    private static bool Unlocked(string item)
    {
        return Find(item).GetComponent<Button>().interactable && Find(item + "Lock") == null;
    }

    private static bool Selected(string item)
    {
        return Find(item + "Select").GetComponent<Image>().enabled;
    }

    [Fact]
    public void InventoryOpensFromSplashAndGameAndGoesBack()
    {
        Do("wait 0.5");
        AssertOpensAndGoesBack("Inventory", "InventoryScene");
        Play();
        Do("click Inventory", "wait 1", "click Play", "wait 1");
        Assert.Equal("GameScene", Scene);
    }

    [Fact]
    public void EachTabShowsItsPanelAlone()
    {
        Do("wait 0.5", "click Inventory", "wait 1", "click TablesTab");
        Assert.NotNull(Find("TablesPanel"));
        Assert.Null(Find("BottlesPanel"));
        Assert.Null(Find("BackgroundsPanel"));
        Assert.Equal("tab_tables_on", SpriteOf("TablesTab"));
        Assert.Equal("tab_bottles_off", SpriteOf("BottlesTab"));
        Do("click BackgroundsTab");
        Assert.NotNull(Find("BackgroundsPanel"));
        Assert.Null(Find("TablesPanel"));
        Assert.Equal("tab_backgrounds_on", SpriteOf("BackgroundsTab"));
        Assert.Equal("tab_tables_off", SpriteOf("TablesTab"));
        Do("click BottlesTab");
        Assert.NotNull(Find("BottlesPanel"));
        Assert.Null(Find("BackgroundsPanel"));
    }

    [Fact]
    public void CardsUnlockAtTheirCountAndTheChosenBottleIsThrown()
    {
        Do("wait 0.5", "click Inventory", "wait 1");
        // The starting save holds all four cards bottle 15 needs; bottle 30 needs three and has
        // none.
        Assert.Equal("4/4", Text("Card15Count"));
        Assert.True(Unlocked("Card15"));
        Assert.True(Selected("Card15"));
        Assert.Equal("0/3", Text("Card30Count"));
        Assert.False(Unlocked("Card30"));
        Do("click Card30");
        // Tapping a locked card leaves bottle 15 chosen.
        Assert.Equal(15, PlayerPrefsData.GetBottleData().id);

        // Cards added straight to the save are checked only after the scene is left and opened
        // again.
        ItemsController.AddCards(30, 3);
        Do("click Back", "wait 1", "click Inventory", "wait 1");
        Assert.Equal("3/3", Text("Card30Count"));
        Assert.True(Unlocked("Card30"));
        Do("click Card30");
        PlayerPrefsData.BottleData bottle = PlayerPrefsData.GetBottleData();
        Assert.Equal((30, "refresco", 3150f, 837.5f), (bottle.id, bottle.Name, bottle.BaseForce, bottle.BaseTorque));
        Assert.True(Selected("Card30"));
        Assert.False(Selected("Card15"));

        Do("click Play", "wait 1");
        Assert.Equal("refresco", Find("Bottle").GetComponent<SpriteRenderer>().sprite.name);
        Do("click Bottle");
        // The first throw's upward speed is 3150 × 0.02 / 10 = 6.3 less 9.81 / 60 ≈ 0.1635, about
        // 6.1365, within 0.001.
        Assert.Equal(3150 * 0.02f / 10 - 9.81f / 60, Find("Bottle").GetComponent<Rigidbody2D>().velocity.y, 0.001f);
    }

    [Fact]
    public void TablesAndBackgroundsAreBoughtOnceAndChosenOnlyWhenOwned()
    {
        Do("wait 0.5", "click Inventory", "wait 1", "click TablesTab");
        Assert.Equal(("100", "125", "425"), (Text("Table0Price"), Text("Table1Price"), Text("Table13Price")));
        Do("click BuyTable1", "click Table1");
        // With 100 coins the 125 table is refused: a message is logged, coins, lock and chosen
        // table stay as they were.
        Assert.Contains("Not enough coins. Purchase coins to buy this item", output.ToString());
        Assert.Equal(100, Coins);
        Assert.False(Unlocked("Table1"));
        Assert.Equal("mesa_01", PlayerPrefsData.GetTable());

        CoinsController.AddCoin(500);
        Do("click BuyTable1", "click BuyTable1", "click BuyTable0");
        // From 600 only the first buy of table 1 takes 125; buying it again or buying the owned
        // table 0 costs nothing.
        Assert.Equal(475, Coins);
        Assert.True(Unlocked("Table1"));
        Assert.Equal(1, ItemsController.GetTable(1));
        Do("click BuyTable13", "click Table13");
        // Table 13 is saved under the sprite name mesa_14, and buying it leaves 475 − 425 = 50
        // coins.
        Assert.Equal("mesa_14", PlayerPrefsData.GetTable());
        Assert.True(Selected("Table13"));
        Assert.False(Selected("Table0"));

        CoinsController.AddCoin(150);
        Do("click BackgroundsTab", "click BuyBackground2", "click Background2");
        Assert.Equal("fondo_03", PlayerPrefsData.GetBackground());
        // 50 + 150 − 50 shows that background 2 costs 150; it is saved as fondo_03.
        Assert.Equal(50, Coins);

        Do("click Play", "wait 1");
        Assert.Equal("mesa_14", SpriteOf("Table"));
        Assert.Equal(-5, Find("Table").transform.position.y);
        Assert.Equal("fondo_03", SpriteOf("Background"));
    }
}
