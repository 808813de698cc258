// Stand-in for Unity's engine core (UnityEngine): objects, the hierarchy, components and the frame
// loop. It is not the engine and draws nothing; the host drives the loop with PlayerLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return PlayerLoop.components.OfType<T>()
                .Where(c => includeInactive || (c as Component).gameObject.activeInHierarchy).ToArray();
        }

        // As in Unity, an object that was destroyed compares equal to null.
        static Object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity would also call OnEnable or OnDisable on the object's scripts,
        /// which this stub never calls.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unity runs Awake and OnEnable on an added script at once; this stub never calls either,
        /// and Start waits for the next Step.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            PlayerLoop.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Components on this object and its descendants that are active, in hierarchy order.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => PlayerLoop.Schedule(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.Schedule(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        public bool IsInvoking(string methodName) => PlayerLoop.invokes.Exists(i => i.target == this && i.method == methodName);

        /// <summary>Runs the routine at once up to its first yield; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity, which logs an error and starts nothing on an inactive object, this
            // stub starts the routine anyway, and it keeps running after its object is deactivated
            // or destroyed, where Unity stops it.
            Coroutine coroutine = new Coroutine(routine);
            coroutine.Step();
            if (!coroutine.done)
                PlayerLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        object waitingFor;
        internal bool done;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        /// <summary>Resumes the routine unless what it yielded is still running: null waits one frame.</summary>
        internal void Step()
        {
            if (waitingFor is AsyncOperation operation && !operation.isDone || waitingFor is Coroutine inner && !inner.done)
                return;
            try
            {
                done = !routine.MoveNext();
                waitingFor = done ? null : routine.Current;
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
        }
    }

    public abstract class AsyncOperation
    {
        public abstract bool isDone { get; }
    }

    /// <summary>
    /// The host's side of the engine, which Unity runs itself: each Step is one frame. Start, then
    /// Update, then the invokes that are due, then the coroutines. Time follows the real clock.
    /// </summary>
    public static class PlayerLoop
    {
        internal sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Stopwatch clock = Stopwatch.StartNew();

        internal static void Schedule(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = clock.Elapsed.TotalSeconds + time, rate = rate });
        }

        public static void Step()
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour behaviour && !behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            }
            double now = clock.Elapsed.TotalSeconds;
            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.due > now || !invokes.Contains(invocation))
                    continue;
                if (invocation.rate < 0)
                    invokes.Remove(invocation);
                else
                    invocation.due += invocation.rate;
                Call(invocation.target, invocation.method);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
                coroutine.Step();
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Destroys every object, as loading a new scene does.</summary>
        public static void UnloadScene()
        {
            // Only marks objects destroyed; unlike Unity it calls no OnDisable or OnDestroy.
            foreach (Component component in components)
                component.destroyed = component.gameObject.destroyed = true;
            components.Clear();
            invokes.Clear();
            coroutines.Clear();
        }

        static void Call(MonoBehaviour target, string method)
        {
            // A missing method is skipped silently, so Invoke or InvokeRepeating with a name that
            // has no such method does nothing, where Unity logs an error.
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
