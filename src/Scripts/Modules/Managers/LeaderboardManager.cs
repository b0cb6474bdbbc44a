/*
 * Forwards score saving and friend-score requests to FacebookManager, and draws a score list as
 * ranked rows in both the portrait and landscape tables.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class LeaderboardManager : MonoBehaviourSingleton<LeaderboardManager>
{
    public Transform tablePortrait;
    public Transform tableLandscape;

    public void SaveScore()
    {
        FacebookManager.Instance.SaveScore();
    }

    public void GetFriendScore()
    {
        FacebookManager.Instance.GetFriendsScore();
    }

    public void CreateTableFriendsScore(List<UserScore> scores)
    {
        // Sorts the caller's list in place, highest first; ties keep no set order.
        scores.Sort((a, b) => b.score.CompareTo(a.score));
        FillTable(tablePortrait, scores);
        FillTable(tableLandscape, scores);
    }

    void FillTable(Transform table, List<UserScore> scores)
    {
        for (int i = 0; i < table.childCount; i++)
        {
            // Destroy acts at the end of the frame, so childCount and the child indices stay valid
            // through this loop.
            Destroy(table.GetChild(i).gameObject);
        }
        for (int i = 0; i < scores.Count; i++)
        {
            GameObject row = (GameObject)Instantiate(Resources.Load("Prefabs/RankingElement"), table);
            row.transform.localScale = Vector3.one;
            // Only the logged-in player's row gets the player's gender; every other row gets boy.
            Gender gender = scores[i].ID == AccessToken.CurrentAccessToken.UserId ? GameManager.Instance.gender : Gender.boy;
            row.GetComponent<RankingElement>().Create(gender, (i + 1) + ". " + scores[i].name, Utils.FormatNumber(scores[i].score, "N0"));
        }
    }
}
