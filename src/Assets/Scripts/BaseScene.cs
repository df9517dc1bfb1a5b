using System;
using UnityEngine;

// Common base of TitleScene, MainScene and ResultScene
public class BaseScene : MonoBehaviour
{
    public BaseSceneObjectGroup BaseSceneObjects;

    protected void Init()
    {
        // The scenes play their BGM on the scene object's AudioSource
        if (gameObject.GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
    }

    [Serializable]
    public class BaseSceneObjectGroup
    {
    }
}
