using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;

// The player's saved profile. It lives in PlayerPrefs: one key per value, and one XML string per list
// (the rows in the form RangerData.LoadFromXml and EquipItemData.LoadFromXml read).
public class UserData
{
    public int Gold { get; set; }
    public int Cash { get; set; }
    public int RewardPoint { get; set; }
    public int BuyRangerSlotCount { get; set; }
    public bool IsMusicOn { get; set; }
    public bool IsSFXOn { get; set; }
    public bool IsGetFBLoginReward { get; set; }
    public ReviewRewardState ReviewRewardState { get; set; }
    public string StartPlatform { get; set; }
    public DateTime MainSceneLastActiveTime { get; set; }
    public GameResult BestGameResult { get; set; }

    public List<RangerData> MyRangerDataList { get; private set; }
    public List<EquipItemData> MyEquipItemDataList { get; private set; }
    public Dictionary<int, StartItemData> MyStartItemDictionary { get; private set; }

    // Every ranger and equipment item the player has ever owned (the collection book).
    public List<int> GetRangerList { get; private set; }
    public List<int> GetEquipItemList { get; private set; }

    // The party: the rangers whose SlotNo is 1, 2 and 3.
    public RangerData Slot1RangerData { get; set; }
    public RangerData Slot2RangerData { get; set; }
    public RangerData Slot3RangerData { get; set; }

    private int _playCount;

    public UserData()
    {
        StartPlatform = string.Empty;
        BestGameResult = new GameResult();
        MyRangerDataList = new List<RangerData>();
        MyEquipItemDataList = new List<EquipItemData>();
        MyStartItemDictionary = new Dictionary<int, StartItemData>();
        GetRangerList = new List<int>();
        GetEquipItemList = new List<int>();
    }

