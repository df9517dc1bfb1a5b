using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// After a run: the result scene, and the bonus mini game that every Const.MiniGamePlayCount-th start gives.
public class AfterRunTests
{
    [Fact]
    public void TheResultShowsTheRunAndAddsItsGoldAndPointsToTheProfile()
    {
        Game.NewSave();
        Game.StartLobby();
        UserData data = Persistent.Static.MyData;
        int gold = data.Gold;
        int points = data.RewardPoint;

        ResultScene scene = PlayARun();

        GameResult run = Persistent.Static.LastPlayGameResult;
        Assert.True(run.TotalScore > 0 && run.GetGold > 0);
        Assert.Equal(run.TotalScore.ToString("N0", CultureInfo.InvariantCulture), scene.ResultLables.GameScore.text);
        Assert.Equal(run.KillScore.ToString("N0", CultureInfo.InvariantCulture), scene.ResultLables.KillScore.text);
        Assert.Equal(run.MoveScore.ToString("N0", CultureInfo.InvariantCulture), scene.ResultLables.MoveScore.text);
        Assert.Equal(run.MaxCombo.ToString("N0", CultureInfo.InvariantCulture), scene.ResultLables.MaxCombo.text);
        Assert.Equal(run.GetGold.ToString("N0", CultureInfo.InvariantCulture), scene.ResultLables.GetGold.text);
        Assert.Equal(gold + run.GetGold, data.Gold);
        Assert.Equal(points + run.GetRewardPoint, data.RewardPoint);
        Assert.Equal(run.TotalScore, data.BestGameResult.TotalScore);
        Assert.Equal(run.TotalScore, PlayerPrefs.GetInt("BestTotalScore"));
        Assert.Equal("bgm_result", scene.GetComponent<AudioSource>().clip.name);
        Assert.True(scene.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ConfirmGoesBackToTheLobbyShowingTheNewTotals()
    {
        Game.NewSave();
        Game.StartLobby();
        int gold = Persistent.Static.MyData.Gold;
        PlayARun();

        Game.Tap("ResultLables/ConfirmButton");
        RunUntil(() => MainScene.Static != null, 5f);
        EngineLoop.Step();

        Assert.Equal((gold + Persistent.Static.LastPlayGameResult.GetGold).ToString(), MainScene.Static.GoodsObjects.Gold.text);
        Assert.Equal(Persistent.Static.MyData.RewardPoint.ToString(), MainScene.Static.GoodsObjects.RewardPoint.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ALowerScoreKeepsTheBestScoreButRaisesTheOtherBests()
    {
        Game.NewSave();
        Game.StartLobby();
        UserData data = Persistent.Static.MyData;
        data.BestGameResult.TotalScore = 5000;
        data.BestGameResult.KillScore = 10;
        int gold = data.Gold;
        Persistent.Static.LastPlayGameResult = new GameResult { TotalScore = 300, KillScore = 40, GetGold = 7, GetRewardPoint = 3 };

        ResultScene scene = LoadResultScene();

        Assert.Equal(5000, data.BestGameResult.TotalScore);
        Assert.Equal(40, data.BestGameResult.KillScore);
        Assert.Equal("Best 5,000", scene.ResultLables.BestGameScore.text);
        Assert.Null(scene.BestScoreEffect);
        Assert.Equal(gold + 7, data.Gold);
        Assert.Equal(3, data.RewardPoint);
    }

    [Fact]
    public void TheResultIsSilentWhenMusicIsOff()
    {
        Game.NewSave();
        Game.StartLobby();
        Persistent.Static.MyData.IsMusicOn = false;
        Persistent.Static.LastPlayGameResult = new GameResult();

        ResultScene scene = LoadResultScene();

        Assert.False(scene.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheStartBeforeTheHundredthIsARun()
    {
        Game.NewSave();
        Game.StartTitle();
        PlayerPrefs.SetInt("PlayCount", Const.MiniGamePlayCount - 2);
        PlayerPrefs.Save();
        Game.StartLobby();

        GameObject main = StartFromTheLobby();

        Assert.NotNull(main.GetComponent<GameMain>());
        Assert.Null(main.GetComponent<MiniGameMain>());
    }

    [Fact]
    public void TheBonusStageLoadsTheSlot1MegazordAndTheBonusMonstersAndCountsDown()
    {
        MiniGameMain game = EnterBonusStage();

        Assert.Null(game.GetComponent<GameMain>());
        Assert.StartsWith(Persistent.Static.MyData.Slot1RangerData.RangerDesc.DefaultMegazord, game.Megazord.GameObject.name);
        Assert.Equal(Persistent.Static.BonusStageInfoManager.Select(info => info.NpcDataId),
            game.MonsterList.Select(monster => ((AIController)monster.ICharacterController).NPCData.Id));
        UILabel countLabel = game.GameScene.MiniGameUIWidgets.CountLabel;
        List<string> counts = new List<string>();
        RunUntil(() =>
        {
            if (countLabel.enabled && countLabel.text != "" && counts.LastOrDefault() != countLabel.text)
                counts.Add(countLabel.text);
            return !countLabel.enabled;
        }, 10f);
        Assert.Equal(new[] { "3", "2", "1" }, counts);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PunchesHurtTheMonsterDropCoinsByHitDropAndShowComboMilestones()
    {
        MiniGameMain game = EnterBonusStage();
        WaitForCountDown(game);
        CharacInfo monster = game.Monster;

        Game.Tap("UIWidgets/JumpButton");
        Game.Tap("UIWidgets/AttackButton");
        Assert.Equal(monster.StatInfo.MaxHP - 2, monster.StatInfo.HP);
        Punch(4);

        // 20% of its HP lost: two coins for each 10% and one for the 20% (HitDropData 1)
        Assert.Equal(3, ActiveCoins().Count);
        Punch(14);
        Assert.Equal("COMBO 20", game.GameScene.MiniGameUIWidgets.ComboLabel.text);
        Assert.Equal("good", game.GameScene.UIWidgets.ComboSprite.spriteName);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CoinsFlyToTheMegazordAndAddGoldAndCash()
    {
        MiniGameMain game = EnterBonusStage();
        WaitForCountDown(game);

        KillAllMonsters(game);
        EngineLoop.Run(3f);

        Assert.True(game.GetGold > 0);
        Assert.True(game.GetCash > 0);
        Assert.Equal(game.GetGold.ToString(), game.GameScene.MiniGameUIWidgets.MiniGameGoldLabel.text);
        Assert.Empty(ActiveCoins());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TimeUpGivesAGemPerKillSavedToTheProfileAndConfirmGoesToTheLobby()
    {
        MiniGameMain game = EnterBonusStage();
        WaitForCountDown(game);
        UserData data = Persistent.Static.MyData;
        int gold = data.Gold;
        int cash = data.Cash;
        KillAllMonsters(game);

        RunUntil(() => !game.GameScene.MiniGameUIWidgets.TimeLabel.enabled, 25f);
        Assert.Equal(gold + game.GetGold, data.Gold);
        Assert.Equal(cash + game.GetCash, data.Cash);
        gold = data.Gold;
        cash = data.Cash;
        int items = data.MyStartItemDictionary.Values.Sum(item => item.Count);

        Game.Tap("GachaMachineUIWidgets/GachaButton");
        EngineLoop.Run(15f);
        MiniGameMain.GachaMachineUIWidget gacha = game.GameScene.GachaMachineUIWidgets;
        string[] gems = { gacha.GetItem1.spriteName, gacha.GetItem2.spriteName, gacha.GetItem3.spriteName };
        Assert.Equal(cash + gems.Count(gem => gem == "GetCash"), data.Cash);
        Assert.Equal(gold + 500 * gems.Count(gem => gem == "GetGold"), data.Gold);
        Assert.Equal(items + gems.Count(gem => gem.StartsWith("ICON_ITEM_")), data.MyStartItemDictionary.Values.Sum(item => item.Count));
        Assert.Equal(3, gacha.RootGems.GetComponentsInChildren<UISprite>().Count(gem => gem.depth == 55));

        Game.Tap("MiniGameUIWidgets/ConfirmButton");
        RunUntil(() => MainScene.Static != null, 5f);
        Assert.Empty(EngineLoop.Exceptions);
        Game.StartTitle();
        Assert.Equal(data.Gold, Persistent.Static.MyData.Gold);
        Assert.Equal(data.Cash, Persistent.Static.MyData.Cash);
        Assert.Equal(data.MyStartItemDictionary.Values.Sum(item => item.Count), Persistent.Static.MyData.MyStartItemDictionary.Values.Sum(item => item.Count));
    }

    [Fact]
    public void TheBackKeyPausesTheBonusStageAndExitGoesBackToTheLobby()
    {
        MiniGameMain game = EnterBonusStage();
        WaitForCountDown(game);
        UILabel timeLabel = game.GameScene.MiniGameUIWidgets.TimeLabel;
        float hp = game.Monster.StatInfo.HP;

        EngineLoop.Key(KeyCode.Escape);
        EngineLoop.Step();
        Punch(3);
        string time = timeLabel.text;
        EngineLoop.Run(3f);
        Assert.True(game.GameScene.PopUpObjects.PopUp.activeSelf);
        Assert.Equal(time, timeLabel.text);
        Assert.Equal(hp, game.Monster.StatInfo.HP);

        Game.Tap("PopUpObjects/ContinueButton");
        Punch(1);
        Assert.Equal(hp - 1, game.Monster.StatInfo.HP);
        EngineLoop.Run(1.5f);
        Assert.NotEqual(time, timeLabel.text);

        EngineLoop.Key(KeyCode.Escape);
        EngineLoop.Step();
        Game.Tap("PopUpObjects/ExitButton");
        RunUntil(() => MainScene.Static != null, 5f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ADropGroupWithoutChanceDropsNothing()
    {
        MiniGameMain game = EnterBonusStage(() =>
        {
            NPCData npcData = Persistent.Static.NPCDataManager.GetNPCData(Persistent.Static.BonusStageInfoManager.First().NpcDataId);
            npcData.HitDrop = 0;
            npcData.DropGroup1 = 0;
            npcData.DropGroup1Prob = 100;
            npcData.DropGroup2 = 4;
            npcData.DropGroup2Prob = 0;
            npcData.DropGroup3 = 4;
            npcData.DropGroup3Prob = 0;
        });
        WaitForCountDown(game);

        Punch((int)game.Monster.StatInfo.MaxHP);

        Assert.True(game.Monster.IsDied);
        Assert.Empty(ActiveCoins());
    }

    // From the lobby: a run with the attack key now and then, up to the result scene.
    private static ResultScene PlayARun()
    {
        Game.Tap("MenuObjects/StartButton");
        EngineLoop.Run(1f);
        Game.Tap("WaitingRoomObjects/StartButton");
        int frame = 0;
        RunUntil(() =>
        {
            if (frame++ % 6 == 0)
                EngineLoop.Key(KeyCode.X);
            return EngineLoop.FindActive("/ResultScene") != null;
        }, 300f);
        EngineLoop.Step();
        return EngineLoop.FindActive("/ResultScene").GetComponent<ResultScene>();
    }

    private static ResultScene LoadResultScene()
    {
        Persistent.Static.MoveScene("ResultScene");
        RunUntil(() => EngineLoop.FindActive("/ResultScene") != null, 5f);
        EngineLoop.Step();
        return EngineLoop.FindActive("/ResultScene").GetComponent<ResultScene>();
    }

    private static GameObject StartFromTheLobby()
    {
        Game.Tap("MenuObjects/StartButton");
        EngineLoop.Run(1f);
        Game.Tap("WaitingRoomObjects/StartButton");
        RunUntil(() => EngineLoop.FindActive("/Main") != null, 5f);
        EngineLoop.Step();
        return EngineLoop.FindActive("/Main");
    }

    // A new save that has played Const.MiniGamePlayCount - 1 times, started once more from the lobby.
    private static MiniGameMain EnterBonusStage(Action inLobby = null)
    {
        Game.NewSave();
        Game.StartTitle();
        PlayerPrefs.SetInt("PlayCount", Const.MiniGamePlayCount - 1);
        PlayerPrefs.Save();
        Game.StartLobby();
        if (inLobby != null)
            inLobby();
        return StartFromTheLobby().GetComponent<MiniGameMain>();
    }

    private static void WaitForCountDown(MiniGameMain game)
    {
        RunUntil(() => !game.GameScene.MiniGameUIWidgets.CountLabel.enabled, 10f);
    }

    private static void Punch(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
            EngineLoop.Step();
        }
    }

    private static void KillAllMonsters(MiniGameMain game)
    {
        RunUntil(() =>
        {
            EngineLoop.Key(KeyCode.Z);
            return game.MonsterList.All(monster => monster.IsDied);
        }, 15f);
    }

    private static List<MiniGameItemBehaviour> ActiveCoins()
    {
        return EngineLoop.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<MiniGameItemBehaviour>()).Where(coin => coin != null).ToList();
    }

    private static void RunUntil(Func<bool> done, float seconds)
    {
        for (float time = 0f; time < seconds && !done(); time += EngineLoop.FrameStep)
        {
            EngineLoop.Step();
        }
        Assert.True(done(), "not reached in " + seconds + " s");
    }
}
