// The XML "ranger_series" column (Character, SeriesSkillData) holds these numbers.
public enum RangerSeries
{
    None = 0,
    MagicForce = 1,
    JungleForce = 2,
    TreasureForce = 3,
    CaptainForce = 4,
    MightyMorphin = 5,
    Samurai = 6,
    DinoForce = 7,
    GoOnger = 8,
    SPD = 9,
    FlashMan = 10,
}
