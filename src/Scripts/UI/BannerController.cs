/*
 * Shows the player's name and counts the follower label up toward the game's follower total.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BannerController : MonoBehaviour
{
    public Text nameLabel;
    public Text followerLabel;

    public double showedFollowers = 0;

    void Start()
    {
        nameLabel.text = PlayerInfo.Instance.namePlayer;
    }

    void Update()
    {
        // When the total drops, the shown value jumps down at once and running tweens on this
        // object are stopped.
        if (GameManager.Instance.followers < showedFollowers)
        {
            showedFollowers = GameManager.Instance.followers;
            if (DOTween.IsTweening(this))
            {
                DOTween.Kill(this);
            }
        }
        // Starts a 0.25 s tween toward the current total, tagged with this object so it can be
        // stopped.
        DOTween.To(() => showedFollowers, x => showedFollowers = x, GameManager.Instance.followers, 0.25f).SetTarget(this);
        followerLabel.text = Utils.FormatNumber(showedFollowers, "N0");
    }
}
