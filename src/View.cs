/*
 * Base class for UI screens, plus static helpers that set widgets on a GameObject. ViewMgr drives
 * the lifecycle through DoInit, DoShow and DoHide, which call the virtual hooks that subclasses
 * override. Hide goes through ViewMgr so history and on-hide callbacks stay consistent. Most
 * helpers expect the named component to be present; SetSlider falls back to an Image.
 * ViewExtensions exposes some helpers as extension methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class View : MonoBehaviour
{
    protected virtual void Awake() { }
    protected virtual void onInit() { }
    protected virtual void onShow(object param = null, string childView = null) { }
    protected virtual void onHide(string childView = null) { }
    protected virtual void onDestroy() { }

    internal void DoInit() { onInit(); }
    /// <summary>
    /// DoShow passes only param, so childView keeps its default null.
    /// </summary>
    internal void DoShow(object param) { onShow(param); }
    internal void DoHide() { onHide(); }

    void OnDestroy()
    {
        // Forwards Unity's destroy message to the overridable onDestroy hook.
        onDestroy();
    }

    public void Hide()
    {
        ViewMgr.Ins.Hide(this);
    }

    public static T AddComponentIfNotExist<T>(GameObject go) where T : Component
    {
        T t = go.GetComponent<T>();
        // Unity's equality treats a missing component as null, so a component is added only when
        // none exists.
        if (t == null)
        {
            t = go.AddComponent<T>();
        }
        return t;
    }

    public static void SetLabelText(GameObject go, object text)
    {
        go.GetComponent<Text>().text = Convert.ToString(text);
    }

    public static void SetLabelColor(GameObject go, Color color)
    {
        go.GetComponent<Text>().color = color;
    }

    public static void SetButtonText(GameObject go, string text)
    {
        // Searches the object itself and then its children, including inactive ones, and takes the
        // first Text found.
        go.GetComponentInChildren<Text>(true).text = text;
    }

    public static void SetInputText(GameObject go, string text)
    {
        go.GetComponent<InputField>().text = text;
    }

    public static void SetInput(GameObject go, string text)
    {
        SetInputText(go, text);
    }

    public static string GetInputText(GameObject go)
    {
        // A null text is returned as an empty string.
        return go.GetComponent<InputField>().text ?? string.Empty;
    }

    public static void SetCheckbox(GameObject go, bool isOn)
    {
        go.GetComponent<Toggle>().isOn = isOn;
    }

    public static bool IsCheckboxChecked(GameObject go)
    {
        return go.GetComponent<Toggle>().isOn;
    }

    public static void SetSlider(GameObject go, float value)
    {
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            slider.value = value;
        }
        else
        {
            // Without a Slider, value is used as the 0..1 fill amount of an Image.
            go.GetComponent<Image>().fillAmount = value;
        }
    }

    public static void SetBookSprite(GameObject go, string image)
    {
        // Loads the sprite from a Resources folder under icon/.
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>("icon/" + image);
    }

    /// <summary>
    /// Shows only the corner named after the season the book is recommended for (m_spring, m_summer, m_autumn, m_winter).
    /// </summary>
    public static void SetCorner(GameObject[] corners, int bookId)
    {
        BookMgr mgr = Singleton<BookMgr>.Ins;
        foreach (GameObject corner in corners)
        {
            string n = corner.name;
            // The name suffix picks the season, and any name not ending in spring, summer or
            // autumn uses the winter check.
            corner.SetActive(n.EndsWith("spring") ? mgr.IsSpringRecommandBook(bookId)
                : n.EndsWith("summer") ? mgr.IsSummerRecommandBook(bookId)
                : n.EndsWith("autumn") ? mgr.IsFallRecommandBook(bookId)
                : mgr.IsWinterRecommandBook(bookId));
        }
    }
}

public static class ViewExtensions
{
    public static void SetLabelText(this GameObject go, object text) { View.SetLabelText(go, text); }
    public static void SetInputText(this GameObject go, string text) { View.SetInputText(go, text); }
    public static string GetInputText(this GameObject go) { return View.GetInputText(go); }
    public static void SetButtonText(this GameObject go, string text) { View.SetButtonText(go, text); }
    public static void SetBookSprite(this GameObject go, string image) { View.SetBookSprite(go, image); }
    public static void SetCorner(this GameObject[] corners, int bookId) { View.SetCorner(corners, bookId); }
}
