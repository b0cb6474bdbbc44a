/*
 * On start, sets panelUp's lower-left offset: the bottom edge sits fixSizeDown units up, and the
 * left edge takes this object's offsetMax x in portrait or its y otherwise.
 */
using UnityEngine;

public class SizePortraitPanels : MonoBehaviour {

    public RectTransform panelUp;
    public RectTransform panelDown;

    public float fixSizeDown=685;


	void Start () {

        RectTransform rectTransform = GetComponent<RectTransform>();

        if(Input.deviceOrientation == DeviceOrientation.Portrait)
        {
            panelUp.offsetMin = new Vector2(rectTransform.offsetMax.x, fixSizeDown);
        }else
        {
            panelUp.offsetMin = new Vector2(rectTransform.offsetMax.y, fixSizeDown);
        }
	}
}
