/// <summary>
/// Three tutorial states, declared in order PREPARE = 0, SHOWING = 1, COMPLETE = 2.
/// </summary>
public enum EnumTutorialState
{
    PREPARE,
    SHOWING,
    COMPLETE
}
