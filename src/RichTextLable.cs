/*
 * A Text that finds quad tags in its text and passes their positions and sizes to a child
 * RichTextSprite. SetVerticesDirty parses the tags into SpriteInfo entries. OnPopulateMesh then
 * points each tag's glyph vertices at UV (0,0) and computes the four corners where the sprite
 * child draws the emoji.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;


public class RichTextLable : Text
{
    private static readonly Regex m_spriteTagRegex = new Regex(
     @"<quad name=(.+?) size=(\d*\.?\d+%?) width=(\d*\.?\d+%?) />", RegexOptions.Singleline);

    public RichTextSprite _richTextSprite;
    List<SpriteInfo> listTagInfor = new List<SpriteInfo>();
    protected override void OnEnable()
    {
        base.OnEnable();
        if (_richTextSprite == null)
        {
            _richTextSprite = GetComponentInChildren<RichTextSprite>();
        }
    }

    public override void SetVerticesDirty()
    {
        base.SetVerticesDirty();
        listTagInfor.Clear();
        MatchCollection matches = m_spriteTagRegex.Matches(text);
        foreach (Match match in matches)
        {
            SpriteInfo info = new SpriteInfo();
            info.SpriteIndex = match.Groups[1].Value;
            info.index = match.Index;
            // The size is (size × width, size), so size 14 with width 1 gives a 14 by 14 quad.
            info.size = new Vector2(float.Parse(match.Groups[2].Value) * float.Parse(match.Groups[3].Value), float.Parse(match.Groups[2].Value));
            listTagInfor.Add(info);
        }

        if(_richTextSprite == null)
        {
            _richTextSprite = GetComponentInChildren<RichTextSprite>();
        }
        // The sprite child is shown only while at least one tag exists, and it receives this same
        // list instance.
        _richTextSprite.gameObject.SetActive(listTagInfor.Count > 0);
        _richTextSprite.listTagInfor = listTagInfor;
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        base.OnPopulateMesh(toFill);
        List<UIVertex> listVertexs = new List<UIVertex>();
        toFill.GetUIVertexStream(listVertexs);
        for (int n = 0; n < listTagInfor.Count; n++)
        {
            // Each character owns six vertices in the stream, so the character at index 5 covers
            // vertices 30 to 35.
            for (int i = listTagInfor[n].index * 6; i < (listTagInfor[n].index * 6 + 6); i++)
            {
                UIVertex vertex = listVertexs[i];
                vertex.uv0 = Vector2.zero;
                listVertexs[i] = vertex;
            }

            // A tag at index 0 is placed from the rect size and alignment pivot; any other tag
            // sits below the first vertex of its character, lowered by its height.
            if (listTagInfor[n].index == 0)
            {
                Vector2 coef = Text.GetTextAnchorPivot(alignment);
                Vector2 txtRect = rectTransform.sizeDelta;
                listTagInfor[n].textpos = -txtRect / 2 + new Vector2(txtRect.x * coef.x, txtRect.y * coef.y - listTagInfor[n].size.y);
            }
            else
            {
                listTagInfor[n].textpos = listVertexs[listTagInfor[n].index * 6].position - new Vector3(0, listTagInfor[n].size.y, 0);
            }

            listTagInfor[n].vertices = new Vector3[4];
            listTagInfor[n].vertices[0] = new Vector3(0, 0, 0) + listTagInfor[n].textpos;
            listTagInfor[n].vertices[1] = new Vector3(0, listTagInfor[n].size.y, 0) + listTagInfor[n].textpos;
            listTagInfor[n].vertices[2] = new Vector3(listTagInfor[n].size.x, listTagInfor[n].size.y, 0) + listTagInfor[n].textpos;
            listTagInfor[n].vertices[3] = new Vector3(listTagInfor[n].size.x, 0, 0) + listTagInfor[n].textpos;
        }

        toFill.Clear();
        toFill.AddUIVertexTriangleStream(listVertexs);
    }
}
