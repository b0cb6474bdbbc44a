/*
 * Drives the menu, options, boost, leaderboard and restore panels, which come in portrait and
 * landscape copies that the methods switch together. Button handlers open or close panels, toggle
 * the saved audio setting, request rewarded videos or store purchases, and start a friend-score
 * fetch. When a boost is granted, BoostEnabled closes the menus, shows the reward box for that
 * booster and starts a timer coroutine. The timer waits until CloseRewaredBox clears
 * rewaredBoxOpened. Closing the box also starts the matching effect through BoostersManager, using
 * the type that OpenRewaredBox stored in boxType.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ShopsAndMenus : MonoBehaviourSingleton<ShopsAndMenus>
{
    public Purchaser purchaser;

    public GameObject menuObj;
    public GameObject optionsObj;
    public GameObject boostObj;

    public GameObject menuObjLandscape;
    public GameObject optionsObjLandscape;
    public GameObject boostObjLandscape;

    public GameObject leaderboardsObjPortrait;
    public GameObject leaderboardsObjLandscape;



    public Image soundButton;
    public Image soundButtonLandscape;

    public Sprite soundOn, soundOff;

    public Button buttonBoostPortrait, buttonBoostLandscape;
    public Image buttonTimerLandscape, buttonTimerPortrait;

    public GameObject animationBoostL, animationBoostP;

    public GameObject boxBoostP,boxBoostL;

    public Text textBoxBoostP, textBoxBoostL, textBoxBoostDescriptionP, textBoxBoostDescriptionL;

    public Image imageBoxBoostP , imageBoxBoostL;

    public Sprite[] boostSprites;

    /// <summary>
    /// Set by OpenRewaredBox and cleared by CloseRewaredBox; the Boost coroutine holds its timer
    /// while this is true.
    /// </summary>
    bool rewaredBoxOpened=false;

	public GameObject restoreWindowL  ,restoreWindowP ;

    public GameObject PanelActivityP, PanelActivityL;

    public void OpenOptions()
    {
       
        menuObj.SetActive(true);
        optionsObj.SetActive(true);
        boostObj.SetActive(false);

         menuObjLandscape.SetActive(true);
        optionsObjLandscape.SetActive(true);
        boostObjLandscape.SetActive(false);


		// AudioOn defaults to 1, so with nothing saved the button shows Sound On; any value above
		// zero counts as on.
		if(PlayerPrefs.GetInt ("AudioOn", 1) > 0){
			soundButton.sprite = soundOn;
			soundButtonLandscape.sprite = soundOn;
			soundButton.GetComponentInChildren<Text> ().text="Sound On";
			soundButtonLandscape.GetComponentInChildren<Text> ().text="Sound On";
		}else{
			soundButton.sprite = soundOff;
			soundButtonLandscape.sprite = soundOff;
			soundButton.GetComponentInChildren<Text> ().text="Sound Off";
			soundButtonLandscape.GetComponentInChildren<Text> ().text="Sound Off";
		}

    }
    public void OpenBoost()
    {
       
        menuObj.SetActive(true);
        optionsObj.SetActive(false);
        boostObj.SetActive(true);


         menuObjLandscape.SetActive(true);
        optionsObjLandscape.SetActive(false);
        boostObjLandscape.SetActive(true);
    }

    /// <summary>
    /// Besides the menu copies, this also hides both leaderboard panels, which OpenOptions and
    /// OpenBoost leave as they are.
    /// </summary>
    public void CloseMenu()
    {
       
        menuObj.SetActive(false);
        optionsObj.SetActive(false);
        boostObj.SetActive(false);

        menuObjLandscape.SetActive(false);
        optionsObjLandscape.SetActive(false);
        boostObjLandscape.SetActive(false);

        leaderboardsObjPortrait.SetActive(false);
        leaderboardsObjLandscape.SetActive(false);
    }

    /// <summary>
    /// Flips the saved AudioOn flag and applies it at once: the off branch pauses the listener and
    /// sets volume to 0, while the on branch unpauses it and restores volume 1. Both button copies
    /// get the new sprite and label.
    /// </summary>
    public void AudioButton()
    {
        if(PlayerPrefs.GetInt("AudioOn", 1) > 0)
        {
            soundButton.sprite = soundOff;
            soundButtonLandscape.sprite =soundOff;
            PlayerPrefs.SetInt("AudioOn", 0);
            AudioListener.pause = true;
            AudioListener.volume = 0;
            soundButton.GetComponentInChildren<Text>().text = "Sound Off";
            soundButtonLandscape.GetComponentInChildren<Text>().text = "Sound Off";
        }
        else{
            soundButton.sprite =soundOn;
            soundButtonLandscape.sprite =soundOn;
            PlayerPrefs.SetInt("AudioOn", 1);
            AudioListener.pause = false;
            AudioListener.volume = 1;
            soundButton.GetComponentInChildren<Text>().text = "Sound On";
            soundButtonLandscape.GetComponentInChildren<Text>().text = "Sound On";
        }
	}

    public void Leaderboards()
    {
       Debug.Log("Leaderboards");
    }

    public void FriendsLeaderboards()
    {
        Debug.Log("Friends Leaderboards");
        leaderboardsObjPortrait.SetActive(true);
        leaderboardsObjLandscape.SetActive(true);

        LeaderboardManager.Instance.GetFriendScore();
    }

    /// <summary>
    /// Each WatchVideoBooster method requests a rewarded video for one booster type, shows both
    /// activity panels with the large device spinner, and logs an ad-boost analytics event. The
    /// three differ only in the BoosterType they pass.
    /// </summary>
    public void WatchVideoBooster1()
    {
        Debug.Log("Video 1");
		AdManager.Instance.DemandRewaredVideo (BoosterType.Tapper);
        // The style is set before StartActivityIndicator, so the spinner appears with that style.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        PanelActivityL.SetActive(true);
        PanelActivityP.SetActive(true);
        Handheld.StartActivityIndicator();
        AnalyticsController.Instance.AdBoostEvent(BoosterType.Tapper);
    }
    public void WatchVideoBooster2()
    {
        Debug.Log("Video 2");
		AdManager.Instance.DemandRewaredVideo (BoosterType.Followers);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        PanelActivityL.SetActive(true);
        PanelActivityP.SetActive(true);
        Handheld.StartActivityIndicator();
        AnalyticsController.Instance.AdBoostEvent(BoosterType.Followers);
    }
    public void WatchVideoBooster3()
    {
        Debug.Log("Video 3");
		AdManager.Instance.DemandRewaredVideo (BoosterType.Managers);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        PanelActivityL.SetActive(true);
        PanelActivityP.SetActive(true);
        Handheld.StartActivityIndicator();
        AnalyticsController.Instance.AdBoostEvent( BoosterType.Managers);
    }


    public void RestorePurchases()
	{
		purchaser.RestorePurchases ();
	}


	/// <summary>
	/// The three Buy methods each pass one consumable product type to the purchaser; the trailing
	/// notes name the booster each one buys.
	/// </summary>
	public void BuyBooster1 ()//tap
    {
        Debug.Log("Buy 1");
        purchaser.BuyConsumable(StoreProductsTypes.TapperBoost);
    }
    public void BuyBooster2() //post
    {
        Debug.Log("Buy 2");
        purchaser.BuyConsumable(StoreProductsTypes.PostBoost);
    }
	public void BuyBooster3 () //manager
    {
        Debug.Log("Buy 3");
        purchaser.BuyConsumable(StoreProductsTypes.CMBoost);
    }

	/// <summary>
	/// Order matters here. CloseMenu hides the panels, and OpenRewaredBox sets rewaredBoxOpened and
	/// boxType. Only after that does Boost start, so its first check sees the box open and waits.
	/// The time argument is the timer length in seconds.
	/// </summary>
	public void BoostEnabled( float time ,BoosterType booster)
    {
        CloseMenu();
        OpenRewaredBox(booster);
        StartCoroutine(Boost(time));
    }



	/// <summary>
	/// Waits one frame at a time while the reward box is open. It then refills both timer images
	/// and tweens them linearly to empty over time seconds. For time = 12, fillAmount falls by
	/// about 1/12 each second, and each copy hides its boost animation when its own tween
	/// completes.
	/// </summary>
	IEnumerator Boost(float time)
    {
       
        while(rewaredBoxOpened)
        {
            yield return 0;
        }
		// Killing any running fill tween stops a timer left over from an earlier boost, so its
		// OnComplete cannot later hide the animation this boost has just shown.
		buttonTimerLandscape.DOKill ();
		buttonTimerPortrait.DOKill ();
		buttonTimerPortrait.fillAmount = 1f;
		buttonTimerLandscape.fillAmount = 1f;
        animationBoostL.SetActive(true);
        animationBoostP.SetActive(true);

		buttonTimerLandscape.DOFillAmount (0f, time).SetEase(Ease.Linear).OnComplete(() => 
			{
				animationBoostL.SetActive(false);
				return;
			});
		buttonTimerPortrait.DOFillAmount (0f, time).SetEase(Ease.Linear).OnComplete(() => 
			{
                animationBoostP.SetActive(false);
                return;
			});
        // This wait only keeps the coroutine alive for the timer's length; nothing runs after it.
        yield return new WaitForSeconds(time);
    }


	/// <summary>
	/// Booster type of the box opened last; CloseRewaredBox reads it to choose which effect
	/// coroutine to start.
	/// </summary>
	BoosterType boxType;
    public void OpenRewaredBox( BoosterType type)
	{
		
        rewaredBoxOpened = true;
        boxBoostL.SetActive(true);
        boxBoostP.SetActive(true);

        string name=string.Empty;
        string description=string.Empty;
        // Index 0 is read before the switch, so boostSprites must not be empty. The cases use
        // indices 0 to 2 for standard boosts and 3 to 5 for premium ones, so the array needs six
        // sprites. A type matched by no case keeps this sprite and empty texts.
        Sprite s=boostSprites[0];

		switch (type)
		{
			case BoosterType.Tapper:
			name = "THE TAPPER" ;
			description =  "All taps count x2 (12 seconds)";
                s=boostSprites[0];
                break;
			case BoosterType.TapperPremium:
			name = "SUPER TAPPER" ;
			description =  "All taps count x5 (60 seconds)";
                    s=boostSprites[3];
                    break;
			case BoosterType.Followers:
			name = "THE INFLUENCER" ;
			description =  "Followers won per post x2\n(12 seconds)";
                    s=boostSprites[1];
                    break;
			case BoosterType.FollowersPremium:
			name = "MEGA STAR" ;
			description =  "Followers won per post x5\n(60 seconds)";
                    s=boostSprites[4];
                    break;
			case BoosterType.Managers:
			name = "THE HARDWORKER" ;
			description =  "Community Managers speed x2\n(12 seconds)";
                    s=boostSprites[2];
                    break;
			case BoosterType.ManagersPremium:
			name = "ULTRA COACH" ;
			description =  "Community Managers speed x5\n(60 seconds)";
                    s=boostSprites[5];
                    break;
		}
        textBoxBoostL.text = name;
        textBoxBoostP.text = name;

        textBoxBoostDescriptionL.text=description;
        textBoxBoostDescriptionP.text=description;

        imageBoxBoostL.sprite = s;
        imageBoxBoostP.sprite = s;

        boxType=type;
    }
    /// <summary>
    /// Clearing rewaredBoxOpened releases the waiting Boost coroutine on its next frame. The effect
    /// for boxType then starts. Its coroutine comes from BoostersManager but runs on this
    /// component, so it stops if this object is disabled or destroyed.
    /// </summary>
    public void CloseRewaredBox()
	{
        rewaredBoxOpened = false;
        boxBoostL.SetActive(false);
        boxBoostP.SetActive(false);

			switch (boxType)
			{
				case BoosterType.Tapper:
				StartCoroutine(BoostersManager.Instance. ClicksBoostCoroutine());
					break;
				case BoosterType.TapperPremium:
				StartCoroutine( BoostersManager.Instance.PremiumClicksBoostCoroutine());
					break;
				case BoosterType.Followers:
				StartCoroutine( BoostersManager.Instance.FollowersBoostCoroutine());
					break;
				case BoosterType.FollowersPremium:
				StartCoroutine( BoostersManager.Instance.PremiumFollowersBoostCoroutine());
					break;
				case BoosterType.Managers:
				StartCoroutine( BoostersManager.Instance.ManagersBoostCoroutine());
					break;
				case BoosterType.ManagersPremium:
				StartCoroutine( BoostersManager.Instance.PremiumManagersBoostCoroutine());
					break;
			}
        
    }

	/// <summary>
	/// Both restore window copies stay visible until CloseRestoreWindow hides them.
	/// </summary>
	public void ResponseRestorePurchases(){
		restoreWindowL.SetActive (true);
		restoreWindowP.SetActive (true);
	}

	public void CloseRestoreWindow(){
		restoreWindowL.SetActive (false);
		restoreWindowP.SetActive (false);
	}



}
