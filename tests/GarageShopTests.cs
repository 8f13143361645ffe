/*
 * Garage and shop tests. Each test builds a profile with shop items, the UI parts that the code
 * writes into, and the garage or shop components. It then drives them by calling Add or Buy, or by
 * clicking buttons. The test checks the static GameProfile.money, the saved bike parameters, item
 * unlock and upgrade levels, and the texts shown. Money is set after the scene is built, so
 * whatever is left afterwards is the result of a purchase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageShopTests : EngineTest
{
    /// <summary>
    /// Builds a stat row left inactive so a test can activate it together with GarageScript. The id
    /// picks which bike parameter the row shows and upgrades. The slider and the three texts are
    /// the outputs the tests read.
    /// </summary>
    static BikeStatParam Stat(int _id)
    {
        BikeStatParam stat = Make<BikeStatParam>("Stat" + _id);
        stat.id = _id;
        stat.slider = Part<Slider>();
        stat.textName = Part<Text>();
        stat.textCount = Part<Text>();
        stat.textCountMax = Part<Text>();
        return stat;
    }

    /// <summary>
    /// The buy panel starts inactive so a test can see a click open it and a purchase close it. The
    /// shop itself is active at once.
    /// </summary>
    static Shop Window()
    {
        Shop shop = Make<Shop>("Shop");
        shop.panelBuy = new GameObject("PanelBuy");
        shop.panelBuy.SetActive(false);
        shop.panelBuy_price = Part<Text>();
        Activate(shop);
        return shop;
    }

    /// <summary>
    /// Image and Button go on the same object as the ShopButton, because tests click that Button
    /// and read its sprite and interactable flag. The object stays inactive so a test can set more
    /// fields before activating it.
    /// </summary>
    static ShopButton Button(string _item)
    {
        ShopButton button = Make<ShopButton>(_item);
        button.itemName = _item;
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<Button>();
        button.itemCost = Part<Text>();
        // The cost text gets its own parent because an unlock is expected to hide that parent
        // object, not only the text.
        button.itemCost.transform.parent = new GameObject("Cost").transform;
        button.itemLock = Part<Image>();
        return button;
    }

    [Fact]
    public void GarageShowsTheSelectedBike()
    {
        // The selected bike is set after the profile is active but before the garage is, so the
        // rows show bike 1.
        Profile().selectedBike = 1;
        BikeStatParam[] stats = { Stat(0), Stat(1), Stat(2) };
        // An id of -1 matches no parameter. The test expects an empty name, a count of 0 and a max
        // of 75 for it.
        BikeStatParam unassigned = Stat(-1);
        Activate(stats);
        Activate(unassigned, Make<GarageScript>());
        Engine.Run(1);
        Assert.Equal(("", "0/", "75"), (unassigned.textName.text, unassigned.textCount.text, unassigned.textCountMax.text));

        Assert.Equal(new[] { "POWER", "CONTROL", "BRACKING" }, Array.ConvertAll(stats, x => x.textName.text));
        Assert.Equal(new[] { "40/", "60/", "50/" }, Array.ConvertAll(stats, x => x.textCount.text));
        Assert.Equal(new[] { "65", "70", "75" }, Array.ConvertAll(stats, x => x.textCountMax.text));
        Assert.Equal(new[] { 40f, 60f, 50f }, Array.ConvertAll(stats, x => x.slider.value));
    }

    [Fact]
    public void GarageUpgradePaysEachLevelUpToTheMaxAndRefusesWithoutMoney()
    {
        // The three levels cost 100, 200 and 300. With 350, the first two can be bought (350 - 100
        // - 200 = 50) and the third cannot.
        GameProfile profile = Profile(Item("up_gas", 3, 100, 200, 300));
        Window();
        BikeStatParam stat = Stat(0);
        Activate(stat, Make<GarageScript>());
        GameProfile.money = 350;

        stat.Add(0);
        Assert.Equal(250, GameProfile.money);
        Assert.Equal(15, profile.GetBikeParam(0, "gas", 0));
        Assert.Equal("15/", stat.textCount.text);

        // Gas is set by hand to 33 before the second upgrade. That upgrade is paid at 200 and
        // leaves the row at 35, and upgradeCurrent counts the two paid levels.
        profile.SetBikeParam(0, "gas", 33);
        stat.Add(0);
        Assert.Equal(50, GameProfile.money);
        Assert.Equal("35/", stat.textCount.text);
        Assert.Equal(2, profile.GetItemInfo("up_gas").upgradeCurrent);

        // With 50 left and the third level costing 300, Add changes neither money nor the item
        // level.
        stat.Add(0);
        Assert.Equal(50, GameProfile.money);
        Assert.Equal(2, profile.GetItemInfo("up_gas").upgradeCurrent);
    }

    [Fact]
    public void BikeStatsReadSavedValuesOverTheDefaults()
    {
        GameProfile profile = Profile();
        profile.SetBikeParam(2, "gas", 80);
        // Gas is read back as the 80 just saved. gasMax was never saved and keeps the default of
        // 95.
        BikeStats bike = new BikeStats(2);
        Assert.Equal(80, bike.gas);
        Assert.Equal(95, bike.gasMax);

        bike.control = 75;
        bike.brake = 90;
        // gasMax is changed before Save, but the reloaded bike still has 95, so Save is expected
        // not to store the max.
        bike.gasMax = 99;
        bike.Save();
        BikeStats saved = new BikeStats(2);
        Assert.Equal(new[] { 80f, 75f, 90f, 95f }, new[] { saved.gas, saved.control, saved.brake, saved.gasMax });

        Color color = new Color(10 / 255f, 20 / 255f, 30 / 255f, 1);
        BikeStats.SetColor(1, color);
        Assert.Equal(color, BikeStats.GetColor(1));
        // Slot 0 was never set, so GetColor falls back to the first entry of DefaultColors, cast
        // to Color for the comparison.
        Assert.Equal((Color)BikeStats.DefaultColors[0], BikeStats.GetColor(0));

        // Bike index 3 lies outside the default tables. Even after a gas value is saved for bike
        // 3, the constructor throws the same exception.
        Assert.Throws<IndexOutOfRangeException>(() => BikeStats.GetDefault(3, BikeStats.TypeParam.gas));
        profile.SetBikeParam(3, "gas", 1);
        Assert.Throws<IndexOutOfRangeException>(() => new BikeStats(3));
    }

    [Fact]
    public void ShopWindowSellsALockedItemOnlyForEnoughMoney()
    {
        // There is one unlock level at 500. It is tried first with 400 and refused, then with 600,
        // which leaves 100.
        GameProfile profile = Profile(Item("bike_1", 1, 500));
        Shop shop = Window();
        ShopButton item = Button("bike_1");
        item.changeImage = true;
        item.spriteOn = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());
        int unlocked = 0;
        item.eventUnlock.AddListener(() => unlocked++);
        Activate(item);
        Button button = item.GetComponent<Button>();

        // With the window in use, clicking a locked item opens the buy panel with the price
        // instead of paying.
        GameProfile.money = 400;
        Click(button);
        Assert.True(shop.panelBuy.activeSelf);
        Assert.Equal("500", shop.panelBuy_price.text);
        shop.Buy();
        Assert.Equal(400, GameProfile.money);
        Assert.False(profile.GetItemInfo("bike_1").unlock);

        GameProfile.money = 600;
        // Buy is called again without a new click, so the shop keeps the item chosen by the last
        // click while the panel is open.
        shop.Buy();
        Assert.Equal(100, GameProfile.money);
        Assert.True(profile.GetItemInfo("bike_1").unlock);
        Assert.False(shop.panelBuy.activeSelf);
        Assert.False(item.itemLock.enabled);
        Assert.False(item.itemCost.transform.parent.gameObject.activeSelf);

        // A click on an unlocked item fires eventUnlock once, swaps in spriteOn because
        // changeImage is set, and does not reopen the panel.
        Click(button);
        Assert.Equal(1, unlocked);
        Assert.Same(item.spriteOn, item.GetComponent<Image>().sprite);
        Assert.False(shop.panelBuy.activeSelf);
    }

    [Fact]
    public void ShopButtonBuysUpgradesDirectlyUntilTheMax()
    {
        // The levels cost 0, 100 and 200, so 300 buys all of them: 300 - 0 - 100 - 200 = 0.
        Profile(Item("nitro", 3, 0, 100, 200));
        Window();
        Activate(Make<NTSound>("SndBuy"));
        ShopButton item = Button("nitro");
        // With the buy window off, a click pays the shown price at once. A zero cost is shown as
        // FREE, the next level's price appears after each click, and the last level shows MAX and
        // disables the button.
        item.useWindowBuy = false;
        item.isUpgradable = true;
        Activate(item);
        Button button = item.GetComponent<Button>();
        GameProfile.money = 300;

        Assert.Equal("FREE", item.itemCost.text);
        Click(button);
        Assert.Equal("100", item.itemCost.text);
        Click(button);
        Assert.Equal("200", item.itemCost.text);
        Assert.Equal(200, GameProfile.money);
        Click(button);
        Assert.Equal("MAX", item.itemCost.text);
        Assert.Equal(0, GameProfile.money);
        Assert.False(button.interactable);
    }

    [Fact]
    public void ShopButtonStaysLockedWhileItsLockItemIsLocked()
    {
        // bike_2 names bike_1 as its lock item, which stays locked. Even with 1000 money, a click
        // buys nothing and opens no panel.
        GameProfile profile = Profile(Item("bike_1", 1, 500), Item("bike_2", 1, 900));
        Shop shop = Window();
        ShopButton item = Button("bike_2");
        item.lockItemName = "bike_1";
        Activate(item);
        GameProfile.money = 1000;

        Click(item.GetComponent<Button>());
        Assert.False(item.GetComponent<Button>().interactable);
        Assert.False(shop.panelBuy.activeSelf);
        Assert.Equal(1000, GameProfile.money);
        Assert.False(profile.GetItemInfo("bike_2").unlock);
    }
}
