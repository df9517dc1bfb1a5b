using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The runner's controller, on the main camera object beside GameScene. It starts the map, the rangers and
// the managers, reads the jump and attack input, moves the camera and the rangers, changes the leader when
// it dies and ends the run with a GameResult.
public class GameMain : MonoBehaviour, ITouchListener
{
    // a leader below this height has fallen into a pit
    private const float PitY = -6f;
    // height of a ground block's walkable top above its pivot (Ground prefabs' collider)
    private const float GroundTopHeight = 8.25f;
    // a new leader drops in from this height above the ground
    private const float DropHeight = 3f;
    private const float CameraDepth = -5f;
    private const float CameraMoveRatio = 5f;
    private const float DropCameraSpeed = 10f;
    private const float FollowRatio = 5f;
    private const float FlyingFallSpeed = 1.5f;
    private const float DeathKnockbackTime = 0.6f;
    private const float DropLandCheckTime = 0.3f;
    private const float GameOverWaitTime = 2f;
    private const int BonusItemScore = 100;
    private const int RewardPointScore = 1000;

    public static GameMain Static;

    // a cash item was taken: item 4 is re-rolled (MapManager)
    public static bool GetCashItem { get; set; }

    public GameScene GameScene { get; private set; }
    public MapManager MapManager { get; private set; }
    public AIManager AIManager { get; private set; }
    public SoundManager SoundManager { get; private set; }
    public UILabelPool UILabelPool { get; private set; }
    public DamageEffectPool DamageEffectPool { get; private set; }
    public PhysicMaterial AIPhysicMaterial { get; private set; }
    public List<AISpawnInfo> ReserveAISpawnInfoList { get; private set; }

    public Ranger FirstRanger { get; private set; }
    public Ranger SecondRanger { get; private set; }
    public Ranger ThirdRanger { get; private set; }

    public GameObject Megazord { get; set; }
    public GameObject MegazordEnd { get; private set; }
    public GameObject MegazordFlash { get; private set; }
    public GameObject MegazordActive { get; private set; }
    public UISprite HpBar { get; private set; }

    public bool IsStartGame { get; private set; }
    public bool IsDropRanger { get; private set; }
    public bool IsDropMoveCamera { get; private set; }
    public bool IsFixedCamera { get; private set; }
    public bool IsStageClear { get; private set; }
    public bool IsGameEnded { get; private set; }

    public int CurrentCombo { get; private set; }
    public int KillCount { get; set; }
    public int GetCash { get; set; }
    public bool HaveFallRevive { get; set; }
    public bool UseReviveItem { get; set; }
    public bool UsedReviveItem { get; set; }

    // NGUI colour codes put before the numbers of the floating labels
    public string CriticalColor = "[ff3030]";
    public string DamageColor = "[ffffff]";
    public string ComboColor = "[ffe040]";
    public string Coin5Color = "[ffd700]";
    public string CashColor = "[40e0ff]";

    public Color CriticalOutLineColor = new Color(0.4f, 0f, 0f);
    public Color DamageOutLineColor = new Color(0f, 0f, 0f);
    public Color ComboOutLineColor = new Color(0.5f, 0.25f, 0f);
    public Color Coin5OutLineColor = new Color(0.45f, 0.3f, 0f);
    public Color Coin10OutLineColor = new Color(0.55f, 0.35f, 0f);
    public Color CashOutLineColor = new Color(0f, 0.2f, 0.45f);

    private float _runSpeed;
    private float _attackCoolTime;
    private float _firstJumpX;
    private float _secondJumpX;
    private float _thirdJumpX;
    private float _changeRangerTime;
    private float _dropTime;
    private float _moveDistance;
    private float _lastCameraX;

    private int _killScore;
    private int _bonusScore;
    private int _maxCombo;
    private int _gold;
    private bool _isDoubleGold;
    private bool _haveLeaderRevival;

    private GameObject _megazordModel;
    private List<CharacInfo> _monsterPool = new List<CharacInfo>();
    private List<RangerData> _deadRangerDataList = new List<RangerData>();

    void ITouchListener.OnTouchEvent(TouchEvent touchEvent, TouchInput touchInput)
    {
        // touch listeners are never removed: do nothing once the scene is gone
        if (this == null)
        {
            return;
        }

        if (touchEvent != TouchEvent.Begin)
        {
            return;
        }

        if (touchInput.TouchPosition.x < Screen.width * 0.5f)
        {
            OnPressJumpButton();
        }
        else
        {
            OnPressAttackButton();
        }
    }

