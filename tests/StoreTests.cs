/*
 * Checks buying in the store. Prices are deducted, items the balance cannot cover are refused, and
 * price labels are coloured by affordability. Purchases and balance last a restart, and a watched
 * reward video is shown once and pays 10 coins.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Returns the colour of the Text on an item's third child, the price label.
    /// </summary>
    static Color PriceColor(int id) => Game.Find("Item" + id).transform.GetChild(2).GetComponent<Text>().color;

    [Fact]
    public void BuyingTakesThePriceRefusesWhatTheBalanceMissesAndLastsARestart()
    {
        Game.Start();
        HackCoins.Add(400);
        Game.Play("click StoreIcon\nclick Item14\nclick Item14\nclick Item3\nclick Item3");
        // 400 coins minus two buys of item 14 and one of item 3 leave 50. Item 3 counts once
        // despite two clicks, while item 14 counts two.
        Assert.Equal(50, HackCoins.Balance);
        Assert.Equal(2, StoreItem.GetByID(14).BoughtCount);
        Assert.Equal(1, StoreItem.GetByID(3).BoughtCount);
        // With 50 left, item 1 shows its price in red and item 8 in white.
        Assert.Equal(Color.red, PriceColor(1));
        Assert.Equal(Color.white, PriceColor(8));
        // Clicking the red-priced item leaves the balance at 50 and item 1 unbought.
        Assert.Contains("[Balance] 50", Game.Play("click Item1"));
        Assert.False(StoreItem.GetByID(1).Bought);
        Assert.Empty(Engine.Errors);

        Game.Start(Game.Folder);
        Assert.Equal(50, HackCoins.Balance);
        Assert.Equal(2, StoreItem.GetByID(14).BoughtCount);
        Assert.True(StoreItem.GetByID(3).Bought);
    }

    [Fact]
    public void AWatchedVideoPaysItsReward()
    {
        Game.Start();
        Assert.Contains("[Balance] 10", Game.Play("click StoreIcon\nclick WatchVideo"));
        Assert.Equal(1, RewardBasedVideoAd.ShownCount);
        Assert.Empty(Engine.Errors);
    }
}
