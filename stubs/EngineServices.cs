// Stand-in for the game engine's services and components (UnityEngine): the console, meshes,
// colliders, the rigidbody, audio, stored preferences, level loading, the leaderboard, the
// device's vibration and the inspector attributes. Nothing is drawn or played: each keeps the
// state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Resumes a coroutine once this many seconds of scaled time have passed.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private int[] meshTriangles = new int[0];

        public Vector3[] vertices { get { return meshVertices; } set { meshVertices = value; } }
        public Vector2[] uv { get; set; }

        /// <summary>
        /// As in the engine, triangles that index past the vertices are refused with an error.
        /// </summary>
        public int[] triangles
        {
            get { return meshTriangles; }
            set
            {
                if (value.Any(index => index < 0 || index >= meshVertices.Length))
                    Debug.LogError("Mesh.triangles is out of bounds of the vertices in mesh " + name);
                else
                    meshTriangles = value;
            }
        }

        public void Clear()
        {
            meshVertices = new Vector3[0];
            meshTriangles = new int[0];
            uv = null;
        }

        public void RecalculateNormals() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class MeshRenderer : Component { }

    public class Material : Object { }

    public class Collider : Component { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>
    /// What the physics would hand a script on contact; the host makes it.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// No physics: the moves set the transform.
    /// </summary>
    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        public bool ignoreListenerVolume { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    /// <summary>
    /// Typed stored preferences, kept in memory: a value read as another type than it was stored
    /// gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    /// <summary>
    /// Levels are the builders that the host registers. A load destroys the current scene and
    /// runs the level's builder; a level with none leaves an empty scene.
    /// </summary>
    public static class Application
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int pendingLevel = -1;

        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName { get { string name; return names.TryGetValue(loadedLevel, out name) ? name : ""; } }

        public static void RegisterLevel(int index, string name, Action build)
        {
            names[index] = name;
            builders[index] = build;
        }

        /// <summary>
        /// The load happens at the start of the next frame.
        /// </summary>
        public static void LoadLevelAsync(int index) { pendingLevel = index; }

        public static void LoadLevelAsync(string name) { pendingLevel = names.FirstOrDefault(level => level.Value == name).Key; }

        public static void LoadLevel(int index)
        {
            pendingLevel = -1;
            loadedLevel = index;
            Action build;
            builders.TryGetValue(index, out build);
            PlayerLoop.Load(build);
        }
    }

    /// <summary>
    /// The leaderboard: keeps the scores it is given and shows them on the console.
    /// </summary>
    public static class Social
    {
        private static readonly List<string> scores = new List<string>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add(board + ": " + score);
            callback(true);
        }

        public static void ShowLeaderboardUI() { Debug.Log("Leaderboard: " + string.Join(", ", scores)); }
    }

    /// <summary>
    /// The device: a vibration is written to the console.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("(vibrate)"); }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class SpaceAttribute : Attribute { }
    public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The engine's UI namespace, which BP_PlayerCarController imports; nothing in it is used.
    /// </summary>
    internal static class Namespace { }
}
