/*
 * Keeps one instance per view type, keyed by class name and created under the canvas from the
 * prefab UI/<name> on first use. shown lists active views in opening order, tops marks overlays,
 * and history pairs each screen with its param so Hide can reopen the previous one. Open and
 * HideOne are the only places that toggle activity and call the view hooks, and onInit runs once
 * per view before its first onShow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ShowView replaces the current screen: the other screens are hidden (top views too when flag is true) and the
/// screen is pushed on the history. ShowTopView lays a view over the screen. Hiding a screen shows again the one
/// before it in the history, with the param it was shown with.
/// Showing a view that is shown already runs its onHide then onShow, without the on-hide callbacks.
/// </summary>
public class ViewMgr
{
    public static ViewMgr Ins;

    public RectTransform CanvasTransfrom;
    public Vector2 CanvasSize;

    private readonly Dictionary<string, View> views = new Dictionary<string, View>();
    private readonly HashSet<View> inited = new HashSet<View>();
    private readonly List<View> shown = new List<View>();
    private readonly HashSet<View> tops = new HashSet<View>();
    private readonly List<KeyValuePair<View, object>> history = new List<KeyValuePair<View, object>>();
    private readonly Dictionary<string, List<Action>> onHideEvents = new Dictionary<string, List<Action>>();

    public static void Init(GameObject root)
    {
        Ins = new ViewMgr();
        Transform parent = root.transform.parent;
        // The canvas is the root's parent when that parent has a Canvas, otherwise the root
        // itself.
        Transform canvas = parent != null && parent.GetComponent<Canvas>() != null ? parent : root.transform;
        Ins.CanvasTransfrom = canvas as RectTransform;
    }

    public void addView(View view)
    {
        // Registering under the type name replaces any earlier view of that name.
        views[view.GetType().Name] = view;
    }

    public void ShowView<T>(object param = null, bool flag = false) where T : View
    {
        View view = GetView<T>();
        foreach (View v in shown.ToArray())
        {
            // With flag set, overlays are hidden too. The target view itself is never hidden, so
            // showing it again reopens it in place.
            if (v != view && (flag || !tops.Contains(v)))
            {
                HideOne(v);
            }
        }
        // A view that was an overlay becomes a screen.
        tops.Remove(view);
        // Showing the current screen again replaces its history entry, so history holds no
        // adjacent duplicates. For example, A, B, then B leaves [A, B] with B's new param.
        if (history.Count > 0 && history[history.Count - 1].Key == view)
        {
            history.RemoveAt(history.Count - 1);
        }
        history.Add(new KeyValuePair<View, object>(view, param));
        Open(view, param);
    }

    public void ShowTopView<T>(object param = null) where T : View
    {
        View view = GetView<T>();
        if (!shown.Contains(view))
        {
            // A view already shown as a screen is not turned into an overlay.
            tops.Add(view);
        }
        Open(view, param);
    }

    public void HideView<T>() where T : View
    {
        View view;
        if (views.TryGetValue(typeof(T).Name, out view))
        {
            Hide(view);
        }
    }

    public void Hide(View view)
    {
        if (!shown.Contains(view))
        {
            return;
        }
        HideOne(view);
        // Hiding an overlay leaves history untouched.
        if (tops.Remove(view))
        {
            return;
        }
        int i = history.FindLastIndex(e => e.Key == view);
        if (i < 0)
        {
            return;
        }
        history.RemoveAt(i);
        // Only hiding the newest entry reopens the one before it; hiding an older screen just
        // drops its entry.
        if (i == history.Count && i > 0)
        {
            KeyValuePair<View, object> back = history[i - 1];
            if (!shown.Contains(back.Key))
            {
                Open(back.Key, back.Value);
            }
        }
    }

    public void AddOnHideEvent<T>(Action callback) where T : View
    {
        List<Action> list;
        if (!onHideEvents.TryGetValue(typeof(T).Name, out list))
        {
            list = onHideEvents[typeof(T).Name] = new List<Action>();
        }
        list.Add(callback);
    }

    public void RemoveOnHideEvent(string viewName, Action callback)
    {
        List<Action> list;
        if (onHideEvents.TryGetValue(viewName, out list))
        {
            list.Remove(callback);
        }
    }

    private View GetView<T>() where T : View
    {
        string name = typeof(T).Name;
        View view;
        if (!views.TryGetValue(name, out view))
        {
            GameObject go = UnityEngine.Object.Instantiate(ResMgr.Ins.LoadPrefab("UI/" + name), CanvasTransfrom);
            go.name = name;
            view = views[name] = go.GetComponent<T>();
        }
        return view;
    }

    private void Open(View view, object param)
    {
        if (shown.Contains(view))
        {
            view.DoHide();
        }
        else
        {
            shown.Add(view);
            view.gameObject.SetActive(true);
        }
        // Moves the view to the front of the canvas.
        view.transform.SetAsLastSibling();
        // HashSet.Add is true only the first time, so onInit runs once per view.
        if (inited.Add(view))
        {
            view.DoInit();
        }
        view.DoShow(param);
    }

    private void HideOne(View view)
    {
        shown.Remove(view);
        view.DoHide();
        view.gameObject.SetActive(false);
        List<Action> list;
        if (onHideEvents.TryGetValue(view.GetType().Name, out list))
        {
            // Iterates over a copy and skips callbacks removed by earlier ones, so a callback may
            // unregister others without breaking the loop.
            foreach (Action callback in list.ToArray())
            {
                if (list.Contains(callback))
                {
                    callback();
                }
            }
        }
    }
}
