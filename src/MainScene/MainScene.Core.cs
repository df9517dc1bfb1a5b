using System.Collections.Generic;
using UnityEngine;

// The lobby's core: serialized groups, shared state, Start, Update and the touch listener
public partial class MainScene : BaseScene, ITouchListener
{
    public static MainScene Static;

    public MenuObjectGroup MenuObjects;
    public RangerSelectGroup RangerSelectObjects;
    public GoodsGroup GoodsObjects;
    public InfoDictionaryGruop InfoDictionaryObjects;
    public GachaGroup GachaObjects;
    public InfoScreenGroup InfoScreenObjects;
    public OptionGroup OptionObjects;
    public RangerInfoGroup RangerInfoObjects;
    public CharacterBuyGroup CharacterBuyObjects;
    public UpgradeResultGroup UpgradeResultObjects;
    public EquipListGroup EquipListObjects;
    public SkillListGroup SkillListObjects;
    public RankGroup RankObjects;
    public StoreGroup StoreObjects;
    public WaitingRoomGroup WaitingRoomObjects;
    public GameObject UIAnchor;
    public List<GameObject> PopupList;

    public UserData MyData
    {
        get { return Persistent.Static.MyData; }
    }

    public StringDataManager StringDataManager
    {
        get { return Persistent.Static.StringDataManager; }
    }

    public Ranger Ranger1 { get; set; }
    public Ranger Ranger2 { get; set; }
    public Ranger Ranger3 { get; set; }
    public List<Ranger> RangerList { get; set; }
    public int SelectRangerSlotNo { get; set; }
    public Ranger TargetRanger { get; set; }
    public RangerData TargetRangerData { get; set; }
    public EquipItemDesc TargetEquipItemDesc { get; set; }
    public Vector3 OriginalSelectRangerPosition { get; set; }

    private Vector3 ranger1Position = new Vector3(0f, -10.5f, 0f);
    private Vector3 ranger2Position = new Vector3(-1.5f, -10.5f, 0f);
    private Vector3 ranger3Position = new Vector3(1.5f, -10.5f, 0f);
    private Vector3 SelectRangerPosition = new Vector3(0f, -10.5f, 0f);
    private Vector3 TargetRangerPosition = new Vector3(1.2f, -11f, 0f);

    private List<RangerDesc> ContinuousGachaRangerDescList = new List<RangerDesc>();
    private List<InfoRowComponent> InfoRowComponentList = new List<InfoRowComponent>();
    private List<SeriesInfoRowComponent> SeriesInfoRowComponentList = new List<SeriesInfoRowComponent>();
    private Dictionary<int, Texture2D> _shopTextureList = new Dictionary<int, Texture2D>();
    private List<ShopItemInfo> _shopItemInfoList = new List<ShopItemInfo>();
    private ShopItemInfo _shopItemInfo;
    private ItemDesc _selectItemDesc;
    private bool _isGameStart;
    private bool _isPopUpUI;
    private string _myUserId;
    private AudioClip _bgmAudioClip;
    private float _fadeOutVolumeTime;
    private float _dragStartX;
    private float _dragPanelX;
    private bool _isDragging;

