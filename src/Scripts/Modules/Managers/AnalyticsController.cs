/*
 * Reports game events to Unity Analytics from a singleton component. Each method sends one custom
 * event with a single parameter, and enum values are sent by name. Only FirstGameEvent keeps
 * state: a PlayerPrefs flag limits it to once per saved profile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsController : MonoBehaviourSingleton<AnalyticsController>
{
    public void FirstGameEvent()
    {
        // Clearing the FirstGameEvent key, for example with PlayerPrefs.DeleteAll, makes it report
        // again.
        if (PlayerPrefs.GetInt("FirstGameEvent", 0) == 0)
        {
            Analytics.CustomEvent("FirstGame", new Dictionary<string, object> { { "gender", GameManager.Instance.gender.ToString() } });
            PlayerPrefs.SetInt("FirstGameEvent", 1);
        }
    }

    public void UnlockSocialNetworkEvent(string socialNetwork)
    {
        Analytics.CustomEvent("UnlockSocialNetwork", new Dictionary<string, object> { { "socialNetwork", socialNetwork } });
    }

    public void UpgradeSocialNetwork(int upgrade)
    {
        Analytics.CustomEvent("UpgradeSocialNetwork", new Dictionary<string, object> { { "upgrade", upgrade } });
    }

    public void AdBoostEvent(BoosterType booster)
    {
        Analytics.CustomEvent("AdBoost", new Dictionary<string, object> { { "booster", booster.ToString() } });
    }

    public void PurchaseEvent(StoreProductsTypes product)
    {
        Analytics.CustomEvent("Purchase", new Dictionary<string, object> { { "product", product.ToString() } });
    }
}
