/*
 * At startup, sets equal gaps for a two-column GridLayoutGroup on this object and insets the
 * banner's sides by that same gap.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasLayoutResize : MonoBehaviour
{
    public Border border;
    public float distancePercentage;
    public RectTransform mainPanel;
    public RectTransform banner;

    void Start()
    {
        Debug.Log(mainPanel.rect.width);
        GridLayoutGroup gridLyout = GetComponent<GridLayoutGroup>();
        // Divides the leftover width into three equal gaps: a 1000-wide panel with 300-wide cells
        // gives 400 / 3 ≈ 133.3.
        float spacing = (mainPanel.rect.width - gridLyout.cellSize.x * 2) / 3;

        gridLyout.spacing = new Vector2(spacing, gridLyout.spacing.y);

        gridLyout.padding.left = Mathf.RoundToInt(spacing);

        banner.offsetMin = new Vector2(spacing, banner.offsetMin.y);
        banner.offsetMax = new Vector2(-spacing, banner.offsetMax.y);
    }

}
