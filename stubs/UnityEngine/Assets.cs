// Stand-in for UnityEngine's assets and renderers (Unity engine): Texture, Material, TextAsset, AudioClip, Renderer, Camera, ParticleSystem, RenderSettings, AudioSource.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int _width;
        internal int _height;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
        }
    }

    // A plain holder of the values set on it.
    public class Material : Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> pair in source._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        internal Material()
        {
        }

        public int renderQueue { get; set; }

        public Texture mainTexture
        {
            get { object texture; return _values.TryGetValue("_MainTex", out texture) ? texture as Texture : null; }
            set { _values["_MainTex"] = value; }
        }

        public void SetColor(string propertyName, Color color) { _values[propertyName] = color; }
        public Color GetColor(string propertyName) { object color; return _values.TryGetValue(propertyName, out color) ? (Color)color : default(Color); }
        public void SetTexture(string propertyName, Texture texture) { _values[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { _values[propertyName + "_Offset"] = offset; }

        internal override Object CloneAsset() { return new Material(this); }
    }

    public class TextAsset : Object
    {
        internal string _text;

        public string text { get { return _text; } }
    }

    public class AudioClip : Object
    {
        internal float _length = 1f;

        public float length { get { return _length; } }
    }

    public class AnimationClip : Object
    {
        internal float _length = 1f;

        public float length { get { return _length; } }
        public WrapMode wrapMode { get; set; }
    }

    public class Renderer : Component
    {
        internal Material[] _materials = new Material[] { new Material() };
        private bool _enabled = true;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public Material material
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) { _materials = new Material[1]; } _materials[0] = value; }
        }

        // A copy of the array, as in Unity; assign it back to change it.
        public Material[] materials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; }
        public bool isOrthoGraphic { get; set; }
        public float orthographicSize { get; set; }
        public float near { get; set; }
        public float far { get; set; }
        public float depth { get; set; }

        public Camera()
        {
            cullingMask = -1;
            orthographicSize = 5f;
            near = 0.3f;
            far = 1000f;
        }

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                foreach (Camera camera in cameras)
                {
                    if (camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (GameObject go in EngineLoop._objects)
                {
                    Camera camera = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (camera != null && camera.enabled)
                    {
                        cameras.Add(camera);
                    }
                }
                return cameras.ToArray();
            }
        }

        // Plain mapping: world units around the camera to pixels, orthographicSize being half the screen height.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
        }

        // The inverse of WorldToScreenPoint, looking along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 origin = transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0f);
            return new Ray(origin, Vector3.forward);
        }
    }

    public class ParticleSystem : Component
    {
        public bool loop { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { time = 0f; }
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    // Play sets isPlaying until the clip's length has passed (unless it loops).
    public class AudioSource : Behaviour
    {
        private bool _playing;

        public AudioSource()
        {
            volume = 1f;
            playOnAwake = true;
        }

        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float pan { get; set; }
        public float panLevel { get; set; }
        public float dopplerLevel { get; set; }
        public float maxDistance { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float time { get; set; }
        public bool isPlaying { get { return _playing; } }

        public void Play()
        {
            _playing = clip != null;
            time = 0f;
        }

        public void Stop()
        {
            _playing = false;
            time = 0f;
        }

        internal override void EngineTick(float deltaTime)
        {
            if (!_playing || !enabled)
            {
                return;
            }
            if (clip == null)
            {
                Stop();
                return;
            }
            time += deltaTime;
            if (time >= clip.length)
            {
                if (loop)
                {
                    time -= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
