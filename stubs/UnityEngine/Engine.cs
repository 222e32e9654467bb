// Stand-in only, not Unity's API: does the host's part of the engine (frames, lifecycle calls, destroys, key presses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene as the Unity player would: the host calls Step once a frame. Lifecycle
    /// methods are found by name, private ones too, starting at the most derived class, and invoked
    /// once (virtual ones dispatch themselves).
    /// </summary>
    public static class Engine
    {
        const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly IList<GameObject> rootsView = roots.AsReadOnly();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The live root objects, in creation order.
        /// </summary>
        public static IList<GameObject> Roots { get { return rootsView; } }

        /// <summary>
        /// One frame: pending Starts, Updates, FixedUpdates, coroutines, then the destroys asked
        /// for.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            keysThisFrame.Clear();
            keysThisFrame.UnionWith(keysNextFrame);
            keysNextFrame.Clear();

            RunStarts();
            var behaviours = LiveBehaviours();
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started && behaviour.live && !IsDoomed(behaviour))
                    Call(behaviour, "Update");
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started && behaviour.live && !IsDoomed(behaviour))
                    Call(behaviour, "FixedUpdate");
            }
            ResumeCoroutines();
            RunDestroys();
            keysThisFrame.Clear();
        }

        /// <summary>
        /// Input.GetKeyDown(key) is true during the next Step only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysNextFrame.Add(key);
        }

        /// <summary>
        /// Drops the whole scene at once (no callbacks), pending destroys, coroutines and key
        /// presses, and the PlayerPrefs and Resources caches, so a test can start afresh.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots)
                MarkDestroyed(root);
            roots.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            keysNextFrame.Clear();
            keysThisFrame.Clear();
            QuitRequested = false;
            Time.deltaTime = 0f;
            PlayerPrefs.Forget();
            Resources.UnloadUnusedAssets();
        }

        internal static bool IsKeyDown(KeyCode key)
        {
            return keysThisFrame.Contains(key);
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        /// <summary>
        /// Takes the object out of its parent's children, or out of the roots.
        /// </summary>
        internal static void Detach(GameObject go)
        {
            var transform = go.transform;
            if ((object)transform.m_Parent != null)
            {
                transform.m_Parent.m_Children.Remove(transform);
                transform.m_Parent = null;
            }
            else
            {
                roots.Remove(go);
            }
        }

        /// <summary>
        /// Brings the scripts of the object and of its children in line with their activity:
        /// parent before children, each child checked when it is reached, Awake for the objects
        /// newly active and then OnEnable, or OnDisable for those no longer active.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed)
                return;
            var behaviours = BehavioursOf(go);
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.awoken && !behaviour.destroyed && go.activeInHierarchy)
                    Awaken(behaviour);
            }
            foreach (var behaviour in behaviours)
                UpdateLive(behaviour);
            foreach (var child in go.transform.m_Children.ToArray())
            {
                if ((object)child.m_Parent == go.transform)
                    Refresh(child.gameObject);
            }
        }

        internal static void Awaken(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>
        /// OnEnable when the script becomes enabled and active, OnDisable when it stops being so.
        /// </summary>
        internal static void UpdateLive(MonoBehaviour behaviour)
        {
            var shouldLive = behaviour.awoken && !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
            if (shouldLive && !behaviour.live)
            {
                behaviour.live = true;
                Call(behaviour, "OnEnable");
            }
            else if (!shouldLive && behaviour.live)
            {
                behaviour.live = false;
                Call(behaviour, "OnDisable");
            }
        }

        static List<MonoBehaviour> BehavioursOf(GameObject go)
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var component in go.components)
            {
                var behaviour = component as MonoBehaviour;
                if ((object)behaviour != null)
                    behaviours.Add(behaviour);
            }
            return behaviours;
        }

        /// <summary>
        /// Enabled scripts of active objects, parents first.
        /// </summary>
        static List<MonoBehaviour> LiveBehaviours()
        {
            var found = new List<MonoBehaviour>();
            foreach (var root in roots)
                CollectLive(root, found);
            return found;
        }

        static void CollectLive(GameObject go, List<MonoBehaviour> found)
        {
            if (!go.m_ActiveSelf)
                return;
            foreach (var behaviour in BehavioursOf(go))
            {
                if (behaviour.live)
                    found.Add(behaviour);
            }
            foreach (var child in go.transform.m_Children)
                CollectLive(child.gameObject, found);
        }

        /// <summary>
        /// Destroyed, or to be destroyed at the end of the frame (itself or an object above it).
        /// </summary>
        static bool IsDoomed(Component component)
        {
            if (component.destroyed || component.destroyPending)
                return true;
            for (var t = component.transform; (object)t != null; t = t.m_Parent)
            {
                if (t.gameObject.destroyed || t.gameObject.destroyPending)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Start for every script not started yet; again for those enabled by the Starts.
        /// </summary>
        static void RunStarts()
        {
            for (var round = 0; round < 100; round++)
            {
                var waiting = new List<MonoBehaviour>();
                foreach (var behaviour in LiveBehaviours())
                {
                    if (!behaviour.started && !IsDoomed(behaviour))
                        waiting.Add(behaviour);
                }
                if (waiting.Count == 0)
                    return;
                foreach (var behaviour in waiting)
                {
                    if (behaviour.started || !behaviour.live || IsDoomed(behaviour))
                        continue;
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            var method = FindMethod(behaviour.GetType(), methodName);
            if (method == null)
                return;
            Invoke(method, behaviour, null);
        }

        static MethodInfo FindMethod(Type type, string methodName)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            MethodInfo method;
            if (byName.TryGetValue(methodName, out method))
                return method;
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(methodName, MethodFlags, null, Type.EmptyTypes, null);
                if (method != null)
                    break;
            }
            byName[methodName] = method;
            return method;
        }

        /// <summary>
        /// SendMessage: the most derived method of that name taking the argument, or taking none.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string methodName, object[] args)
        {
            for (var t = behaviour.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(MethodFlags))
                {
                    if (method.Name != methodName)
                        continue;
                    var parameters = method.GetParameters();
                    if (parameters.Length == 0)
                    {
                        Invoke(method, behaviour, null);
                        return;
                    }
                    if (parameters.Length == 1 && args.Length == 1 && (args[0] == null
                        ? !parameters[0].ParameterType.IsValueType
                        : parameters[0].ParameterType.IsInstanceOfType(args[0])))
                    {
                        Invoke(method, behaviour, args);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// An exception of the game's code is printed, as the player logs it, and the frame goes
        /// on.
        /// </summary>
        static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>
        /// One step of a routine; false when it has ended, by its last step or by an exception,
        /// which is printed.
        /// </summary>
        static bool MoveNext(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine();
            coroutine.owner = owner;
            coroutine.routine = routine;
            if (MoveNext(routine))
                coroutines.Add(coroutine);
            else
                coroutine.done = true;
            return coroutine;
        }

        /// <summary>
        /// Each routine goes on one step; those of destroyed or inactive scripts stop.
        /// </summary>
        static void ResumeCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                    continue;
                if (IsDoomed(coroutine.owner) || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    continue;
                }
                var inner = coroutine.routine.Current as Coroutine;
                if (inner != null && !inner.done)
                    continue;
                if (!MoveNext(coroutine.routine))
                    Finish(coroutine);
            }
        }

        static void Finish(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj == null || obj.destroyPending)
                return;
            obj.destroyPending = true;
            pendingDestroys.Add(obj);
        }

        static void RunDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                var obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                var go = obj as GameObject;
                var component = obj as Component;
                if ((object)go != null)
                    DestroyGameObject(go);
                else if ((object)component != null)
                    DestroyComponent(component);
                else
                    obj.destroyed = true;
            }
        }

        /// <summary>
        /// OnDisable then OnDestroy down the hierarchy, which then leaves its parent and reads as
        /// null.
        /// </summary>
        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
                return;
            var all = new List<GameObject>();
            CollectTree(go, all);
            foreach (var each in all)
            {
                foreach (var behaviour in BehavioursOf(each))
                {
                    if (behaviour.live)
                    {
                        behaviour.live = false;
                        Call(behaviour, "OnDisable");
                    }
                }
            }
            foreach (var each in all)
            {
                foreach (var behaviour in BehavioursOf(each))
                {
                    if (behaviour.awoken && !behaviour.destroyed)
                        Call(behaviour, "OnDestroy");
                }
            }
            Detach(go);
            MarkDestroyed(go);
        }

        static void DestroyComponent(Component component)
        {
            if (component.destroyed || component is Transform)
                return;
            var behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                if (behaviour.live)
                {
                    behaviour.live = false;
                    Call(behaviour, "OnDisable");
                }
                if (behaviour.awoken)
                    Call(behaviour, "OnDestroy");
            }
            component.gameObject.components.Remove(component);
            component.destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.m_Children)
                CollectTree(child.gameObject, all);
        }

        static void MarkDestroyed(GameObject go)
        {
            var all = new List<GameObject>();
            CollectTree(go, all);
            foreach (var each in all)
            {
                each.destroyed = true;
                foreach (var component in each.components)
                    component.destroyed = true;
            }
        }
    }
}
