// Parabolic attacks fire arrows, Linear attacks fire magic.
public enum MissileType
{
    Arrow,
    Magic,
}
