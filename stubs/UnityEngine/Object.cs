// Stand-in for the game engine's Object base class (UnityEngine), written from its callers in src/ and the player.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other)
        {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !EngineHost.pendingDestroy.Contains(obj)) EngineHost.pendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = (obj as GameObject)?.transform ?? (obj as Component)?.transform;
            while (t.parentT != null) t = t.parentT;
            // The call walks up to the root and marks it; the engine accepts only root objects or
            // their components, warns on others and keeps nothing.
            t.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Array all = FindObjectsOfType(type);
            return all.Length > 0 ? (Object)all.GetValue(0) : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        // Active objects only; the array is created with the element type asked for (callers cast it).
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineHost.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                // Only components are searched, so asking for GameObject gives an empty array
                // here; the engine's FindObjectsOfType returns GameObjects for that type.
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return (Object[])TypedArray(type, found);
        }

        // An array created with the element type asked for, so that callers can cast it.
        internal static Array TypedArray(Type type, List<Object> items)
        {
            Array arr = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
            return arr;
        }

        public static Object Instantiate(Object original)
        {
            if (original is Component comp)
            {
                GameObject c = (GameObject)Instantiate(comp.gameObject);
                return c.components[comp.gameObject.components.IndexOf(comp)];
            }
            // Anything that is not a GameObject or Component comes back as the same object; the
            // engine's Instantiate makes a copy of such objects too.
            if (!(original is GameObject go)) return original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(go, null, map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (clone.activeInHierarchy) EngineHost.Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
            Transform t = go.transform, st = src.transform;
            map[st] = t;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                if (nc is MonoBehaviour mb) { mb.waitLoad = EngineHost.building; EngineHost.Register(mb); }
                map[c] = nc;
            }
            foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map);
            return go;
        }

        // Copies every instance field a script declares (base classes' private ones too); references
        // to the original's own parts point at the clone's parts.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
            // Private and non-serialized fields are copied as well; the engine's Instantiate
            // copies only serialized fields.
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, Remap(f.GetValue(src), map));
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is System.Collections.IList l && v.GetType().IsGenericType)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) list.Add(Remap(e, map));
                return list;
            }
            if (v != null && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v.GetType().Namespace ?? "").StartsWith("System"))
            {
                object clone = v.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(clone, Remap(f.GetValue(v), map));
                return clone;
            }
            if (!(v is Array a)) return v;
            Array copy = (Array)a.Clone();
            if (!a.GetType().GetElementType().IsValueType)
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }
}
