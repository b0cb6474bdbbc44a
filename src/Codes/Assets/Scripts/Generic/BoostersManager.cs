using System.Collections;
using UnityEngine;

public class BoostersManager : MonoBehaviourSingleton<BoostersManager>
{
    public float clicksBoostTime;
    public int clicksBoostFactor;
    public float clicksBoostCooldownTime;
    public float premiumClicksBoostTime;
    public int premiumClicksBoostFactor;
    public float premiumClicksBoostCooldownTime;

    public float followersBoostTime;
    public int followersBoostFactor;
    public float followersBoostCooldownTime;
    public float premiumFollowersBoostTime;
    public int premiumFollowersBoostFactor;
    public float premiumFollowersBoostCooldownTime;

    public float managersBoostTime;
    public float managersBoostFactor;
    public float managersBoostCooldownTime;
    public float premiumManagersBoostTime;
    public float premiumManagersBoostFactor;
    public float premiumManagersBoostCooldownTime;

    public bool clicksBoostActive;
    public bool premiumClicksBoostActive;
    public bool followersBoostActive;
    public bool premiumFollowersBoostActive;
    public bool managersBoostActive;
    public bool premiumManagersBoostActive;

    // Time.time from which each boost may start again
    private float clicksBoostReady, premiumClicksBoostReady, followersBoostReady, premiumFollowersBoostReady, managersBoostReady, premiumManagersBoostReady;

    bool CanStart(bool active, float ready, BoosterType booster)
    {
        if (active || Time.time < ready)
        {
            Debug.Log("BoostersManager: " + booster + " boost is running or cooling down");
            return false;
        }
        return true;
    }

    public void ActivateClicksBoost()
    {
        if (CanStart(clicksBoostActive, clicksBoostReady, BoosterType.Tapper))
        {
            ShopsAndMenus.Instance.BoostEnabled(clicksBoostTime, BoosterType.Tapper);
        }
    }

    public void ActivatePremiumClicksBoost()
    {
        if (CanStart(premiumClicksBoostActive, premiumClicksBoostReady, BoosterType.TapperPremium))
        {
            ShopsAndMenus.Instance.BoostEnabled(premiumClicksBoostTime, BoosterType.TapperPremium);
        }
    }

    public void ActivateFollowersBoost()
    {
        if (CanStart(followersBoostActive, followersBoostReady, BoosterType.Followers))
        {
            ShopsAndMenus.Instance.BoostEnabled(followersBoostTime, BoosterType.Followers);
        }
    }

    public void ActivatePremiumFollowersBoost()
    {
        if (CanStart(premiumFollowersBoostActive, premiumFollowersBoostReady, BoosterType.FollowersPremium))
        {
            ShopsAndMenus.Instance.BoostEnabled(premiumFollowersBoostTime, BoosterType.FollowersPremium);
        }
    }

    public void ActivateManagersBoost()
    {
        if (CanStart(managersBoostActive, managersBoostReady, BoosterType.Managers))
        {
            ShopsAndMenus.Instance.BoostEnabled(managersBoostTime, BoosterType.Managers);
        }
    }

    public void ActivatePremiumManagersBoost()
    {
        if (CanStart(premiumManagersBoostActive, premiumManagersBoostReady, BoosterType.ManagersPremium))
        {
            ShopsAndMenus.Instance.BoostEnabled(premiumManagersBoostTime, BoosterType.ManagersPremium);
        }
    }

    public IEnumerator ClicksBoostCoroutine()
    {
        clicksBoostActive = true;
        yield return new WaitForSeconds(clicksBoostTime);
        clicksBoostActive = false;
        clicksBoostReady = Time.time + clicksBoostCooldownTime;
    }

    public IEnumerator PremiumClicksBoostCoroutine()
    {
        premiumClicksBoostActive = true;
        yield return new WaitForSeconds(premiumClicksBoostTime);
        premiumClicksBoostActive = false;
        premiumClicksBoostReady = Time.time + premiumClicksBoostCooldownTime;
    }

    public IEnumerator FollowersBoostCoroutine()
    {
        followersBoostActive = true;
        yield return new WaitForSeconds(followersBoostTime);
        followersBoostActive = false;
        followersBoostReady = Time.time + followersBoostCooldownTime;
    }

    public IEnumerator PremiumFollowersBoostCoroutine()
    {
        premiumFollowersBoostActive = true;
        yield return new WaitForSeconds(premiumFollowersBoostTime);
        premiumFollowersBoostActive = false;
        premiumFollowersBoostReady = Time.time + premiumFollowersBoostCooldownTime;
    }

    public IEnumerator ManagersBoostCoroutine()
    {
        managersBoostActive = true;
        yield return new WaitForSeconds(managersBoostTime);
        managersBoostActive = false;
        managersBoostReady = Time.time + managersBoostCooldownTime;
    }

    public IEnumerator PremiumManagersBoostCoroutine()
    {
        premiumManagersBoostActive = true;
        yield return new WaitForSeconds(premiumManagersBoostTime);
        premiumManagersBoostActive = false;
        premiumManagersBoostReady = Time.time + premiumManagersBoostCooldownTime;
    }
}
