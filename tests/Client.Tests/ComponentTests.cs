/*
 * Exercises the client's scene components: each test builds game objects with the Go and Add
 * helpers, steps the engine with EngineHost.Frame, and then checks transforms, generated meshes,
 * texture pixels, material values and the draw calls collected in Graphics.Recorded. Private
 * component state is read or set through the reflection helpers Field, Set and Get, which also
 * search base classes. EngineHost, Graphics.Recorded and statics such as RichLable._sprites and
 * LogTrace.max_logs are shared by the whole process. So each test starts with EngineHost.Reset,
 * and Dispose resets it again and restores a 1/30 s frame time. Within a test, Add sets fields
 * before the component is activated, and frames are stepped before reading any value that is
 * updated per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

/// <summary>J17–J28: the scene components, built on the engine stand-in as a scene would hold them.</summary>
public class ComponentTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the engine's static
    /// state and frame time never carry over into the next test.
    /// </summary>
    public void Dispose() { EngineHost.Reset(); EngineHost.DeltaTime = 1f / 30f; }

    // Adds T with its inspector fields set before Awake/OnEnable, as a scene load does.
    static T Add<T>(GameObject g, Action<T> init = null) where T : Component
    {
        // Remembering the previous state means an object that was already inactive stays inactive,
        // and its component then waits until the test activates it, as J17 does with the tower.
        bool was = g.activeSelf;
        // While the object is inactive the component cannot start up, so init runs before any
        // startup code that reads the fields it sets.
        g.SetActive(false);
        var c = g.AddComponent<T>();
        init?.Invoke(c);
        g.SetActive(was);
        return c;
    }
    /// <summary>
    /// Without a parent the local position is the world position, and many tests rely on that to
    /// place objects in world space.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // Passing false keeps the given local values instead of preserving the world pose, so x, y
        // and z are always relative to the parent.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }
    /// <summary>
    /// Walks up BaseType so private fields declared in a base class are found. If no class in the
    /// chain has the name, the recursion reaches a null type and throws.
    /// </summary>
    static FieldInfo Field(Type t, string name) =>
        t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(t.BaseType, name);
    /// <summary>
    /// Both helpers look the field up on the runtime type. Get casts the boxed value, so asking for
    /// the wrong T throws InvalidCastException.
    /// </summary>
    static void Set(object o, string name, object v) => Field(o.GetType(), name).SetValue(o, v);
    static T Get<T>(object o, string name) => (T)Field(o.GetType(), name).GetValue(o);
    /// <summary>
    /// Compares the Euclidean distance against 0.001, so small float error from interpolation and
    /// trigonometry does not fail a check.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, $"expected ({e.x}, {e.y}, {e.z}), got ({a.x}, {a.y}, {a.z})");
    /// <summary>
    /// Counts must match before the pairwise check, so an extra or missing vertex fails even when
    /// every compared pair is close.
    /// </summary>
    static void Near(Vector3[] e, IEnumerable<Vector3> a) { var l = a.ToList(); Assert.Equal(e.Length, l.Count); for (int i = 0; i < e.Length; i++) Near(e[i], l[i]); }
    /// <summary>
    /// Turns a flat list of pairs into vectors with z 0; for example XY(1, 2, 3, 4) gives (1,2,0)
    /// and (3,4,0). Integer division drops an odd trailing value.
    /// </summary>
    static Vector3[] XY(params float[] c) => Enumerable.Range(0, c.Length / 2).Select(i => new Vector3(c[2 * i], c[2 * i + 1], 0)).ToArray();
    static Vector3[] XYZ(params float[] c) => Enumerable.Range(0, c.Length / 3).Select(i => new Vector3(c[3 * i], c[3 * i + 1], c[3 * i + 2])).ToArray();
    /// <summary>
    /// Builds a fresh Mesh from the graphic's vertex helper, so vertices, uv and triangles show
    /// exactly what the graphic filled in.
    /// </summary>
    static Mesh MeshOf(Graphic g) { var m = new Mesh(); g.vertexHelper.FillMesh(m); return m; }
    /// <summary>
    /// The stream is expanded into triangle order, so each quad takes six entries; J22 relies on
    /// this when it indexes character c at c * 6.
    /// </summary>
    static List<UIVertex> Stream(Graphic g) { var l = new List<UIVertex>(); g.vertexHelper.GetUIVertexStream(l); return l; }
    static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Frame(); }

    [Fact]
    public void J17_UnitClearsFogAroundItExceptBehindHigherGround()
    {
        EngineHost.Reset();
        EngineHost.DeltaTime = 0.1f;
        // Heights 0..15 row by row on a 4x4 grid of 1-unit cells: at (1.5, 0.25) the blend of 1, 2 / 5, 6 is 1.5 + 4 * 0.25.
        var hm = Add<HeightMap>(Go("ground"), h => { h.rect = new Rect(0, 0, 4, 4); h.row = h.col = 4; h.groundHeights = Enumerable.Range(0, 16).Select(i => (float)i).ToArray(); });
        // Checked to four decimal places, because the bilinear blend is computed in floats.
        Assert.Equal(2.5f, hm.GetGoundHeight(1.5f, 0.25f), 4);
        // At the last column the lookup gives 0 rather than a blended height.
        Assert.Equal(0f, hm.GetGoundHeight(3.5f, 1f));

        var plane = Go("fogPlane");
        var mat = plane.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        // An 8x8 grid laid out row by row, with index row * 8 + col, matching the 8x8 map rect so
        // that each texel covers a 1-unit cell.
        var heights = new float[64];
        // Rows 2 to 4 of column 3 are raised to 2, forming a three-cell wall to the right of the
        // unit's row.
        for (int r = 2; r <= 4; r++) heights[r * 8 + 3] = 2f;
        var fow = Add<FOW>(Go("fow"), f => { f.Plane = plane; f.MapRect = new Rect(0, 0, 8, 8); f.heights = heights; f.heightsRow = f.heightsCol = 8; });
        // The unit at x 1.5, z 3.5 sits in column 1 of row 3, with range 5; the distance checks
        // below compare squared cell offsets with 25.
        Add<FowUnit>(Go("hero", null, 1.5f, 0, 3.5f), u => u.rov = 5);

        Color32[] px = null;
        // The fog is produced over several frames and a worker pass, so this loop polls up to 300
        // frames with short sleeps until the unit's own texel (row 3, column 1) is revealed.
        for (int i = 0; i < 300 && (px == null || px[3 * 8 + 1].r != 0); i++)
        {
            EngineHost.Frame();
            Thread.Sleep(5);
            // The texture is read again on every pass because it is swapped in only when the blend
            // finishes.
            px = ((Texture2D)mat.GetTexture("_FogTex")).GetPixels32();
        }
        int R(int row, int col) => px[row * 8 + col].r;
        // Row 3 holds the unit (col 1): the wall at col 3 is above it, so it and everything behind it stay hidden.
        Assert.Equal(new[] { 0, 0, 0, 255, 255, 255, 255, 255 }, Enumerable.Range(0, 8).Select(c => R(3, c)));
        Assert.Equal(0, R(0, 4));    // 18 ≤ 25 away, line of sight passes beside the wall
        Assert.Equal(255, R(1, 5));  // line (3,1)→(1,5) crosses the wall cell (2,3)
        // Row 7, column 1 is 4 rows straight below the unit: 16 ≤ 25 and no wall in the way, so it
        // is revealed.
        Assert.Equal(0, R(7, 1));
        Assert.Equal(255, R(7, 5));  // 32 > 25: out of sight range
        // The texture is handed over when the blend reaches 1; the same frame ramps back by 0.1 / 0.25.
        Assert.Equal(0.6f, mat.GetFloat("_BlendFactor"), 4);

        // A unit spawned and removed before the worker's next pass, and one made static while its object is inactive, are
        // not drawn; the latter is counted once when shown again.
        bool Drawn() => SpinWait.SpinUntil(() => Get<bool>(fow, "mNeedUpdateTexture"), 5000);
        // Steps frames while the flag is still set so the main thread takes the finished buffer,
        // then waits for the flag again. This guarantees that one whole worker pass has run after
        // the changes made just before.
        void Pass() { for (int i = 0; i < 50 && Get<bool>(fow, "mNeedUpdateTexture"); i++) EngineHost.Frame(); Assert.True(Drawn()); }
        Assert.True(Drawn());
        // This unit is added active and then switched off before any pass runs, so the worker
        // never sees it.
        Add<FowUnit>(Go("ghost", null, 6.5f, 0, 6.5f), u => u.rov = 1).gameObject.SetActive(false);
        var tower = Add<FowUnit>(Go("tower", null, 6.5f, 0, 0.5f), u => u.rov = 1);
        tower.gameObject.SetActive(false);
        // The unit is made static while its object is inactive; the next asserts show it is
        // neither listed nor drawn until it is shown again.
        tower.SetMoveable(false);
        Pass();
        // Only the hero is listed. Texel (6,6) under the ghost and texel 6 (row 0, column 6) under
        // the tower both stay fully fogged.
        Assert.Equal((1, 255, 255), (Get<BetterList<FOW.Unit>>(fow, "mUnits").size, Get<Color32[]>(fow, "mBuffer")[6 * 8 + 6].r, Get<Color32[]>(fow, "mBuffer")[6].r));
        tower.gameObject.SetActive(true);
        Pass();
        // Activation adds the tower once, making two units, and its row 0, column 6 texel is
        // cleared.
        Assert.Equal((2, 0), (Get<BetterList<FOW.Unit>>(fow, "mUnits").size, Get<Color32[]>(fow, "mBuffer")[6].r));
    }

    [Fact]
    public void J18_DragPansCameraWithinBoundFollowTargetAndEffectsShowWhenVisible()
    {
        EngineHost.Reset();
        EngineHost.DeltaTime = 0.1f;
        var box = Go("ground").AddComponent<BoxCollider>();
        // A 1000-wide box one unit thick, centred at y -0.5, so its top face is the plane y 0 that
        // screen rays hit.
        box.center = new Vector3(0, -0.5f, 0);
        box.size = new Vector3(1000, 1, 1000);
        var pad = Go("touchPad");
        var camGo = Go("camera", null, 0, 10, 0);
        camGo.AddComponent<Camera>();
        var cam = Add<MobaCamera>(camGo, m =>
        {
            // A constant 90° pitch keeps the camera looking straight down, which is what the ray
            // arithmetic in the comment below assumes.
            m.scrollXAngle = new AnimationCurve(new Keyframe(0, 90), new Keyframe(1, 90));
            m.scrollHigh = new AnimationCurve(new Keyframe(0, 10));
            // Bound covers x in [-3, 3] and z in [-10, 10], which is why the x offset of -5.132 is
            // clamped to -3.
            m.bound = new Rect(-3, -10, 6, 20);
            // MobaCamera takes its touches from this object; the UIEventListener fetched below is
            // found on it.
            m.eventReceiver = pad;
        });
        GameObject ahead = Go("fxAhead", null, 1, 0, 10), behind = Go("fxBehind", null, 1, 0, 0);
        Add<SceneEffects>(Go("effects"), s => s.effects = new[] { ahead.transform, behind.transform });
        // One frame lets the camera apply its curves before the drag starts.
        EngineHost.Frame();

        // Looking straight down from 10: the screen centre grabs (0,0,0); the finger then moves to (960,540), whose ray meets
        // the ground 10·tan30°·(16/9)/2 = 5.132 right and 10·tan30°/2 = 2.887 ahead, so the camera moves back by that.
        var l = pad.GetComponent<UIEventListener>();
        l.OnPointerDown(new PointerEventData(null) { pointerId = 0, position = new Vector2(640, 360) });
        // The first drag at the press position only grabs the ground point; the second drag moves
        // the camera.
        l.OnDrag(new PointerEventData(null) { pointerId = 0, position = new Vector2(640, 360) });
        l.OnDrag(new PointerEventData(null) { pointerId = 0, position = new Vector2(960, 540) });
        Near(new Vector3(-3, 10, -2.887f), camGo.transform.position);  // x clamped from -5.132 to the bound

        var target = Go("hero", null, 2, 0, 5);
        // Follow moves the camera onto the target at once; the later target move takes three
        // frames to catch up.
        MobaCamera.Follow(target.transform);
        Near(new Vector3(2, 10, 5), camGo.transform.position);
        target.transform.position = new Vector3(1, 0, 7);
        Frames(3);
        Near(new Vector3(1, 10, 7), camGo.transform.position);
        Assert.True(cam.IsInVisibleRect(new Vector3(-13, 0, 36)));
        Assert.False(cam.IsInVisibleRect(new Vector3(1, 0, 6.9f)));
        // After these frames the effect at z 10 is active and the one at z 0, behind the camera's
        // ground point, is not.
        Assert.True(ahead.activeSelf);
        Assert.False(behind.activeSelf);
    }

    [Fact]
    public void J19_ShadowMgrDrawsOneQuadPerEnabledShadowInsideItsClipRect()
    {
        EngineHost.Reset();
        // The camera position offsets the clip rect, as the comment below works out.
        var camGo = Go("shadowCamera", null, 5, 10, 10);
        var mat = new Material((Shader)null);
        Add<ShadowMgr>(camGo, m => m.material = mat);
        // Clip rect (-20,-20,40,40) shifted by the camera: x in [-15,25), z in [-10,30).
        Add<Shadow>(Go("in", null, 2, 1, 3), s => s.radius = 0.5f);
        // x 25 is the clip rect's open upper edge, so this shadow is left out.
        Add<Shadow>(Go("atEdge", null, 25, 1, 0));
        Add<Shadow>(Go("off", null, 4, 1, 4)).gameObject.SetActive(false);
        EngineHost.Frame();

        // Single also proves that the three shadows share one DrawMesh call.
        var draw = Graphics.Recorded.Single(c => (string)c[0] == "DrawMesh");
        var mesh = (Mesh)draw[1];
        Near(XYZ(1.5f, 1.1f, 2.5f, 1.5f, 1.1f, 3.5f, 2.5f, 1.1f, 3.5f, 2.5f, 1.1f, 2.5f), mesh.vertices);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) }, mesh.uv);
        // The four corners make two triangles, (0,1,3) and (1,2,3).
        Assert.Equal(new[] { 0, 1, 3, 1, 2, 3 }, mesh.triangles);
        // In the recorded call, slot 3 holds the material and slot 5 the camera.
        Assert.Same(mat, draw[3]);
        Assert.Same(camGo.GetComponent<Camera>(), draw[5]);

        Graphics.Recorded.Clear();
        camGo.transform.position = new Vector3(100, 10, 100);
        EngineHost.Frame();
        // With every shadow outside the moved clip rect, nothing is recorded at all, not even an
        // empty mesh.
        Assert.Empty(Graphics.Recorded);
    }

    [Fact]
    public void J20_IndicatorMeshFollowsSizeDirectionAndGroundHeight()
    {
        EngineHost.Reset();
        // Ground rising 0.1 per unit of x (11x11 heights, 1-unit cells).
        Add<HeightMap>(Go("ground"), h => { h.rect = new Rect(0, 0, 11, 11); h.row = h.col = 11; h.groundHeights = Enumerable.Range(0, 121).Select(i => 0.1f * (i % 11)).ToArray(); });
        var mat = new Material((Shader)null);
        var ind = Add<Indicator>(Go("arrow", null, 5, 0, 5), i => { i.Mat = mat; i.Color = new Color(1, 0, 0, 1); });
        EngineHost.Frame();
        // A 1x1 size uses 0.5 cells, so there are 2x2 cells and 3x3 = 9 vertices.
        Assert.Equal(9, ind.Mesh.vertices.Length);  // size 1x1: 2x2 cells of 0.5
        // Vertex positions are local to the arrow at x 5; y 0.45 is the ground at world x 4.5.
        Near(new Vector3(-0.5f, 0.45f, -0.5f), ind.Mesh.vertices[0]);

        // Turned -90° (x,z → z,-x), then resized to 2x1: 4x2 cells, and the new vertices keep the turn.
        ind.SetDirection(-Mathf.PI / 2);
        ind.SetSize(new Vector2(2, 1));
        var m = ind.Mesh;
        Assert.Equal(15, m.vertices.Length);
        // Vertex 0 starts at local (-1, -0.5) and is turned to (-0.5, 1); its world x is 4.5,
        // giving a height of 0.45. Vertex 14 is at world x 5.5, giving 0.55.
        Near(XYZ(-0.5f, 0.45f, 1, -0.5f, 0.45f, -1, 0.5f, 0.55f, -1), new[] { m.vertices[0], m.vertices[4], m.vertices[14] });
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) }, new[] { m.uv[0], m.uv[4], m.uv[14] });
        // Rows of the 4x2 grid hold 5 vertices, so the first cell joins vertices 0, 1, 5 and 6.
        Assert.Equal(new[] { 0, 5, 1, 5, 6, 1 }, m.triangles.Take(6));
        // 8 cells with two triangles each make 16 triangles, or 48 indices.
        Assert.Equal(48, m.triangles.Length);

        Graphics.Recorded.Clear();
        EngineHost.Frame();
        var draw = Graphics.Recorded.Single();
        Assert.Same(m, draw[1]);
        // The mesh stays local, and the draw matrix carries the object's x 5 and z 5.
        Assert.Equal((5f, 5f), (((Matrix4x4)draw[2]).m03, ((Matrix4x4)draw[2]).m23));
        Assert.Equal(new Color(1, 0, 0, 1), mat.GetColor("_Color"));
    }

    [Fact]
    public void J21_MirrorGradientAndSpacingShapeTheirMeshes()
    {
        EngineHost.Reset();
        // 64x64 sprite on a 128x64 texture, borders (16,8,12,4): outer u 0..0.5, inner right u (64-12)/128 = 0.40625.
        var sprite = new Sprite { texture = new Texture2D(128, 64), rect = new Rect(0, 0, 64, 64), border = new Vector4(16, 8, 12, 4) };
        var mirrorGo = Go("mirror");
        ((RectTransform)mirrorGo.transform).sizeDelta = new Vector2(200, 100);
        var mirror = Add<ImageMirror>(mirrorGo, i => i.sprite = sprite);
        var slicedGo = Go("mirrorSliced");
        ((RectTransform)slicedGo.transform).sizeDelta = new Vector2(200, 100);
        // The source position is a private field and is set by reflection before activation.
        var sliced = Add<ImageMirror>(slicedGo, i => { i.sprite = sprite; i.isSliced = true; Set(i, "mSourcePosition", ImageMirror.eSourcePosition.Bottom); });
        // The same, given only as an override sprite: borders and UVs come from it.
        var overGo = Go("mirrorOverride");
        ((RectTransform)overGo.transform).sizeDelta = new Vector2(200, 100);
        var over = Add<ImageMirror>(overGo, i => { i.overrideSprite = sprite; i.isSliced = true; Set(i, "mSourcePosition", ImageMirror.eSourcePosition.Bottom); });

        var gradGo = Go("title");
        Add<Text>(gradGo, t => t.text = "a\nb");
        Add<Gradient>(gradGo, g => { Set(g, "topColor", new Color32(201, 101, 0, 255)); Set(g, "bottomColor", new Color32(0, 0, 0, 255)); });
        var spaceGo = Go("spaced");
        Add<Text>(spaceGo, t => t.text = "abc");
        // 2 units of extra spacing are added per character; the result is checked at the end of
        // this test.
        Add<TextSpace>(spaceGo, s => s._textSpacing = 2);
        EngineHost.Frame();

        // Source Left: the left half runs u 0 → 0.40625, the right half the same values back.
        var mm = MeshOf(mirror);
        Near(XY(-100, -50, -100, 50, 0, 50, 0, -50, 0, -50, 0, 50, 100, 50, 100, -50), mm.vertices);
        Assert.Equal(new[] { 0, 0, 0.40625f, 0.40625f, 0.40625f, 0.40625f, 0, 0 }, mm.uv.Select(u => u.x));
        Assert.Equal(new[] { 0f, 1, 1, 0, 0, 1, 1, 0 }, mm.uv.Select(u => u.y));
        // Two quads, each drawn as 0,1,2 and 2,3,0; the second uses vertices 4 to 7.
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4 }, mm.triangles);
        // Source Bottom, 9-sliced: 6 quads per half; each half's middle row (left column shown) runs from the inner bottom
        // v 8/64 = 0.125 to the inner top v 60/64 = 0.9375 at the seam y = 0, as the unsliced halves meet at the inner top.
        var sm = MeshOf(sliced);
        // 2 halves with 6 quads each and 4 vertices per quad make 48 vertices.
        Assert.Equal(48, sm.vertices.Length);
        // The second quad spans x -100 to -84 (left border 16) and y -42 to 0, which is -50 plus
        // the bottom border 8.
        Near(XY(-100, -42, -100, 0, -84, 0, -84, -42), sm.vertices.Skip(4).Take(4));
        Assert.Equal(new[] { 0.125f, 0.9375f, 0.9375f, 0.125f, 0.9375f, 0.125f, 0.125f, 0.9375f }, sm.uv.Skip(4).Take(4).Concat(sm.uv.Skip(24).Take(4)).Select(u => u.y));
        var om = MeshOf(over);
        Assert.Equal(sm.vertices, om.vertices);
        Assert.Equal(sm.uv, om.uv);

        // Lines at y 50..33.9 and 33.9..17.8: top, middle (t = 0.5) and bottom colours.
        Color32 top = new Color32(201, 101, 0, 255), mid = new Color32(100, 50, 0, 255), bot = new Color32(0, 0, 0, 255);
        var grad = Stream(gradGo.GetComponent<Text>()).Select(v => v.color.ToString()).ToArray();
        // Entries 0 to 5 are the quad of "a" on the first line; entries from 12 on are "b" on the
        // second line, skipping the newline's six.
        Assert.Equal(new[] { top, top, mid, mid, mid, top, mid, mid, bot, bot, bot, mid }.Select(c => c.ToString()), grad.Take(6).Concat(grad.Skip(12)));

        // 7-wide glyphs from x = -50: glyph n moves right by 2n.
        var sv = MeshOf(spaceGo.GetComponent<Text>()).vertices;
        // Indices 0, 4 and 8 are the left edges of the three glyphs, and indices 1, 6 and 10 are
        // right edges; each glyph starts 7 + 2 = 9 further right.
        Assert.Equal(new[] { -50f, -43f, -41f, -34f, -32f, -25f }, new[] { sv[0].x, sv[1].x, sv[4].x, sv[6].x, sv[8].x, sv[10].x });
        // The last vertex of the last glyph is shifted as well, so the spacing reaches the end of
        // the stream.
        Assert.Equal(-32f, sv[11].x);
    }

    [Fact]
    public void J22_PercentNumberBecomesQuadTagAndEmojiQuadsArePlaced()
    {
        EngineHost.Reset();
        // The number after % becomes the quad's name, with size 14 and width 1.
        Assert.Equal("hi <quad name=3 size=14 width=1 />", RichLable.SetValue("hi %3"));
        var tex = new Texture2D(64, 16);
        // Four 16-pixel sprites side by side on a 64-wide texture, so sprite n covers u n/4 to
        // (n+1)/4.
        RichLable._sprites = Enumerable.Range(0, 4).Select(i => new Sprite { texture = tex, rect = new Rect(16 * i, 0, 16, 16) }).ToArray();
        var go = Go("chat");
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 50);
        var sprite = Go("emoji", go).AddComponent<RichTextSprite>();
        var label = Add<RichTextLable>(go);
        EngineHost.Frame();
        // With no tag in the text, the emoji child stays inactive.
        Assert.False(sprite.gameObject.activeSelf);

        RichLable.setValue(go, "%1hi %3");
        EngineHost.Frame();
        Assert.True(sprite.gameObject.activeSelf);
        // Tag at 0: corner from the rect, upper left: (-100, 25 - 14). Second tag after "hi " (3 glyphs of 7): (-79, 11).
        var m = MeshOf(sprite);
        Near(XY(-100, 11, -100, 25, -86, 25, -86, 11, -79, 11, -79, 25, -65, 25, -65, 11), m.vertices);
        // %1 takes sprite 1, with u from 0.25 to 0.5, and %3 takes sprite 3, with u from 0.75 to
        // 1.
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f, 0.75f, 0.75f, 1f, 1f }, m.uv.Select(u => u.x));
        Assert.Equal(new[] { 0f, 1, 1, 0, 0, 1, 1, 0 }, m.uv.Select(u => u.y));
        // The tag glyphs' UVs are blanked in the label mesh; the others keep theirs.
        int second = label.text.IndexOf("<quad", 1);
        var s = Stream(label);
        Assert.All(s.Skip(second * 6).Take(6).Concat(s.Take(6)), v => Assert.Equal(Vector2.zero, v.uv0));
        // The character just before the second tag keeps its own uv, so only tag characters are
        // blanked.
        Assert.Equal(new Vector2(0, 1), s[(second - 1) * 6].uv0);

        // A first tag past the loaded sprites draws from the white texture.
        RichLable.setValue(go, "%9hi %3");
        EngineHost.Frame();
        Assert.Same(Texture2D.whiteTexture, sprite.mainTexture);
    }

    [Fact]
    public void J23_PageOverPlacesSnapsAndMovesByClickAndSliderToggleFlips()
    {
        EngineHost.Reset();
        EngineHost.DeltaTime = 0.1f;
        var pager = Go("pager");
        var content = Go("content", pager);
        var scroll = pager.AddComponent<ScrollRect>();
        var po = pager.AddComponent<PageOver>();
        po.content = content.transform;
        po.mContentTransform = (RectTransform)content.transform;
        po.scrollRect = scroll;
        // Each item has an icon child; its scale shows how far the item is from the centre.
        var items = Enumerable.Range(0, 5).Select(i => { var g = Go("item" + i); Go("icon", g); return g; }).ToList();
        var centred = new List<int>();
        po.setlist(items, 100, 20, centred.Add);
        Assert.Same(content.transform, items[2].transform.parent);
        // Item 2 sits at x 100 · (2 + 1) = 300 and y 20, from the spacing and height given to
        // setlist.
        Near(new Vector3(300, 20, 0), items[2].transform.localPosition);
        // A content width of 700 equals 100 · (5 + 2).
        Assert.Equal(700f, ((RectTransform)content.transform).sizeDelta.x);
        Assert.Equal(new[] { false, true, true, true, false }, items.Select(g => g.activeSelf));
        EngineHost.Frame();
        // Item x sits x·100 from the centre: scale 1 at 0, 0.5 at 100; more than 300 away it is hidden.
        Assert.Equal(new[] { 1f, 0.5f }, items.Take(2).Select(g => g.transform.GetChild(0).localScale.x));
        Assert.Equal(new[] { true, true, true, true, false }, items.Select(g => g.activeSelf));

        content.transform.localPosition = new Vector3(-260, 0, 0);
        // With the button marked as up, OnEndDrag snaps straight away and turns scrolling off
        // until the snap ends.
        Input.buttonUp[0] = true;
        po.OnEndDrag(new PointerEventData(null));
        Assert.False(scroll.enabled);
        Frames(5);
        Assert.Equal(-300f, content.transform.localPosition.x, 3);  // 2.6 rounds to slot 3
        Assert.True(scroll.enabled);
        EngineHost.Click(items[1]);
        Frames(7);
        Assert.Equal(-100f, content.transform.localPosition.x, 3);
        // The callback receives each slot that becomes centred, first 3 from the drag and then 1
        // from the click.
        Assert.Equal(new[] { 3, 1 }, centred);

        var bg = Go("bg");
        var knob = Go("knob", bg).AddComponent<Image>();
        var st = Add<SliderToggle>(Go("switch"), s => { s.sliderImage = knob; s.bg = bg; s.moveDistance = 90; s.speed = 0.2f; });
        EngineHost.Frame();
        // Starts off: the knob is at +90 and turned 180°.
        Assert.Equal((90f, 180f), (knob.transform.localPosition.x, knob.transform.localEulerAngles.y));
        EngineHost.Click(bg);
        EngineHost.Click(bg);  // unhooked until the move ends
        Assert.True(st.isOn);
        // The knob is turned at once when clicked, while its move takes frames.
        Assert.Equal(0f, knob.transform.localEulerAngles.y);
        Frames(3);
        // After three frames at speed 0.2 the knob has reached -90.
        Assert.Equal(-90f, knob.transform.localPosition.x, 3);
        EngineHost.Click(bg);
        Frames(3);
        Assert.False(st.isOn);
        Assert.Equal((90f, 180f), (knob.transform.localPosition.x, knob.transform.localEulerAngles.y));
    }

    [Fact]
    public void J24_GestureTellsTapFromSlideAndForwardsChildDrags()
    {
        EngineHost.Reset();
        EngineHost.DeltaTime = 0.25f;
        var list = Go("list");
        var cell = Go("cell", list);
        cell.AddComponent<BoxCollider>();
        // Gestures are attached to the list and to its child with a collider; the cell's drag
        // below is logged under the cell's name.
        var g = UIGesture.GetWithChildren(list);
        var log = new List<string>();
        g.onClick = o => log.Add("click " + o.name);
        g.onDrag = (o, d) => log.Add($"drag {o.name} {d.x},{d.y}");
        g.onSlide = (o, dir, v) => log.Add($"slide {o.name} {dir} {v.x:0.0},{v.y:0.0}");
        EngineHost.Frame();
        // A click with no drag is logged as a click.
        EngineHost.Click(list);

        // Drags of (10,0) then (10,2), 0.25 s apart: Right is confirmed on the second; speed 0.6·10/0.25 = 24, then 0.4·24 + 24.
        g.OnPointerDown(new PointerEventData(null));
        EngineHost.Frame();
        g.OnDrag(new PointerEventData(null) { delta = new Vector2(10, 0) });
        EngineHost.Frame();
        g.OnDrag(new PointerEventData(null) { delta = new Vector2(10, 2) });
        Assert.Equal((UIGesture.Directions.Right, new Vector2(20, 2)), (g.direction, g.distance));
        // Pointer up sends the slide with the smoothed speed: x 33.6 as worked out above, and y
        // 0.6 · 2 / 0.25 = 4.8, with the first drag adding nothing to y.
        g.OnPointerUp(new PointerEventData(null));
        cell.GetComponent<UIGesture>().OnDrag(new PointerEventData(null) { delta = new Vector2(0, -5) });
        Assert.Equal(new[] { "click list", "drag list 10,0", "drag list 10,2", "slide list Right 33.6,4.8", "drag cell 0,-5" }, log);

        var es = Go("eventSystem").AddComponent<EventSystem>();
        var button = Go("button");
        button.AddComponent<UGUIIGesture>();
        EngineHost.Click(button);
        // A click on a UGUIIGesture object makes it the EventSystem's selected object.
        Assert.Same(button, es.currentSelectedGameObject);
    }

    [Fact]
    public void J25_CountDownLabelShowsWholeSecondsAndFinishesOnce()
    {
        EngineHost.Reset();
        EngineHost.DeltaTime = 0.5f;
        // 2 s at 0.5 s per frame: after each frame the label shows the floor of what is left (1.5
        // gives 1, 1.0 gives 1, 0.5 gives 0), then 0 from there on.
        Add<TimeCountDown>(Go("clock"), c => { c.clockName = "sms"; c.remainTime = 2; });
        var label = Go("label");
        var text = label.AddComponent<Text>();
        int finished = 0;
        TextTimeCountDown.ShowCountDown("sms", label, () => finished++);
        var shown = new List<string>();
        for (int i = 0; i < 7; i++) { EngineHost.Frame(); shown.Add(text.text); }
        Assert.Equal(new[] { "1", "1", "0", "0", "0", "0", "0" }, shown);
        // More frames run after the count reaches zero, but the callback fires only once.
        Assert.Equal(1, finished);
    }

    [Fact]
    public void J26_LogTraceKeepsTheLastLinesWithTheirTypes()
    {
        EngineHost.Reset();
        // Set below the value that the component's startup raises it to, so the raise can be seen.
        LogTrace.max_logs = 2;
        var lt = Add<LogTrace>(Go("log"), l => { l.styleD = new GUIStyle { fontSize = 240 }; l.styleW = new GUIStyle { fontSize = 20 }; l.styleE = new GUIStyle { fontSize = 30 }; });
        try
        {
            EngineHost.Frame();
            Assert.Equal(3, LogTrace.max_logs);  // raised to 720 / 240 rows
            Debug.Log("one");
            Debug.LogWarning("two");
            Debug.LogError("three");
            Debug.Log("four");
            // Only the last 3 messages remain; "one" is dropped when "four" arrives.
            Assert.Equal(new[] { "two", "three", "four" }, Get<List<string>>(lt, "mConditions"));
            Assert.Equal(new[] { LogType.Warning, LogType.Error, LogType.Log }, Get<List<LogType>>(lt, "mLogTypes"));
            // Each entry is two one-line labels in its type's style: 2·1.15·(20 + 30 + 240).
            typeof(LogTrace).GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lt, null);
            Assert.Equal(667f, Get<float>(lt, "mHeight"), 2);
        }
        finally { LogTrace.max_logs = 100; Application.RegisterLogCallback(null); }
    }

    [Fact]
    public void J27_OutlineAndReflectionCamerasHandTheirValuesToTheRenderer()
    {
        EngineHost.Reset();
        var camGo = Go("camera", null, 1, 5, 2);
        camGo.transform.eulerAngles = new Vector3(30, 45, 0);
        camGo.AddComponent<Camera>();
        var outline = Add<CameraOutline>(camGo, o => { o.silhouettes = new List<Renderer>(); o.blurIterCount = 2; o.Strength = 2; });
        Renderer a = Go("a").AddComponent<MeshRenderer>(), b = Go("b").AddComponent<MeshRenderer>();
        outline.AddRenderer(a);
        // Adding a a second time and then removing it leaves only b, so a is never drawn twice or
        // left behind.
        outline.AddRenderer(a);
        outline.AddRenderer(b);
        outline.RemoveRenderer(a);
        var cmd = Get<CommandBuffer>(outline, "renderCommand");
        // The command buffer clears the target before drawing any silhouette.
        Assert.Equal(new object[] { "ClearRenderTarget", true, true, Color.clear }, cmd.Recorded[0]);
        Assert.Equal(new object[] { "DrawRenderer", b, Get<Material>(outline, "silhouetteMaterial") }, cmd.Recorded.Skip(1).Single());
        // Called with a 1280x720 source and no destination, which records the whole post pass in
        // Graphics.Recorded.
        typeof(CameraOutline).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(outline, new object[] { new RenderTexture(1280, 720, 0), null });
        Assert.Equal(new[] { "SetRenderTarget", "ExecuteCommandBuffer", "Blit", "Blit", "Blit", "Blit", "Blit", "Blit" }, Graphics.Recorded.Select(c => (string)c[0]));
        Assert.Equal(320, ((RenderTexture)Graphics.Recorded[2][2]).width);  // blurred at a quarter of 1280
        var combine = (Material)Graphics.Recorded.Last()[3];
        Assert.Equal(2f, combine.GetFloat("_Strength"));
        // The texture set as target in the first recorded call is passed to the combine material
        // as _SolidSilhouette.
        Assert.Same(Graphics.Recorded[0][1], combine.GetTexture("_SolidSilhouette"));
        // Disabling forgets the list; a renderer added meanwhile is drawn once enabled again.
        outline.enabled = false;
        outline.AddRenderer(a);
        outline.enabled = true;
        Assert.Equal(new object[] { "DrawRenderer", a, Get<Material>(outline, "silhouetteMaterial") }, Get<CommandBuffer>(outline, "renderCommand").Recorded.Skip(1).Single());

        camGo.AddComponent<ReflectionCamera>().Setup(256, 128);
        EngineHost.Frame();
        var refl = GameObject.Find("ReflCamera");
        // The reflection camera mirrors the main camera in the plane y 0: y 5 becomes -5.
        Near(new Vector3(1, -5, 2), refl.transform.position);
        // Pitch 30° is mirrored to 330°, and yaw is kept.
        Near(new Vector3(330, 45, 0), refl.transform.eulerAngles);
        var rc = refl.GetComponent<Camera>();
        Assert.Same(rc.targetTexture, Shader.GetGlobalTexture("_ReflectionTex"));
        Assert.Equal((256, 128, 16), (rc.targetTexture.width, rc.targetTexture.height, rc.targetTexture.depth));
        // Culling is limited to layer 12.
        Assert.Equal((CameraClearFlags.SolidColor, Color.clear, 1 << 12), (rc.clearFlags, rc.backgroundColor, rc.cullingMask));
    }

    [Fact]
    public void J27_ParticleEffectsGetSortingOrdersTextureOffsetAndFixedRotation()
    {
        EngineHost.Reset();
        EngineHost.DeltaTime = 0.1f;
        var canvas = Go("canvas");
        canvas.AddComponent<Canvas>().sortingOrder = 10;
        // Order 2 on top of the canvas order 10 gives a sorting order of 12 on the effect's own
        // canvas.
        var uiFx = Add<RenderQueueFixerInUIForParticle>(Go("uiFx", canvas), f => Set(f, "order", 2));
        var fx3d = Go("fx3d", canvas);
        var childRenderer = Go("flame", fx3d).AddComponent<MeshRenderer>();
        // For a non-UI effect the child renderers get 10 + 3 = 13, and no canvas is added.
        Add<RenderQueueFixerInUIForParticle>(fx3d, f => { Set(f, "order", 3); f.isUI = false; });
        var own = uiFx.GetComponent<Canvas>();
        Assert.Equal((true, 12), (own.overrideSorting, own.sortingOrder));
        Assert.Equal(GraphicRaycaster.BlockingObjects.None, uiFx.GetComponent<GraphicRaycaster>().blockingObjects);
        Assert.Equal(13, childRenderer.sortingOrder);
        Assert.Null(fx3d.GetComponent<Canvas>());

        var ps = Go("particles");
        ps.AddComponent<ParticleSystem>();
        var mat = (ps.AddComponent<MeshRenderer>()).material;
        // Starts at offset (0, 1) and moves towards (0.25, 0.5) as frames pass.
        Add<Ptest>(ps, p => { p.StartY = 1; p.EndX = 0.25f; p.EndY = 0.5f; });
        Assert.Equal(new Vector2(0, 1), mat.GetTextureOffset("_MainTex"));
        Frames(3);
        Assert.True(new Vector2(0.25f, 0.7f) == mat.GetTextureOffset("_MainTex"));  // x stopped at its end, y 0.1 a frame
        Frames(3);
        // Three more frames stop y at its end value, 0.5.
        Assert.True(new Vector2(0.25f, 0.5f) == mat.GetTextureOffset("_MainTex"));

        var rig = Go("rig");
        rig.transform.eulerAngles = new Vector3(0, 90, 0);
        var fx = Go("fx", rig);
        Add<SetEffectRotation>(fx, s => s.rotation = new Vector3(0, 0, 45));
        // The world rotation is set on add, whatever the parent's rotation.
        Near(new Vector3(0, 0, 45), fx.transform.eulerAngles);
        rig.transform.eulerAngles = new Vector3(0, 180, 0);
        EngineHost.Frame();
        // After the parent turns, a frame puts the fixed world rotation back.
        Near(new Vector3(0, 0, 45), fx.transform.eulerAngles);
    }

    [Fact]
    public void J28_HelpersPlaceItemsFindParentsParseTextAndKeepContexts()
    {
        EngineHost.Reset();
        // Positions are centred on 0 and run from high to low, 100 apart.
        Assert.Equal(new[] { 150f, 50, -50, -150 }, GameConst.culcPos(4, 100));
        Assert.Equal(new[] { 50f, -50 }, GameConst.culcPos(2, 101));
        Assert.Equal(new[] { 0f }, GameConst.culcPos(1, 100));
        var root = Go("root");
        var canvas = root.AddComponent<Canvas>();
        var leaf = Go("leaf", Go("mid", root));
        leaf.AddComponent<Canvas>();
        // The leaf's own Canvas is skipped, and the root's is found two levels up.
        Assert.Same(canvas, GameConst.FindInParents<Canvas>(leaf));
        // The root has no parent, so the search finds nothing.
        Assert.Null(GameConst.FindInParents<Canvas>(root));

        // Each line is split at its first ';' and both parts trimmed. Lines with an empty key,
        // with no ';' or that are blank are skipped, so only "a" and "b" remain.
        var d = ReadTxtTool.DicGet("a ; 1\n;x\nb;2;3\n\nc\n");
        Assert.Equal(new[] { "a=1", "b=2;3" }, d.Select(kv => kv.Key + "=" + kv.Value));
        Assert.Equal("v", ReadTxtTool.DicsGet("k = v")["k"]);
        // ListGet keeps only the trimmed keys in order and skips blank lines.
        Assert.Equal(new[] { "a", "b" }, ReadTxtTool.ListGet("a=1\n b =2\n\n", '='));

        var go = Go("cell");
        // Attaching without a key stores a default value; keyed values are kept separately.
        UIContext.Attach(go, 5);
        UIContext.Attach(go, "name", "x");
        // A second Attach with the same key replaces the value.
        UIContext.Attach(go, "name", "y");
        Assert.Equal((5, 5, "y"), ((int)UIContext.Get(go), UIContext.Get<int>(go), UIContext.Get<string>(go, "name")));
        UIContext.Dettach(go);
        Assert.Null(go.GetComponent<UIContext>());
        // Once detached, every Get gives null or the type's default instead of throwing.
        Assert.Null(UIContext.Get(go));
        Assert.Equal(0, UIContext.Get<int>(go));
        Assert.Null(UIContext.Get<string>(go, "name"));
    }
}
