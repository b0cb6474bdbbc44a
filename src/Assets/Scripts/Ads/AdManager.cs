/*
 * Manages ads. On Start it initialises the ad SDK, loads a rewarded video and registers a
 * listener. When a video completes, the listener grants the booster stored in the booster field
 * and turns off interstitials for the rest of the session. It also reads a saved opt-out flag and
 * then downloads interstitial timing from the server, keeping the defaults if the request fails.
 * After that, ShowInterstitial reschedules itself every time seconds until IntercitialPerSession
 * reaches zero, so the number of calls equals the starting count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AdManager : MonoBehaviourSingletonPersistent<AdManager>
{
    /// <summary>
    /// Endpoint whose JSON "Data" array may override time and PerSession.
    /// </summary>
    public const string url = "http://server.example/TrendingPharaoh/php/InterstitialData.php";

    /// <summary>
    /// Set by DemandRewaredVideo before the video is shown; the display listener reads it later to
    /// decide which boost to grant.
    /// </summary>
    public BoosterType booster;    
    public GameObject PanelActivityP;
    public GameObject PanelActivityL;

    /// <summary>
    /// Cleared for the rest of the session once a rewarded video is completed; checked before
    /// scheduling and before each show.
    /// </summary>
    public bool showIntercitialsSession = true;
    private bool showIntecitialsPermanent = true;
    /// <summary>
    /// Seconds between interstitials, and the upper bound of the random first delay.
    /// </summary>
    private float time = 120;
    /// <summary>
    /// Number of ShowInterstitial calls left this session; each call decrements it, even when the
    /// ad is suppressed.
    /// </summary>
    private int IntercitialPerSession = 4;


    void Start()
    {
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZIncentivizedAd.Fetch();

        // Runs for every display state; the states not matched below only refetch and hide the
        // panels.
        Heyzap.HZIncentivizedAd.AdDisplayListener listner = delegate (string adState, string adTag)
        {
            // Fetches the next video at once so that a later DemandRewaredVideo can find one
            // available.
            Heyzap.HZIncentivizedAd.Fetch();
            
            if (adState.Equals("incentivized_result_complete"))
            {
                switch (Instance.booster)
                {
                    case BoosterType.Tapper:
                        BoostersManager.Instance.ActivateClicksBoost();
                        Instance.showIntercitialsSession = false;
                        break;
                    case BoosterType.Followers:
                        BoostersManager.Instance.ActivateFollowersBoost();
                        Instance.showIntercitialsSession = false;
                        break;
                    case BoosterType.Managers:
                        BoostersManager.Instance.ActivateManagersBoost();
                        Instance.showIntercitialsSession = false;
                        break;
                }

                Debug.Log("AdManager: Incentivized video rewared SUCCESS");
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                Debug.Log("AdManager: Incentivized video rewared imcomplete");
            }

            // Clears the loading indicators whatever the result was.
            Handheld.StopActivityIndicator();
            PanelActivityL.SetActive(false);
            PanelActivityP.SetActive(false);
        };


        Heyzap.HZIncentivizedAd.SetDisplayListener(listner);

        // Defaults to 1, so interstitials stay on until DisableInterstitialPermanent saves 0.
        showIntecitialsPermanent = PlayerPrefs.GetInt("ShowIntercitials", 1) > 0;

        GetIntercitialData();
       
    }

    public void GetIntercitialData()
    {
        WWW www = new WWW(url);

        Debug.Log("AdManager: Running query building list");
        StartCoroutine(WaitForRequest(www));
    }

    /// <summary>
    /// Reads the "time" and "PerSession" keys from each object in "Data", then schedules the first
    /// interstitial. For example, with time 120 and PerSession 4, it fires after a random 10–120 s,
    /// and three more follow at 120 s intervals.
    /// </summary>
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            JSONObject json = new JSONObject(www.text);

            JSONObject jsonData = json.GetField("Data");
            if (jsonData != null && jsonData.IsArray)
            {
                foreach (JSONObject data in jsonData.list)
                {
                    if (data.type == JSONObject.Type.OBJECT)
                    {

                        for (int i = 0; i < data.list.Count; i++)
                        {
                            JSONObject value = data.list[i];
                            switch (data.keys[i])
                            {
                                case "time":
                                    time = Convert.ToInt32(value.str);
                                    Debug.Log("AdManager: Reading time: " + time);
                                    break;
                                case "PerSession":
                                    IntercitialPerSession = Convert.ToInt32(value.str);
                                    Debug.Log("AdManager: Reading Intercitial per session: " + IntercitialPerSession);
                                    break;
                            }

                        }
                    }

                }
            }
        }
        else
        {
            Debug.Log("AdManager: Error reciving information from server, using default values");
        }
        // This runs whether or not the download succeeded, so the default timing still applies.
        if (showIntercitialsSession && showIntecitialsPermanent && IntercitialPerSession > 0)
            Invoke("ShowInterstitial", UnityEngine.Random.Range(10, time));
    }

    public void DemandRewaredVideo(BoosterType booster)
    {
        this.booster = booster;

        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Show();
            Debug.Log("AdManager: Showing Rewared Video");
        }
        else
        {
            Debug.Log("AdManager: Rewared video no available");
        }
    }

    /// <summary>
    /// When interstitials are off, the counter still drops and the chain continues, but nothing is
    /// shown.
    /// </summary>
    public void ShowInterstitial()
    {   
        Debug.Log("AdManager: Preparing Interstitial");
        if (showIntercitialsSession && showIntecitialsPermanent)
        {
            Heyzap.HZInterstitialAd.Show();
            Debug.Log("AdManager: Showed Interstitial");
        }

        IntercitialPerSession--;
        if (IntercitialPerSession > 0)
        {
            Debug.Log("AdManager: Invoking new Interstitial");
            Invoke("ShowInterstitial", time);
        }

    }

    public void DisableInterstitialPermanent()
    {
        Debug.Log("AdManager: Disable Interstitial");
        // Saved so that the Start check at the next launch keeps interstitials off.
        PlayerPrefs.SetInt("ShowIntercitials", 0);
        this.showIntecitialsPermanent = false;
    }
}
