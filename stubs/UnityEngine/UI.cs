// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): components, events, pointer handlers, mesh generation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Sprites;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();
        public void RemoveAllListeners() => m_Calls.Clear();
    }
    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        /// <summary>
        /// Only listeners added in code are called. Unity's UnityEvent also calls the persistent
        /// listeners set up in the Inspector, which this stub does not keep.
        /// </summary>
        public void Invoke() { foreach (UnityAction c in m_Calls.ToArray()) c(); }
    }
    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in m_Calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public partial class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }
    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public bool eligibleForClick { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
    }
    public enum MoveDirection { Left, Up, Right, Down, None }
    public partial class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        internal bool alreadySelecting;
        protected override void OnEnable() { base.OnEnable(); if (current == null) current = this; }
        protected override void OnDisable() { if (current == this) current = null; base.OnDisable(); }
        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call made while a selection is in progress is dropped silently here. Unity
            // logs an error for it.
            if (alreadySelecting || selected == currentSelectedGameObject) return;
            alreadySelecting = true;
            if (currentSelectedGameObject != null) ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            if (selected != null) ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public static partial class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static T ValidateEventData<T>(BaseEventData data) where T : class => data as T;
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        static List<T> Handlers<T>(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return new List<T>();
            var list = go.m_Components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
            // A click reaches a Toggle before the object's other click handlers.
            if (typeof(T) == typeof(IPointerClickHandler)) list = list.OrderBy(h => h is UI.Toggle ? 0 : 1).ToList();
            return list;
        }
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var list = Handlers<T>(target);
            foreach (var h in list)
            {
                try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
            }
            return list.Count > 0;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.m_Parent)
                if (Handlers<T>(t.gameObject).Count > 0) { Execute(t.gameObject, eventData, callbackFunction); return t.gameObject; }
            return null;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.m_Parent) if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public abstract partial class BaseRaycaster : UIBehaviour { }
}

