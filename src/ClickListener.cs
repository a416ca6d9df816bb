/*
 * Forwards a pointer click on its GameObject to onClick, passing that object. Get reuses an
 * existing listener instead of adding another.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static ClickListener Get(GameObject go)
    {
        return View.AddComponentIfNotExist<ClickListener>(go);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
