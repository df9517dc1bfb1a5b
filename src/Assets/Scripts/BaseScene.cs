using System;
using UnityEngine;

// Common base of the scene scripts (TitleScene, MainScene, ResultScene, GameScene)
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
