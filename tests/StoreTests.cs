/*
 * Tests boosters, in-app purchases, upgrade tooltips and interstitial ads, driving the game with
 * Run commands over simulated time. UnityPurchasing.TestPurchase completes a purchase as paid,
 * while purchases started from the UI fail. The small helpers read the shop and booster
 * singletons, pick a tooltip by orientation, and count Host log lines. Ad tests call ServerFailed
 * first so the interstitial timer starts from the default values and later waits run at one frame
 * per simulated second.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    static ShopsAndMenus Shops => ShopsAndMenus.Instance;
    static BoostersManager Boosters => BoostersManager.Instance;
    /// <summary>
    /// True while the purchase-waiting panel is shown in either orientation.
    /// </summary>
    static bool Waiting => Shops.PanelActivityL.activeSelf || Shops.PanelActivityP.activeSelf;
    static int Shown => Count("Heyzap: interstitial ad shown");

    static int Count(string text) => Host.Log.Count(l => l.Contains(text));

    /// <summary>
    /// Picks the portrait or landscape tooltip panel from GameManager.
    /// </summary>
    static TooltipScript Tip(bool portrait) => (portrait ? GameManager.Instance.panelTooltipPortrait : GameManager.Instance.panelTooltip).GetComponent<TooltipScript>();

    // the ad of video boost n plays to the end
    void Video(int n) => Run("click BoostButton", "click Video" + n, "wait 4");

    // frames until the unreachable interstitial server's error is read; from then on one frame a simulated second
    void ServerFailed()
    {
        // Polls with short simulated waits until the server error is logged, giving up after 30
        // real seconds and sleeping 10 ms between tries.
        for (Stopwatch clock = Stopwatch.StartNew(); !Logged("AdManager: Error") && clock.Elapsed.TotalSeconds < 30; Thread.Sleep(10))
        {
            Run("wait 0.03");
        }
        Application.targetFrameRate = 1;
    }

    [Fact]
    public void TooltipsShowTheNetworkAndUpgradeTextsAndOfferThePremiumUpgrade()
    {
        NewGame();
        // The enter event alone, with no click, shows the tooltip in both orientations.
        Run("click Clicker:0 ClickerButonOnEnter", "wait 1");
        foreach (bool portrait in new[] { false, true })
        {
            Assert.True(Tip(portrait).gameObject.activeSelf);
            Assert.Equal("Meowerrr", Tip(portrait).HeadText.text);
            Assert.Contains("Clicks to create post 4 clicks", Tip(portrait).BodyText.text);
        }
        Run("click Clicker:0 ClickerButonOnExit", "wait 1");
        Assert.False(Tip(false).gameObject.activeSelf || Tip(true).gameObject.activeSelf);

        Run("click Upgrade1:0 Upgrade1ButonOnEnter", "wait 1");
        Assert.Equal("Input Tool", Tip(false).HeadText.text);
        // Hovering an upgrade changes the landscape header to the upgrade's name, while the
        // portrait header still shows the network.
        Assert.Equal("Meowerrr", Tip(true).HeadText.text);
        // With 0 followers the 5-follower cost is shown in red and the premium buy button is
        // offered.
        Assert.Equal("Reduces clicks to post\nCurrent 100% of clicks\nNext 50% of clicks\nUpgrade <color=red>5</color> followers", Tip(true).BodyText.text);
        Assert.True(Tip(false).buyButton.activeSelf && Tip(true).buyButton.activeSelf);
        Run("click TooltipBuy");
        Assert.True(Logged("Purchasing product asychronously: 'com.ixrelia.trending.updateclicks'"));
        // Upgrade1Premium is not an event of the upgrade button, so a premium upgrade can only be
        // bought through the tooltip.
        Assert.Equal("Upgrade1:0 has no event Upgrade1Premium", Run("click Upgrade1:0 Upgrade1Premium"));
        Assert.Equal(0, Network(0).upgrade1Level);

        GameManager.Instance.followers = 25;
        Run("click Upgrade1:0 Upgrade1ButonOnExit", "click Upgrade1:0 Upgrade1ButonOnEnter");
        // With 25 followers the cost turns lime and the premium button is hidden.
        Assert.Contains("Upgrade <color=lime>5</color>", Tip(false).BodyText.text);
        Assert.False(Tip(false).buyButton.activeSelf);
        // Two paid upgrades take the clicks from 100% to 50% and then to 25%, where the tooltip
        // reports it maxed.
        Run("click Upgrade1:0", "click Upgrade1:0");
        Assert.EndsWith("Current 25% of clicks\nMaxed!", Tip(true).BodyText.text);
    }

    [Fact]
    public void VideoBoostsPlayTheAdThenRunForTheirTimeAndCoolDown()
    {
        NewGame();
        Application.targetFrameRate = 10; // coarser simulated frames, for speed
        string[] names = { "THE TAPPER", "THE INFLUENCER", "THE HARDWORKER" };
        Func<bool>[] active = { () => Boosters.clicksBoostActive, () => Boosters.followersBoostActive, () => Boosters.managersBoostActive };
        for (int n = 1; n <= 3; n++)
        {
            // Finishing the video only opens the boost box; the boost starts when the box is
            // closed.
            Video(n);
            Assert.Equal(names[n - 1], Shops.textBoxBoostP.text);
            Assert.Contains("x2", Shops.textBoxBoostDescriptionL.text);
            Assert.Same(Shops.boostSprites[n - 1], Shops.imageBoxBoostL.sprite);
            Assert.False(active[n - 1]());
            Run("click BoostBoxClose", "wait 6");
            Assert.True(active[n - 1]() && Shops.animationBoostP.activeSelf);
            // Six seconds after starting, the timer is about half full; 6.5 seconds later the
            // boost is over and the timer is empty.
            Assert.InRange(Shops.buttonTimerPortrait.fillAmount, 0.45f, 0.55f);
            Run("wait 6.5");
            Assert.False(active[n - 1]() || Shops.animationBoostL.activeSelf);
            Assert.Equal(0f, Shops.buttonTimerLandscape.fillAmount);
            // A second video right away is refused, because the boost is still running or cooling
            // down.
            Video(n);
            Assert.False(Shops.boxBoostL.activeSelf || active[n - 1]());
            // The log names the boost by BoosterType value 2n-2, so 0, 2 and 4 for boosts 1 to 3.
            Assert.True(Logged("BoostersManager: " + (BoosterType)(2 * n - 2) + " boost is running or cooling down"));
        }
    }

    [Fact]
    public void EachVideoBoostMultipliesItsEffectOnlyWhileItRuns()
    {
        NewGame();
        Application.targetFrameRate = 10;
        SocialNetworkScript meowerrr = Network(0);
        Video(1);
        Run("click BoostBoxClose", "click Clicker:0");
        Assert.Equal(2, meowerrr.currentClicksToGenerateFollowers); // a tap counts twice, then once
        Run("wait 12", "click Clicker:0");
        Assert.Equal(3, meowerrr.currentClicksToGenerateFollowers);

        Video(2);
        Run("click BoostBoxClose", "click Clicker:0");
        // The clicks counter stood at 3, so one tap completes a post, which gives 2 followers
        // while boosted; after the boost, four taps add only 1.
        Assert.Equal(2, GameManager.Instance.followers); // a post gives 2 followers, then 1
        Run("wait 12", "click Clicker:0", "click Clicker:0", "click Clicker:0", "click Clicker:0");
        Assert.Equal(3, GameManager.Instance.followers);

        // a Community Manager taps every 4 s: every 2 s while the Hardworker runs
        GameManager.Instance.followers = 20;
        Video(3);
        // Total taps, counting 4 per follower plus the clicks toward the next post, which holds
        // while each post gives 1 follower.
        Func<double> taps = () => GameManager.Instance.followers * 4 + meowerrr.currentClicksToGenerateFollowers;
        Run("click BoostBoxClose", "click Upgrade3:0", "wait 11");
        Assert.Equal(5, taps());
        Run("wait 3");
        double boosted = taps();
        Run("wait 12");
        // Once the Hardworker has ended, 12 seconds add 3 taps, one every 4 seconds.
        Assert.Equal(3, taps() - boosted);
    }

    [Fact]
    public void APaidPurchaseAppliesThePremiumBoostOrUpgradeAndStopsInterstitials()
    {
        NewGame();
        Application.targetFrameRate = 10;
        Run("click Clicker:0", "click Clicker:0", "click Clicker:0", "click BoostButton", "click Buy1");
        // A purchase started from the UI fails here, closing the waiting panel and granting
        // nothing.
        Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'com.ixrelia.trending.boosttaps'"));
        Assert.False(Waiting || Boosters.premiumClicksBoostActive);

        UnityPurchasing.TestPurchase(Purchaser.iapBoostTapper);
        Assert.Equal("SUPER TAPPER", Shops.textBoxBoostL.text);
        Run("click BoostBoxClose", "click Clicker:0");
        Assert.True(Boosters.premiumClicksBoostActive); // a tap counts five times: after 3 taps, two posts of 4 clicks
        Assert.Equal(2, GameManager.Instance.followers);
        // Three earlier clicks plus five from the boosted tap make 8, two full posts, which leaves
        // the counter at 0.
        Assert.Equal(0, Network(0).currentClicksToGenerateFollowers);

        Run("click Upgrade2:0 Upgrade2ButonOnEnter", "click TooltipBuy");
        UnityPurchasing.TestPurchase(Purchaser.iapUpdateFollowers);
        Assert.Equal(1, Network(0).upgrade2Level);
        Assert.Equal(2, Network(0).followersPerPost);
        // A paid upgrade is not charged in followers, and any paid purchase turns interstitials
        // off in the saved preferences.
        Assert.Equal(2, GameManager.Instance.followers); // not paid with followers
        Assert.Equal(0, PlayerPrefs.GetInt("ShowIntercitials", 1));
        Assert.True(Logged("Analytics: Purchase {product: TapperBoost}") && Logged("Analytics: Purchase {product: PostUpdate}"));

        // bought again while it runs, it runs its full time from the new purchase
        Run("wait 30");
        UnityPurchasing.TestPurchase(Purchaser.iapBoostTapper);
        Run("click BoostBoxClose", "wait 45");
        Assert.True(Boosters.premiumClicksBoostActive);
        Run("wait 20");
        // Rebought 30 seconds into its run, the boost is still on 45 seconds later and off by 65,
        // so its time restarted from the second purchase.
        Assert.False(Boosters.premiumClicksBoostActive);
    }

    [Fact]
    public void UnpaidPurchasesCloseTheWaitingPanelsAndGiveNothing()
    {
        NewGame();
        for (int i = 0; i < 6; i++)
        {
            if (i < 3)
            {
                // The first three rounds buy the premium boosters directly; the last three use
                // rounds 3 to 5, mapped by i - 2 to the Upgrade1 to Upgrade3 tooltips.
                new Action[] { Shops.BuyBooster1, Shops.BuyBooster2, Shops.BuyBooster3 }[i]();
            }
            else
            {
                Run("click Upgrade" + (i - 2) + ":0 Upgrade" + (i - 2) + "ButonOnEnter");
                Tip(false).BuyPremium();
            }
            Assert.True(Waiting);
            // Each failure arrives within 0.1 simulated seconds and closes the waiting panel.
            Run("wait 0.1");
            Assert.False(Waiting);
        }
        Assert.Equal(6, Count("OnPurchaseFailed: FAIL"));
        Assert.False(Boosters.premiumClicksBoostActive || Boosters.premiumFollowersBoostActive || Boosters.premiumManagersBoostActive || Shops.boxBoostL.activeSelf);
        Assert.Equal(0, Network(0).upgrade1Level + Network(0).upgrade2Level + Network(0).upgrade3Level);
        // Failed purchases leave interstitials enabled at their default of 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowIntercitials", 1));
        Assert.False(Logged("Analytics: Purchase"));
    }

    [Fact]
    public void RestoreWindowOpensAndCloses()
    {
        NewGame();
        Run("click OptionsButton", "click RestoreButton");
        Assert.True(Shops.restoreWindowL.activeSelf && Shops.restoreWindowP.activeSelf);
        Assert.Contains("RestoreText: Restore purchases", Run("screen"));
        Run("click RestoreClose");
        Assert.False(Shops.restoreWindowL.activeSelf || Shops.restoreWindowP.activeSelf);
    }

    [Fact]
    public void InterstitialsShowWithinTheirTimeThenEveryTimePerSessionTimes()
    {
        NewGame();
        ServerFailed();
        Assert.True(Logged("AdManager: Error reciving information from server, using default values"));
        // No ad is shown at the start, one within 120 seconds and four after 360 more; the count
        // stays at four through the next 130 seconds.
        Assert.Equal(0, Shown);
        Run("wait 120");
        Assert.Equal(1, Shown);
        Run("wait 360");
        Assert.Equal(4, Shown);
        Run("wait 130");
        Assert.Equal(4, Shown);
    }

    [Fact]
    public void AVideoBoostStopsInterstitialsForTheSessionAndAPurchaseForGood()
    {
        NewGame();
        ServerFailed();
        Video(3);
        Run("wait 480");
        // Interstitials are still prepared on schedule after a video boost, but none is shown.
        Assert.Equal(4, Count("AdManager: Preparing Interstitial"));
        Assert.Equal(0, Shown);

        // After a paid purchase, even a restarted session, where the server fails again, prepares
        // no interstitial.
        UnityPurchasing.TestPurchase(Purchaser.iapBoostCM);
        Restart();
        Run("wait 2");
        ServerFailed();
        Run("wait 130");
        Assert.False(Logged("AdManager: Preparing Interstitial"));
    }
}
