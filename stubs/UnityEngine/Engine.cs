// Stand-in for the Unity engine (not the engine itself): time, input, cameras, logging, JSON,
// scenes, and plain animation, audio and rendering parts that remember what they were asked and
// neither play nor draw anything.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, where Unity gives the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Keypad1,
        Keypad2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Built on System.Text.Json, which also handles public properties and ignores private
        /// [SerializeField] fields; Unity's JsonUtility uses public and [SerializeField] fields
        /// only.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitAction();
        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManagement.SceneManager.scenes.Any(s => s.name == levelName);
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => Host.MainCamera();
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which projects it through the camera into
        /// world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }
        public string LastTrigger { get; private set; }
        public void Play(string stateName) => CurrentState = stateName;
        public void SetTrigger(string name) => LastTrigger = name;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public List<(AudioClip clip, float volumeScale)> OneShots { get; } = new List<(AudioClip, float)>();
        public void PlayOneShot(AudioClip clip, float volumeScale) => OneShots.Add((clip, volumeScale));
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader { get; }
        public Material(Shader shader) => this.shader = shader;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing here; Unity renders source into dest through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// Unlike Unity's WWW, keeps no downloaded text or bytes; a failure or a non-success status
    /// sets error.
    /// </summary>
    public class WWW
    {
        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            new Thread(() =>
            {
                try
                {
                    using var client = new HttpClient();
                    client.GetAsync(url).Result.EnsureSuccessStatusCode();
                }
                catch (Exception e) { error = e.GetBaseException().Message; }
                isDone = true;
            }).Start();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => buildIndex < 0 ? null : SceneManager.scenes[buildIndex].name;
        /// <summary>
        /// Returns every root Host holds, where Unity returns only this scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Host.Roots();
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1;
        internal static int? pending;
        public static int sceneCountInBuildSettings => scenes.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Count) pending = sceneBuildIndex;
            else Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
        }

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));
    }
}

namespace UnityEngine.Networking
{
    // The game's analytics files name this namespace and use nothing in it.
    internal static class Unused
    {
    }
}
