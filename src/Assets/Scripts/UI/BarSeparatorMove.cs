/*
 * Slides the separator's RectTransform vertically by each offset the registered WallWriter
 * reports, tweening over 0.3 seconds toward an accumulated target, the same way Acumulador does.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BarSeparatorMove : MonoBehaviour
{

    private WallWriter wall;
    private float target;

    public void EventRegister(WallWriter wall)
    {
        target = GetComponent<RectTransform>().localPosition.y;
        this.wall = wall;
        wall.NewElementInWall += new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
    }

    /// <summary>
    /// Unsubscribes so the wall stops calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        if (wall != null)
        {
            wall.NewElementInWall -= new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
        }
    }

    void Wall_NewElementInWall(float move)
    {
        target += move;
        GetComponent<RectTransform>().DOLocalMoveY(target, 0.3f, false);
    }
}
