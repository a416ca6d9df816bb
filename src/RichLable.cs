/*
 * Turns %N markers into the quad tags that RichTextLable parses, and serves emoji sprites loaded
 * from Resources on first use.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class RichLable : Singleton<RichLable>
{
    private static string facePath = "emoji";
    /// <summary>
    /// This is a shared cache; while it is empty, either lookup reloads it from the emoji folder.
    /// </summary>
    public static Sprite[] _sprites = new Sprite[0];

    private static readonly Regex m_spriteTagRegex = new Regex(
        @"%(\d+)", RegexOptions.Singleline);
    public RichLable()
    {
    }

    public void Init()
    {
    }

    public static Sprite GetFaceSprite(string name)
    {
        if (_sprites == null || _sprites.Length <= 0)
        {
            _sprites = Resources.LoadAll<Sprite>(facePath);
        }

        if (_sprites != null)
        {
            Debug.LogError(_sprites.Length);
        }

        for (int i = 0; i < _sprites.Length; i++)
        {
            if (_sprites[i].name == name)
                return _sprites[i];
        }

        return null;
    }

    /// <summary>
    /// Looks a sprite up by its array position, so the result follows the order Resources.LoadAll
    /// returns; an index at or past the end gives null.
    /// </summary>
    public static Sprite GetFaceSprite(int index)
    {
        if (_sprites == null || _sprites.Length <= 0)
        {
          
            _sprites = Resources.LoadAll<Sprite>(facePath);
        }

        if (index < _sprites.Length && _sprites[index] != null)
        {
            return _sprites[index];
        }
        return null;
    }

    public static string SetValue(string str)
    {
        // For example, "hi%12" becomes "hi<quad name=12 size=14 width=1 />", which RichTextLable's
        // pattern matches.
        return m_spriteTagRegex.Replace(str, m =>
        {
            return "<quad name=" + m.Groups[1].Value + " size=14 width=1 />";
        });
    }

    public static void setValue(GameObject go, string str)
    {
        go.GetComponent<RichTextLable>().text = SetValue(str);
    }


    public static void setValue(RichTextLable label, string str)
    {
        label.text = SetValue(str);
    }

}
