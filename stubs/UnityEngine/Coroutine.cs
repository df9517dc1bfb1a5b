// Stand-in for UnityEngine's yield instructions (Unity engine): Coroutine, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame, AsyncOperation, WWW.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal object _wait;
        internal float _resumeTime;
        internal int _frame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Loads here finish at once, so every operation is done.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    // A download that completes at once: an image url (or any other) gives a blank texture, the text is "", no error.
    public sealed class WWW
    {
        private Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get { return null; } }
        public string text { get { return ""; } }

        public Texture2D texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = new Texture2D(2, 2);
                    _texture.name = System.IO.Path.GetFileNameWithoutExtension(url);
                }
                return _texture;
            }
        }
    }
}
