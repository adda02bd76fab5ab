/// <summary>
/// Item kinds start at Gold = 1, so Exp is 2 and Skin is 6, and no member is 0.
/// </summary>
public enum GameItemType
{
    Gold = 1,
    Exp,
    SkillPower,
    ItemAccessories,
    Enemy,
    Skin
}
