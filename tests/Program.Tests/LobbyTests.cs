using System;
using System.Linq;
using DataStorage;
using UnityEngine;
using Xunit;

// The lobby (MainScene): each job driven by taps from the title, then the rules the jobs rest on.
public class LobbyTests
{
    private static UserData MyData { get { return Persistent.Static.MyData; } }
    private static MainScene Lobby { get { return MainScene.Static; } }

    // A new save, changed by setup at the title (then saved), then the lobby.
    private static void StartLobby(Action<UserData> setup = null)
    {
        MessagePanelComponent.IsCreate = false; // a popup left open by an earlier test would block every popup
        Game.NewSave();
        Game.StartTitle();
        if (setup != null)
        {
            setup(MyData);
            MyData.Save();
        }
        Game.Tap("TouchButton");
        EngineLoop.Run(1f);
        Assert.NotNull(MainScene.Static);
    }

    private static RangerData AddRanger(UserData data, int id, int level = 1)
    {
        RangerData rangerData = data.AddNewRanger(Persistent.Static.RangerDescManager.GetRangerDesc(id));
        rangerData.Level = level;
        return rangerData;
    }

    private static void Rich(UserData data)
    {
        data.Gold = 100000;
        data.Cash = 1000;
        data.RewardPoint = 1000;
    }

    private static string Text(int id, params object[] args)
    {
        return Persistent.Static.StringDataManager.GetText(id, args);
    }

    private static void Confirm()
    {
        Game.Tap("MessagePanel(Clone)/ConfirmButton");
    }

