// STAND-IN ONLY (not part of Unity's API): the frame driver used by the host and the tests.
// It runs the MonoBehaviour lifecycle by reflection like Unity does, the coroutines, Invoke,
// deferred Destroy and scene loads, and it can tap an object and print the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public int frame;
        }

        class PendingDestroy
        {
            public Object target;
            public double at;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;
        static bool endOfFramePhase;
        static string pendingScene;

        // Urls passed to Application.OpenURL since Start.
        public static readonly List<string> OpenedUrls = new List<string>();

        // Resets the whole engine: destroys every scene object (DontDestroyOnLoad ones too), drops
        // coroutines, invokes and pending work, sets Time to 0 and loads PlayerPrefs from the folder.
        public static void Start(string persistentDataPath)
        {
            inFrame = false;
            pendingScene = null;
            DestroyRoots(true);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Time.now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.mouseUpPending = false;
            Input.mouseUpThisFrame = false;
            OpenedUrls.Clear();
            SceneManager.active = new Scene { name = "", buildIndex = -1 };
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
        }

        // One frame: Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines,
        // then Destroy and a requested scene load.
        public static void Step()
        {
            // Frames run faster than the wall clock: a frame waits for the HTTP replies in flight (each has
            // its timeout), so they arrive in simulated time about as soon as they would on a device.
            System.Threading.SpinWait.SpinUntil(() => UnityEngine.Networking.UnityWebRequest.pendingCount == 0, 10000);
            inFrame = true;
            try
            {
                ProcessDestroys();
                Time.frameCount++;
                Time.now += Time.deltaTime;
                Input.mouseUpThisFrame = Input.mouseUpPending;
                Input.mouseUpPending = false;
                List<MonoBehaviour> list = LiveBehaviours();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.enabledState && !mb.started && !mb.destroyed)
                    {
                        mb.started = true;
                        if (Call(mb, "Start") is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
                CallAll(list, "Update");
                RunInvokes();
                RunCoroutines();
                CallAll(list, "LateUpdate");
                endOfFramePhase = true;
                RunCoroutines();
                endOfFramePhase = false;
                Input.mouseUpThisFrame = false;
                EndOfFrame();
            }
            finally
            {
                inFrame = false;
                endOfFramePhase = false;
                Input.mouseUpThisFrame = false;
            }
        }

        // Runs frames for that much simulated time (60 frames a second).
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.FrameSeconds));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Taps the active object at that path (as printed by Show): its Button or Toggle, its
        // IPointerClickHandlers, then OnMouseDown/OnMouseUp/OnMouseUpAsButton on its MonoBehaviours. Returns false when no
        // active object is there.
        public static bool Click(string path)
        {
            // Unlike a real tap, no raycast or EventSystem picks the target: the object at the
            // path gets the click even when other UI covers it or it has no graphic.
            GameObject go = FindActive(path);
            if (go == null)
            {
                return false;
            }
            inFrame = true;
            try
            {
                Button button = go.GetComponent<Button>();
                if (button != null && button.enabled && button.interactable)
                {
                    Guard(() => button.onClick.Invoke());
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null && toggle.enabled && toggle.interactable)
                {
                    Guard(() => toggle.isOn = !toggle.isOn);
                }
                foreach (EventSystems.IPointerClickHandler handler in go.GetComponents<EventSystems.IPointerClickHandler>())
                {
                    if (((MonoBehaviour)handler).enabledState)
                    {
                        Guard(() => handler.OnPointerClick(new EventSystems.PointerEventData()));
                    }
                }
                // Unity sends these mouse messages only to objects with a Collider and only from
                // real mouse input; here every enabled MonoBehaviour on the tapped object gets all
                // three in a row, with no Collider needed.
                foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
                {
                    foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    {
                        if (mb.enabledState)
                        {
                            Call(mb, message);
                        }
                    }
                }
                EndOfFrame();
            }
            finally
            {
                inFrame = false;
            }
            Input.mouseUpPending = true;
            return true;
        }

        // The screen as text: every active object's path, indented by depth, with its Text in quotes,
        // its sprite name, [button] for an interactable Button and [x]/[ ] for a Toggle.
        // A second active sibling with the same name is printed (and clicked) as Name#2.
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var (go, path, depth) in ActiveObjects())
            {
                sb.Append(' ', depth * 2).Append(path);
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled)
                {
                    sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
                }
                Image image = go.GetComponent<Image>();
                if (image != null && image.sprite != null)
                {
                    sb.Append(" sprite:").Append(image.sprite.name);
                }
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr != null && sr.sprite != null)
                {
                    sb.Append(" sprite:").Append(sr.sprite.name);
                }
                Button button = go.GetComponent<Button>();
                if (button != null && button.enabled && button.interactable)
                {
                    sb.Append(" [button]");
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    sb.Append(toggle.isOn ? " [x]" : " [ ]");
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        // Every active object in hierarchy order, with its path as Show prints it and its depth.
        static IEnumerable<(GameObject, string, int)> ActiveObjects()
        {
            var stack = new Stack<(GameObject, string, int)>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push((roots[i], "", 0));
            }
            while (stack.Count > 0)
            {
                var (go, parentPath, depth) = stack.Pop();
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                string path = parentPath + go.name + Suffix(go);
                yield return (go, path, depth);
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push((go.transform.children[i].gameObject, path + "/", depth + 1));
                }
            }
        }

        static string Suffix(GameObject go)
        {
            IList siblings = go.transform.parentValue == null ? (IList)roots : go.transform.parentValue.children;
            int n = 1;
            foreach (object s in siblings)
            {
                GameObject other = s is Transform t ? t.gameObject : (GameObject)s;
                if (other == go)
                {
                    break;
                }
                if (other.name == go.name && other.activeInHierarchy)
                {
                    n++;
                }
            }
            return n == 1 ? "" : "#" + n;
        }

        static GameObject FindActive(string path)
        {
            foreach (var (go, goPath, _) in ActiveObjects())
            {
                if (goPath == path)
                {
                    return go;
                }
            }
            return null;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A scene requested while this one loads waits for the next frame's end.
        static void EndOfFrame()
        {
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SceneManager.LoadNow(scene);
                ProcessDestroys();
            }
        }

        internal static void RequestScene(string name)
        {
            // Outside a frame, for example between Step calls, the scene loads at once, while
            // Unity's SceneManager.LoadScene never completes before the next frame.
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                SceneManager.LoadNow(name);
            }
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, all);
            }
            return all;
        }

        internal static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, all);
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllSceneObjects())
            {
                if (go.live)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb && mb.enabledState)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        static void CallAll(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (mb.enabledState && mb.started && !mb.destroyed)
                {
                    Call(mb, message);
                }
            }
        }

        // Calls the most-derived parameterless method with that name (any access); exceptions are logged.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            methods[key] = found;
            return found;
        }

        // Brings the lifecycle in line with activeInHierarchy for go and its children:
        // Awake/OnEnable when it becomes active, OnDisable (and coroutines stopped) when it stops.
        internal static void Refresh(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now == go.live)
            {
                return;
            }
            go.live = now;
            foreach (Component c in go.components.ToArray())
            {
                if (go.live != now)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (now)
                    {
                        Wake(mb);
                    }
                    else
                    {
                        SetEnabledState(mb, false);
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (go.live != now)
                {
                    return;
                }
                if (child.parentValue == go.transform)
                {
                    Refresh(child.gameObject);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledValue && mb.go.live && !mb.destroyed)
            {
                SetEnabledState(mb, true);
            }
        }

        internal static void SetEnabledState(MonoBehaviour mb, bool on)
        {
            if (mb.enabledState != on)
            {
                mb.enabledState = on;
                Call(mb, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            // A null routine is only logged here, and the call returns null; Unity's
            // StartCoroutine throws NullReferenceException for it.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (mb.destroyed || !mb.go.live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == mb)
                {
                    co.Stop();
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitingOn;
            bool sameFrame = co.yieldFrame == Time.frameCount;
            if (w is WaitForEndOfFrame)
            {
                return endOfFramePhase && !(sameFrame && co.yieldedAtEndOfFrame);
            }
            if (endOfFramePhase || sameFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.now >= co.resumeAt - 1e-6;
            }
            if (w is Coroutine other)
            {
                return other.done;
            }
            if (w is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }

        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Stop();
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        // Like Unity, a coroutine waiting on this one resumes at once.
                        foreach (Coroutine waiter in coroutines.ToArray())
                        {
                            if (waiter.waitingOn == co && !waiter.done)
                            {
                                Advance(waiter);
                            }
                        }
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = y;
                co.yieldFrame = Time.frameCount;
                co.yieldedAtEndOfFrame = endOfFramePhase;
                if (y is WaitForSeconds wait)
                {
                    co.resumeAt = Time.now + wait.seconds;
                }
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add(new Invocation { target = mb, method = method, due = Time.now + time, frame = Time.frameCount });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.target.destroyed)
                {
                    invokes.Remove(inv);
                }
                else if (Time.frameCount > inv.frame && Time.now >= inv.due - 1e-6)
                {
                    invokes.Remove(inv);
                    Call(inv.target, inv.method);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { target = obj, at = Time.now + t });
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                List<PendingDestroy> due = destroys.FindAll(d => d.at <= Time.now + 1e-6);
                if (due.Count == 0)
                {
                    return;
                }
                destroys.RemoveAll(due.Contains);
                foreach (PendingDestroy d in due)
                {
                    if (d.target)
                    {
                        DestroyNow(d.target);
                    }
                }
            }
        }

        // Destroys every scene root (all = true) or those not kept by DontDestroyOnLoad.
        internal static void DestroyRoots(bool all)
        {
            foreach (GameObject root in new List<GameObject>(roots))
            {
                if (all || !root.keepOnLoad)
                {
                    DestroyNow(root);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    g.dying = true;
                }
                Refresh(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            Call(mb, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        Forget(c);
                    }
                    g.destroyed = true;
                }
                Transform t = go.transform;
                if (t.parentValue != null)
                {
                    RemoveRef(t.parentValue.children, t);
                }
                RemoveRef(roots, go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it and logs
                // an error saying to destroy the game object instead.
                if (c is Transform)
                {
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    SetEnabledState(mb, false);
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                Forget(c);
                RemoveRef(c.go.components, c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // List.Remove would use Object.Equals, where any two destroyed objects are equal.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.target == (object)mb);
            }
        }
    }
}
