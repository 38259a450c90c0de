// Stand-in for Unity's engine (UnityEngine): GameObject. Not Unity's code; our own small stand-in written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, keep;

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            transform = new Transform();
            Attach(transform, false);
        }

        public Transform transform { get; private set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        // A prefab (and everything under it) is never active in the scene.
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return activeSelf && (p == null ? !prefab : p.gameObject.activeInHierarchy);
            }
        }

        internal bool isPrefab { get { return transform.root.gameObject.prefab; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>
        /// Deactivating only stops coroutines and activating only wakes; neither OnDisable nor
        /// OnEnable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) EngineHost.Wake(this);
            else EngineHost.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c, true);
            return c;
        }

        internal void Attach(Component c, bool wake)
        {
            c.gameObject = this;
            components.Add(c);
            EngineHost.components.Add(c);
            EngineHost.FillLists(c);
            if (wake && !EngineHost.building && activeInHierarchy) EngineHost.Awake(c);
        }

        // The first active scene object with this tag, in creation order.
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in EngineHost.objects)
                if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject Find(string name)
        {
            // This matches the exact name only, unlike Unity, which also accepts a path with '/'.
            foreach (GameObject g in EngineHost.objects)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