    [Fact]
    public void LobbyShowsTheSlotRangersAndTheGoods()
    {
        StartLobby(data =>
        {
            data.Gold = 1234;
            data.Cash = 56;
            data.RewardPoint = 78;
            data.Slot1RangerData.Level = 10;
            data.Slot2RangerData = AddRanger(data, 2);
            data.Slot2RangerData.SlotNo = 2;
        });

        Assert.Equal(1, Lobby.Ranger1.RangerData.Id);
        Assert.Equal(2, Lobby.Ranger2.RangerData.Id);
        Assert.Null(Lobby.Ranger3);
        Assert.Equal("1234", Lobby.GoodsObjects.Gold.text);
        Assert.Equal("56", Lobby.GoodsObjects.Cash.text);
        Assert.Equal("78", Lobby.GoodsObjects.RewardPoint.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ChangingSlot1ToAnotherOwnedRangerIsSaved()
    {
        StartLobby(data => AddRanger(data, 2));

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        Assert.True(Lobby.RangerInfoObjects.RangerInfo.activeSelf);
        Game.Tap("RangerInfoObjects/Character3Icon"); // not bought: the selection stays
        Assert.Equal(1, Lobby.SelectRanger.RangerData.Id);
        Game.Tap("RangerInfoObjects/Character2Icon");
        Game.Tap("RangerInfoObjects/SelectButton");

        Assert.Equal(2, Lobby.Ranger1.RangerData.Id);
        Assert.False(Lobby.RangerInfoObjects.RangerInfo.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartTitle();
        Assert.Equal(2, MyData.Slot1RangerData.Id);
        Assert.Equal(0, MyData.GetRangerData(1).SlotNo);
    }

    [Fact]
    public void RangerInfoAndSkillListShowStatsUnlockedSkillsAndEquipment()
    {
        int itemId = 6;
        StartLobby(data =>
        {
            data.Slot1RangerData.Level = 20;
            data.Slot1RangerData.EquipItem1Id = itemId;
        });

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        RangerData rangerData = MyData.Slot1RangerData;
        Assert.Equal("Lv. 20 " + Text(rangerData.RangerDesc.Name), Lobby.RangerInfoObjects.RangerName.text);
        Assert.Equal(Persistent.Static.RangerFactory.GetTotalAttack(rangerData).ToString(), Lobby.RangerInfoObjects.DamageLabel.text);
        Assert.Equal(Persistent.Static.EquipItemManager.GetEquipItemDesc(itemId).ItemIconName, Lobby.RangerInfoObjects.EquipmentSlot1.spriteName);
        Assert.Equal("XButton", Lobby.RangerInfoObjects.EquipmentSlot3.spriteName);

        Game.Tap("RangerInfoObjects/SkillPopupButton");
        SkillData skill1 = Persistent.Static.SkillDataManager.GetSkillData(rangerData.RangerDesc.Skill1);
        Assert.Equal(Text(skill1.SkillName), Lobby.SkillListObjects.Skill1Name.text);
        Assert.False(Lobby.SkillListObjects.Skill2Black.enabled);
        Assert.True(Lobby.SkillListObjects.Skill3Black.enabled);
        Game.Tap("SkillListObjects/CloseButton");
        Assert.False(Lobby.SkillListObjects.SkillListObjects.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LevelUpTakesTheCostAndRaisesLevelAndAttack()
    {
        StartLobby();
        RangerData rangerData = MyData.Slot1RangerData;
        float attack = Persistent.Static.RangerFactory.GetTotalAttack(rangerData);
        long price = Persistent.Static.CostDataManager.GetCostData("UPGRADE_LEVEL2_" + rangerData.RangerDesc.Grade).Price;

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        Game.Tap("RangerInfoObjects/UpgradeButton");
        Confirm();

        Assert.Equal(2, rangerData.Level);
        Assert.Equal(1000 - price, MyData.Gold);
        Assert.Equal(MyData.Gold.ToString(), Lobby.GoodsObjects.Gold.text);
        Assert.True(Persistent.Static.RangerFactory.GetTotalAttack(rangerData) > attack);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartTitle();
        Assert.Equal(2, MyData.Slot1RangerData.Level);
    }

    [Fact]
    public void LevelUpIsRefusedWithAPopupWhenGoldIsShort()
    {
        StartLobby(data => data.Gold = 10);

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        Game.Tap("RangerInfoObjects/UpgradeButton");
        Confirm();

        Assert.Equal(1, MyData.Slot1RangerData.Level);
        Assert.Equal(10, MyData.Gold);
        Assert.Equal(Text(7087, 30), EngineLoop.FindActive("MessagePanel(Clone)/MessageLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AtTheTopLevelUpgradeRaisesTheGrade()
    {
        StartLobby(data =>
        {
            Rich(data);
            data.Slot1RangerData.Level = data.Slot1RangerData.RangerDesc.MaxLevel;
        });
        RangerDesc before = MyData.Slot1RangerData.RangerDesc;

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        Game.Tap("RangerInfoObjects/UpgradeButton");
        Confirm();

        RangerData rangerData = MyData.Slot1RangerData;
        Assert.Equal(Grade.C, before.Grade);
        Assert.Equal(Grade.B, rangerData.RangerDesc.Grade);
        Assert.Equal(before.SetId, rangerData.RangerDesc.SetId);
        Assert.Equal(1, rangerData.Level);
        Assert.Equal(100000 - Persistent.Static.CostDataManager.GetCostData("CHADE_B").Price, MyData.Gold);
        Assert.Equal("Lv. 1 " + Text(rangerData.RangerDesc.Name), Lobby.RangerInfoObjects.RangerName.text);

        // the character's icon still selects it at its new grade
        Game.Tap("RangerInfoObjects/Character1Icon");
        Assert.Same(rangerData, Lobby.SelectRanger.RangerData);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EquipAnItemThenSellAnother()
    {
        StartLobby(data =>
        {
            data.AddNewEquipItem(Persistent.Static.EquipItemManager.GetEquipItemDesc(6));
            data.AddNewEquipItem(Persistent.Static.EquipItemManager.GetEquipItemDesc(8));
        });

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        Game.Tap("RangerInfoObjects/EquipmentSlotBG1");
        Game.Tap("EquipListObjects/Grid/1");
        Assert.Equal(EngineLoop.FindActive("EquipListObjects/Grid/1").transform.localPosition + Vector3.up * 224,
            Lobby.EquipListObjects.SelectBorder.transform.localPosition);
        Game.Tap("EquipListObjects/EquipButton");
        Assert.Equal(8, MyData.Slot1RangerData.EquipItem1Id);
        Assert.Equal(6, MyData.MyEquipItemDataList.Single().Id);

        Game.Tap("RangerInfoObjects/EquipmentSlotBG2");
        Game.Tap("EquipListObjects/SellButton");
        EngineLoop.Run(0.2f);

        Assert.Empty(MyData.MyEquipItemDataList);
        Assert.Equal(1000 + Persistent.Static.EquipItemManager.GetEquipItemDesc(6).SellPrice, MyData.Gold);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartTitle();
        Assert.Empty(MyData.MyEquipItemDataList);
        Assert.Equal(8, MyData.Slot1RangerData.EquipItem1Id);
    }

    [Fact]
    public void ALockedEquipmentSlotIsBoughtForItsSocketPrice()
    {
        StartLobby(Rich);
        long price = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_1").Price;

        Game.Tap("RangerSelectObjects/Ranger1SelectButton");
        Game.Tap("RangerInfoObjects/EquipmentSlotBG3");
        Assert.False(Lobby.EquipListObjects.EquipListObjects.activeSelf);
        Confirm();

        Assert.Equal(1, MyData.Slot1RangerData.OpenSlotCount);
        Assert.Equal(100000 - price, MyData.Gold);
        Assert.Equal(MyData.Gold.ToString(), Lobby.GoodsObjects.Gold.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BuyingACharacterTakesItsPriceAndIsSaved()
    {
        StartLobby(data => data.Cash = 100);
        long price = Persistent.Static.CostDataManager.GetCostData("SAKURA_LOCK").Price;

        Game.Tap("CharacterBuyObjects/Character2BuyButton");
        Confirm();

        Assert.True(MyData.HaveRanger(2));
        Assert.Equal(100 - price, MyData.Cash);
        Assert.False(Lobby.CharacterBuyObjects.Character2BuyButton.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartTitle();
        Assert.True(MyData.HaveRanger(2));
        Assert.Equal(100 - price, MyData.Cash);
    }

    [Theory]
    [InlineData("GoldRangerGachaButton", "NORMAL_GACHA", 1, 0)]
    [InlineData("CashRangerGachaButton", "PREMIUM_GACHA", 1, 0)]
    [InlineData("GoldGemGachaButton", "NORMAL_GACHA", 0, 1)]
    [InlineData("CashGemGachaButton", "PREMIUM_GACHA", 0, 1)]
    [InlineData("ContinuousRangerGachaButton", "BUNDLE_GACHA", 10, 0)]
    [InlineData("RewardPointGachaButton", "POINT_GACHA", 0, 1)]
    public void EachGachaTakesItsPriceAndAddsWhatItShows(string button, string costKey, int rangers, int items)
    {
        StartLobby(Rich);
        CostData cost = Persistent.Static.CostDataManager.GetCostData(costKey);
        int money = cost.CostType == CostType.Gold ? 100000 : 1000;

        Game.Tap("GachaObjects/" + button);
        Confirm();
        EngineLoop.Run(3f);

        int left = cost.CostType == CostType.Gold ? MyData.Gold : cost.CostType == CostType.Cash ? MyData.Cash : MyData.RewardPoint;
        Assert.Equal(money - cost.Price, left);
        Assert.Equal(1 + rangers, MyData.MyRangerDataList.Count);
        Assert.Equal(items, MyData.MyEquipItemDataList.Count);
        Assert.True(Lobby.InfoScreenObjects.InfoScreen.activeSelf);
        if (rangers > 0)
        {
            Assert.Same(MyData.MyRangerDataList.Last(), Lobby.TargetRangerData);
        }
        else
        {
            Assert.Same(MyData.MyEquipItemDataList.Single().EquipItemDesc, Lobby.TargetEquipItemDesc);
        }
        Game.Tap("InfoScreenObjects/ConfirmButton");
        EngineLoop.Run(2.5f);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartTitle();
        Assert.Equal(1 + rangers, MyData.MyRangerDataList.Count);
    }

    [Fact]
    public void TheGachaDrawsTheGradeItsOwnWeightsGive()
    {
        StartLobby();
        GradeWeightManager weights = Persistent.Static.GradeWeightManager;
        foreach (Grade grade in new[] { Grade.S, Grade.A, Grade.B })
        {
            weights.GetGradeWeight(grade).GachaGoldWeight = 0f;
            weights.GetGradeWeight(grade).GachaCashWeight = 100f;
        }
        weights.GetGradeWeight(Grade.A).GachaGoldWeight = 100f;

        Game.Tap("GachaObjects/GoldRangerGachaButton");
        Confirm();

        Assert.Equal(Grade.A, MyData.MyRangerDataList.Last().RangerDesc.Grade);

        foreach (Grade grade in new[] { Grade.S, Grade.A, Grade.B })
        {
            weights.GetGradeWeight(grade).RewardPointWeight = 0f;
            weights.GetGradeWeight(grade).ItemCashWeight = 100f;
        }
        weights.GetGradeWeight(Grade.B).RewardPointWeight = 100f;
        MyData.RewardPoint = 1000;
        EngineLoop.Run(5f);
        Game.Tap("InfoScreenObjects/ConfirmButton");
        EngineLoop.Run(2.5f);
        Game.Tap("GachaObjects/RewardPointGachaButton");
        Confirm();

        Assert.Equal(Grade.B, MyData.MyEquipItemDataList.Last().EquipItemDesc.Grade);
    }

    [Fact]
    public void DictionaryTabsListRangersEquipmentAndSeriesAndARowShowsItsInfo()
    {
        StartLobby();

        Game.Tap("InfoDictionaryObjects/RangerInfoButton");
        EngineLoop.Run(0.5f);
        Assert.True(Lobby.InfoDictionaryObjects.InfoDictionary.activeSelf);
        GameObject cell = EngineLoop.FindActive("Grid/2/InfoGroupComponent(Clone)");
        Game.Tap("Grid/2/InfoGroupComponent(Clone)");
        Assert.True(Lobby.InfoScreenObjects.InfoScreen.activeSelf);
        Assert.Equal(cell.GetComponent<InfoGroupComponent>().RangerDesc.Id, Lobby.TargetRangerData.Id);
        Game.Tap("InfoScreenObjects/CloseButton");

        Game.Tap("InfoDictionaryObjects/EquipmentInfoButton");
        EngineLoop.Run(0.5f);
        cell = EngineLoop.FindActive("Grid/1/InfoGroupComponent(Clone)");
        Game.Tap("Grid/1/InfoGroupComponent(Clone)");
        Assert.Same(cell.GetComponent<InfoGroupComponent>().EquipItemDesc, Lobby.TargetEquipItemDesc);
        Game.Tap("InfoScreenObjects/CloseButton");

        Game.Tap("InfoDictionaryObjects/SeriesInfoButton");
        EngineLoop.Run(0.5f);
        Assert.Equal(Persistent.Static.SkillDataManager.SeriesSkillDataDictionary.Count,
            Lobby.InfoDictionaryObjects.Grid.GetComponentsInChildren<SeriesInfoRowComponent>().Length);
        Game.Tap("InfoDictionaryObjects/CloseInfoDictionaryButton");
        Assert.False(Lobby.InfoDictionaryObjects.InfoDictionary.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void OptionsSwitchMusicSoundAndLanguage()
    {
        StartLobby();
        AudioSource bgm = Lobby.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);

        Game.Tap("MenuObjects/OptionButton");
        Assert.True(Lobby.OptionObjects.Option.activeSelf);
        Game.Tap("OptionObjects/MusicButton");
        Assert.False(bgm.isPlaying);
        Game.Tap("OptionObjects/SFXButton");
        Game.StartTitle();
        Assert.False(MyData.IsMusicOn);
        Assert.False(MyData.IsSFXOn);

        Game.Tap("TouchButton");
        EngineLoop.Run(1f);
        Game.Tap("OptionObjects/MusicButton");
        Assert.True(Lobby.GetComponent<AudioSource>().isPlaying);
        Assert.False(Lobby.OptionObjects.LanguageSelectPopup.activeSelf);
        Game.Tap("OptionObjects/LanguageButton");
        Assert.True(Lobby.OptionObjects.LanguageSelectPopup.activeSelf);
        Game.Tap("OptionObjects/KoreanButton");
        EngineLoop.Run(2f);
        Assert.Equal("Kor", PlayerPrefs.GetString("Language"));
        Assert.Equal(Text(7061), Lobby.OptionObjects.ConfirmLabel.text);
        Assert.NotEqual("OK", Lobby.OptionObjects.ConfirmLabel.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SwipingSlidesInTheRankPanelWithTheBestScoreAndBackReturns()
    {
        StartLobby(data => data.BestGameResult.TotalScore = 4321);

        EngineLoop.Drag(100f, 300f, 900f, 300f);
        EngineLoop.Run(1f);
        Assert.Equal(1500f, Lobby.MenuObjects.MovePanel.transform.localPosition.x);
        Assert.Equal("4321", Lobby.RankObjects.MyBestScore.text);

        Game.Tap("RankObjects/LobbyBackButton");
        EngineLoop.Run(1f);
        Assert.Equal(0f, Lobby.MenuObjects.MovePanel.transform.localPosition.x);

        // a touch already down when a touch manager begins to follow touches is left alone
        EngineLoop.Drag(100f, 300f, 900f, 300f);
        EngineLoop.Run(2 * EngineLoop.FrameStep);
        new TouchManager().UpdateTouch();
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData("WaitingRoomObjects/StartButton", false)]
    [InlineData("WaitingRoomObjects/StartHardModeButton", true)]
    public void WaitingRoomBuysAStartItemAndStartsARun(string startButton, bool hardMode)
    {
        StartLobby();
        ItemDesc item = Persistent.Static.ItemDescManager.GetShopItemList()[0];
        long price = Persistent.Static.CostDataManager.GetCostData(item.CostDefineId).Price;

        Game.Tap("MenuObjects/StartButton");
        Assert.True(Lobby.WaitingRoomObjects.WaitingRoom.activeSelf);
        Game.Tap("WaitingRoomObjects/ShopPanel/UITexture");
        Assert.Equal(1, MyData.MyStartItemDictionary[item.Id].Count);
        Assert.Equal(1000 - price, MyData.Gold);
        Assert.Empty(EngineLoop.Exceptions);

        Game.Tap(startButton);
        EngineLoop.Run(2f);
        Assert.Equal(hardMode, Persistent.Static.IsHardMode);
        Assert.Equal("GameScene", Persistent.Static.CurrentSceneName);
    }

    [Fact]
    public void LeaderRevivalIsSoldForRubiesAndRefusedWhenRubiesAreShort()
    {
        StartLobby();
        ItemDesc item = Persistent.Static.ItemDescManager.GetShopItemList()[3];
        CostData cost = Persistent.Static.CostDataManager.GetCostData(item.CostDefineId);
        MyData.Cash = (int)cost.Price;

        Game.Tap("MenuObjects/StartButton");
        UICamera.Tap(EngineLoop.FindActive("WaitingRoomObjects/ShopPanel/UITexture", 4));
        UICamera.Tap(EngineLoop.FindActive("WaitingRoomObjects/ShopPanel/UITexture", 4));

        Assert.Equal((int)ItemType.Item_Restore, item.Id);
        Assert.Equal(CostType.Cash, cost.CostType);
        Assert.Equal(1, MyData.MyStartItemDictionary[item.Id].Count);
        Assert.Equal(0, MyData.Cash);
        Assert.Equal(1000, MyData.Gold);
        Assert.NotNull(EngineLoop.FindActive("MessagePanel(Clone)/ConfirmButton"));
    }

    [Fact]
    public void AStartItemAtItsLimitIsNotSold()
    {
        StartLobby(data =>
        {
            int id = Persistent.Static.ItemDescManager.GetShopItemList()[0].Id;
            data.MyStartItemDictionary[id] = new StartItemData { Id = id, Count = 99 };
        });

        Game.Tap("MenuObjects/StartButton");
        Game.Tap("WaitingRoomObjects/ShopPanel/UITexture");

        Assert.Equal(99, MyData.MyStartItemDictionary.Values.Single().Count);
        Assert.Equal(1000, MyData.Gold);
        Assert.NotNull(EngineLoop.FindActive("MessagePanel(Clone)/ConfirmButton"));
    }

    [Fact]
    public void Slot2OpensAfterALevel10RangerAndASecondRangerAndIsBought()
    {
        StartLobby(data =>
        {
            data.Cash = 100;
            data.Slot1RangerData.Level = 10;
            AddRanger(data, 2);
        });
        long price = Persistent.Static.CostDataManager.GetCostData("CHARACTER_SLOT_1").Price;

        Game.Tap("RangerSelectObjects/Ranger3SelectButton");
        Assert.Null(EngineLoop.FindActive("MessagePanel(Clone)/ConfirmButton"));
        Assert.False(Lobby.RangerInfoObjects.RangerInfo.activeSelf);

        Game.Tap("RangerSelectObjects/Ranger2SelectButton");
        Confirm();

        Assert.Equal(1, MyData.BuyRangerSlotCount);
        Assert.Equal(100 - price, MyData.Cash);
        Assert.Equal(2, MyData.Slot2RangerData.Id);
        Assert.Equal(2, Lobby.Ranger2.RangerData.Id);
        Assert.True(Lobby.RangerInfoObjects.RangerInfo.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
