// A stand-in for Unity: objects, the scene and the player loop that the host steps.
// No renderer: what the game sets stays plain state for the host to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
    public class Object {
        public string name;

        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);
        /// <summary>
        /// Only GameObjects can be destroyed here, because the cast throws InvalidCastException for
        /// a component, unlike Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);
        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes; no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour b && Engine.objects.Contains(this)) Engine.behaviours.Add(b);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public int childCount => children.Count;

        /// <summary>
        /// Parent positions are simply added, ignoring parent rotation and scale, unlike Unity.
        /// </summary>
        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays) {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void SetSiblingIndex(int index) {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class MonoBehaviour : Component {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.timers.Add((Time.time + time, this, methodName));

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // The host's side of the engine: it builds scenes, marks prefabs and steps the frames.
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(float time, MonoBehaviour target, string method)> timers = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static int? sceneToLoad;
        public static Action<int> loadScene;

        /// <summary>
        /// Calls only Start and Update, plus Invoke timers; Awake, OnEnable and LateUpdate are
        /// never called, unlike Unity's player loop.
        /// </summary>
        public static void Step(float deltaTime) {
            Time.time += deltaTime;
            for (int i = 0; i < behaviours.Count; i++) {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) {
                if (b.started && b.gameObject.activeInHierarchy && !b.gameObject.destroyed) b.Call("Update");
            }
            while (timers.Where(t => t.time <= Time.time).OrderBy(t => t.time).FirstOrDefault() is var due && due.target != null) {
                timers.Remove(due);
                if (!due.target.gameObject.destroyed) due.target.Call(due.method);
            }
            foreach (GameObject go in destroyed.ToArray()) {
                go.transform.SetParent(null);
                Unregister(go, true);
            }
            destroyed.Clear();
            Input.keyDown = null;
            Input.mouseButtonUp = false;
            if (sceneToLoad is int scene) {
                Clear();
                loadScene(scene);
            }
        }

        public static void Clear() {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            timers.Clear();
            destroyed.Clear();
            sceneToLoad = null;
        }

        // Takes a hierarchy that the host built out of the running scene, to serve as a prefab.
        public static GameObject Prefab(GameObject root) {
            Unregister(root, false);
            return root;
        }

        static void Unregister(GameObject go, bool destroy) {
            go.destroyed |= destroy;
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
            foreach (Transform child in go.transform) Unregister(child.gameObject, destroy);
        }

        internal static GameObject Instantiate(GameObject original) {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            behaviours.AddRange(map.Values.OfType<MonoBehaviour>());
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            var go = new GameObject(original.name);
            go.SetActive(original.activeSelf);
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.rotation = original.transform.rotation;
            go.transform.SetParent(parent, false);
            foreach (Component c in original.components.Where(c => !(c is Transform))) {
                var clone = (Component)c.Clone();
                map[c] = clone;
                go.components.Add(clone);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, go.transform, map);
            return go;
        }

        // Points every reference to a part of the prefab at the copy's own part.
        static void Remap(Component c, Dictionary<Object, Object> map) {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is UnityEventBase e) f.SetValue(c, e.Copy(map));
                }
            }
        }
    }

    public static class Time {
        public static float time { get; internal set; }
    }

    public static class Application {
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Debug {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion {
        public Vector3 eulerAngles;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class CreateAssetMenu : Attribute {
        public string menuName;
    }

    public enum KeyCode { Escape }

    // Set by the host for one frame.
    public static class Input {
        public static Vector3 mousePosition;
        public static KeyCode? keyDown;
        public static bool mouseButtonUp;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
    }

    public class Camera : Component {
        public static Camera main;
        // Screen and world share units here: a point keeps x and y and lies z in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x, p.y, transform.position.z + p.z);
    }

    public class Canvas : Component { }

    // A screen rectangle.
    public class RectTransform : Component {
        public float x, y, width, height;
    }

    public static class RectTransformUtility {
        /// <summary>
        /// The camera argument is ignored and the point is compared with the rectangle directly,
        /// whereas Unity uses the camera to project the rectangle.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector3 point, Camera camera) =>
            point.x >= rect.x && point.x <= rect.x + rect.width && point.y >= rect.y && point.y <= rect.y + rect.height;
    }
}

namespace UnityEngine.Serialization {
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
