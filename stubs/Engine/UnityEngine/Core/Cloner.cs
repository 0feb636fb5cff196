// Stand-in for the Unity engine: Instantiate's copy of a hierarchy with its serialized fields.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate clones a GameObject and its children, building a map from each source object to
    /// its clone. It then copies every mapped component's serializable fields into its clone.
    /// References to objects inside the cloned hierarchy are redirected to their clones, while
    /// other engine objects stay shared. Non-engine values such as lists, arrays and serializable
    /// classes are deep-copied up to ten levels. The original is cast to GameObject, so passing a
    /// component throws an InvalidCastException, unlike Unity, which clones that component's
    /// GameObject and returns the copied component. After parenting or copying the world pose, the
    /// tree is handed to Lifecycle.ActivateTree.
    /// </summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly s_engineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject sourceRoot = (GameObject)original;

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(sourceRoot, map, sourceRoot.name + "(Clone)");
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source)
                {
                    CopyFields(source, pair.Value, map, 0);
                }
            }

            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else if (sourceRoot.transform._parent != null)
            {
                root.transform.position = sourceRoot.transform.position;
                root.transform.rotation = sourceRoot.transform.rotation;
            }
            Lifecycle.ActivateTree(root);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, string name)
        {
            var go = new GameObject(name);
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            Transform st = source.transform;
            Transform t = go.transform;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone._gameObject = go;
                go._components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in st._children)
            {
                GameObject childClone = CloneTree(child._gameObject, map, child._gameObject.name);
                childClone.transform._parent = t;
                t._children.Add(childClone.transform);
            }
            return go;
        }

        private static bool IsCoreType(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(GameObject);
        }

        private static bool IsEngineField(FieldInfo field)
        {
            return field.DeclaringType.Assembly == s_engineAssembly;
        }

        // Fields Unity would serialize: public or [SerializeField], not [NonSerialized], not readonly, of a serializable type.
        // The stand-in's own components copy all their fields of copyable types (their state is native in Unity).
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var result = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (field.IsNotSerialized || field.IsLiteral)
                    {
                        continue;
                    }
                    bool engine = IsEngineField(field);
                    if (engine)
                    {
                        if (IsCopyable(field.FieldType, true, 0))
                        {
                            result.Add(field);
                        }
                    }
                    else if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        && IsCopyable(field.FieldType, false, 0))
                    {
                        result.Add(field);
                    }
                }
            }
            cached = result.ToArray();
            s_fields[type] = cached;
            return cached;
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsCopyable(Type type, bool engine, int depth)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return engine;
            }
            if (type.IsPointer || depth > 2)
            {
                return false;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsCopyable(type.GetElementType(), engine, depth + 1);
            }
            if (IsList(type))
            {
                return IsCopyable(type.GetGenericArguments()[0], engine, depth + 1);
            }
            if (type.Assembly == s_engineAssembly)
            {
                return true;
            }
            bool system = type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal);
            if (type.IsValueType)
            {
                return engine || (!system && (type.Attributes & TypeAttributes.Serializable) != 0);
            }
            return !system && !type.IsAbstract && !type.IsInterface && (type.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in FieldsOf(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object clone) ? clone : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType && FieldsOf(type).Length == 0)
            {
                return value;
            }
            // A boxed struct starts from a copy of the original bits, then its copyable fields are deep-copied.
            object instance = type.IsValueType ? RuntimeHelpers.GetObjectValue(value)
                : type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
