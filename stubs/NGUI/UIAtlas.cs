// Stand-in for NGUI 2.x UIAtlas: the sprite sheet a UISprite draws from (art only; referenced, not read).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
