// Start items by FunctionItem id. The lobby reads the "FreeItem" pref back as 15, 17, 9 and 22.
public enum StartItem
{
    GingerBreadBooster = 9,
    MagnetBooster = 15,
    ShildBooster = 17,
    EcoinX2 = 22,
    EpicDust = 22,
}
