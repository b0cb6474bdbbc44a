/*
 * Covers what is kept between runs and what the time away earns: the tutorial's one-time steps,
 * saving on quit, on key S and on losing focus, loading with the seconds spent away, deleting the
 * save with D and resetting with R. Away rewrites the kept save time, so a restart or refocus
 * counts extra seconds without waiting them. Fund sets followers directly before a short wait.
 * Most checks restart over the same data folder, so only kept values can pass.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests : GameTest
{
    void Tap(int network, int times)
    {
        Run(Enumerable.Repeat("click Clicker:" + network, times).ToArray());
    }

    // The player was away this many seconds since the last save.
    static void Away(double seconds)
    {
        // The kept time is parsed as a double, moved back by the given seconds, then written and
        // flushed, so a save must already exist.
        PlayerPrefs.SetString("savedGameTime", (double.Parse(PlayerPrefs.GetString("savedGameTime")) - seconds).ToString());
        PlayerPrefs.Save();
    }

    void Fund(double followers)
    {
        GameManager.Instance.followers = followers;
        Run("wait 0.1");
    }

    [Fact]
    public void TutorialShowsEachStepOnceAndThePanelClosesIt()
    {
        NewGame();
        // Each tutorial step appears after its trigger: the first post, enough followers for an
        // upgrade, then buying one.
        Assert.Contains("TutorialText: Tap Meowerrr to write a post!", Run("screen"));
        Assert.True(Network(0).arrow.gameObject.activeSelf);
        Tap(0, 4);
        Assert.Contains("TutorialText: Every post wins you followers", Run("screen"));
        Tap(0, 16);
        Assert.Contains("TutorialText: You can afford an upgrade!", Run("screen"));
        Run("click Upgrade1:0");
        Assert.Contains("TutorialText: Well done!", Run("screen"));
        // Clicking the panel ends the first part and hides the arrow, so the next taps show no
        // tutorial text.
        Run("wait 2", "click TutorialPanel", "wait 1");
        Assert.False(Network(0).arrow.gameObject.activeSelf);
        Tap(0, 4);
        Assert.DoesNotContain("TutorialText", Run("screen"));
        Tap(0, 16);
        // Discovering the second network starts a new part of the tutorial, with an arrow on that
        // network.
        Assert.Contains("TutorialText: You discovered SphinxBook!", Run("screen"));
        Assert.True(Network(1).arrow.gameObject.activeSelf);
        Run("wait 2", "click TutorialPanel");
        Assert.Contains("TutorialText: Tap GET to join it with your followers.", Run("screen"));
        Run("click Clicker:1");
        Assert.Contains("TutorialText: You joined SphinxBook!", Run("screen"));

        Restart();
        Run("wait 2");
        // After a restart, no step shows again.
        Assert.DoesNotContain("TutorialText", Run("screen"));
    }

    [Fact]
    public void QuitSavesAndTheNextRunResumesWithWhatTheManagerEarned()
    {
        NewGame();
        Fund(50);
        // From 50 followers the unlock and the three first upgrades cost 10, 5, 10 and 20, leaving
        // 5, and quit saves that state.
        Run("click Clicker:1", "click Upgrade1:0", "click Upgrade2:0", "click Upgrade3:0", "quit");
        Away(800);
        Restart();
        Run("wait 1");

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Network(1).socialNetworkActive);
        Assert.Equal(1, Network(0).upgrade1Level);
        Assert.Equal(2, Network(0).clicksToGenerateFollowers);
        Assert.Equal(20, Network(0).upClicksCost);
        Assert.Equal(2, Network(0).followersPerPost);
        Assert.Equal(1, Network(0).upgrade3Level);
        // 800 s at a tap every 4 s, 2 taps a post, 2 followers a post: 200 on top of the 5 left
        Assert.Equal(205, GameManager.Instance.followers);
    }

    [Fact]
    public void KeySAndFocusOffSaveAndFocusOnLoadsWithTheTimeAway()
    {
        NewGame();
        Fund(40);
        // 40 − 10 for the unlock − 20 for the manager leaves 10, which key S keeps as the string
        // "10".
        Run("click Clicker:1", "click Upgrade3:0", "key S");
        Assert.Equal("10", PlayerPrefs.GetString("followers"));

        Tap(1, 4);
        Run("focus off");
        Away(806);
        // Zeroing the followers in memory before focus returns shows that the total comes from the
        // save plus the time away, not from the running game.
        GameManager.Instance.followers = 0;
        Run("focus on");

        // 806 s (and the real time of the test): 201.5 taps, 50.375 posts on Meowerrr, rounded; SphinxBook has no manager
        Assert.Equal(15 + 50, GameManager.Instance.followers);
        // The fraction of a post left over stays in the tap counter, and the extra real time the
        // test takes can raise it slightly.
        Assert.InRange(Network(0).currentClicksToGenerateFollowers, 1.5, 1.75);
        Assert.Equal(0, Network(1).currentClicksToGenerateFollowers);
    }

    [Fact]
    public void KeyDDeletesTheSaveAndTheNextStartIsANewGame()
    {
        NewGame();
        Tap(0, 8);
        // Deleting right after saving leaves no savedGame key, so the next start opens the title
        // and a new game begins from the defaults.
        Run("key S", "key D", "quit");
        Restart();
        Run("wait 1");

        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayerPrefs.HasKey("savedGame"));
        NewGame("Bob");
        Assert.True(Logged("New game. Default values."));
        Assert.Equal(0, GameManager.Instance.followers);
        Assert.Contains("TutorialText: Tap Meowerrr", Run("screen"));
    }

    [Fact]
    public void KeyRResetsFollowersAndNetworksOnlyWhenSaved()
    {
        NewGame();
        Fund(100);
        Run("click Clicker:1", "click Upgrade1:0", "click Upgrade2:0", "click Upgrade3:0", "key R");
        // Without a save, R changes nothing: 100 − 45 spent leaves 55.
        Assert.Equal(55, GameManager.Instance.followers);

        Run("wait 3", "key S", "key R", "wait 0.5");
        SocialNetworkScript first = Network(0);
        Assert.Equal(0, GameManager.Instance.followers);
        Assert.True(first.socialNetworkActive);
        Assert.False(Network(1).socialNetworkActive || Network(1).socialNetworkDiscovered);
        // After a save and a reset, the first network is back to its defaults: 4 taps a post, no
        // stored taps, 1 follower a post, no manager, and upgrade costs of 5, 10 and 20.
        Assert.Equal(new double[] { 4, 0, 1, 0, 5, 10, 20 }, new[] { first.clicksToGenerateFollowers, first.currentClicksToGenerateFollowers, first.followersPerPost, first.autoClickTime, first.upClicksCost, first.upFollowersCost, first.upManagersCost });
        Assert.Equal(0, first.upgrade1Level + first.upgrade2Level + first.upgrade3Level);
        Assert.False(Logged("Exception"));

        // a manager bought again taps from its purchase on, the old one no more
        Fund(20);
        Run("click Upgrade3:0", "wait 2");
        Assert.Equal(0, first.currentClicksToGenerateFollowers);
        Run("wait 2.5");
        // No tap at 2 s and exactly one by 4.5 s fits a four-second pace counted from the new
        // purchase.
        Assert.Equal(1, first.currentClicksToGenerateFollowers);
    }
}
