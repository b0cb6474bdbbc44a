/*
 * Passes pointer down and up on this object to targetSN by calling the configured method names
 * with SendMessage; each name must match a method on targetSN's GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SpriteRenderer))]
public class Click : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public SocialNetworkScript targetSN;
    public string pointerDownMethodName;
    public string pointerUpMethodName;

    public void OnPointerDown(PointerEventData eventData)
    {
        targetSN.SendMessage(pointerDownMethodName);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        targetSN.SendMessage(pointerUpMethodName);
    }
}
