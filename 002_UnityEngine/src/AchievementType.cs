/// <summary>
/// Kill is 0, so an unset achievement type reads as Kill.
/// </summary>
public enum AchievementType
{
    Kill, //击杀
    Eat, //吃
}
