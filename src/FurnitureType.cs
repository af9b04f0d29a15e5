/// <summary>
/// Furniture kinds. Scenes.Furniture picks Chair by name and Table otherwise.
/// </summary>
public enum FurnitureType
{
    Chair,
    Table
}
