// The XML "Weapon_type" (Character) and "weapon_type_N" (SkillData) columns hold these numbers.
public enum WeaponType
{
    OnehandSword = 1,
    TwohandSword = 2,
    Dagger = 3,
    CrossBow = 4,
    Bow = 5,
    Axe = 6,
    Blunt = 7,
    Spear = 8,
    Stick = 9,
    Gun = 10,
    Gloves = 11,
    DualSword = 12,
    Knuckle = 13,
}
