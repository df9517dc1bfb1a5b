using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleLoadsEveryManagerAndPlaysTheTitleMusic()
    {
        Game.NewSave();
        Game.StartTitle();

        Persistent persistent = Persistent.Static;
        Assert.True(persistent.Initialized);
        Assert.NotNull(persistent.RangerDescManager.GetRangerDesc(1));
        Assert.NotNull(persistent.ItemDescManager.GetItemDesc(1));
        Assert.NotNull(persistent.StageDescManager.GetStageDesc(1));
        Assert.NotNull(persistent.StageInfoManager.GetStageInfo(1001));
        Assert.NotNull(persistent.SkillDataManager.GetSkillData(101));
        Assert.NotNull(persistent.EquipItemManager.GetEquipItemDesc(persistent.EquipItemManager.EquipItemDescDictionary.Keys.First()));
        Assert.NotEmpty(persistent.BonusStageInfoManager);
        Assert.Equal("OK", persistent.StringDataManager.GetText(7061));
        Assert.Contains(EngineLoop.AllObjects(), go => go.name.StartsWith("One shot audio") && go.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TitleIsSilentWhenMusicIsOff()
    {
        Game.NewSave();
        Game.StartTitle();
        Persistent.Static.MyData.IsMusicOn = false;
        Persistent.Static.MyData.Save();

        Game.StartTitle();

        Assert.DoesNotContain(EngineLoop.AllObjects(), go => go.name.StartsWith("One shot audio"));
    }

    [Fact]
    public void TouchStartsTheLobbyInTheSavedLanguage()
    {
        Game.NewSave();
        PlayerPrefs.SetString("Language", "Kor");
        PlayerPrefs.Save();

        Game.StartLobby();

        Assert.Equal(Language.Kor, Persistent.Static.StringDataManager.Language);
        Assert.Equal("MainScene", Persistent.Static.CurrentSceneName);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TouchStartsInEnglishWithoutASavedLanguage()
    {
        Game.NewSave();
        Game.StartLobby();

        Assert.Equal(Language.English, Persistent.Static.StringDataManager.Language);
    }

    [Fact]
    public void TheProfileSurvivesARestart()
    {
        Game.NewSave();
        Game.StartTitle();
        UserData data = Persistent.Static.MyData;
        data.Gold = 4321;
        data.Cash = 77;
        data.AddNewRanger(Persistent.Static.RangerDescManager.GetRangerDesc(2));
        data.Save();

        Game.StartTitle();

        UserData loaded = Persistent.Static.MyData;
        Assert.NotSame(data, loaded);
        Assert.Equal(4321, loaded.Gold);
        Assert.Equal(77, loaded.Cash);
        Assert.True(loaded.HaveRanger(2));
        Assert.NotNull(loaded.GetRangerData(2).RangerDesc);
    }
}
