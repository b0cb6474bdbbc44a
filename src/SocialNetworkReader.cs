/*
 * Builds one social-network UI object for each entry of a JSON text asset loaded from Resources,
 * and then loads the saved game. Start reads Builders/Builders and takes the first top-level value
 * as the array of networks. For each JSON object in that array it instantiates the SocialNetwork
 * prefab under this transform, registers it in GameManager.Instance.socialNetworkList, and copies
 * the recognised keys into its SocialNetworkScript. Every network whose active flag is set once
 * all its keys are read is passed to TutorialManager.Instance.Tuto1. The order of these steps
 * matters: the list is recreated before any object is added, and the save is loaded only after
 * every network exists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;

public class SocialNetworkReader : MonoBehaviourSingleton<SocialNetworkReader> {

	private static Dictionary<string, int> bd;

    void Start()
    {
        // Runs first so that every network object exists and is listed before
        // SaveGameManager.Instance.loadGame is called.
        JSONmessageReader("Builders");
        SaveGameManager.Instance.loadGame();
    }

    void JSONmessageReader(string fileName)
    {
        // A fresh list is made on each call, and entries are appended in JSON order, so an index
        // in the list matches the position in the array.
        GameManager.Instance.socialNetworkList = new List<Transform>();

        // The path is relative to a Resources folder and has no extension; Start passes Builders,
        // so this reads Builders/Builders.
        string message = LoadFile("Builders/" + fileName);        
        JSONObject j = new JSONObject(message, -2, false, false);
        
        // Only the first top-level value is read, and it is expected to hold one JSON object per
        // network.
        JSONObject J_social = j.list[0];
        if (J_social != null)
        {
            List<PostInfo> Lsocial = new List<PostInfo>();

            foreach (JSONObject data in J_social.list)
            {
                PostInfo S_Social = new PostInfo();
                // Entries that are not JSON objects create no prefab and are never added to
                // GameManager.Instance.socialNetworkList.
                if (data.type == JSONObject.Type.OBJECT)
                {
                    GameObject SocialNetworkObj = Instantiate(Resources.Load("Prefabs/SocialNetwork")) as GameObject;
                    // SetParent keeps the world position by default, so the local scale is then
                    // reset to one and the parent's scale does not shrink or stretch the object.
                    SocialNetworkObj.transform.SetParent(this.transform);
                    SocialNetworkObj.transform.localScale = Vector3.one;
                    
                    
                    
                    SocialNetworkObj.AddComponent<CanvasGroup>();
                    GameManager.Instance.socialNetworkList.Add(SocialNetworkObj.transform); 




                    // keys[i] names the value at list[i], so the loop walks both in step. Unknown
                    // keys fall through the switch and are ignored, and a repeated key overwrites
                    // the earlier value.
                    for (int i = 0; i < data.list.Count; i++)
                    {
                        JSONObject jo = data.list[i];
                        switch (data.keys[i])
                        {

                            case "socialNetworkName":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkName = jo.str;
                                break;

                            case "socialNetworkColor":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkColor = jo.str;
                                break;
                            
                            case "socialNetworkDiscovered":
                                // Flags are stored as numbers: only exactly 1 sets true, while 0,
                                // 2 or any other value sets false.
                                if (jo.n == 1)
                                { SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkDiscovered = true; }
                                else
                                { SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkDiscovered = false; }
                                break;
                            
                            case "socialNetworkActive":
                                if (jo.n == 1)
                                { SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkActive = true; }
                                else
                                { SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkActive = false; }
                         

                                break;

                            case "socialNetworkInitialCost":
                                // Money-sized values are read from the string field and parsed
                                // with the invariant culture, so "1.5" gives 1.5 whatever the
                                // device locale.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkInitialCost = double.Parse(jo.str, CultureInfo.InvariantCulture);
                                break;


                            case "clicksToGenerateFollowers":
                                // The cast truncates toward zero, so 2.9 gives 2. The same count
                                // seeds both the current click value and the initial value the
                                // click upgrade starts from.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().clicksToGenerateFollowers = (int)jo.n;
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upClicksValueInitial= (int)jo.n;
                                break;
                            case "followersPerPost":
                                // The current and initial followers per post start equal, both
                                // parsed from the same string.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().followersPerPost = double.Parse(jo.str, CultureInfo.InvariantCulture);
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upFollowersValueInitial = double.Parse(jo.str, CultureInfo.InvariantCulture);
                                break;
                           
                            
                            
                            case "upClicksCostInitial":
                                // The initial and current cost start equal, so the first click
                                // upgrade is priced at the initial cost.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upClicksCostInitial = double.Parse(jo.str, CultureInfo.InvariantCulture);
								SocialNetworkObj.GetComponent<SocialNetworkScript>().upClicksCost = double.Parse(jo.str, CultureInfo.InvariantCulture);
                                break;
                            case "upClicksCostCoefficient":
                                // Coefficients and caps are taken from the numeric field n
                                // directly, with no parsing or rounding.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upClicksCostCoefficient = jo.n;
                                
                                break;
                            case "upClicksValueCoefficient":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upClicksValueCoefficient = jo.n;
                                
                                break;
                            case "upClicksValueCap":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upClicksValueCap = jo.n;
                                
                                break;



                            case "upFollowersCostInitial":
                                // The follower upgrade cost is seeded twice in the same way, once
                                // as its initial cost and once as its current cost.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upFollowersCostInitial = double.Parse(jo.str, CultureInfo.InvariantCulture);
								SocialNetworkObj.GetComponent<SocialNetworkScript>().upFollowersCost = double.Parse(jo.str, CultureInfo.InvariantCulture);
                                break;
                            case "upFollowersCostCoefficient":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upFollowersCostCoefficient = jo.n;
                                
                                break;
                            case "upFollowersValueCoefficient":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upFollowersValueCoefficient = jo.n;
                                
                                break;
                            case "upFollowersValueCap":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upFollowersValueCap = jo.n;
                                
                                break;

                            


                            case "upManagersCostInitial":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upManagersCostInitial = double.Parse(jo.str, CultureInfo.InvariantCulture);
								// The manager upgrade cost is likewise seeded as both its initial
								// cost and its current cost.
								SocialNetworkObj.GetComponent<SocialNetworkScript>().upManagersCost = double.Parse(jo.str, CultureInfo.InvariantCulture);
                                break;
                            case "upManagersCostCoefficient":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upManagersCostCoefficient = jo.n;
                                
                                break;
                            case "upManagersValueCoefficient":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upManagersValueCoefficient = jo.n;
                                
                                break;
                            case "upManagersValueInitial":
                                // The manager starting value also becomes the starting
                                // autoClickTime.
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().autoClickTime = jo.n;
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upManagersValueInitial = jo.n;
                                break;
                            case "upManagersValueCap":
                                SocialNetworkObj.GetComponent<SocialNetworkScript>().upManagersValueCap = jo.n;
                                
                                break;



                        }



                    }

                   // This is checked after the key loop, so it sees this entry's final value
                   // whatever the key order; an entry without the key keeps the script's default.
                   if( SocialNetworkObj.GetComponent<SocialNetworkScript>().socialNetworkActive)
                    {
                        TutorialManager.Instance.Tuto1(SocialNetworkObj.GetComponent<SocialNetworkScript>());
                    }

                }
                Lsocial.Add(S_Social);

            }
        }

    }



    string LoadFile( string filePath )
    {
        // Resources.Load returns null when no TextAsset exists at the path, and reading text from
        // it then throws a NullReferenceException.
        TextAsset bindata = Resources.Load<TextAsset>(filePath);
        return bindata.text;
    }

}
