// Stand-in for Twitter Kit for Unity (TwitterKit.Unity), the service TwitterPost posts through: LogIn logs a test
// user in; Compose tweets an image file and reports the tweet id, or a failure when the file is missing.
using System;
using System.IO;
using UnityEngine;

namespace TwitterKit.Unity;

public class TwitterSession { }

public class ApiError { public string message; }

public static class Twitter
{
    static long lastTweetId;

    public static TwitterSession Session { get; private set; }

    public static void Init() => Debug.Log("Twitter: initialized");

    public static void LogIn(Action<TwitterSession> success, Action<ApiError> failure)
    {
        Session = new TwitterSession();
        Debug.Log("Twitter: logged in as the test user");
        success?.Invoke(Session);
    }

    public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
        Action<string> success, Action<ApiError> failure, Action cancel)
    {
        string path = Uri.TryCreate(imageUri, UriKind.Absolute, out Uri uri) && uri.IsFile ? uri.LocalPath : imageUri;
        if (!File.Exists(path))
        {
            Debug.Log("Twitter: no image file at " + imageUri);
            failure?.Invoke(new ApiError { message = "image file not found: " + imageUri });
            return;
        }
        string id = (++lastTweetId).ToString();
        Debug.Log("Twitter: tweet " + id + ": " + text + " " + string.Join(" ", hashtags ?? new string[0]) + " [" + path + "]");
        success?.Invoke(id);
    }
}
