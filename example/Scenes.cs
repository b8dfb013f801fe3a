/*
 * Builds the game's four scenes in code and registers each builder under its scene index;
 * Game.Main loads index 0 at start and the load command loads any index. Each builder makes
 * objects through small factory helpers, then sets fields and button listeners by hand. The
 * tutorial and level scenes share Managers, which creates LevelManager and MusicManager. Object
 * names and tags matter: Game.Click finds buttons by name, and Game.Hit finds the ball by the name
 * Ball and its targets by name or tag.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's four scenes, built in code as Unity builds them from scene files: the objects, their
/// links, the buttons' listeners and the scene data. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indices 0 to 3 are the numbers the load command takes as its first word.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, Splash);
        Engine.AddScene(1, MainMenu);
        Engine.AddScene(2, TutorialScene);
        Engine.AddScene(3, Level);
    }

    static void Splash()
    {
        MainCamera();
        splashscreen splash = Add<splashscreen>("Splash");
        splash.leftLine1 = Add<Image>("LeftLine1", null, -700, 100);
        splash.leftLine2 = Add<Image>("LeftLine2", null, 600, 50);
        splash.rightline1 = Add<Image>("RightLine1", null, 600, -50);
        splash.rightline2 = Add<Image>("RightLine2", null, -500, -100);
        splash.cube = Sprite("Cube", null, 0, 0);
        // The cube starts inactive; the splash component keeps the reference to it.
        splash.cube.SetActive(false);
    }

    static void MainMenu()
    {
        MainCamera();
        Sprite("MenuBall", null, 0, 3).AddComponent<menu_ball_rotate>()._Torque = new Vector3(0, 0, 5);
        GameObject achievementsButton = Sprite("ACHIEVEMENTS", null, -2, -5);
        // The collider gives Physics.Raycast a box to hit, sized by the object's scale.
        achievementsButton.AddComponent<BoxCollider>();
        achievementsButton.AddComponent<achievements>();
        GameObject leaderboardButton = Sprite("LEADERBOARD", null, 2, -5);
        leaderboardButton.AddComponent<BoxCollider>();
        leaderboardButton.AddComponent<leader_brd>();
        unityads ads = Add<unityads>("Ads");
        // Both ad buttons call into the one unityads component, and the click command presses them
        // by these names.
        Press("VIDEO", null, ads.ShowNormalAd);
        Press("REWARD", null, ads.ShowRewardAd);
    }

    static void TutorialScene()
    {
        MainCamera();
        Managers();
        // Game.Hit finds the ball with GameObject.Find("Ball"), so this name must stay.
        GameObject ball = Sprite("Ball", null, 0, 5);
        ball.AddComponent<SphereCollider>();
        // Gravity is off here, unlike on the level's ball, which keeps the Rigidbody default of
        // true.
        ball.AddComponent<Rigidbody>().useGravity = false;
        Tutorial tutorial = ball.AddComponent<Tutorial>();
        tutorial.lights = Add<Light>("Light");
        tutorial._Basket = BasketObject("Basket").transform;
        // Two extra baskets, placed below and to each side of the first, which start inactive.
        tutorial._Baskets = new[] { BasketObject("Basket2"), BasketObject("Basket3") };
        tutorial._Baskets[0].transform.position = new Vector3(-3, -8, 0);
        tutorial._Baskets[1].transform.position = new Vector3(3, -13, 0);
        foreach (GameObject basket in tutorial._Baskets)
            basket.SetActive(false);
        // A trigger box at y -20, below the baskets, tagged reset so the hit command can target it
        // by tag.
        Box("ResetZone", null, 0, -20, true).tag = "reset";
        tutorial._FingerTrail = Add<Transform>("FingerTrail");
        // The shield is a child of the ball at its origin, so it moves with the ball; it starts
        // inactive.
        tutorial._ActivateOnPowerUseObj = Hidden(Sprite("Shield", ball.transform, 0, 0));

        Transform canvas = Add<Transform>("Canvas");
        tutorial._Back = Add<Image>("Back", canvas).gameObject;
        tutorial._Swipes = Label("Swipes", canvas);
        tutorial._Lives = Label("Lives", canvas);
        // Skip reports the current task as passed with the word SKIP, just as each power button
        // reports its own name.
        tutorial._SkipButton = Press("Skip", canvas, () => tutorial.PassedCurrentTask("SKIP")).gameObject;
        tutorial._RetryButton = Hidden(Press("Retry", canvas, tutorial.ResetTut).gameObject);
        tutorial._NextButton = Hidden(Press("Next", canvas, tutorial.UpdateNextTask).gameObject);
        Label("NextText", tutorial._NextButton.transform);
        tutorial._IntroButton = Hidden(Press("Intro", canvas, tutorial.OnIntroButtonPressed).gameObject);
        Label("IntroText", tutorial._IntroButton.transform);
        tutorial._CurrentTip = Hidden(Add<Image>("Tip", canvas).gameObject).transform;
        Label("TipText", tutorial._CurrentTip);
        tutorial._FingerLeft = Hidden(Add<Image>("FingerLeft", canvas).gameObject);
        tutorial._FingerRight = Hidden(Add<Image>("FingerRight", canvas).gameObject);
        // Select's lambda parameter p is fresh for each element, so P1, P2 and P3 each pass their
        // own name to PassedCurrentTask.
        GameObject[] powers = new[] { "P1", "P2", "P3" }.Select(p => Hidden(Press(p, canvas, () => tutorial.PassedCurrentTask(p)).gameObject)).ToArray();

        // Stages are added in order, and the index-based settings below rely on it: stage 2 takes
        // P1, stage 3 takes P2 and stage 4 takes P3.
        tutorial._TutorialStages.Add(Stage(TutorialLevel.Level0, "Swipe to throw the ball into the basket", "Swipe right", new Vector3(-2, 5, 0), new Vector3(2, -3, 0)));
        tutorial._TutorialStages[0].ShowFingerRight = true;
        tutorial._TutorialStages.Add(Stage(TutorialLevel.Level1, null, "Swipe left", new Vector3(2, 5, 0), new Vector3(-2, -3, 0)));
        tutorial._TutorialStages[1].ShowFingerLeft = true;
        tutorial._TutorialStages.Add(Stage(TutorialLevel.Level2, "Red light turns your swipe around", "Swipe the other way, or use the shield", new Vector3(-2, 5, 0), new Vector3(2, -3, 0)));
        tutorial._TutorialStages[2].changeColor = true;
        tutorial._TutorialStages[2]._PowerButton = powers[0];
        tutorial._TutorialStages.Add(Stage(TutorialLevel.Level3, "Baskets swing", "Stop them with P2", new Vector3(0, 5, 0), Vector3.zero));
        tutorial._TutorialStages[3]._PowerButton = powers[1];
        tutorial._TutorialStages.Add(Stage(TutorialLevel.Level4, "Baskets are spread out", "Line them up with P3", new Vector3(0, 5, 0), new Vector3(3, -3, 0)));
        tutorial._TutorialStages[4]._PowerButton = powers[2];

        // The three words fade under one tut_fade at speed 2, and each word is a TextMesh that
        // shows its own object name.
        tut_fade fade = Add<tut_fade>("TutText");
        fade.speed = 2;
        fade.text1 = FadeText("Swipe", fade.transform);
        fade.text2 = FadeText("To", fade.transform);
        fade.text3 = FadeText("Play", fade.transform);
    }

    static void Level()
    {
        MainCamera();
        // Managers returns the LevelManager so the XP card can be wired into it further down.
        LevelManager levels = Managers();
        Add<MainLeaderBoard>("LeaderBoard");
        PoolManager pool = Add<PoolManager>("Pool");
        // Celebrate and OutOfLife are marked as assets and handed to PoolManager, which
        // instantiates copies of them.
        pool._Celebrate = Asset(Add<TextMesh>("Celebrate").gameObject).GetComponent<TextMesh>();
        pool._OutOfLife = Asset(Add<TextMesh>("OutOfLife").gameObject).GetComponent<TextMesh>();

        BALL_MOVE game = Add<BALL_MOVE>("Game");
        game.lights = Add<Light>("Light");
        game._Ball = Sprite("Ball", null, 0, 0);
        game._Ball.AddComponent<SphereCollider>();
        game._Ball.AddComponent<Rigidbody>();
        // BallContact passes the ball's trigger and collision messages, which Game.Hit sends with
        // SendMessage, on to this BALL_MOVE.
        game._Ball.AddComponent<BallContact>()._Level = game;
        // The shield is a child of the ball and starts inactive; FlowParticle.Reset makes it
        // active again.
        game.Emitter = Hidden(Sprite("Shield", game._Ball.transform, 0, 0)).AddComponent<FlowParticle>();
        game._SrcBasket = Asset(BasketObject("Basket")).transform;
        game.MissedBasket = Asset(Sprite("MissedBasket", null, 0, 0));
        // Good and Bad are inactive triggers at the origin, told apart by their tags togglesg and
        // togglesb.
        game._Good = Hidden(Box("Good", null, 0, 0, true));
        game._Good.tag = "togglesg";
        game._Bad = Hidden(Box("Bad", null, 0, 0, true));
        game._Bad.tag = "togglesb";
        // A trigger tagged heart at y -14, which the hit command can target by that tag.
        Box("Heart", null, 0, -14, true).tag = "heart";
        game._FingerTrail = Add<Transform>("FingerTrail");

        Transform canvas = Add<Transform>("Canvas");
        game._Score = Label("Score", canvas);
        game._Lives = Label("Lives", canvas);
        game._PauseBtn = Press("Pause", canvas, game.Pause);
        game._ReadyDB = Hidden(Add<Transform>("Ready", canvas).gameObject);
        game._ReadyDBText = Label("ReadyText", game._ReadyDB.transform);
        game._ResumeDB = Hidden(Add<Transform>("ResumeDialog", canvas).gameObject);
        // Resume calls the same Pause method as the Pause button.
        Press("Resume", game._ResumeDB.transform, game.Pause);
        game._ContinueDB = Hidden(Add<Transform>("ContinueDialog", canvas).gameObject);
        game._SpendLife = Press("SpendLife", game._ContinueDB.transform, game.SpentLife).gameObject;
        // SpendLife and WatchAd start non-interactable, so Game.Click ignores them until
        // interactable is set.
        game._SpendLife.GetComponent<Button>().interactable = false;
        Label("LifeCost", game._SpendLife.transform);
        game._WatchAD = Press("WatchAd", game._ContinueDB.transform, game.PlayVideo).gameObject;
        game._WatchAD.GetComponent<Button>().interactable = false;
        Press("Close", game._ContinueDB.transform, game.ClosedContinueDB);
        game._EndScreen = Hidden(Add<Image>("EndScreen", canvas).gameObject);
        // LevelInfo sits under the end screen and also starts inactive.
        game._LevelInfo = Add<LevelInfoMenu>("LevelInfo", game._EndScreen.transform);
        game._LevelInfo.gameObject.SetActive(false);
        Transform info = game._LevelInfo.transform;
        game._LevelInfo._Level = Label("InfoLevel", info);
        game._LevelInfo._Score = Label("InfoScore", info);
        game._LevelInfo._BasketShots = Label("InfoBaskets", info);
        game._LevelInfo._PerfectShots = Label("InfoPerfects", info);
        game._LevelInfo._PerfectShotsDouble = Label("InfoDoubles", info);
        game._LevelInfo._PerfectShotsHatTrick = Label("InfoHatTricks", info);
        game._LevelInfo._ConsecutivePerfectShots = Label("InfoStreak", info);
        // The XP card sits inside the info panel but belongs to LevelManager, whose UpdateProgress
        // refreshes it.
        levels._XPCard = Add<UnlockInfo>("XPCard", info);
        levels._XPCard.ProgressXP = Add<Image>("XPBar", levels._XPCard.transform);
        levels._XPCard._LevelText = Label("XPText", levels._XPCard.transform);

        game._PowerBar = Add<Transform>("PowerBar", canvas).gameObject;
        game._PowerBarImage = Add<Image>("PowerFill", game._PowerBar.transform);
        // Both bar images start empty.
        game._PowerBarImage.fillAmount = 0;
        game._PowerBarCoolImage = Add<Image>("PowerCool", game._PowerBar.transform);
        game._PowerBarCoolImage.fillAmount = 0;
        // Shares of 0.25, 0.5 and 0.75 of a full bar; only Immune sets the immune flag, and Line
        // leaves RandomX off.
        game.PowerUps = new[]
        {
            PowerButton(game, "Immune", 0.25f, true, true),
            PowerButton(game, "Still", 0.5f, true, false),
            PowerButton(game, "Line", 0.75f, false, false)
        };

        // The two backgrounds are 20 units apart and each is scaled to 20 units tall, so the
        // second sits directly below the first with no gap.
        bg_move[] backgrounds = { Sprite("Background1", null, 0, 0).AddComponent<bg_move>(), Sprite("Background2", null, 0, -20).AddComponent<bg_move>() };
        foreach (bg_move background in backgrounds)
            background.transform.localScale = new Vector3(12, 20, 1);
        // Each background points at the other as its border.
        backgrounds[0].border = backgrounds[1].transform;
        backgrounds[1].border = backgrounds[0].transform;
        // The anchor is a camera child at local x 5, while the Border sprite it points to is a
        // scene root at x 6.
        Add<bordermove>("BorderAnchor", Camera.main.transform, 5, 0).border = Sprite("Border", null, 6, 0).transform;
    }

    /// <summary>LevelManager and MusicManager, which the tutorial and the levels share.</summary>
    static LevelManager Managers()
    {
        LevelManager levels = Add<LevelManager>("LevelManager");
        // LevelManager.Awake indexes this by LevelManager.Level, so Level must be 0, 1 or 2; the
        // load command sets it from its third word.
        levels._BasketConfigs = new[]
        {
            new BasketConfiguration(),
            new BasketConfiguration { RandomX = true, Swivel = true },
            new BasketConfiguration { RandomX = true, SwingH = true, Swivel = true }
        };
        // One leaderboard id per level, read by GetLeaderBoardId.
        levels._LeaderBoardIds = new[] { "board0", "board1", "board2" };
        // Each level yields three ids in AchType order, which matches GetAchievementBoardId's
        // level * 3 + type; for example, level 1 with BASKETX100 gives index 5, which is
        // shots100_1.
        levels._AchievementIds = Enumerable.Range(0, 3).SelectMany(l => new[] { "hattrick" + l, "shots50_" + l, "shots100_" + l }).ToArray();

        MusicManager music = Add<MusicManager>("MusicManager");
        // There are two AudioSources on one object: the first carries the music clip that the
        // danger and normal calls swap, and the second plays event one-shots.
        music._Music = music.gameObject.AddComponent<AudioSource>();
        music._Sounds = music.gameObject.AddComponent<AudioSource>();
        music._NormalMusic = new AudioClip { name = "Normal" };
        music._DangerMusic = new AudioClip { name = "Danger" };
        music._Music.clip = music._NormalMusic;
        // OccuredEvent finds a clip by matching its name to the event name, so these names are the
        // event names.
        music._EventClips = new[] { "Three", "Two", "One", "BallPassed", "Perfect", "Missed", "LevelLost", "PowerUp", "PowerDown" }
            .Select(n => new AudioClip { name = n }).ToArray();
        return levels;
    }

    /// <summary>
    /// A basket: its root's collider is the lose trigger; trigg0 above trigg scores; the hoop
    /// swivels with its ring and net; Spikes (the fire) and Obstacle are its difficulties.
    /// </summary>
    static GameObject BasketObject(string name)
    {
        // The root is a 2 by 3 trigger box, and Physics.Raycast sizes its hit box from that scale.
        GameObject root = Box(name, null, 0, 0, true);
        root.transform.localScale = new Vector3(2, 3, 1);
        Basket basket = root.AddComponent<Basket>();
        // trigg0 sits at local y 0.5, above trigg at -0.5; these are only the starting tags, which
        // Basket.SetTriggers replaces.
        basket._WinTrigg0 = Box("trigg0", root.transform, 0, 0.5f, true);
        basket._WinTrigg0.tag = "basket_trigg0";
        basket._WinTrigg = Box("trigg", root.transform, 0, -0.5f, true);
        basket._WinTrigg.tag = "basket_trigg";
        GameObject hoop = Sprite("Hoop", root.transform, 0, 0);
        // The ring is a solid collider, so the hit command sends OnCollisionEnter for it rather
        // than OnTriggerEnter.
        Box("Ring", hoop.transform, 0, 0.6f, false).tag = "ring";
        Sprite("Net", hoop.transform, 0, 0).AddComponent<Cloth>();
        // Ring and net are children of the hoop, so they follow whatever is done to the transform
        // of _RotationObj.
        root.AddComponent<baskets_move>()._RotationObj = hoop;
        // Fire (named Spikes) and Obstacle start inactive, and Basket.SetDifficulty switches them.
        basket._Fire = Hidden(Box("Spikes", root.transform, 0, 1, true));
        basket._Obstacle = Hidden(Box("Obstacle", root.transform, 0, 1.5f, false));
        return root;
    }

    static PowerUp PowerButton(BALL_MOVE game, string name, float share, bool randomX, bool immune)
    {
        // The listener reads config when it is clicked, not when it is made, so assigning config
        // after Press still reaches ApplyPowerUp.
        BasketConfig config = null;
        Button button = Press(name, game._PowerBar.transform, () => game.ApplyPowerUp(config));
        // The button starts locked, and Game.Click ignores a non-interactable button.
        button.interactable = false;
        // The config sits on a child of the button, as BasketConfig expects.
        config = Add<BasketConfig>(name + "Config", button.transform);
        config.RandomX = randomX;
        config.Immune = immune;
        PowerUp power = button.gameObject.AddComponent<PowerUp>();
        power._Buttonn = button;
        power.UnlockPerc = share;
        return power;
    }

    static TutorialStage Stage(TutorialLevel level, string intro, string tip, Vector3 ball, Vector3 basket)
    {
        // Every stage gets three swipes, the same cleared text and controls allowed; the caller
        // sets the power button and finger hints afterwards.
        return new TutorialStage { _TutLevel = level, _IntroText = intro, _CurrentTip = tip, _LevelClearedText = "Well done!", _Swipes = 3, _BallPosition = ball, _BasketPosition = basket, AllowControls = true };
    }

    static void MainCamera()
    {
        // At z -10 the camera sits behind the scene plane at z 0; the stub camera looks along +z,
        // and Camera.main picks the first enabled camera.
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        // The position is local, so x and y are relative to the parent when one is given.
        obj.transform.localPosition = new Vector3(x, y, 0);
        // A component the new object already has, such as its Transform, is returned instead of a
        // second one being added.
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    static GameObject Sprite(string name, Transform parent, float x, float y)
    {
        // A Renderer gives the object a colour and bounds sized by its local scale.
        return Add<Renderer>(name, parent, x, y).gameObject;
    }

    static GameObject Box(string name, Transform parent, float x, float y, bool trigger)
    {
        GameObject obj = Sprite(name, parent, x, y);
        // The trigger flag decides which message Game.Hit sends: OnTriggerEnter for a trigger and
        // OnCollisionEnter otherwise.
        obj.AddComponent<BoxCollider>().isTrigger = trigger;
        return obj;
    }

    static GameObject FadeText(string name, Transform parent)
    {
        GameObject obj = Sprite(name, parent, 0, 0);
        // The text shows the object's own name.
        obj.AddComponent<TextMesh>().text = name;
        return obj;
    }

    static Text Label(string name, Transform parent)
    {
        return Add<Text>(name, parent);
    }

    static Button Press(string name, Transform parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        // Game.Click accepts a press only when the button's Image is missing or enabled, so this
        // Image gates presses.
        button.gameObject.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Hidden(GameObject obj)
    {
        // Returns the same object so that creating and hiding it chain in one expression.
        obj.SetActive(false);
        return obj;
    }

    static GameObject Asset(GameObject obj)
    {
        // Flags the object as an asset and returns it for chaining.
        obj.isAsset = true;
        return obj;
    }
}
