using System;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The stores and the platform services, driven from the lobby.
public class StoreTests : IDisposable
{
    public StoreTests()
    {
        ForgetProcessState();
    }

    public void Dispose()
    {
        ForgetProcessState();
    }

    [Fact]
    public void GoldStoreBuysEachGoldPackWithCash()
    {
        Game.NewSave();
        Game.StartLobby();
        MyData.Cash = 880;

        Game.Tap("MenuObjects/GoldStoreButton");
        for (int pack = 1; pack <= 5; pack++)
        {
            Game.Tap("StoreObjects/Gold" + pack);
            Game.Tap("MessagePanel(Clone)/ConfirmButton");
        }

        Assert.Equal("0", MainScene.Static.GoodsObjects.Cash.text);
        Assert.Equal("1125500", MainScene.Static.GoodsObjects.Gold.text);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartLobby();
        Assert.Equal(0, MyData.Cash);
        Assert.Equal(1125500, MyData.Gold);
    }

    [Fact]
    public void GoldPackIsRefusedWhenCashIsShortAndTheRubyShopIsOffered()
    {
        Game.NewSave();
        Game.StartLobby();
        MyData.Cash = 10;

        Game.Tap("MenuObjects/GoldStoreButton");
        Game.Tap("StoreObjects/Gold2");
        Game.Tap("MessagePanel(Clone)/ConfirmButton");

        Assert.Equal("You need 40 more rubies. Go to the ruby shop?", PopupMessage());
        Assert.Equal(10, MyData.Cash);
        Assert.Equal(1000, MyData.Gold);
        Game.Tap("MessagePanel(Clone)/ConfirmButton");
        Assert.True(MainScene.Static.StoreObjects.CashPanel.activeSelf);
    }

