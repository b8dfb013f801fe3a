using UnityEngine;

/// <summary>
/// Sits on a basket's root, whose own collider is the lose trigger; its two trigger children
/// score a pass, and its two difficulty objects (the first the fire, named Spikes) make it harder.
/// </summary>
public class Basket : MonoBehaviour
{
    public GameObject _WinTrigg;
    public GameObject _WinTrigg0;
    public GameObject _Fire;
    public GameObject _Obstacle;
    public bool _Passed;

    public void SetTriggers(string win, string lose, string win0)
    {
        tag = lose;
        _Fire.tag = lose;
        _WinTrigg.tag = win;
        _WinTrigg0.tag = win0;
    }

    public void SetDifficulty(bool fire, bool obstacle)
    {
        _Fire.SetActive(fire);
        _Obstacle.SetActive(obstacle);
    }

    public bool IsDifficultyApplied()
    {
        return _Fire.activeSelf || _Obstacle.activeSelf;
    }
}
