/*
 * Once at startup, insets this RectTransform's left or right edge by distancePercentage of
 * mainPanel's size, so the gap scales with the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasWithCotroller : MonoBehaviour {

    public Border border;
    public float distancePercentage;
    public RectTransform mainPanel;

	void Start ()
    {

        // In portrait the panel's height is the base, otherwise its width; with distancePercentage
        // 0.1 and a height of 1920 the edge moves 192 units. Any border value other than Left or
        // Right changes nothing.
        if (Input.deviceOrientation == DeviceOrientation.Portrait)
        {
            if (border == Border.Left)
                GetComponent<RectTransform>().offsetMin = new Vector2(mainPanel.rect.height * distancePercentage, GetComponent<RectTransform>().offsetMin.y);
            else if (border == Border.Right)
                GetComponent<RectTransform>().offsetMax = new Vector2(-mainPanel.rect.height * distancePercentage, GetComponent<RectTransform>().offsetMax.y);

        }

        else
        {
            if (border == Border.Left)
                GetComponent<RectTransform>().offsetMin = new Vector2(mainPanel.rect.width * distancePercentage, GetComponent<RectTransform>().offsetMin.y);
            else if (border == Border.Right)
                GetComponent<RectTransform>().offsetMax = new Vector2(-mainPanel.rect.width * distancePercentage, GetComponent<RectTransform>().offsetMax.y);

        }
	}

}
