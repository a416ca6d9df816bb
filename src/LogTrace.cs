/*
 * Captures every message passed to Unity's log callback and draws them as an on-screen scrolling
 * list, each message followed by its stack trace. Three parallel lists hold message, stack trace
 * and type at the same index and are trimmed together from the oldest end once they exceed
 * max_logs. OnGUI lays the entries out top to bottom, choosing a style by log type.
 */
using UnityEngine;
using System.Collections.Generic;

// debug代码
public class LogTrace : MonoBehaviour
{
    // 最大保留log数量
    public static int max_logs = 100;
    public static bool show_log = false;
    public static bool show_stack = false;
    public GUIStyle styleD;
    public GUIStyle styleW;
    public GUIStyle styleE;

    public Collider triggerCollider;

    bool mFlag = false;
    float mHeight;
    List<string> mConditions = new List<string>();
    List<string> mStacktraces = new List<string>();
    List<LogType> mLogTypes = new List<LogType>();

    Vector2 mScrollPosition = Vector2.zero;

    void Start()
    {
        // Raises the cap to the number of lines that fit the screen height at styleD's font size,
        // e.g. 1080 / 20 = 54 leaves the cap at 100.
        int maxLogs = Screen.height / styleD.fontSize;
        if (maxLogs > max_logs) max_logs = maxLogs;
        Application.RegisterLogCallback(onLog);
    }

    void OnDestroy()
    {
        // Unregisters so the callback no longer reaches this destroyed component.
        Application.RegisterLogCallback(null);
    }

    void onLog(string condition, string stacktrace, LogType type)
    {
        mConditions.Add(condition);
        mStacktraces.Add(stacktrace);
        mLogTypes.Add(type);
        // Removing from all three lists together keeps entries at matching indices.
        while (mConditions.Count > max_logs)
        {
            mConditions.RemoveAt(0);
            mStacktraces.RemoveAt(0);
            mLogTypes.RemoveAt(0);
        }
    }

    void OnGUI()
    {
        float width = Screen.width - 40;
        // Content height comes from the previous frame's layout, since mHeight is only recomputed
        // in the loop below.
        mScrollPosition = GUI.BeginScrollView(
            new Rect(0, 0, Screen.width, Screen.height),
            mScrollPosition,
            new Rect(0, 0, width, mHeight)
        );
        mHeight = 0;

        for (int i = 0, icount = mConditions.Count; i < icount; i++)
        {
            // Types not listed in the switch, such as Assert, keep styleD.
            GUIStyle style = styleD;
            string condition = mConditions[i];
            string stacktrace = mStacktraces[i];
            LogType type = mLogTypes[i];
            switch (type)
            {
                case LogType.Log:
                    style = styleD;
                    break;
                case LogType.Warning:
                    style = styleW;
                    break;
                case LogType.Error:
                case LogType.Exception:
                    style = styleE;
                    break;
            }
            // Heights are measured at the same wrap width as the scroll content, so each label
            // gets exactly the space its text needs.
            float height1 = style.CalcHeight(new GUIContent(condition), width);
            float height2 = style.CalcHeight(new GUIContent(stacktrace), width);

            GUI.Label(new Rect(10, mHeight, Screen.width, height1), condition, style);
            mHeight += height1;

            GUI.Label(new Rect(10, mHeight, Screen.width, height2), stacktrace, style);
            mHeight += height2;
        }

        GUI.EndScrollView();
    }

}
