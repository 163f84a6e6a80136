/// <summary>
/// NONE is a plain fruit.
/// </summary>
public enum ItemsTypes
{
    NONE,
    VERTICAL_STRIPPED,
    HORIZONTAL_STRIPPED,
    INGREDIENT,
    BOMB
}
