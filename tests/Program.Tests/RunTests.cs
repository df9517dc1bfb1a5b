using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A run (GameScene with GameMain), started from the lobby's waiting room. Stage 1 plays map pattern 0 (flat start),
// then patterns 1, 2, 3 in order: a walker at x 37, a pit at 40.5-43.5, a jumper at 49, ...
public class RunTests
{
    //---------------------------------------------------------
    // the jobs

    [Theory]
    [InlineData("WaitingRoomObjects/StartButton", 1)]
    [InlineData("WaitingRoomObjects/StartHardModeButton", 1001)]
    public void ARunStartsItsStageWithTheSlotRangersLevelAndEquipmentSkills(string startButton, int stageInfoId)
    {
        GameMain game = StartRun(data =>
        {
            data.Slot1RangerData.Level = 40;
            data.Slot1RangerData.EquipItem1Id = 1;
            AddSlotRanger(data, 2, 1, 2);
        }, startButton);
        Ranger leader = game.FirstRanger;

        Assert.Equal(stageInfoId, game.MapManager.CurrentStageInfo.Id);
        // Skill_114 (+5) from level 10 and from the equipment, Skill_123 from level 30, Skill_101 from level 40
        Assert.Equal(10f, leader.PassiveDamage);
        Assert.Equal(0.1f, leader.PassiveDamageRatio, 3);
        Assert.True(leader.HaveThirdJumpSkill);
        Assert.Equal(2, game.SecondRanger.RangerDesc.Id);

        EngineLoop.Run(1f);
        Assert.Equal(leader.RangerDesc.RunSpeed, leader.Velocity.x);
        Assert.Equal(Const.SecondRangerGap, game.SecondRanger.Position.x - leader.Position.x, 1);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GroundMonstersAndItemsComeFromThePatternsAndTheDistanceRunIsTheMoveScore()
    {
        GameMain game = StartRun();

        EngineLoop.Run(3f);
        List<GroundBlock> blocks = game.MapManager.CreatedGroundBlockList;
        Assert.DoesNotContain(blocks, block => block.X < 0f);
        Assert.Contains(blocks, block => block.X > game.GameScene.GetScreenMaxX());
        Assert.Contains(game.AIManager.AIList, ai => ai.GameObject.name.StartsWith("Monster01"));
        Assert.Contains(ActiveItems(), item => item.ItemDesc.Id == 1);

        // the walker kills the only ranger
        RunUntil(() => Persistent.Static.CurrentSceneName == "ResultScene", 12f);
        GameResult result = Persistent.Static.LastPlayGameResult;
        Assert.InRange(result.MoveScore, 30, 40);
        Assert.Equal(result.MoveScore, result.TotalScore);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheLeaderJumpsThreeTimesLandsAndShootsTheWalker()
    {
        GameMain game = StartRun(data => SetLeader(data, 2, 40));
        Ranger leader = game.FirstRanger;

        EngineLoop.Run(0.5f);
        Press(KeyCode.Z);
        Assert.True(leader.IsFirstJumping);
        EngineLoop.Run(0.2f);
        Press(KeyCode.Z);
        Assert.True(leader.IsSecondJumping);
        EngineLoop.Run(0.2f);
        Press(KeyCode.Z);
        Assert.True(leader.IsThirdJumping);
        RunUntil(() => !leader.IsFirstJumping, 3f);
        Assert.False(leader.IsSecondJumping || leader.IsThirdJumping || leader.CanSecondJump || leader.CanThirdJump);
        Assert.Equal(1.2f, leader.Position.y, 1);

        CharacInfo walker = null;
        RunUntil(() => (walker = FindMonster("Monster01")) != null && walker.Position.x - leader.Position.x < 8f, 5f);
        Press(KeyCode.X);
        Assert.True(leader.IsAttack);
        RunUntil(() => walker.IsDied, 1f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMeleeHitShowsTheDamageAndKillsGiveComboScoreAndDrops()
    {
        GameMain game = StartRun();
        Ranger leader = game.FirstRanger;

        // an item box breaks at any hit and always drops items
        CharacInfo box = PlaceMonster(8, leader.Position.x + 4f);
        RunUntil(() => box.Position.x - leader.Position.x < 1.9f, 1f);
        Press(KeyCode.X);
        RunUntil(() => box.IsDied, 0.5f);
        EngineLoop.Run(0.2f);
        Assert.Contains(ActiveItems(), item => item.GetComponent<Rigidbody>().useGravity);
        // a drop whose chances are all 0 drops nothing, drop 5 included
        DropData noChance = Persistent.Static.DropDataManager.GetDropData(Persistent.Static.NPCDataManager.GetNPCData(8).DropGroup1);
        noChance.Drop1Prob = noChance.Drop2Prob = noChance.Drop3Prob = noChance.Drop4Prob = noChance.Drop5Prob = 0f;
        int items = ActiveItems().Count;
        noChance.Drop(box.Position);
        Assert.Equal(items, ActiveItems().Count);
        // paused while it fades out, the box is released whole for its next use
        Press(KeyCode.Escape);
        RunUntil(() => box.IsRealese, 3f);
        Assert.All(box.MeshList, mesh => Assert.Equal(1f, mesh.material.GetColor("_Color").a));
        Game.Tap("PopUpObjects/ContinueButton");

        CharacInfo walker = null;
        RunUntil(() => (walker = FindMonster("Monster01")) != null && walker.Position.x - leader.Position.x < 3.5f, 6f);
        Assert.True(walker.Velocity.x < 0);
        Press(KeyCode.X);
        RunUntil(() => walker.IsDied, 0.5f);
        Assert.Contains(ActiveLabels(), text => text == game.DamageColor + "10" || text == game.CriticalColor + "30");
        Assert.Contains(ActiveLabels(), text => text.StartsWith(game.ComboColor + "2"));
        Assert.Equal(2, game.CurrentCombo);
        Assert.Equal(2, game.KillCount);

        // the kills' scores (10 each × the stage's score weight 1) are in the result
        RunUntil(() => Persistent.Static.CurrentSceneName == "ResultScene", 15f);
        Assert.Equal(20, Persistent.Static.LastPlayGameResult.KillScore);
        Assert.Equal(2, Persistent.Static.LastPlayGameResult.MaxCombo);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ItemsGiveGoldCashMagnetShieldAttackAndSpeedUpReviveAndTheBoosterRush()
    {
        GameMain game = StartRun();
        Ranger leader = game.FirstRanger;
        int cash = Persistent.Static.MyData.Cash;
        float x = leader.Position.x + 2f;
        foreach (int itemId in new int[] { 2, 3, 4, 5, 7, 13, 14, 6 })
        {
            PlaceItem(itemId, x);
            x += 1f;
        }

        RunUntil(() => ActiveLabels().Contains(game.Coin5Color + "+5" + Persistent.Static.StringDataManager.GetText(7206)), 0.5f);
        RunUntil(() => ActiveLabels().Contains(game.Coin5Color + "+10" + Persistent.Static.StringDataManager.GetText(7206)), 0.5f);
        EngineLoop.Run(1.5f);
        Assert.Empty(ActiveItems());
        Assert.Equal(1, game.GetCash);
        Assert.Equal(cash + 1, Persistent.Static.MyData.Cash);
        Assert.True(leader.IsContainsStateModifier(StateType.Magnet));
        Assert.Equal(1, leader.ShieldCount);
        Assert.True(leader.IsContainsStateModifier(StateType.AddDamageRatio));
        Assert.Equal(0.2f, leader.AttackSpeed);
        Assert.True(game.UseReviveItem);

        PlaceItem(8, leader.Position.x + 2f);
        EngineLoop.Run(0.5f);
        Assert.True(leader.IsContainsStateModifier(StateType.Rush));
        Assert.True(game.Megazord.activeSelf);
        Assert.Equal(Const.RushSpeed, leader.Velocity.x);
        // the rush pattern's coins come in at the right edge of the screen
        ItemBehaviour coin = null;
        RunUntil(() => (coin = ActiveItems().FirstOrDefault(item => item.ItemDesc.Id == 1)) != null, 2f);
        Assert.True(coin.transform.position.x > game.GameScene.GetScreenMaxX() - 1f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData(40, false)]
    [InlineData(50, true)]
    public void OnlyTheBarricadeSkillOfLevel50LetsTheLeaderBreakABarricade(int level, bool isBroken)
    {
        GameMain game = StartRun(data => data.Slot1RangerData.Level = level);
        Ranger leader = game.FirstRanger;
        CharacInfo barricade = PlaceMonster(7, leader.Position.x + 6f);

        RunUntil(() => barricade.Position.x - leader.Position.x < 1.9f, 2f);
        Press(KeyCode.X);
        EngineLoop.Run(0.3f);

        Assert.Equal(isBroken, barricade.IsDied);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WhenAMonsterAndThePitHaveKilledEveryRangerTheResultIsRecorded()
    {
        GameMain game = StartRun(data => AddSlotRanger(data, 2, 1, 2));
        Ranger first = game.FirstRanger;
        Ranger second = game.SecondRanger;

        // the walker kills the leader on the ground; the second ranger drops in ahead and takes over
        RunUntil(() => first.IsDied, 10f);
        Assert.True(first.Position.y > 1f);
        RunUntil(() => game.FirstRanger == second, 2f);
        Assert.Null(game.SecondRanger);
        Assert.True(game.IsDropRanger);

        // it runs into the pit after the walker
        RunUntil(() => second.IsDied, 5f);
        Assert.True(second.Position.y < -5f);
        RunUntil(() => Persistent.Static.CurrentSceneName == "ResultScene", 5f);
        GameResult result = Persistent.Static.LastPlayGameResult;
        Assert.True(result.MoveScore > 40);
        Assert.Equal(1, result.LastStageNo);
        Assert.Empty(EngineLoop.Exceptions);
    }

    //---------------------------------------------------------
    // rules the jobs rest on

    [Fact]
    public void AnAttackWithinTheAttackSpeedOfTheLastIsIgnored()
    {
        GameMain game = StartRun();
        Ranger leader = game.FirstRanger;

        Press(KeyCode.X);
        EngineLoop.Run(leader.AttackSpeed / 2f);
        Press(KeyCode.X);
        Assert.Equal(1, leader.AttackNo);

        EngineLoop.Run(leader.AttackSpeed / 2f);
        Press(KeyCode.X);
        Assert.Equal(2, leader.AttackNo);
    }

    [Theory]
    [InlineData(1, 9f, -2f)]    // walker: walks at the leader
    [InlineData(2, 3.5f, 2.8f)] // runner: turns and runs away
    [InlineData(4, 4.5f, -8f)]  // charger: charges
    [InlineData(5, 3.5f, 3f)]   // coward: backs off
    [InlineData(6, 9f, -2.5f)]  // flyer
    [InlineData(7, 5f, 0f)]     // barricade: stands
    public void EachMonsterPatternMovesByTheLeadersDistance(int npcId, float distance, float velocityX)
    {
        GameMain game = StartRun();
        CharacInfo monster = PlaceMonster(npcId, game.FirstRanger.Position.x + 12f, npcId == 6 ? 2.6f : 1.3f);
        float y = monster.Position.y;

        RunUntil(() => monster.Position.x - game.FirstRanger.Position.x < distance, 3f);
        EngineLoop.Step();

        Assert.Equal(velocityX, monster.Velocity.x, 1);
        if (npcId == 6)
        {
            Assert.Equal(y, monster.Position.y, 3);
        }
    }

    [Fact]
    public void TheJumperLeapsAndTheZombieExplodesWhenTheLeaderComesNear()
    {
        GameMain game = StartRun();
        CharacInfo jumper = PlaceMonster(3, game.FirstRanger.Position.x + 8f);
        CharacInfo zombie = PlaceMonster(11, game.FirstRanger.Position.x + 12f);

        RunUntil(() => jumper.Position.x - game.FirstRanger.Position.x < 5f, 2f);
        EngineLoop.Run(0.1f);
        Assert.True(jumper.Velocity.y > 5f);

        RunUntil(() => zombie.Position.x - game.FirstRanger.Position.x < 3.5f, 2f);
        Assert.False(zombie.GameObject.activeSelf);
    }

    [Fact]
    public void TheReviveItemRaisesTheLastRangerOnceWithAShortRush()
    {
        GameMain game = StartRun();
        Ranger leader = game.FirstRanger;
        PlaceItem(6, leader.Position.x + 2f);

        RunUntil(() => leader.IsDied, 10f);
        RunUntil(() => !leader.IsDied, 2f);
        Assert.True(leader.IsContainsStateModifier(StateType.Rush));
        Assert.True(game.UsedReviveItem);
        Assert.False(game.UseReviveItem);

        RunUntil(() => Persistent.Static.CurrentSceneName == "ResultScene", 15f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheBackKeyPausesTheRunContinueGoesOnAndExitEndsItWithWhatWasGot()
    {
        GameMain game = StartRun();
        Ranger leader = game.FirstRanger;
        EngineLoop.Run(1f);

        Press(KeyCode.Escape);
        Assert.True(game.GameScene.PopUpObjects.PopUp.activeSelf);
        float x = leader.Position.x;
        EngineLoop.Run(2f);
        Press(KeyCode.Z);
        Assert.Equal(x, leader.Position.x);
        Assert.False(leader.IsFirstJumping);

        Game.Tap("PopUpObjects/ContinueButton");
        EngineLoop.Run(0.5f);
        Assert.False(game.GameScene.PopUpObjects.PopUp.activeSelf);
        Assert.True(leader.Position.x > x);

        Press(KeyCode.Escape);
        Game.Tap("PopUpObjects/ExitButton");
        RunUntil(() => Persistent.Static.CurrentSceneName == "ResultScene", 3f);
        Assert.InRange(Persistent.Static.LastPlayGameResult.MoveScore, 1, 15);
        Assert.Empty(EngineLoop.Exceptions);
    }

    //---------------------------------------------------------
    // helpers

    // A new save set up by setup, then the lobby, the waiting room and its start button, until the rangers run.
    private static GameMain StartRun(Action<UserData> setup = null, string startButton = "WaitingRoomObjects/StartButton")
    {
        Game.NewSave();
        if (setup != null)
        {
            Game.StartTitle();
            setup(Persistent.Static.MyData);
            Persistent.Static.MyData.Save();
        }
        Game.StartLobby();
        Game.Tap("MenuObjects/StartButton");
        EngineLoop.Run(1f);
        Game.Tap(startButton);
        RunUntil(() => GameMain.Static != null && GameMain.Static.IsStartGame, 5f);
        return GameMain.Static;
    }

    private static RangerData AddSlotRanger(UserData data, int rangerId, int level, int slotNo)
    {
        RangerData rangerData = data.AddNewRanger(Persistent.Static.RangerDescManager.GetRangerDesc(rangerId));
        rangerData.Level = level;
        rangerData.SlotNo = slotNo;
        return rangerData;
    }

    private static void SetLeader(UserData data, int rangerId, int level)
    {
        data.Slot1RangerData.SlotNo = 0;
        data.Slot1RangerData = AddSlotRanger(data, rangerId, level, 1);
    }

    private static void RunUntil(Func<bool> condition, float seconds)
    {
        for (float time = 0f; time < seconds && !condition(); time += EngineLoop.FrameStep)
        {
            EngineLoop.Step();
        }
        Assert.True(condition(), "not within " + seconds + " s");
    }

    private static void Press(KeyCode key)
    {
        EngineLoop.Key(key);
        EngineLoop.Step();
    }

    // An item of the given FunctionItem id on the run's line, as MapManager spawns one.
    private static void PlaceItem(int itemId, float x)
    {
        ItemDesc itemDesc = Persistent.Static.ItemDescManager.GetItemDesc(itemId);
        GameObject item = Persistent.Static.ObjectLoadManager.GetGameObject("Item/" + itemDesc.ItemModel);
        item.AddComponent<ItemBehaviour>().Init(itemDesc, new Vector3(x, 1.9f, 5f));
    }

    // A monster of the given NPC id, as MapManager spawns one.
    private static CharacInfo PlaceMonster(int npcId, float x, float y = 1.3f)
    {
        GameMain.Static.CreateMonster(new AISpawnInfo { Id = npcId, X = x, Y = y }, false);
        return GameMain.Static.AIManager.AIList.Last();
    }

    private static CharacInfo FindMonster(string model)
    {
        return GameMain.Static.AIManager.AIList.FirstOrDefault(ai => ai.GameObject.name.StartsWith(model) && !ai.IsRealese);
    }

    private static List<ItemBehaviour> ActiveItems()
    {
        return EngineLoop.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<ItemBehaviour>())
            .Where(item => item != null).ToList();
    }

    private static List<string> ActiveLabels()
    {
        return EngineLoop.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<UILabel>())
            .Where(label => label != null).Select(label => label.text).ToList();
    }
}
