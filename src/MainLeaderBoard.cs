using UnityEngine;

/// <summary>
/// Reports scores and achievements. A report that fails is flagged for its level, and the level's
/// next start sends it again.
/// </summary>
public class MainLeaderBoard : MonoBehaviour
{
    public static MainLeaderBoard instance;

    void Awake()
    {
        instance = this;
    }

    public void UnLockAchievement(string id, int level)
    {
        Social.ReportProgress(id, 100.0, success =>
        {
            if (!success)
                PlayerPrefs.SetInt("SetAchFailed" + level, 1);
        });
    }

    public void SubmitScoreToLeaderBoard(int score, string id, int level)
    {
        Social.ReportScore(score, id, success =>
        {
            if (!success)
                PlayerPrefs.SetInt("SetScoreFailed" + level, 1);
        });
    }
}
