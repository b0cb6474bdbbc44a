/*
 * Runs timed boosts for clicks, followers and managers, each in a free and a premium kind, with
 * their lengths, cooldowns and active flags. A free Activate method first asks CanStart whether
 * its boost is neither active nor cooling down, then hands the boost's length and type to
 * ShopsAndMenus.Instance.BoostEnabled. The six coroutine methods all wrap the shared Run, which
 * sets the matching flag, waits out the length, and then clears the flag and starts the cooldown.
 * The ready and runs arrays, indexed by BoosterType, hold the state they share.
 */
using System.Collections;
using UnityEngine;

public class BoostersManager : MonoBehaviourSingleton<BoostersManager>
{
    /// <summary>
    /// Boost lengths are in seconds and are waited out by Run; each matching CooldownTime is added
    /// to Time.time when a run ends.
    /// </summary>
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

    /// <summary>
    /// Run sets these through the lambdas the coroutine methods pass it, and CanStart refuses a
    /// free boost while its flag is true.
    /// </summary>
    public bool clicksBoostActive;
    public bool premiumClicksBoostActive;
    public bool followersBoostActive;
    public bool premiumFollowersBoostActive;
    public bool managersBoostActive;
    public bool premiumManagersBoostActive;

    // by BoosterType: Time.time from which each boost may start again, and the number of its latest run
    private readonly float[] ready = new float[6];
    /// <summary>
    /// Both arrays have six slots, so each BoosterType used here must cast to 0 through 5 or the
    /// indexing throws; ready starts at 0, so a first start is never refused for cooldown.
    /// </summary>
    private readonly int[] runs = new int[6];

    bool CanStart(bool active, BoosterType booster)
    {
        // Example: a clicks boost that ended at Time.time 100 with a 60 s cooldown leaves ready at
        // 160, so a start at 150 is refused and one at 160 goes ahead.
        if (active || Time.time < ready[(int)booster])
        {
            Debug.Log("BoostersManager: " + booster + " boost is running or cooling down");
            return false;
        }
        return true;
    }

    public void ActivateClicksBoost()
    {
        if (CanStart(clicksBoostActive, BoosterType.Tapper))
        {
            ShopsAndMenus.Instance.BoostEnabled(clicksBoostTime, BoosterType.Tapper);
        }
    }

    // a paid premium boost always starts
    public void ActivatePremiumClicksBoost()
    {
        ShopsAndMenus.Instance.BoostEnabled(premiumClicksBoostTime, BoosterType.TapperPremium);
    }

    public void ActivateFollowersBoost()
    {
        if (CanStart(followersBoostActive, BoosterType.Followers))
        {
            ShopsAndMenus.Instance.BoostEnabled(followersBoostTime, BoosterType.Followers);
        }
    }

    public void ActivatePremiumFollowersBoost()
    {
        ShopsAndMenus.Instance.BoostEnabled(premiumFollowersBoostTime, BoosterType.FollowersPremium);
    }

    public void ActivateManagersBoost()
    {
        if (CanStart(managersBoostActive, BoosterType.Managers))
        {
            ShopsAndMenus.Instance.BoostEnabled(managersBoostTime, BoosterType.Managers);
        }
    }

    public void ActivatePremiumManagersBoost()
    {
        ShopsAndMenus.Instance.BoostEnabled(premiumManagersBoostTime, BoosterType.ManagersPremium);
    }

    // A boost runs its full time from its latest start; only the latest run ends it, and then it cools down.
    IEnumerator Run(BoosterType booster, float time, float cooldown, System.Action<bool> setActive)
    {
        // Each start bumps the boost's counter and keeps its own number, so an older run that is
        // still waiting can tell that it was superseded.
        int run = ++runs[(int)booster];
        setActive(true);
        // WaitForSeconds follows scaled Time.time, the same clock that ready is compared with.
        yield return new WaitForSeconds(time);
        // Example: run 1 starts at 0 for 30 s and run 2 at 10; at 30, run 1 sees that runs is 2
        // and leaves the flag on, and at 40, run 2 clears it and sets ready to 40 plus the
        // cooldown.
        if (runs[(int)booster] == run)
        {
            setActive(false);
            ready[(int)booster] = Time.time + cooldown;
        }
    }

    /// <summary>
    /// These only build the enumerator; nothing waits and no flag changes until the caller starts
    /// it as a coroutine.
    /// </summary>
    public IEnumerator ClicksBoostCoroutine()
    {
        return Run(BoosterType.Tapper, clicksBoostTime, clicksBoostCooldownTime, active => clicksBoostActive = active);
    }

    public IEnumerator PremiumClicksBoostCoroutine()
    {
        return Run(BoosterType.TapperPremium, premiumClicksBoostTime, premiumClicksBoostCooldownTime, active => premiumClicksBoostActive = active);
    }

    public IEnumerator FollowersBoostCoroutine()
    {
        return Run(BoosterType.Followers, followersBoostTime, followersBoostCooldownTime, active => followersBoostActive = active);
    }

    public IEnumerator PremiumFollowersBoostCoroutine()
    {
        return Run(BoosterType.FollowersPremium, premiumFollowersBoostTime, premiumFollowersBoostCooldownTime, active => premiumFollowersBoostActive = active);
    }

    public IEnumerator ManagersBoostCoroutine()
    {
        return Run(BoosterType.Managers, managersBoostTime, managersBoostCooldownTime, active => managersBoostActive = active);
    }

    public IEnumerator PremiumManagersBoostCoroutine()
    {
        return Run(BoosterType.ManagersPremium, premiumManagersBoostTime, premiumManagersBoostCooldownTime, active => premiumManagersBoostActive = active);
    }
}
