/*
 * Runs one clickable network panel in a clicker game. Clicks fill a counter, and each full counter
 * becomes a post that adds followers to GameManager.Instance.followers. Three upgrades lower the
 * clicks per post, raise the followers per post and start a timed auto-click loop. Until the
 * network is unlocked, the panel is greyed out, and a click only spends socialNetworkInitialCost
 * to activate it. Start must run first, because it finds the child objects and adds the
 * CanvasGroup components that later methods read. Update then redraws labels, fills and lock
 * states every frame and calls updateTooltipInfo, which fills the shared tooltip panels for
 * whatever the pointer handlers stored in activeTooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

/// <summary>
/// Holds both the tuning numbers set in the Inspector and the live progress state. The purchase
/// handlers change that state, and Update only reads it.
/// </summary>
public class SocialNetworkScript : MonoBehaviour
{
	public Text ClikerText;
	public Text ClickerFollowers;
	public Image ClickerFollowersIcon;

	public Text UpgradeLV1;
	public Text UpgradeCost1;
	public Text UpgradeClicks1;

	public Text UpgradeLV2;
	public Text UpgradeCost2;
	public Text UpgradeMultiplier2;

	public Text UpgradeLV3;
	public Text UpgradeCost3;
	public Text UpgradeTime3;

	public Image Logo;
	public Image LogoGrey;
	public Image ClickerImage;
	public Image ClickerImageGrey;

	public Image Upgrade1Image;
	public Image Upgrade2Image;
	public Image Upgrade3Image;

	public Text Progress;
	public GameObject ProgressBar;

	public Image coloredButtonUp;
	public Image coloredButtonDown;

	/// <summary>
	/// Fraction of the current post that is complete, from 0 to 1. Update recomputes it every frame
	/// and uses it as the fill amount of both coloured buttons.
	/// </summary>
	public float ProgressPercent;

	/// <summary>
	/// Used as a key in more than one place: it builds the icon resource path, selects the button
	/// sprites from BankButtons, and goes to analytics on unlock.
	/// </summary>
	public string socialNetworkName = "<Name>";

	public bool socialNetworkDiscovered;
	/// <summary>
	/// False until unlockSocialNetwork runs. Nearly every handler checks it, and it chooses which
	/// branch of Update runs.
	/// </summary>
	public bool socialNetworkActive;
	public string socialNetworkColor = string.Empty;
	public double socialNetworkInitialCost;

	/// <summary>
	/// Number of clicks one post needs. Upgrade 1 multiplies it by upClicksValueCoefficient, and
	/// the result is never allowed below upClicksValueCap.
	/// </summary>
	public double clicksToGenerateFollowers;
	/// <summary>
	/// Progress toward the next post. It goes back to 0 whenever it reaches
	/// clicksToGenerateFollowers.
	/// </summary>
	public double currentClicksToGenerateFollowers;
	public double followersPerPost;
	/// <summary>
	/// Auto-click interval in milliseconds; code divides it by 1000 both for display and for
	/// WaitForSeconds.
	/// </summary>
	public double autoClickTime;
	/// <summary>
	/// Set once, when the auto-click coroutine starts, so that Update does not start a second loop
	/// on the next frame.
	/// </summary>
	public bool isAutoClickRunning;

	public GameObject clickerUP;
	public GameObject clickerDOWN;

	public GameObject upgrade1GO;
	public Image upgrade1Locked;
	public Image upgrade1Max;
	public long upgrade1Level;
	public double upClicksCost;
	public float upClicksCostCoefficient;
	public double upClicksCostInitial;
	public double upClicksValueInitial;
	public float upClicksValueCoefficient;
	/// <summary>
	/// Acts as a floor, not a ceiling: clicksToGenerateFollowers is clamped up to this value, and
	/// being equal to it counts as maxed.
	/// </summary>
	public double upClicksValueCap;

	public GameObject upgrade2GO;
	public Image upgrade2Locked;
	public Image upgrade2Max;
	public long upgrade2Level;
	public double upFollowersCost;
	public float upFollowersCostCoefficient;
	public double upFollowersCostInitial;
	public double upFollowersValueInitial;
	public float upFollowersValueCoefficient;
	/// <summary>
	/// Compared with upgrade2Level rather than with a follower amount, so it is the highest level
	/// upgrade 2 can reach.
	/// </summary>
	public double upFollowersValueCap;

	public GameObject upgrade3GO;
	public Image upgrade3Locked;
	public Image upgrade3Max;
	public long upgrade3Level;
	public double upManagersCost;
	public float upManagersCostCoefficient;
	public double upManagersCostInitial;
	public float upManagersValueCoefficient;
	public double upManagersValueInitial;
	/// <summary>
	/// Floor for autoClickTime in milliseconds. Once the interval equals this value, upgrade 3 is
	/// shown as maxed.
	/// </summary>
	public double upManagersValueCap;

	/// <summary>
	/// Records which element the pointer is over. Update reads it every frame through
	/// updateTooltipInfo to choose the tooltip text.
	/// </summary>
	public ActiveTooltip activeTooltip;

	public RectTransform arrow;
	public RectTransform rootClicker;
	public RectTransform rootUpgrade;

	void Start()
	{
		activeTooltip = ActiveTooltip.none;
	
		// transform.Find looks only at direct children by exact name. If any of these children is
		// missing, .gameObject throws here and the rest of setup does not run.
		clickerUP = transform.Find("ClickerUp").gameObject;
		clickerDOWN = transform.Find("ClickerDown").gameObject;
		upgrade1GO = transform.Find("Upgrade1").gameObject;
		// These CanvasGroups are added here because Update, unlockSocialNetwork and the handlers
		// call GetComponent<CanvasGroup> on each upgrade object and use the result without a null
		// check.
		upgrade1GO.AddComponent<CanvasGroup>();
		upgrade2GO = transform.Find("Upgrade2").gameObject;
		upgrade2GO.AddComponent<CanvasGroup>();
		upgrade3GO = transform.Find("Upgrade3").gameObject;
		upgrade3GO.AddComponent<CanvasGroup>();

		Logo.sprite = Resources.Load<Sprite>("Icons/GUI_Icon_" + socialNetworkName);

		coloredButtonUp.sprite = BankButtons.Instance.GetButtonUp (socialNetworkName);
		coloredButtonDown.sprite = BankButtons.Instance.GetButtonDown (socialNetworkName);

		Progress.enabled = false;
		UpgradeCost1.enabled = false;
		UpgradeClicks1.enabled = false;
		UpgradeCost2.enabled = false;
		UpgradeMultiplier2.enabled = false;
		UpgradeCost3.enabled = false;
		UpgradeTime3.enabled = false;
		upgrade1Max.enabled = false;
		upgrade2Max.enabled = false;
		upgrade3Max.enabled = false;

		// Creates a BoostersManager object if no object with that name exists yet. Every boost
		// check in this class reads it through MonoBehaviourSingleton<BoostersManager>.Instance.
		if (GameObject.Find ("BoostersManager") == null) {
			GameObject go = new GameObject ("BoostersManager");
			go.AddComponent<BoostersManager> ();
		}
	}

	void Update()
	{
		if (socialNetworkActive) {
			ClikerText.text = socialNetworkName;
			ClickerFollowers.text = string.Empty + Utils.FormatNumber (followersPerPost, "N0");
		
			// Example: with 3 of 10 clicks done, the fill is 0.3.
			ProgressPercent = (float)(currentClicksToGenerateFollowers / clicksToGenerateFollowers);
			coloredButtonUp.fillAmount = ProgressPercent;
			coloredButtonDown.fillAmount = ProgressPercent;
			Progress.text = currentClicksToGenerateFollowers + "/" + clicksToGenerateFollowers;
			ClickerImageGrey.enabled = false;
			LogoGrey.enabled = false;
			Logo.enabled = true;

			if (upgrade1Level == 0) {
				UpgradeLV1.text = string.Empty;
				UpgradeCost1.text = "Cost " + upClicksCost;
			} else {
				UpgradeLV1.text = "LV" + upgrade1Level;
				// Because the value is clamped to the cap, exact equality is how the maxed state
				// shows up.
				if (clicksToGenerateFollowers == upClicksValueCap) {
					UpgradeCost1.text = "MAX!";
					upgrade1Max.enabled = true;
				} else {
					UpgradeCost1.text = "Next " + upClicksCost;
				}
			}
			UpgradeClicks1.text = "x" + clicksToGenerateFollowers;
			// Lock state follows affordability every frame. The maxed check below comes after it,
			// so a maxed upgrade stays non-interactable even when the player can afford it.
			if (GameManager.Instance.followers < upClicksCost) {
				upgrade1Locked.enabled = true;
				upgrade1GO.GetComponent<CanvasGroup> ().interactable = false;
			} else {
				upgrade1Locked.enabled = false;
				upgrade1GO.GetComponent<CanvasGroup> ().interactable = true;
				// Called on every frame in which upgrade 1 is affordable. How often this has an
				// effect is decided inside TutorialManager.
				TutorialManager.Instance.Tuto3 (this);
			}
			if (clicksToGenerateFollowers == upClicksValueCap) {
				upgrade1Locked.enabled = false;
				upgrade1GO.GetComponent<CanvasGroup> ().interactable = false;
			}

			if (upgrade2Level == 0) {
				UpgradeLV2.text = string.Empty;
				UpgradeCost2.text = "Cost " + upFollowersCost;
			} else {
				UpgradeLV2.text = "LV" + upgrade2Level;
				if (upgrade2Level == upFollowersValueCap) {
					UpgradeCost2.text = "MAX!";
					upgrade2Max.enabled = true;
				} else {
					UpgradeCost2.text = "Next " + upFollowersCost;
				}
			}
			UpgradeMultiplier2.text = "x" + followersPerPost;
			if (GameManager.Instance.followers < upFollowersCost) {
				upgrade2Locked.enabled = true;
				upgrade2GO.GetComponent<CanvasGroup> ().interactable = false;
			} else {
				upgrade2Locked.enabled = false;
				upgrade2GO.GetComponent<CanvasGroup> ().interactable = true;
			}
			if (upgrade2Level == upFollowersValueCap) {
				upgrade2Locked.enabled = false;
				upgrade2GO.GetComponent<CanvasGroup> ().interactable = false;
			}

			// Starts the self-rescheduling auto-click loop the first time upgrade 3 has a level.
			// After that the flag keeps this from running again.
			if (upgrade3Level > 0 && !isAutoClickRunning) {
				Debug.Log ("Start autoclicks " + socialNetworkName);
				isAutoClickRunning = true;
				StartCoroutine (WaitAndClick ((float)autoClickTime));
			}
			if (upgrade3Level == 0) {
				UpgradeLV3.text = string.Empty;
				UpgradeCost3.text = "Cost " + upManagersCost;
			} else {
				UpgradeLV3.text = "LV" + upgrade3Level;
				if (autoClickTime == upManagersValueCap) {
					UpgradeCost3.text = "MAX!";
					upgrade3Max.enabled = true;
				} else {
					UpgradeCost3.text = "Next " + upManagersCost;
				}
			}
			// Converts milliseconds to seconds for the label; for example, 2500 displays as 2.5s.
			UpgradeTime3.text = (autoClickTime / 1000) + "s";
			if (GameManager.Instance.followers < upManagersCost) {
				upgrade3Locked.enabled = true;
				upgrade3GO.GetComponent<CanvasGroup> ().interactable = false;
			} else {
				upgrade3Locked.enabled = false;
				upgrade3GO.GetComponent<CanvasGroup> ().interactable = true;
			}
			if (autoClickTime == upManagersValueCap) {
				upgrade3Locked.enabled = false;
				upgrade3GO.GetComponent<CanvasGroup> ().interactable = false;
			}

		} else {
			// Discovery happens only once: the first frame in which the follower total reaches the
			// unlock cost sets the flag for good and runs Tuto6.
			if (GameManager.Instance.followers >= socialNetworkInitialCost && !socialNetworkDiscovered) {
				socialNetworkDiscovered = true;
				TutorialManager.Instance.Tuto6 (this);
			}

			ClickerImageGrey.enabled = true;
			LogoGrey.enabled = true;
			Logo.enabled = false;
			// Shows the GET prompt only while the network is both discovered and affordable. If
			// followers later drop below the cost, the panel returns to the question-mark
			// placeholder.
			if (socialNetworkDiscovered && GameManager.Instance.followers >= socialNetworkInitialCost) {
				ClikerText.text = "GET";
				ClickerFollowers.text = string.Empty + Utils.FormatNumber (socialNetworkInitialCost, "N0");
				this.ClickerImageGrey.enabled = false;
			} else {
				ClikerText.text = "??????????";
				ClickerFollowers.text = string.Empty;
				this.ClickerImageGrey.enabled = true;
			}
			if (GameManager.Instance.followers >= socialNetworkInitialCost) {
				// Reads a CanvasGroup on this object that Start does not add. unlockSocialNetwork
				// destroys that component only after setting socialNetworkActive, so this branch
				// never runs once it is gone.
				this.GetComponent<CanvasGroup> ().interactable = true;
			} else {
				this.GetComponent<CanvasGroup> ().interactable = false;
			}
			// While the network is locked, all three upgrades are forced to be locked and
			// non-interactable, whatever the follower balance is.
			upgrade1GO.GetComponent<CanvasGroup> ().interactable = false;
			UpgradeLV1.text = string.Empty;
			UpgradeCost1.text = "Cost " + upClicksCost;
			UpgradeClicks1.text = "x" + clicksToGenerateFollowers;
			upgrade1GO.GetComponent<CanvasGroup> ().interactable = false;
			upgrade1Locked.enabled = true;
			upgrade2GO.GetComponent<CanvasGroup> ().interactable = false;
			UpgradeLV2.text = string.Empty; 
			UpgradeCost2.text = "Cost " + upFollowersCost;
			UpgradeMultiplier2.text = "x" + followersPerPost;
			upgrade2GO.GetComponent<CanvasGroup> ().interactable = false;
			upgrade2Locked.enabled = true;
			upgrade3GO.GetComponent<CanvasGroup> ().interactable = false;
			UpgradeLV3.text = string.Empty;
			UpgradeCost3.text = "Cost " + upManagersCost;
			UpgradeTime3.text = (autoClickTime / 1000) + "s";
			upgrade3GO.GetComponent<CanvasGroup> ().interactable = false;
			upgrade3Locked.enabled = true;
		}
		updateTooltipInfo();
	}

	/// <summary>
	/// Runs every frame from Update. It rewrites the head and body of both the landscape and
	/// portrait tooltip panels for the element in activeTooltip, and does nothing for none.
	/// </summary>
	void updateTooltipInfo()
	{
		string sPercentFollowersFirstUpgrade;
		string sPercentFollowersNextUpgrade;
		string sFollowersFirstUpgrade;
		string sFollowersPerPost;
		string sNextFollowersPerPost;
		string sFollowersManager;
		string sClicksManager;
		string sNextClicksManager;
		string tooltip = string.Empty;
		string color = string.Empty;
		switch (activeTooltip) {
		case ActiveTooltip.upgrade1:
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().HeadText.text = "Input Tool";
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().HeadText.text = socialNetworkName;
			sFollowersFirstUpgrade = string.Empty + upClicksCost;
			// Shows the click requirement as a percentage of the starting requirement. Example: 80
			// clicks against an initial 100 gives 80%, and with coefficient 0.8 the next level
			// gives 64%.
			sPercentFollowersFirstUpgrade = string.Empty + ((clicksToGenerateFollowers) * 100 / upClicksValueInitial);
			sPercentFollowersNextUpgrade = string.Empty + ((clicksToGenerateFollowers * upClicksValueCoefficient) * 100 / upClicksValueInitial);
		
			// The cost is coloured lime when affordable and red otherwise, using rich-text color
			// tags.
			if (GameManager.Instance.followers >= upClicksCost) {
				color = "lime";
			} else {
				color = "red";
			}
			// Each number is turned into a string and then parsed back with double.Parse so it can
			// go through Utils.FormatNumber with the N0 format.
			tooltip = "Reduces clicks to post\nCurrent " + Utils.FormatNumber(double.Parse(sPercentFollowersFirstUpgrade), "N0") + "% of clicks\nNext " + Utils.FormatNumber(double.Parse(sPercentFollowersNextUpgrade), "N0") + "% of clicks\nUpgrade <color="+color+">" + Utils.FormatNumber(double.Parse(sFollowersFirstUpgrade), "N0") + "</color> followers";
			if (clicksToGenerateFollowers == upClicksValueCap) {
				tooltip = "Reduces clicks to post\nCurrent " + Utils.FormatNumber(double.Parse(sPercentFollowersFirstUpgrade), "N0") + "% of clicks\nMaxed!";
			}
		
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			showTooltip ();
			break;
		case ActiveTooltip.upgrade2:
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().HeadText.text = "Reach";
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().HeadText.text = socialNetworkName;
			sFollowersFirstUpgrade = string.Empty + upFollowersCost;
			sFollowersPerPost = string.Empty + followersPerPost;
			// Predicts the value that Upgrade2ButtonAction will produce next, initial × (level +
			// 2). Level 0 gives twice the initial value, and level 1 gives three times.
			if (upgrade2Level == 0) {
				sNextFollowersPerPost = string.Empty + upFollowersValueInitial * 2;
			} else {
				sNextFollowersPerPost = string.Empty + upFollowersValueInitial * (upgrade2Level+2);
			}
			if (GameManager.Instance.followers >= upFollowersCost) {
				color = "lime";
			} else {
				color = "red";
			}
			tooltip = "Increases followers per post\nCurrent " + Utils.FormatNumber(double.Parse(sFollowersPerPost), "N0") + " followers\nNext " + Utils.FormatNumber(double.Parse(sNextFollowersPerPost), "N0") + " followers\nUpgrade <color="+color+">" + Utils.FormatNumber(double.Parse(sFollowersFirstUpgrade), "N0") + "</color> followers";
			if (upgrade2Level == upFollowersValueCap) {
				tooltip = "Increases followers per post\nCurrent " + Utils.FormatNumber(double.Parse(sFollowersPerPost), "N0") + " followers\nMaxed!";
			}
		
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			showTooltip ();
			break;
		case ActiveTooltip.upgrade3:
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().HeadText.text = "Community Manager";
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().HeadText.text = socialNetworkName;
			sFollowersManager = string.Empty + upManagersCost;
			// Before any manager level, the current interval shows as 0 and the next one as the
			// initial interval. After that, the next interval is the current one times the
			// coefficient. Example: 5000 ms at 0.9 gives 4.5 seconds.
			if (upgrade3Level == 0) {
				sClicksManager = "0";
				sNextClicksManager = string.Empty + upManagersValueInitial / 1000;
			} else {
				sClicksManager = string.Empty + (autoClickTime/1000);
				sNextClicksManager = string.Empty + (autoClickTime * upManagersValueCoefficient / 1000);
			}
			if (GameManager.Instance.followers >= upManagersCost) {
				color = "lime";
			} else {
				color = "red";
			}
			tooltip = "Clicks on your behalf\nCurrent every " + Utils.FormatNumber(double.Parse(sClicksManager), "N0") + " seconds\nNext every " + Utils.FormatNumber(double.Parse(sNextClicksManager), "N0") + " seconds\nUpgrade <color="+color+">" + Utils.FormatNumber(double.Parse(sFollowersManager), "N0") + "</color> followers";
			if (autoClickTime == upManagersValueCap) {
				tooltip = "Clicks on your behalf\nCurrent every " + Utils.FormatNumber(double.Parse(sClicksManager), "N0") + " seconds\nMaxed!";
			}
		
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			showTooltip ();
			break;
		case ActiveTooltip.network:
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().HeadText.text = socialNetworkName;
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().HeadText.text = socialNetworkName;
			sFollowersFirstUpgrade = string.Empty + clicksToGenerateFollowers;
			sFollowersPerPost = string.Empty + followersPerPost;
			// Progress percentage for the next post; 3 of 10 clicks shows 30. The value is left
			// unformatted, so it can have decimals.
			sPercentFollowersFirstUpgrade = string.Empty + ((currentClicksToGenerateFollowers) * 100 / clicksToGenerateFollowers);

			tooltip = "Post to gain followers" 
				+ "\nClicks to create post " + sFollowersFirstUpgrade + " clicks"
				+ "\nFollowers gained per post " + Utils.FormatNumber(double.Parse(sFollowersPerPost), "N0") + " followers"
				+ "\nCurrent progress to next post " + sPercentFollowersFirstUpgrade + "%";
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().BodyText.text = tooltip;
			showTooltip ();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Adds one post's worth of followers, plays a particle flying to the follower counter, and
	/// notifies the wall writer and the tutorial. Every completed click counter ends up here.
	/// </summary>
	public void GenerateFollowers()
	{
		float followerBoostAux = 0;
		// Active boost factors are added together rather than multiplied. With factors 2 and 3
		// both active, a post is worth 5 times followersPerPost, and with neither active the
		// multiplier falls back to 1.
		if (MonoBehaviourSingleton<BoostersManager>.Instance.followersBoostActive) {
			followerBoostAux += MonoBehaviourSingleton<BoostersManager>.Instance.followersBoostFactor;
		} 
		if(MonoBehaviourSingleton<BoostersManager>.Instance.premiumFollowersBoostActive) {
			followerBoostAux += MonoBehaviourSingleton<BoostersManager>.Instance.premiumFollowersBoostFactor;
		}
		if (followerBoostAux == 0) followerBoostAux = 1;
		GameManager.Instance.followers += followersPerPost * followerBoostAux;

		// The particle is created under GameManager.Instance.RootFollowers. It starts at this
		// panel's follower icon and jumps to the global follower icon with a random height and
		// duration.
		var itemGO = (GameObject)Instantiate (Resources.Load ("Prefabs/FollowerMovingParticle"), GameManager.Instance.RootFollowers);
		itemGO.transform.localScale = Vector3.one;
		itemGO.transform.position = this.ClickerFollowersIcon.transform.position;

		itemGO.transform.DOJump (GameManager.Instance.followersIcon.transform.position, UnityEngine.Random.Range (-2.0f, 2.0f), 1, UnityEngine.Random.Range (0.3f, 0.7f), false)
		      .OnComplete (() => {
			Destroy (itemGO);
			GameManager.Instance.GlowAnimator.Play ("Glow", 0, 0);
		});

		WallWriter.Instance.WritePost(this);	
		TutorialManager.Instance.Tuto2 (this);
	}

	/// <summary>
	/// One click for a live network, or an unlock attempt for a locked one. The auto-click loop
	/// passes playSound false so timed clicks make no sound.
	/// </summary>
	public void ClickerButtonAction(bool playSound = true)
	{
		if (socialNetworkActive) {
			if (playSound) {
				SoundManager.Instance.PlayClick ();
			}

			currentClicksToGenerateFollowers++;
			// The counter is checked after each single increment, so a burst of extra clicks can
			// finish more than one post when the requirement is small.
			if (currentClicksToGenerateFollowers >= clicksToGenerateFollowers) {
				currentClicksToGenerateFollowers = 0;
				GenerateFollowers ();
			}
			if (MonoBehaviourSingleton<BoostersManager>.Instance.clicksBoostActive) {
				// Each active click boost adds factor-many extra clicks, each one checked
				// separately. Example: with 10 clicks needed, 8 done and factor 2, the normal
				// click makes 9, the first extra makes 10 and posts, and the second extra leaves
				// the counter at 1.
				for (var clickCount = MonoBehaviourSingleton<BoostersManager>.Instance.clicksBoostFactor; clickCount > 0; clickCount--) {
					currentClicksToGenerateFollowers++;
					if (currentClicksToGenerateFollowers >= clicksToGenerateFollowers) {
						currentClicksToGenerateFollowers = 0;
						GenerateFollowers ();
					}
				}
			}
			if(MonoBehaviourSingleton<BoostersManager>.Instance.premiumClicksBoostActive) {
				for (var clickCount = MonoBehaviourSingleton<BoostersManager>.Instance.premiumClicksBoostFactor; clickCount > 0; clickCount--) {
					currentClicksToGenerateFollowers++;
					if (currentClicksToGenerateFollowers >= clicksToGenerateFollowers) {
						currentClicksToGenerateFollowers = 0;
						GenerateFollowers ();
					}
				}
			}
		} else {
			// The unlock price is checked here because this path can be reached through the
			// button, not only through the Update display state.
			if (GameManager.Instance.followers >= socialNetworkInitialCost) {
				unlockSocialNetwork ();
			}
		}
	}

	/// <summary>
	/// Activates the network: it removes the panel's locking CanvasGroup, charges the unlock cost,
	/// enables the upgrade groups, and reports the unlock to the tutorial and to analytics.
	/// </summary>
	void unlockSocialNetwork()
	{
		// The flag is set after this Destroy call; both happen in this call, before Update next
		// runs, so the inactive branch that reads the CanvasGroup never sees it missing.
		Destroy (this.gameObject.GetComponent(typeof(CanvasGroup)));
		this.socialNetworkActive = true;
		SoundManager.Instance.PlayBuy ();
		GameManager.Instance.followers -= this.socialNetworkInitialCost;
		upgrade1GO.GetComponent<CanvasGroup> ().interactable = true;
		upgrade2GO.GetComponent<CanvasGroup> ().interactable = true;
		upgrade3GO.GetComponent<CanvasGroup> ().interactable = true;
		TutorialManager.Instance.Tuto7 (this);

		AnalyticsController.Instance.UnlockSocialNetworkEvent (socialNetworkName);
	}

	/// <summary>
	/// Pressed look: hides the up sprite, shows the down sprite and moves the three labels down
	/// from y 37 to y 32. ClickerButtonUp reverses this. Both need CanvasGroups on the ClickerUp
	/// and ClickerDown children.
	/// </summary>
	public void ClickerButtonDown()
	{
		if (socialNetworkActive) {
			clickerUP.GetComponent<CanvasGroup> ().alpha = 0;
			clickerDOWN.GetComponent<CanvasGroup> ().alpha = 1;
			ClikerText.rectTransform.anchoredPosition = new Vector2 (this.ClikerText.rectTransform.anchoredPosition.x, 32);
			ClickerFollowers.rectTransform.anchoredPosition = new Vector2 (this.ClickerFollowers.rectTransform.anchoredPosition.x, 32);
			ClickerFollowersIcon.rectTransform.anchoredPosition = new Vector2 (this.ClickerFollowersIcon.rectTransform.anchoredPosition.x, 32);
		}
	}

	public void ClickerButtonUp()
	{
		if (socialNetworkActive) {
			clickerUP.GetComponent<CanvasGroup> ().alpha = 1;
			clickerDOWN.GetComponent<CanvasGroup> ().alpha = 0;
			ClikerText.rectTransform.anchoredPosition = new Vector2 (this.ClikerText.rectTransform.anchoredPosition.x, 37);
			ClickerFollowers.rectTransform.anchoredPosition = new Vector2 (this.ClickerFollowers.rectTransform.anchoredPosition.x, 37);
			ClickerFollowersIcon.rectTransform.anchoredPosition = new Vector2 (this.ClickerFollowersIcon.rectTransform.anchoredPosition.x, 37);
		}
	}

	/// <summary>
	/// Only live networks show the click tooltip. Setting activeTooltip here makes
	/// updateTooltipInfo fill its text on the next frame.
	/// </summary>
	public void ClickerButonOnEnter()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.network;
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear ();
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear ();
		}
	}

	public void ClickerButonOnExit()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.none;
			hideTooltip ();
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Disappear ();
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Disappear ();
		}
	}

	public void Upgrade1ButtonAction()
	{
		// Buying stops once the click requirement has reached its floor.
		if (clicksToGenerateFollowers != upClicksValueCap) {
			if (GameManager.Instance.followers >= upClicksCost) {
				SoundManager.Instance.PlayUpgrade ();
				upgrade1Level++;
				GameManager.Instance.followers -= upClicksCost;

				// The requirement shrinks geometrically. Example: 100 clicks with coefficient 0.8
				// becomes 80, and the cost grows by its own coefficient.
				clicksToGenerateFollowers *= upClicksValueCoefficient;
				// If the saved progress is now above the new requirement, one post is paid at once
				// and the counter resets. This check compares against the value before it is
				// clamped to the cap below.
				if (currentClicksToGenerateFollowers > clicksToGenerateFollowers) {
					currentClicksToGenerateFollowers = 0;
					GenerateFollowers ();
				}

				upClicksCost *= upClicksCostCoefficient;
				// Clamps to the floor so the requirement ends exactly at the cap, which is the
				// equality that every maxed check tests for.
				if (clicksToGenerateFollowers < upClicksValueCap) {
					clicksToGenerateFollowers = upClicksValueCap;
				}

				TutorialManager.Instance.Tuto4 (this);
				AnalyticsController.Instance.UpgradeSocialNetwork (0);
			}
		}
	}

	/// <summary>
	/// Applies the same level step as Upgrade1ButtonAction, and also raises the next cost, but does
	/// not check or deduct followers and fires no tutorial or analytics call.
	/// </summary>
	public void Upgrade1Premium() {
		if (clicksToGenerateFollowers != upClicksValueCap) {
			SoundManager.Instance.PlayUpgrade ();
			upgrade1Level++;

			clicksToGenerateFollowers *= upClicksValueCoefficient;
			if (currentClicksToGenerateFollowers > clicksToGenerateFollowers) {
				currentClicksToGenerateFollowers = 0;
				GenerateFollowers ();
			}

			upClicksCost *= upClicksCostCoefficient;
			if (clicksToGenerateFollowers < upClicksValueCap) {
				clicksToGenerateFollowers = upClicksValueCap;
			}
		}
	}

	/// <summary>
	/// If the upgrade is neither affordable nor maxed, the tooltip opens with this panel and a
	/// store product type instead of the plain tooltip.
	/// </summary>
	public void Upgrade1ButonOnEnter()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.upgrade1;
			if (GameManager.Instance.followers >= upClicksCost || clicksToGenerateFollowers == upClicksValueCap) {
				GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear ();
				GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear ();
			} else {
				GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear (this, StoreProductsTypes.TapperUpdate);
				GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear (this, StoreProductsTypes.TapperUpdate);
			}
		}
	}

	public void Upgrade1ButonOnExit()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.none;
			hideTooltip ();
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Disappear ();
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Disappear ();
		}
	}

	public void Upgrade2ButtonAction()
	{
		if (upgrade2Level != upFollowersValueCap) {
				if (GameManager.Instance.followers >= upFollowersCost) {
					SoundManager.Instance.PlayUpgrade ();
					upgrade2Level++;

					GameManager.Instance.followers -= upFollowersCost;

					// Followers per post grow linearly with the level, not by compounding.
					// Example: initial 5 at level 3 gives 5 × 4 = 20.
					followersPerPost = upFollowersValueInitial * (upgrade2Level + 1);
					upFollowersCost *= upFollowersCostCoefficient;
					AnalyticsController.Instance.UpgradeSocialNetwork (1);
				}
		}
	}

	/// <summary>
	/// Follows the same step as Upgrade2ButtonAction without spending followers or sending
	/// analytics.
	/// </summary>
	public void Upgrade2Premium() {
		if (upgrade2Level != upFollowersValueCap) {
			SoundManager.Instance.PlayUpgrade ();
			upgrade2Level++;

			followersPerPost = upFollowersValueInitial * (upgrade2Level + 1);
			upFollowersCost *= upFollowersCostCoefficient;
		}
	}

	public void Upgrade2ButonOnEnter()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.upgrade2;
			if (GameManager.Instance.followers >= upFollowersCost || upgrade2Level == upFollowersValueCap) {
				GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear ();
				GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear ();
			} else {
				GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear (this, StoreProductsTypes.PostUpdate);
				GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear (this, StoreProductsTypes.PostUpdate);
			}
		}
	}

	public void Upgrade2ButonOnExit()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.none;
			hideTooltip ();
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Disappear ();
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Disappear ();
		}
	}

	public void Upgrade3ButtonAction()
	{
		if (autoClickTime != upManagersValueCap) {
				if (GameManager.Instance.followers >= upManagersCost) {
					SoundManager.Instance.PlayUpgrade ();
					upgrade3Level++;
				
					GameManager.Instance.followers -= upManagersCost;

					// The first manager level sets the starting interval; each later level
					// multiplies it by the coefficient. Example: 5000 ms, then 4500 ms at 0.9,
					// clamped up to upManagersValueCap once it would fall below it.
					if (upgrade3Level == 1) {
						autoClickTime = upManagersValueInitial;
					} else {
						autoClickTime *= upManagersValueCoefficient;
					}
					upManagersCost *= upManagersCostCoefficient;
					if (autoClickTime < upManagersValueCap) {
						autoClickTime = upManagersValueCap;
					}
					AnalyticsController.Instance.UpgradeSocialNetwork (2);
				}
		}
	}

	/// <summary>
	/// Follows the same step as Upgrade3ButtonAction without spending followers or sending
	/// analytics.
	/// </summary>
	public void Upgrade3Premium() {
		if (autoClickTime != upManagersValueCap) {
			SoundManager.Instance.PlayUpgrade ();
			upgrade3Level++;

			if (upgrade3Level == 1) {
				autoClickTime = upManagersValueInitial;
			} else {
				autoClickTime *= upManagersValueCoefficient;
			}
			upManagersCost *= upManagersCostCoefficient;
			if (autoClickTime < upManagersValueCap) {
				autoClickTime = upManagersValueCap;
			}
		}
	}

	public void Upgrade3ButonOnEnter()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.upgrade3;
			if (GameManager.Instance.followers >= upManagersCost || autoClickTime == upManagersValueCap) {
				GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear ();
				GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear ();
			} else {
				GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Appear (this, StoreProductsTypes.CMUpdate);
				GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Appear (this, StoreProductsTypes.CMUpdate);
			}
		}
	}

	public void Upgrade3ButonOnExit()
	{
		if (socialNetworkActive) {
			activeTooltip = ActiveTooltip.none;
			hideTooltip ();
			GameManager.Instance.panelTooltip.GetComponent<TooltipScript> ().Disappear ();
			GameManager.Instance.panelTooltipPortrait.GetComponent<TooltipScript> ().Disappear ();
		}
	}

	void showTooltip()
	{
	}

	void hideTooltip()
	{
	}

	/// <summary>
	/// Waits one interval, clicks once without sound, and then starts a fresh copy of itself with
	/// the current autoClickTime. This lets upgrades and boost changes take effect from the next
	/// wait.
	/// </summary>
	IEnumerator WaitAndClick(float waitTime) {
		float finalWaitTime = waitTime;
		float mult = 0f;
		// Active manager boost factors are added together and then turned into a fraction of the
		// interval. Example: a total of 1.5 gives |150 − 100| = 50, so 4000 ms becomes 2000 ms,
		// which is a 2-second wait.
		if (MonoBehaviourSingleton<BoostersManager>.Instance.managersBoostActive) {
			mult += MonoBehaviourSingleton<BoostersManager>.Instance.managersBoostFactor;
		}
		if (MonoBehaviourSingleton<BoostersManager>.Instance.premiumManagersBoostActive) {
			mult += MonoBehaviourSingleton<BoostersManager>.Instance.premiumManagersBoostFactor;
		}
		if (mult == 0) {
			mult = 1;
		} else {
			mult *= 100;
			mult -= 100;
			mult = Math.Abs(mult);
			finalWaitTime = (mult * finalWaitTime) / 100;
		}
		// Converts milliseconds to the seconds that WaitForSeconds expects.
		finalWaitTime /= 1000;
		yield return new WaitForSeconds (finalWaitTime);
		// A wait of zero or less stops the chain: no click happens, and no new coroutine is
		// started.
		if (finalWaitTime > 0) {
			ClickerButtonAction (false);
			StartCoroutine (WaitAndClick ((float)autoClickTime));
		}
	}
}
