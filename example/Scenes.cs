// The host's three scenes, built in code as the Unity editor would have saved them: Loader (0),
// Intro (1) and GameLevel (2), with the game's scripts placed and wired as the game expects.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Program.Start calls this after Engine.Start and before Engine.LoadScene(0). The Intro's skip
	/// button and its LoadLevel state both name GameLevel with the string given here, so renaming a
	/// scene means changing those strings too.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Loader", Loader);
		Engine.AddScene("Intro", Intro);
		Engine.AddScene("GameLevel", GameLevel);
	}

	private static void Loader()
	{
		// The Loader scene is one root object carrying a Selector and nothing else.
		Object("Selector").AddComponent<Selector>();
	}

	/// <summary>The dialog animator types each line (IntroDialog with ShowText), waits for a tap
	/// (TapToContinue) and, after the last line, loads the game (LoadLevel).</summary>
	private static void Intro()
	{
		GameObject canvas = Object("Canvas");
		Animator dialog = Add<Animator>("Dialog", canvas);
		// Sits on the dialog's own object because Unity sends animation events, here PlayFXEnter
		// and PlayFXCrowd, to the components on the Animator's GameObject.
		IntroSoundManager sound = dialog.gameObject.AddComponent<IntroSoundManager>();
		// None of the three sources plays on awake (last argument false), and only Crowd loops.
		// The events added to the controller below and the skip button's PlayFXButton listener are
		// what this scene wires to the sound manager.
		sound.Crowd = Source("Crowd", dialog.gameObject, new AudioClip("crowd", 30f), true, false);
		sound.Button = Source("ButtonSound", dialog.gameObject, new AudioClip("button", 0.2f), false, false);
		sound.Enter = Source("EnterSound", dialog.gameObject, new AudioClip("enter", 0.5f), false, false);
		GameObject box = Object("DialogBox", dialog.gameObject);
		box.AddComponent<AutoTypeText>();
		// DialogText gets no key, so no Localize component sits on it.
		Label("DialogText", box);

		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		string[] lines = { "intro1", "intro2", "intro3" };
		AnimatorState[] line = new AnimatorState[lines.Length];
		AnimatorState[] tap = new AnimatorState[lines.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			// States are numbered from 1 while the arrays count from 0. For i = 0 this adds
			// IntroDialog1 showing "intro1", a 0.5 s state whose PlayFXEnter event fires at its
			// start.
			line[i] = controller.AddState("IntroDialog" + (i + 1), 0.5f, new IntroDialog { textID = lines[i] }, new ShowText())
				.AddEvent(0f, "PlayFXEnter");
			// Each tap state is given the same trigger name that its outgoing transition below
			// uses, so the two strings must change together.
			tap[i] = controller.AddState("TapToContinue" + (i + 1), 0f, new TapToContinue { trigger = "NextDialog" });
		}
		// Only the first line adds PlayFXCrowd, at time 0, beside its PlayFXEnter.
		line[0].AddEvent(0f, "PlayFXCrowd");
		AnimatorState load = controller.AddState("LoadLevel", 0f, new LoadLevel { sceneName = "GameLevel" });
		for (int i = 0; i < lines.Length; i++)
		{
			line[i].OnTrigger("ShowButton", tap[i]);
			// With three lines this chains IntroDialog1 to TapToContinue1 on ShowButton, then to
			// IntroDialog2 on NextDialog, and so on. At TapToContinue3, i + 1 equals lines.Length,
			// so NextDialog leads to LoadLevel instead.
			tap[i].OnTrigger("NextDialog", i + 1 < lines.Length ? line[i + 1] : load);
		}
		dialog.runtimeAnimatorController = controller;

		// The MenuManager lives on its own root object, outside the canvas; only its fade Animator
		// is placed under Canvas.
		MenuManager menu = Object("MenuManager").AddComponent<MenuManager>();
		menu.fade = Add<Animator>("Fade", canvas);
		RuntimeAnimatorController fade = new RuntimeAnimatorController();
		// AddState returns the state, so Idle gets a fadeOut transition to a 1.5 s FadeOut state,
		// and no transition leaves FadeOut.
		fade.AddState("Idle", 0f).OnTrigger("fadeOut", fade.AddState("FadeOut", 1.5f));
		menu.fade.runtimeAnimatorController = fade;
		// Listeners run in the order given: menu.LoadLevel("GameLevel") first, then the button
		// sound. The SkipText label under the button is localized with the key "skip".
		Label("SkipText", Button("SkipButton", canvas, () => menu.LoadLevel("GameLevel"), sound.PlayFXButton).gameObject, "skip");
	}

	private static void GameLevel()
	{
		// The managers come first: GameManager's Awake hides the panels before their scripts wake.
		GameObject managers = Object("GameManager");
		GameManager game = managers.AddComponent<GameManager>();
		Tutorial tutorial = managers.AddComponent<Tutorial>();
		GameOver gameOver = managers.AddComponent<GameOver>();
		Share share = managers.AddComponent<Share>();
		Ads ads = managers.AddComponent<Ads>();
		App app = managers.AddComponent<App>();
		UIManager ui = managers.AddComponent<UIManager>();
		ScreenManager screens = managers.AddComponent<ScreenManager>();
		managers.AddComponent<AppsflyerStart>();
		Object("AppsFlyerTrackerCallbacks").AddComponent<AppsFlyerTrackerCallbacks>();

		GameObject audioObject = Object("Audio Manager");
		AudioManager audio = audioObject.AddComponent<AudioManager>();
		audio.button = new AudioClip("button", 0.2f);
		audio.postHit = new AudioClip("postHit", 0.3f);
		audio.score = new AudioClip("score", 0.4f);
		audio.goal = new AudioClip("goal", 1.5f);
		audio.miss = new AudioClip("miss", 1f);
		audio.perfect = new AudioClip("perfect", 1.5f);
		audio.slide = new AudioClip("slide", 0.3f);
		// Music, Crowd and Landing both loop and play on awake, unlike the Intro's Crowd, which
		// waits for its event.
		audio.bgm = Source("Music", audioObject, new AudioClip("music", 60f), true, true);
		audio.crowd = Source("Crowd", audioObject, new AudioClip("crowd", 30f), true, true);
		audio.landing = Source("Landing", audioObject, new AudioClip("landing", 60f), true, true);
		// Three sources with no clip and Source's defaults: not looping, and playOnAwake true,
		// which plays nothing while clip is null.
		audio.soundFX = new[] { Source("FX1", audioObject), Source("FX2", audioObject), Source("FX3", audioObject) };

		GameObject background = Object("Background");
		Add<RawImage>("Sky", background).gameObject.AddComponent<AnimUVRect>();
		GameObject goal = Object("Goal");
		// The goal sits at z 20, the same z every ball target gets below, while balls spawn at z
		// -6.
		goal.transform.localPosition = new Vector3(0f, 0f, 20f);
		GameObject goalNet = Object("GoalNet", goal);
		BoxCollider goalLine = Add<BoxCollider>("GoalLine", goal);
		goalLine.isTrigger = true;
		goalLine.tag = "Goal";
		// The center and size are in GoalLine's local space, and GoalLine sits at the goal's
		// origin. A center of z 40 with a size of 80 covers local z 0 to 80, so world z 20 to 100,
		// with x and y from -50 to 50.
		goalLine.center = new Vector3(0f, 0f, 40f);
		goalLine.size = new Vector3(100f, 100f, 80f);
		foreach (float x in new[] { -8f, 8f })
		{
			// Two solid (not trigger) colliders tagged Goalpost. For x = -8, PostLeft spans x
			// -8.25 to -7.75, y 0 to 5 and local z -2 to 2, so world z 18 to 22.
			BoxCollider post = Add<BoxCollider>(x < 0 ? "PostLeft" : "PostRight", goal);
			post.tag = "Goalpost";
			post.transform.localPosition = new Vector3(x, 2.5f, 0f);
			post.size = new Vector3(0.5f, 5f, 4f);
		}

		GameObject fxObject = Object("FXManager");
		FXManager fx = fxObject.AddComponent<FXManager>();
		Shake shake = fxObject.AddComponent<Shake>();
		// Shake is handed the background and the net's transforms, not the goal object that
		// carries the colliders.
		shake.bg = background.transform;
		shake.goal = goalNet.transform;
		shake.initShakingForce = 0.5f;
		shake.shakeDecay = 0.05f;
		fx.audioManager = audio;
		fx.pulseDelay = 1f;
		// Rings loops. Each ParticleGroup hands FXManager the group object, whose child systems
		// are left non-looping.
		fx.ringsParticles = Particles("Rings", fxObject, true);
		fx.grassGeiser = ParticleGroup("GrassGeyser", fxObject, "Grass1", "Grass2");
		fx.fireworks = ParticleGroup("Fireworks", fxObject, "Firework1", "Firework2");
		fx.tinyExplosion = ParticleGroup("TinyExplosion", fxObject, "Explosion");
		fx.goalExplosion = ParticleGroup("GoalExplosion", fxObject, "GoalBurst");
		fx.groundTrail = Add<Image>("GroundTrail", fxObject);

		BallManager ballManager = Add<BallManager>("Balls", null);
		ballManager.balls = new BallBehaviour[3];
		// Both arrays are filled index by index in the loop, so balls[i] and fx.fireballs[i]
		// belong to the same ball, the Fire system being that ball's child; their lengths must
		// match.
		fx.fireballs = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
		{
			BallBehaviour ball = Add<BallBehaviour>("Ball" + (i + 1), ballManager.gameObject);
			ball.gameObject.AddComponent<Rigidbody>();
			ball.gameObject.AddComponent<TrailRenderer>();
			fx.fireballs[i] = Particles("Fire", ball.gameObject, true);
			ball.transform.localPosition = new Vector3(0f, 0.2f, -6f);
			// Each target is a separate root object, not a child of the ball, so its localPosition
			// (0, 0, 20) is its world position, level with the goal.
			ball.target = Object("Target" + (i + 1)).transform;
			ball.target.localPosition = new Vector3(0f, 0f, 20f);
			ball.spawnPointZ = -6f;
			ball.penaltyPointZ = 0f;
			ball.animDuration = 0.5f;
			ball.timeDuration = 1f;
			ballManager.balls[i] = ball;
		}
		fx.ball = ballManager;
		Camp pitch = Object("Pitch").AddComponent<Camp>();
		pitch.gameObject.AddComponent<Renderer>();
		// Camp receives the same array instance as BallManager, not a copy, so a ball swapped into
		// one array is seen by the other.
		pitch.balls = ballManager.balls;

		GameObject canvas = Object("Canvas");
		Animator start = Panel("StartScreen", canvas);
		// The play button's only listener is GameManager.StartGame. Its TapText child carries the
		// tapToPlay key and a UIGlowAlpha.
		Label("TapText", Button("PlayButton", start.gameObject, game.StartGame).gameObject, "tapToPlay").gameObject.AddComponent<UIGlowAlpha>();
		game.bestText = Label("BestText", start.gameObject);
		Label("StartCharText", start.gameObject).gameObject.AddComponent<CharTalk>();
		// This SoundButton passes false, while the game-over one passes true. SoundButton,
		// LeaderboardButton and AchievementsButton each exist on two panels. Program.Click presses
		// the first active, interactable match, so the panel that is open decides which one runs.
		Button("SoundButton", start.gameObject, () => audio.SoundButton(false));
		Button("LeaderboardButton", start.gameObject, game.ShowLeaderboard);
		Button("AchievementsButton", start.gameObject, game.ShowAchievements);
		Button("CloseButton", start.gameObject, app.Close);
		Label("Version", start.gameObject).gameObject.AddComponent<VersionShow>();

		Animator ingame = Panel("IngamePanel", canvas, "GoalUp", "GoalUpPerfect");
		// Added to the panel's own object, the one that receives its Animator's ChangeScore
		// events.
		ingame.gameObject.AddComponent<NewUIAnimEvents>();
		game.scoreText = Label("ScoreText", ingame.gameObject);
		game.scoreText.gameObject.AddComponent<TextShadow>();

		GameObject cronoPanel = Object("CronoPanel", ingame.gameObject);
		Crono crono = cronoPanel.AddComponent<Crono>();
		crono.textSeconds = Label("Seconds", cronoPanel);
		crono.textMilis = Label("Hundredths", cronoPanel);
		crono.textQuotes = Label("Quotes", cronoPanel);
		// Quotes gets a fixed text and no Localize, unlike the keyed labels.
		crono.textQuotes.text = "\"";
		crono.textTimeResult = Label("TimeResult", cronoPanel);
		crono.rotatingNumberRef = Object("NumberRef", Object("NumberDial", cronoPanel)).transform;
		// NumberRef sits 100 units above the centre of NumberDial, which stays at CronoPanel's
		// origin.
		crono.rotatingNumberRef.localPosition = new Vector3(0f, 100f, 0f);
		crono.needleRoot = Object("Needle", cronoPanel);
		Add<RawImage>("NeedleImage", crono.needleRoot);

		GameObject levelPanel = Object("LevelPanel", ingame.gameObject);
		Level level = levelPanel.AddComponent<Level>();
		level.textLevelID = Label("LevelName", levelPanel);
		level.textBetween = Label("Between", levelPanel);
		level.textMinMax = Label("LevelWindow", levelPanel);
		level.textTimeMin = Label("WindowMin", levelPanel);
		level.textTimeMax = Label("WindowMax", levelPanel);
		level.objectRadial = Add<Image>("Radial", levelPanel).gameObject;
		level.radialEndLeft = Object("RadialEndLeft", levelPanel);
		Add<Image>("RadialEndLeftImage", level.radialEndLeft);
		level.radialEndRight = Object("RadialEndRight", levelPanel);
		Add<Image>("RadialEndRightImage", level.radialEndRight);
		level.gridLevelBar = (RectTransform)Object("LevelBar", levelPanel).transform;
		level.levelBar = new Image[7];
		// Seven images, LevelBar1 to LevelBar7, all children of the LevelBar grid and held in that
		// order.
		for (int i = 0; i < 7; i++) level.levelBar[i] = Add<Image>("LevelBar" + (i + 1), level.gridLevelBar.gameObject);

		GameObject celebrations = Object("Celebrations", canvas);
		// Built in UIManager.CelebrationType order (Normal, Perfect, Miss), because
		// CelebrationShow turns on the object at the enum's index. Perfect, which is 1, shows
		// PerfectCelebration, whose key is tutoCrono3. All three start hidden.
		ui.celebrations = new[] { "tutoCrono1", "tutoCrono3", "tutoCrono2" }
			.Select(key => Hidden(Label(key == "tutoCrono1" ? "GoalCelebration" : key == "tutoCrono3" ? "PerfectCelebration" : "MissCelebration", celebrations, key).gameObject))
			.ToArray();
		ui.fadeEffect = Hidden(Add<Image>("FadeEffect", canvas).gameObject);

		Animator charScreen = Panel("CharScreen", canvas);
		Text charText = Label("CharText", charScreen.gameObject);
		// This text uses CharTalkType.end, while StartCharText keeps the default type. GameOver
		// later gets this same object as charText.
		charText.gameObject.AddComponent<CharTalk>().charTalkType = CharTalk.CharTalkType.end;

		Animator continueScreen = Panel("ContinueScreen", canvas);
		game.scoreContinueText = Label("ScoreContinueText", continueScreen.gameObject);
		game.bestContinueText = Label("BestContinueText", continueScreen.gameObject);
		// ContinueInteractable sets both buttons alike. The watch button turns both off before
		// PlayVideo, so Program.Click will not press either again until something turns them back
		// on.
		ui.continueButtons = new[]
		{
			Button("WatchButton", continueScreen.gameObject, () => ui.ContinueInteractable(false), ads.PlayVideo),
			Button("SkipButton", continueScreen.gameObject, game.OnContinueSkip)
		};

		Animator gameOverScreen = Panel("GameOverScreen", canvas);
		gameOver.crono = crono;
		gameOver.charText = charText.gameObject;
		gameOver.standarGO = Object("Standard", gameOverScreen.gameObject);
		gameOver.scoreText = Label("FinalScore", gameOver.standarGO);
		gameOver.timeText = Label("FinalTime", gameOver.standarGO);
		gameOver.recordGO = Object("Record", gameOverScreen.gameObject);
		Label("RecordText", gameOver.recordGO, "newRecord");
		// GameOverInteractable switches all six buttons. Only Retry and Home turn them off before
		// acting; Share, Leaderboard, Achievements and Sound leave the screen usable.
		ui.gameOverButtons = new[]
		{
			Button("RetryButton", gameOverScreen.gameObject, () => ui.GameOverInteractable(false), game.ResetGame),
			Button("HomeButton", gameOverScreen.gameObject, () => ui.GameOverInteractable(false), app.Reset),
			Button("ShareButton", gameOverScreen.gameObject, game.ShareFriends),
			Button("LeaderboardButton", gameOverScreen.gameObject, game.ShowLeaderboard),
			Button("AchievementsButton", gameOverScreen.gameObject, game.ShowAchievements),
			Button("SoundButton", gameOverScreen.gameObject, () => audio.SoundButton(true))
		};

		Animator small = Panel("TutorialSmall", canvas);
		// FingerTap starts hidden; the clock and the info panel's images start active.
		tutorial.imageFingerTap = Hidden(Add<Image>("FingerTap", small.gameObject).gameObject);
		tutorial.cronoClock = Add<Image>("CronoClock", small.gameObject).gameObject;
		Animator info = Panel("TutorialInfo", canvas);
		tutorial.containerTutorialInfo = Object("TutorialContainer", info.gameObject);
		tutorial.radialObjectGood = Add<Image>("RadialGood", info.gameObject).gameObject;
		tutorial.radialObjectEvil = Add<Image>("RadialEvil", info.gameObject).gameObject;
		tutorial.textStatusGood = Label("StatusGood", info.gameObject);
		tutorial.textStatusEvil = Label("StatusEvil", info.gameObject);
		tutorial.badGuyText = Label("BadGuyText", info.gameObject);
		// Each of the three tutorial panels has its own continue button, and all of them call
		// GameManager.ContinueTutorial.
		Button("TutorialContinue", info.gameObject, game.ContinueTutorial);
		Animator levelInfo = Panel("TutorialLevel", canvas);
		Button("LevelContinue", levelInfo.gameObject, game.ContinueTutorial);
		Animator shareInfo = Panel("TutorialShare", canvas);
		tutorial.shareScore = Label("ShareScore", shareInfo.gameObject);
		tutorial.shareTime = Label("ShareTime", shareInfo.gameObject);
		Button("ShareContinue", shareInfo.gameObject, game.ContinueTutorial);
		// These are the same CronoPanel and LevelPanel objects under IngamePanel that Crono and
		// Level use, not copies.
		tutorial.panelCrono = cronoPanel;
		tutorial.panelLevelCirclet = levelPanel;

		game.startScreen = start;
		game.ingameScreen = ingame;
		game.charScreen = charScreen;
		game.continueScreen = continueScreen;
		game.gameOverScreen = gameOverScreen;
		game.tutorialSmallObjects = small;
		game.tutorialInfoScreen = info;
		game.tutorialInfoLevelScreen = levelInfo;
		game.tutorialInfoShare = shareInfo;
		game.ballManager = ballManager;
		game.audio = audio;
		game.uiManager = ui;
		game.level = level;
		game.crono = crono;
		// ScreenManager gets the same start Animator that GameManager holds as startScreen.
		screens.initiallyOpen = start;
	}

	private static GameObject Object(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false the local values are kept, so a new child sits at its
		// parent's origin; a null parent leaves the object at the root.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	private static T Add<T>(string name, GameObject parent) where T : Component
	{
		// Each component gets a fresh GameObject of that name, so two Add calls never share an
		// object.
		return Object(name, parent).AddComponent<T>();
	}

	private static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>A text; with a key, a Localize sets it (parsed: [SCORE] and [RECORD] replaced).</summary>
	private static Text Label(string name, GameObject parent, string key = null, bool parsed = false)
	{
		Text text = Add<Text>(name, parent);
		// A null key leaves a plain Text. No call in this file passes parsed, so every Localize
		// here is unparsed.
		if (key != null)
		{
			Localize localize = text.gameObject.AddComponent<Localize>();
			localize.code = key;
			localize.parsed = parsed;
		}
		return text;
	}

	private static Button Button(string name, GameObject parent, params UnityAction[] onClick)
	{
		Button button = Add<Button>(name, parent);
		// UnityEvent runs listeners in the order they were added, which is how the Watch, Retry
		// and Home buttons disable their panel before acting.
		foreach (UnityAction call in onClick) button.onClick.AddListener(call);
		return button;
	}

	/// <summary>A panel with ScreenManager's Closed/Open controller. Each score trigger opens a state
	/// that calls ChangeScore mid-way (through NewUIAnimEvents) and goes back to Open.</summary>
	private static Animator Panel(string name, GameObject parent, params string[] scoreTriggers)
	{
		Animator panel = Add<Animator>(name, parent);
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		// Both base states last 0.25 s, and the Open bool moves between them in either direction.
		AnimatorState closed = controller.AddState("Closed", 0.25f);
		AnimatorState open = controller.AddState("Open", 0.25f);
		closed.OnBool("Open", true, open);
		open.OnBool("Open", false, closed);
		foreach (string trigger in scoreTriggers)
		{
			AnimatorState goalUp = controller.AddState(trigger, 0.5f).AddEvent(0.25f, "ChangeScore");
			open.OnTrigger(trigger, goalUp);
			// A score state goes to Closed if Open turns false while it runs; otherwise it returns
			// to Open when it ends. GoalUp entered at t = 0 fires ChangeScore at 0.25 and is back
			// in Open at 0.5.
			goalUp.OnBool("Open", false, closed).OnEnd(open);
		}
		panel.runtimeAnimatorController = controller;
		return panel;
	}

	private static AudioSource Source(string name, GameObject parent, AudioClip clip = null, bool loop = false, bool playOnAwake = true)
	{
		// Defaults give no clip, no looping and playOnAwake true.
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = clip;
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		return source;
	}

	private static ParticleSystem Particles(string name, GameObject parent, bool loop = false)
	{
		ParticleSystem particles = Add<ParticleSystem>(name, parent);
		particles.loop = loop;
		return particles;
	}

	private static GameObject ParticleGroup(string name, GameObject parent, params string[] systems)
	{
		GameObject group = Object(name, parent);
		// Each system is a named child of the group and is not returned; callers get only the
		// group object.
		foreach (string system in systems) Particles(system, group);
		return group;
	}
}
