// The XML "attack_type" column holds these numbers. Swing, Pierce and Claw are melee; Parabolic and Linear fire missiles.
public enum AttackType
{
    Swing = 1,
    Pierce = 2,
    Claw = 3,
    Parabolic = 4,
    Linear = 5,
}
