// Stand-in for the Unity engine's built-in components and services that the game uses: they keep
// their state and draw, play and simulate nothing (audio prints `sound: CLIP`).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Prints only the exception's type name and message to standard output, whereas Unity logs
        /// the whole exception, stack trace included, to its console.
        /// </summary>
        public static void LogException(Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Settable by the host: `net on|off`.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // Uses the PERSISTENT_DATA_PATH environment variable or a PersistentData folder
                // beside the program, and creates it on every read, unlike Unity's fixed
                // per-platform folder.
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    }

    public static class PlayerPrefs
    {
        static JsonObject prefs;
        static string loadedFrom;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static JsonObject Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    prefs = System.IO.File.Exists(loadedFrom) ? JsonNode.Parse(System.IO.File.ReadAllText(loadedFrom)).AsObject() : new JsonObject();
                }
                return prefs;
            }
        }

        internal static void Reload() { prefs = null; }

        static void Set(string key, JsonNode value)
        {
            Prefs[key] = value;
            // Each change is written to PlayerPrefs.json at once, while Unity keeps changes in
            // memory until PlayerPrefs.Save or quitting.
            System.IO.File.WriteAllText(loadedFrom, prefs.ToJsonString());
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? Prefs[key].GetValue<float>() : defaultValue; }
        public static void SetFloat(string key, float value) { Set(key, JsonValue.Create(value)); }
        public static void SetString(string key, string value) { Set(key, JsonValue.Create(value)); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

        /// <summary>The project's own layers, set by the host as the project settings would.</summary>
        public static void DefineLayer(int layer, string layerName) { layers[layerName] = layer; }

        public static int NameToLayer(string layerName) { return layers.TryGetValue(layerName, out int l) ? l : -1; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collider : Behaviour
    {
        /// <summary>
        /// A collider with no shape of its own gets zero-size bounds at its transform's position
        /// here, unlike Unity, whose bounds enclose the real shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Ignores rotation, so the box stays axis-aligned with only its size scaled, unlike Unity,
        /// whose world bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders()
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled);
        }

        // Slab test of a ray against a box; false when the ray starts inside or misses.
        static bool Ray(Vector3 origin, Vector3 dir, Bounds b, out float distance)
        {
            distance = 0;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin;
            return tmax >= tmin && tmin >= 0;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                // Growing the box by the radius on every axis and casting a ray only approximates
                // Unity's swept sphere, so near box corners it can report hits Unity would not.
                b.size += Vector3.one * (2 * radius);
                if (b.Contains(origin)) hits.Add(new RaycastHit { collider = c });
                else if (Ray(origin, dir, b, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d });
            }
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 dir = end - start;
            float length = dir.magnitude;
            foreach (Collider c in Colliders())
            {
                if (c.bounds.Contains(start)) continue;
                if (Ray(start, dir.normalized, c.bounds, out float d) && d <= length && d < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = d, point = start + dir.normalized * d };
            }
            return hitInfo.collider != null;
        }
    }

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char ch in name) h = (h ^ ch) * 16777619;
                return h;
            }
        }

        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// The trigger stays set until overwritten, since nothing here consumes it as a Unity
        /// transition would.
        /// </summary>
        public void SetTrigger(int id) { parameters[id] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name)) states[name] = new AnimationState();
                return states[name];
            }
        }

        public bool IsPlaying(string name) { return playing != null && playing == name; }

        /// <summary>
        /// Switches at once and ignores fadeLength; the clip counts as playing until another
        /// replaces it.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { playing = animation; }

        /// <summary>Clips have no length here, so a queued clip plays only when nothing else does.</summary>
        public void CrossFadeQueued(string animation, float fadeLength)
        {
            if (playing == null) playing = animation;
        }
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, unlike Unity, where it turns false when the clip
            // ends.
            isPlaying = clip != null;
            if (clip != null) Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("sound: " + oneShot.name); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum RenderTextureFormat { ARGB32 }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
    }

    public class Sprite : Object { }

    public class Avatar : Object { }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get { return Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + p.x / (p.z * tan * aspect) * 0.5f, 0.5f + p.y / (p.z * tan) * 0.5f, p.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation { }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}
