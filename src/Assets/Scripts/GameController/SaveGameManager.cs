/*
 * Saves the player's progress to PlayerPrefs and restores it, including followers earned while the
 * app was closed. The S, D and R keys save, delete and reset. Losing focus and quitting save, and
 * regaining focus reloads. The initialLoadCompleted flag ties these together: saveGame writes
 * nothing until loadGame has run with a non-empty social network list, so a blank state never
 * overwrites a stored save. The focus handler reloads only after such a load, so the first
 * loadGame call has to come from outside this class. Each network's values are stored under its
 * socialNetworkName joined to a field name.
 */
using UnityEngine;
using System;

public class SaveGameManager : MonoBehaviourSingleton<SaveGameManager> {

    #region variables
    /// <summary>
    /// Mirrors the "savedGame" PlayerPrefs flag; it is refreshed by saveGame, loadGame, resetGame
    /// and the delete key.
    /// </summary>
    public bool savedGame = false;
    /// <summary>
    /// Unix time in seconds of the last save, as read back by loadGame or resetGame.
    /// </summary>
    public double savedGameTime = 0;
    /// <summary>
    /// Gate for saveGame and for reloading on focus; only loadGame sets it true, and the delete key
    /// clears it.
    /// </summary>
    private bool initialLoadCompleted = false;
    /// <summary>
    /// Unix epoch; times are stored as UTC seconds since it, so elapsed time between sessions does
    /// not depend on the device's time zone.
    /// </summary>
    private readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    #endregion

    #region MonoBehaivour Methods
    private void Update()
    {
        //S key save. 
        if (Input.GetKeyDown(KeyCode.S))
        {
            saveGame();
        }

        //D key. Remove save game.
        if (Input.GetKeyDown(KeyCode.D))
        {
            // Only acts when a save is known to exist. PlayerPrefs.DeleteAll clears every key, not
            // just the ones written here. Clearing initialLoadCompleted blocks saveGame, including
            // the automatic saves on focus loss and quit, so the deleted save is not written
            // straight back before loadGame runs again.
            if (savedGame)
            {
                Debug.Log("Saved game deleted");
                savedGame = false;
                savedGameTime = 0;
                PlayerPrefs.DeleteAll();
                initialLoadCompleted = false;
            }
        }

        //R key. Reset game
        if (Input.GetKeyDown(KeyCode.R))
        {
            resetGame();
        }

        
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Debug.Log("la app no esta en background");
            //only need if we start from opening the app
            if (initialLoadCompleted)
            {
                // Reloading on return also adds the offline follower gains for the time spent in
                // the background, since saveGame stamped the time when focus was lost.
                loadGame();
            }
        }
        else
        {
            Debug.Log("la app esta en background");
            saveGame();
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("la app se cierra");
        saveGame();
    }
    #endregion

