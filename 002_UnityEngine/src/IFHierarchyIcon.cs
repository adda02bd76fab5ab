/// <summary>
/// Exposes one string, EditorIconPath, on the implementing type.
/// </summary>
public interface IFHierarchyIcon
{
    string EditorIconPath { get; }
}
