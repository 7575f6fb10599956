// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts
// and example/ use, written from those callers. This file holds objects, components, prefab copies
// and the engine's frame loop (Awake, Start, Update, coroutines, Invoke and animation events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the whole object tree of original with its components; references inside the
        /// copy point at the copy, others stay. The copy's behaviours wake at once.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = root.Copy(copies);
            foreach (Object o in copies.Values)
            {
                for (Type t = o.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(o) is Object r && copies.TryGetValue(r, out Object rc))
                        {
                            f.SetValue(o, rc);
                        }
                    }
                }
            }
            copy.transform.parent = null;
            Engine.Wake(copy);
            return (T)copies[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = (copy as GameObject ?? ((Component)(Object)copy).gameObject).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            foreach (GameObject g in gameObject.Tree())
            {
                g.destroyed = true;
            }
        }

        public static void Destroy(Object obj)
        {
            // Unity defers Destroy to the end of the frame and also accepts a component. This stub
            // destroys at once through DestroyImmediate and accepts only a GameObject; passing a
            // component throws an InvalidCastException.
            DestroyImmediate(obj);
        }

        /// <summary>There is one scene and it is never unloaded, so nothing is to be kept.</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // This only sets the flag; Unity would also call OnEnable or OnDisable, which this
            // stub never calls.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Itself first, then its children depth first; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copies[this] = copy;
            copy.components = components.Select(c => copies[c] = c.Copy()).Cast<Component>().ToList();
            copy.transform = (Transform)copies[transform];
            copy.transform.children = new List<Transform>();
            foreach (Transform child in transform.children)
            {
                copy.transform.children.Add(child.gameObject.Copy(copies).transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>
        /// The clone is shallow: arrays and lists in a copied component stay shared with the
        /// original, whereas Unity's Instantiate gives the copy its own serialized arrays and
        /// lists.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            // World position is the parent's position plus the local one; unlike in Unity, the
            // parent's rotation plays no part.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs the routine up to its first yield; the frames resume it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Time.time has already advanced by the time ResumeCoroutines runs. A routine
                // started during Start or Update that yields anything but WaitForSeconds therefore
                // resumes in that same frame, whereas Unity waits for the next frame.
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.At(time, gameObject, () => Call(methodName));
        }

        internal void ResumeCoroutines()
        {
            foreach (var entry in routines.ToList())
            {
                if (entry.at <= Time.time && routines.Remove(entry))
                {
                    StartCoroutine(entry.routine);
                }
            }
        }

        /// <summary>Calls the named method without arguments, private or inherited, if there is one.</summary>
        internal void Call(string methodName)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(GetType(), methodName)] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            copy.routines = new List<(IEnumerator, float)>();
            return copy;
        }
    }

    /// <summary>
    /// The engine's own part: the loaded scene's behaviours, timed calls and frames.
    /// </summary>
    public static class Engine
    {
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<(float at, GameObject owner, Action call)> timers = new List<(float, GameObject, Action)>();

        /// <summary>Loads a scene made of these root objects in place of the one before.</summary>
        public static void Load(params GameObject[] roots)
        {
            behaviours.Clear();
            timers.Clear();
            behaviours.AddRange(roots.SelectMany(r => r.Tree()).SelectMany(g => g.components.OfType<MonoBehaviour>()));
        }

        internal static void Wake(GameObject root)
        {
            List<MonoBehaviour> woken = root.Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            behaviours.AddRange(woken);
            woken.ForEach(Awake);
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
        }

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.destroyed;

        /// <summary>Calls back after delay seconds unless owner is destroyed by then.</summary>
        internal static void At(float delay, GameObject owner, Action call)
        {
            timers.Add((Time.time + delay, owner, call));
        }

        /// <summary>One frame: Awake, then Start before a behaviour's first Update, then coroutines and timed calls.</summary>
        public static void Frame()
        {
            behaviours.RemoveAll(b => b.gameObject.destroyed);
            List<MonoBehaviour> now = behaviours.ToList();
            now.ForEach(Awake);
            foreach (MonoBehaviour b in now.Where(b => Runs(b) && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            Time.time += Time.deltaTime;
            now.Where(Runs).ToList().ForEach(b => b.Call("Update"));
            now.Where(Runs).ToList().ForEach(b => b.ResumeCoroutines());
            foreach (var timer in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(timer);
                if (!timer.owner.destroyed)
                {
                    timer.call();
                }
            }
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;)
            {
                Frame();
            }
        }
    }
}
