/*
 * Shows experience progress as an image fill and an "xp/needed" label, and does nothing when no
 * image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockInfo : MonoBehaviour
{

    public int _UnlockLevel;
    public Text _LevelText;
    public string LevelToLoad = "Level";
    public int _XPLevel = 1000;
    public Image ProgressXP;

    public void SetProgressXP(int xp)
    {
        if (ProgressXP != null)
        {
            ProgressXP.enabled = true;
            // For example, xp 250 with _XPLevel 1000 gives a fill of 0.25 and the label
            // "250/1000".
            ProgressXP.fillAmount = (float)xp / _XPLevel;

            _LevelText.text = xp.ToString() + "/" + _XPLevel.ToString();
        }
    }

}
