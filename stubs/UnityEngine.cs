// Stand-in for the game engine (UnityEngine and UnityEngine.UI): not the engine, only the members
// that the game's scripts and the example start call, over a small scene with the engine's
// lifecycle (Awake, OnEnable, Start, Update, OnDisable) and a frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the object with its children and components; fields of the clones that point at
        /// the original's objects or components are re-pointed at the clones'.
        /// </summary>
        public static GameObject Instantiate(GameObject aOriginal, Vector3 aPosition, Quaternion aRotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = aOriginal.CloneTree(null, map);
            foreach (var component in map.Values.OfType<Component>())
            {
                component.Repoint(map);
            }
            clone.transform.position = aPosition;
            clone.transform.rotation = aRotation;
            if (clone.activeSelf)
            {
                clone.Broadcast(true);
            }
            return clone;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.sScene.Where(aR => aR.activeInHierarchy).SelectMany(aR => aR.mComponents.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> sScene = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();

        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;

        public GameObject()
        {
            sScene.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string aTag)
        {
            return sScene.FirstOrDefault(aR => aR.tag == aTag && aR.activeInHierarchy);
        }

        public void SetActive(bool aValue)
        {
            var wasActive = activeInHierarchy;
            activeSelf = aValue;
            if (wasActive != activeInHierarchy)
            {
                Broadcast(aValue);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            // The engine gives a text mesh the renderer that draws it.
            if (component is TextMesh)
            {
                AddComponent<MeshRenderer>();
            }
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Enable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        private void Attach(Component aComponent)
        {
            aComponent.gameObject = this;
            mComponents.Add(aComponent);
            if (aComponent is MonoBehaviour behaviour)
            {
                MonoBehaviour.sBehaviours.Add(behaviour);
            }
        }

        // Awake and OnEnable, or OnDisable, down the active part of the hierarchy.
        internal void Broadcast(bool aEnable)
        {
            foreach (var behaviour in mComponents.OfType<MonoBehaviour>().ToList())
            {
                if (aEnable)
                {
                    behaviour.Enable();
                }
                else
                {
                    behaviour.Call("OnDisable");
                }
            }
            foreach (var child in transform.mChildren.Where(aR => aR.gameObject.activeSelf).ToList())
            {
                child.gameObject.Broadcast(aEnable);
            }
        }

        internal GameObject CloneTree(Transform aParent, Dictionary<Object, Object> aMap)
        {
            var clone = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
            aMap[this] = clone;
            aMap[transform] = clone.transform;
            clone.transform.parent = aParent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.rotation = transform.rotation;
            foreach (var component in mComponents.Where(aR => aR != transform))
            {
                var copy = component.Copy();
                clone.Attach(copy);
                aMap[component] = copy;
            }
            foreach (var child in transform.mChildren)
            {
                child.gameObject.CloneTree(clone.transform, aMap);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component) MemberwiseClone();
        }

        internal void Repoint(Dictionary<Object, Object> aMap)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(this) is Object value && aMap.TryGetValue(value, out var clone))
                    {
                        field.SetValue(this, clone);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal bool mAwoken;
        internal bool mStarted;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour) base.Copy();
            copy.mAwoken = false;
            copy.mStarted = false;
            return copy;
        }

        internal void Enable()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        // The engine finds its messages by name, private ones included.
        internal void Call(string aName)
        {
            GetType().GetMethod(aName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.CreateDelegate<Action>(this)();
        }
    }

    /// <summary>
    /// For the host alone: runs frames, taps, and empties the scene.
    /// </summary>
    public static class Engine
    {
        public static void RunFrame()
        {
            var behaviours = MonoBehaviour.sBehaviours.ToList();
            foreach (var behaviour in behaviours.Where(aR => !aR.mStarted))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.mStarted = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.mStarted && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            Input.sTapped = false;
            Time.frameCount++;
        }

        public static void Tap()
        {
            Input.sTapped = true;
        }

        // Also forgets the loaded PlayerPrefs, so the next use reads them again as a new start would.
        public static void Clear()
        {
            GameObject.sScene.Clear();
            MonoBehaviour.sBehaviours.Clear();
            Time.frameCount = 0;
            PlayerPrefs.sValues = null;
        }
    }

    public class Transform : Component
    {
        private Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                mParent?.mChildren.Remove(this);
                mParent = value;
                mParent?.mChildren.Add(this);
            }
        }

        /// <summary>
        /// Position is the parent's position plus the local offset, ignoring the parent's rotation
        /// and scale, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 aA, Vector3 aB) => new Vector3(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z);
        public static Vector3 operator -(Vector3 aA, Vector3 aB) => new Vector3(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z);
        public static Vector3 operator *(Vector3 aA, float aD) => new Vector3(aA.x * aD, aA.y * aD, aA.z * aD);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public static float Distance(Vector2 aA, Vector2 aB)
        {
            return (float) Math.Sqrt((aA.x - aB.x) * (aA.x - aB.x) + (aA.y - aB.y) * (aA.y - aB.y));
        }

        public static implicit operator Vector2(Vector3 aV) => new Vector2 { x = aV.x, y = aV.y };
    }

    public struct Quaternion { }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte aR, byte aG, byte aB, byte aA)
        {
            r = aR;
            g = aG;
            b = aB;
            a = aA;
        }
    }

    public static class Mathf
    {
        public static float Abs(float aF) => Math.Abs(aF);
        /// <summary>
        /// Math.Clamp throws ArgumentException when aMin exceeds aMax. Unity's Mathf.Clamp does not
        /// throw.
        /// </summary>
        public static float Clamp(float aValue, float aMin, float aMax) => Math.Clamp(aValue, aMin, aMax);
    }

    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        public static int seed
        {
            set { sRandom = new System.Random(value); }
        }

        // The max is excluded for ints and included for floats, as in the engine.
        public static int Range(int aMin, int aMax) => sRandom.Next(aMin, aMax);
        public static float Range(float aMin, float aMax) => aMin + sRandom.Next(1000001) / 1000000f * (aMax - aMin);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, whereas Unity's deltaTime is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool sTapped;

        public static bool GetMouseButtonDown(int aButton) => aButton == 0 && sTapped;
    }

    /// <summary>
    /// Kept in one file in the working directory, read on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in a text file in the working directory, not in Unity's per-platform store.
        /// </summary>
        private const string FILE = "PlayerPrefs.txt";
        internal static Dictionary<string, int> sValues;

        private static Dictionary<string, int> Values => sValues ??= File.Exists(FILE)
            ? File.ReadAllLines(FILE).Select(aR => aR.Split('=')).ToDictionary(aR => aR[0], aR => int.Parse(aR[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string aKey, int aDefault) => Values.TryGetValue(aKey, out var value) ? value : aDefault;
        public static void SetInt(string aKey, int aValue) => Values[aKey] = aValue;
        public static void Save() => File.WriteAllLines(FILE, Values.Select(aR => aR.Key + "=" + aR.Value));

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class Camera : Component
    {
        public float orthographicSize;
        public float aspect;

        /// <summary>
        /// Returns the first camera on an active object whatever its tag. Unity returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class Animator : Component
    {
        /// <summary>
        /// Empty body: the trigger is not recorded, whereas Unity sets the Animator parameter.
        /// </summary>
        public void SetTrigger(string aName) { }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set. In Unity it turns false when the clip ends or is stopped.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component { }
}
