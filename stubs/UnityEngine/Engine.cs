//A stand-in for the Unity engine, written for the game's scripts: the running scene, its frames and coroutines.
//The host builds the scene with new GameObject and AddComponent, marks its prefabs, loads it and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> doomed = new List<Object>();
        private static bool running;

        //To empty the scene and the engine's state, for a new scene
        public static void Clear()
        {
            roots.Clear();
            routines.Clear();
            doomed.Clear();
            running = false;
            Time.time = 0f;
            Time.timeScale = 1f;
            Physics.touching.Clear();
            Advertisement.shown.Clear();
        }

        //An asset: out of the scene, found by no search, updated by nothing
        public static void Prefab(GameObject go)
        {
            roots.Remove(go.transform);
            go.asset = true;
        }

        //The scene starts: Awake for the active objects, in scene order
        public static void Load()
        {
            running = true;
            foreach (Transform root in roots.ToArray())
            {
                Enter(root.gameObject);
            }
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate runs exactly once per frame, with that frame's scaled deltaTime, and
                // not at all when timeScale is 0; Unity instead runs it zero or more times per
                // frame, on its own fixed interval.
                Send("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Send("Update");
            Camera camera = Camera.main;
            foreach (Component component in All<Component>())
            {
                component.Tick(camera);
            }
            Step(false);
            Step(true);
            foreach (Object obj in doomed)
            {
                Remove(obj);
            }
            doomed.Clear();
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message);
                }
            }
        }

        //The active objects of the scene, in scene order
        internal static List<GameObject> Objects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform root in roots)
            {
                Collect(root, list);
            }
            return list;
        }

        private static void Collect(Transform transform, List<GameObject> list)
        {
            if (transform.gameObject.activeSelf)
            {
                list.Add(transform.gameObject);
                foreach (Transform child in transform.children)
                {
                    Collect(child, list);
                }
            }
        }

        internal static List<T> All<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Objects())
            {
                foreach (Component component in go.components)
                {
                    if (component is T found)
                    {
                        list.Add(found);
                    }
                }
            }
            return list;
        }

        //Awake once, when the object is first active in the running scene
        internal static void Enter(GameObject go)
        {
            if (!running || go.transform.Root().gameObject.asset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (!component.woken)
                {
                    component.woken = true;
                    component.Wake();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Enter(child.gameObject);
            }
        }

        private static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            Transform transform = ((GameObject)obj).transform;
            (transform.parent == null ? roots : transform.parent.children).Remove(transform);
            foreach (Component part in transform.gameObject.components)
            {
                part.destroyed = true;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
        }

        //The scripts' messages are their own methods, found by name
        internal static object Call(Component target, string method, object value = null)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
            {
                return null;
            }
            return info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        //The whole hierarchy with each component's fields; references inside it point at the copies
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, parent, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform)
                {
                    continue;
                }
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    if (type == typeof(MonoBehaviour))
                    {
                        continue;
                    }
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object obj && map.TryGetValue(obj, out Object inside) ? inside : value);
                    }
                }
            }
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.tag = original.tag;
            copy.active = original.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Add(component.GetType());
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            coroutine.endOfFrame = coroutine.routine.Current is WaitForEndOfFrame;
            coroutine.until = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            if (!routines.Contains(coroutine))
            {
                routines.Add(coroutine);
            }
        }

        //They go on while the behaviour is disabled, and end with its object
        private static void Step(bool endOfFrame)
        {
            foreach (Coroutine coroutine in routines.ToArray())
            {
                // The coroutine keeps running while its object exists, even if the object is
                // deactivated; Unity stops a behaviour's coroutines when its GameObject is
                // deactivated.
                if (!coroutine.done && coroutine.owner.gameObject && coroutine.endOfFrame == endOfFrame && Time.time >= coroutine.until)
                {
                    Resume(coroutine);
                }
            }
            routines.RemoveAll(coroutine => coroutine.done || !coroutine.owner.gameObject);
        }
    }

    internal class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float until;
        internal bool endOfFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
    }
}
