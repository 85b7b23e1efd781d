//A stand-in for the Unity engine, written for the game's scripts: objects, components and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        //False for null or destroyed, as in Unity
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Enter(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Copy(original, parent);
            Engine.Enter(copy);
            return copy;
        }

        //To destroy at the end of the frame; a prefab is refused
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            if (go.transform.Root().gameObject.asset)
            {
                Console.Error.WriteLine("Destroy refused: " + go.name + " is a prefab, not an object of the scene");
                return;
            }
            Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Engine.Objects())
            {
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        //A RectTransform among the types takes the place of the Transform
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Add(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Engine.roots.Add(transform);
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    Add(type);
                }
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Enter(this);
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Add(typeof(T));
            Engine.Enter(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.FindAll(component => component is T).ConvertAll(component => (T)component).ToArray();
        }

        //The object itself first, then its children in order
        public T GetComponentInChildren<T>() where T : Component
        {
            // Inactive children are searched too here, unlike Unity, whose default call skips
            // inactive objects.
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Engine.Objects().Find(go => go.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Engine.Objects().FindAll(go => go.tag == tag).ToArray();
        }

        //To call the method of that name on each script of the object
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Engine.Call(component, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool woken;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        //When the object first enters the running scene active
        internal virtual void Wake()
        {
        }

        //Once a frame, for the engine's own components, with the frame's main camera
        internal virtual void Tick(Camera camera)
        {
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field in this stub, so setting it calls nothing, unlike Unity, where
        /// changing it on a script calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        //Runs the named method at once up to its first yield
        public void StartCoroutine(string methodName, object value = null)
        {
            Engine.Resume(new Coroutine { owner = this, name = methodName, routine = (System.Collections.IEnumerator)Engine.Call(this, methodName, value) });
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Engine.routines)
            {
                if (coroutine.owner == this && coroutine.name == methodName)
                {
                    coroutine.done = true;
                }
            }
        }

        internal override void Wake()
        {
            Engine.Call(this, "Awake");
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        //Keeps the local position, rotation and scale
        public Transform parent
        {
            get { return parentTransform; }
            // Unlike Unity, where setting parent keeps the world position, the object here keeps
            // its local values and so moves with its new parent.
            set
            {
                (parentTransform == null ? Engine.roots : parentTransform.children).Remove(this);
                parentTransform = value;
                (value == null ? Engine.roots : value.children).Add(this);
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where a parent's scale also scales the
            // child's local position.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        internal Transform Root()
        {
            return parent == null ? this : parent.Root();
        }

        public Transform Find(string name)
        {
            // Only a direct child's exact name matches, so a path with slashes gives null here,
            // unlike Unity, which follows the path down the hierarchy.
            return children.Find(child => child.gameObject.name == name);
        }

        //Along the object's own axes
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }

    public class RectTransform : Transform
    {
    }

    //Unity's attributes: only marks here
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class Space : Attribute { }
    public class TextArea : Attribute { }
    public class Header : Attribute { public Header(string header) { } }
    public class Tooltip : Attribute { public Tooltip(string tooltip) { } }
}

namespace UnityEngine.EventSystems
{
    //Only so that the scripts' using of this namespace resolves
    public class EventSystem : MonoBehaviour
    {
    }
}
