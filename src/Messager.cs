/*
 * Relays string messages from native code to static C# events, calling each handler only when it
 * is set. Photo data goes to TeacherEvent.onGetPhotoDataEvent and back presses go to
 * onClickBackEvent.
 */
using UnityEngine;

/// <summary>
/// android接口回调
/// </summary>
public class Messager : MonoBehaviour
{
    public delegate void OnClickBackEvent();
    public static OnClickBackEvent onClickBackEvent;

    void Start()
    {
        // Keeps this receiver alive across scene loads.
        DontDestroyOnLoad(gameObject);   
    }


    public void OnGetPhotoData(string data)
    {
        if (TeacherEvent.onGetPhotoDataEvent != null)
        {
            TeacherEvent.onGetPhotoDataEvent(data);
        }
    }

    /// <summary>
    /// The data argument is ignored.
    /// </summary>
    public void OnClickBack(string data)
    {
        if(onClickBackEvent != null)
        {
            onClickBackEvent();
        }
    }
}
