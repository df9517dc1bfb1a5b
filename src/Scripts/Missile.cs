using UnityEngine;

// A ranger's arrow (parabolic flight) or magic shot (straight flight). The speeds and the bow
// constants of Const are per frame of 1/60 s. A missile hits the first living monster it reaches.
public class Missile
{
    private const float FrameTime = 1f / 60f;
    private const float FlightDistance = 12f;
    private const float ArrowHitRange = 0.6f;
    private const float FallLimitY = -10f;

    public int AttackNo { get; set; }
    public MissilePool MissilePool { get; set; }
    public GameObject GameObject { get; private set; }
    public MissileType MissileType { get; set; }

    private Ranger _owner;
    private float _speed;
    private float _velocityY;
    private float _angle;
    private float _flownDistance;
    private float _maxDistance;

    public Missile(GameObject gameObject)
    {
        GameObject = gameObject;
    }

    public void Init(float attackDamage, Ranger owner, float speed)
    {
        _owner = owner;
        _speed = speed;
        _velocityY = Const.BowMissileStartVelocityY;
        _angle = Const.BowMissileStartAngle;
        _flownDistance = 0f;

        _maxDistance = FlightDistance;
        if (owner.IsContainsStateModifier(StateType.RangeIncrease))
        {
            _maxDistance += owner.GetStateModifier(StateType.RangeIncrease).Value;
        }

        GameObject.SetActive(true);
    }

    // Moves the missile one frame; false once it has hit, fallen or flown its range.
    public bool Update(float deltaTime)
    {
        float frames = deltaTime / FrameTime;
        Vector3 position = GameObject.transform.position;
        position.x += _speed * frames;
        _flownDistance += _speed * frames;

        if (MissileType == MissileType.Arrow)
        {
            position.y += _velocityY * frames;
            _velocityY += Const.BowMissileGravity * frames;
            _angle = Mathf.Min(_angle + Const.BowMissileAddAngle * frames, Const.BowMissileEndAngle);
            GameObject.transform.rotation = Quaternion.Euler(0, 180, _angle);
        }
        GameObject.transform.position = position;

        if (HitMonster(position))
        {
            return false;
        }

        if (_flownDistance > _maxDistance || position.y < FallLimitY)
        {
            return false;
        }

        return position.x <= GameMain.Static.GameScene.GetScreenMaxX();
    }

    private bool HitMonster(Vector3 position)
    {
        float hitRange = ArrowHitRange;
        if (MissileType == MissileType.Magic)
        {
            hitRange = Const.LinearMissileAddRange * 0.5f;
        }

        foreach (CharacInfo aiInfo in GameMain.Static.AIManager.AIList)
        {
            if (aiInfo == null || aiInfo.IsDied || aiInfo.IsRealese)
            {
                continue;
            }

            Vector3 aiPosition = aiInfo.Position;
            aiPosition.y += aiInfo.Height;
            if (Vector3.Distance(aiPosition, position) > hitRange)
            {
                continue;
            }

            AttackInfo attackInfo = _owner.GeAttackInfo(false);
            attackInfo.AttackNo = AttackNo;
            bool isPenetrate = attackInfo.IsPenetrateMissile;
            aiInfo.AddDamage(attackInfo, _owner.RangerDesc, false);
            if (!isPenetrate)
            {
                return true;
            }
        }

        return false;
    }
}
