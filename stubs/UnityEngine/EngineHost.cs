// Stand-in for Unity's player loop (UnityEngine): EngineHost drives frames, lifecycle messages, coroutines, Invoke timers and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Each Frame moves the clock by this fixed step, which defaults to 1/30 s. In Unity,
        /// Time.deltaTime is measured from real frame timing instead.
        /// </summary>
        public static float DeltaTime { get; set; } = 1f / 30f;
        public static List<GameObject> Roots { get; } = new List<GameObject>();
        public static string Photo { get; set; }
        public static List<string> JavaCalls { get; } = new List<string>();
        public static bool QuitRequested { get; set; }
        // WWW requests not finished yet.
        public static int PendingRequests => s_Requests;
        internal static int s_Requests;
        // Called once a frame after Update (the DOTween stand-in moves its tweens here).
        public static event Action Tick;

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double at; public float repeat; }
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        internal static readonly List<(Object obj, double at)> s_Destroy = new List<(Object, double)>();
        internal static readonly List<Action> s_NextFrame = new List<Action>();
        internal static readonly HashSet<Graphic> s_DirtyGraphics = new HashSet<Graphic>();
        internal static int s_Frame;

        public static void Reset()
        {
            foreach (var g in Roots.ToArray()) DestroyNow(g);
            Roots.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingStart.Clear(); s_Destroy.Clear(); s_NextFrame.Clear(); s_DirtyGraphics.Clear();
            s_Frame = 0;
            Time.Reset(); Input.Reset(); Resources.s_Cache.Clear(); Graphics.Recorded.Clear(); Shader.s_Globals.Clear();
            JavaCalls.Clear(); Photo = null; QuitRequested = false;
            EventSystem.current = null;
        }

        public static void Frame()
        {
            s_Frame++;
            Time.BeginFrame(DeltaTime);
            var actions = s_NextFrame.ToArray(); s_NextFrame.Clear();
            foreach (var a in actions) Guard(a);
            RunStarts();
            // Only Update and LateUpdate are sent each frame. FixedUpdate is never sent here,
            // unlike Unity, which calls FixedUpdate on its fixed time step before Update.
            foreach (var b in ActiveBehaviours()) if (b.m_OnEnabled && b.m_Started) Send(b, "Update");
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner) { c.m_Done = true; continue; }
                if (Ready(c, false)) Step(c);
            }
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (!inv.owner) { s_Invokes.Remove(inv); continue; }
                if (Time.s_Time < inv.at - 1e-6) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else s_Invokes.Remove(inv);
                var m = FindMethod(inv.owner.GetType(), inv.method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, m, null);
            }
            Guard(() => Tick?.Invoke());
            foreach (var b in ActiveBehaviours()) if (b.m_OnEnabled && b.m_Started) Send(b, "LateUpdate");
            foreach (var g in s_DirtyGraphics.ToArray()) { s_DirtyGraphics.Remove(g); if (g && g.IsActive()) Guard(() => g.Rebuild()); }
            foreach (var c in s_Coroutines.ToArray()) if (!c.m_Done && c.m_Owner && c.m_Wait is WaitForEndOfFrame) Step(c);
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (var d in s_Destroy.ToArray()) if (d.at <= Time.s_Time + 1e-6) { s_Destroy.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            Time.EndFrame(DeltaTime);
        }

        public static void Click(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current) { position = go.transform.position, button = PointerEventData.InputButton.Left, clickCount = 1, eligibleForClick = true, rawPointerPress = go };
            data.pressPosition = data.position;
            var clickTarget = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? clickTarget;
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            if (clickTarget != null) ExecuteEvents.Execute(clickTarget, data, ExecuteEvents.pointerClickHandler);
        }

        // ---- scene traversal and lifecycle ----
        internal static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (g.m_Destroyed || (activeOnly && !g.m_Active)) return;
                list.Add(g);
                foreach (var c in g.transform.m_Children) Walk(c.gameObject);
            }
            foreach (var r in Roots.ToArray()) Walk(r);
            return list;
        }
        static List<Behaviour> ActiveBehaviours() => SceneObjects(true).SelectMany(g => g.m_Components.OfType<Behaviour>()).Where(b => b.m_OnEnabled).ToList();

        static void RunStarts()
        {
            for (int guard = 0; s_PendingStart.Count > 0 && guard < 100; guard++)
            {
                var list = s_PendingStart.ToArray(); s_PendingStart.Clear();
                foreach (var b in list)
                {
                    if (!b || !b.m_OnEnabled || b.m_Started) continue;
                    b.m_Started = true;
                    if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
                }
            }
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy || !g.InScene) return;
            foreach (var c in g.m_Components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is Behaviour b && !b.m_Destroyed) AwakeAndEnable(b);
            }
            foreach (var t in g.transform.m_Children.ToArray()) Activate(t.gameObject);
        }
        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.m_Awake) { b.m_Awake = true; Send(b, "Awake"); }
            if (b.m_Enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed) Enable(b);
        }
        internal static void Enable(Behaviour b)
        {
            if (b.m_OnEnabled) return;
            b.m_OnEnabled = true;
            if (!b.m_Started) s_PendingStart.Add(b);
            Send(b, "OnEnable");
        }
        internal static void Disable(Behaviour b)
        {
            if (!b.m_OnEnabled) return;
            b.m_OnEnabled = false;
            Send(b, "OnDisable");
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            foreach (var t in g.transform.m_Children.ToArray()) Deactivate(t.gameObject);
        }

        // ---- Destroy ----
        internal static void QueueDestroy(Object o, float t) => s_Destroy.Add((o, Time.s_Time + t));
        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && g.InScene) Deactivate(g);
                DestroyTree(g);
                var t = g.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else Roots.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is Behaviour b) { Disable(b); if (b.m_Awake) Send(b, "OnDestroy"); }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else o.m_Destroyed = true;
        }
        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awake && !g.m_Asset) Send(b, "OnDestroy");
                c.m_Destroyed = true;
            }
            foreach (var t in g.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
            g.m_Destroyed = true;
        }

        // ---- messages by reflection ----
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, bool oneArgAllowed)
        {
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue((type, name, oneArgAllowed), out var found)) return found;
                MethodInfo m = null;
                for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && !x.IsGenericMethodDefinition && (x.GetParameters().Length == 0 || (oneArgAllowed && x.GetParameters().Length == 1)))
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return s_Methods[(type, name, oneArgAllowed)] = m;
            }
        }
        internal static object Send(Object target, string message)
        {
            var m = FindMethod(target.GetType(), message, false);
            return m == null ? null : Call(target, m, null);
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }
        static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in s_Coroutines) if (c.m_Owner == owner && (routine == null || c.m_Routine == routine)) c.m_Done = true;
        }
        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { more = false; Debug.LogException(e); }
            if (!more)
            {
                c.m_Done = true;
                foreach (var p in s_Coroutines.ToArray()) if (p.m_Wait == c && !p.m_Done && p.m_Frame < s_Frame && p.m_Owner) Step(p);
                return;
            }
            var y = c.m_Routine.Current;
            c.m_Wait = y; c.m_Frame = s_Frame;
            if (y is WaitForSeconds w) c.m_Until = Time.s_Time + w.m_Seconds;
            else if (y is IEnumerator e && !(y is CustomYieldInstruction)) c.m_Wait = StartCoroutine(c.m_Owner, e);
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return Time.s_Time >= c.m_Until - 1e-6;
                case WaitForEndOfFrame _: return endOfFrame;
                case Coroutine other: return other.m_Done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return s_Frame > c.m_Frame;
            }
        }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.s_Time + time, repeat = repeat });
    }

    // Deep clone for Object.Instantiate: serialized fields are copied, references into the cloned tree are remapped.
    internal static partial class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? placement = null)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original is Material mat ? new Material(mat) : (Object)Activator.CreateInstance(original.GetType(), true);
                if (!(original is Material)) CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(src, map);
            foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            clone.m_Name = src.m_Name + "(Clone)";
            var t = clone.transform;
            Vector3 wp = src.transform.position; Quaternion wr = src.transform.rotation;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); } else EngineHost.Roots.Add(clone);
            if (placement != null) { t.position = placement.Value.pos; t.rotation = placement.Value.rot; }
            else if (worldStays && parent != null) { t.rotation = wr; t.position = wp; }
            if (clone.activeInHierarchy) EngineHost.Activate(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var c = new GameObject(s.m_Name, false) { m_Active = s.m_Active, layer = s.layer, tag = s.tag };
            map[s] = c; map[s.transform] = c.transform;
            foreach (var sc in s.m_Components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(sc.GetType(), true);
                nc.m_GameObject = c; c.m_Components.Add(nc); map[sc] = nc;
            }
            foreach (var ch in s.transform.m_Children)
            {
                var cc = CloneTree(ch.gameObject, map);
                cc.transform.m_Parent = c.transform; c.transform.m_Children.Add(cc.transform);
            }
            return c;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                // Besides public fields and fields marked SerializeField, any auto-property
                // backing field counts as serialized here. In Unity, a backing field is serialized
                // only when it carries a field-targeted SerializeField attribute, so Instantiate
                // here can copy property values that Unity would leave at their defaults.
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.Name.EndsWith("k__BackingField")) && Serializable(f.FieldType, 0))
                            list.Add(f);
                return s_Fields[type] = list.ToArray();
            }
        }
        static bool Serializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && Serializable(t.GetGenericArguments()[0], 1);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType || t.IsPointer) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsValueType && t.Namespace == "UnityEngine" || t.IsSerializable;
        }
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
        }
        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CloneValue(e, map, depth));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 10 || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
            object n;
            try { n = Activator.CreateInstance(t, true); } catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
