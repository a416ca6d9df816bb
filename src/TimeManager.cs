using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named clock counting its remainTime down to 0; TimeManager finds it by clockName while it exists.
/// </summary>
public class TimeCountDown : MonoBehaviour
{
    public string clockName;
    public float remainTime;

    void Awake()
    {
        TimeManager.clocks.Add(this);
    }

    void Update()
    {
        if (remainTime > 0)
            remainTime = remainTime > Time.deltaTime ? remainTime - Time.deltaTime : 0;
    }

    void OnDestroy()
    {
        TimeManager.clocks.Remove(this);
    }
}

public class TimeManager
{
    internal static List<TimeCountDown> clocks = new List<TimeCountDown>();

    public static TimeCountDown TimeCountDownByClockName(string clockName)
    {
        foreach (TimeCountDown clock in clocks)
        {
            if (clock != null && clock.clockName == clockName)
                return clock;
        }
        return null;
    }
}
