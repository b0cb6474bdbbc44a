/*
 * Wraps the Facebook SDK for three social actions: posting an image with a message, posting the
 * player's score, and fetching app scores for a friends leaderboard. Start initializes the SDK
 * once. Each public action first checks that the SDK is ready. If the logged-in token already
 * holds the needed permission, it calls the Graph API directly; otherwise it asks for a login with
 * that permission and continues from the matching login callback. Graph results end up in
 * lastResponse and lastResponseTexture, while friend scores are handed to LeaderboardManager.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class FacebookManager : MonoBehaviourSingletonPersistent<FacebookManager>
{
    string lastResponse = string.Empty;
    string ApiQuery = string.Empty;
    /// <summary>
    /// Set when an upload starts and cleared in AuthCallbackPost, so PostPhoto ignores new requests
    /// while one upload is in flight.
    /// </summary>
    bool sharingImage;

    private void Start()
    {
        // ActivateApp runs on both paths: here when the SDK is already ready, or from InitCallback
        // after a fresh FB.Init.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    #region PostPhoto([byte[] image, string textToPost])

    /// <summary>
    /// Does nothing and reports nothing if a share is already running or the SDK is not
    /// initialized, so callers can check SharingImage first.
    /// </summary>
    public void PostPhoto(byte[] image, string textToPost)
    {
        if (!sharingImage && FB.IsInitialized)
        {
            // Stored before any login prompt because ShareImageShot reads these fields, possibly
            // later from AuthCallback.
            this.image = image;
            this.textToPost = textToPost;

            if (FB.IsLoggedIn && CheckPermissions("publish_actions"))
            {
                ShareImageShot();
            }
            else
            {
                // publish_actions is requested through the publish-permission login, unlike the
                // read login used in GetFriendsScore.
                permisions = new List<string> { "publish_actions" };
                FB.LogInWithPublishPermissions(permisions, AuthCallback);
            }
        }
    }

    /// <summary>
    /// permisions holds the last list requested at login; aToken is refreshed by each login
    /// callback and by CheckPermissions.
    /// </summary>
    List<string> permisions;
    AccessToken aToken;
    byte[] image;
    string textToPost;
    /// <summary>
    /// Shares only if the new token lists publish_actions. If the user logs in but declines it,
    /// nothing is posted and sharingImage stays false, so PostPhoto can be called again.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
                if (perm == "publish_actions")
                {
                    ShareImageShot();
                    break;
                }
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    private void ShareImageShot()
    {
        // Set before the upload so later PostPhoto calls are blocked until AuthCallbackPost clears
        // it.
        sharingImage = true;

        string path = Path.Combine(Application.persistentDataPath, "Trending Pharaoh Post");
        // Writes the bytes to a fixed file name under persistentDataPath, replacing any earlier
        // copy. An IO exception here stops the method before the upload with sharingImage already
        // true.
        File.WriteAllBytes(path, image);

        var wwwForm = new WWWForm();
        // The Graph request to me/photos carries the image as the multipart field "image" and the
        // caption as "message".
        wwwForm.AddBinaryData("image", image, "InteractiveConsole.png");
        wwwForm.AddField("message", textToPost);

        FB.API("me/photos", HttpMethod.POST, AuthCallbackPost, wwwForm);
    }

    Texture2D lastResponseTexture;
    private void AuthCallbackPost(IGraphResult result)
    {
        // Cleared for both success and error, so a failed post does not block later shares.
        sharingImage = false;
        lastResponseTexture = null;
        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!ApiQuery.Contains("/picture"))
        {
            // A non-error result keeps the raw response text unless ApiQuery contains "/picture",
            // in which case the texture is kept instead.
            lastResponse = "Success Response:\n" + result.RawResult;
        }
        else
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response:\n";
        }
    }

    #endregion

    #region SaveScore()

    /// <summary>
    /// With permission already granted, this enables periodic saving in GameManager, posts the
    /// current score, and stores the opt-in so GameManager restores EnabledSaveScore on the next
    /// start.
    /// </summary>
    public void SaveScore()
    {
        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn && CheckPermissions("publish_actions"))
            {
                MonoBehaviourSingleton<GameManager>.Instance.EnabledSaveScore = true;
                SaveScoresAPIGraph();
                PlayerPrefs.SetInt("FacebookSaveScore", 1);
            }
            else
            {
                permisions = new List<string> { "publish_actions" };
                FB.LogInWithPublishPermissions(permisions, AuthCallbackScores);
            }
        }
    }

    /// <summary>
    /// Runs the same three steps as SaveScore's direct path, but only if the granted permissions
    /// include publish_actions.
    /// </summary>
    void AuthCallbackScores(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
                if (perm == "publish_actions")
                {
                    MonoBehaviourSingleton<GameManager>.Instance.EnabledSaveScore = true;
                    SaveScoresAPIGraph();
                    PlayerPrefs.SetInt("FacebookSaveScore", 1);
                    break;
                }
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    private void SaveScoresAPIGraph()
    {
        var wwwForm = new WWWForm();
        // The score sent is GameManager.followers as text; for example, 1500.0 is sent as "1500".
        wwwForm.AddField("score", MonoBehaviourSingleton<GameManager>.Instance.followers.ToString());
        FB.API("me/scores", HttpMethod.POST, Callback, wwwForm);
    }

    #endregion

    #region GetFriendsScore()

    public void GetFriendsScore()
    {
        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn && CheckPermissions("user_friends"))
            {
                GetFriends();
            }
            else
            {
                permisions = new List<string> { "user_friends" };
                FB.LogInWithReadPermissions(permisions, AuthCallbackLeaderboar);
            }
        }
    }

    /// <summary>
    /// A cancelled login still passes an empty list so the leaderboard table gets built; a login
    /// that lacks user_friends builds nothing.
    /// </summary>
    private void AuthCallbackLeaderboar(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
                if (perm == "user_friends")
                {
                    GetFriends();
                    break;
                }
            }
        }
        else
        {
            Debug.Log("User cancelled login");
            MonoBehaviourSingleton<LeaderboardManager>.Instance.CreateTableFriendsScore(new List<UserScore>());
        }
    }

    void GetFriends()
    {
        FB.API("app/scores", HttpMethod.GET, AuthCallbackFriends);
    }

    void AuthCallbackFriends(IGraphResult result)
    {
        if (FB.IsLoggedIn)
        {
            List<UserScore> scores = new List<UserScore>();

            object data = null;
            // A null dictionary, a missing "data" key or a non-list value all yield null, which
            // produces an empty table.
            var results = result.ResultDictionary != null && result.ResultDictionary.TryGetValue("data", out data) ? data as List<object> : null;

            if (results != null)
            {
                foreach (var item in results)
                {
                    var score = new UserScore();
                    // Entries are cast directly, so an entry missing user, id, name or score
                    // throws here and the table is never built.
                    var entry = (Dictionary<string, object>)item;
                    var user = (Dictionary<string, object>)entry["user"];
                    score.ID = (string)user["id"];
                    score.name = (string)user["name"];
                    score.score = System.Convert.ToDouble(entry["score"]);
                    scores.Add(score);
                }
            }

            MonoBehaviourSingleton<LeaderboardManager>.Instance.CreateTableFriendsScore(scores);
        }
        else
        {
            Debug.Log("User cancelled login");
            MonoBehaviourSingleton<LeaderboardManager>.Instance.CreateTableFriendsScore(new List<UserScore>());
        }
    }

    #endregion

    /// <summary>
    /// True only when logged in and the current token lists this exact, case-sensitive permission
    /// name; it also refreshes aToken as a side effect.
    /// </summary>
    private bool CheckPermissions(string permision)
    {
        bool permissionFound = false;
        if (FB.IsLoggedIn)
        {
            aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                if (perm == permision)
                {
                    permissionFound = true;
                    break;
                }
            }
        }

        if (permissionFound)
        {
            return true;
        }
        else
        {
            Debug.Log("Missing permision " + permision);
            return false;
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// The SDK calls this when its own UI covers or uncovers the game; showing the game again sets
    /// timeScale to 1 whatever it was before.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Handles the score post the same way AuthCallbackPost handles results, but leaves
    /// sharingImage untouched.
    /// </summary>
    private void Callback(IGraphResult result)
    {
        lastResponseTexture = null;
        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!ApiQuery.Contains("/picture"))
        {
            lastResponse = "Success Response:\n" + result.RawResult;
        }
        else
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response:\n";
        }
    }

    public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

    /// <summary>
    /// Lets callers avoid starting a second PostPhoto while an upload is pending.
    /// </summary>
    public bool SharingImage { get { return sharingImage; } }
}
