/*
 * Loads booster tuning values from a JSON text asset at startup and copies them onto the
 * BoostersManager singleton. Start reads Resources/Boosters/Boosters through LoadFile and parses
 * it with JSONObject. It then hands the first top-level entry to AccessData, which matches each
 * key to a field on the manager. The manager's fields hold these values only after this Start has
 * run.
 */
using UnityEngine;

public class BoostersReader : MonoBehaviourSingleton<BoostersReader>
{
	void Start ()
    {
        JSONmessageReader("Boosters");
	}

    /// <summary>
    /// The file name is placed under the Boosters folder, so passing "Boosters" loads the asset at
    /// Resources/Boosters/Boosters. Only j.list[0] is read, so the booster keys must sit in the
    /// first element of the parsed root, and any further elements are ignored.
    /// </summary>
    void JSONmessageReader(string fileName)
    {
        string message = LoadFile("Boosters/" + fileName);

        JSONObject j = new JSONObject(message);
        AccessData(j.list[0]);
    }

    /// <summary>
    /// Walks keys and list in step, so keys[i] names the value held in list[i]. A null object does
    /// nothing. A key missing from the JSON leaves its manager field at whatever value it already
    /// had.
    /// </summary>
    private void AccessData(JSONObject obj)
    {
        if (obj != null)
        {
            for (int i = 0; i < obj.keys.Count; i++)
            {
                switch (obj.keys[i])
                {
                    case "clicksBoostTime":
                        // Each case writes straight into the live singleton instance, so a
                        // repeated key in the JSON ends with its last value.
                        MonoBehaviourSingleton<BoostersManager>.Instance.clicksBoostTime = obj.list[i].f;
                        break;
                    case "clicksBoostFactor":
                        // The click and follower factors are cast to int, which truncates: a value
                        // of 2.9 in the JSON becomes 2.
                        MonoBehaviourSingleton<BoostersManager>.Instance.clicksBoostFactor = (int)obj.list[i].f;
                        break;
                    case "clicksBoostCooldownTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.clicksBoostCooldownTime = obj.list[i].f;
                        break;
                    case "premiumClicksBoostTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumClicksBoostTime = obj.list[i].f;
                        break;
                    case "premiumClicksBoostFactor":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumClicksBoostFactor = (int)obj.list[i].f;
                        break;
                    case "premiumClicksBoostCooldownTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumClicksBoostCooldownTime = obj.list[i].f;
                        break;
                    case "followersBoostTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.followersBoostTime = obj.list[i].f;
                        break;
                    case "followersBoostFactor":
                        MonoBehaviourSingleton<BoostersManager>.Instance.followersBoostFactor = (int)obj.list[i].f;
                        break;
                    case "followersBoostCooldownTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.followersBoostCooldownTime = obj.list[i].f;
                        break;
                    case "premiumFollowersBoostTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumFollowersBoostTime = obj.list[i].f;
                        break;
                    case "premiumFollowersBoostFactor":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumFollowersBoostFactor = (int)obj.list[i].f;
                        break;
                    case "premiumFollowersBoostCooldownTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumFollowersBoostCooldownTime = obj.list[i].f;
                        break;
                    case "managersBoostTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.managersBoostTime = obj.list[i].f;
                        break;
                    case "managersBoostFactor":
                        // The manager factors keep their float value, unlike the click and
                        // follower factors above, so fractional multipliers survive only here.
                        MonoBehaviourSingleton<BoostersManager>.Instance.managersBoostFactor = obj.list[i].f;
                        break;
                    case "managersBoostCooldownTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.managersBoostCooldownTime = obj.list[i].f;
                        break;
                    case "premiumManagersBoostTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumManagersBoostTime = obj.list[i].f;
                        break;
                    case "premiumManagersBoostFactor":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumManagersBoostFactor = obj.list[i].f;
                        break;
                    case "premiumManagersBoostCooldownTime":
                        MonoBehaviourSingleton<BoostersManager>.Instance.premiumManagersBoostCooldownTime = obj.list[i].f;
                        break;
                    // Keys not matched above are skipped silently, so a misspelled key leaves its
                    // field unchanged without any error.
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Resources.Load takes a path relative to a Resources folder, without the file extension. If
    /// no TextAsset exists there it returns null, and reading text then throws.
    /// </summary>
    string LoadFile(string filePath)
    {
        var textFile = Resources.Load<TextAsset>(filePath);

        return textFile.text;
    }
}
