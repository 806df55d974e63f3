using System;

/// <summary>The level of the map that was clicked.</summary>
public class LevelReachedEventArgs : EventArgs
{
    public int Number { get; private set; }

    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }
}
