using System;
using UnityEngine;
using Xunit;

public class DataLoaderTests
{
    public DataLoaderTests()
    {
        Game.NewSave();
    }

    [Fact]
    public void MissingColumnsReadAsBlankTextAndZero()
    {
        string path = Game.WriteData("Skill", "<xml><SkillData id=\"7\" duration=\"1.5\"/></xml>");
        SkillDataManager manager = new SkillDataManager();

        manager.LoadFromXml(path);

        SkillData skill = manager.GetSkillData(7);
        Assert.Equal("", skill.ActiveSkillEffect);
        Assert.Equal(0, skill.Function2);
        Assert.Equal(0f, skill.FunctionValue2);
        Assert.Equal(1.5f, skill.Duration);
    }

    [Fact]
    public void TheTwoSkillFilesLoadIntoOneManagerAndStayApart()
    {
        string skills = Game.WriteData("Skill", "<xml><SkillData id=\"3\" function_1=\"3\"/></xml>");
        string series = Game.WriteData("Series", "<xml><SeriesSkillData ranger_series=\"3\" series_skill=\"203\"/></xml>");
        SkillDataManager manager = new SkillDataManager();

        manager.LoadFromXml(skills);
        manager.LoadFromXml(series);

        Assert.Equal(3, manager.GetSkillData(3).Function1);
        Assert.Equal(203, manager.GetSeriesSkillData(3).SeriesSkill);
        Assert.Single(manager.SeriesSkillDataDictionary);
    }

    [Fact]
    public void ADuplicateIdIsRefused()
    {
        string path = Game.WriteData("Item", "<xml><FunctionItem id=\"1\"/><FunctionItem id=\"1\"/></xml>");

        Assert.Throws<ArgumentException>(() => new ItemDescManager().LoadFromXml(path));
    }

    [Fact]
    public void AMissingFileLeavesTheManagerEmpty()
    {
        RangerDescManager manager = new RangerDescManager();

        Assert.True(manager.LoadFromXml("Data/NoSuchFile"));
        Assert.Null(manager.GetRangerDesc(1));
    }
}
