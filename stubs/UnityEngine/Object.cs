// Stands in for the Unity engine: its objects, components and the frame loop with a 2D physics
// step. No drawing, sound or scene files; colliders are circles and objects turn about z only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Gone(Object o) => o is null || o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copy = ((GameObject)original).Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && Host.scene.Remove(gameObject))
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live().OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        // Joins the scene, as an object of a loaded scene would.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var type in components)
                AddComponent(type);
            Host.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public void SetActive(bool value) => active = value;

        // Instantiate's copy: active, in the scene, with each component and its field values.
        internal GameObject Clone()
        {
            var copy = (GameObject)MemberwiseClone();
            copy.active = true;
            copy.components = components.Select(c => c.Clone(copy)).ToList();
            Host.scene.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        public Vector3 up
        {
            get => rotation * new Vector3(0, 1);
            set => rotation = Quaternion.LookRotation(Vector3.forward, value);
        }
    }

    // The host's side of the engine, for the example and the tests: the scene, prefabs and frames.
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static void Clear()
        {
            scene.Clear();
            started.Clear();
            contacts.Clear();
            Input.Clear();
            SceneManagement.SceneManager.LoadScene(0);
        }

        // A prefab stays out of the scene; Instantiate puts copies of it in.
        public static GameObject Prefab(GameObject gameObject)
        {
            scene.Remove(gameObject);
            return gameObject;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            // Start once for each behaviour: the set's Add is true only the first time.
            foreach (var behaviour in Live().OfType<MonoBehaviour>().Where(started.Add).ToList())
                Send(behaviour, "Start");
            Broadcast("FixedUpdate");
            Step(deltaTime);
            Broadcast("Update");
        }

        // The components of the active objects, taken before any message can change the scene.
        internal static List<Component> Live() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static void Broadcast(string message)
        {
            foreach (var behaviour in Live().OfType<MonoBehaviour>())
                Send(behaviour, message);
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                return;
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static void Step(float deltaTime)
        {
            foreach (var body in Live().OfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * deltaTime);

            var colliders = Live().OfType<CircleCollider2D>().ToList();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Vector3.Distance(colliders[i].transform.position, colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                        touching.Add((colliders[i], colliders[j]));
            // Only contacts that begin in this step are reported, each to both sides.
            foreach (var (a, b) in touching.Where(pair => !contacts.Contains(pair)).ToList())
            {
                Enter(a, b);
                Enter(b, a);
            }
            contacts = touching;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (trigger)
                    Send(behaviour, "OnTriggerEnter2D", other);
                else
                    Send(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
        }
    }
}
