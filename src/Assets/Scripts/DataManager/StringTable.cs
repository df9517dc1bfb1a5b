public class StringTable
{
    // Data/StringData ids named in the waiting room code.
    public enum Text
    {
        FreeItemBuyGem = 2005,
        FreeItemBuyMagnetShield = 2007,
        FreeItemBuyRevival = 2008,
        FreeItemBuySalvation = 2014,
        NeedGoldToShop = 7087,
        NonEnoughGem = 7088,
        NeedCashToShop = 7089,
        Free = 9011,
        ConsumablesMax = 9012,
        ConsumablesNotBuy = 9013,
    }
}