    private void Awake()
    {
        // skills of the rangers made in Start already use GameMain.Static
        Static = this;
    }

    public void Init(GameScene gameScene)
    {
        GameScene = gameScene;
    }

    void Start()
    {
        InitUI();
        Persistent.Static.TouchManager.AddTouchListener(this);

        if (Persistent.Static.MyData.IsMusicOn)
        {
            SoundHelper.Sound.PlayBGM("Sound/BGM/pro_stage_bgm");
        }

        GetCashItem = false;
        SoundManager = new SoundManager();
        UILabelPool = new UILabelPool();
        UILabelPool.PreAlloc(20);
        DamageEffectPool = new DamageEffectPool();
        DamageEffectPool.PreAlloc(15);
        AIManager = new AIManager();
        ReserveAISpawnInfoList = new List<AISpawnInfo>();

        AIPhysicMaterial = new PhysicMaterial();
        AIPhysicMaterial.bounciness = 0f;
        AIPhysicMaterial.dynamicFriction = 0f;
        AIPhysicMaterial.staticFriction = 0f;

        MegazordFlash = LoadInactiveEffect("Effect/MegazordFlash");
        MegazordActive = LoadInactiveEffect("Effect/Klaudy_BF Transform01");
        MegazordEnd = LoadInactiveEffect("Effect/MegazordEnd");

        HpBar = NGUITools.AddWidget<UISprite>(GameObject.Find("UIAnchor_HP"));
        HpBar.gameObject.SetActive(false);

        MapManager = new MapManager();
        if (Persistent.Static.IsHardMode)
        {
            MapManager.SetStageHardMode();
        }
        StartCoroutine(MapManager.Init(this, Persistent.Static.StageDescManager.GetStageDesc(1)));

        InitRangers();
        InitMegazord();
        _isDoubleGold = Persistent.Static.MyData.MyStartItemDictionary.ContainsKey((int)StartItem.EpicDust);

        UpdateCamera(0f, true);
        StartCoroutine(StartGame());
    }

    private void InitUI()
    {
        UIHelper.RegisterUIButtonHandler(GameScene.UIWidgets.JumpButton, gameObject, OnPressJumpButton, UIButtonMessage.Trigger.OnPress);
        UIHelper.RegisterUIButtonHandler(GameScene.UIWidgets.AttackButton, gameObject, OnPressAttackButton, UIButtonMessage.Trigger.OnPress);
        UIHelper.RegisterUIButtonHandler(GameScene.PopUpObjects.ContinueButton, gameObject, () => GameScene.SetPause(false), UIButtonMessage.Trigger.OnClick);
        UIHelper.RegisterUIButtonHandler(GameScene.PopUpObjects.ExitButton, gameObject, OnClickExit, UIButtonMessage.Trigger.OnClick);

        GameScene.UIWidgets.BlackBG.alpha = 0;
        GameScene.UIWidgets.BlackBG.gameObject.SetActive(false);

        GameScene.UIWidgets.ContinueButtonLabel.text = Persistent.Static.StringDataManager.GetText(7124);
        GameScene.UIWidgets.ExitButtonLabel.text = Persistent.Static.StringDataManager.GetText(7125);
        GameScene.UIWidgets.PopupDescriptionLabel.text = Persistent.Static.StringDataManager.GetText(7126);
        GameScene.UIWidgets.PopupButtonLabel.text = Persistent.Static.StringDataManager.GetText(7127);
    }

    private GameObject LoadInactiveEffect(string path)
    {
        GameObject effect = Persistent.Static.ObjectLoadManager.GetGameObject(path);
        effect.SetActive(false);
        return effect;
    }

    private void InitRangers()
    {
        UserData myData = Persistent.Static.MyData;
        FirstRanger = CreateRanger(myData.Slot1RangerData);
        SecondRanger = CreateRanger(myData.Slot2RangerData);
        ThirdRanger = CreateRanger(myData.Slot3RangerData);
        if (SecondRanger == null)
        {
            SecondRanger = ThirdRanger;
            ThirdRanger = null;
        }

        PlaceFollowers();
        AIManager.SetFirstRanger(FirstRanger);
        AddUnbeatable(FirstRanger);
    }

