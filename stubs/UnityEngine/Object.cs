// Stand-in for Unity's engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour. Not Unity's code; our own small stand-in written from the game's calls.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // As in Unity, a destroyed object equals null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Copies a GameObject (or a component's GameObject) with its children and components.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineHost.Clone(original, position, rotation);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj && !EngineHost.pending.Contains(obj)) EngineHost.pending.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Renderer renderer { get { return gameObject.renderer; } }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the iterator to its first yield now; the rest runs on the engine's frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            EngineHost.Routine r = new EngineHost.Routine { owner = this, it = routine };
            EngineHost.Step(r);
            return new Coroutine { routine = r };
        }

        // The coroutine runs no further.
        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.routines.Remove(routine.routine);
        }

        // Calls the method (any visibility, no parameters) once the delay has run out.
        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Routine { owner = this, name = methodName, at = EngineHost.now + time, frame = EngineHost.frame });
        }
    }

    public sealed class Coroutine
    {
        internal EngineHost.Routine routine;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
