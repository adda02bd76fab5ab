// Stand-in of Unity's small services (layers, curves, application, screen, input, player prefs, scenes, settings)
// for running the game's scripts without Unity. Settings keep the values set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Layers of the game's scenes.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "Rock", "MapCollider", "Player", "Enemy" };
        [SerializeField] int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layers) => layers.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// A curve made with no arguments runs linearly from (0, 0) to (1, 1) here, so
        /// Evaluate(0.5f) gives 0.5f; Unity's parameterless curve has no keys and evaluates to 0.
        /// </summary>
        public Keyframe[] keys = { new Keyframe(0, 0), new Keyframe(1, 1) };
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        // Piecewise linear between keys.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        /// <summary>
        /// The version is fixed in this stub, while Unity returns the project's version setting.
        /// </summary>
        public static string version => "1.0.0";
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Debug.Log("[url opened] " + url);
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Space = 32, LeftShift = 304 }

    // The mouse as the launcher's typed commands set it for a frame; the host has no keyboard.
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool down, held, up;
        public static Vector3 mousePosition => mouse;
        public static bool simulateMouseWithTouches { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("No touch " + index);
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode code) => false;
        public static float GetAxis(string name) => 0;
    }

    // Persists to one JSON file in Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                    data = System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, object>();
                return data;
            }
        }
        internal static void Reset() => data = null;
        static void Set(string key, object value)
        {
            Data[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each Set rewrites the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(data));
        }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int def = 0) => Data.TryGetValue(key, out var v) ? Convert.ToInt32(v) : def;
        public static float GetFloat(string key, float def = 0) => Data.TryGetValue(key, out var v) ? Convert.ToSingle(v) : def;
        public static string GetString(string key, string def = "") => Data.TryGetValue(key, out var v) ? v?.ToString() : def;
    }

    // The device's vibrator: logs what a person would feel.
    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[vibrate]");
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Ray r) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Loading a scene destroys every object not kept by DontDestroyOnLoad and builds the scene from its data file.
    public static class SceneManager
    {
        static Scene active;
        internal static void Reset() => active = default;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name)
        {
            // The old objects are destroyed and the new scene is built before LoadScene returns,
            // while Unity loads the scene in the next frame; an unknown name throws here, while
            // Unity logs an error.
            var asset = Resources.Load<GameObject>("Scenes/" + name) ?? throw new ArgumentException("Scene not found: " + name);
            foreach (var go in Runtime.roots.ToArray())
                if (!go.m_KeepOnLoad) Runtime.DestroyNow(go);
            active = new Scene { name = name };
            var holder = (GameObject)Serializer.Instantiate(asset, null, true, null);
            var list = holder.transform.m_Children.ToArray();
            foreach (var t in list) t.SetParent(null, false);
            Runtime.DestroyNow(holder);
        }
    }
}