    private void Start()
    {
        Static = this;
        Persistent.Init();
        Init();
        Persistent.Static.TouchManager.AddTouchListener(this);

        RangerList = new List<Ranger>();
        RangerData[] slotRangerData = { MyData.Slot1RangerData, MyData.Slot2RangerData, MyData.Slot3RangerData };
        for (int i = 0; i < slotRangerData.Length; ++i)
        {
            if (slotRangerData[i] != null)
            {
                SetRangerInit(slotRangerData[i], i + 1, true);
            }
        }

        GoodsObjects.Gold.text = MyData.Gold.ToString();
        GoodsObjects.Cash.text = MyData.Cash.ToString();
        GoodsObjects.RewardPoint.text = MyData.RewardPoint.ToString();

        InitRangerSelectUI();
        InitGatchaUI();
        InitInfoScreenUI();
        InitInfoDictionaryUI();
        InitOptionUI();
        InitRankUI();
        StartCoroutine(InitWaitingRoomUI());

        UIHelper.RegisterUIButtonHandler(MenuObjects.StartButton, gameObject, OnClickStartButton);
        UIHelper.RegisterUIButtonHandler(MenuObjects.GoldStoreButton, gameObject, OnClickGoldStore);
        UIHelper.RegisterUIButtonHandler(MenuObjects.CashStoreButton, gameObject, OnClickCashStore);
        UIHelper.RegisterUIButtonHandler(MenuObjects.OptionButton, gameObject, OnClickOptionButton);
        UIHelper.RegisterUIButtonHandler(MenuObjects.LeaderboardButton, gameObject, OnClickLeaderboardButton);
        UIHelper.RegisterUIButtonHandler(MenuObjects.AchievementsButton, gameObject, OnClickAchievementsButton);
        UIHelper.RegisterUIButtonHandler(MenuObjects.LobbyBackButton, gameObject, OnClickMoveLobby);
        // The app-store button offers the review reward until it has been taken
        MenuObjects.APStoreButton.SetActive(MyData.ReviewRewardState != ReviewRewardState.GetReward);
        UIHelper.RegisterUIButtonHandler(MenuObjects.APStoreButton, gameObject, () => { MenuObjects.APStoreButton.SetActive(false); MoveReviewPage(); });
        // The confirmed upgrade (level up, or grade up at the top level) instead of the bare RangerLevelUp
        UIHelper.RegisterUIButtonHandler(RangerInfoObjects.UpgradeButton, gameObject, OnPressRangerUpgrade);

        GameObject[] popups =
        {
            WaitingRoomObjects.WaitingRoom, OptionObjects.Option, OptionObjects.LanguageSelectPopup,
            InfoDictionaryObjects.InfoDictionary, InfoScreenObjects.InfoScreen, RangerInfoObjects.RangerInfo,
            RangerInfoObjects.RangerSlots, EquipListObjects.EquipListObjects, SkillListObjects.SkillListObjects,
            StoreObjects.Store, MenuObjects.InactiveBG
        };
        foreach (GameObject popup in popups)
        {
            popup.SetActive(false);
        }

        _bgmAudioClip = Resources.Load("Sound/BGM/bgm_main") as AudioClip;
        if (MyData.IsMusicOn)
        {
            PlayBGM(_bgmAudioClip, 1f);
        }
    }

