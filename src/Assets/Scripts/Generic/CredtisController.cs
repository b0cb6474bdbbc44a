/*
 * Slides a UI element sideways by speed per second each frame, and moves it behind other once it
 * has gone its full width left of its anchor.
 */
using UnityEngine;

public class CredtisController : MonoBehaviour {

    public float speed;
    public RectTransform other;	
	void Update () {
        GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition + new Vector2(speed * Time.deltaTime, 0);

        if (GetComponent<RectTransform>().anchoredPosition.x < -GetComponent<RectTransform>().sizeDelta.x)
        {
            // For example, if other is at x 200 with width 500, this element lands at x 800 with
            // other's y.
            GetComponent<RectTransform>().anchoredPosition = new Vector2(other.anchoredPosition.x+other.sizeDelta.x+100, other.anchoredPosition.y);
        }
	}
}