    // Reads the saved profile, or starts a new one: ranger 1 alone in the party, sound on.
    public void Load()
    {
        if (!PlayerPrefs.HasKey("MyRangerDataList"))
        {
            Gold = 1000;
            Cash = 10;
            IsMusicOn = true;
            IsSFXOn = true;
            StartPlatform = "Android";
            MainSceneLastActiveTime = DateTime.Now;
            Slot1RangerData = AddNewRanger(Persistent.Static.RangerDescManager.GetRangerDesc(1));
            Slot1RangerData.SlotNo = 1;
            Save();
            return;
        }

        Gold = PlayerPrefs.GetInt("Gold");
        Cash = PlayerPrefs.GetInt("Cash");
        RewardPoint = PlayerPrefs.GetInt("RewardPoint");
        BuyRangerSlotCount = PlayerPrefs.GetInt("BuyRangerSlotCount");
        _playCount = PlayerPrefs.GetInt("PlayCount");
        IsMusicOn = PlayerPrefs.GetInt("IsMusicOn") == 1;
        IsSFXOn = PlayerPrefs.GetInt("IsSFXOn") == 1;
        IsGetFBLoginReward = PlayerPrefs.GetInt("IsGetFBLoginReward") == 1;
        ReviewRewardState = (ReviewRewardState)PlayerPrefs.GetInt("ReviewRewardState");
        StartPlatform = PlayerPrefs.GetString("StartPlatform");
        MainSceneLastActiveTime = DateTime.Parse(PlayerPrefs.GetString("MainSceneLastActiveTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        BestGameResult.TotalScore = PlayerPrefs.GetInt("BestTotalScore");
        BestGameResult.KillScore = PlayerPrefs.GetInt("BestKillScore");
        BestGameResult.MaxCombo = PlayerPrefs.GetInt("BestMaxCombo");
        BestGameResult.MoveScore = PlayerPrefs.GetInt("BestMoveScore");
        BestGameResult.GetGold = PlayerPrefs.GetInt("BestGetGold");

        XmlDocument xml = Helper.Xml.LoadXmlText(PlayerPrefs.GetString("MyRangerDataList"));
        foreach (XmlNode node in Helper.Xml.GetXmlNodes(xml, "xml/RangerData"))
        {
            RangerData rangerData = new RangerData();
            rangerData.LoadFromXml(node);
            rangerData.RangerDesc = Persistent.Static.RangerDescManager.GetRangerDesc(rangerData.Id);
            MyRangerDataList.Add(rangerData);

            if (rangerData.SlotNo == 1)
                Slot1RangerData = rangerData;
            else if (rangerData.SlotNo == 2)
                Slot2RangerData = rangerData;
            else if (rangerData.SlotNo == 3)
                Slot3RangerData = rangerData;
        }

        xml = Helper.Xml.LoadXmlText(PlayerPrefs.GetString("MyEquipItemDataList"));
        foreach (XmlNode node in Helper.Xml.GetXmlNodes(xml, "xml/EquipItemData"))
        {
            EquipItemData equipItemData = new EquipItemData();
            equipItemData.LoadFromXml(node);
            equipItemData.EquipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(equipItemData.Id);
            MyEquipItemDataList.Add(equipItemData);
        }

        xml = Helper.Xml.LoadXmlText(PlayerPrefs.GetString("MyStartItemDictionary"));
        foreach (XmlNode node in Helper.Xml.GetXmlNodes(xml, "xml/StartItemData"))
        {
            StartItemData startItemData = new StartItemData();
            startItemData.Id = Helper.Xml.LoadAttributeInt(node, "Id");
            startItemData.Count = Helper.Xml.LoadAttributeInt(node, "Count");
            MyStartItemDictionary.Add(startItemData.Id, startItemData);
        }

        LoadIdList(PlayerPrefs.GetString("GetRangerList"), GetRangerList);
        LoadIdList(PlayerPrefs.GetString("GetEquipItemList"), GetEquipItemList);
    }

    // Writes the whole profile and flushes PlayerPrefs to disk. Persistent.Save passes true, the scenes false or
    // nothing; both save alike.
    public void Save(bool isForce = false)
    {
        PlayerPrefs.SetInt("Gold", Gold);
        PlayerPrefs.SetInt("Cash", Cash);
        PlayerPrefs.SetInt("RewardPoint", RewardPoint);
        PlayerPrefs.SetInt("BuyRangerSlotCount", BuyRangerSlotCount);
        PlayerPrefs.SetInt("PlayCount", _playCount);
        PlayerPrefs.SetInt("IsMusicOn", IsMusicOn ? 1 : 0);
        PlayerPrefs.SetInt("IsSFXOn", IsSFXOn ? 1 : 0);
        PlayerPrefs.SetInt("IsGetFBLoginReward", IsGetFBLoginReward ? 1 : 0);
        PlayerPrefs.SetInt("ReviewRewardState", (int)ReviewRewardState);
        PlayerPrefs.SetString("StartPlatform", StartPlatform);
        PlayerPrefs.SetString("MainSceneLastActiveTime", MainSceneLastActiveTime.ToString("o", CultureInfo.InvariantCulture));

        PlayerPrefs.SetInt("BestTotalScore", BestGameResult.TotalScore);
        PlayerPrefs.SetInt("BestKillScore", BestGameResult.KillScore);
        PlayerPrefs.SetInt("BestMaxCombo", BestGameResult.MaxCombo);
        PlayerPrefs.SetInt("BestMoveScore", BestGameResult.MoveScore);
        PlayerPrefs.SetInt("BestGetGold", BestGameResult.GetGold);

        StringBuilder builder = new StringBuilder("<xml>");
        foreach (RangerData r in MyRangerDataList)
        {
            builder.AppendFormat(CultureInfo.InvariantCulture,
                "<RangerData Id=\"{0}\" Level=\"{1}\" SlotNo=\"{2}\" Index=\"{3}\" EquipItem1Id=\"{4}\" EquipItem2Id=\"{5}\" EquipItem3Id=\"{6}\" EquipItem4Id=\"{7}\" EquipItem5Id=\"{8}\" OpenSlotCount=\"{9}\"/>",
                r.Id, r.Level, r.SlotNo, r.Index, r.EquipItem1Id, r.EquipItem2Id, r.EquipItem3Id, r.EquipItem4Id, r.EquipItem5Id, r.OpenSlotCount);
        }
        PlayerPrefs.SetString("MyRangerDataList", builder.Append("</xml>").ToString());

        builder = new StringBuilder("<xml>");
        foreach (EquipItemData e in MyEquipItemDataList)
        {
            builder.AppendFormat(CultureInfo.InvariantCulture, "<EquipItemData Id=\"{0}\" Index=\"{1}\"/>", e.Id, e.Index);
        }
        PlayerPrefs.SetString("MyEquipItemDataList", builder.Append("</xml>").ToString());

        builder = new StringBuilder("<xml>");
        foreach (StartItemData s in MyStartItemDictionary.Values)
        {
            builder.AppendFormat(CultureInfo.InvariantCulture, "<StartItemData Id=\"{0}\" Count=\"{1}\"/>", s.Id, s.Count);
        }
        PlayerPrefs.SetString("MyStartItemDictionary", builder.Append("</xml>").ToString());

        PlayerPrefs.SetString("GetRangerList", string.Join(",", GetRangerList));
        PlayerPrefs.SetString("GetEquipItemList", string.Join(",", GetEquipItemList));

        PlayerPrefs.Save();
    }

    public RangerData AddNewRanger(RangerDesc rangerDesc)
    {
        RangerData rangerData = new RangerData();
        rangerData.Id = rangerDesc.Id;
        rangerData.Level = 1;
        rangerData.Index = 0;
        foreach (RangerData myRangerData in MyRangerDataList)
        {
            rangerData.Index = Math.Max(rangerData.Index, myRangerData.Index + 1);
        }
        rangerData.RangerDesc = rangerDesc;

        MyRangerDataList.Add(rangerData);
        AddGetRangerId(rangerDesc.Id);
        return rangerData;
    }

    public bool HaveRanger(int rangerId)
    {
        return GetRangerData(rangerId) != null;
    }

    public bool HaveLevelRanger(int level)
    {
        foreach (RangerData rangerData in MyRangerDataList)
        {
            if (rangerData.Level >= level)
            {
                return true;
            }
        }

        return false;
    }

    public RangerData GetRangerData(int rangerId)
    {
        foreach (RangerData rangerData in MyRangerDataList)
        {
            if (rangerData.Id == rangerId)
            {
                return rangerData;
            }
        }

        return null;
    }

    public void AddGetRangerId(int rangerId)
    {
        if (!GetRangerList.Contains(rangerId))
        {
            GetRangerList.Add(rangerId);
        }
    }

    public void AddNewEquipItem(EquipItemDesc equipItemDesc)
    {
        EquipItemData equipItemData = new EquipItemData();
        equipItemData.Id = equipItemDesc.Id;
        equipItemData.Index = 0;
        foreach (EquipItemData myEquipItemData in MyEquipItemDataList)
        {
            equipItemData.Index = Math.Max(equipItemData.Index, myEquipItemData.Index + 1);
        }
        equipItemData.EquipItemDesc = equipItemDesc;

        MyEquipItemDataList.Add(equipItemData);
        if (!GetEquipItemList.Contains(equipItemDesc.Id))
        {
            GetEquipItemList.Add(equipItemDesc.Id);
        }
    }

    // Removes the item whose Index (its unique number, not its place in the list) is given.
    public void RemoveEquipItem(int index)
    {
        MyEquipItemDataList.RemoveAll(equipItemData => equipItemData.Index == index);
    }

    public bool HaveEquipItem(int equipItemId)
    {
        return GetEquipItemList.Contains(equipItemId);
    }

    public void ConsumeGold(CostData costData)
    {
        Gold -= (int)costData.Price;
    }

    public void ConsumeCash(CostData costData)
    {
        Cash -= (int)costData.Price;
    }

    public void ConsumeRewardPoint(int rewardPoint)
    {
        RewardPoint -= rewardPoint;
    }

    public void AddRewardPoint(int rewardPoint)
    {
        RewardPoint += rewardPoint;
    }

    public void AddPlayCount()
    {
        _playCount++;
        // every MiniGamePlayCount-th play is the bonus stage: GameScene then hosts MiniGameMain, which clears the flag
        Persistent.Static.IsMiniGameStart = _playCount % Const.MiniGamePlayCount == 0;
    }

    private static void LoadIdList(string text, List<int> idList)
    {
        foreach (string id in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            idList.Add(int.Parse(id, CultureInfo.InvariantCulture));
        }
    }
}
