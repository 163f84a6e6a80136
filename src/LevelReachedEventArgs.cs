using UnityEngine;

/// <summary>
/// Event passed when the player reaches a new level
/// </summary>
public class LevelReachedEventArgs : System.EventArgs
{
    /// <summary>
    /// Set only by the constructor and read-only to other code.
    /// </summary>
    public int Number { get; private set; }

    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }
}
