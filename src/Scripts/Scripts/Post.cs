/*
 * Fills one wall post from its text and PostInfo. It loads the picture, front picture and
 * animation sprites from Resources, adding a gender suffix for some networks. It sets one idiogram
 * image per character and may start a looping frame animation. After EventRegister subscribes it
 * to a WallWriter, every reported offset is added to a running target and tweened, so posts scroll
 * together. OnDestroy removes that subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Post : MonoBehaviour
{
	public Image box;
	public Text message;
	public Image pic;
	public Image picFront;
	public Image[] idiograms;
	public Image background;
	public Image anim;
	public Sprite[] backgroundSprites;
	public Sprite[] animSprites;
	public float speedAnim;

	private WallWriter wall;

	private float target = 0;

	public bool enableMove = true;

	public void WritePost(string text, Sprite[] idiogramsSprites, PostInfo info)
	{
		message.text = text;

		if (pic != null && info.image != null && info.image != "")
		{
			// Only these two networks use gendered main pictures. For example, image "x" with a
			// girl player loads "Sprites/x_girl".
			if (info.socialNetwork == "Ankhedin" || info.socialNetwork == "SphinxBook")
			{
				pic.sprite = Resources.Load<Sprite>("Sprites/" + info.image + (GameManager.Instance.gender == Gender.boy ? "_boy" : "_girl"));
            }
			else
			{
				pic.sprite = Resources.Load<Sprite>("Sprites/" + info.image);
			}
			// Only the main picture is enabled here; picFront gets just its sprite.
			pic.enabled = true;
		}

		if (picFront != null && info.image2 != null && info.image2 != "")
		{
			// For the front picture the rule is reversed: Nile uses the plain name and every other
			// network adds the gender suffix.
			if (info.socialNetwork == "Nile")
			{
				picFront.sprite = Resources.Load<Sprite>("Sprites/" + info.image2);
			}
			else
			{
				picFront.sprite = Resources.Load<Sprite>("Sprites/" + info.image2 + (GameManager.Instance.gender == Gender.boy ? "_boy" : "_girl"));
			}
			
		}

		if (anim != null && info.anim != null && info.anim != "")
		{
			// LoadAll returns every sprite under that path, which become the animation frames in
			// load order.
			animSprites = Resources.LoadAll<Sprite>("Sprites/" + info.anim + (GameManager.Instance.gender == Gender.boy ? "_boy" : "_girl"));
			anim.enabled = true;

			// The coroutine is started only when an animation is present, so background frames
			// never cycle for posts without one.
			StartCoroutine(StartAnimation());
		}

		if (idiograms.Length > 0 && text != null)
		{
			if (info.socialNetwork == "Scarablr")
			{
				// Adds a random turn of -45 to 45 degrees to the idiograms' shared parent, so each
				// call rotates it further.
				idiograms[0].transform.parent.Rotate(new Vector3(0,0,Random.Range(-45f,45f)));
			}

			for (int i = 0; i < idiograms.Length; i++)
			{
				// Idiogram i shows text character i + 1, so the first character never gets one. A
				// text of length n sets at most n - 1 idiograms, and idiograms past that keep
				// their earlier state.
				if (i < text.Length - 1)
				{

					// Letters match in either case. For example, in "Hi" idiograms[0] takes 'i'
					// and shows sprite 7.
					if ("Qq".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[0];
					}
					else if ("Ww".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[1];
					}
					else if ("Ee".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[2];
					}
					else if ("Rr".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[3];
					}
					else if ("Tt".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[4];
					}
					else if ("Yy".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[5];
					}
					else if ("Uu".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[6];
					}
					else if ("Ii".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[7];
					}
					else if ("Oo".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[8];
					}
					else if ("Pp".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[10];
					}
					else if ("Aa".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[11];
					}
					else if ("Ss".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[12];
					}
					else if ("Dd".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[13];
					}
					else if ("Ff".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[14];
					}
					else if ("Gg".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[15];
					}
					else if ("Hh".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[16];
					}
					else if ("Jj".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[17];
					}
					else if ("Kk".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[18];
					}
					else if ("Ll".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[19];
					}
					else if ("Zz".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[20];
					}
					else if ("Xx".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[21];
					}
					else if ("Cc".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[22];
					}
					else if ("Vv".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[23];
					}
					else if ("Mm".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[24];
					}
					else if ("Nn".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[25];
					}
					else if ("Bb".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[26];
					}
					else if (" ".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[27];
					}
					else if ("'".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[28];
					}
					else if ("!".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[29];
					}
					else if (",".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[30];
					}
					else if (".".Contains(text[i + 1].ToString()))
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[31];
					}
					else
					{
						idiograms[i].enabled = true;
						idiograms[i].sprite = idiogramsSprites[9];
					}
				}

			}
		}
	}

	/// <summary>
	/// Loops for as long as the coroutine runs. Each array steps one frame every speedAnim seconds
	/// and wraps around; for example, with 3 sprites the order is 0, 1, 2, 0.
	/// </summary>
	IEnumerator StartAnimation()
	{
		int frameBG = 0;
		int frameAnim = 0;
		while (true)
		{
			// An array with a single sprite is never stepped, so the image keeps the sprite it
			// already has.
			if (anim != null && animSprites.Length > 1)
			{
				anim.sprite = animSprites[frameAnim];
				frameAnim++;
				frameAnim %= animSprites.Length;
			}

			if (background != null && backgroundSprites.Length > 1)
			{
				background.sprite = backgroundSprites[frameBG];
				frameBG++;
				frameBG %= backgroundSprites.Length;
			}

			yield return new WaitForSeconds(speedAnim);
		}
	}
	public void EventRegister(WallWriter wall)
	{
		// The current local height is the base that later offsets add to.
		target = GetComponent<RectTransform>().localPosition.y;
		this.wall = wall;
		wall.NewElementInWall += new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
	}

	void OnDestroy()
	{
		if (wall != null)
		{
			wall.NewElementInWall -= new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
		}
	}

	private void Wall_NewElementInWall(float move)
	{
		// With moving disabled, offsets are dropped and the target is not updated, so they are not
		// applied later.
		if (enableMove)
		{
			target += move;
			GetComponent<RectTransform>().DOLocalMoveY(target, 0.3f, false);
		}
	}
}
