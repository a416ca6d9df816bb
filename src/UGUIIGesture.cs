/*
 * Makes a UI object take the EventSystem selection when pressed, so keyboard or gamepad move,
 * submit and cancel events are then routed to it, where each is only logged.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;


public class UGUIIGesture : MonoBehaviour, IPointerDownHandler, IMoveHandler,ISubmitHandler,ICancelHandler {
    public void OnPointerDown(PointerEventData eventData) {
        EventSystem.current.SetSelectedGameObject(gameObject);
        Debug.LogError("game:"+ gameObject.name);
    }
    public void OnMove (AxisEventData eventData)
    {
        Debug.Log("OnMove "+name+eventData.moveDir+":("+eventData.moveVector+")");
    }
    public void OnSubmit (BaseEventData eventData)
    {
        Debug.Log("OnSubmit "+name);
    }
    public void OnCancel (BaseEventData eventData)
    {
        Debug.Log("OnCancel "+name);
    }
}
