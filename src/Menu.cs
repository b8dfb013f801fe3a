/// <summary>
/// What the player holds across levels.
/// </summary>
public static class Menu
{
    /// <summary>The total of all runs' scores.</summary>
    public static int score;

    /// <summary>Stored lives, spent on continues.</summary>
    public static int lives;
}
