// Stand-in for Unity's player loop (Unity is not on this machine): the scene's root objects,
// Start before the first Update, Update each frame for active and enabled behaviours in script
// execution order, OnEnable/OnDisable, coroutines and scene loading. The host calls RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static AsyncOperation pendingLoad;
        private static int pendingScene;

        /// <summary>Script execution order: lower values run first (default 0).</summary>
        public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        /// <summary>Builds scene N's root objects; set by the host.</summary>
        public static Func<int, GameObject[]> sceneLoader;
        /// <summary>Exceptions thrown by scripts, as Unity's console would show them.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>A scene was loaded and its objects have not yet had their first Start and Update.</summary>
        public static bool firstFramePending;
        /// <summary>Callbacks of outside services, run at the start of the next frame.</summary>
        internal static readonly List<Action> nextFrame = new List<Action>();

        public static IList<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>Replaces the scene with scene N, as a non-additive load does.</summary>
        public static void LoadScene(int index)
        {
            // The old scene goes at once and its objects get no OnDisable or OnDestroy, while
            // Unity's LoadScene completes in the next frame and sends both.
            foreach (GameObject root in roots.ToArray()) Object.Destroy(root);
            roots.Clear();
            started.Clear();
            coroutines.Clear();
            sceneLoader(index);
            firstFramePending = true;
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            pendingLoad = new AsyncOperation();
            pendingScene = index;
            return pendingLoad;
        }

        internal static void RootChanged(GameObject go, bool isRoot)
        {
            if (isRoot) roots.Add(go);
            else roots.Remove(go);
        }

        public static void RunFrame()
        {
            Time.time = (float)clock.Elapsed.TotalSeconds;
            firstFramePending = false;
            Action[] callbacks = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action callback in callbacks)
            {
                try { callback(); } catch (Exception e) { Report(e); }
            }
            var behaviours = new List<Behaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root, behaviours);
            var order = new List<Behaviour>(behaviours);
            order.Sort((a, b) => Order(a).CompareTo(Order(b)) is int c && c != 0 ? c : behaviours.IndexOf(a).CompareTo(behaviours.IndexOf(b)));
            foreach (Behaviour b in order)
            {
                if (started.Contains(b) || !b.isActiveAndEnabled || b.destroyed) continue;
                started.Add(b);
                // Unity calls Awake and then OnEnable as soon as an object is created or enabled,
                // but here Awake never runs and OnEnable waits for RunFrame, just before Start.
                Call(b, "OnEnable");
                object result = Call(b, "Start");
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine);
            }
            foreach (Behaviour b in order)
            {
                if (started.Contains(b) && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                // A disabled behaviour or an inactive object only pauses its coroutines here,
                // while Unity keeps them running for a disabled behaviour and stops them for good
                // on deactivation.
                if (!c.owner.isActiveAndEnabled) continue;
                // Only an AsyncOperation is waited on, so any other yielded value, even a nested
                // IEnumerator, resumes next frame, unlike Unity.
                if (c.routine.Current is AsyncOperation op && !op.isDone) continue;
                Step(c);
            }
            if (pendingLoad != null)
            {
                // A load takes exactly four frames here, with progress at 0.25, 0.5, 0.75 and then
                // 1, when the scene is replaced and isDone is set.
                pendingLoad.progress = Math.Min(1f, pendingLoad.progress + 0.25f);
                if (pendingLoad.progress >= 1f)
                {
                    AsyncOperation done = pendingLoad;
                    pendingLoad = null;
                    LoadScene(pendingScene);
                    done.isDone = true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more) coroutines.Remove(c);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            var behaviours = new List<Behaviour>();
            CollectAll(go, behaviours);
            foreach (Behaviour b in behaviours)
                if (started.Contains(b) && b.enabled) Call(b, nowActive ? "OnEnable" : "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (started.Contains(b) && b.gameObject.activeInHierarchy) Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        private static void Collect(GameObject go, List<Behaviour> found)
        {
            if (!go.activeSelf || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enabled) found.Add(b);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, found);
        }

        private static void CollectAll(GameObject go, List<Behaviour> found)
        {
            foreach (Component c in go.components)
                if (c is Behaviour b) found.Add(b);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) CollectAll(child.gameObject, found);
        }

        private static int Order(Behaviour b)
        {
            return executionOrder.TryGetValue(b.GetType(), out int value) ? value : 0;
        }

        private static object Call(Behaviour b, string message)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        private static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }
    }
}
