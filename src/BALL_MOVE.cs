/*
 * Runs one level of a falling-ball basket game: swipes launch the ball sideways and up, and the
 * ball must drop through a column of baskets that are reused as it descends. Start builds the
 * basket pool and leaves time almost frozen; ThreeSecTimer or a tap calls Unpause, and Update then
 * handles input, the power bar and a cap on falling speed. Trigger and collision events come in
 * through OnBallEnterTrigger and OnBallCollisionEnter, which score passes, take lives and recycle
 * the top basket with NormalAllocate. Once lives run out, the continue dialog leads back to the
 * countdown through SpentLife or WatchedAd, or on to LevelLost and UpdateScore, which end the
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class BALL_MOVE : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value across scene loads; Start sets it back to false. When true,
	/// swipes and Pause are ignored.
	/// </summary>
	public static bool missed_bucket=false;

	public Light lights;


	public GameObject _Good, _Bad;
	/// <summary>
	/// True while the reversed-control state is on: Update tints the light red and flips the sign
	/// of each swipe.
	/// </summary>
	private bool badActivated = false;

	public GameObject _ReadyDB;
	public Text _ReadyDBText;

	/// <summary>
	/// Power charge, 0 to _ScoreToPowerUp. A pass adds 1 and a perfect pass another 10, and only
	/// while no power-up is running.
	/// </summary>
	private float currentScoreToPowerUp = 0;
	private float powerConsumed = 0.0f;
	public float _ScoreToPowerUp = 100;
	/// <summary>
	/// scoreFactor sets the next basket count that places _Bad (15, 30, 45, ...), and goodScore is
	/// the count that places _Good.
	/// </summary>
	private int scoreFactor = 1, goodScore = 55;
	private float powerUpTime;
	private bool powerUpActive;

	public GameObject _ContinueDB;
	public GameObject _SpendLife;
	public GameObject _WatchAD;
	public FlowParticle Emitter;
	private bool firsttime = true;
	private bool adWatched = false;
	/// <summary>
	/// Lives a continue costs. It grows by one after each paid continue and is offered only up to
	/// 9.
	/// </summary>
	private int continueLifeSpent = 1;

	public Text _Score;
	public Text _Swipes;
	public Text _Lives;

	public Transform _FingerTrail;
	public PowerUp[] PowerUps;


	public GameObject _Ball;
	public float _BallRange = 5;
	public LevelInfoMenu _LevelInfo;

	public GameObject _EndScreen;

	public Transform _SrcBasket;
	/// <summary>
	/// Ordered top to bottom. Index 0 is the highest basket and the last entry the lowest, because
	/// each new position is measured down from the last entry.
	/// </summary>
	private List<Transform> basketPool = new List<Transform>();
	public int _NumberOfBaskets = 4;
	public string _WinTrigg0 = "basket_trigg0", _WinTrigg = "basket_trigg", _LoseTrig = "losing_trigg", _Ring = "ring";

	public float _InitYValue = 10.0f, _XLimit = 3.5f, _YLimitMax = 17, _YLimitMin = 8;

	private bool paused = true;
	public Button _PauseBtn;
	public GameObject _PowerBar;
	public Image _PowerBarImage;
	public Image _PowerBarCoolImage;
	public GameObject _ResumeDB;

	private bool hit_basket = false;
	/// <summary>
	/// Count of clean passes in a row, which is what counts as a perfect shot. A ring hit resets it
	/// to 0.
	/// </summary>
	private int ach_count;
	private int bonusCount = 1;
	/// <summary>
	/// Misses this level can absorb before the continue dialog appears.
	/// </summary>
	private int chance = 3;
	public GameObject MissedBasket;
	/// <summary>
	/// Set by the upper trigger (_WinTrigg0). A pass counts only if the lower trigger is reached
	/// while this is set, so the ball must go through from above.
	/// </summary>
	private bool mPassed = false;
	/// <summary>
	/// Object that ended the run, kept while the continue dialog is open so Unpause can deactivate
	/// it or clear its basket's difficulty.
	/// </summary>
	private GameObject lastHitObj;

	private bool forcestart = false;

	private int swipes = 0;

	private Rigidbody ballRigidBody;
	private Collider ballCollider;

	private LevelInfo tempInfo;
	private BasketConfiguration levelBasketConfig;

	void Start()
	{
		// A near-zero time scale leaves the scene almost frozen while the ready box is shown; 1 is
		// set only in Unpause.
		Time.timeScale = 0.0001f;

		_Score.text = "0";
		_Lives.text = chance + "";

		tempInfo = new LevelInfo();

		ballRigidBody = _Ball.GetComponent<Rigidbody>();
		ballCollider = _Ball.GetComponent<SphereCollider>();

		ballRigidBody.AddTorque(0, 0, 3000);

		ach_count = 0;
		hit_basket = false;
		missed_bucket = false;

		levelBasketConfig = new BasketConfiguration();
		levelBasketConfig.RandomX = LevelManager.pInstance.basketConfig.RandomX;
		levelBasketConfig.SwingH = LevelManager.pInstance.basketConfig.SwingH;
		levelBasketConfig.Swivel = LevelManager.pInstance.basketConfig.Swivel;

		// The first basket sits at -_InitYValue. Each later one sits a random _YLimitMin to
		// _YLimitMax below the previous. With the defaults, the second lands between -27 and -18.
		for (int i = 0; i < _NumberOfBaskets; i++)
		{
			Transform basket = null;
			if (basketPool.Count > 0)
			{
				Transform lastObj = basketPool[basketPool.Count - 1];
				basket = Instantiate(_SrcBasket, new Vector3(
					levelBasketConfig.RandomX ? Random.Range(-_XLimit, _XLimit) : 0, lastObj.position.y - Random.Range(_YLimitMin, _YLimitMax), 0),
				                       Quaternion.identity);
				basket.gameObject.SetActive(true);
				Basket basketComp = basket.GetComponent<Basket>();
				basketComp.SetTriggers(_WinTrigg, _LoseTrig, _WinTrigg0);
				basketPool.Add(basket);
			}
			else
			{
				basket = Instantiate(_SrcBasket, 
				                     new Vector3(
					levelBasketConfig.RandomX ? Random.Range(-_XLimit, _XLimit) : 0, -_InitYValue, 0), 
				                     Quaternion.identity);
				basket.gameObject.SetActive(true);
				Basket firstBasket = basket.GetComponent<Basket>();
				firstBasket.SetTriggers(_WinTrigg, _LoseTrig, _WinTrigg0);
				basketPool.Add(basket);
			}

			baskets_move basketMove = basket.gameObject.GetComponentInChildren<baskets_move>();
			ApplyBasketConfig(basketMove);
			basket.gameObject.SetActive(true);
		}

		// GetInt returns 0 when the key is absent, so the retries below run only when a flag for
		// this level was saved.
		int failedAch = PlayerPrefs.GetInt("SetAchFailed" + LevelManager.Level);

		// Unlocks again the achievements whose thresholds the saved stats already meet, then
		// clears the flag.
		if (failedAch > 0)
		{
			if (LevelManager.pInstance.pinfo.BasketShots >= 50)
				MainLeaderBoard.instance.UnLockAchievement(LevelManager.pInstance.GetAchievementBoardId(LevelManager.Level, AchType.BASKETX50), LevelManager.Level);

			if (LevelManager.pInstance.pinfo.BasketShots >= 100)
				MainLeaderBoard.instance.UnLockAchievement(LevelManager.pInstance.GetAchievementBoardId(LevelManager.Level, AchType.BASKETX100), LevelManager.Level);

			if (LevelManager.pInstance.pinfo.PerfectShotsHatTrick >= 1)
				MainLeaderBoard.instance.UnLockAchievement(LevelManager.pInstance.GetAchievementBoardId(LevelManager.Level, AchType.BASKETX3), LevelManager.Level);

			PlayerPrefs.DeleteKey("SetAchFailed" + LevelManager.Level);
		}

		int failedScore = PlayerPrefs.GetInt("SetScoreFailed" + LevelManager.Level);

		if (failedScore > 0)
		{
			MainLeaderBoard.instance.SubmitScoreToLeaderBoard(LevelManager.pInstance.pinfo.Score, LevelManager.pInstance.GetLeaderBoardId(LevelManager.Level), LevelManager.Level);
			PlayerPrefs.DeleteKey("SetScoreFailed" + LevelManager.Level);
		}

		_ReadyDB.SetActive(true);

		Dictionary<string,object> customEvent = new Dictionary<string,object>();
		customEvent.Add("Level", LevelManager.Level + "");
		Analytics.CustomEvent("Level_Started", customEvent);
	}


	void OnLevelWasLoaded() 
	{
		StartCoroutine("ThreeSecTimer");
	}


	public void PlayVideo()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			// UnityVideoCall receives the result once the ad closes.
			var options = new ShowOptions { resultCallback = UnityVideoCall };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	public void UnityVideoCall(ShowResult result)
	{
		// A skipped video grants the continue the same way a finished one does.
		if (result == ShowResult.Finished || result == ShowResult.Skipped)
			WatchedAd();
		else
			Debug.LogWarning("unity ad failed");
	}

	/// <summary>
	/// Copies the current swing and swivel settings onto a basket's mover, and straightens it when
	/// swivel is off.
	/// </summary>
	public void ApplyBasketConfig(baskets_move basket)
	{
		basket.swing_b_h = levelBasketConfig.SwingH;
		basket.rot = levelBasketConfig.Swivel;

		if (!basket.rot)
			basket.ResetRotation();
	}

	public void Pause()
	{
		// Cancels a swipe that is in progress so its end does not launch the ball after the game
		// resumes.
		cSwipeForce = -1;

		// Nothing happens once the level is lost or while the continue dialog owns the pause
		// state.
		if (missed_bucket || _ContinueDB.activeSelf)
			return;

		// Toggles: a running game freezes at once, while a paused one resumes only through the
		// countdown.
		if (!paused) 
		{
			foreach (PowerUp p in PowerUps)
				p._Buttonn.interactable = false;

			_ResumeDB.SetActive(true);
			_PauseBtn.image.enabled = false;
			_EndScreen.SetActive(true);
			paused = true;
			if (MusicManager.instance != null)
				MusicManager.instance.PauseMusic();

			foreach(Transform t in basketPool)
				t.gameObject.GetComponentInChildren<Cloth>().enabled = false;

			Time.timeScale = 0;
		} 
		else 
		{
			_EndScreen.SetActive(false);
			_ResumeDB.SetActive(false);
			_ReadyDB.SetActive(true);
			StartCoroutine("ThreeSecTimer");
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so at a time scale of 0.0001 each 0.0001-second wait lasts
	/// about one real second, which gives a 3-2-1 count.
	/// </summary>
	IEnumerator ThreeSecTimer()
	{
		Time.timeScale = 0.0001f;

		_ReadyDBText.text = "3";
		if (MusicManager.instance != null)
			MusicManager.instance.OccuredEvent("Three");

		yield return new WaitForSeconds(0.0001f);

		_ReadyDBText.text = "2";
		if (MusicManager.instance != null)
			MusicManager.instance.OccuredEvent("Two");

		yield return new WaitForSeconds(0.0001f);

		_ReadyDBText.text = "1";
		if (MusicManager.instance != null)
			MusicManager.instance.OccuredEvent("One");

		yield return new WaitForSeconds(0.0001f);

		// Checks paused so the game is not resumed twice if something else already unpaused it.
		if (paused)
			Unpause();
	}

	private void Unpause()
	{
		if (lastHitObj != null)
		{
			// A hazard that is not a Basket is deactivated. A basket only has its difficulty
			// cleared, so the ball is not caught by the same obstacle again.
			Basket b = lastHitObj.transform.GetComponent<Basket>();
			if (b == null)
				lastHitObj.SetActive(false);
			else
				b.SetDifficulty(false, false);

			lastHitObj = null;
		}
		
		_PauseBtn.image.enabled = true;
		Time.timeScale = 1;

		for (int i = 0; i < basketPool.Count; i++)
		{
			// Cloth is enabled on every basket on the first resume only. Later resumes skip index
			// 0.
			if (i == 0 && !firsttime)
				continue;
			
			basketPool[i].gameObject.GetComponentInChildren<Cloth>().enabled = true;
		}
		firsttime = false;

		if (MusicManager.instance != null)
			MusicManager.instance.PlayMusic();

		_ReadyDB.SetActive(false);
		paused = false;
		cSwipeForce = -1;
	}

	void Update()
	{
		// While the ready box waits, a touch that begins and then ends skips the rest of the
		// countdown and starts play at once.
		if (paused && _ReadyDB.activeSelf && !_ResumeDB.activeSelf && Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {

				if (!forcestart) {
					forcestart = true;
				}

			}
			else if (touch.phase == TouchPhase.Ended && forcestart)
			{
				forcestart = false;
				StopCoroutine("ThreeSecTimer");
				Unpause();
			}
		}

		if (badActivated)
			lights.color = Color.Lerp(lights.color, Color.red, Time.deltaTime * 5);
		else
			lights.color = Color.Lerp(lights.color, Color.white, Time.deltaTime * 5);

		if (!powerUpActive && !paused) {
			// Eases the bar toward the charge in score units, then divides back to a fraction. For
			// example, with _ScoreToPowerUp 100, a fill of 0.2, a charge of 40 and a deltaTime of
			// 0.016, the value goes from 20 to 23.2, which gives 0.232.
			float power = Mathf.Lerp(_PowerBarImage.fillAmount * _ScoreToPowerUp, currentScoreToPowerUp, Time.deltaTime * 10) / _ScoreToPowerUp;

			// The lerp only approaches its target, so the bar is snapped to full once it gets
			// close.
			if (power >= 0.99f)
				power = 1;

			_PowerBarImage.fillAmount = power;
			foreach (PowerUp p in PowerUps)
				if (power >= p.UnlockPerc)
					p._Buttonn.interactable = true;
		}

		if (powerUpActive) 
		{
			// The cool-down bar starts at 1 and drains by 1/_ActiveTime each second, so an
			// _ActiveTime of 5 ends the power-up after 5 seconds.
			_PowerBarCoolImage.fillAmount -= Time.deltaTime / levelBasketConfig._ActiveTime;
			powerUpTime += Time.deltaTime;

			if (_PowerBarCoolImage.fillAmount <= 0)
				RemovePowerUp();
		}

		// Caps falling speed by easing vertical velocity back toward -6.2 rather than clamping it,
		// so the change is smooth.
		if (ballRigidBody.velocity.y <= -6.2f)
			ballRigidBody.velocity = Vector3.Lerp(ballRigidBody.velocity, new Vector3(ballRigidBody.velocity.x, -6.2f, ballRigidBody.velocity.z), Time.deltaTime * 10);

		if (Input.GetKeyDown(KeyCode.Escape) && !_ContinueDB.activeSelf && _PauseBtn.image.enabled && _PauseBtn.interactable)
			Pause();


		if(!missed_bucket&&!paused)
		{
			//目标是判断swipe的方向和长度进而给小球施加力量。
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);

				if (touch.phase == TouchPhase.Began)
				{
					//存储swipe开始坐标
					cSwipeForce = Input.GetTouch(0).position.x;
				}
				//给出swipe在屏幕上的轨迹效果
				if (touch.phase == TouchPhase.Moved)
				{
					Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 13));
					_FingerTrail.position = touchPos;
				}

				if (touch.phase == TouchPhase.Ended && cSwipeForce != -1)
				{
					// Turns the stored start x into a signed horizontal distance. A right swipe is
					// positive.
					cSwipeForce = Input.GetTouch(0).position.x - cSwipeForce;	
					if (badActivated)
						cSwipeForce = -cSwipeForce;
					
					if (Mathf.Abs(cSwipeForce) > 0)
					{
						//施加在小球X轴方向velocity，swipe的左右方向
						float xForce = 7 * cSwipeForce / Screen.width; 
						//施加在小球Y轴向velocity，swipe力度越大，速度越大。
						float yForce = 8 * Mathf.Abs(cSwipeForce) / Screen.width; 
						//查看总速度限制
						xForce = Mathf.Clamp(xForce, -7.0f, 7.0f);
						// Upward speed never goes below 0, so a swipe never pushes the ball down.
						yForce = Mathf.Clamp(yForce, 0, 8.0f);
						//给小球施加XY方向的速度。
						ballRigidBody.velocity = new Vector3(xForce, yForce, 0);
						//施加小球旋转
						if (xForce > 0)
							ballRigidBody.AddTorque(0, 0, 2000);
						else
							ballRigidBody.AddTorque(0, 0, -2000);
					}

					// Back to -1, the value meaning no swipe, so an end without a new start is
					// ignored.
					cSwipeForce = -1;
				}
			}
		}

	}

	private void ShowEndScreen()
	{
		// The interstitial request comes first; the end screen and level summary follow.
		AdMobAdManager.instance.ShowInterstitial(false);

		_EndScreen.SetActive(true);
		_LevelInfo.gameObject.SetActive(true);
		_LevelInfo.ShowInfo(tempInfo, LevelManager.Level);
	}

	IEnumerator UpdateScore()
	{
		// Waits one frame before doing anything else.
		yield return null;

		Menu.score += tempInfo.Score;
		// The leaderboard receives the score only when it beats this level's stored best.
		if (tempInfo.Score > LevelManager.pInstance.pinfo.Score)
		{
			LevelManager.pInstance.pinfo.Score = tempInfo.Score;
			MainLeaderBoard.instance.SubmitScoreToLeaderBoard(tempInfo.Score, LevelManager.pInstance.GetLeaderBoardId(LevelManager.Level), LevelManager.Level);
		}

		Instantiate(MissedBasket, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0), Quaternion.identity);
		// The missed-basket effect plays for 1.5 seconds of game time before the end screen opens,
		// and saving and progress updates happen only after that.
		yield return new WaitForSeconds(1.5f);
		ShowEndScreen();

		LevelManager.pInstance.SaveLevelInfo();
		LevelManager.pInstance.UpdateProgress(tempInfo.Score);
	}

	public void OnBallCollisionEnter(Collision hit)
	{
		if (hit.gameObject.tag == _Ring)
		{
			// Touching the ring means the next pass is not perfect and breaks the perfect streak.
			hit_basket = true;
			ach_count = 0;
		}
	}

	public void OnBallEnterTrigger(Collider hit)
	{
		if (hit.transform.tag == _WinTrigg0)
			mPassed = true;

		if (hit.transform.tag == _WinTrigg && mPassed)
		{
			if (MusicManager.instance != null && hit_basket)
				MusicManager.instance.OccuredEvent("BallPassed");

			ballRigidBody.velocity = new Vector3(0, ballRigidBody.velocity.y, 0);

			Basket temp = hit.transform.parent.GetComponent<Basket>();
			// Clears the basket's trigger tags so the same basket cannot score or cost a life
			// again.
			temp.SetTriggers("Untagged", "Untagged", "Untagged");
			temp._Passed = true;
			mPassed = false;

			LevelManager.pInstance.pinfo.BasketShots++;

			// Uses equality so each achievement unlock fires once, at the exact count.
			if (LevelManager.pInstance.pinfo.BasketShots == 50)
				MainLeaderBoard.instance.UnLockAchievement(LevelManager.pInstance.GetAchievementBoardId(LevelManager.Level, AchType.BASKETX50), LevelManager.Level);

			if (LevelManager.pInstance.pinfo.BasketShots == 100)
				MainLeaderBoard.instance.UnLockAchievement(LevelManager.pInstance.GetAchievementBoardId(LevelManager.Level, AchType.BASKETX100), LevelManager.Level);
			tempInfo.BasketShots++;
			// A pass is worth 1 point, and a perfect pass adds 10 more below.
			tempInfo.Score++;

			if (currentScoreToPowerUp < _ScoreToPowerUp && !powerUpActive)
				currentScoreToPowerUp += 1;
			
			if (!hit_basket)
			{
				ach_count++;
				LevelManager.pInstance.pinfo.PerfectShots++;
				tempInfo.PerfectShots++;

				if (ach_count == 2)
				{
					LevelManager.pInstance.pinfo.PerfectShotsDouble++;
					tempInfo.PerfectShotsDouble++;
				}

				if (ach_count == 3)
				{
					LevelManager.pInstance.pinfo.PerfectShotsHatTrick++;
					tempInfo.PerfectShotsHatTrick++;

					if (LevelManager.pInstance.pinfo.PerfectShotsHatTrick == 1)
						MainLeaderBoard.instance.UnLockAchievement(LevelManager.pInstance.GetAchievementBoardId(LevelManager.Level, AchType.BASKETX3), LevelManager.Level);
				}

				// ach_count goes up one at a time, so increasing the record by one whenever it is
				// passed keeps it equal to the longest streak.
				if (ach_count > 0 && ach_count > LevelManager.pInstance.pinfo.ConsecutivePerfectShots)
					LevelManager.pInstance.pinfo.ConsecutivePerfectShots++;

				if (ach_count > 0 && ach_count > tempInfo.ConsecutivePerfectShots)
					tempInfo.ConsecutivePerfectShots++;

				GameObject celeObj = PoolManager.getCelebrate();
				celeObj.GetComponent<TextMesh>().text = "Perfect +10";
				celeObj.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 5, -1);
				celeObj.SetActive(true);

				if (MusicManager.instance != null)
					MusicManager.instance.OccuredEvent("Perfect");

				if (currentScoreToPowerUp < _ScoreToPowerUp && !powerUpActive)
				{
					// The clamp keeps the +10 from overfilling the bar. With a limit of 100, a
					// charge of 95 goes to 100, not 105.
					currentScoreToPowerUp += 10;
					currentScoreToPowerUp = Mathf.Clamp(currentScoreToPowerUp, 0, _ScoreToPowerUp);
				}

				tempInfo.Score += 10;
			}

			// Awarded each time the score reaches the next multiple of 100. Only one step per shot,
			// so a jump past two thresholds awards it once.
			if (tempInfo.Score >= 100 * bonusCount)
			{
				tempInfo.Score += 50;
				GameObject celeObj = PoolManager.getCelebrate();
				celeObj.GetComponent<TextMesh>().text = "Bonus +50";
				bonusCount++;
				celeObj.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 6, -1);
				celeObj.SetActive(true);
			}

			// Reset for the next basket; a ring hit during the next drop sets it again.
			hit_basket = false;

			_Score.text = string.Empty + tempInfo.Score;

			// Passing the second basket recycles the first, which by then is above the ball, so
			// baskets keep appearing below.
			if (!missed_bucket && hit.transform.parent != null && hit.transform.parent == basketPool[1])
			{
				NormalAllocate();
			}
		}

		if (hit.transform.tag == _LoseTrig)
		{
			mPassed = false;
			// During the immunity power-up a lose trigger costs nothing. The basket is only
			// disarmed and, when it is the second one, recycled.
			if(levelBasketConfig.Immune)
			{
                Basket b = hit.transform.GetComponent<Basket>();
				if (b != null)
				{
					if (hit.transform != null && hit.transform == basketPool[1])
					{
						NormalAllocate();
					}
					b.SetTriggers("Untagged", "Untagged", "Untagged");
				}
			}
			else if (chance > 0)
			{
				if (MusicManager.instance != null)
					MusicManager.instance.OccuredEvent("Missed");

				Basket b = hit.transform.GetComponent<Basket>();
				if (b != null)
				{
					if (hit.transform != null && hit.transform == basketPool[1])
					{
						NormalAllocate();
					}
					b.SetTriggers("Untagged", "Untagged", "Untagged");
				}

				GameObject missObj = PoolManager.getOutOfLife();
				TextMesh t = missObj.GetComponent<TextMesh>();
				// A trigger object named "Spikes" gets its own message.
				t.text = hit.transform.name == "Spikes" ? "Fire is Bad\nLife -1" : "Missed A Basket\nLife -1";

				missObj.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 5, -1);
				missObj.SetActive(true);
				// A life is lost only after the message is placed. At 0, the next miss opens the
				// continue dialog instead.
				chance--;
				_Lives.text = chance + "";
			}
			else
			{
				bool canContinue = false;
				_SpendLife.GetComponentInChildren<Text>(true).text = continueLifeSpent + "";
				// Paying needs enough stored lives and a cost of 9 or less. The ad is offered once
				// per level, only when a rewarded video is ready.
				if (Menu.lives >= continueLifeSpent && continueLifeSpent <= 9)
				{
					_SpendLife.GetComponent<Button>().interactable = true;
					canContinue = true;
				}

				if (!adWatched && Advertisement.IsReady("rewardedVideo"))
				{
					_WatchAD.GetComponent<Button>().interactable = true;
					canContinue = true;
				}

				lastHitObj = hit.gameObject;

				// Neither option available means the level ends at once.
				if (canContinue)
				{
					paused = true;
					Basket b = hit.transform.GetComponent<Basket>();
					if (b != null)
					{
						if (hit.transform != null && hit.transform == basketPool[1])
						{
							NormalAllocate();
						}
						b.SetTriggers("Untagged", "Untagged", "Untagged");
					}
					_PauseBtn.image.enabled = false;
					foreach(Transform t in basketPool)
						t.gameObject.GetComponentInChildren<Cloth>().enabled = false;

					// Freezes the game until a continue option or closing the dialog restarts
					// time.
					Time.timeScale = 0;
					_ContinueDB.SetActive(true);
				}
				else
				{
					LevelLost();
				}
			}
		}
		else if (hit.transform.tag == "heart")
		{
			Menu.lives++;
			hit.gameObject.SetActive(false);
		}
		else if (hit.transform.tag == "togglesb")
		{
			hit.gameObject.SetActive(false);
			badActivated = true;
			if (MusicManager.instance != null)
				MusicManager.instance.PlayDangerMusic();
		}
		else if (hit.transform.tag == "togglesg")
		{
			hit.gameObject.SetActive(false);
			badActivated = false;
			if (MusicManager.instance != null)
				MusicManager.instance.PlayNormalMusic();
		}
	}

	public void SpentLife()
	{
		// Charges the current cost, then raises it, so continues cost 1, 2, 3 and so on, and saves
		// the new life total.
		Menu.lives -= continueLifeSpent;
		continueLifeSpent++;
		ResetContinueDB();
		EncryptDecrypt.RenvidexIntSave("LIVES", Menu.lives);
		_ReadyDB.SetActive(true);
		StartCoroutine("ThreeSecTimer");
	}

	public void WatchedAd()
	{
		adWatched = true;
		ResetContinueDB();
		_ReadyDB.SetActive(true);
		StartCoroutine("ThreeSecTimer");
	}

	public void ClosedContinueDB()
	{
		// Restores normal time before ending the level, since the dialog left the time scale at 0.
		Time.timeScale = 1;
		ResetContinueDB();
		if (MusicManager.instance != null)
			MusicManager.instance.PauseMusic();
		LevelLost();
	}

	public void ResetContinueDB()
	{
		_ContinueDB.SetActive(false);
		_SpendLife.GetComponent<Button>().interactable = false;
		_WatchAD.GetComponent<Button>().interactable = false;
	}

	/// <summary>
	/// Ends play by disabling the ball's collider and putting its rigidbody to sleep, so no more
	/// triggers fire, then starts the score and end-screen sequence.
	/// </summary>
	public void LevelLost()
	{
		paused = true;
		if (MusicManager.instance != null)
			MusicManager.instance.OccuredEvent("LevelLost");
		if (MusicManager.instance != null)
			MusicManager.instance.PauseMusic();

		LevelManager.pInstance.isLevelLost = true;

		missed_bucket = true;
		ballCollider.enabled = false;
		ballRigidBody.Sleep();
		_PauseBtn.interactable = false;
		StartCoroutine("UpdateScore");
	}

	public void ApplyPowerUp(BasketConfig config)
	{
		if (MusicManager.instance != null)
			MusicManager.instance.OccuredEvent("PowerUp");

		cSwipeForce = -1;
		// Uses the power-up's UnlockPerc as the share of the bar it costs. With UnlockPerc 0.5 and
		// a limit of 100, 50 charge is taken off.
		powerConsumed = config.transform.parent.GetComponent<PowerUp>().UnlockPerc;
		currentScoreToPowerUp -= powerConsumed * _ScoreToPowerUp;

		_PowerBarImage.fillAmount = currentScoreToPowerUp / _ScoreToPowerUp;
		_PowerBarCoolImage.fillAmount = 1.0f;


		levelBasketConfig._ActiveTime = config._ActiveTime;
		powerUpActive = true;

		foreach (PowerUp p in PowerUps)
			p._Buttonn.interactable = false;

		if(!config.Immune)
		{
			levelBasketConfig.RandomX = config.RandomX;
			levelBasketConfig.SwingH = config.SwingH;
			levelBasketConfig.Swivel = config.Swivel;

			Vector3 ballPos = _Ball.transform.position;

			// With RandomX off, sideways motion is stopped and the first four baskets are lined up
			// under the ball.
			if (!levelBasketConfig.RandomX)
				ballRigidBody.velocity = new Vector3(0, ballRigidBody.velocity.y, 0);

			// Cloth is turned off while baskets move and turned back on after, presumably so the
			// cloth does not react to the jump.
			for (int i = 0; i < 4; i++)
			{
				Transform basket = basketPool[i];

				basket.gameObject.GetComponentInChildren<Cloth>().enabled = false;

				baskets_move obj = basket.gameObject.GetComponentInChildren<baskets_move>();

				ApplyBasketConfig(obj);

				if (!levelBasketConfig.RandomX)
				{
					basket.position = new Vector3(ballPos.x, basket.position.y, 0);
					basket.GetComponent<Basket>().SetDifficulty(false, false);
				}

				basket.gameObject.GetComponentInChildren<Cloth>().enabled = true;
			}
		}
		else
		{
			// Immunity changes no baskets. It only restarts the emitter effect and sets the flag
			// that the lose-trigger branch checks.
			Emitter.Reset();
			levelBasketConfig.Immune = true;
		}


	}

	public void RemovePowerUp()
	{
		if (MusicManager.instance != null)
			MusicManager.instance.OccuredEvent("PowerDown");
		powerUpTime = 0.0f;
		powerUpActive = false;
		levelBasketConfig._ActiveTime = 0.0f;

		if(!levelBasketConfig.Immune)
		{
			// Goes back to the level's own basket settings. Baskets already passed or still on
			// screen keep their current positions, so nothing jumps in view.
			levelBasketConfig.RandomX = LevelManager.pInstance.basketConfig.RandomX;
			levelBasketConfig.SwingH = LevelManager.pInstance.basketConfig.SwingH;
			levelBasketConfig.Swivel = LevelManager.pInstance.basketConfig.Swivel;
			for (int i = 0; i < 4; i++)
			{
				Transform basket = basketPool[i];

				if (basket.gameObject.GetComponent<Basket>()._Passed || IsVisible(basket.position))
					continue;

				basket.gameObject.GetComponentInChildren<Cloth>().enabled = false;

				baskets_move obj = basket.gameObject.GetComponentInChildren<baskets_move>();

				if (levelBasketConfig.RandomX)
					basket.position = new Vector3(Random.Range(-_XLimit, _XLimit), basket.position.y, 0);

				ApplyBasketConfig(obj);
				basket.gameObject.SetActive(true);
				basket.gameObject.GetComponentInChildren<Cloth>().enabled = true;
			}
		}
		else
		{
			Emitter.gameObject.SetActive(false);
			levelBasketConfig.Immune = false;
		}
	}

	private bool IsVisible(Vector3 pos)
	{
		// Checks a point 2 units above the basket, and counts it as visible only when that point
		// lies vertically inside the camera's viewport.
		pos += new Vector3(0, 2.0f, 0);
		Vector3 viewPos = Camera.main.WorldToViewportPoint(pos);
		return viewPos.y > 0 && viewPos.y < 1;
	}

	/// <summary>
	/// Moves the top basket (index 0) to a random distance below the lowest one, resets it and adds
	/// it to the end of the pool. For example, with the lowest basket at y = -40 and limits 8 to
	/// 17, it lands between -57 and -48.
	/// </summary>
	private void NormalAllocate()
	{
		Transform lastObj = basketPool[basketPool.Count - 1];
		Transform thisObj = basketPool[0];

		basketPool.RemoveAt(0);

		thisObj.gameObject.SetActive(false);
		thisObj.gameObject.GetComponentInChildren<Cloth>(true).enabled = false;

		thisObj.position = new Vector3(
			levelBasketConfig.RandomX ? Random.Range(-_XLimit, _XLimit) : lastObj.transform.position.x,
			lastObj.transform.position.y - Random.Range(_YLimitMin, _YLimitMax), 0);

		Basket b = thisObj.GetComponent<Basket>();
		b.SetTriggers(_WinTrigg, _LoseTrig, _WinTrigg0);
		b.SetDifficulty(false, false);

		// At 15 shots the bad-obstacle pickup is placed and goodScore becomes 20; at 20 the good
		// pickup follows, then the bad one again at 30, and so on. Both use exact matches with the
		// shot count.
		if (tempInfo.BasketShots == 15 * scoreFactor)
		{
			scoreFactor++;
			goodScore = tempInfo.BasketShots + 5;

			_Bad.transform.position = new Vector3(0, thisObj.position.y - 0.5f, 0);
			_Bad.SetActive(true);
		} 
		else if (tempInfo.BasketShots == goodScore) 
		{
			_Good.transform.position = new Vector3(0, thisObj.position.y - 0.5f, 0);
			_Good.SetActive(true);
		}


		// Never gives two baskets in a row a difficulty.
		if (!lastObj.GetComponent<Basket>().IsDifficultyApplied())
		{
			if (tempInfo.BasketShots > 30 && !powerUpActive && (!_Bad.activeSelf || !badActivated))
			{
				// Random.Range with ints excludes the maximum, so it returns 0, 1 or 2. 0 leaves
				// the basket plain, so each difficulty has about a one-in-three chance.
				switch (Random.Range(0, 3))
				{
					case 1:
						b.SetDifficulty(true, false);
						break;
					case 2:
						b.SetDifficulty(false, true);
						break;
				}
			}
			else if (tempInfo.BasketShots > 60 && !powerUpActive)
			{
				switch (Random.Range(0, 3))
				{
					case 1:
						b.SetDifficulty(true, false);
						break;
					case 2:
						b.SetDifficulty(false, true);
						break;
				}
			}
		}

		b._Passed = false;
		baskets_move obj = thisObj.gameObject.GetComponentInChildren<baskets_move>(true);
		ApplyBasketConfig(obj);

		basketPool.Add(thisObj);
		thisObj.gameObject.GetComponentInChildren<Cloth>(true).enabled = true;
		thisObj.gameObject.SetActive(true);
	}

	/// <summary>
	/// Holds the swipe's start x and then its signed length; -1 means no swipe is being tracked.
	/// </summary>
	private float cSwipeForce = -1.0f; //swipe起始坐标

}
