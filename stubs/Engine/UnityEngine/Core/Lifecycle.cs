// Stand-in for the Unity engine: object registry, message dispatch, activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();

        private static readonly List<(Object obj, double due)> s_pendingDestroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly object[] s_noArgs = new object[0];

        // Finds a message method by name, public or private, in the class or any base class (most derived first).
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (s_methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == 0 || (withArg && count == 1))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Calls the message method if the behaviour has one; exceptions are logged. Returns the method's result.
        internal static object SendMessage(Behaviour target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg != null);
            if (m == null)
            {
                return null;
            }
            object[] args = s_noArgs;
            if (m.GetParameters().Length == 1)
            {
                if (arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                {
                    return null;
                }
                args = new[] { arg };
            }
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void ActivateComponent(Component c)
        {
            GameObject go = c._gameObject;
            if (c._destroyed || go == null || !go.activeInHierarchy)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                if (c is Behaviour awaking)
                {
                    SendMessage(awaking, "Awake", null);
                }
            }
            if (c is Behaviour b && !b._onEnableCalled && !b._destroyed && go.activeInHierarchy)
            {
                b._onEnableCalled = true;
                SendMessage(b, "OnEnable", null);
            }
        }

        // Awake and OnEnable for everything of the tree that is active in the hierarchy and not yet awake/enabled.
        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c._gameObject == go)
                {
                    ActivateComponent(c);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (child._parent == go.transform)
                {
                    ActivateTree(child._gameObject);
                }
            }
        }

        // OnDisable for every enabled behaviour of the tree; coroutines of its MonoBehaviours stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is Behaviour b && b._onEnableCalled && !b._destroyed)
                {
                    b._onEnableCalled = false;
                    SendMessage(b, "OnDisable", null);
                }
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                DeactivateTree(child._gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroys.Add((obj, Time.s_time + Math.Max(0f, delay)));
        }

        internal static void RunPendingDestroys()
        {
            if (s_pendingDestroys.Count == 0)
            {
                return;
            }
            var due = new List<Object>();
            s_pendingDestroys.RemoveAll(p =>
            {
                if (p.obj._destroyed)
                {
                    return true;
                }
                if (p.due <= Time.s_time + 1e-6)
                {
                    due.Add(p.obj);
                    return true;
                }
                return false;
            });
            foreach (Object obj in due)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform._children)
            {
                CollectTree(child._gameObject, into);
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var tree = new List<GameObject>();
            CollectTree(root, tree);
            DeactivateTree(root);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is Behaviour b && b._awoken && !b._destroyed)
                    {
                        SendMessage(b, "OnDestroy", null);
                    }
                }
            }
            // Objects made under the tree during the callbacks go too.
            tree.Clear();
            CollectTree(root, tree);
            Transform parent = root.transform._parent;
            if (parent != null)
            {
                parent._children.Remove(root.transform);
                root.transform._parent = null;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                    }
                }
                go._destroyed = true;
            }
            Objects.RemoveAll(o => o._destroyed);
        }

        /// <summary>
        /// This stub destroys a Transform like any other component and removes it from its object.
        /// Unity refuses to destroy a Transform and logs an error.
        /// </summary>
        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b._onEnableCalled)
                {
                    b._onEnableCalled = false;
                    SendMessage(b, "OnDisable", null);
                }
                if (b is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
                if (b._awoken)
                {
                    SendMessage(b, "OnDestroy", null);
                }
            }
            c._destroyed = true;
            if (c._gameObject != null)
            {
                c._gameObject._components.Remove(c);
            }
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go._destroyed && go.transform._parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in Objects.ToArray())
            {
                DestroyNow(go);
            }
            Objects.Clear();
            s_pendingDestroys.Clear();
        }

        // Behaviours that get Start/Update/FixedUpdate now: active and OnEnable called.
        internal static List<Behaviour> LiveBehaviours()
        {
            var result = new List<Behaviour>();
            foreach (GameObject go in Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    if (c is Behaviour b && b._onEnableCalled && !b._destroyed)
                    {
                        result.Add(b);
                    }
                }
            }
            return result;
        }

        internal static bool IsLive(Behaviour b)
        {
            return !b._destroyed && b._onEnableCalled && b._gameObject != null && b._gameObject.activeInHierarchy;
        }

        internal static void StartIfNeeded(Behaviour b)
        {
            if (b._started || !IsLive(b))
            {
                return;
            }
            b._started = true;
            object result = SendMessage(b, "Start", null);
            if (result is IEnumerator routine && b is MonoBehaviour mb && IsLive(b))
            {
                mb.StartCoroutine(routine);
            }
        }

        internal static void RunStarts()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                StartIfNeeded(b);
            }
        }

        internal static void RunFixedUpdates()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b._started && IsLive(b))
                {
                    SendMessage(b, "FixedUpdate", null);
                }
            }
        }

        internal static void RunUpdates()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                StartIfNeeded(b);
                if (b._started && IsLive(b))
                {
                    SendMessage(b, "Update", null);
                }
            }
        }

        internal static void DrawGizmos()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                SendMessage(b, "OnDrawGizmos", null);
            }
        }
    }
}
