// Stand-in for the game engine's GameObject (UnityEngine), written from its callers in src/ and the player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        /// <summary>
        /// Any string is accepted here, while Unity's tag property throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineHost.buildingAsset;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!isAsset) EngineHost.sceneObjects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            if (!value && was) EngineHost.Deactivate(this);
            activeSelf = value;
            if (value && activeInHierarchy) EngineHost.Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) EngineHost.SetSerializedDefaults((MonoBehaviour)c);
            if (c is MonoBehaviour mb && !isAsset)
            {
                mb.waitLoad = EngineHost.building;
                EngineHost.Register(mb);
                if (activeInHierarchy) EngineHost.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return (T[])Collect(typeof(T), false, false); }
        public T GetComponentInChildren<T>()
        {
            T[] a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return (T[])Collect(typeof(T), true, includeInactive); }
        // Returns an array created with the element type asked for (class or interface).
        Array Collect(Type type, bool children, bool includeInactive)
        {
            var found = new List<Object>();
            CollectInto(type, children, includeInactive, found, true);
            return TypedArray(type, found);
        }
        void CollectInto(Type type, bool children, bool includeInactive, List<Object> found, bool top)
        {
            if (!top && !includeInactive && !activeSelf) return;
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            if (children) foreach (Transform t in transform.children) t.gameObject.CollectInto(type, true, includeInactive, found, false);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored. With RequireReceiver, Unity logs an error when no
            // component has the method.
            EngineHost.Send(this, methodName, value);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Active objects only. "a/b/c" walks down the hierarchy from an object named a.
        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.sceneObjects)
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
