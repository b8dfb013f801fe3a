/*
 * Fills the end-of-run info panel: ShowInfo writes the level number and each LevelInfo figure into
 * its own Text label as a plain decimal string.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoMenu : MonoBehaviour
{
    public Text _Level;
    public Text _Score;
    public Text _BasketShots;
    public Text _PerfectShots;
    public Text _PerfectShotsDouble;
    public Text _PerfectShotsHatTrick;
    public Text _ConsecutivePerfectShots;

    public void ShowInfo(LevelInfo info, int level)
    {
        // The level is shown as the caller passes it, not read from LevelInfo.
        _Level.text = level.ToString();
        _Score.text = info.Score.ToString();
        _BasketShots.text = info.BasketShots.ToString();
        _PerfectShots.text = info.PerfectShots.ToString();
        _PerfectShotsDouble.text = info.PerfectShotsDouble.ToString();
        _PerfectShotsHatTrick.text = info.PerfectShotsHatTrick.ToString();
        _ConsecutivePerfectShots.text = info.ConsecutivePerfectShots.ToString();
    }
}