    [Fact]
    public void CashStoreAsksForPricesAndAnUnpaidPurchaseGivesNoRubies()
    {
        Game.NewSave();
        Game.StartLobby();
        Assert.False(Persistent.Static.IAPManager.IsReciveProducts);

        Game.Tap("MenuObjects/CashStoreButton");
        Assert.Equal("$0.99", MainScene.Static.StoreObjects.Cash1Price.text);
        Assert.Equal("$29.99", MainScene.Static.StoreObjects.Cash5Price.text);
        Game.Tap("StoreObjects/Cash1");
        Assert.Equal("Buy 20 for $0.99?", PopupMessage());
        Game.Tap("MessagePanel(Clone)/ConfirmButton");

        Assert.Equal("Purchase canceled.", PopupMessage());
        Assert.Equal(10, MyData.Cash);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheGoldX2PackAsksTheBillingSideAndIsRefusedOnceOwned()
    {
        Game.NewSave();
        Game.StartLobby();
        Game.Tap("MenuObjects/CashStoreButton");

        BuyCashPack(6);
        Assert.Equal("Purchase canceled.", PopupMessage());
        Assert.False(MyData.MyStartItemDictionary.ContainsKey((int)StartItem.EpicDust));
        Game.Tap("MessagePanel(Clone)/ConfirmButton");

        MyData.MyStartItemDictionary.Add((int)StartItem.EpicDust, new StartItemData { Id = (int)StartItem.EpicDust, Count = 1 });
        Game.Tap("StoreObjects/Cash6");
        Assert.Equal(Persistent.Static.StringDataManager.GetText(7229), PopupMessage());
        Assert.Null(EngineLoop.FindActive("MessagePanel(Clone)/CancelButton"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void APaidAnswerGrantsThePacksRubiesOnce()
    {
        Game.NewSave();
        Game.StartLobby();
        Game.Tap("MenuObjects/CashStoreButton");

        AndroidJavaObject.NextPurchaseAnswer = "1=ruby55";
        BuyCashPack(2);
        Assert.Equal("Purchase complete.", PopupMessage());
        Game.Tap("MessagePanel(Clone)/ConfirmButton");
        BuyCashPack(2);

        Assert.Equal("Purchase canceled.", PopupMessage());
        Assert.Equal(65, MyData.Cash);
        Game.StartLobby();
        Assert.Equal(65, MyData.Cash);
    }

    [Fact]
    public void AFailedVerificationGivesNoRubies()
    {
        Game.NewSave();
        Game.StartLobby();
        Game.Tap("MenuObjects/CashStoreButton");

        AndroidJavaObject.NextPurchaseAnswer = "2=ruby20";
        BuyCashPack(1);

        Assert.Equal("Purchase failed.", PopupMessage());
        Assert.Equal(10, MyData.Cash);
    }

    [Fact]
    public void RestoreAsksTheBillingSideAndRestoresOnlyAPaidItem()
    {
        Game.NewSave();
        Game.StartLobby();
        Game.Tap("MenuObjects/CashStoreButton");

        Game.Tap("StoreObjects/RestoreButton");
        Assert.Null(EngineLoop.FindActive("MessagePanel(Clone)"));
        Assert.False(MyData.MyStartItemDictionary.ContainsKey((int)StartItem.EpicDust));

        AndroidJavaObject.NextPurchaseAnswer = "EcoinX2";
        Game.Tap("StoreObjects/RestoreButton");
        Assert.Equal(1, MyData.MyStartItemDictionary[(int)StartItem.EpicDust].Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RewardedAdsHaveNoAdSoNothingIsGiven()
    {
        Game.NewSave();
        Game.StartLobby();

        Game.Tap("MenuObjects/CashStoreButton");
        Game.Tap("StoreObjects/FreeCashButton");
        Game.Tap("StoreObjects/CloseButton");
        Game.Tap("MenuObjects/StartButton");
        Game.Tap("WaitingRoomObjects/FreeButton");

        Assert.Equal(10, MyData.Cash);
        Assert.Equal(0, PlayerPrefs.GetInt("FreeItem"));
        Assert.Empty(MyData.MyStartItemDictionary);
        Assert.Null(EngineLoop.FindActive("MessagePanel(Clone)"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PlayGamesButtonsRunButSignInIsRefused()
    {
        Game.NewSave();
        Game.StartLobby();

        Game.Tap("MenuObjects/LeaderboardButton");
        Game.Tap("MenuObjects/AchievementsButton");
        Game.Tap("MenuObjects/OptionButton");
        Game.Tap("OptionObjects/GoogleButton");

        Assert.False(Social.localUser.authenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("AutoLogin"));
        Assert.Equal("Log in with another account", MainScene.Static.OptionObjects.GoogleLabel.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AdsAreRequestedAtStartAndTheBannerIsHiddenWhenARunStarts()
    {
        Game.NewSave();
        Game.StartLobby();
        BannerView banner = Persistent.Static.BannerView;

        Game.Tap("MenuObjects/GoldStoreButton");
        Game.Tap("StoreObjects/CloseButton");
        Assert.True(banner.IsShown);
        Game.Tap("MenuObjects/StartButton");
        Game.Tap("WaitingRoomObjects/StartButton");
        EngineLoop.Run(1f);

        Assert.Equal("GameScene", Persistent.Static.CurrentSceneName);
        Assert.False(banner.IsShown);
    }

    [Fact]
    public void ReviewButtonGivesTenRubiesOnceAndOpensTheStorePage()
    {
        Game.NewSave();
        Game.StartLobby();
        int cash = MyData.Cash;

        Game.Tap("MenuObjects/APStoreButton");

        Assert.Equal("Thanks for your review! You got 10 rubies.", PopupMessage());
        Assert.Equal(ReviewRewardState.GetReward, MyData.ReviewRewardState);
        Assert.Null(EngineLoop.FindActive("MenuObjects/APStoreButton"));
        Game.StartLobby();
        Assert.Null(EngineLoop.FindActive("MenuObjects/APStoreButton"));
        Assert.Equal(cash + 10, MyData.Cash);
    }

    [Fact]
    public void BackKeyQuitsFromTheLobbyButNotFromAPopup()
    {
        Game.NewSave();
        Game.StartLobby();

        Game.Tap("MenuObjects/GoldStoreButton");
        PressBack();
        Assert.False(Application.isQuitRequested);
        Game.Tap("StoreObjects/CloseButton");
        Game.Tap("MenuObjects/APStoreButton");
        PressBack();
        Assert.False(Application.isQuitRequested);
        Game.Tap("MessagePanel(Clone)/ConfirmButton");
        PressBack();

        Assert.True(Application.isQuitRequested);
    }

    private static UserData MyData
    {
        get { return Persistent.Static.MyData; }
    }

    private static void BuyCashPack(int pack)
    {
        Game.Tap("StoreObjects/Cash" + pack);
        Game.Tap("MessagePanel(Clone)/ConfirmButton");
    }

    private static void PressBack()
    {
        EngineLoop.Key(KeyCode.Escape);
        EngineLoop.Step();
    }

    private static string PopupMessage()
    {
        GameObject label = EngineLoop.FindActive("MessagePanel(Clone)/MessageLabel");
        return label == null ? null : label.GetComponent<UILabel>().text;
    }

    // A new process starts with no popup open and no paid answer waiting.
    private static void ForgetProcessState()
    {
        MessagePanelComponent.IsCreate = false;
        AndroidJavaObject.NextPurchaseAnswer = null;
    }
}
