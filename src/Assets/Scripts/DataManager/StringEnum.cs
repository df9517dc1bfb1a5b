// Data/StringData ids named in the lobby code.
public enum StringEnum
{
    Processing = 7221,
    Info = 9001,
    RangerInfo = 9002,
    EquipItemInfo = 9003,
    SeriesInfo = 9004,
    Hire = 9005,
    ContinuousHire = 9006,
    Manufacture = 9007,
    EnterRewardPoint = 9008,
    SuccessGetCash = 9009,
    SuccessGetReviewReward = 9010,
}
