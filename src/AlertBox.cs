using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tip: an object "AlertBox" with a Text, laid over the canvas, that removes itself after 2 seconds.
/// </summary>
public class AlertBox : MonoBehaviour
{
    public static void Show(string text)
    {
        GameObject go = new GameObject("AlertBox");
        go.transform.SetParent(ViewMgr.Ins.CanvasTransfrom, false);
        Canvas canvas = go.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 300;
        go.AddComponent<Text>().text = text;
        go.AddComponent<AlertBox>().Invoke("Close", 2f);
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