    #region SaveLoadManagement
    public void saveGame()
    {
        // Both the load gate and a non-empty network list are required; otherwise the call
        // silently does nothing.
        if (initialLoadCompleted && MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList != null && MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList.Count > 0)
        {
            // Timestamp taken once and stored below; loadGame subtracts it from the current time
            // to get the seconds away.
            double currentTime = (DateTime.UtcNow - Jan1st1970).TotalSeconds;

            //global saves
            PlayerPrefs.SetInt("savedGame", 1);
            savedGame = true;
            PlayerPrefs.SetString("gender", MonoBehaviourSingleton<GameManager>.Instance.gender.ToString());
            PlayerPrefs.SetString("namePlayer", MonoBehaviourSingleton<GameManager>.Instance.namePlayer);
            // Doubles and longs are stored as strings and read back with double.Parse or
            // long.Parse in loadGame, so any change to a key or format here must be matched there.
            PlayerPrefs.SetString("followers", MonoBehaviourSingleton<GameManager>.Instance.followers.ToString());
            PlayerPrefs.SetString("savedGameTime", currentTime.ToString());

            //socialnetwork saving
            foreach (Transform socialNetworkTransform in MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList)
            {
                SocialNetworkScript socialNetwork = socialNetworkTransform.GetComponent<SocialNetworkScript>();

                // Keys are the network name plus the field name, so two networks sharing a
                // socialNetworkName would overwrite each other's entries.
                PlayerPrefs.SetInt(socialNetwork.socialNetworkName + "socialNetworkDiscovered", socialNetwork.socialNetworkDiscovered ? 1 : 0);
                PlayerPrefs.SetInt(socialNetwork.socialNetworkName + "socialNetworkActive", socialNetwork.socialNetworkActive ? 1 : 0);
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "clicksToGenerateFollowers", socialNetwork.clicksToGenerateFollowers.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "currentClicksToGenerateFollowers", socialNetwork.currentClicksToGenerateFollowers.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "followersPerPost", socialNetwork.followersPerPost.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "autoClickTime", socialNetwork.autoClickTime.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "upgrade1Level", socialNetwork.upgrade1Level.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "upClicksCost", socialNetwork.upClicksCost.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "upgrade2Level", socialNetwork.upgrade2Level.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "upFollowersCost", socialNetwork.upFollowersCost.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "upgrade3Level", socialNetwork.upgrade3Level.ToString());
                PlayerPrefs.SetString(socialNetwork.socialNetworkName + "upManagersCost", socialNetwork.upManagersCost.ToString());
            }
        }
    }

    public void loadGame()
    {
        if (MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList != null && MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList.Count > 0)
        {
            // Set before the savedGame check, so a fresh game with no save still enables later
            // saves.
            initialLoadCompleted = true;

            // PlayerPrefs.GetInt returns 0 for an absent key, so a device that has never saved
            // takes the new-game branch.
            savedGame = PlayerPrefs.GetInt("savedGame") == 1 ? true : false;
            if (savedGame)
            {
                // Only the exact text "boy" gives Gender.boy; any other stored value gives girl.
                if (PlayerPrefs.GetString("gender") == "boy")
                {
                    MonoBehaviourSingleton<GameManager>.Instance.gender = Gender.boy;
                }
                else
                {
                    MonoBehaviourSingleton<GameManager>.Instance.gender = Gender.girl;
                }

                MonoBehaviourSingleton<GameManager>.Instance.namePlayer = PlayerPrefs.GetString("namePlayer");
                MonoBehaviourSingleton<GameManager>.Instance.followers = double.Parse(PlayerPrefs.GetString("followers"));
                savedGameTime = double.Parse(PlayerPrefs.GetString("savedGameTime"));

                double currentTime = (DateTime.UtcNow - Jan1st1970).TotalSeconds;
                // Seconds the game was closed or in the background, used for the offline gains
                // below.
                double secondsSinceLastSaveGame = currentTime - savedGameTime;

                foreach (Transform socialNetworkTransform in MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList)
                {
                    SocialNetworkScript socialNetwork = socialNetworkTransform.GetComponent<SocialNetworkScript>();
                    socialNetwork.socialNetworkDiscovered = PlayerPrefs.GetInt(socialNetwork.socialNetworkName + "socialNetworkDiscovered") == 1 ? true : false;
                    socialNetwork.socialNetworkActive = PlayerPrefs.GetInt(socialNetwork.socialNetworkName + "socialNetworkActive") == 1 ? true : false;
                    socialNetwork.clicksToGenerateFollowers = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "clicksToGenerateFollowers"));
                    socialNetwork.currentClicksToGenerateFollowers = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "currentClicksToGenerateFollowers"));
                    socialNetwork.followersPerPost = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "followersPerPost"));
                    socialNetwork.autoClickTime = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "autoClickTime"));
                    socialNetwork.upgrade1Level = long.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "upgrade1Level"));
                    socialNetwork.upClicksCost = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "upClicksCost"));
                    socialNetwork.upgrade2Level = long.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "upgrade2Level"));
                    socialNetwork.upFollowersCost = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "upFollowersCost"));
                    socialNetwork.upgrade3Level = long.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "upgrade3Level"));
                    socialNetwork.upManagersCost = double.Parse(PlayerPrefs.GetString(socialNetwork.socialNetworkName + "upManagersCost"));

                    // Only networks with at least one level of upgrade 3 earn followers while
                    // away.
                    if (socialNetwork.upgrade3Level > 0)
                    {
                        // autoClickTime is in milliseconds. For example, 600 s away with
                        // autoClickTime 2000 gives 600 / 2 = 300 clicks. With
                        // clicksToGenerateFollowers 10 that makes 30 posts, and with
                        // followersPerPost 5 it makes 150 new followers.
                        double newClicks = secondsSinceLastSaveGame / (socialNetwork.autoClickTime / 1000);
                        Debug.Log("   "+newClicks+ " nuevos clicks");
                        double newPosts = newClicks / socialNetwork.clicksToGenerateFollowers;
                        Debug.Log("   "+newPosts + " nuevos posts");
                        double newFollowers = newPosts * socialNetwork.followersPerPost;
                        Debug.Log("   "+newFollowers + " nuevos followers");
                        // Formatting with "N0" and parsing back rounds the gain to a whole number
                        // of followers.
                        newFollowers = Double.Parse(newFollowers.ToString("N0"));
                        MonoBehaviourSingleton<GameManager>.Instance.followers += newFollowers;
                        // Leftover clicks that did not complete a post carry over. With 4 current
                        // clicks plus 300 new ones and 10 clicks per post, the result is 304 % 10
                        // = 4.
                        socialNetwork.currentClicksToGenerateFollowers = (socialNetwork.currentClicksToGenerateFollowers + newClicks) % socialNetwork.clicksToGenerateFollowers;
                    }
                }
            }
            else
            {
                Debug.Log("New game. Default values.");
            }
        }
    }

    /// <summary>
    /// Restarts progress but keeps the stored gender and name. It only changes the in-memory state
    /// and writes nothing to PlayerPrefs; the next saveGame stores the reset values.
    /// </summary>
    public void resetGame()
    {
        bool firstSocialNetwork = true;
        // Resetting happens only when a save exists; otherwise only a log line is written.
        savedGame = PlayerPrefs.GetInt("savedGame") == 1 ? true : false;

        if (savedGame)
        {
            Debug.Log("Reset game....");

            if (PlayerPrefs.GetString("gender") == "boy")
            {
                MonoBehaviourSingleton<GameManager>.Instance.gender = Gender.boy;
            }
            else
            {
                MonoBehaviourSingleton<GameManager>.Instance.gender = Gender.girl;
            }

            MonoBehaviourSingleton<GameManager>.Instance.namePlayer = PlayerPrefs.GetString("namePlayer");
            MonoBehaviourSingleton<GameManager>.Instance.followers = 0;
            savedGameTime = double.Parse(PlayerPrefs.GetString("savedGameTime"));

            double currentTime = (DateTime.UtcNow - Jan1st1970).TotalSeconds;
            // Elapsed time is computed only for the log below; the reset does not use it.
            double secondsSinceLastSaveGame = currentTime - savedGameTime;

            Debug.Log("Seconds since last save game " + secondsSinceLastSaveGame);

            foreach (Transform socialNetworkTransform in MonoBehaviourSingleton<GameManager>.Instance.socialNetworkList)
            {
                SocialNetworkScript socialNetwork = socialNetworkTransform.GetComponent<SocialNetworkScript>();
                Debug.Log("Loading social network " + socialNetwork.socialNetworkName);
                socialNetwork.socialNetworkDiscovered = false;
                socialNetwork.socialNetworkActive = false;
                // Adds a CanvasGroup to a network that lacks one.
                if (socialNetwork.GetComponent<CanvasGroup>() == null)
                {
                    socialNetwork.gameObject.AddComponent<CanvasGroup>();
                }
                // Stopping the network's coroutines and clearing isAutoClickRunning together halt
                // any automatic clicking from earlier upgrades.
                socialNetwork.StopAllCoroutines();
                socialNetwork.isAutoClickRunning = false;

                // The first network in socialNetworkList is the only one left discovered and
                // active after a reset.
                if (firstSocialNetwork)
                {
                    socialNetwork.socialNetworkDiscovered = true;
                    socialNetwork.socialNetworkActive = true;
                    firstSocialNetwork = false;
                }

                // Click and follower values and all three costs return to the network's configured
                // initial values, while the levels and autoClickTime go to zero.
                socialNetwork.clicksToGenerateFollowers = socialNetwork.upClicksValueInitial;
                socialNetwork.currentClicksToGenerateFollowers = 0;
                socialNetwork.followersPerPost = socialNetwork.upFollowersValueInitial;
                socialNetwork.autoClickTime = 0;
                socialNetwork.upgrade1Level = 0;
                socialNetwork.upClicksCost = socialNetwork.upClicksCostInitial;
                socialNetwork.upgrade2Level = 0;
                socialNetwork.upFollowersCost = socialNetwork.upFollowersCostInitial;
                socialNetwork.upgrade3Level = 0;
                socialNetwork.upManagersCost = socialNetwork.upManagersCostInitial;
            }
        }
        else
        {
            Debug.Log("Reset game. Default values.");
        }
    }
    #endregion
}
