using System.Collections.Generic;
using UnityEngine;

// Loads each prefab from Resources once and gives a new instance on every call
public class ObjectLoadManager
{
    private Dictionary<string, GameObject> _prefabDictionary = new Dictionary<string, GameObject>();

    public GameObject GetGameObject(string resourcePath)
    {
        GameObject prefab;
        if (_prefabDictionary.TryGetValue(resourcePath, out prefab) == false || prefab == null)
        {
            prefab = Resources.Load(resourcePath, typeof(GameObject)) as GameObject;
            _prefabDictionary[resourcePath] = prefab;
        }

        return Object.Instantiate(prefab) as GameObject;
    }

    public void Clear()
    {
        _prefabDictionary.Clear();
    }
}
