/*
 * Waits one frame, then sets this object's height to the referenced rect's height plus 30.
 */
using System.Collections;
using UnityEngine;

public class MessageBoxSize : MonoBehaviour
{
	public RectTransform rectTransfomr;

	IEnumerator Start()
	{
		yield return null;

		GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, rectTransfomr.sizeDelta.y + 30f);
	}
}
