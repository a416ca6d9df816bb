using UnityEngine;

/// <summary>
/// 日志中心
/// </summary>
public class Logger {

    /// <summary>
    /// Gates both methods below. Set this to false to drop all output that goes through this class.
    /// </summary>
    private static bool isDebug = true;

    /// <summary>
    /// Log错误
    /// </summary>
    public static void LogError(object obj)
    {
        if (isDebug)
        {
            Debug.LogError(obj);
        }
    }

    /// <summary>
    /// Log详情
    /// </summary>
    public static void Log(object obj)
    {
        if (isDebug)
        {
            Debug.Log(obj);
        }
    }
}