    private Ranger CreateRanger(RangerData rangerData)
    {
        if (rangerData == null)
        {
            return null;
        }

        Ranger ranger = Persistent.Static.RangerFactory.CreateRanger(rangerData);
        ranger.SetVisibleShadow(true);
        // rangers fall once the run starts (StartGame)
        ranger.Rigidbody.useGravity = IsStartGame;
        return ranger;
    }

    // The megazord model shown over the leader during a rush; it picks up items through its trigger.
    private void InitMegazord()
    {
        _megazordModel = Persistent.Static.ObjectLoadManager.GetGameObject("Megazord/" + FirstRanger.RangerDesc.DefaultMegazord);
        _megazordModel.layer = (int)Const.RangerLayer;
        _megazordModel.transform.localRotation = Quaternion.Euler(0, 90f, 0);

        CapsuleCollider megazordCollider = _megazordModel.AddComponent<CapsuleCollider>();
        megazordCollider.center = new Vector3(0, 1.6f, 0);
        megazordCollider.radius = 0.5f;
        megazordCollider.height = 3.2f;
        megazordCollider.isTrigger = true;

        _megazordModel.SetActive(false);
    }

    private IEnumerator StartGame()
    {
        while (!MapManager.IsReady)
        {
            yield return null;
        }

        // the first ground under the rangers
        MapManager.Update(transform.position, 0f);
        RemoveLoadingObjects();
        Resources.UnloadUnusedAssets();

        foreach (Ranger ranger in GetRangers())
        {
            ranger.Rigidbody.useGravity = true;
        }

        IsStartGame = true;
        SetRunSpeed(FirstRanger.RangerDesc.RunSpeed);
        UseStartItems();
    }

    private void RemoveLoadingObjects()
    {
        if (GameScene.LoadingMegazord != null)
        {
            Destroy(GameScene.LoadingMegazord);
            GameScene.LoadingMegazord = null;
        }
        if (GameScene.LoadingCameara != null)
        {
            Destroy(GameScene.LoadingCameara);
            GameScene.LoadingCameara = null;
        }
        if (GameScene.TooltipBorder != null)
        {
            Destroy(GameScene.TooltipBorder);
            GameScene.TooltipBorder = null;
        }
        if (GameScene.NowLodingLabel != null)
        {
            Destroy(GameScene.NowLodingLabel);
            GameScene.NowLodingLabel = null;
        }
        if (GameScene.LoadingMark != null)
        {
            Destroy(GameScene.LoadingMark);
            GameScene.LoadingMark = null;
        }
        if (GameScene.LodingBG != null)
        {
            Destroy(GameScene.LodingBG);
            GameScene.LodingBG = null;
        }
        GameScene.ToolTipLabel.enabled = false;
    }

    // One of each start item bought in the waiting room is used at the start of the run.
    private void UseStartItems()
    {
        UserData myData = Persistent.Static.MyData;
        List<StartItemData> startItemList = new List<StartItemData>(myData.MyStartItemDictionary.Values);
        foreach (StartItemData startItemData in startItemList)
        {
            if (startItemData.Id == (int)StartItem.EpicDust || startItemData.Count <= 0)
            {
                continue;
            }

            startItemData.Count--;
            ItemDesc itemDesc = Persistent.Static.ItemDescManager.GetItemDesc(startItemData.Id);
            UseItemSkill(itemDesc.ItemSkill1);
            UseItemSkill(itemDesc.ItemSkill2);
            UseItemSkill(itemDesc.ItemSkill3);
        }
        myData.Save(false);
    }

    private void UseItemSkill(int skillId)
    {
        if (skillId <= 0)
        {
            return;
        }

        Persistent.Static.SkillDataManager.GetSkillData(skillId).UseSkill(FirstRanger);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && IsStartGame && !IsGameEnded)
        {
            GameScene.SetPause(true);
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            OnPressJumpButton();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            OnPressAttackButton();
        }

        if (!IsStartGame || GameScene.IsPaused)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        _attackCoolTime -= deltaTime;
        SoundManager.Update(deltaTime);

        UpdateRangers(deltaTime);
        AIManager.Update(deltaTime);
        UpdateReserveAISpawn();
        UpdateMegazord();
        UpdateCamera(deltaTime, false);
        MapManager.Update(transform.position, deltaTime);
        UpdatePitFall();
        UpdateChangeRanger(deltaTime);

