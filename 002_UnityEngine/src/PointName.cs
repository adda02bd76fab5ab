/// <summary>
/// 广告类型枚举对应广告点位
/// </summary>
public static class PointName
{
    /// <summary>
    /// Each constant's value is the same text as its name. Renaming a constant therefore leaves the
    /// string unchanged unless the value is edited too.
    /// </summary>
    public const string EnterGame = "EnterGame";
    /// <summary>
    /// Guide flow points: skip, list entry and list success.
    /// </summary>
    public const string GuideSkip = "GuideSkip";
    public const string GuideListEnter = "GuideListEnter";
    public const string GuideListSuccess = "GuideListSuccess";
    /// <summary>
    /// View entry points for the attribute, skill, shop, handbook, skin and settings views.
    /// </summary>
    public const string EnterAttributeView = "EnterAttributeView";
    public const string EnterSkillView = "EnterSkillView";
    public const string EnterShopView = "EnterShopView";
    public const string EnterHandBookView = "EnterHandBookView";
    public const string EnterSkinView = "EnterSkinView";
    public const string EnterSettingView = "EnterSettingView";
    /// <summary>
    /// Sign and package points come in enter and success pairs.
    /// </summary>
    public const string EnterSign = "EnterSign";
    public const string SignSuccess = "SignSuccess";
    public const string PackageEnter = "PackageEnter";
    public const string PackageSuccess = "PackageSuccess";
    /// <summary>
    /// Purchase and unlock points for skins, accessories and skills, plus home entry.
    /// </summary>
    public const string UnlockSkin = "UnlockSkin";
    public const string BuyAccessories = "BuyAccessories";
    public const string BuySkin = "BuySkin";
    public const string EnterHome = "EnterHome";
    public const string UnlockSkill = "UnlockSkill";
    public const string EquipSkill = "EquipSkill";
}
