/*
 * Plays the main loop through Run commands and checks the resulting state: naming a new player on
 * the title scene, returning straight to play, tapping a network until it posts, unlocking the
 * next network and buying its three upgrades up to their caps. Give writes followers straight into
 * GameManager and waits a tenth of a second, and Tap clicks one network's clicker a given number
 * of times. The asserted numbers, such as four taps a post and the upgrade costs, are the new-game
 * values each test starts from.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// In these tests build index 0 is the title scene and 1 the main scene.
    /// </summary>
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    string Tap(int network, int times)
    {
        return Run(Enumerable.Repeat("click Clicker:" + network, times).ToArray());
    }

    static void Give(double followers)
    {
        GameManager.Instance.followers = followers;
        // The short wait lets the game update the texts and locks that depend on followers, such
        // as GET and the upgrade locks.
        Player.Run("wait 0.1");
    }

    [Fact]
    public void NewPlayerIsKeptAndAnEmptyNameStaysOnTheTitle()
    {
        // With an empty name, the title stays loaded even after the 2 s wait.
        Run("click Girl", "type NameField ", "click Confirm", "wait 2");
        Assert.Equal(0, Scene);

        Run("type NameField Ann", "click Confirm");
        // The loading panel shows right after Confirm, before the wait moves play to scene 1.
        Assert.True(Object.FindObjectOfType<LoadingScreen>().loadingPanel.gameObject.activeSelf);
        Run("wait 2");
        Assert.Equal(1, Scene);
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
        // Choosing Girl is kept as 1 and read back into GameManager as Gender.girl.
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerGender"));
        Assert.Equal(Gender.girl, GameManager.Instance.gender);
    }

    [Fact]
    public void ReturningPlayerGoesStraightToTheMainScene()
    {
        NewGame("Bob");
        Restart();
        Run("wait 1");

        Assert.Equal(1, Scene);
        Assert.Contains("PlayerName: Bob", Run("screen"));
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Run("key Escape");

        Assert.True(Player.Ended);
    }

    [Fact]
    public void StartOfPlayLoadsTheSaveTheBoostersAndTheSoundSetting()
    {
        NewGame();
        // Four taps make one post worth one follower, and the restarted run loads that back along
        // with the muted sound.
        Tap(0, 4);
        Run("click OptionsButton", "click SoundButton");
        Restart();
        Run("wait 2");

        Assert.Equal(1, GameManager.Instance.followers);
        Assert.Equal(20, GameManager.Instance.socialNetworkList.Count);
        // Of the 20 networks, only the first is active in a fresh save.
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 20).Where(i => Network(i).socialNetworkActive));
        Assert.Equal(4, BoostersManager.Instance.premiumClicksBoostFactor);
        Assert.False(GameManager.Instance.panelLoadingLandscape.loadingPanel.gameObject.activeSelf);
        Assert.False(GameManager.Instance.panelLoadingPortrait.loadingPanel.gameObject.activeSelf);
        Assert.True(AudioListener.pause);
        string screen = Run("screen");
        Assert.Contains("PlayerName: Ann", screen);
        Assert.Contains("Followers: 1", screen);
    }

    [Fact]
    public void TappingPostsOnBothWallsWithTheParticleAndTheGlow()
    {
        NewGame();
        // Pointer down hides the up image and shows the down one through their CanvasGroup alpha;
        // pointer up restores the up image.
        Run("click Clicker:0 OnPointerDown");
        Assert.Equal(0f, Network(0).coloredButtonUp.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, Network(0).coloredButtonDown.GetComponent<CanvasGroup>().alpha);
        Run("click Clicker:0 OnPointerUp");
        Assert.Equal(1f, Network(0).coloredButtonUp.GetComponent<CanvasGroup>().alpha);

        Tap(0, 3);
        // Three taps leave progress at 3/4 and no followers; the fourth adds one follower and one
        // particle under the landscape particle root.
        Assert.Equal("3/4", Network(0).Progress.text);
        Assert.Equal(0, GameManager.Instance.followers);
        Tap(0, 1);
        Assert.Equal(1, GameManager.Instance.followers);
        Assert.Equal(1, GameManager.Instance.rootFollowersParticleL.childCount);
        Assert.Contains("Message: <color=#4f90ff>Ann</color>", Run("screen"));

        float background = Object.FindObjectOfType<MoveBackground>().GetComponent<RectTransform>().anchoredPosition.y;
        Tap(0, 4);
        Run("wait 2");
        // The particle is gone after two seconds, and the post both plays the glow and shows the
        // accumulated total.
        Assert.Equal(0, GameManager.Instance.rootFollowersParticleL.childCount);
        Assert.True(Logged("Animator Glow: play Glow"));
        Assert.Contains("Acumulated: +1", Run("screen"));
        Tap(0, 4);
        Run("wait 1");

        // Both walls must hold this same sequence, compared after stripping Unity's "(Clone)"
        // suffix from the names.
        string[] wall = { "Post", "BarSeparator", "Acumulador", "BarSeparator", "Post" };
        Assert.Equal(wall, WallWriter.Instance.wall.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")).ToArray());
        Assert.Equal(wall, WallWriterPortrait.Instance.wall.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")).ToArray());
        // The background must have moved during the taps.
        Assert.NotEqual(background, Object.FindObjectOfType<MoveBackground>().GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void ANetworkAtItsCostShowsGetAndATapUnlocksIt()
    {
        NewGame();
        // At 9 followers the second network, which costs 10, stays hidden and a tap on it does
        // nothing; at 12 it shows GET with its cost, and tapping spends 10, leaving 2.
        Give(9);
        Run("click Clicker:1");
        Assert.False(Network(1).socialNetworkActive);
        Assert.Equal("??????????", Network(1).ClikerText.text);

        Give(12);
        Assert.Equal("GET", Network(1).ClikerText.text);
        Assert.Equal("10", Network(1).ClickerFollowers.text);

        Run("click Clicker:1");

        Assert.True(Network(1).socialNetworkActive);
        Assert.Equal(2, GameManager.Instance.followers);
        Assert.Equal("SphinxBook", Network(1).ClikerText.text);
    }

    [Fact]
    public void InputToolCutsTheTapsAPostUntilMax()
    {
        NewGame();
        Assert.True(Network(0).upgrade1Locked.enabled);
        Assert.Equal("Upgrade1:0 is not interactable", Run("click Upgrade1:0"));

        // The first level costs 5 and halves the taps a post from 4 to 2; the second costs 20, 95
        // − 20 = 75, and reaches the cap, after which the button is not interactable.
        Give(100);
        Run("click Upgrade1:0");
        Assert.Equal(2, Network(0).clicksToGenerateFollowers);
        Assert.Equal(95, GameManager.Instance.followers);
        Assert.Equal("LV1", Network(0).UpgradeLV1.text);
        Assert.Equal("Next 20", Network(0).UpgradeCost1.text);

        Run("click Upgrade1:0");
        Assert.Equal(75, GameManager.Instance.followers);
        Assert.Equal("MAX!", Network(0).UpgradeCost1.text);
        Assert.True(Network(0).upgrade1Max.enabled);
        Assert.Equal("Upgrade1:0 is not interactable", Run("click Upgrade1:0"));
    }

    [Fact]
    public void ReachRaisesTheFollowersAPostUntilMax()
    {
        NewGame();
        Give(9);
        Assert.True(Network(0).upgrade2Locked.enabled);
        // Each level adds one follower a post, from 1 up to 6, for 310 in all; four taps then post
        // once for 6, 690 + 6 = 696.
        Give(1000);
        Run("click Upgrade2:0");
        Assert.Equal(2, Network(0).followersPerPost);
        Assert.Equal("Next 20", Network(0).UpgradeCost2.text);

        Run(Enumerable.Repeat("click Upgrade2:0", 5).ToArray());
        Assert.Equal(6, Network(0).followersPerPost);
        Assert.Equal(1000 - 310, GameManager.Instance.followers);
        Assert.Equal("MAX!", Network(0).UpgradeCost2.text);
        Tap(0, 4);
        Assert.Equal(696, GameManager.Instance.followers);
    }

    [Fact]
    public void CommunityManagerTapsByItselfFasterEachLevelUntilMax()
    {
        NewGame();
        Give(20);
        // Spending all 20 on the manager leaves 0, and after 16.5 s its automatic taps have made
        // exactly one post.
        Run("click Upgrade3:0", "wait 16.5");
        Assert.Equal(1, GameManager.Instance.followers);
        Assert.Equal("Next 60", Network(0).UpgradeCost3.text);

        Give(1000);
        Run("click Upgrade3:0");
        // The next levels lower autoClickTime to 2000 and then to 500, its cap.
        Assert.Equal(2000, Network(0).autoClickTime);
        Run("click Upgrade3:0", "click Upgrade3:0");
        Assert.Equal(500, Network(0).autoClickTime);
        Assert.Equal("MAX!", Network(0).UpgradeCost3.text);
        Run("click Upgrade3:0 Upgrade3ButonOnEnter");
        // Hovering over the maxed button fills the tooltip, whose body must end with the maxed
        // text.
        Assert.EndsWith("Current every 1 seconds\nMaxed!", GameManager.Instance.panelTooltip.GetComponent<TooltipScript>().BodyText.text);
    }

    [Fact]
    public void SoundsAndAnalyticsOfAFirstGameAnUnlockAndAnUpgrade()
    {
        NewGame(gender: "Girl");
        Tap(0, 1);
        Give(100);
        Run("click Clicker:1", "click Upgrade2:1");

        // The first game logs its gender, and tapping, buying and upgrading each play their own
        // sound and send their own event.
        Assert.True(Logged("Analytics: FirstGame {gender: girl}"));
        Assert.True(Logged("AudioSource: play click"));
        Assert.True(Logged("AudioSource: play buy"));
        Assert.True(Logged("Analytics: UnlockSocialNetwork {socialNetwork: SphinxBook}"));
        Assert.True(Logged("AudioSource: play upgrade"));
        Assert.True(Logged("Analytics: UpgradeSocialNetwork {upgrade: 1}"));
        Restart();
        Run("wait 1");
        // The second run, started from a kept save, logs no FirstGame event.
        Assert.False(Logged("FirstGame"));
    }

    [Fact]
    public void UpgradesAtTheirCapsCostNothingAndInputToolOverTheNewThresholdPostsAtOnce()
    {
        NewGame();
        // The three stored taps already meet the new threshold of two, so buying the first level
        // posts at once: 5 − 5 + 1 = 1 follower and an empty tap counter.
        Tap(0, 3);
        Give(5);
        Run("click Upgrade1:0");
        Assert.Equal(1, GameManager.Instance.followers);
        Assert.Equal(0, Network(0).currentClicksToGenerateFollowers);

        Give(10000);
        // Clicks past a cap cost nothing: only one more input level, five reach levels and four
        // manager levels are charged, 20 + 310 + 800.
        Run(Enumerable.Repeat("click Upgrade1:0", 3).Concat(Enumerable.Repeat("click Upgrade2:0", 7)).Concat(Enumerable.Repeat("click Upgrade3:0", 6)).ToArray());
        Assert.Equal(1, Network(0).clicksToGenerateFollowers);
        Assert.Equal(5, Network(0).upgrade2Level);
        Assert.Equal(4, Network(0).upgrade3Level);
        Assert.Equal(500, Network(0).autoClickTime);
        Assert.Equal(10000 - 20 - 310 - 800, GameManager.Instance.followers, 0);
    }
}
