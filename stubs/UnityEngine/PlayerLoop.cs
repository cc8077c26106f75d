// The player loop that plays the host's part (the one API here that is not Unity's): the host or a test
// calls Frame() to run Start, FixedUpdate with the physics step's body moves, the mouse events on colliders,
// Update, invokes, coroutines, LateUpdate, end-of-frame destroys
// and a pending scene change. Reset() empties the world between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Invocation { public MonoBehaviour target; public string method; public float time; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static readonly HashSet<Rigidbody2D> moved = new HashSet<Rigidbody2D>();
        // the object whose collider the left button went down on, until it comes up
        static GameObject mouseTarget;

        /// <summary>Unscaled seconds one Frame() lasts.</summary>
        public static float frameTime = 1f / 60f;

        internal static void Register(GameObject go) { objects.Add(go); if (go.transform.parent == null) roots.Add(go.transform); }
        internal static void Unregister(GameObject go) { objects.Remove(go); roots.Remove(go.transform); }
        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (Transform r in Roots().ToList())
                foreach (GameObject g in r.gameObject.Hierarchy(true)) yield return g;
        }
        internal static List<Transform> Roots()
        {
            roots.RemoveAll(t => t.parent != null || t.destroyed);
            foreach (GameObject g in objects) if (g.transform.parent == null && !roots.Contains(g.transform)) roots.Add(g.transform);
            return roots;
        }

        /// <summary>Empties the scene, timers, input and the engine's static state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) g.DestroyNow();
            objects.Clear(); roots.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); moved.Clear();
            fixedAccumulator = 0f;
            mouseTarget = null;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Physics2D.queriesHitTriggers = true;
            Resources.cache.Clear();
            Debug.logs.Clear();
        }

        /// <summary>Runs frames.</summary>
        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Roots();
            Time.BeginFrame(frameTime);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                foreach (Rigidbody2D body in moved.ToList()) body.ApplyMoves();
                moved.Clear();
            }
            SendMouseEvents();
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines(false);
            ForEachBehaviour("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            SceneManagement.SceneManager.EndOfFrame();
        }

        // OnMouseDown to the nearest collider under the mouse (a ray from the main camera), then OnMouseDrag
        // each frame the button stays down and OnMouseUp on its release, to that same object.
        static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Camera cam = Camera.main;
                Collider2D hit = cam ? Physics2D.GetRayIntersection(cam.ScreenPointToRay(Input.mousePosition)).collider : null;
                mouseTarget = hit ? hit.gameObject : null;
                if (mouseTarget) mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            else if (Input.GetMouseButton(0) && mouseTarget) mouseTarget.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0) && mouseTarget) mouseTarget.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject g in AllObjects().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList())
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && g.activeInHierarchy) yield return mb;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                var pending = LiveBehaviours().Where(mb => mb.awoken && !mb.started).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !mb) continue;
                    mb.started = true;
                    CallMessage(mb, "Start", null, false);
                }
            }
        }

        static void ForEachBehaviour(string method)
        {
            foreach (MonoBehaviour mb in LiveBehaviours().ToList())
                if (mb && mb.enabled && mb.gameObject.activeInHierarchy && mb.started) CallMessage(mb, method, null, false);
        }

        // Awake and OnEnable for a component just added to an active object, or of an object just activated.
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake", null, false);
            }
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable", null, false);
        }
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(false).ToList())
                foreach (Component c in g.components.ToList()) Wake(c);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(true).ToList())
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled) CallMessage(mb, "OnDisable", null, false);
            coroutines.RemoveAll(co => co.owner == null || !co.owner.gameObject.activeInHierarchy);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a method by name (any access), starting it as a coroutine when it returns one.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value, bool startCoroutines)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            object result = Invoke(mb, m, value);
            if (startCoroutines && result is IEnumerator routine) StartCoroutine(mb, routine);
            return true;
        }
        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) { Debug.LogError("Method " + name + " not found on " + mb.GetType().Name); return null; }
            return Invoke(mb, m, value);
        }
        static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroyQueue.Add((obj, Time.time + delay)); }
        static void RunDestroys()
        {
            foreach (var d in destroyQueue.ToList())
                if (d.time <= Time.time)
                {
                    destroyQueue.Remove(d);
                    if (d.obj) d.obj.DestroyNow();
                }
        }
        /// <summary>Destroys every root object not kept by DontDestroyOnLoad (a scene change).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (Transform r in Roots().ToList()) if (!r.gameObject.keepOnLoad) r.gameObject.DestroyNow();
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Invocation { target = mb, method = method, time = Time.time + delay });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(i);
                if (i.target) Call(i.target, i.method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = mb };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.stepFrame = Time.frameCount;
            co.waitingFor = y;
            co.endOfFrame = y is WaitForEndOfFrame;
        }
        static bool Ready(Coroutine co)
        {
            if (co.waitingFor is Coroutine inner) return inner.done;
            return !(co.waitingFor is CustomYieldInstruction c) || !c.keepWaiting;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.endOfFrame != endOfFrame || (!endOfFrame && co.stepFrame == Time.frameCount)) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Ready(co)) Step(co);
            }
        }
    }
}
