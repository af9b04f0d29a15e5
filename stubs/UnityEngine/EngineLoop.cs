// Not part of Unity: the host side of the stand-in engine. The example and the tests use it to do
// what Unity does: build scenes, run the messages, step frames (Step) and start clean (Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> building;
        /// <summary>Scaled time not yet taken by fixed steps.</summary>
        static float fixedPending;
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;

        /// <summary>Exceptions thrown by the game's messages: logged, and the frame goes on as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Registers what a scene holds; LoadScene runs it after clearing the old scene.</summary>
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        /// <summary>Makes objects as a scene holds them: their Awake/OnEnable run once build has set their fields.</summary>
        public static void Build(Action build)
        {
            List<GameObject> outer = building;
            building = new List<GameObject>();
            List<GameObject> made = building;
            try { build(); }
            finally { building = outer; }
            foreach (GameObject go in made)
                if (!go.destroyed && go.activeInHierarchy) Activate(go);
        }

        /// <summary>Keeps an object out of the scene, as a prefab: only its Instantiate clones run.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        /// <summary>Loads a scene at once (the start of the game).</summary>
        public static void LoadScene(string name) { pendingScene = name; ApplySceneLoad(); }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); pendingDestroys.Clear(); invokes.Clear();
            sceneBuilders.Clear(); Errors.Clear();
            building = null; fixedPending = 0f; activeScene = ""; pendingScene = null; pendingOperation = null;
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Screen.width = 1920; Screen.height = 1080;
            Application.Reset(); SceneManager.ResetEvents(); Physics2D.gravity = new Vector2(0f, -9.81f); Physics2D.queriesStartInColliders = true;
            Debug.isDebugBuild = false; AudioListener.volume = 1f;
            DG.Tweening.DOTween.KillAll();
            Steamworks.SteamUserStats.Reset();
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            foreach (Behaviour b in Behaviours())
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            float frameDelta = Time.deltaTime;
            for (fixedPending += frameDelta; fixedPending >= Time.fixedDeltaTime - 1e-5f; fixedPending -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                foreach (Rigidbody2D body in Behaviours<Rigidbody2D>()) body.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            CallAll("Update");
            RunCoroutines(false);
            foreach (var inv in invokes.ToList())
                if (inv.Item3 <= Time.time + 1e-5f && invokes.Remove(inv) && !inv.Item1.destroyed) Call(inv.Item1, inv.Item2);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            CallAll("LateUpdate");
            RunCoroutines(true);
            DestroyDue();
            Input.EndFrame();
            if (pendingScene != null) ApplySceneLoad();
        }

        /// <summary>
        /// Destroys what is due: at the end of a frame, and after a scene's Awake calls (a copy
        /// that removes itself there gets no Start or Update).
        /// </summary>
        static void DestroyDue()
        {
            foreach (var d in pendingDestroys.ToList())
                if (d.Value <= Time.time + 1e-5f) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
        }

        /// <summary>Steps frames for the given time.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += dt) Step(dt);
        }

        static void ApplySceneLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad && !go.isPrefab) DestroyNow(go);
            activeScene = name;
            Action build;
            if (sceneBuilders.TryGetValue(name, out build)) Build(build);
            DestroyDue();
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
            SceneManager.RaiseLoaded(new Scene(name));
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
        }
        static IEnumerable<Behaviour> Behaviours() { return Behaviours<Behaviour>(); }
        static IEnumerable<T> Behaviours<T>() where T : Component
        {
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }
        static void CallAll(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, message);
        }

        internal static void Register(GameObject go)
        {
            go.sceneName = activeScene;
            objects.Add(go);
            if (building != null) building.Add(go);
        }

        internal static void Added(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || building != null || !c.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && c.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (building != null) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && go.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
            }
            foreach (ParticleSystem p in go.components.OfType<ParticleSystem>())
                if (p.playOnAwake && go.activeInHierarchy && !p.destroyed) p.Play();
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
                if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (Transform t in go.transform.Tree())
            {
                bool chain = true;
                for (Transform p = t; p != go.transform; p = p.parent) chain &= p.gameObject.activeSelf;
                if (!chain || !go.activeSelf) continue;
                if (now) Activate(t.gameObject); else Deactivate(t.gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<Transform> tree = go.transform.Tree().ToList();
                foreach (Transform t in tree)
                    if (t.gameObject.activeInHierarchy) Deactivate(t.gameObject);
                foreach (Transform t in tree)
                {
                    foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Call(b, "OnDestroy");
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    invokes.RemoveAll(i => i.Item1.gameObject == null || i.Item1.gameObject.destroyed);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            Component comp = obj as Component;
            if (comp is Behaviour beh)
            {
                if (beh.awoken && beh.enabled && comp.gameObject.activeInHierarchy) Call(beh, "OnDisable");
                if (beh.awoken) Call(beh, "OnDestroy");
                if (beh is MonoBehaviour mb) { StopCoroutines(mb, c => true); invokes.RemoveAll(i => i.Item1 == mb); }
            }
            if (comp != null) comp.gameObject.components.Remove(comp);
            obj.destroyed = true;
        }

        /// <summary>Calls a message by name as Unity does: most-derived declaration, public or not.</summary>
        internal static object Call(object target, string message, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            object result;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                result = m.Invoke(target, ps.Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogError(target.GetType().Name + "." + message + ": " + e.InnerException);
                return null;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && target is MonoBehaviour mb && IsMessage(message)) return StartCoroutine(mb, routine);
            return result;
        }

        static bool IsMessage(string message)
        {
            return message == "Start" || message.StartsWith("OnTrigger") || message.StartsWith("OnCollision");
        }

        static MethodInfo FindMethod(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == message && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = found;
            return found;
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object is inactive!"); c.done = true; return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            { c.done = true; coroutines.Remove(c); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Errors.Add(e); Debug.LogError(e.ToString()); c.done = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.Wait(current);
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add(Tuple.Create(mb, name, Time.time + time));
        }

        // Instantiate
        internal static Object Clone(Object original, Transform parent, bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            List<GameObject> outer = building;
            building = new List<GameObject>();
            GameObject root;
            try { root = CloneTree(source, map, made); }
            finally { building = outer; }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (place) { root.transform.position = position; root.transform.rotation = rotation; }
            else if (parent == null) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            if (outer != null) outer.AddRange(made);
            else foreach (GameObject go in made) if (go.activeInHierarchy) Activate(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = source.transform is RectTransform
                ? new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""), typeof(RectTransform))
                : new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""));
            made.Add(go);
            go.tag = source.tag; go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go; map[source.transform] = go.transform;
            go.transform.CopyFrom(source.transform);
            if (go.transform is RectTransform rt)
            {
                RectTransform srt = (RectTransform)source.transform;
                rt.sizeDelta = srt.sizeDelta; rt.pivot = srt.pivot;
            }
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(go);
                if (c is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
                go.AddClonedComponent(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childClone = CloneTree(child.gameObject, map, made);
                childClone.transform.SetParent(go.transform, false);
                childClone.transform.CopyFrom(child);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool standIn = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false);
                    if (f.IsInitOnly || !(standIn || serialized)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain Serializable class, goes into
            // the clone as the same object, so the original and the copy share it and a change
            // made through one shows in the other. Unity's Instantiate serializes such a field and
            // gives the clone its own copy.
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float end = -1f;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (end < 0f) end = Time.realtimeSinceStartup + seconds;
                // end is set once and never cleared, so an instance that is yielded a second time
                // stops waiting at once. Unity's WaitForSecondsRealtime clears its end time when
                // the wait finishes and can be yielded again for a fresh wait.
                return Time.realtimeSinceStartup < end - 1e-5f;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Routine;
        internal bool done;
        object waitingFor;
        int waitFrame;
        float waitStart;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; Routine = routine; stack.Push(routine);
        }

        internal void Wait(object current)
        {
            waitingFor = current; waitFrame = Time.frameCount; waitStart = Time.time;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (!owner.gameObject.activeInHierarchy) { done = true; return false; }
            if (waitingFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= waitFrame) return false;
            WaitForSeconds seconds = waitingFor as WaitForSeconds;
            if (seconds != null) return Time.time >= waitStart + seconds.seconds - 1e-5f;
            if (waitingFor is Coroutine other) return other.done;
            if (waitingFor is AsyncOperation op) return op.isDone;
            return true;
        }
    }
}
