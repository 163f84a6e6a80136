/// <summary>
/// The tutorial IDs 1 to 13. HowToPlay and Play name the same tutorial.
/// </summary>
public enum EnumTutorialType
{
    LevelSelect = 1,
    OpenLevel = 2,
    HowToPlay = 3,
    Play = 3,
    ItemStripped = 4,
    MoveLimit,
    TimeLimit,
    ItemIngredient,
    SquareBlock,
    SquareThriving,
    SquareSolidBlock,
    SquareWireBlock,
    ItemBombs,
    ItemBombTimer
}
