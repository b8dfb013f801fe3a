/*
 * Runs a staged swipe-to-throw tutorial on the ball object it is attached to. Start enters the
 * first stage. UpdateTutorial moves a TutorialLevel field forward, looks up the matching
 * TutorialStage and hands it to SetupTut, which places ball and basket. SetupTut then either shows
 * an intro button, with OnIntroButtonPressed finishing the setup, or turns on tips, fingers, power
 * button and controls at once. Update turns a horizontal swipe into a launch velocity while swipes
 * remain, and OnTriggerEnter decides pass or retry from tagged triggers. The public ResetTut,
 * UpdateNextTask and PassedCurrentTask retry the stage, advance it, or finish it by a power
 * action.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Tutorial : MonoBehaviour
{

    public Light lights;
    public GameObject _Back;
    public GameObject _ActivateOnPowerUseObj;
    /// <summary>
    /// The ball must enter a trigger with this tag before entering one tagged _WinTrigg counts as a
    /// pass in OnTriggerEnter.
    /// </summary>
    public string _WinTrigg0 = "basket_trigg0";
    public string _WinTrigg = "basket_trigg";
    public string _LoseTrig = "losing_trigg";
    /// <summary>
    /// Passed to LevelManager.pInstance.UpdateProgress when the Level4 branch of UpdateTutorial
    /// runs.
    /// </summary>
    public int LevelCompleteXP = 1000;
    /// <summary>
    /// Extra baskets: the Level2 and Level3 branches switch them on, and UpdateNextTask hides them
    /// again before each advance.
    /// </summary>
    public GameObject[] _Baskets;
    public Transform _FingerTrail;
    public Text _Swipes;
    public Text _Lives;
    public GameObject _SkipButton;
    public GameObject _RetryButton;
    public GameObject _NextButton;
    public GameObject _IntroButton;
    public Transform _CurrentTip;
    public GameObject _FingerLeft;
    public GameObject _FingerRight;

    /// <summary>
    /// passed records that the _WinTrigg trigger was entered after passed0 was set. A passed
    /// attempt clears both flags at the reset trigger.
    /// </summary>
    private bool passed;
    private bool passed0;
    /// <summary>
    /// Throws left in the current attempt. SetupTut loads it from the stage, each launch decrements
    /// it, and Update ignores input once it reaches zero.
    /// </summary>
    private int swipes;
    private Rigidbody rigidbodyBall;
    public Transform _Basket;
    /// <summary>
    /// Holds the touch's starting x until the swipe ends, then the x delta, and is zeroed after a
    /// launch.
    /// </summary>
    private float cSwipeForce;
    /// <summary>
    /// touched is set when a touch begins and swiped when that touch then moves. Only a touch that
    /// ends with swiped set can launch the ball.
    /// </summary>
    private bool touched;
    private bool swiped;
    /// <summary>
    /// Starts true so no swipe is read before a stage turns controls on.
    /// </summary>
    private bool controlDisabled = true;

    /// <summary>
    /// Defaults to TutorialLevel.None, which Start's first UpdateTutorial call turns into Level0.
    /// </summary>
    private TutorialLevel currentTutorialLevel;
    public List<TutorialStage> _TutorialStages = new List<TutorialStage>();
    private TutorialStage currentStage;

    void Start()
    {
        Time.timeScale = 1;
        // Runs before rigidbodyBall is fetched, which works because SetupTut moves only the
        // transform and never uses the Rigidbody.
        UpdateTutorial(currentTutorialLevel);
        rigidbodyBall = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Advances one stage per call. Each case sets currentTutorialLevel to the next level, finds
    /// the first stage in _TutorialStages with that level, sets it up if found, and sends a
    /// Tutorial_Status analytics event with the new level name. The switch reads the field, and the
    /// argument is only written to the log. If no stage matches, currentStage becomes null and
    /// nothing is set up.
    /// </summary>
    void UpdateTutorial(TutorialLevel tutLevel)
    {
        Debug.Log(tutLevel.ToString());
        switch (currentTutorialLevel)
        {
            case TutorialLevel.None:
                currentTutorialLevel = TutorialLevel.Level0;
                 currentStage = _TutorialStages.Find(x => x._TutLevel == currentTutorialLevel);

                if (currentStage != null)
                {
                    SetupTut(currentStage);
                }

                Analytics.CustomEvent("Tutorial_Status", new Dictionary<string, object>
                { 
                    { "Tutorial_Stage", currentTutorialLevel.ToString() }
                });

                break;
            case TutorialLevel.Level0:
                currentTutorialLevel = TutorialLevel.Level1;
                currentStage = _TutorialStages.Find(x => x._TutLevel == currentTutorialLevel);
                
                if (currentStage != null)
                {
                    SetupTut(currentStage);
                }
                Analytics.CustomEvent("Tutorial_Status", new Dictionary<string, object>
                { 
                    { "Tutorial_Stage", currentTutorialLevel.ToString() }
                });

                break;
            case TutorialLevel.Level1:
                currentTutorialLevel = TutorialLevel.Level2;
                currentStage = _TutorialStages.Find(x => x._TutLevel == currentTutorialLevel);

                if (currentStage != null)
                {
                    SetupTut(currentStage);
                }
                Analytics.CustomEvent("Tutorial_Status", new Dictionary<string, object>
                { 
                    { "Tutorial_Stage", currentTutorialLevel.ToString() }
                });

                break;
            case TutorialLevel.Level2:
                // Entering Level3 turns on horizontal swing for the main basket, then shows every
                // extra basket and turns on its swing too.
                _Basket.GetComponentInChildren<Cloth>().enabled = false;
                _Basket.GetComponent<baskets_move>().swing_b_h = true;
                _Basket.GetComponentInChildren<Cloth>().enabled = false;
                foreach (GameObject basket in _Baskets)
                {
                    // The true argument lets this find the Cloth while the basket is still
                    // inactive, which it is until SetActive on the next line.
                    basket.GetComponentInChildren<Cloth>(true).enabled = false;
                    basket.SetActive(true);			

                    basket.GetComponent<baskets_move>().swing_b_h = true;
                    basket.GetComponentInChildren<Cloth>().enabled = true;
                }
                currentTutorialLevel = TutorialLevel.Level3;
                currentStage = _TutorialStages.Find(x => x._TutLevel == currentTutorialLevel);

                if (currentStage != null)
                {
                    SetupTut(currentStage);
                }
                Analytics.CustomEvent("Tutorial_Status", new Dictionary<string, object>
                { 
                    { "Tutorial_Stage", currentTutorialLevel.ToString() }
                });

                break;
            case TutorialLevel.Level3:
                // Entering Level4 shows the extra baskets again without setting their swing flag,
                // so each keeps whatever swing_b_h it already had.
                foreach (GameObject basket in _Baskets)
                {
					basket.GetComponentInChildren<Cloth>(true).enabled = false;
                    basket.SetActive(true);
					basket.GetComponentInChildren<Cloth>().enabled = true;
                }
                currentTutorialLevel = TutorialLevel.Level4;
                currentStage = _TutorialStages.Find(x => x._TutLevel == currentTutorialLevel);

                if (currentStage != null)
                {
                    SetupTut(currentStage);
                }
                Analytics.CustomEvent("Tutorial_Status", new Dictionary<string, object>
                { 
                    { "Tutorial_Stage", currentTutorialLevel.ToString() }
                });

                break;
            // Final step. No stage is set up and currentTutorialLevel stays Level4, so another
            // call runs this branch again, including the progress update.
            case TutorialLevel.Level4:

                _Back.SetActive(false);
                _SkipButton.SetActive(false);
                _Basket.gameObject.SetActive(false);

				// Lives are set to 4, shown and saved under the "LIVES" key only when LevelManager
				// reports level 0.
				if (LevelManager.pInstance.pCurrentLevel == 0)
                {
                    Menu.lives = 4;
                    _Lives.text = Menu.lives.ToString ();
					EncryptDecrypt.RenvidexIntSave ("LIVES", Menu.lives);
                }

                LevelManager.pInstance.UpdateProgress(LevelCompleteXP);

                Analytics.CustomEvent("Tutorial_Status", new Dictionary<string, object>
                { 
                    { "Tutorial_Stage", "complete" }
                });

                break;
        }
    }

    /// <summary>
    /// Finishes a setup that SetupTut stopped at the intro button. It hides that button and does
    /// the same steps as SetupTut's else branch: skip button, controls, tip, power button and
    /// fingers.
    /// </summary>
    public void OnIntroButtonPressed()
    {
        _SkipButton.SetActive(true);

        if (currentStage.AllowControls)
        {
            EnableControl();
        }
        _IntroButton.SetActive(false);
        if (!string.IsNullOrEmpty(currentStage._CurrentTip))
        {
            _CurrentTip.gameObject.SetActive(true);
            _CurrentTip.GetComponentInChildren<Text>().text = currentStage._CurrentTip;
        }

        if (currentStage._PowerButton != null)
        {
            currentStage._PowerButton.SetActive(true);
        }

        if (currentStage.ShowFingerLeft)
        {
            _FingerLeft.SetActive(true);
        }

        if (currentStage.ShowFingerRight)
        {
            _FingerRight.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves the current stage and advances through UpdateTutorial. It resets the buttons and
    /// hides the power-use object, the stage's power button and every extra basket; the Level2 and
    /// Level3 cases of UpdateTutorial show the baskets again.
    /// </summary>
    public void UpdateNextTask()
    {
        _SkipButton.SetActive(true);
        _NextButton.SetActive(false);
        _ActivateOnPowerUseObj.SetActive(false);

        if (currentStage._PowerButton != null)
        {
            currentStage._PowerButton.SetActive(false);
        }

        foreach (GameObject basket in _Baskets)
        {
            basket.SetActive(false);
        }

        UpdateTutorial(currentTutorialLevel);
    }

    /// <summary>
    /// Resets the scene for a stage and is also the retry path through ResetTut. Stages with
    /// changeColor get a red light, and Update mirrors their swipe direction. If the stage has
    /// intro text not yet shown, controls stay off and only the intro button appears.
    /// _IntroTextShown is set on the stage object itself, so later retries of that stage skip the
    /// intro.
    /// </summary>
    void SetupTut(TutorialStage stage)
    {

        if (stage.changeColor)
        {
            lights.color = Color.red;
        }
        else
        {
            lights.color = Color.white;
        }

        _FingerLeft.SetActive(false);
        _FingerRight.SetActive(false);
        controlDisabled = true;
        _CurrentTip.gameObject.SetActive(false);
        _CurrentTip.GetComponentInChildren<Text>(true).text = string.Empty;
        _IntroButton.GetComponentInChildren<Text>(true).text = string.Empty;
        swipes = stage._Swipes;
        _Swipes.text = swipes.ToString();
        // Each attempt shows one life, and OnTriggerEnter sets the text to "0" when the reset
        // trigger is hit.
        _Lives.text = "1";
        transform.position = stage._BallPosition;
		_Basket.GetComponentInChildren<Cloth>().enabled = false;
        // A zero _BasketPosition leaves the basket where it is; any nonzero vector moves it there.
        if (stage._BasketPosition.magnitude != 0)
        {
            _Basket.position = stage._BasketPosition;
        }
		_Basket.GetComponentInChildren<Cloth>().enabled = true;

        if (!string.IsNullOrEmpty(stage._IntroText) && !stage._IntroTextShown)
        {
            stage._IntroTextShown = true;
            _IntroButton.GetComponentInChildren<Text>(true).text = stage._IntroText;
            _IntroButton.SetActive(true);
            controlDisabled = true;
            _SkipButton.SetActive(false);
        }
        else
        {
            _SkipButton.SetActive(true);

            if (stage._PowerButton != null)
            {
                stage._PowerButton.SetActive(true);
            }

            if (!string.IsNullOrEmpty(stage._CurrentTip))
            {
                _CurrentTip.gameObject.SetActive(true);
                _CurrentTip.GetComponentInChildren<Text>().text = stage._CurrentTip;
            }
            if (stage.ShowFingerLeft)
            {
                _FingerLeft.SetActive(true);
            }

            if (stage.ShowFingerRight)
            {
                _FingerRight.SetActive(true);
            }

            if (stage.AllowControls)
            {
                EnableControl();
            }
        }
    }

    /// <summary>
    /// Sleeping the Rigidbody and turning gravity off keep the ball at the stage position SetupTut
    /// gives it, until the next launch turns gravity back on.
    /// </summary>
    public void ResetTut()
    {
        _RetryButton.SetActive(false);
        rigidbodyBall.Sleep();
        rigidbodyBall.useGravity = false;
        SetupTut(currentStage);
    }

    void Update()
    {
        // With controls off or no swipes left, the stage can only continue through the trigger,
        // skip, retry or next paths.
        if (controlDisabled || swipes <= 0)
        {
            return;
        }

        // Only the first touch is tracked.
        if (Input.touchCount > 0)
        {
            // Get the touch
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began && !touched)
            {
                touched = true;
                cSwipeForce = touch.position.x;
            }

            if (touch.phase == TouchPhase.Moved)
            {
                // A z of 13 places the trail point 13 world units in front of the camera.
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 13.0f));
                _FingerTrail.position = pos;

                if (touched && !swiped)
                {
                    touched = false;
                    swiped = true;
                }
            }

            if (touch.phase == TouchPhase.Ended && swiped)
            {
                swiped = false;
                // End x minus start x, so a positive value is a rightward swipe. For example, a
                // swipe from 200 to 740 gives 540.
                cSwipeForce = touch.position.x - cSwipeForce;

                // On changeColor stages a rightward swipe launches the ball leftward.
                if (currentStage.changeColor)
                {
                    cSwipeForce = -cSwipeForce;
                }

                // A swipe that ends at its starting x gives zero and launches nothing, though
                // swiped has already been cleared.
                if (Mathf.Abs(cSwipeForce) > 0)
                {
                    // Example: on a 1080-wide screen, a 540 px swipe to the right gives
                    // 6*540/1080 = 3 and 8*540/1080 = 4, so the velocity is (3, 4, 0). Swipes of a
                    // full screen width or more clamp to ±6 and 8.
                    float xForce = 6 * cSwipeForce / Screen.width;
                    float yForce = 8 * Mathf.Abs(cSwipeForce) / Screen.width;
                    xForce = Mathf.Clamp(xForce, -6, 6);
                    yForce = Mathf.Clamp(yForce, 0, 8);
						
                    // Gravity stays off between attempts, so the launch turns it on and wakes the
                    // body before setting the velocity.
                    rigidbodyBall.useGravity = true;
                    rigidbodyBall.WakeUp();

                    rigidbodyBall.velocity = new Vector3(xForce, yForce, 0);
                    cSwipeForce = 0;
                    // The spin follows the throw: positive z torque for rightward launches,
                    // negative otherwise.
                    if (xForce > 0)
                    {
                        rigidbodyBall.AddTorque(0, 0, 2000);
                    }
                    else
                    {
                        rigidbodyBall.AddTorque(0, 0, -2000);
                    }
                    touched = false;
                    swipes--;
                    _Swipes.text = swipes.ToString();
                }
            }

            // A plain tap ends here too, so the next touch records its own start.
            if (touch.phase == TouchPhase.Ended)
            {
                touched = false;
            }
        }
    }

    void EnableControl()
    {
        controlDisabled = false;
    }

    void OnTriggerEnter(Collider hit)
    {

        // The checks are independent. A pass from _WinTrigg needs passed0 already set, so within
        // one attempt the ball must enter the two triggers in that order.
        if (hit.transform.tag == _WinTrigg0)
        {
            passed0 = true;
        }

        if (hit.transform.tag == _WinTrigg && passed0)
        {

            // On a pass the tip is hidden and the music event fires, but the Next button waits for
            // the reset trigger.
            _CurrentTip.gameObject.SetActive(false);
            if (MusicManager.instance != null)
            {
                MusicManager.instance.OccuredEvent("BallPassed");
            }
            passed = true;
        }

        // The "reset" trigger ends the attempt. Without a pass, Retry is offered and passed0 is
        // cleared, so it does not carry over. With a pass, the Next button is shown and both flags
        // are cleared.
        if (hit.transform.tag == "reset")
        {

            _Lives.text = "0";
            controlDisabled = true;
            if (!passed)
            {
                _RetryButton.SetActive(true);
                passed0 = false;
            }
            else
            {
                // The ball is frozen where it is, and Next shows the stage's cleared text.
                rigidbodyBall.Sleep();
                rigidbodyBall.useGravity = false;
                _FingerLeft.SetActive(false);
                _FingerRight.SetActive(false);
                _NextButton.SetActive(true);
                _SkipButton.SetActive(false);
                _NextButton.GetComponentInChildren<Text>().text = currentStage._LevelClearedText;
                passed = false;
                passed0 = false;
            }
        }
    }

    /// <summary>
    /// Finishes the stage by the power string. The shared first part hides the stage's power
    /// button, the tip, the fingers and Skip, and shows Next with the cleared text. "P1" then
    /// activates _ActivateOnPowerUseObj, "P3" lines the baskets up with the ball's start x, and
    /// "P2" stops their horizontal swing. "SKIP" freezes the ball and advances at once through
    /// UpdateNextTask. Any other string does only the shared part.
    /// </summary>
    public void PassedCurrentTask(string power)
    {
        if (currentStage._PowerButton != null)
        {
            currentStage._PowerButton.SetActive(false);
        }

        _CurrentTip.gameObject.SetActive(false);
        _NextButton.SetActive(true);
        _SkipButton.SetActive(false);
        _FingerLeft.SetActive(false);
        _FingerRight.SetActive(false);
        _NextButton.GetComponentInChildren<Text>().text = currentStage._LevelClearedText;

        if (power == "P1")
        {

            if (MusicManager.instance != null)
            {
                MusicManager.instance.OccuredEvent("PowerUp");
            }

            _ActivateOnPowerUseObj.SetActive(true);

        }
        else if (power == "P3")
        {

            if (MusicManager.instance != null)
            {
                MusicManager.instance.OccuredEvent("PowerUp");
            }

			_Basket.GetComponentInChildren<Cloth>().enabled = false;
			// Only x changes. For example, a stage ball x of 1.5 puts the basket at (1.5, y, z)
			// with its own y and z kept.
			_Basket.transform.position = new Vector3(currentStage._BallPosition.x, _Basket.transform.position.y, _Basket.transform.position.z);
			_Basket.GetComponentInChildren<Cloth>().enabled = true;
            foreach (GameObject basket in _Baskets)
            {
				basket.GetComponentInChildren<Cloth>().enabled = false;
				basket.transform.position = new Vector3(currentStage._BallPosition.x, basket.transform.position.y, basket.transform.position.z);
				basket.GetComponentInChildren<Cloth>().enabled = true;
            }

        }
        else if (power == "P2")
        {

            if (MusicManager.instance != null)
            {
                MusicManager.instance.OccuredEvent("PowerUp");
            }

			_Basket.GetComponentInChildren<Cloth>().enabled = false;
			_Basket.GetComponent<baskets_move>().swing_b_h = false;
			_Basket.GetComponentInChildren<Cloth>().enabled = true;
            foreach (GameObject basket in _Baskets)
            {
				basket.GetComponentInChildren<Cloth>().enabled = false;
                basket.GetComponent<baskets_move>().swing_b_h = false;
				basket.GetComponentInChildren<Cloth>().enabled = true;

            }
        }
        else if (power == "SKIP")
        {
            _RetryButton.SetActive(false);
            rigidbodyBall.Sleep();
            rigidbodyBall.useGravity = false;
            UpdateNextTask();
        }
    }
}
