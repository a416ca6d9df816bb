using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog laid over the canvas: "MessageBox" with the Text "txt_content" and the buttons "btn_ok" and
/// "btn_cancel" (each with a Text); a button closes the dialog and then runs its callback.
/// </summary>
public static class MessageBox
{
    public static void Show(string text, Action onOk, Action onCancel = null, object extra = null)
    {
        Open(text, onOk, onCancel, true);
    }

    public static void ShowConfirm(string text, Action onOk)
    {
        Open(text, onOk, null, false);
    }

    private static void Open(string text, Action onOk, Action onCancel, bool cancel)
    {
        GameObject box = NewChild("MessageBox", ViewMgr.Ins.CanvasTransfrom);
        Canvas canvas = box.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 200;
        NewChild("txt_content", box.transform).AddComponent<Text>().text = text;
        AddButton(box, "btn_ok", "确定", onOk);
        if (cancel)
        {
            AddButton(box, "btn_cancel", "取消", onCancel);
        }
    }

    private static void AddButton(GameObject box, string name, string label, Action callback)
    {
        GameObject btn = NewChild(name, box.transform);
        NewChild("Text", btn.transform).AddComponent<Text>().text = label;
        ClickListener.Get(btn).onClick = delegate (GameObject go)
        {
            UnityEngine.Object.Destroy(box);
            if (callback != null)
            {
                callback();
            }
        };
    }

    private static GameObject NewChild(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }
}
