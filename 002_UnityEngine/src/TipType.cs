/// <summary>
/// 飘字类型
/// </summary>
public enum TipType
{
    /// <summary>
    /// Hp is 0, so an unset tip type reads as Hp.
    /// </summary>
    Hp,
    Energy,
    Exp
}