        if (GetCash > 0)
        {
            GetCashItem = true;
        }
    }

    private void OnDestroy()
    {
        Persistent.Static.ObjectLoadManager.Clear();
        MapManager.ClearStage();
        MapManager.DestroyItem();
        AIManager.Destroy();

        if (Static == this)
        {
            Static = null;
        }
    }

    //---------------------------------------------------------
    // input

    private bool CanControl()
    {
        if (!IsStartGame || IsGameEnded || IsFixedCamera || IsDropRanger || GameScene.IsPaused)
        {
            return false;
        }

        return !FirstRanger.IsDied && !FirstRanger.IsContainsStateModifier(StateType.Rush);
    }

    // Exit on the pause popup ends the run as a game over does.
    private void OnClickExit()
    {
        GameScene.SetPause(false);
        IsGameEnded = true;
        StartCoroutine(EndGame());
    }

    private void OnPressJumpButton()
    {
        if (!CanControl())
        {
            return;
        }

        Ranger ranger = FirstRanger;
        if (!ranger.IsFirstJumping)
        {
            FirstJump(ranger);
            _firstJumpX = ranger.Position.x;
            ReserveFollowerJump(1);
        }
        else if (ranger.CanSecondJump)
        {
            SecondJump(ranger);
            _secondJumpX = ranger.Position.x;
            ReserveFollowerJump(2);
        }
        else if (ranger.CanThirdJump)
        {
            ThirdJump(ranger);
            _thirdJumpX = ranger.Position.x;
            ReserveFollowerJump(3);
        }
        else if (ranger.CanFlying && !ranger.IsFlying)
        {
            ranger.IsFlying = true;
        }
    }

    private void OnPressAttackButton()
    {
        if (!CanControl())
        {
            return;
        }

        // the attack speed is the shortest time between two attacks
        if (_attackCoolTime > 0)
        {
            return;
        }

        _attackCoolTime = FirstRanger.AttackSpeed;
        FirstRanger.Attack();
    }

    private void Jump(Ranger ranger)
    {
        Vector3 velocity = ranger.Velocity;
        velocity.y = Const.JumpValue;
        ranger.Velocity = velocity;
        ranger.SetVisibleShadow(false);
    }

    private void FirstJump(Ranger ranger)
    {
        Jump(ranger);
        ranger.IsFirstJumping = true;
        ranger.CanSecondJump = true;
    }

    private void SecondJump(Ranger ranger)
    {
        Jump(ranger);
        ranger.IsSecondJumping = true;
        ranger.CanSecondJump = false;
        ranger.CanThirdJump = ranger.HaveThirdJumpSkill;
    }

    private void ThirdJump(Ranger ranger)
    {
        Jump(ranger);
        ranger.IsThirdJumping = true;
        ranger.CanThirdJump = false;
    }

    // The followers jump where the leader jumped.
    private void ReserveFollowerJump(int jumpNo)
    {
        foreach (Ranger follower in new Ranger[] { SecondRanger, ThirdRanger })
        {
            if (follower == null)
            {
                continue;
            }

            if (jumpNo == 1)
            {
                follower.ReserveFirstJump = true;
            }
            else if (jumpNo == 2)
            {
                follower.ReserveSecondJump = true;
            }
            else
            {
                follower.ReserveThirdJump = true;
            }
        }
    }

    private void UpdateFollowerJump(Ranger follower)
    {
        if (follower.ReserveFirstJump && follower.Position.x >= _firstJumpX)
        {
            follower.ReserveFirstJump = false;
            FirstJump(follower);
        }

        if (follower.ReserveSecondJump && follower.IsFirstJumping && follower.Position.x >= _secondJumpX)
        {
            follower.ReserveSecondJump = false;
            SecondJump(follower);
        }

        if (follower.ReserveThirdJump && follower.IsSecondJumping && follower.Position.x >= _thirdJumpX)
        {
            follower.ReserveThirdJump = false;
            ThirdJump(follower);
        }
    }

    //---------------------------------------------------------
    // every frame

    private List<Ranger> GetRangers()
    {
        List<Ranger> rangerList = new List<Ranger>();
        rangerList.Add(FirstRanger);
        if (SecondRanger != null)
        {
            rangerList.Add(SecondRanger);
        }
        if (ThirdRanger != null)
        {
            rangerList.Add(ThirdRanger);
        }
        return rangerList;
    }

    private void UpdateRangers(float deltaTime)
    {
        Ranger leader = FirstRanger;
        if (!IsGameEnded && !leader.IsDied && !IsFixedCamera)
        {
            Vector3 velocity = leader.Velocity;
            velocity.x = IsDropRanger ? 0f : _runSpeed;
            if (leader.IsFlying && velocity.y < -FlyingFallSpeed)
            {
                velocity.y = -FlyingFallSpeed;
            }
            leader.Velocity = velocity;
        }

        UpdateFollower(SecondRanger, Const.SecondRangerGap);
        UpdateFollower(ThirdRanger, Const.ThirdRangerGap);

        foreach (Ranger ranger in GetRangers())
        {
            ranger.Update(deltaTime);
            if (ranger.MissilePool != null)
            {
                ranger.MissilePool.Update(deltaTime);
            }
        }
    }

    private void UpdateFollower(Ranger follower, float gap)
    {
        if (follower == null)
        {
            return;
        }

        Vector3 velocity = follower.Velocity;
        if (IsGameEnded || IsFixedCamera || IsDropRanger)
        {
            velocity.x = 0f;
            follower.Velocity = velocity;
            return;
        }

        velocity.x = _runSpeed + (FirstRanger.Position.x + gap - follower.Position.x) * FollowRatio;
        follower.Velocity = velocity;
        UpdateFollowerJump(follower);

        // a follower that fell into a pit comes back behind the leader
        if (follower.Position.y < PitY)
        {
            follower.Position = FirstRanger.Position + Vector3.right * gap;
            follower.Velocity = Vector3.zero;
            follower.ResetReserveJump();
        }
    }

    private void UpdateReserveAISpawn()
    {
        if (ReserveAISpawnInfoList.Count == 0)
        {
            return;
        }

        List<AISpawnInfo> spawnInfoList = new List<AISpawnInfo>(ReserveAISpawnInfoList);
        ReserveAISpawnInfoList.Clear();
        foreach (AISpawnInfo spawnInfo in spawnInfoList)
        {
            CreateMonster(spawnInfo, true);
        }
    }

    // The megazord runs in the leader's place while it has the Megazord state (a rush).
    // At the end of the rush Ranger hides it and sets Megazord to null.
    private void UpdateMegazord()
    {
        if (!FirstRanger.IsContainsStateModifier(StateType.Megazord))
        {
            return;
        }

        if (Megazord == null)
        {
            Megazord = _megazordModel;
            Megazord.SetActive(true);
        }
        Megazord.transform.position = FirstRanger.Position;
    }

    private void UpdateCamera(float deltaTime, bool isImmediate)
    {
        if (IsFixedCamera || IsGameEnded)
        {
            return;
        }

        float screenWidth = GameScene.GetScreenMaxX() - GameScene.GetScreenMinX();
        float targetX = FirstRanger.Position.x + (0.5f - Const.CameraPositionXRatio) * screenWidth;
        float targetY = Mathf.Max(Const.CameraMinPostionY, FirstRanger.Position.y * Const.CameraHeightMoveRatio);
        float moveRatio = isImmediate ? 1f : Mathf.Min(1f, CameraMoveRatio * deltaTime);

        Vector3 position = transform.position;
        if (IsDropMoveCamera)
        {
            // glide to the new leader, faster than it runs
            float step = (_runSpeed + DropCameraSpeed) * deltaTime;
            float distance = targetX - position.x;
            if (Mathf.Abs(distance) <= step)
            {
                position.x = targetX;
                IsDropMoveCamera = false;
            }
            else
            {
                position.x += distance > 0 ? step : -step;
            }
        }
        else
        {
            position.x = targetX;
        }
        position.y = Mathf.Lerp(position.y, targetY, moveRatio);
        position.z = CameraDepth;
        transform.position = position;

        if (isImmediate)
        {
            _lastCameraX = position.x;
        }

        // the distance run is the move score
        if (position.x > _lastCameraX)
        {
            _moveDistance += position.x - _lastCameraX;
            _lastCameraX = position.x;
        }
    }

    private void UpdatePitFall()
    {
        Ranger leader = FirstRanger;
        if (leader.IsDied || IsGameEnded || IsFixedCamera || IsDropRanger)
        {
            return;
        }

        if (leader.Position.y >= PitY)
        {
            return;
        }

        if (leader.IsContainsStateModifier(StateType.Rush))
        {
            leader.SetPositionY(2f);
            leader.Velocity = Vector3.zero;
            return;
        }

        // start item "solo fall": one fall is forgiven
        if (HaveFallRevive)
        {
            HaveFallRevive = false;
            DropLeader();
            return;
        }

        leader.SetDie(true);
    }

    //---------------------------------------------------------
    // death and the change of the leader

    // The leader died (CharacInfo.SetDie): it is knocked away while the camera stands still, then ChangeRanger.
    public void DieChangeRanger()
    {
        Ranger deadRanger = FirstRanger;
        deadRanger.SetAttack(false);
        deadRanger.StopAlphaFadeInOut();
        deadRanger.StateClear();
        if (deadRanger.HaveDisappearDieSkillType())
        {
            deadRanger.RemoveSkillType(SkillType.DisappearDie);
        }
        deadRanger.ResetReserveJump();
        deadRanger.Velocity = new Vector3(-Const.DamageBounceX, Const.DamageBounceY, 0);

        IsFixedCamera = true;
        _changeRangerTime = 0f;
    }

    // start item "leader revival": the fallen rangers come back when the last one dies
    public void ReviveChangeRanger()
    {
        _haveLeaderRevival = true;
    }

    private void UpdateChangeRanger(float deltaTime)
    {
        if (IsFixedCamera)
        {
            _changeRangerTime += deltaTime;
            if (_changeRangerTime >= DeathKnockbackTime)
            {
                IsFixedCamera = false;
                ChangeRanger();
            }
        }
        else if (IsDropRanger)
        {
            _dropTime += deltaTime;
            bool isLanded = _dropTime >= DropLandCheckTime && Mathf.Abs(FirstRanger.Velocity.y) < 0.1f;
            if (isLanded || _dropTime >= Const.DropRangerLimitTime)
            {
                IsDropRanger = false;
            }
        }
    }

    private void ChangeRanger()
    {
        // the run was already ended (Exit on the pause popup) during the knockback
        if (IsGameEnded)
        {
            return;
        }

        Ranger deadRanger = FirstRanger;
        if (SecondRanger != null)
        {
            _deadRangerDataList.Add(deadRanger.RangerData);
            RemoveRanger(deadRanger);
            FirstRanger = SecondRanger;
            SecondRanger = ThirdRanger;
            ThirdRanger = null;
            StartLeader();
        }
        else if (_haveLeaderRevival)
        {
            _haveLeaderRevival = false;
            _deadRangerDataList.Add(deadRanger.RangerData);
            RemoveRanger(deadRanger);
            ReviveRangers();
            StartLeader();
        }
        else if (UseReviveItem)
        {
            // the revive item: the leader gets up and rushes for 2 s (MapManager uses UseReviveItem up)
            deadRanger.SetDie(false);
            deadRanger.Position = new Vector3(FirstRangerTargetX(), 2f, GameScene.PlayDepth);
            deadRanger.Velocity = Vector3.zero;
            AddUnbeatable(deadRanger);
            MapManager.CreateRushGroundPattern(2f);
        }
        else
        {
            IsGameEnded = true;
            StartCoroutine(EndGame());
        }
    }

    private float FirstRangerTargetX()
    {
        float screenWidth = GameScene.GetScreenMaxX() - GameScene.GetScreenMinX();
        return transform.position.x - (0.5f - Const.CameraPositionXRatio) * screenWidth;
    }

    private void ReviveRangers()
    {
        List<Ranger> rangerList = new List<Ranger>();
        foreach (RangerData rangerData in _deadRangerDataList)
        {
            rangerList.Add(CreateRanger(rangerData));
        }
        _deadRangerDataList.Clear();

        FirstRanger = rangerList[0];
        SecondRanger = rangerList.Count > 1 ? rangerList[1] : null;
        ThirdRanger = rangerList.Count > 2 ? rangerList[2] : null;
    }

    private void RemoveRanger(Ranger ranger)
    {
        if (ranger.MissilePool != null)
        {
            ranger.MissilePool.Destroy();
        }
        Destroy(ranger.GameObject);
    }

    private void StartLeader()
    {
        AIManager.SetFirstRanger(FirstRanger);
        AddUnbeatable(FirstRanger);
        SetRunSpeed(FirstRanger.RangerDesc.RunSpeed);
        DropLeader();
    }

    private void AddUnbeatable(Ranger ranger)
    {
        ranger.AddStateModifier(new StateModifier(StateType.Unbeatable, SkillType.Active, Const.ChangeUnbeatableTime, 0f));
    }

    // The leader drops onto the first ground ahead that has ground behind it for the followers.
    private void DropLeader()
    {
        // look for the ground from where the leader runs on screen (a new or revived leader may be far behind)
        FirstRanger.SetPositionX(FirstRangerTargetX());
        GroundBlock dropGround = null;
        foreach (GroundBlock groundBlock in MapManager.GetCreateGroundXList())
        {
            if (groundBlock.GroundObject != null && (groundBlock.Type == "M" || groundBlock.Type == "R"))
            {
                dropGround = groundBlock;
                break;
            }
        }

        Vector3 position = new Vector3(FirstRanger.Position.x, DropHeight, GameScene.PlayDepth);
        if (dropGround != null)
        {
            position = new Vector3(dropGround.X, dropGround.Y + GroundTopHeight + DropHeight, GameScene.PlayDepth);
        }

        FirstRanger.Position = position;
        FirstRanger.Velocity = Vector3.zero;
        FirstRanger.IsFirstJumping = false;
        FirstRanger.IsSecondJumping = false;
        FirstRanger.IsThirdJumping = false;
        FirstRanger.IsFlying = false;
        FirstRanger.CanSecondJump = false;
        FirstRanger.CanThirdJump = false;
        FirstRanger.ResetReserveJump();
        PlaceFollowers();

        IsDropRanger = true;
        IsDropMoveCamera = true;
        _dropTime = 0f;
    }

    private void PlaceFollowers()
    {
        if (SecondRanger != null)
        {
            SecondRanger.Position = FirstRanger.Position + Vector3.right * Const.SecondRangerGap;
            SecondRanger.Velocity = Vector3.zero;
            SecondRanger.ResetReserveJump();
        }
        if (ThirdRanger != null)
        {
            ThirdRanger.Position = FirstRanger.Position + Vector3.right * Const.ThirdRangerGap;
            ThirdRanger.Velocity = Vector3.zero;
            ThirdRanger.ResetReserveJump();
        }
    }

    private IEnumerator EndGame()
    {
        float waitTime = GameOverWaitTime;
        while (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        GameResult gameResult = new GameResult();
        gameResult.KillScore = _killScore;
        gameResult.MoveScore = (int)_moveDistance;
        gameResult.TotalScore = gameResult.KillScore + gameResult.MoveScore + _bonusScore;
        gameResult.MaxCombo = _maxCombo;
        gameResult.IsDoubleGold = _isDoubleGold;
        gameResult.GetGold = _isDoubleGold ? _gold * 2 : _gold;
        gameResult.GetRewardPoint = gameResult.TotalScore / RewardPointScore;
        gameResult.LastStageNo = MapManager.GetStageNo;

        Persistent.Static.LastPlayGameResult = gameResult;
        Persistent.Static.MoveScene("ResultScene");
    }

    //---------------------------------------------------------
    // monsters

    public void CreateMonster(AISpawnInfo spawnInfo, bool isDrop)
    {
        NPCData npcData = spawnInfo.NPCData;
        if (npcData == null)
        {
            npcData = Persistent.Static.NPCDataManager.GetNPCData(spawnInfo.Id);
        }

        string modelName = npcData.Map1Model;
        string modelSound = npcData.Map1ModelSound;
        float hpHeight = npcData.HpHeight1;
        int stageId = MapManager.StageDesc.Id;
        if (stageId == 2)
        {
            modelName = npcData.Map2Model;
            modelSound = npcData.Map2ModelSound;
            hpHeight = npcData.HpHeight2;
        }
        else if (stageId == 3)
        {
            modelName = npcData.Map3Model;
            modelSound = npcData.Map3ModelSound;
            hpHeight = npcData.HpHeight3;
        }
        else if (stageId == 4)
        {
            modelName = npcData.Map4Model;
            modelSound = npcData.Map4ModelSound;
            hpHeight = npcData.HpHeight4;
        }
        else if (stageId == 5)
        {
            modelName = npcData.Map5Model;
            modelSound = npcData.Map5ModelSound;
            hpHeight = npcData.HpHeight5;
        }

        CharacInfo monster = GetReleasedMonster(npcData, modelName);
        if (monster != null)
        {
            // Init looks the CharacterComponent up, which an inactive object does not give
            monster.GameObject.SetActive(true);
        }
        else
        {
            monster = new CharacInfo();
            monster.GameObject = Persistent.Static.ObjectLoadManager.GetGameObject("NPC/" + modelName);
            monster.GameObject.layer = (int)Const.AILayer;

            GameObject shadow = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/Shadow");
            shadow.transform.parent = monster.GameObject.transform;
            shadow.transform.localPosition = Vector3.forward * 0.05f;
            shadow.transform.localRotation = Quaternion.Euler(285, 90, 0f);
            shadow.transform.localScale = new Vector3(3.5f, 2f, 1f);
            monster.Shadow = shadow;
        }

        monster.AIInit(npcData, MapManager.CurrentStageInfo, hpHeight, modelSound);
        monster.ICharacterController = new AIController(monster, npcData);
        monster.GameObject.transform.localRotation = Quaternion.Euler(0, 270, 0);
        monster.Position = new Vector3(spawnInfo.X, spawnInfo.Y, GameScene.PlayDepth);
        monster.SetVisibleShadow(!isDrop);

        // monsters dropped by a killed monster or box jump out of it
        monster.IsDropSpawn = isDrop || spawnInfo.IsDrop;
        if (monster.IsDropSpawn)
        {
            monster.Velocity = new Vector3(Random.Range(2f, 4f), Random.Range(8f, 12f), 0);
        }

        AIManager.AddNewAI(monster);
    }

    private CharacInfo GetReleasedMonster(NPCData npcData, string modelName)
    {
        foreach (CharacInfo monster in _monsterPool)
        {
            AIController aiController = monster.ICharacterController as AIController;
            if (aiController != null && aiController.NPCData.Id == npcData.Id && monster.GameObject.name == modelName + "(Clone)")
            {
                _monsterPool.Remove(monster);
                return monster;
            }
        }

        return null;
    }

    // A released monster stays in AIManager.AIList (its pattern keeps ticking) and is reused by CreateMonster.
    // It is called again every frame for a released monster, so it must do nothing the second time.
    public void MonsterRealese(CharacInfo characInfo)
    {
        if (_monsterPool.Contains(characInfo))
        {
            return;
        }

        // a released monster can neither be hit nor kill
        characInfo.IsDied = true;
        _monsterPool.Add(characInfo);
    }

    //---------------------------------------------------------
    // score, gold, combo

    public void AddScore(int score, bool isBonusScore)
    {
        if (IsGameEnded)
        {
            return;
        }

        float ratio = 1f;
        if (FirstRanger.IsContainsStateModifier(StateType.ScoreUpRatio))
        {
            ratio += FirstRanger.GetStateModifier(StateType.ScoreUpRatio).Value;
        }

        int addScore = (int)(score * ratio);
        if (isBonusScore)
        {
            _bonusScore += addScore;
        }
        else
        {
            _killScore += addScore;
        }
    }

    public void AddBonusScore()
    {
        AddScore(BonusItemScore, true);
    }

    public void AddGold(int gold)
    {
        if (IsGameEnded)
        {
            return;
        }

        _gold += gold;
    }

    public void AddCombo()
    {
        CurrentCombo++;
        if (CurrentCombo > _maxCombo)
        {
            _maxCombo = CurrentCombo;
        }
    }

    public void ResetCombo()
    {
        CurrentCombo = 0;
    }

    public void SetRunSpeed(float runSpeed)
    {
        _runSpeed = runSpeed;
    }

    // The start-item icons are not among the scene's widgets; nothing to refresh.
    public void SetStartItemIcon()
    {
    }

    // Floats a damage/combo/coin label up for the duration, then gives it back to the pool.
    public IEnumerator BeginLoop(float duration, UILabel label)
    {
        Vector3 startPosition = label.transform.localPosition;
        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            label.transform.localPosition = startPosition + Vector3.up * (40f * time / duration);
            yield return null;
        }

        UILabelPool.Release(label);
    }
}
