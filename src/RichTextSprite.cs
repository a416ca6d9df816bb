/*
 * Draws the emoji quads that RichTextLable computes, one textured quad per SpriteInfo. Assigning
 * listTagInfor marks the vertices dirty, so each new list from the label rebuilds the mesh through
 * OnPopulateMesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;
using DataUtility = UnityEngine.Sprites.DataUtility;
using UnityEngine.EventSystems;

/// <summary>
/// Holds per-tag data: the sprite name text, the character index, the quad size, the computed
/// origin and the four corners.
/// </summary>
public class SpriteInfo
{
    public string SpriteIndex;

    public int index;

    public Vector2 size;

    public Vector3[] vertices = new Vector3[4];

    public Vector3 textpos;
}

public class RichTextSprite : MaskableGraphic
{
    int count = 0;
    public VertexHelper tofill = new VertexHelper();
    public List<SpriteInfo> _listTagInfor = new List<SpriteInfo>();
    public List<SpriteInfo> listTagInfor
    {
        get { return _listTagInfor; }
        set
        {
            _listTagInfor = value;
            SetVerticesDirty();
        }
    }

    public override Texture mainTexture
    {
        get
        {
            // Only the first tag's sprite selects the texture, so every quad samples that single
            // texture.
            if (listTagInfor.Count > 0)
            {
                // SpriteIndex must parse as an int. A missing sprite falls back to the white texture.
                Sprite sprite = RichLable.GetFaceSprite(int.Parse(listTagInfor[0].SpriteIndex));
                if (sprite != null)
                    return sprite.texture;
            }
            return s_WhiteTexture;
        }
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        tofill = toFill;
        // With no tags, the mesh falls back to the base MaskableGraphic behavior.
        if (listTagInfor.Count <= 0)
        {
            base.OnPopulateMesh(tofill);
            return;
        }
        GenerateSimpleSprite(tofill, false);
    }

    public void GenerateSimpleSprite(VertexHelper vh, bool lPreserveAspect)
    {
        Color color32 = color;
        vh.Clear();
        for (int i = 0; i < listTagInfor.Count; i++)
        {
            // A missing sprite leaves all UVs at zero, but its quad is still added.
            Sprite sprite = RichLable.GetFaceSprite(int.Parse(listTagInfor[i].SpriteIndex));
            Vector4 v = sprite != null ? DataUtility.GetOuterUV(sprite) : Vector4.zero;
            vh.AddVert(listTagInfor[i].vertices[0], color32, new Vector2(v.x, v.y));
            vh.AddVert(listTagInfor[i].vertices[1], color32, new Vector2(v.x, v.w));
            vh.AddVert(listTagInfor[i].vertices[2], color32, new Vector2(v.z, v.w));
            vh.AddVert(listTagInfor[i].vertices[3], color32, new Vector2(v.z, v.y));

            // Quad i uses vertices 4i to 4i+3, so the second quad's triangles are 4,5,6 and 6,7,4.
            vh.AddTriangle(4 * i + 0, 4 * i + 1, 4 * i + 2);
            vh.AddTriangle(4 * i + 2, 4 * i + 3, 4 * i + 0);
        }            
    }
}
