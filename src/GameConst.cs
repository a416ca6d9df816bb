/*
 * Static settings and UI helpers: relative config file paths, centred layout offsets, text height
 * measurement and a search up a GameObject's parents for a component.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameConst
{
    public static bool isShowedNotice = true;

    /// <summary>
    /// 获取UNZIP以后的文件列表的相对地址
    /// </summary>
    public static string FileListPath = "gameconfig/FileList.txt";

    /// <summary>
    /// 引导服务器列表的相对地址
    /// </summary>
    public static string ServerListPath = "gameconfig/ServerList.xml";

    /// <summary>
    /// 版本信息文件的相对地址
    /// </summary>
    public static string VisionPath = "gameconfig/Version.txt";

    // 计算以中心对称排列的各项位置
    public static float[] culcPos(int count, int width)
    {
        // Offsets are spaced width apart around 0, largest first: count 3 with width 100 gives
        // 100, 0, -100. An odd width loses its half unit, so width 5 steps by 4.
        int halfWidth = width >> 1;
        float[] list = new float[count];
        // Counts of 0 and 1 return all zeros: an empty array or a single centred 0.
        if (count < 2)
        {
            return list;
        }

        int temp = count - 1;
        for (int i = 0; i < count; ++i)
        {
            list[i] = temp * halfWidth;
            temp -= 2;
        }

        return list;
    }
    /// <summary>
    /// 计算文本在固定宽度下的高度
    /// </summary>
    /// <param name="go"></param>
    public static float LableHeight(GameObject go)
    {
        Text comUILabel = go.GetComponent<Text>();
        string tempText = comUILabel.text;
        // Measures for a fixed width of 276 with unbounded height, whatever the label's own width.
        TextGenerationSettings generationSettings = comUILabel.GetGenerationSettings(new Vector2(276f, 0f));
        TextGenerator textGenerator;
        float pixelsPerUnit = comUILabel.pixelsPerUnit;
        textGenerator = new TextGenerator();
        Debug.LogError("unitPixed:" + pixelsPerUnit);
        // 返回的值是像素，需要除以一个像素因子转换为坐标单位
        float hight = textGenerator.GetPreferredHeight(tempText, generationSettings) / pixelsPerUnit;
        Debug.LogError("tempY:" + hight);
        return hight;
    }

    public static float LableHeight(GameObject go, float settingValue)
    {
        string tempText = go.GetComponent<Text>().text;
        Text comUILabel = go.GetComponent<Text>();
        // Measures at width 1000, then writes the height into the label's RectTransform while
        // keeping its width.
        TextGenerationSettings generationSettings = comUILabel.GetGenerationSettings(new Vector2(1000, 0f));
        TextGenerator textGenerator;
        float pixelsPerUnit = comUILabel.pixelsPerUnit;
        textGenerator = new TextGenerator();
        float hight = textGenerator.GetPreferredHeight(tempText, generationSettings) / pixelsPerUnit;
        comUILabel.rectTransform.sizeDelta = new Vector2(comUILabel.rectTransform.sizeDelta.x, hight);
        return hight;
    }

    /// <summary>
    /// 获取父节点的组件
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }

        T comp = null;
        // The search starts at the parent, so a component on go itself is not returned; the
        // nearest ancestor holding T wins, or null if none does.
        if (comp == null)
        {
            Transform t = go.transform.parent;
            while (t != null && comp == null)
            {
                comp = t.gameObject.GetComponent<T>();
                t = t.parent;
            }
        }

        return comp;
    }
}
