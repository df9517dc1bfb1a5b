// Stand-in for UnityEngine's player services (Unity engine): Application, Screen, Time, Debug, Input, Touch, KeyCode, GUI, TouchScreenKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        internal static string _loadedLevelName = "";

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }

        // The phone is online; the outside services are stand-ins.
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string loadedLevelName { get { return _loadedLevelName; } }

        // Set by Quit; the host may stop running frames when it sees it.
        public static bool isQuitRequested { get; private set; }

        internal static void Reset()
        {
            _loadedLevelName = "";
            isQuitRequested = false;
            targetFrameRate = 0;
            Screen.SetResolution(1280, 720, true);
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.LoadScene(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineLoop.LoadScene(name, true);
        }

        // The scene is built at once; the operation is already done.
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            EngineLoop.LoadScene(levelName, true);
            return new AsyncOperation();
        }

        public static void Quit()
        {
            isQuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen
    {
        private static int _width = 1280;
        private static int _height = 720;

        public static int width { get { return _width; } }
        public static int height { get { return _height; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
        }
    }

    public static class Time
    {
        internal static float _time;
        internal static float _deltaTime;
        internal static float _fixedTime;
        internal static bool _inFixedStep;
        private static int _frameCount;
        private static float _timeScale = 1f;

        // Inside FixedUpdate, as in Unity, time and deltaTime are the fixed step's.
        public static float time { get { return _inFixedStep ? _fixedTime : _time; } }
        public static float deltaTime { get { return _inFixedStep ? fixedDeltaTime : _deltaTime; } }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        public static float fixedDeltaTime { get; set; }
        public static int frameCount { get { return _frameCount; } }

        internal static void Reset()
        {
            _time = 0f;
            _deltaTime = 0f;
            _fixedTime = 0f;
            _inFixedStep = false;
            _frameCount = 0;
            _timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame(float step)
        {
            _frameCount++;
            _deltaTime = step * _timeScale;
            _time += _deltaTime;
        }

        static Time()
        {
            Reset();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        internal int _fingerId;
        internal TouchPhase _phase;
        internal Vector2 _position;

        public int fingerId { get { return _fingerId; } }
        public TouchPhase phase { get { return _phase; } }
        public Vector2 position { get { return _position; } }
    }

    // A queued tap is a touch (and mouse button 0) that begins in one frame and ends in the next;
    // a queued drag begins in one frame, moves to its end point in the next and ends in the one after.
    public static class Input
    {
        private static readonly Queue<Vector2[]> _taps = new Queue<Vector2[]>();
        private static Vector2[] _current;
        private static readonly List<KeyCode> _keysQueued = new List<KeyCode>();
        private static readonly List<KeyCode> _keysDown = new List<KeyCode>();
        private static Touch[] _touches = new Touch[0];
        private static Vector3 _mousePosition;
        private static bool _mouseHeld;
        private static bool _mouseDown;
        private static bool _mouseUp;

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static int touchCount { get { return _touches.Length; } }
        public static Vector3 mousePosition { get { return _mousePosition; } }

        public static bool GetMouseButton(int button) { return button == 0 && _mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return _keysDown.Contains(key); }

        internal static void QueueTouch(float x, float y)
        {
            _taps.Enqueue(new Vector2[] { new Vector2(x, y) });
        }

        internal static void QueueDrag(float x, float y, float toX, float toY)
        {
            _taps.Enqueue(new Vector2[] { new Vector2(x, y), new Vector2(toX, toY) });
        }

        internal static void PointAt(Vector3 position)
        {
            _mousePosition = position;
        }

        internal static void QueueKey(KeyCode key)
        {
            _keysQueued.Add(key);
        }

        internal static void Clear()
        {
            _taps.Clear();
            _keysQueued.Clear();
            _keysDown.Clear();
            _touches = new Touch[0];
            _mousePosition = Vector3.zero;
            _mouseHeld = _mouseDown = _mouseUp = false;
        }

        internal static void BeginFrame()
        {
            _keysDown.Clear();
            _keysDown.AddRange(_keysQueued);
            _keysQueued.Clear();
            _mouseDown = _mouseUp = false;
            if (_touches.Length > 0 && _touches[0]._phase == TouchPhase.Began && _current.Length > 1)
            {
                _touches[0]._phase = TouchPhase.Moved;
                _touches[0]._position = _current[1];
                _mousePosition = new Vector3(_current[1].x, _current[1].y, 0f);
            }
            else if (_touches.Length > 0 && (_touches[0]._phase == TouchPhase.Began || _touches[0]._phase == TouchPhase.Moved))
            {
                _touches[0]._phase = TouchPhase.Ended;
                _mouseHeld = false;
                _mouseUp = true;
            }
            else if (_taps.Count > 0)
            {
                _current = _taps.Dequeue();
                Vector2 position = _current[0];
                Touch touch = new Touch();
                touch._phase = TouchPhase.Began;
                touch._position = position;
                _touches = new Touch[] { touch };
                _mousePosition = new Vector3(position.x, position.y, 0f);
                _mouseHeld = _mouseDown = true;
            }
            else
            {
                _touches = new Touch[0];
            }
        }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text)
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        ASCIICapable
    }

    // The on-screen keyboard: it opens with the given text and is never done.
    public class TouchScreenKeyboard
    {
        public bool done { get; private set; }
        public string text { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
        {
            TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
            keyboard.text = text;
            return keyboard;
        }
    }
}
