// An item's type is its FunctionItem id (ItemDesc parses the id into this enum).
public enum ItemType
{
    CoinCopper = 1,
    CoinSilver = 2,
    CoinGold = 3,
    Cash = 4,
    Magnet = 5,
    Revive = 6,
    Shield = 7,
    Booster = 8,
    Item_Restore = 12,
    AttackUp = 13,
    SpeedUp = 14,
}
