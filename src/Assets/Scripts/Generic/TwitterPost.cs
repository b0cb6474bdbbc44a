/*
 * Posts a tweet with a fixed text and hashtag, attaching tweet.png from the persistent data
 * folder, and logs the outcome. Start initialises Twitter Kit; PostTweet logs in first when there
 * is no session, then both paths go through Compose.
 */
using UnityEngine;
using TwitterKit.Unity;

public class TwitterPost : MonoBehaviourSingletonPersistent<TwitterPost>
{
    void Start()
    {
        Twitter.Init();
    }

    public void PostTweet()
    {
        if (Twitter.Session == null)
        {
            Twitter.LogIn(Compose, (ApiError error) => { Debug.Log("TwitterPost: login failed: " + error.message); });
        }
        else
        {
            Compose(Twitter.Session);
        }
    }

    void Compose(TwitterSession session)
    {
        Twitter.Compose(session, Application.persistentDataPath + "/tweet.png", "My latest post in Trending Pharaoh", new string[] { "#TrendingPharaoh" },
            (string tweetId) => { Debug.Log("TwitterPost: tweet sent " + tweetId); },
            (ApiError error) => { Debug.Log("TwitterPost: tweet failed: " + error.message); },
            () => { Debug.Log("TwitterPost: tweet cancelled"); });
    }
}
