// Part of the Unity stand-in: the frame loop (Start/Update/LateUpdate, coroutines, Invoke, Destroy, scene loading) and Time.
//
// PlayerLoopStandIn is what the start program (and tests) call in place of the Unity player:
//   PlayerLoopStandIn.RegisterScene("MainLogin", () => { new GameObject("Start").AddComponent<RsStartLogin>(); });
//   PlayerLoopStandIn.LoadScene("MainLogin");   // loads at once: the scene's objects get Awake/OnEnable
//   PlayerLoopStandIn.RunFrames(10);            // each frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame
//   PlayerLoopStandIn.QuitRequested             // true once the game called Application.Quit
//   PlayerLoopStandIn.Quit();                   // OnApplicationQuit to every behaviour, then every object is destroyed
//   PlayerLoopStandIn.Pause(true/false);        // OnApplicationPause / OnApplicationFocus
//   PlayerLoopStandIn.GuiTexts, PressGuiButton("OK"), TypeGuiText("abc")   // OnGUI dialogs
// A scene's builder runs with the objects it creates held inactive; when it returns they are activated together
// (Awake, OnEnable), and they are placeholders: missing components are added on demand and inspector wiring is filled.
// Each frame advances Time by FrameTime (scaled by Time.timeScale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoopStandIn
    {
        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get { return Engine.s_QuitRequested; } }
        public static void RegisterScene(string name, Action build) { Engine.s_Scenes[name] = build; if (!Engine.s_SceneOrder.Contains(name)) Engine.s_SceneOrder.Add(name); }
        public static void LoadScene(string name) { Engine.LoadSceneNow(name, false); }
        public static void RunFrame() { Engine.RunFrame(); }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Engine.RunFrame(); }
        // the player's pointer: pressed or released at a screen point, reported by Input from the next frame
        public static void Pointer(Vector3 screenPosition, bool pressed) { Input.s_Position = screenPosition; Input.s_Pressing = pressed; }
        // immediate-mode GUI (OnGUI): texts drawn in the last frame ("[OK]" = a button, "<text>" = a text field),
        // and a button press / typed text answered by the matching GUILayout.Button / TextField of the next frame
        public static string[] GuiTexts { get { return GUI.s_Drawn.ToArray(); } }
        public static void PressGuiButton(string text) { GUI.s_PendingClick = text; }
        public static void TypeGuiText(string text) { GUI.s_PendingText = text; }
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
            Engine.Broadcast("OnApplicationFocus", !paused);
        }
        public static void Quit()
        {
            Engine.SendQuit();
            foreach (GameObject go in Engine.LiveObjects()) if ((object)go.m_Transform.m_Parent == null) Engine.DestroyNow(go);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time.time is the frame time even while FixedUpdate runs, unlike Unity, where it returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time { get { return (float)Engine.s_Time; } }
        public static float deltaTime { get { return Engine.s_InFixed ? fixedDeltaTime : Engine.s_Delta; } }
        public static float unscaledTime { get { return (float)Engine.s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return Engine.s_UnscaledDelta; } }
        /// <summary>
        /// No smoothing is done: this is the plain scaled frame delta, whereas Unity returns a
        /// smoothed average of recent deltas.
        /// </summary>
        public static float smoothDeltaTime { get { return Engine.s_Delta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return Engine.s_Frame; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.s_Time - Engine.s_LevelLoadTime); } }
        // frame time plus the real time spent in the current frame, never going back
        public static float realtimeSinceStartup
        {
            get
            {
                lock (Engine.s_Clock)
                {
                    double t = Engine.s_UnscaledTime + Engine.s_Clock.Elapsed.TotalSeconds;
                    if (t > Engine.s_LastRealtime) Engine.s_LastRealtime = t;
                    return (float)Engine.s_LastRealtime;
                }
            }
        }
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator m_Routine;
        internal MonoBehaviour m_Owner;
        internal string m_Name;
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_WaitFrame;
        internal bool m_Done;
        internal Coroutine m_Waiter;
        internal override bool KeepWaiting { get { return !m_Done; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_Poll;
        bool m_Done;
        public bool isDone { get { if (!m_Done && m_Poll != null && m_Poll()) m_Done = true; return m_Done; } internal set { m_Done = value; } }
        /// <summary>
        /// A scene load's progress stays 0 until the load completes and then jumps to 1; in Unity
        /// it rises during the load.
        /// </summary>
        public float progress { get { return isDone ? 1f : m_Progress; } }
        internal float m_Progress;
        public int priority { get; set; }
        internal override bool KeepWaiting { get { return !isDone; } }
    }

    static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_SceneOrder = new List<string>();
        static List<GameObject> s_BuildList;
        static string s_PendingScene;
        static bool s_PendingAdditive;
        internal static readonly List<AsyncOperation> s_SceneOps = new List<AsyncOperation>();
        internal static string s_ActiveScene = "";
        internal static int s_ScriptDepth;
        internal static bool s_QuitRequested, s_InFixed, s_InFrame;
        internal static double s_Time, s_UnscaledTime, s_LevelLoadTime, s_LastRealtime;
        internal static float s_Delta, s_UnscaledDelta;
        internal static int s_Frame;
        internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static int s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;

        internal class Invocation { internal MonoBehaviour owner; internal string method; internal double due; internal float repeat; }

        // true while a scene builder (not a script it triggers) creates objects
        internal static bool Deferring { get { return s_BuildList != null && s_ScriptDepth == 0; } }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            if (Deferring)
            {
                go.m_Building = true;
                go.m_Placeholder = true;
                s_BuildList.Add(go);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go;
        }

        internal static Object[] FindObjects(Type type, bool all)
        {
            var l = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!all && !go.m_ActiveState) continue;
                if (type.IsInstanceOfType(go)) l.Add(go);
                foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return TypedArray(type, l);
        }

        // Unity hands back arrays of the requested element type, so "FindObjectsOfType(typeof(T)) as T[]" works.
        internal static T[] TypedArray<T>(Type type, List<T> l)
        {
            T[] a = type.IsSubclassOf(typeof(T)) ? (T[])Array.CreateInstance(type, l.Count) : new T[l.Count];
            l.CopyTo(a);
            return a;
        }

        internal static Component Construct(Type t)
        {
            try { return (Component)Activator.CreateInstance(t, true); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
                MethodInfo best = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (n == argc) { best = m; break; }
                        if (n <= 1 && best == null) best = m;
                    }
                    if (best != null && best.GetParameters().Length == argc) break;
                }
                s_Methods[key] = best;
                return best;
            }
        }

        internal static object Invoke(Object target, string name, object arg, int argc, out bool found)
        {
            MethodInfo m = FindMethod(target.GetType(), name, argc);
            found = m != null;
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            s_ScriptDepth++;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            finally { s_ScriptDepth--; }
            return null;
        }

        // Calls a message method of any visibility; an IEnumerator result runs as a coroutine (e.g. "IEnumerator Start()").
        internal static bool SendMessage(Object target, string name, object arg, int argc)
        {
            object r = Invoke(target, name, arg, argc, out bool found);
            if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            return found;
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.isActiveAndEnabled) SendMessage(mb, message, arg, arg == null ? 0 : 1);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if ((object)owner.m_GameObject == null || !owner.m_GameObject.m_ActiveState)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Routine = routine, m_Owner = owner, m_Name = name };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            object cur;
            s_ScriptDepth++;
            try
            {
                if (!co.m_Routine.MoveNext()) { Finish(co); return; }
                cur = co.m_Routine.Current;
            }
            catch (Exception e) { Debug.LogException(e); Finish(co); return; }
            finally { s_ScriptDepth--; }
            if (co.m_Done) return;
            co.m_WaitFrame = s_Frame;
            co.m_Wait = cur;
            if (cur is WaitForSeconds w) co.m_WaitUntil = s_Time + w.m_Seconds;
            else if (cur is IEnumerator nested) co.m_Wait = StartCoroutine(co.m_Owner, nested, null);
            if (co.m_Wait is Coroutine child && !child.m_Done) child.m_Waiter = co;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine w = co.m_Waiter;
            if (w != null && !w.m_Done && w.m_Wait == co && w.m_Owner.m_GameObject.m_ActiveState) Step(w);
        }

        enum Phase { Fixed, Update, EndOfFrame }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.m_ActiveState) { co.m_Done = true; continue; }
                object w = co.m_Wait;
                bool ready;
                if (w is WaitForFixedUpdate) ready = phase == Phase.Fixed;
                else if (w is WaitForEndOfFrame) ready = phase == Phase.EndOfFrame;
                else if (phase != Phase.Update || co.m_WaitFrame >= s_Frame) ready = false;
                else if (w is WaitForSeconds) ready = s_Time >= co.m_WaitUntil;
                else ready = !(w is YieldInstruction y) || !y.KeepWaiting;
                if (ready) Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)owner && (which == null || co.m_Routine == which || (which is string s && co.m_Name == s))) co.m_Done = true;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go) { DestroyGameObject(go); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (obj is Component c)
            {
                if (c is Behaviour b && (object)c.m_GameObject != null && c.m_GameObject.m_ActiveState) b.Deactivated();
                if (c is MonoBehaviour mb) { StopCoroutines(mb, null); if (mb.m_Awoken) SendMessage(mb, "OnDestroy", null, 0); }
                c.m_GameObject?.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Dying) return;
            go.m_Dying = true;
            go.RefreshActive();
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    {
                        StopCoroutines(mb, null);
                        s_Invokes.RemoveAll(i => i.owner == (object)mb);
                        if (mb.m_Awoken) SendMessage(mb, "OnDestroy", null, 0);
                    }
            Transform p = go.m_Transform.m_Parent;
            if ((object)p != null) p.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                g.m_Dying = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) Collect(t.m_GameObject, all);
        }

        // ---- scenes ----
        internal static AsyncOperation RequestScene(string name, bool additive)
        {
            if (name == null || !s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            s_PendingScene = name;
            s_PendingAdditive = additive;
            s_SceneOps.Add(op);
            return op;
        }

        internal static void LoadSceneNow(string name, bool additive)
        {
            if (!s_Scenes.TryGetValue(name, out Action build)) { RequestScene(name, additive); return; }
            if (!additive)
            {
                foreach (GameObject go in LiveObjects())
                    if ((object)go.m_Transform.m_Parent == null && !go.m_DontDestroy && !go.m_Asset && !go.m_Destroyed) DestroyNow(go);
                s_ActiveScene = name;
                s_LevelLoadTime = s_Time;
            }
            var built = new List<GameObject>();
            s_BuildList = built;
            try { build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_BuildList = null; }
            foreach (GameObject go in built) go.m_Building = false;
            foreach (GameObject go in built) if (!go.m_Destroyed) go.RefreshActive();
            Broadcast("OnLevelWasLoaded", s_SceneOrder.IndexOf(name));
            CleanUp();
        }

        // ---- the frame ----
        internal static void RunFrame()
        {
            s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            s_InFrame = true;
            try { RunFrameNow(); }
            finally { s_InFrame = false; }
        }

        static void RunFrameNow()
        {
            if (s_PendingScene != null) LoadPending();
            s_Clock.Restart();
            s_UnscaledDelta = PlayerLoopStandIn.FrameTime;
            s_UnscaledTime += s_UnscaledDelta;
            if (s_LastRealtime < s_UnscaledTime) s_LastRealtime = s_UnscaledTime;
            s_Delta = s_UnscaledDelta * Time.timeScale;
            s_Time += s_Delta;
            s_Frame++;
            Input.NextFrame();

            RunStarts();
            s_InFixed = true;
            // FixedUpdate runs exactly once per frame whatever fixedDeltaTime, the frame time or
            // Time.timeScale is, even at timeScale 0; Unity runs as many fixed steps as the scaled
            // elapsed time calls for, which may be none or several in one frame.
            CallAll("FixedUpdate");
            RunCoroutines(Phase.Fixed);
            s_InFixed = false;
            RunStarts();
            CallAll("Update");
            RunInvokes();
            RunCoroutines(Phase.Update);
            CallAll("LateUpdate");
            GUI.s_Drawn.Clear();
            // OnGUI is called once per frame here; Unity calls it at least twice per frame, for a
            // layout and a repaint event, and once more for each input event, so counters kept in
            // OnGUI advance more slowly in this stub.
            CallAll("OnGUI");
            GUI.s_PendingClick = GUI.s_PendingText = null;
            RunCoroutines(Phase.EndOfFrame);

            foreach (KeyValuePair<Object, double> d in s_PendingDestroy.ToArray())
                if (d.Value <= s_Time) { s_PendingDestroy.Remove(d); DestroyNow(d.Key); }
            if (s_PendingScene != null) LoadPending();
            if (s_QuitRequested) SendQuit();
            CleanUp();
        }

        static bool s_QuitSent;
        internal static void SendQuit() { if (s_QuitSent) return; s_QuitSent = true; Broadcast("OnApplicationQuit", null); }

        static void LoadPending()
        {
            string name = s_PendingScene;
            s_PendingScene = null;
            LoadSceneNow(name, s_PendingAdditive);
            foreach (AsyncOperation op in s_SceneOps) op.isDone = true;
            s_SceneOps.Clear();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_PendingStart.ToArray())
            {
                if (mb.m_Destroyed || mb.m_Started) { s_PendingStart.Remove(mb); continue; }
                if (!mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                s_PendingStart.Remove(mb);
                SendMessage(mb, "Start", null, 0);
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message, 0) != null) SendMessage(mb, message, null, 0);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.due > s_Time || !s_Invokes.Contains(i)) continue;
                if (i.repeat >= 0f && !i.owner.m_Destroyed) i.due += Math.Max(i.repeat, 1e-4f); else s_Invokes.Remove(i);
                if (!i.owner.m_Destroyed) SendMessage(i.owner, i.method, null, 0);
            }
        }

        static void CleanUp()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(i => i.owner.m_Destroyed);
        }
    }
}
