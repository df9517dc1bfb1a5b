using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ItemDescManager
{
    private Dictionary<int, ItemDesc> _itemDescDictionary = new Dictionary<int, ItemDesc>();
    private List<ItemDesc> _shopItemList = new List<ItemDesc>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/FunctionItem");
            foreach (XmlNode node in nodes)
            {
                ItemDesc itemDesc = new ItemDesc();
                itemDesc.LoadFromXml(node);
                _itemDescDictionary.Add(itemDesc.Id, itemDesc);
                if (itemDesc.IsShopItem)
                {
                    _shopItemList.Add(itemDesc);
                }
            }
        }

        return true;
    }

    public ItemDesc GetItemDesc(int id)
    {
        ItemDesc itemDesc = null;
        _itemDescDictionary.TryGetValue(id, out itemDesc);
        return itemDesc;
    }

    // The shop's items (item_type 2), in file order.
    public List<ItemDesc> GetShopItemList()
    {
        return _shopItemList;
    }

    // The item that does what a picked-up item of this type does.
    public static ItemDesc CreateItemDesc(ItemType itemType)
    {
        ItemDesc itemDesc;
        switch (itemType)
        {
            case ItemType.CoinCopper:
            case ItemType.CoinSilver:
            case ItemType.CoinGold:
            case ItemType.Cash:
                itemDesc = new CoinItemDesc();
                break;
            case ItemType.Magnet:
                itemDesc = new MagnetItemDesc();
                break;
            case ItemType.Revive:
                itemDesc = new ReviveItemDesc();
                break;
            case ItemType.Shield:
                itemDesc = new ShieldItemDesc();
                break;
            case ItemType.Booster:
                itemDesc = new BoosterItemDesc();
                break;
            case ItemType.AttackUp:
                itemDesc = new AttackUpItemDesc();
                break;
            case ItemType.SpeedUp:
                itemDesc = new SpeeUpItemDesc();
                break;
            default:
                itemDesc = new ItemDesc();
                break;
        }

        itemDesc.ItemType = itemType;
        return itemDesc;
    }
}
