using System.Collections.Generic;
using System.Xml;

// One map pattern of Stage/MapPatternNN.xml:
// <Pattern no="1">
//   <Ground type="L" x="0" y="-7.05" texture_no="1"/> ...   (ascending x)
//   <AI id="1" x="9" y="1.3"/> ...                           (ascending x, id = NPCData id)
//   <Item id="1" x="3" y="1.9"/> ...                         (ascending x, id = ItemDesc id, 100/200 = random)
// </Pattern>
public class MapPattern
{
    public int No { get; set; }
    public List<GroundBlock> GroundBlockList { get; private set; }
    public List<AISpawnInfo> AISpawnInfoList { get; private set; }
    public List<ItemSpawnInfo> ItemSpawnInfoList { get; private set; }

    public MapPattern()
    {
        GroundBlockList = new List<GroundBlock>();
        AISpawnInfoList = new List<AISpawnInfo>();
        ItemSpawnInfoList = new List<ItemSpawnInfo>();
    }

    public void LoadFromXml(XmlNode patternNode)
    {
        No = Helper.Xml.LoadAttributeInt(patternNode, "no");

        foreach (XmlNode groundNode in patternNode.SelectNodes("Ground"))
        {
            GroundBlock groundBlock = new GroundBlock();
            groundBlock.Type = Helper.Xml.LoadAttributeString(groundNode, "type");
            groundBlock.X = Helper.Xml.LoadAttributeFloat(groundNode, "x");
            groundBlock.Y = Helper.Xml.LoadAttributeFloat(groundNode, "y");
            groundBlock.TextureNo = Helper.Xml.LoadAttributeInt(groundNode, "texture_no");
            GroundBlockList.Add(groundBlock);
        }

        foreach (XmlNode aiNode in patternNode.SelectNodes("AI"))
        {
            AISpawnInfo spawnInfo = new AISpawnInfo();
            spawnInfo.Id = Helper.Xml.LoadAttributeInt(aiNode, "id");
            spawnInfo.X = Helper.Xml.LoadAttributeFloat(aiNode, "x");
            spawnInfo.Y = Helper.Xml.LoadAttributeFloat(aiNode, "y");
            // NPCData is loaded before the map patterns (Persistent.InitVars).
            spawnInfo.NPCData = Persistent.Static.NPCDataManager.GetNPCData(spawnInfo.Id);
            if (spawnInfo.NPCData != null)
            {
                spawnInfo.AIType = spawnInfo.NPCData.AIType;
            }
            AISpawnInfoList.Add(spawnInfo);
        }

        foreach (XmlNode itemNode in patternNode.SelectNodes("Item"))
        {
            ItemSpawnInfo itemSpawnInfo = new ItemSpawnInfo();
            itemSpawnInfo.ItemId = Helper.Xml.LoadAttributeInt(itemNode, "id");
            itemSpawnInfo.X = Helper.Xml.LoadAttributeFloat(itemNode, "x");
            itemSpawnInfo.Y = Helper.Xml.LoadAttributeFloat(itemNode, "y");
            ItemSpawnInfoList.Add(itemSpawnInfo);
        }
    }
}
