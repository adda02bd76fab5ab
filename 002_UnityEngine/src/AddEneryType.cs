/// <summary>
/// Four gain sources, numbered Auto 0, Eat 1, LevelUp 2 and Cost 3.
/// </summary>
public enum AddEneryType
{
    Auto,
    Eat,
    LevelUp,
    Cost,
}
