// Stand-in for the Unity engine: the headless host loop (messages, coroutines, time, destroy, Instantiate, triggers, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scripts as Unity's player loop would, one frame at a time. The public members are the
    /// host's own (not Unity's): frames, prefabs, the build list, input, the logged-exception count, reset.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly Dictionary<Object, double> pendingDestroys = new Dictionary<Object, double>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static List<GameObject> deferred;
        static int suspended, colliderIds;
        static string pendingScene;
        static double fixedAccumulator;
        static bool inEndOfFrame;

        internal static double time, unscaledTime;
        internal static float deltaTime;
        internal static int frameCount;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();

        /// <summary>Length of one frame in unscaled seconds.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Scene names by build index.</summary>
        public static string[] BuildScenes = new string[0];
        public static int ExceptionCount { get; private set; }
        public static bool QuitAsked { get; internal set; }

        /// <summary>A prefab gets no messages, lookups and triggers skip it, and scene loads keep it.</summary>
        public static void MarkPrefab(GameObject prefab) => prefab.prefabMark = true;
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        /// <summary>The key is down for the whole of the next frame.</summary>
        public static void PressKey(KeyCode key) => pressedKeys.Add(key);
        public static void HoldKey(KeyCode key, bool held)
        {
            if (held)
                heldKeys.Add(key);
            else
                heldKeys.Remove(key);
        }

        public static void Run(float seconds)
        {
            double end = unscaledTime + seconds - 1e-6;
            while (unscaledTime < end && !QuitAsked)
                Frame();
        }

        public static void Frame()
        {
            frameCount++;
            keysDown = pressedKeys;
            pressedKeys = new HashSet<KeyCode>();
            unscaledTime += FrameTime;
            deltaTime = FrameTime * Time.timeScale;
            time += deltaTime;
            RunStarts();
            if (Time.timeScale > 0f)
            {
                fixedAccumulator += deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    deltaTime = Time.fixedDeltaTime;
                    Call("FixedUpdate");
                    Triggers();
                }
                deltaTime = FrameTime * Time.timeScale;
            }
            Call("Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && Ready(c))
                    Step(c);
            Call("LateUpdate");
            // OnGUI runs once per frame here, while Unity calls it once for each GUI event, so at
            // least twice a frame for layout and repaint.
            Call("OnGUI");
            inEndOfFrame = true;
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && frameCount >= c.frame)
                    Step(c);
            inEndOfFrame = false;
            foreach (var o in pendingDestroys.Where(p => p.Value <= time + 1e-6).Select(p => p.Key).ToList())
            {
                pendingDestroys.Remove(o);
                DestroyNow(o);
            }
            Compact();
            keysDown.Clear();
            LoadPendingScene();
        }

        /// <summary>Destroys every object and prefab and puts time, input, prefs and counters back to the start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    Teardown(go);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            touching.Clear();
            deferred = null;
            suspended = 0;
            pendingScene = null;
            time = unscaledTime = fixedAccumulator = 0;
            deltaTime = 0f;
            frameCount = 0;
            FrameTime = 1f / 60f;
            Time.timeScale = 1f;
            axes.Clear();
            heldKeys.Clear();
            keysDown.Clear();
            pressedKeys.Clear();
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            SceneManager.Clear();
            ExceptionCount = 0;
            QuitAsked = false;
        }

        internal static void LogException(Exception e)
        {
            ExceptionCount++;
            Console.WriteLine(e);
        }

        // ---- objects and messages ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            deferred?.Add(go);
        }

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour mb)
                behaviours.Add(mb);
            if (component is BoxCollider2D box)
            {
                box.id = ++colliderIds;
                colliders.Add(box);
            }
        }

        /// <summary>Newest first; active, live, non-prefab objects only.</summary>
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                var go = objects[i];
                if (!go.destroyed && go.activeInHierarchy && !go.isPrefab)
                    yield return go;
            }
        }

        internal static IEnumerable<Component> FindComponents(Type type) =>
            LiveObjects().SelectMany(go => go.components.Where(c => type.IsInstanceOfType(c)));

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        static void Send(MonoBehaviour target, string name, object arg = null)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null)
                return;
            try
            {
                // The return value is dropped, so a Start or message handler written as an
                // IEnumerator runs none of its body here, whereas Unity runs an IEnumerator Start
                // as a coroutine.
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void Call(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && FindMethod(b.GetType(), name) != null)
                    Send(b, name);
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy)
                return;
            // Scripts without a matching method are skipped silently, even when no script has one,
            // unlike Unity's default RequireReceiver option, which logs an error when nothing
            // receives the message.
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                Send(b, name, arg);
        }

        static void RunStarts()
        {
            var batch = pendingStarts.ToArray();
            pendingStarts.Clear();
            foreach (var b in batch)
            {
                if (b.destroyed || b.started)
                    continue;
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
                else
                    pendingStarts.Add(b);
            }
        }

        internal static void Activate(GameObject go, Component component)
        {
            if (component is MonoBehaviour mb && go.activeInHierarchy)
                ActivateBehaviour(mb);
        }

        static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (suspended > 0 || mb.destroyed || mb.gameObject.isPrefab)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
            if (!mb.startQueued)
            {
                mb.startQueued = true;
                pendingStarts.Add(mb);
            }
        }

        static void DeactivateBehaviour(MonoBehaviour mb)
        {
            if (!mb.enableSent)
                return;
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy != wasActive)
                Walk(go, !wasActive);
        }

        static void Walk(GameObject go, bool activating)
        {
            if (go.activeInHierarchy != activating)
                return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy != activating)
                    return;
                if (activating)
                    ActivateBehaviour(mb);
                else
                    DeactivateBehaviour(mb);
            }
            if (!activating)
                StopCoroutines(c => c.owner.gameObject == go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Walk(child.gameObject, activating);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy)
            {
                if (mb.enabled)
                    ActivateBehaviour(mb);
                else
                    DeactivateBehaviour(mb);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null)
                return;
            double due = t > 0f ? time + t : double.NegativeInfinity;
            if (!pendingDestroys.TryGetValue(obj, out var old) || due < old)
                pendingDestroys[obj] = due;
        }

        /// <summary>
        /// A Transform is passed over silently here; Unity refuses to destroy a Transform and logs
        /// an error.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                Teardown(go);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            else if (obj is Component component && !(component is Transform))
            {
                if (component is MonoBehaviour mb)
                {
                    if (mb.gameObject.activeInHierarchy)
                        DeactivateBehaviour(mb);
                    StopCoroutines(c => c.owner == mb);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// Sends OnDisable and stops coroutines but sends no OnDestroy, here or in DestroyNow,
        /// unlike Unity, which calls OnDestroy on each awoken script of a destroyed object.
        /// </summary>
        static void Teardown(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (go.activeInHierarchy)
                    DeactivateBehaviour(mb);
            StopCoroutines(c => c.owner.gameObject == go);
            foreach (var child in go.transform.children.ToArray())
                Teardown(child.gameObject);
            foreach (var component in go.components)
                component.destroyed = true;
            go.destroyed = true;
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root;
            suspended++;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component from)
                        CopyFields(from, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = position ?? source.transform.position;
                root.transform.localRotation = rotation ?? source.transform.rotation;
            }
            finally
            {
                suspended--;
            }
            if (suspended == 0)
                Walk(root, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Engine components copy all their state; scripts copy their serialized fields, as Unity does.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform source)
            {
                var target = (Transform)to;
                target.localPosition = source.localPosition;
                target.localRotation = source.localRotation;
                target.localScale = source.localScale;
                if (source is RectTransform rect)
                    ((RectTransform)target).sizeDelta = rect.sizeDelta;
                return;
            }
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(CloneValue(item, map));
                    return newList;
                // Entries are copied over though Unity does not serialize dictionaries; in Unity a
                // clone's dictionary field keeps what its own initializer gave, so entries added
                // to the original at run time are not carried over.
                case IDictionary dictionary:
                    var newDictionary = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                        newDictionary[entry.Key] = entry.Value;
                    return newDictionary;
                default:
                    // Other references are shared with the original rather than copied, whereas
                    // Unity's serializer deep-copies a field of a [Serializable] class and leaves
                    // a non-serializable one as the clone's initializer set it.
                    return value;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
                if (which(c))
                    c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            object current;
            try
            {
                bool more = c.routine.MoveNext();
                current = more ? c.routine.Current : null;
                if (!more)
                    c.done = true;
            }
            catch (Exception e)
            {
                LogException(e);
                c.done = true;
                current = null;
            }
            if (c.done)
            {
                coroutines.Remove(c);
                return;
            }
            c.wait = current;
            c.frame = frameCount;
            if (current is WaitForSeconds scaled)
                c.until = time + scaled.seconds;
            else if (current is WaitForSecondsRealtime real)
                c.until = unscaledTime + real.seconds;
            else if (current is WaitForEndOfFrame && inEndOfFrame)
                c.frame = frameCount + 1;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return frameCount > c.frame && time + 1e-6 >= c.until;
                case WaitForSecondsRealtime _:
                    return frameCount > c.frame && unscaledTime + 1e-6 >= c.until;
                case Coroutine other:
                    return other.done;
                // Any other yield, including a bare IEnumerator, only waits one frame and the
                // yielded enumerator never runs, whereas Unity runs a yielded IEnumerator as a
                // nested coroutine and resumes after it ends.
                default:
                    return frameCount > c.frame;
            }
        }

        // ---- triggers ----

        static void Triggers()
        {
            // Every enabled BoxCollider2D acts as a trigger: boxes on different objects whose
            // areas overlap send the messages with no Rigidbody2D or isTrigger needed, unlike
            // Unity, which needs a Rigidbody2D on one side and a trigger collider; boxes that only
            // touch at an edge do not count.
            var live = colliders
                .Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab)
                .Select(c => (collider: c, box: c.WorldBox()))
                .OrderBy(e => e.box.xMin).ThenBy(e => e.collider.id).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var order = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count && live[j].box.xMin < live[i].box.xMax; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    if (a.collider.gameObject == b.collider.gameObject || a.box.yMax <= b.box.yMin || b.box.yMax <= a.box.yMin || a.box.xMax <= b.box.xMin)
                        continue;
                    var pair = a.collider.id < b.collider.id ? (a.collider, b.collider) : (b.collider, a.collider);
                    now.Add(pair);
                    order.Add(pair);
                }
            foreach (var (a, b) in order)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Deliver(a.gameObject, message, b);
                Deliver(b.gameObject, message, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (a.gameObject.activeInHierarchy)
                    Deliver(a.gameObject, "OnTriggerExit2D", b);
                if (b.gameObject.activeInHierarchy)
                    Deliver(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        static void Deliver(GameObject go, string message, Collider2D other)
        {
            if (go.destroyed)
                return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.awoken && !mb.destroyed)
                    Send(mb, message, other);
        }

        // ---- scenes ----

        internal static void RequestScene(string name) => pendingScene = name;

        static void LoadPendingScene()
        {
            if (pendingScene == null)
                return;
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.isPrefab && go.transform.parent == null)
                    Teardown(go);
            Compact();
            touching.Clear();
            deferred = new List<GameObject>();
            suspended++;
            try
            {
                // A name missing from BuildScenes is still passed on, with build index -1, after
                // the old objects are torn down; Unity's LoadScene instead logs an error and
                // leaves the current scene alone.
                SceneManager.Loaded(new Scene(name, Array.IndexOf(BuildScenes, name)));
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                suspended--;
            }
            var made = deferred;
            deferred = null;
            foreach (var go in made)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!go.destroyed && go.activeInHierarchy)
                        ActivateBehaviour(mb);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal double until;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float timeScale { get; set; } = 1f;
    }
}
