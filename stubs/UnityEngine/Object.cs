// Stand-in for the Unity engine, not Unity's own code: objects, components, messages and the
// player loop, with only the members that src/ and example/ call.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g))
                .Where(type.IsInstanceOfType).ToArray();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        // A destroyed object equals null, as in Unity.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, here and for components below, whereas Unity's ToString adds the
        /// type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here, and no Awake, OnEnable or OnDisable runs; Unity calls Awake
        /// on an object's scripts when it is first activated, and OnEnable each time.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Matches the whole name only, whereas Unity's Find also reads a name containing '/' as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Any tag string is accepted here, and a tag that no object carries gives null; Unity
        /// throws for a tag that is not defined in its tag manager.
        /// </summary>
        public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Adds what RequireComponent asks for first; Awake runs at once on an active object.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.awoken = true;
                Engine.Send(behaviour, "Awake");
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public override string ToString() => gameObject.name;

        /// <summary>This object's first, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>() => transform.Walk().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    }

    /// <summary>Positions and rotations are kept in world space; parent only groups objects.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);
        internal IEnumerable<Transform> Walk() => children.SelectMany(c => c.Walk()).Prepend(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public class WaitForEndOfFrame { }

    /// <summary>The player loop. The host calls Frame once a frame and Load for its first scene.</summary>
    public static class Engine
    {
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
        }

        /// <summary>Start, the host's input, physics, Update, coroutines, end of frame, then destroys and a scene load.</summary>
        public static void Frame(Action input = null)
        {
            frameCount++;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            input?.Invoke();
            // Runs one physics step per frame with Time.deltaTime, where Unity runs zero or more
            // fixed steps of Time.fixedDeltaTime each frame.
            Physics2D.Step(Time.deltaTime);
            foreach (var behaviour in Behaviours().Where(b => b.started && b.gameObject.activeInHierarchy))
                Send(behaviour, "Update");
            Resume(false);
            Resume(true);
            foreach (var obj in destroyQueue.ToArray()) Kill(obj);
            destroyQueue.Clear();
            Input.EndFrame();
            if (SceneManager.pending != null) Load(SceneManager.pending);
        }

        /// <summary>Unloads every object and builds the named scene through SceneManager.sceneLoader.</summary>
        public static void Load(string sceneName)
        {
            SceneManager.pending = null;
            foreach (var g in GameObject.all.ToArray()) Kill(g);
            routines.Clear();
            SceneManager.sceneLoader(sceneName);
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Kill(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.Walk().ToArray())
                {
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                    t.gameObject.destroyed = true;
                    GameObject.all.Remove(t.gameObject);
                }
                g.transform.parent = null;
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        /// <summary>Calls a message by name, whatever its visibility; an exception is logged, as Unity does.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Send(GameObject target, string message, object arg)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, message, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frameCount;
            bool more = false;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            if (!more) routines.Remove(routine);
        }

        // A yield resumes in a later frame, after Update; WaitForEndOfFrame at the end of this one;
        // a WWW once its request is done.
        static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    continue;
                }
                if (routine.body.Current is WaitForEndOfFrame != endOfFrame || !endOfFrame && routine.frame == frameCount) continue;
                (routine.body.Current as WWW)?.task.Wait();
                Step(routine);
            }
        }
    }
}
