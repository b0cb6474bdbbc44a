/*
 * Scrolls a background rect upward by each offset the WallWriter singleton reports. Every shift is
 * added to a running target and tweened over 0.3 s. Once the rect passes the top limit, it is
 * moved down by four times its own height, so the background loops.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MoveBackground : MonoBehaviour
{
	public float top;
	public float initialPos;

	private WallWriter wall;

	private float target = 0;

	void Start()
	{
		target = GetComponent<RectTransform>().anchoredPosition.y;
		wall = WallWriter.Instance;
		wall.NewElementInWall += new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
	}

	void OnDestroy()
	{
		if (wall != null)
		{
			// Removing a newly built delegate works because delegate equality compares the target
			// and the method.
			wall.NewElementInWall -= new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
		}
	}

	private void Wall_NewElementInWall(float move)
	{
		target += move;

		StartCoroutine(Move());
	}

	IEnumerator Move()
	{

		GetComponent<RectTransform>().DOLocalMoveY(target, 0.3f, false);
		yield return new WaitForSeconds(0.3f);

		// Example: with a height of 500 and a top of 2000, a rect at 2100 drops to 100, and the
		// target resets so later shifts start from there.
		if (GetComponent<RectTransform>().anchoredPosition.y > top)
		{
			GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, GetComponent<RectTransform>().sizeDelta.y * 4);
			target = GetComponent<RectTransform>().anchoredPosition.y;
		}
	}
}
