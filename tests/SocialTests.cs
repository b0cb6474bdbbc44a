/*
 * Tests the game's social features against a simulated Facebook whose Scores, Photos, GraphDown
 * and RefuseLogin fields each test sets directly. Each test starts with NewGame and drives the
 * game with Run commands ("click", "type", "wait" in simulated seconds). It then checks the
 * simulated Facebook state, the saved PlayerPrefs, the Host log and the two leaderboard tables.
 * Rows turns a table into comparable strings, and Tap produces a given number of posts.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    /// <summary>
    /// The standard eight-byte PNG file signature; shared images and saved files are checked by
    /// comparing their first eight bytes with it.
    /// </summary>
    static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

    // the rows of the leaderboard's table, as "name|score|avatar"
    static string[] Rows(Transform table)
    {
        // Unity's GetComponentsInChildren skips inactive objects by default and returns them in
        // hierarchy order, so this gives the visible rows in display order.
        return table.GetComponentsInChildren<RankingElement>().Select(r => r.text.text + "|" + r.score.text + "|" + r.avatarImage.sprite.name).ToArray();
    }

    void Tap(int posts)
    {
        // Four clicks per post: Tap(2) makes 8 clicks, giving 2 posts and 2 followers, the score
        // the save-score test expects.
        for (int i = 0; i < posts * 4; i++)
        {
            Run("click Clicker:0");
        }
    }

    [Fact]
    public void FriendsButtonListsTheStoredScoresBestFirst()
    {
        NewGame();
        // Scores maps a user id to a (name, score) pair; friend "2" and "3" are seeded before the
        // leaderboard is opened.
        FB.Scores["2"] = ("Bob", 50);
        FB.Scores["3"] = ("Cy", 900);

        Run("click OptionsButton", "click FriendsButton");

        Assert.Contains("LeaderboardTitle: Friends", Run("screen"));
        // Opening the friends board must have logged in with the user_friends permission.
        Assert.Contains("user_friends", AccessToken.CurrentAccessToken.Permissions);
        // Rows are ranked by score, highest first, with a "rank. " prefix, and both orientations
        // show the same rows.
        string[] rows = { "1. Cy|900|AvatarBoy", "2. Bob|50|AvatarBoy" };
        Assert.Equal(rows, Rows(LeaderboardManager.Instance.tableLandscape));
        Assert.Equal(rows, Rows(LeaderboardManager.Instance.tablePortrait));

        // a Graph that fails, then one with no scores: the table is emptied each time
        string[] again = { "click CloseLeaderboard", "click OptionsButton", "click FriendsButton" };
        // With the Graph failing, the rows from the previous opening must not survive.
        FB.GraphDown = true;
        Run(again);
        Assert.Empty(Rows(LeaderboardManager.Instance.tableLandscape));
        FB.GraphDown = false;
        Run(again);
        // The Graph is back but has no scores, and the table must still come out empty rather than
        // keep the two rows just reloaded.
        FB.Scores.Clear();
        Run(again);
        Assert.Empty(Rows(LeaderboardManager.Instance.tableLandscape));
    }

    [Fact]
    public void SaveScorePostsTheFollowersAndRepostsThemEverySixtySecondsAfterARestart()
    {
        NewGame("Ann", "Girl");
        Tap(2);
        // Reopening the friends board after SaveScore reloads the table so the posted score shows
        // up in it.
        Run("click OptionsButton", "click FriendsButton", "click SaveScore", "click CloseLeaderboard", "click OptionsButton", "click FriendsButton");

        Assert.Equal(2, FB.Scores[FB.TestUserId].score);
        // The save-score choice is persisted, which is what lets the repost resume after Restart.
        Assert.Equal(1, PlayerPrefs.GetInt("FacebookSaveScore", 0));
        // The row name comes from the Facebook test user, while the avatar is the one chosen in
        // NewGame.
        Assert.Equal(new[] { "1. Test User|2|AvatarGirl" }, Rows(LeaderboardManager.Instance.tableLandscape));

        // One more post makes 3 followers; after a restart and 61 simulated seconds, the periodic
        // repost must have sent that new total.
        Tap(1);
        Restart();
        Run("wait 61");
        Assert.Equal(GameManager.Instance.followers, FB.Scores[FB.TestUserId].score);
    }

    [Fact]
    public void ShareFacebookPostsTheNewestPostAsAPngWithoutColourTags()
    {
        NewGame();
        // With no post yet, sharing does nothing and does not even log in.
        Run("click ShareFacebook", "wait 1");
        Assert.Empty(FB.Photos);
        Assert.False(Logged("logged in with"));

        Tap(2);
        // The text is read before sharing so the photo's caption can be compared with the post as
        // shown in the game.
        string text = WallWriterPortrait.Instance.GetTargetPost().GetComponent<Post>().message.text;
        Run("click ShareFacebook", "wait 1");

        Assert.Single(FB.Photos);
        Assert.Equal(PngSignature, FB.Photos[0].image.Take(8));
        Assert.StartsWith("<color=#4f90ff>Ann</color> ", text);
        // The caption is the post text with its colour tags removed; the post begins with the
        // player's name in such a tag.
        Assert.Equal(text.Replace("<color=#4f90ff>", "").Replace("</color>", ""), FB.Photos[0].message);
    }

    [Fact]
    public void ShareTwitterSavesTweetPngAndTweetsIt()
    {
        NewGame();
        // data is the folder where the game saves the tweet image.
        string tweet = Path.Combine(data, "tweet.png");
        Run("click ShareTwitter", "wait 1");
        Assert.False(File.Exists(tweet));

        Tap(1);
        Run("click ShareTwitter", "wait 1");

        Assert.Equal(PngSignature, File.ReadAllBytes(tweet).Take(8));
        Assert.True(Logged("TwitterPost: tweet sent"));
    }

    [Fact]
    public void CallPayAsksFacebookForTheTypedProductAndLogsTheUnpaidResult()
    {
        NewGame();
        // The typed product name reaches the pay call, and the simulated Facebook answers with an
        // unpaid, cancelled order.
        Run("type Product sword", "click CallPay", "wait 1");

        Assert.True(Logged("Pay: unpaid: the order of 1 sword was cancelled"));
    }

    [Fact]
    public void MissingPublishPermissionAsksForLoginOnceThenPostsDirectly()
    {
        NewGame();
        Tap(1);
        // Sharing asks for publish_actions and then the friends board asks for user_friends, so
        // the permissions accumulate in that order.
        Run("click ShareFacebook", "wait 1", "click OptionsButton", "click FriendsButton");

        Assert.Equal(new[] { "publish_actions", "user_friends" }, AccessToken.CurrentAccessToken.Permissions);
        Assert.Single(FB.Photos);

        // Login lines logged so far; after another post, SaveScore and a second share must add
        // none.
        int logins = Host.Log.Count(l => l.Contains("logged in with"));
        Tap(1);
        Run("click SaveScore", "click ShareFacebook", "wait 1");
        Assert.Equal(logins, Host.Log.Count(l => l.Contains("logged in with")));
        Assert.Equal(2, FB.Scores[FB.TestUserId].score);
        Assert.Equal(1, PlayerPrefs.GetInt("FacebookSaveScore", 0));
        Assert.Equal(2, FB.Photos.Count);
    }

    [Fact]
    public void RefusedLoginPostsNothingAndLeavesTheTableEmpty()
    {
        NewGame();
        FB.Scores["2"] = ("Bob", 50);
        // Every login is refused, so opening the board, saving the score and sharing must all fail
        // quietly.
        FB.RefuseLogin = true;
        Tap(1);
        Run("click OptionsButton", "click FriendsButton", "click SaveScore", "click ShareFacebook", "wait 1");

        Assert.Empty(Rows(LeaderboardManager.Instance.tableLandscape));
        Assert.True(Logged("User cancelled login"));
        Assert.False(FB.Scores.ContainsKey(FB.TestUserId));
        Assert.Empty(FB.Photos);
        // A refused login turns save-score back off and leaves the stored flag at 0.
        Assert.False(GameManager.Instance.EnabledSaveScore);
        Assert.Equal(0, PlayerPrefs.GetInt("FacebookSaveScore", 0));
    }
}
