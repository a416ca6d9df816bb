/*
 * Draws a UI graphic whose mesh shows one half or quarter of a sprite unchanged and fills the rest
 * of the rect with flipped copies across the vertical midline, the horizontal midline, or both.
 * OnPopulateMesh hands a non-null sprite to GenerateSimpleSprite. That method gets the drawing
 * rect from GetDrawingDimensions and picks outer and inner UV edges. It then emits quads through
 * drawRect, either directly or through drawSliced for border-aware cells. drawRect only appends
 * four vertices and bumps the shared count field, so count is reset before drawing and all
 * triangles are added in one pass afterward. GenerateSlicedSprite is a separate nine-slice routine
 * that builds its cells through AddQuad.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

public class ImageMirror : MaskableGraphic
{
	/// <summary>
	/// Names the half or quarter of the rect that shows the sprite unflipped. With Left, the left
	/// half maps u from the outer left edge to the inner right edge, and the right half runs the
	/// same range backwards.
	/// </summary>
	public enum eSourcePosition
	{
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	/// <summary>
	/// Read only by GenerateSimpleSprite, where it picks both the border used for the inner lines
	/// and the switch case that lays out the quads.
	/// </summary>
	[SerializeField]
	private eSourcePosition		mSourcePosition  	= eSourcePosition.Left;

	[SerializeField] private Sprite m_Sprite;

	public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }

	/// <summary>
	/// Holds the number of four-vertex quads appended by drawRect since the last reset.
	/// GenerateSimpleSprite turns it into triangle indices.
	/// </summary>
	private int count;

	/// <summary>
	/// Only GenerateSlicedSprite reads this; when false, that routine skips the middle cell of its
	/// three-by-three grid.
	/// </summary>
	[SerializeField]
	private bool m_FillCenter = true;

	[System.NonSerialized]
	private Sprite m_OverrideSprite;

	/// <summary>
	/// Reads fall back to sprite while no override is set, and setting it marks the graphic dirty
	/// so the mesh is rebuilt. The field is not serialized, so the override is not saved with the
	/// object.
	/// </summary>
	public Sprite overrideSprite
	{
		get { return m_OverrideSprite == null ? sprite : m_OverrideSprite; }
		set { m_OverrideSprite = value; SetAllDirty(); }
	}
	/// <summary>
	/// Chooses the drawSliced path inside GenerateSimpleSprite. It is a plain field, so assigning
	/// it does not mark the graphic dirty by itself.
	/// </summary>
	public bool isSliced;

	public bool hasBorder
	{
		// True when any of the four border components is non-zero, because any non-zero component
		// makes the squared length positive.
		get { if (overrideSprite != null) return overrideSprite.border.sqrMagnitude > 0; return false; }
	}

	public override Texture mainTexture
	{
		get
		{
			// With no sprite, the material's texture is used if present, otherwise the built-in
			// white texture.
			if (overrideSprite == null)
			{
				if (material != null && material.mainTexture != null)
				{
					return material.mainTexture;
				}
				return s_WhiteTexture;
			}

			return overrideSprite.texture;
		}
	}

	protected override void OnPopulateMesh(VertexHelper toFill)
	{
		// Without a sprite, the base Graphic draws its default quad. With one, the mirrored path
		// always runs, without aspect preservation.
		if (overrideSprite == null)
		{
			base.OnPopulateMesh(toFill);
			return;
		}
		GenerateSimpleSprite(toFill, false);
	}

	public float pixelsPerUnit
	{
		get
		{
			// Both factors default to 100 when the sprite or canvas is missing. A sprite at 200
			// pixels per unit on a canvas referencing 100 gives 2, so a 40 pixel border becomes 20
			// units.
			float spritePixelsPerUnit = 100;
			if (sprite)
				spritePixelsPerUnit = sprite.pixelsPerUnit;

			float referencePixelsPerUnit = 100;
			if (canvas)
				referencePixelsPerUnit = canvas.referencePixelsPerUnit;

			return spritePixelsPerUnit / referencePixelsPerUnit;
		}
	}

	/// <summary>
	/// These static buffers are shared by every instance and only hold values during one
	/// GenerateSlicedSprite call. Indices 0 to 3 are the outer, inner, inner and outer edges along
	/// each axis.
	/// </summary>
	private static readonly Vector2[] s_VertScratch = new Vector2[4];
	private static readonly Vector2[] s_UVScratch = new Vector2[4];
	private void GenerateSimpleSprite(VertexHelper vh, bool lPreserveAspect)
	{
		// Returns (left, bottom, right, top), which the next lines unpack into xl, yb, xr and yt.
		Vector4 v = GetDrawingDimensions(lPreserveAspect);
		var uv = (overrideSprite != null) ? DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;
		var iv = (overrideSprite != null) ? DataUtility.GetInnerUV(overrideSprite) : Vector4.zero;
		var color32 = color;
		vh.Clear();
		// Must be reset before any drawRect call, because the loop after the switch makes
		// triangles for exactly count quads starting at vertex 0.
		count = 0;

		float xl = v.x;
		float xr = v.z;
		float xm = .5f*(xl+xr);
		float yt = v.w;
		float yb = v.y;
		float ym = .5f*(yt+yb);


		float vl;
		// The four inner lines all take the source side's border, on both sides of the axis,
		// because the mirrored side shows that same border. With Left, xl = 0, xr = 200 and
		// border.x = 20, vl = 20 and vr = 180.
		if (mSourcePosition == eSourcePosition.Right || mSourcePosition == eSourcePosition.BottomRight || mSourcePosition == eSourcePosition.TopRight)
			vl = xl + overrideSprite.border.z;
		else
			vl = xl + overrideSprite.border.x;

		float vr;
		if (mSourcePosition == eSourcePosition.Left || mSourcePosition == eSourcePosition.TopLeft || mSourcePosition == eSourcePosition.BottomLeft)
			vr = xr-overrideSprite.border.x;
		else 
			vr = xr-overrideSprite.border.z;

		// For a Bottom source with border.y = 15 and yt = 100, vt is 85 and vb is yb + 15, so the
		// top row mirrors the source's bottom border.
		float vt;
		if (mSourcePosition == eSourcePosition.Bottom || mSourcePosition == eSourcePosition.BottomLeft || mSourcePosition == eSourcePosition.BottomRight)
			vt = yt-overrideSprite.border.y;
		else
			vt = yt-overrideSprite.border.w;

		float vb;
		if (mSourcePosition == eSourcePosition.Top || mSourcePosition == eSourcePosition.TopLeft || mSourcePosition == eSourcePosition.TopRight)
			vb = yb+overrideSprite.border.w;
		else
			vb = yb+overrideSprite.border.y;

		float ufs = 1.0f / mainTexture.width;
		float vfs = 1.0f / mainTexture.height;
		// GetOuterUV returns (xMin, yMin, xMax, yMax). So uvl is the left u, uvr the right u,
		// uvb the bottom v and uvt the top v.
		float uvl = uv.x;
		float uvr = uv.z;
		float uvb = uv.y;
		float uvt = uv.w;
		// GetInnerUV uses the same layout: iuvl is the inner left u, iuvr the inner right u, iuvb
		// the inner bottom v and iuvt the inner top v.
		float iuvl = iv.x;
		float iuvr = iv.z;
		float iuvb = iv.y;
		float iuvt = iv.w;

		// Each case draws the source region once with UVs in order, then its mirror with the same
		// UV pair swapped so the texture runs backwards.
		switch (mSourcePosition)
		{
		case eSourcePosition.Left:
			if (isSliced)
			{
				// The right flag is false, so the zero slots for the outer right edge and its UV
				// are never read. Only the outer left column, center column and rows up to the
				// midline xm are drawn.
				drawSliced(vh,xl,vl,xm,0,yb,vb,vt,yt,uvl,iuvl,iuvr,0,uvb,iuvb,iuvt,uvt,overrideSprite.border.x != 0,  false,  overrideSprite.border.y != 0,  overrideSprite.border.w != 0, color32);
				// The center column from xm to vr maps iuvr back to iuvl, and the column from vr
				// to xr maps iuvl to uvl. The source's left border reappears flipped on the right
				// edge.
				drawSliced(vh,0,xm,vr,xr,yb,vb,vt,yt,0,iuvr,iuvl,uvl,uvb,iuvb,iuvt,uvt,false,overrideSprite.border.x != 0,  overrideSprite.border.y != 0,  overrideSprite.border.w != 0, color32);
			}
			else
			{
				drawRect(vh,xl,xm,yb,yt,uvl,iuvr,uvb,uvt,color32);
				drawRect(vh,xm,xr,yb,yt,iuvr,uvl,uvb,uvt,color32);
			}
			break;
		case eSourcePosition.Right:
			if (isSliced)
			{
				drawSliced(vh,0,xm,vr,xr,yb,vb,vt,yt,0,iuvl,iuvr,uvr,uvb,iuvb,iuvt,uvt,false,overrideSprite.border.z != 0,  overrideSprite.border.y != 0,  overrideSprite.border.w != 0, color32);
				drawSliced(vh,xl,vl,xm,0,yb,vb,vt,yt,uvr,iuvr,iuvl,0,uvb,iuvb,iuvt,uvt,overrideSprite.border.z != 0,  false,  overrideSprite.border.y != 0,  overrideSprite.border.w != 0, color32);
			}
			else
			{
				drawRect(vh,xm, xr,yb,yt,iuvl,uvr,uvb,uvt,color32);
				drawRect(vh,xl,xm,yb,yt,uvr,iuvl,uvb,uvt,color32);
			}
			break;
		case eSourcePosition.Bottom:
			if (isSliced)
			{
				drawSliced(vh,xl,vl,vr,xr,yb,vb,ym,0,uvl,iuvl,iuvr,uvr,uvb,iuvb,iuvt,0,   overrideSprite.border.x != 0,  overrideSprite.border.z != 0,  overrideSprite.border.y != 0,  false, color32);
				// The upper half flips v: the center row from ym to vt maps iuvt down to iuvb, and
				// the top row maps iuvb to uvb. The flag that enables the top row is the bottom
				// border's.
				drawSliced(vh,xl,vl,vr,xr,0,ym,vt,yt,uvl,iuvl,iuvr,uvr,0,iuvt,iuvb,uvb,   overrideSprite.border.x != 0,  overrideSprite.border.z != 0,  false,  overrideSprite.border.y != 0, color32);
			}
			else
			{
				// Without slicing, the bottom half shows v from the outer bottom to the inner top,
				// and the top half repeats that range reversed.
				drawRect(vh,xl,xr,yb,ym,uvl,uvr,uvb,iuvt,color32);
				drawRect(vh,xl,xr,ym,yt,uvl,uvr,iuvt,uvb,color32);
			}
			break;
		case eSourcePosition.Top:
			if (isSliced)
			{
				drawSliced(vh,xl,vl,vr,xr,0,ym,vt,yt,uvl,iuvl,iuvr,uvr,0,iuvb,iuvt,uvt,   overrideSprite.border.x != 0,  overrideSprite.border.z != 0,  false,  overrideSprite.border.w != 0, color32);
				drawSliced(vh,xl,vl,vr,xr,yb,vb,ym,0,uvl,iuvl,iuvr,uvr,uvt,iuvt,iuvb,0, overrideSprite.border.x != 0,  overrideSprite.border.z != 0,  overrideSprite.border.w != 0,  false, color32);
			}
			else
			{
				drawRect(vh,xl,xr,ym,yt,uvl,uvr,iuvb,uvt,color32);
				drawRect(vh,xl,xr,yb,ym,uvl,uvr,uvt,iuvb,color32);
			}
			break;

		case eSourcePosition.BottomLeft:
			if (isSliced)
			{
				// Each quarter gets its own drawSliced call. Only the outer edges of the full rect
				// get border strips, and the quarters meet at the midlines xm and ym with no
				// strips between them.
				drawSliced(vh,xl,vl,xm,0,yb,vb,ym,0,uvl,iuvl,iuvr,0,uvb,iuvb,iuvt,0,   overrideSprite.border.x != 0,  false,  overrideSprite.border.y != 0,  false, color32);
				drawSliced(vh,0,xm,vr,xr,yb,vb,ym,0,0,iuvr,iuvl,uvl,uvb,iuvb,iuvt,0,   false,overrideSprite.border.x != 0,  overrideSprite.border.y != 0,  false, color32);
				drawSliced(vh,xl,vl,xm,0,0,ym,vt,yt,uvl,iuvl,iuvr,0,0,iuvt,iuvb,uvb,       overrideSprite.border.x != 0,  false,  false,  overrideSprite.border.y != 0, color32);
				drawSliced(vh,0,xm,vr,xr,0,ym,vt,yt,0,iuvr,iuvl,uvl,0,iuvt,iuvb,uvb,         false,overrideSprite.border.x != 0,  false,  overrideSprite.border.y != 0, color32);
			}
			else
			{
				drawRect(vh,xl,xm,yb,ym,uvl,iuvr,uvb,iuvt,color32);
				drawRect(vh,xm,xr,yb,ym,iuvr,uvl,uvb,iuvt,color32);
				drawRect(vh,xl,xm,ym,yt,uvl,iuvr,iuvt,uvb,color32);
				drawRect(vh,xm,xr,ym,yt,iuvr,uvl,iuvt,uvb,color32);
			}
			break;
		case eSourcePosition.BottomRight:
			if (isSliced)
			{
				drawSliced(vh,0,xm,vr,xr,yb,vb,ym,0,0,iuvl,iuvr,uvr,uvb,iuvb,iuvt,0,              false,overrideSprite.border.z != 0,  overrideSprite.border.y != 0,  false, color32);
				drawSliced(vh,xl,vl,xm,0,yb,vb,ym,0,uvr,iuvr,iuvl,0,uvb,iuvb,iuvt,0,              overrideSprite.border.z != 0,  false,  overrideSprite.border.y != 0,  false, color32);
				drawSliced(vh,0,xm,vr,xr,0,ym,vt,yt,0,iuvl,iuvr,uvr,0,iuvt,iuvb,uvb,                   false,overrideSprite.border.z != 0,  false,  overrideSprite.border.y != 0, color32);
				drawSliced(vh,xl,vl,xm,0,0,ym,vt,yt,uvr,iuvr,iuvl,0,0,iuvt,iuvb,uvb,                   overrideSprite.border.z != 0,  false,  false, overrideSprite.border.y != 0, color32);
			}
			else
			{
				drawRect(vh,xm,xr,yb,ym,iuvl,uvr,uvb,iuvt,color32);
				drawRect(vh,xl,xm,yb,ym,uvr,iuvl,uvb,iuvt,color32);
				drawRect(vh,xm, xr, ym, yt, iuvl,uvr, iuvt, uvb,color32);
				drawRect(vh,xl,xm,ym,yt,uvr,iuvl,iuvt,uvb,color32);
			}
			break;

		case eSourcePosition.TopLeft:
			if (isSliced)
			{
				drawSliced(vh,xl,vl,xm,0,0,ym,vt,yt,uvl,iuvl,iuvr,0,0,iuvb,iuvt,uvt,                   overrideSprite.border.x != 0,              false,                             false,                         overrideSprite.border.w != 0, color32);
				drawSliced(vh,0,xm,vr,xr,0,ym,vt,yt,0,iuvr,iuvl,uvl,0,iuvb,iuvt,uvt,                   false,                               overrideSprite.border.x != 0,              false,                         overrideSprite.border.w != 0, color32);
				drawSliced(vh,xl,vl,xm,0,yb,vb,ym,0,uvl,iuvl,iuvr,0,uvt,iuvt,iuvb,0,              overrideSprite.border.x != 0,              false,                         overrideSprite.border.w != 0,  false, color32);
				drawSliced(vh,0,xm,vr,xr,yb,vb,ym,0,0,iuvr,iuvl,uvl,uvt,iuvt,iuvb,0,              false,                               overrideSprite.border.x != 0,    overrideSprite.border.w != 0,  false, color32);
			}
			else
			{
				drawRect(vh,xl,xm,ym,yt,uvl,iuvr,iuvb,uvt,color32);
				drawRect(vh,xm,xr,ym,yt,iuvr,uvl,iuvb,uvt,color32);
				drawRect(vh,xl,xm,yb,ym,uvl,iuvr,uvt,iuvb,color32);
				drawRect(vh,xm,xr,yb,ym,iuvr,uvl,uvt,iuvb,color32);
			}
			break;
		case eSourcePosition.TopRight:
			if (isSliced)
			{
				drawSliced(vh,0,xm,vr,xr,0,ym,vt,yt,0,iuvl,iuvr,uvr,0,iuvb,iuvt,uvt,                     false,              overrideSprite.border.z != 0,              false,                         overrideSprite.border.w != 0, color32);
				drawSliced(vh,xl,vl,xm,0,0,ym,vt,yt,uvr,iuvr,iuvl,0,0,iuvb,iuvt,uvt,                     overrideSprite.border.z != 0,              false,                               false,                   overrideSprite.border.w != 0, color32);
				drawSliced(vh,0,xm,vr,xr,yb,vb,ym,0,0,iuvl,iuvr,uvr,uvt,iuvt,iuvb,0,                 false,            overrideSprite.border.z != 0,               overrideSprite.border.w != 0,   false, color32);
				drawSliced(vh,xl,vl,xm,0,yb,vb,ym,0,uvr,iuvr,iuvl,0,uvt,iuvt,iuvb,0,                 overrideSprite.border.z != 0,              false,                              overrideSprite.border.w != 0,  false, color32);
			}
			else
			{
				drawRect(vh,xm,xr,ym,yt,iuvl,uvr,iuvb,uvt,color32);
				drawRect(vh,xl,xm,ym,yt,uvr,iuvl,iuvb,uvt,color32);
				drawRect(vh,xm,xr,yb,ym,iuvl,uvr,uvt,iuvb,color32);
				drawRect(vh,xl,xm,yb,ym,uvr,iuvl,uvt,iuvb,color32);
			}
			break;

		}


		// Every quad's vertices come in bottom-left, top-left, top-right, bottom-right order from
		// drawRect, so quad i owns vertices 4i to 4i+3. The two triangles (0,1,2) and (2,3,0)
		// cover it.
		for(int i=0;i<count;i++)
		{
			vh.AddTriangle(4*i+0, 4*i+1, 4*i+2);
			vh.AddTriangle(4*i+2, 4*i+3, 4*i+0);
		}

	}


	/// <summary>
	/// Each axis takes four coordinates: outer edge, inner edge, inner edge, outer edge, with
	/// matching UVs. The center column and row are always drawn, and each flag adds one outer
	/// strip. With only left and bottom set, it emits four quads: two in the left column and two in
	/// the center.
	/// </summary>
	void drawSliced(VertexHelper vh,float vl,float vll, float vrr, float vr, float vb,float vbb, float vtt, float vt,
	                float uvl, float uvll, float uvrr, float uvr, float uvb,float uvbb, float uvtt, float uvt,
	                bool  left, bool  right, bool  bottom, bool  top, Color32 col)
	{
		if (left)
		{
			if (bottom)
				drawRect(vh,vl,vll,vb,vbb,uvl,uvll,uvb,uvbb,col);
			drawRect(vh,vl,vll,vbb,vtt,uvl,uvll,uvbb,uvtt,col);
			if (top)
				drawRect(vh,vl,vll,vtt,vt,uvl,uvll,uvtt,uvt,col);
		}
		
		if (bottom)
			drawRect(vh,vll,vrr ,vb ,vbb ,uvll,uvrr,uvb ,uvbb,col);
		drawRect(vh,vll,vrr ,vbb,vtt,uvll,uvrr,uvbb,uvtt,col);
		if (top)
			drawRect(vh,vll,vrr,vtt,vt,uvll,uvrr,uvtt,uvt,col);
		
		if (right)
		{
			if (bottom)
				drawRect(vh,vrr ,vr ,vb,vbb,uvrr,uvr ,uvb,uvbb,col);
			drawRect(vh,vrr ,vr ,vbb ,vtt ,uvrr,uvr ,uvbb ,uvtt ,col);
			if (top)
				drawRect(vh,vrr ,vr ,vtt,vt ,uvrr,uvr ,uvtt,uvt ,col);
		}
	}




	/// <summary>
	/// Appends one axis-aligned quad and counts it but adds no triangles. Passing uvl greater than
	/// uvr, or uvb greater than uvt, draws the texture flipped along that axis.
	/// </summary>
	void drawRect(VertexHelper vh, float vl, float vr, float vb, float vt,
	              float uvl, float uvr, float uvb, float uvt, Color32 col)
	{
		var color = this.color;
		count++;
		vh.AddVert(new Vector3(vl,vb), color, new Vector2(uvl,uvb));
		vh.AddVert(new Vector3(vl,vt), color, new Vector2(uvl,uvt));
		vh.AddVert(new Vector3(vr,vt), color, new Vector2(uvr,uvt));
		vh.AddVert(new Vector3(vr,vb), color, new Vector2(uvr,uvb));
	}

	Vector4 GetDrawingDimensions( bool shouldPreserveAspect)
	{
		// Padding and size come from the sprite in pixels. The next step turns them into fractions
		// of the sprite so they scale with the rect.
		var padding = overrideSprite == null ? Vector4.zero : DataUtility.GetPadding(overrideSprite);
		var size = overrideSprite == null ? Vector2.zero : new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);

		Rect r = GetPixelAdjustedRect();

		int spriteW = Mathf.RoundToInt(size.x);
		int spriteH = Mathf.RoundToInt(size.y);

		// Example: a sprite 100 wide with left padding 10 gives v.x = 0.1. On a rect at x = -50
		// and 200 wide, the left edge lands at -50 + 20 = -30.
		var v = new Vector4(
			padding.x / spriteW,
			padding.y / spriteH,
			(spriteW - padding.z) / spriteW,
			(spriteH - padding.w) / spriteH);

		// Shrinks the dimension that is too large for the sprite's ratio and shifts it by the
		// pivot. A 2:1 sprite in a 100 by 100 rect becomes 50 high, and with pivot y 0.5 it moves
		// up 25.
		if(shouldPreserveAspect && size.sqrMagnitude > 0.0f)
		{
			var spriteRatio = size.x / size.y;
			var rectRatio = r.width / r.height;

			if (spriteRatio > rectRatio)
			{
				var oldHeight = r.height;
				r.height = r.width * (1.0f / spriteRatio);
				r.y += (oldHeight - r.height) * rectTransform.pivot.y;
			}
			else
			{
				var oldWidth = r.width;
				r.width = r.height * spriteRatio;
				r.x += (oldWidth - r.width) * rectTransform.pivot.x;
			}
		}

		v = new Vector4(
			r.x + r.width * v.x,
			r.y + r.height * v.y,
			r.x + r.width * v.z,
			r.y + r.height * v.w
		);

		return v;
	}

	private void GenerateSlicedSprite(VertexHelper toFill)
	{
		// A sprite with no border has nothing to slice, so the simple mirrored mesh is used
		// instead.
		if (!hasBorder)
		{
			GenerateSimpleSprite(toFill, false);
			return;
		}

		Vector4 outer, inner, padding, border;

		if (overrideSprite != null)
		{
			outer = DataUtility.GetOuterUV(overrideSprite);
			inner = DataUtility.GetInnerUV(overrideSprite);
			padding = DataUtility.GetPadding(overrideSprite);
			border = overrideSprite.border;
		}
		else
		{
			outer = Vector4.zero;
			inner = Vector4.zero;
			padding = Vector4.zero;
			border = Vector4.zero;
		}

		Rect rect = GetPixelAdjustedRect();

		// Borders and padding are in sprite pixels, and dividing by pixelsPerUnit converts them to
		// rect units before they are clamped to fit the rect.
		border = GetAdjustedBorders(border/pixelsPerUnit, rect);
		padding = padding / pixelsPerUnit;

		s_VertScratch[0] = new Vector2(padding.x, padding.y);
		s_VertScratch[3] = new Vector2(rect.width - padding.z, rect.height - padding.w);

		s_VertScratch[1].x = border.x;
		s_VertScratch[1].y = border.y;

		s_VertScratch[2].x = rect.width - border.z;
		s_VertScratch[2].y = rect.height - border.w;

		// The scratch positions are built relative to the rect's corner, so the rect origin is
		// added last to place them in local space.
		for (int i = 0; i < 4; ++i)
		{
			s_VertScratch[i].x += rect.x;
			s_VertScratch[i].y += rect.y;
		}

		s_UVScratch[0] = new Vector2(outer.x, outer.y);
		s_UVScratch[1] = new Vector2(inner.x, inner.y);
		s_UVScratch[2] = new Vector2(inner.z, inner.w);
		s_UVScratch[3] = new Vector2(outer.z, outer.w);

		toFill.Clear();

		// Walks the three-by-three grid of cells between adjacent scratch edges. Each cell becomes
		// two quads through AddQuad, so a full grid appends 72 vertices.
		for (int x = 0; x < 3; ++x)
		{
			int x2 = x + 1;
			for (int y = 0; y < 3; ++y)
			{
				if (!m_FillCenter && x == 1 && y == 1)
					continue;

				int y2 = y + 1;
				AddQuad(toFill,
					new Vector2(s_VertScratch[x].x, s_VertScratch[y].y),
					new Vector2(s_VertScratch[x2].x, s_VertScratch[y2].y),
					color,
					new Vector2(s_UVScratch[x].x, s_UVScratch[y].y),
					new Vector2(s_UVScratch[x2].x, s_UVScratch[y2].y));
			}
		}
	}

	/// <summary>
	/// Each axis is handled alone: axis 0 pairs x with z, and axis 1 pairs y with w. A rect 30 wide
	/// with borders 20 and 40 gives ratio 0.5, so the borders become 10 and 20.
	/// </summary>
	private Vector4 GetAdjustedBorders(Vector4 border, Rect rect)
	{
		for (int axis = 0; axis <= 1; axis++)
		{
			// If the rect is smaller than the combined borders, then there's not room for the borders at their normal size.
			// In order to avoid artefacts with overlapping borders, we scale the borders down to fit.
			float combinedBorders = border[axis] + border[axis + 2];
			if (rect.size[axis] < combinedBorders && combinedBorders != 0)
			{
				float borderScaleRatio = rect.size[axis] / combinedBorders;
				border[axis] *= borderScaleRatio;
				border[axis + 2] *= borderScaleRatio;
			}
		}
		return border;
	}

	static private void AddQuad(VertexHelper vertexHelper, Vector2 posMin, Vector2 posMax, Color32 color, Vector2 uvMin, Vector2 uvMax)
	{
		// Triangle indices are offset from the vertex count at entry, so quads can be appended
		// after any existing vertices.
		int startIndex = vertexHelper.currentVertCount;

		vertexHelper.AddVert(new Vector3(posMin.x, posMin.y, 0), color, new Vector2(uvMin.x, uvMin.y));
		vertexHelper.AddVert(new Vector3(posMin.x, posMax.y, 0), color, new Vector2(uvMin.x, uvMax.y));
		vertexHelper.AddVert(new Vector3(posMax.x, posMax.y, 0), color, new Vector2(uvMax.x, uvMax.y));
		vertexHelper.AddVert(new Vector3(posMax.x, posMin.y, 0), color, new Vector2(uvMax.x, uvMin.y));

		vertexHelper.AddTriangle(startIndex, startIndex + 1, startIndex + 2);
		vertexHelper.AddTriangle(startIndex + 2, startIndex + 3, startIndex);

		// 添加额外的2个镜像
		vertexHelper.AddVert(new Vector3(posMax.x, posMin.y, 0), color, new Vector2(uvMin.x, uvMin.y));
		vertexHelper.AddVert(new Vector3(posMax.x, posMax.y, 0), color, new Vector2(uvMin.x, uvMax.y));
		vertexHelper.AddVert(new Vector3(posMax.x * 2 - posMin.x, posMax.y, 0), color, new Vector2(uvMax.x, uvMax.y));
		vertexHelper.AddVert(new Vector3(posMax.x * 2 - posMin.x, posMin.y, 0), color, new Vector2(uvMax.x, uvMin.y));

		// The second quad sits just right of the first, from posMax.x to posMax.x plus the cell
		// width, with uvMin at its left edge. A cell from 10 to 30 gets a copy spanning 30 to 50,
		// with indices four past startIndex.
		vertexHelper.AddTriangle(startIndex + 4, startIndex + 5, startIndex + 6);
		vertexHelper.AddTriangle(startIndex + 6, startIndex + 7, startIndex + 4);
	}
}
