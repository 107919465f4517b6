// Stand-in for UnityEngine.Object (Unity is not on this machine): names, null-equality of
// destroyed objects, Instantiate as a deep copy and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns the bare name, while Unity's ToString also appends the object's type in
            // parentheses.
            return name;
        }

        public static void Destroy(Object obj)
        {
            // Destruction here is immediate and sends no OnDisable or OnDestroy, while Unity
            // destroys at the end of the frame and sends both.
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.MarkDestroyed();
                go.transform.SetParent(null, false);
            }
            else
            {
                Component c = (Component)obj;
                c.gameObject.RemoveComponent(c);
                c.destroyed = true;
            }
        }

        /// <summary>
        /// Deep copy of the original's hierarchy: every component's fields are copied, and a field
        /// that refers to an object inside the copied tree is pointed at its copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CloneTree(map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            foreach (var pair in map)
            {
                if (pair.Value is Transform t)
                    t.CopyLocal((Transform)pair.Key);
            }
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = copy is Component c ? c.gameObject : (GameObject)(Object)copy;
            go.transform.SetParent(parent, false);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Like Unity, only serialized fields are copied: public
                    // fields of plain, Unity or Object types; the rest keep their initial values.
                    if (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute)) || !Serialized(f.FieldType)) continue;
                    // Private fields marked SerializeField, which Unity copies, are skipped here,
                    // and an int[] or a [Serializable] class instance is shared with the original,
                    // where Unity gives the copy its own.
                    object value = f.GetValue(from);
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        private static bool Serialized(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Object[] arr)
            {
                var copy = (Object[])arr.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                return copy;
            }
            return value;
        }
    }
}
