using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Count-downs run by the host object: each label shows "&lt;seconds left&gt;&lt;suffix&gt;" until 0, then onEnd runs.
/// A new count-down on a label replaces the running one.
/// </summary>
public class TimeDown : MonoBehaviour
{
    private class CountDown
    {
        public GameObject label;
        public string suffix;
        public float endTime;
        public Action onEnd;
    }

    private readonly List<CountDown> countDowns = new List<CountDown>();

    public static void ShowCountDown(string suffix, int seconds, GameObject host, GameObject label, Action onEnd)
    {
        TimeDown timeDown = View.AddComponentIfNotExist<TimeDown>(host);
        timeDown.countDowns.RemoveAll(c => c.label == label);
        timeDown.countDowns.Add(new CountDown { label = label, suffix = suffix, endTime = Time.time + seconds, onEnd = onEnd });
        View.SetLabelText(label, seconds + suffix);
    }

    void Update()
    {
        foreach (CountDown c in countDowns.ToArray())
        {
            int left = Mathf.CeilToInt(c.endTime - Time.time);
            if (left > 0)
            {
                View.SetLabelText(c.label, left + c.suffix);
            }
            else
            {
                countDowns.Remove(c);
                if (c.onEnd != null)
                {
                    c.onEnd();
                }
            }
        }
    }
}
