using System;

/// <summary>
/// The figures of one run, or a level's saved record over all runs.
/// </summary>
[Serializable]
public class LevelInfo
{
    public int Score;
    public int BasketShots;
    public int PerfectShots;
    public int PerfectShotsDouble;
    public int PerfectShotsHatTrick;
    public int ConsecutivePerfectShots;
}