    private void Update()
    {
        if (_fadeOutVolumeTime > 0f)
        {
            _fadeOutVolumeTime -= Time.deltaTime;
            if (_fadeOutVolumeTime <= 0f)
            {
                gameObject.audio.volume = 1f;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && Static == this && !_isPopUpUI && !MessagePanelComponent.IsCreate)
        {
            QuitGame();
        }
    }

    // Swiping the lobby drags it; released away from its place it slides to the rank panel or back
    void ITouchListener.OnTouchEvent(TouchEvent touchEvent, TouchInput touchInput)
    {
        if (this == null || Static != this || _isPopUpUI)
        {
            return;
        }

        Vector3 position = MenuObjects.MovePanel.transform.localPosition;
        if (touchEvent == TouchEvent.Begin)
        {
            _dragStartX = touchInput.TouchPosition.x;
            _dragPanelX = position.x;
            _isDragging = true;
        }
        else if (touchEvent == TouchEvent.Move && _isDragging)
        {
            position.x = _dragPanelX + (touchInput.TouchPosition.x - _dragStartX) * 640f / Screen.height;
            MenuObjects.MovePanel.transform.localPosition = position;
            MenuObjects.BackMovePanel.transform.localPosition = position;
        }
        else if (touchEvent == TouchEvent.End && _isDragging)
        {
            _isDragging = false;
            if (position.x > 300f && position.x != _dragPanelX)
            {
                OpenRankPanel();
            }
            else if (position.x != _dragPanelX)
            {
                OnClickMoveLobby();
            }
        }
    }

    private void OnPressChangeRanger1()
    {
        OnPressChangeRanger(1, Ranger1);
    }

    private void OnPressChangeRanger2()
    {
        OnPressChangeRanger(2, Ranger2);
    }

    private void OnPressChangeRanger3()
    {
        OnPressChangeRanger(3, Ranger3);
    }

    // Opens the ranger info popup on a slot's ranger; an empty slot is bought and filled first
    private void OnPressChangeRanger(int slotNo, Ranger ranger)
    {
        if (_isPopUpUI)
        {
            return;
        }

        if (ranger == null)
        {
            ranger = OpenRangerSlot(slotNo);
            if (ranger == null)
            {
                return;
            }
        }

        SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_button");
        SelectRangerSlotNo = slotNo;
        foreach (Ranger slotRanger in new Ranger[] { Ranger1, Ranger2, Ranger3 })
        {
            if (slotRanger != null && slotRanger != ranger)
            {
                slotRanger.GameObject.SetActive(false);
            }
        }
        SetPopUpUI(true);
        InitRangerInfoUI(ranger);
    }

    // Slot 2 or 3 opens as RangerSelectButtonUpdate shows it: a ranger of level 10 or 20, enough rangers, a bought slot
    private Ranger OpenRangerSlot(int slotNo)
    {
        if (!MyData.HaveLevelRanger((slotNo - 1) * 10) || MyData.MyRangerDataList.Count < slotNo || MyData.BuyRangerSlotCount < slotNo - 2)
        {
            return null;
        }

        if (MyData.BuyRangerSlotCount < slotNo - 1)
        {
            CostData cost = Persistent.Static.CostDataManager.GetCostData("CHARACTER_SLOT_" + (slotNo - 1));
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
            {
                return null;
            }

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
            messagePanel.SetGoodsIcon(cost.CostType == CostType.Gold ? "Coin" : "Ruby");
            messagePanel.SetGoodsLabel("X " + cost.Price);
            messagePanel.SetMessage(StringDataManager.GetText(8003));
            messagePanel.SetConfirmButton(() => { BuyRangerSlot(slotNo, cost); });
            return null;
        }

        RangerData rangerData = MyData.MyRangerDataList.Find(data => data.SlotNo == 0);
        if (rangerData == null)
        {
            return null;
        }

        rangerData.SlotNo = slotNo;
        if (slotNo == 2)
        {
            MyData.Slot2RangerData = rangerData;
        }
        else
        {
            MyData.Slot3RangerData = rangerData;
        }
        MyData.Save(false);
        return SetRangerInit(rangerData, slotNo, true);
    }

    private void BuyRangerSlot(int slotNo, CostData cost)
    {
        bool isGold = cost.CostType == CostType.Gold;
        int money = isGold ? MyData.Gold : MyData.Cash;
        if (money < cost.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
            {
                return;
            }

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
            messagePanel.SetMessage(StringDataManager.GetText(isGold ? 7087 : 7089, cost.Price - money));
            messagePanel.SetTitle(StringDataManager.GetText(isGold ? 7086 : 7088));
            messagePanel.SetConfirmButton(isGold ? new UiButtonHandler(GoGoldStore) : new UiButtonHandler(GoCashStore));
            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }

        if (isGold)
        {
            MyData.ConsumeGold(cost);
        }
        else
        {
            MyData.ConsumeCash(cost);
        }
        MyData.BuyRangerSlotCount = slotNo - 1;
        GoodsObjects.Gold.text = MyData.Gold.ToString();
        GoodsObjects.Cash.text = MyData.Cash.ToString();
        GoodsObjects.RewardPoint.text = MyData.RewardPoint.ToString();
        MyData.Save(false);
        RangerSelectButtonUpdate();
        OnPressChangeRanger(slotNo, null);
    }

    private void OnClickStartButton()
    {
        if (_isPopUpUI)
        {
            return;
        }

        WaitingRoomObjects.WaitingRoom.SetActive(true);
        SetPopUpUI(true);
        UpdateButtonDisable();
    }

    private void OnClickOptionButton()
    {
        if (_isPopUpUI)
        {
            return;
        }

        IsVisibleRanger(false);
        OptionObjects.Option.SetActive(true);
        SetPopUpUI(true);
    }

    private void OpenRankPanel()
    {
        RankObjects.MyBestScore.text = MyData.BestGameResult.TotalScore.ToString();
        StartCoroutine(MoveRankPanel());
    }

    private void OnClickMoveLobby()
    {
        StartCoroutine(MoveLobbyPanel());
    }

    // Lowers the BGM for the given seconds (0 restores it at once)
    private void SetFadeOutVolume(float seconds)
    {
        _fadeOutVolumeTime = seconds;
        gameObject.audio.volume = seconds > 0f ? 0.2f : 1f;
    }

    public void PlayBGM(AudioClip clip, float volume)
    {
        gameObject.audio.clip = clip;
        gameObject.audio.volume = volume;
        gameObject.audio.loop = true;
        gameObject.audio.Play();
    }
}
