using System.Collections.Generic;
using UnityEngine;

// The hit effects shown on damaged monsters; users release them after they have played (0.8 s).
public class DamageEffectPool
{
    private const int MaxEffectCount = 30;

    private List<GameObject> _effectList = new List<GameObject>();
    private int _createdCount;

    public bool CanAlloc()
    {
        return _effectList.Count > 0 || _createdCount < MaxEffectCount;
    }

    public GameObject Alloc()
    {
        if (_effectList.Count > 0)
        {
            GameObject effect = _effectList[_effectList.Count - 1];
            _effectList.RemoveAt(_effectList.Count - 1);
            effect.SetActive(true);
            return effect;
        }

        GameObject newEffect = CreateEffect();
        newEffect.SetActive(true);
        return newEffect;
    }

    public void Release(GameObject effect)
    {
        if (effect == null)
        {
            return;
        }

        effect.SetActive(false);
        _effectList.Add(effect);
    }

    public void PreAlloc(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Release(CreateEffect());
        }
    }

    private GameObject CreateEffect()
    {
        _createdCount++;
        return Persistent.Static.ObjectLoadManager.GetGameObject("Effect/DamageEffect");
    }
}
