/*
 * Shows a pending count with a network icon, and slides itself vertically whenever the wall it is
 * registered with reports a new element. EventRegister must be called first: it records the
 * current local Y as the tween target and subscribes to WallWriter.NewElementInWall. OnDestroy
 * removes that subscription so the wall stops calling into a destroyed object. SetAcumulatr does
 * not depend on the event and updates the text and icon whenever it is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Acumulador : MonoBehaviour
{
    public Text acumulator;
    public Image icon;
    public Sprite[] spritesIcon;

    private WallWriter wall;
    /// <summary>
    /// Running Y destination, kept apart from the live position. Moves that arrive mid-tween then
    /// add up, instead of being measured from a half-finished position.
    /// </summary>
    private float target;

    public void EventRegister(WallWriter wall)
    {
        target = GetComponent<RectTransform>().localPosition.y;
        this.wall = wall;
        wall.NewElementInWall += new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
    }

    void OnDestroy()
    {
        if (wall != null)
        {
            // A new delegate built from the same instance method compares equal to the one that
            // was added, so this removes the subscription made in EventRegister.
            wall.NewElementInWall -= new WallWriter.HandleNewElementInWall(Wall_NewElementInWall);
        }
    }

    void Wall_NewElementInWall(float move)
    {
        // Example: starting at y = 100, two events with move 20 each give targets of 120 and then
        // 140. The second tween heads to 140 even if the first has not finished.
        target += move;
        // DOTween animates the local Y to target over 0.3 seconds, without snapping to whole
        // units.
        GetComponent<RectTransform>().DOLocalMoveY(target, 0.3f, false);
    }

    public void SetAcumulatr(int pending, string socialID)
    {
        // A pending value of 3 displays as "+3"; zero shows "+0".
        acumulator.text = "+" + pending;
        // This index order is its own and does not follow the field order in BankButtons.
        // spritesIcon must be filled in this order and needs at least 20 entries so that index 19
        // exists.
        switch (socialID)
        {
            case "Meowerrr":
                icon.sprite = spritesIcon[0];
                break;
            case "SphinxBook":
                icon.sprite = spritesIcon[1];
                break;
            case "InstaRa":
                icon.sprite = spritesIcon[2];
                break;
            case "YouTut":
                icon.sprite = spritesIcon[3];
                break;
            case "Tinubis":
                icon.sprite = spritesIcon[4];
                break;
            case "Pharaohscope":
                icon.sprite = spritesIcon[5];
                break;
            case "GizaChat":
                icon.sprite = spritesIcon[6];
                break;
            case "Ankhedin":
                icon.sprite = spritesIcon[7];
                break;
            case "Mypyramid":
                icon.sprite = spritesIcon[8];
                break;
            case "Nefertify":
                icon.sprite = spritesIcon[9];
                break;
            case "Tawaretch":
                icon.sprite = spritesIcon[10];
                break;
            case "Radixit":
                icon.sprite = spritesIcon[11];
                break;
            case "Pinedjerest":
                icon.sprite = spritesIcon[12];
                break;
            case "Swarmcophagus":
                icon.sprite = spritesIcon[13];
                break;
            case "Nile":
                icon.sprite = spritesIcon[14];
                break;
            case "Obelisk.FM":
                icon.sprite = spritesIcon[15];
                break;
            case "Scarablr":
                icon.sprite = spritesIcon[16];
                break;
            case "MummyUp":
                icon.sprite = spritesIcon[17];
                break;
            case "Gosiris+":
                icon.sprite = spritesIcon[18];
                break;
            case "GlyphApp":
                icon.sprite = spritesIcon[19];
                break;
            // Unmatched or null ids reuse the sprite at index 0.
            default:
                icon.sprite = spritesIcon[0];
                break;
        }
        // The icon is enabled only after a sprite is set, so it can stay hidden until the first
        // call.
        icon.enabled = true;
    }
}
