/// <summary>
/// NONE is a plain square.
/// </summary>
public enum SquareTypes
{
    NONE,
    BLOCK,
    WIREBLOCK,
    SOLIDBLOCK,
    THRIVING
}
