// Stand-in for Unity's UnityEngine.Object (instance ids, destroyed-is-null, Instantiate, Destroy, Find): only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        readonly int id = ++next_id;
        string object_name = "";
        internal bool destroyed;

        public virtual string name { get => object_name; set => object_name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f) => EngineHost.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t != null && t.parent_t != null) t = t.parent_t;
            if (t != null) t.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>()
        {
            foreach (Component c in EngineHost.components)
                if (!c.destroyed && c is T found && c.gameObject.activeInHierarchy) return found;
            return default;
        }

        public static T[] FindObjectsOfType<T>()
        {
            var list = new List<T>();
            foreach (Component c in EngineHost.components)
                if (!c.destroyed && c is T found && c.gameObject.activeInHierarchy) list.Add(found);
            return list.ToArray();
        }

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and Components can be cloned in this stub; Unity's Instantiate also
            // copies other Objects such as ScriptableObjects.
            if (source == null) throw new ArgumentException("Instantiate: the original is not a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            // Without a parent, only the position is converted to world space; the rotation copied
            // in CloneTree stays the source's local euler, whereas Unity gives the clone the
            // source's world rotation.
            if (parent != null)
            {
                copy.transform.Link(parent);
                copy.transform.local_position = source.transform.local_position;
            }
            else copy.transform.local_position = source.transform.position;
            if (copy.activeInHierarchy) EngineHost.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active_self = source.active_self };
            Transform a = source.transform, b = copy.transform;
            map[source] = copy;
            map[a] = b;
            b.local_position = a.local_position;
            b.localScale = a.localScale;
            b.euler = a.euler;
            if (a is RectTransform ra && b is RectTransform rb) { rb.anchorMin = ra.anchorMin; rb.anchorMax = ra.anchorMax; }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour cb) ((Behaviour)made).enabled_state = cb.enabled_state;
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in a.children) CloneTree(child.gameObject, map).transform.Link(b);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return v;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(decimal)) return v;
            if (depth > 10) return null;
            if (v is Array array)
            {
                Array result = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return result;
            }
            if (v is IList list)
            {
                var result = (IList)Activator.CreateInstance(t);
                foreach (object e in list) result.Add(CopyValue(e, map, depth + 1));
                return result;
            }
            object copy = NewInstance(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
        // Like Unity: the parameterless constructor when there is one, else an uninitialised instance.
        internal static object NewInstance(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        #endregion

        #region Serialized fields (Unity's rule, shared with JsonUtility)
#pragma warning disable SYSLIB0050 // IsNotSerialized and TypeAttributes.Serializable: the [NonSerialized]/[Serializable] marks Unity reads
        static readonly Dictionary<Type, FieldInfo[]> field_cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (field_cache)
            {
                if (field_cache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                var fields = new List<FieldInfo>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                            && IsSerializableType(f.FieldType))
                            fields.Add(f);
                return field_cache[type] = fields.ToArray();
            }
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }
#pragma warning restore SYSLIB0050
        #endregion
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { }
}
