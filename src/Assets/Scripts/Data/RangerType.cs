// The XML "ranger_type" column holds these numbers.
public enum RangerType
{
    Red = 1,
    Yellow = 2,
    Green = 3,
    Pink = 4,
    Blue = 5,
    Black = 6,
    White = 7,
    Silver = 8,
    Gold = 9,
}