namespace UnityEngine.UI
{
    public partial struct UIVertex
    {
        public Vector3 position, normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0, uv1, uv2, uv3;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1) };
    }

    public partial class VertexHelper : IDisposable
    {
        readonly List<Vector3> m_Positions = new List<Vector3>(), m_Normals = new List<Vector3>();
        readonly List<Color32> m_Colors = new List<Color32>();
        readonly List<Vector2> m_Uv0s = new List<Vector2>(), m_Uv1s = new List<Vector2>();
        readonly List<Vector4> m_Tangents = new List<Vector4>();
        readonly List<int> m_Indices = new List<int>();
        public VertexHelper() { }
        public void Clear() { m_Positions.Clear(); m_Colors.Clear(); m_Uv0s.Clear(); m_Uv1s.Clear(); m_Normals.Clear(); m_Tangents.Clear(); m_Indices.Clear(); }
        public int currentVertCount => m_Positions.Count;
        public int currentIndexCount => m_Indices.Count;
        public void PopulateUIVertex(ref UIVertex v, int i)
        {
            v.position = m_Positions[i]; v.color = m_Colors[i]; v.uv0 = m_Uv0s[i]; v.uv1 = m_Uv1s[i]; v.normal = m_Normals[i]; v.tangent = m_Tangents[i];
        }
        public void SetUIVertex(UIVertex v, int i)
        {
            m_Positions[i] = v.position; m_Colors[i] = v.color; m_Uv0s[i] = v.uv0; m_Uv1s[i] = v.uv1; m_Normals[i] = v.normal; m_Tangents[i] = v.tangent;
        }
        /// <summary>
        /// Only positions, colours, first UVs and triangles reach the mesh here. Unity's FillMesh
        /// also copies the extra UV sets, normals and tangents.
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            if (m_Positions.Count >= 65000) throw new ArgumentException("Mesh can not have more than 65000 vertices");
            mesh.vertices = m_Positions.ToArray(); mesh.colors = m_Colors.Select(c => (Color)c).ToArray(); mesh.uv = m_Uv0s.ToArray();
            mesh.triangles = m_Indices.ToArray(); mesh.RecalculateBounds();
        }
        public void Dispose() => Clear();
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0, Vector2 uv1, Vector3 normal, Vector4 tangent)
        {
            m_Positions.Add(position); m_Colors.Add(color); m_Uv0s.Add(uv0); m_Uv1s.Add(uv1); m_Normals.Add(normal); m_Tangents.Add(tangent);
        }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => AddVert(position, color, uv0, Vector2.zero, Vector3.back, new Vector4(1, 0, 0, -1));
        public void AddVert(UIVertex v) => AddVert(v.position, v.color, v.uv0, v.uv1, v.normal, v.tangent);
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = currentVertCount;
            foreach (var v in verts) AddVert(v);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in m_Indices) { var v = new UIVertex(); PopulateUIVertex(ref v, i); stream.Add(v); }
        }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    public abstract partial class Graphic : UIBehaviour
    {
        protected static Material s_DefaultUI;
        protected static Texture2D s_WhiteTexture = Texture2D.whiteTexture;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public virtual Material material { get => m_Material != null ? m_Material : s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); } }
        public virtual Color color { get => m_Color; set { if (m_Color.Equals(value)) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Texture mainTexture => s_WhiteTexture;
        public RectTransform rectTransform => (RectTransform)transform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        // The last mesh built by Rebuild(): OnPopulateMesh, then every IMeshModifier on the object.
        public VertexHelper vertexHelper { get; private set; }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        /// <summary>
        /// This does nothing in the stub. In Unity it marks the layout for rebuild and notifies
        /// layout listeners.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { if (IsActive()) EngineHost.s_DirtyGraphics.Add(this); }
        public virtual void SetMaterialDirty() { if (IsActive()) EngineHost.s_DirtyGraphics.Add(this); }
        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable() { EngineHost.s_DirtyGraphics.Remove(this); base.OnDisable(); }

        public VertexHelper Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            return vertexHelper = vh;
        }
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            var v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(v.x, v.y), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(v.x, v.w), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(v.z, v.w), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(v.z, v.y), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
        /// <summary>
        /// This is always the raw rect here. Unity snaps it to whole pixels when the canvas renders
        /// pixel perfect.
        /// </summary>
        public Rect GetPixelAdjustedRect() => rectTransform.rect;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] bool m_RichText = true;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        public virtual string text
        {
            get => m_Text;
            set
            {
                if (string.IsNullOrEmpty(value)) { if (string.IsNullOrEmpty(m_Text)) return; m_Text = ""; SetVerticesDirty(); }
                else if (m_Text != value) { m_Text = value; SetVerticesDirty(); SetLayoutDirty(); }
            }
        }
        public int fontSize { get => m_FontSize; set { m_FontSize = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get => m_Alignment; set { m_Alignment = value; SetVerticesDirty(); } }
        public bool supportRichText { get => m_RichText; set { m_RichText = value; SetVerticesDirty(); } }
        public float lineSpacing { get => m_LineSpacing; set { m_LineSpacing = value; SetVerticesDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set { m_HorizontalOverflow = value; SetVerticesDirty(); } }
        public float pixelsPerUnit { get { var c = canvas; return c ? c.scaleFactor : 1f; } }
        public virtual float preferredWidth => new TextGenerator().GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit;
        public virtual float preferredHeight => new TextGenerator().GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0f))) / pixelsPerUnit;
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            generationExtents = extents, fontSize = m_FontSize, lineSpacing = m_LineSpacing, richText = m_RichText, scaleFactor = pixelsPerUnit, horizontalOverflow = m_HorizontalOverflow,
        };
        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int i = (int)anchor;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }
        // One quad (4 vertices, 2 triangles) per character of text, laid out with the rough metrics of TextGenerator; rich-text tag characters are zero width.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var s = m_Text ?? "";
            var r = GetPixelAdjustedRect();
            float wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap ? r.width : 0f, lh = TextLayout.LineHeight(m_FontSize, m_LineSpacing);
            var tag = TextLayout.TagMask(s, m_RichText);
            var pos = new Vector2[s.Length]; var widths = new float[s.Length]; var lineOf = new int[s.Length];
            var lineW = new List<float> { 0f };
            for (int i = 0; i < s.Length; i++)
            {
                float w = s[i] == '\n' || tag[i] ? 0f : TextLayout.CharWidth(s[i], m_FontSize);
                if (wrap > 0 && w > 0 && lineW[lineW.Count - 1] > 0 && lineW[lineW.Count - 1] + w > wrap) lineW.Add(0f);
                lineOf[i] = lineW.Count - 1; pos[i].x = lineW[lineW.Count - 1]; widths[i] = w;
                lineW[lineW.Count - 1] += w;
                if (s[i] == '\n') lineW.Add(0f);
            }
            var pivot = GetTextAnchorPivot(m_Alignment);
            float top = r.yMax - (1f - pivot.y) * (r.height - lineW.Count * lh);
            Color32 c = color;
            for (int i = 0; i < s.Length; i++)
            {
                float x0 = r.xMin + pivot.x * (r.width - lineW[lineOf[i]]) + pos[i].x, y1 = top - lineOf[i] * lh, y0 = y1 - lh, x1 = x0 + widths[i];
                int k = vh.currentVertCount;
                vh.AddVert(new Vector3(x0, y1), c, new Vector2(0f, 1f));
                vh.AddVert(new Vector3(x1, y1), c, new Vector2(1f, 1f));
                vh.AddVert(new Vector3(x1, y0), c, new Vector2(1f, 0f));
                vh.AddVert(new Vector3(x0, y0), c, new Vector2(0f, 0f));
                vh.AddTriangle(k, k + 1, k + 2); vh.AddTriangle(k + 2, k + 3, k);
            }
        }
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Type type { get => m_Type; set { m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public override Texture mainTexture => m_Sprite != null && m_Sprite.texture != null ? m_Sprite.texture : s_WhiteTexture;
        /// <summary>
        /// This builds one stretched quad with the sprite's outer UVs, whatever type and fillAmount
        /// say. Unity builds sliced, tiled and filled meshes, and honours fillAmount for Filled
        /// images.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            if (m_Sprite == null) return;
            var uv = DataUtility.GetOuterUV(m_Sprite);
            var corners = new[] { new Vector2(uv.x, uv.y), new Vector2(uv.x, uv.w), new Vector2(uv.z, uv.w), new Vector2(uv.z, uv.y) };
            var v = new UIVertex();
            for (int i = 0; i < 4; i++) { vh.PopulateUIVertex(ref v, i); v.uv0 = corners[i]; vh.SetUIVertex(v, i); }
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }
        public override Texture mainTexture => m_Texture != null ? m_Texture : s_WhiteTexture;
    }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        /// <summary>
        /// This only stores the flag. Unity's setter also deselects the object when it becomes
        /// non-interactable, and updates its visual state.
        /// </summary>
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Unity also returns false when a parent CanvasGroup disallows interaction. No CanvasGroup
        /// is consulted in this stub.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
        public virtual void Select() { if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) Select(); }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        /// <summary>
        /// Only clicks trigger onClick here. Unity's Button also fires on submit from keyboard or
        /// gamepad navigation, which this stub does not handle.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // Only toggles under the group's object are switched off. Unity keeps a list of
                // the toggles registered with the group, wherever they sit in the hierarchy. When
                // switch-off is not allowed, Unity also forces a toggle back on rather than leave
                // the group with none on, which this setter does not do.
                if (value && group != null)
                    foreach (Toggle t in group.GetComponentsInChildren<Toggle>(true)) if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(m_IsOn);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable() && !(isOn && group != null && !group.allowSwitchOff)) isOn = !isOn;
        }
    }

    /// <summary>Toggles under it that name it as their group: at most one is on.</summary>
    public partial class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
    }

    public partial class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public partial class SubmitEvent : UnityEvent<string> { }
        [SerializeField] protected string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public string text
        {
            get => m_Text;
            set { if (m_Text == value) return; m_Text = value ?? ""; m_OnValueChanged.Invoke(m_Text); }
        }
        /// <summary>
        /// Clicking does nothing here. There is no focus or typing, so text changes only when set
        /// in code, and the field itself never raises onEndEdit.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public partial class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public partial class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }
        [Serializable] public partial class DropdownEvent : UnityEvent<int> { }
        [SerializeField] RectTransform m_Template;
        [SerializeField] Text m_CaptionText;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        public RectTransform template { get => m_Template; set => m_Template = value; }
        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }
        protected override void Start() { base.Start(); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            var data = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : "";
        }
        public void AddOptions(List<string> options) { m_Options.AddRange(options.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        // The drop-down list is not modelled: a choice is made by setting value.
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public partial class Slider : Selectable
    {
        [Serializable] public partial class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        /// <summary>
        /// Changing the bounds does not re-clamp the current value here. Unity's min and max
        /// setters clamp the value into the new range and may raise onValueChanged.
        /// </summary>
        public float minValue { get => m_MinValue; set => m_MinValue = value; }
        public float maxValue { get => m_MaxValue; set => m_MaxValue = value; }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp(value, m_MinValue, m_MaxValue); if (m_Value == v) return; m_Value = v; m_OnValueChanged.Invoke(v); }
        }
    }

    public partial class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
    }

    [RequireComponent(typeof(Canvas))]
    public partial class CanvasScaler : UIBehaviour { }

    [RequireComponent(typeof(Canvas))]
    public partial class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }
        public BlockingObjects blockingObjects { get; set; }
    }

    public abstract partial class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        Graphic m_Graphic;
        protected Graphic graphic => m_Graphic ?? (m_Graphic = GetComponent<Graphic>());
        protected override void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
