using System;
using UnityEngine;

public enum TutorialLevel
{
    None,
    Level0,
    Level1,
    Level2,
    Level3,
    Level4
}

/// <summary>
/// One stage of the tutorial: where the ball and basket start, the texts shown, the swipes allowed,
/// and the help and power button it offers.
/// </summary>
[Serializable]
public class TutorialStage
{
    public TutorialLevel _TutLevel;
    public string _IntroText;
    public bool _IntroTextShown;
    public string _CurrentTip;
    public string _LevelClearedText;
    public int _Swipes;
    public Vector3 _BallPosition;
    public Vector3 _BasketPosition;
    public GameObject _PowerButton;
    public bool ShowFingerLeft;
    public bool ShowFingerRight;
    public bool AllowControls;
    public bool changeColor;
}
