/*
 * Fills one ranking row: the first avatar sprite for boys and the second otherwise, then the given
 * message and score texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingElement : MonoBehaviour {
	public Sprite[] avatars;//avatars
	public Image avatarImage;//avatar image
	public Text text,score;//name+text and scores

	public void Create(Gender gender, string message,string score)
    {
        if (gender == Gender.boy)
        {
            avatarImage.sprite = avatars[0];
        }
        else
        {
            avatarImage.sprite = avatars[1];
        }

		text.text = message;
		this.score.text = score;
    }
}
