// Stand-in for NGUI 2.x UITweener (base of TweenScale): tweens animate art only, so the stand-in has nothing to play.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    // Restarts the tween from its beginning (NGUI 2.x name).
    public void Reset()
    {
    }
}
