/// <summary>
/// Enumerates two item kinds as plain enum values with no attached data.
/// </summary>
public enum ItemType
{
    AddSpeed,
    ReduceSpeed,
}
