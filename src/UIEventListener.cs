/*
 * Forwards pointer down, up and drag on its GameObject to the matching delegate. It first stores
 * the event data in a static field shared by every listener, so a callback reads the data of its
 * own event there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// NGUI-style listener; the event data of the last callback is kept in pointEventData.
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onDrag;

    public static PointerEventData pointEventData;

    /// <summary>
    /// Reuses an existing listener, so repeated Get calls share one set of delegates.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        return View.AddComponentIfNotExist<UIEventListener>(go);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pointEventData = eventData;
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pointEventData = eventData;
        if (onUp != null) onUp(gameObject);
    }

    public void OnDrag(PointerEventData eventData)
    {
        pointEventData = eventData;
        if (onDrag != null) onDrag(gameObject);
    }
}
