// Stand-in for Unity's Object: names, fake null, Destroy and Instantiate, just what this game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. Once destroyed, an object compares equal to null, as in
    /// Unity.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// Ints and strings share one map here, so a key written by SetString reads back through
        /// GetInt whenever its text parses as an integer, and GetString returns the digits of an
        /// int; Unity keeps the two kinds apart and gives the default for a key of the other kind.
        /// </summary>
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();

        string m_Name;
        internal bool destroyed;
        internal bool destroyPending;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Carried out at the end of the current frame (or of the next one, outside a frame).
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject (of its GameObject, for a component). Fields
        /// that point inside the original point at the matching clone.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var component = original as Component;
            var source = (object)component != null ? component.gameObject : original as GameObject;
            if ((object)source == null)
            {
                // An Object that is neither a GameObject nor a Component gets a shallow memberwise
                // copy here, so the lists, arrays and other references it holds are shared with
                // the copy; Unity's Instantiate copies such an object's serialized fields instead.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            Engine.AddRoot(clone);
            Engine.Refresh(clone);
            return (object)component != null ? map[component] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            var from = source.transform;
            var to = copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            map[source] = copy;
            map[from] = to;
            foreach (var component in source.components)
            {
                if (component is Transform)
                    continue;
                var added = (Component)Activator.CreateInstance(component.GetType(), true);
                added.m_GameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (var child in from.m_Children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = to;
                to.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
                field.SetValue(target, MapValue(field.GetValue(source), map));
        }

        /// <summary>
        /// Public fields and [SerializeField] ones of the whole class chain, delegates left out.
        /// </summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (serializedFields.TryGetValue(type, out fields))
                return fields;
            fields = new List<FieldInfo>();
            for (var t = type; t != typeof(Object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(FieldFlags))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        fields.Add(field);
                }
            }
            serializedFields[type] = fields;
            return fields;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            Object mapped;
            if ((object)obj != null && map.TryGetValue(obj, out mapped))
                return mapped;
            if (value == null)
                return null;
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(MapValue(item, map));
                return list;
            }
            var array = value as Array;
            if (array != null && array.Rank == 1)
            {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++)
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            // Any other value, such as a plain class instance or a dictionary, reaches the clone
            // as the same reference, and Objects inside it are not redirected; Unity copies a
            // serializable class instance by value.
            return value;
        }

        static bool IsNull(Object obj)
        {
            return (object)obj == null || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            // Equals is plain reference equality here, so a destroyed object's Equals(null) is
            // false even though == calls it null; in Unity, Equals follows the same
            // destroyed-is-null rule as ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
