// Stand-in for the Unity engine: a plain engine with only the types and members that the game calls.
// It really runs the components: Start, Update, coroutines, Invoke, Instantiate, Destroy, scene loads,
// input and PlayerPrefs. EngineHost, at the end, is the host's side and not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    /// <summary>Holds its Euler angles, in degrees.</summary>
    public struct Quaternion
    {
        Vector3 euler;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };
        public Vector3 eulerAngles => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
        static float Wrap(float a) => (a % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
        public static Color operator *(Color p, float f) => new Color(p.r * f, p.g * f, p.b * f, p.a * f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
        /// <summary>
        /// The result stays below max and never equals it, whereas Unity's float Range can return
        /// max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)random.NextDouble();
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (Vector3.Distance(v, new Vector3()) <= 1) return v;
                }
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = insideUnitSphere;
                    float length = Vector3.Distance(v, new Vector3());
                    if (length > 0.01f) return v * (1 / length);
                }
            }
        }
    }

    public class Object
    {
        public static void Destroy(Object obj) => EngineHost.destroys.Add(obj);

        /// <summary>Clones a GameObject with copies of its components; references inside it point at the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject();
            copy.components.Clear();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            foreach (var c in original.components)
                map[c] = Activator.CreateInstance(c.GetType(), true);
            foreach (var c in original.components)
            {
                var n = (Component)map[c];
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                        else if (v is Material m) v = new Material { color = m.color };
                        f.SetValue(n, v);
                    }
                if (n is MonoBehaviour b) b.started = false;
                if (n is Transform tr) copy.transform = tr;
                copy.components.Add(n);
            }
            copy.transform.parent = null;
            // The clone starts with no children. Only the object's own components are copied,
            // whereas Unity's Instantiate also clones every child in the hierarchy.
            copy.transform.children = new List<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.activeSelf = original.activeSelf;
            return copy;
        }

        /// <summary>Active objects only.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject()
        {
            transform = AddComponent<Transform>();
            EngineHost.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adding a RectTransform makes it the object's transform, as on a UI object.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>A child's position is its parent's plus its local one; rotation and scale are its own.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's position is added here. Unity also applies the parent's rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void LookAt(Vector3 point)
        {
            var d = point - position;
            double yaw = Math.Atan2(d.x, d.z), pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Start runs once before the first Update of an active object, then Update every frame.</summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => EngineHost.Resume(this, routine);

        public void StopAllCoroutines() => EngineHost.routines.RemoveAll(r => r.owner == this);

        public void Invoke(string methodName, float time) =>
            EngineHost.invokes.Add((this, methodName, EngineHost.now + time));

        /// <summary>
        /// Only methods with no parameters are found, and any return value is dropped. A Start
        /// written as an IEnumerator therefore never runs its body here, where Unity would run it
        /// as a coroutine.
        /// </summary>
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        public Material material { get => instance ??= new Material(); set => instance = value; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// Play and PlayClipAtPoint do nothing here; in Unity they play the clip.
        /// </summary>
        public void Play() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class Camera : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Texture : Object
    {
        public int anisoLevel;
    }

    /// <summary>The phone camera; here a device with no frames.</summary>
    public class WebCamTexture : Texture
    {
        public float requestedFPS;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUITexture : Component
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }

    public static class Application
    {
        /// <summary>At the frame's end the scene's objects go and the named scene is built.</summary>
        public static void LoadLevel(string name) => EngineHost.pendingScene = name;
        /// <summary>
        /// Unity would close the player; here Quit only sets the flag that the host's input loop
        /// checks.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    /// <summary>Kept in the file at EngineHost.PrefsPath, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> Read() => File.Exists(EngineHost.PrefsPath)
            ? File.ReadAllLines(EngineHost.PrefsPath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static float GetFloat(string key, float defaultValue) =>
            Read().TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        /// <summary>
        /// Each call rewrites the file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
            File.WriteAllLines(EngineHost.PrefsPath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>The log goes to standard error, so that standard output stays the host's.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class SystemInfo
    {
        /// <summary>The setting DEVICE_MODEL, else this machine's name.</summary>
        public static string deviceModel => Environment.GetEnvironmentVariable("DEVICE_MODEL") ?? Environment.MachineName;
    }

    /// <summary>The host's side, not Unity's API: scene loaders, frames, key presses and Quit.</summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double at, int frame)> routines = new List<(MonoBehaviour, IEnumerator, double, int)>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static double now;
        static int frame;

        /// <summary>The PlayerPrefs file: the setting PLAYERPREFS_FILE, else playerprefs.txt here.</summary>
        public static string PrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        public static string Scene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void Register(string scene, Action loader) => loaders[scene] = loader;

        public static void Load(string scene)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            invokes.Clear();
            DG.Tweening.DOTween.KillAll();
            pendingScene = null;
            Scene = scene;
            loaders[scene]();
        }

        /// <summary>The key counts as pressed down during the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Run(float seconds, float step = 1 / 60f)
        {
            for (float t = 0; t < seconds - step / 2; t += step) Step(step);
        }

        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            keysDown.UnionWith(pressed);
            pressed.Clear();

            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Only Start and Update are called. Unity also sends Awake, OnEnable, OnDisable and
            // other messages, which never run here, not even on SetActive.
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => !b.gameObject.destroyed)) b.Call("Update");

            foreach (var r in routines.ToList())
                if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && now + 1e-6 >= r.at)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            foreach (var i in invokes.Where(i => now + 1e-6 >= i.at).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.gameObject.destroyed) i.owner.Call(i.method);
            }

            DG.Tweening.DOTween.Update(deltaTime);

            foreach (var d in destroys.ToList()) Remove(d);
            destroys.Clear();
            keysDown.Clear();
            if (pendingScene != null) Load(pendingScene);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic { }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text;
    }

    public class Outline : Component
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}

namespace UnityEngine.Events
{
    /// <summary>Only so that the game's using of this namespace compiles.</summary>
    public class UnityEvent { }
}
