using System.Collections.Generic;
using UnityEngine;

// The missiles of one ranger. GameMain calls Update every frame to fly the missiles in the air.
public class MissilePool
{
    public delegate void MissileIntializer(Missile missile);

    private RangerDesc _rangerDesc;
    private MissileIntializer _initializer;

    private List<Missile> _missileList = new List<Missile>();
    private List<Missile> _flyingMissileList = new List<Missile>();

    public MissilePool(AttackType attackType, RangerDesc rangerDesc, MissileIntializer intializer = null)
    {
        _rangerDesc = rangerDesc;
        _initializer = intializer;
    }

    public Missile Alloc()
    {
        Missile missile = null;
        if (_missileList.Count > 0)
        {
            missile = _missileList[_missileList.Count - 1];
            _missileList.RemoveAt(_missileList.Count - 1);
        }
        else
        {
            missile = CreateMissile();
        }

        _flyingMissileList.Add(missile);
        return missile;
    }

    public void Release(Missile missile)
    {
        missile.GameObject.SetActive(false);
        _flyingMissileList.Remove(missile);
        _missileList.Add(missile);
    }

    public void PreAlloc(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Missile missile = CreateMissile();
            missile.GameObject.SetActive(false);
            _missileList.Add(missile);
        }
    }

    public void Update(float deltaTime)
    {
        List<Missile> endMissileList = new List<Missile>();
        foreach (Missile missile in _flyingMissileList)
        {
            if (!missile.Update(deltaTime))
            {
                endMissileList.Add(missile);
            }
        }

        foreach (Missile missile in endMissileList)
        {
            Release(missile);
        }
    }

    public void Destroy()
    {
        foreach (Missile missile in _flyingMissileList)
        {
            Object.Destroy(missile.GameObject);
        }

        foreach (Missile missile in _missileList)
        {
            Object.Destroy(missile.GameObject);
        }

        _flyingMissileList.Clear();
        _missileList.Clear();
    }

    private Missile CreateMissile()
    {
        GameObject missileObject = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/" + _rangerDesc.AttackProjectile);
        missileObject.layer = (int)Const.GameLayer;

        if (_rangerDesc.ProjectileFx.Length >= 4)
        {
            GameObject fxObject = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/" + _rangerDesc.ProjectileFx);
            fxObject.transform.parent = missileObject.transform;
            fxObject.transform.localPosition = Vector3.zero;
        }

        Missile missile = new Missile(missileObject);
        if (_initializer != null)
        {
            _initializer(missile);
        }

        return missile;
    }
}
