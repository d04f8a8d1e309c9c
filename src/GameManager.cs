/*
 * Runs the shootout as a two-level state machine. Update polls taps each frame based on the outer
 * State and the inner GameState or TutoState, and Tap advances those states. Tap judges a kick by
 * whether the Crono's milis fall in the Level's goal or perfect window. Goals and perfects raise
 * the score, flag level-ups and check achievements, while a miss waits two seconds, then offers
 * one video continue or ends the game. Tutorial info panels park in TutoState.Idle with the
 * finished step kept in tutoStatePrev until ContinueTutorial resumes from it. Video results arrive
 * as Messenger events.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

	/// <summary>
	/// Sub-state while state is Game: Preparing waits for a tap to call the ball, Ready waits for
	/// the kick, Miss runs the delay before the continue offer, and Idle waits on UI.
	/// </summary>
	private enum GameState
	{
		Preparing,
		Ready,
		Miss,
		Idle
	}

	/// <summary>
	/// Outer mode, checked first by both Update and Tap; Start sets Idle, so nothing but the
	/// inactivity check runs until a game or tutorial begins.
	/// </summary>
	private enum State
	{
		Game,
		GameOver,
		Tutorial,
		Idle
	}

	/// <summary>
	/// Tutorial steps; each Info value is a timed wait before its panel opens, after which the step
	/// becomes Idle and is remembered in tutoStatePrev.
	/// </summary>
	private enum TutoState
	{
		WaitingForBall,
		InfoToGoal,
		ReadyToChut,
		InfoGoal,
		InfoMiss,
		AfterMiss,
		InfoPerfect,
		InfoLevel,
		InfoShare,
		Idle
	}

	private GameState gameState;
	private GameState gameStatePrev;

	private TutoState tutoState;
	/// <summary>
	/// Step whose info panel is on screen; ContinueTutorial switches on it to pick the next step.
	/// OnGameOver sets it to InfoShare directly.
	/// </summary>
	private TutoState tutoStatePrev;

	private State state;

	// LITERALS
	private const string ONE_HUNDRED_GOALS = "ONE_HUNDRED_GOALS";
	private const float CHUT_TIME = 0.5f;
	/// <summary>
	/// Seconds the Miss state waits before OnContinue runs.
	/// </summary>
	private const float CHUT_TIME_MISS = 2.0f;
	/// <summary>
	/// Seconds after the first tutorial ball before the intro info panel opens.
	/// </summary>
	private const float TUTO_INTRO_TIME = 1.0f;
	/// <summary>
	/// Seconds after a goal, miss, perfect or level-up before its tutorial panel opens.
	/// </summary>
	private const float TUTO_RESULT_TIME = 1.5f;
	/// <summary>
	/// Seconds of waiting before the finger-tap hint appears.
	/// </summary>
	private const float TUTO_FINGER_TIP = 2.0f;
	private const float TUTO_LEVEL = 0.7f;
	/// <summary>
	/// Minimum score that, together with a new record, shows the share tutorial at game over.
	/// </summary>
	private const int TUTO_SHARE_GOALS = 6;
    /// <summary>
    /// Points added for a perfect; the remainder checks in OnPerfect rely on a step of 2.
    /// </summary>
    public static readonly int GOAL_PERFECT_VALUE = 2;
    /// <summary>
    /// A level-up is flagged each time the score reaches a multiple of this.
    /// </summary>
    private const int GOAL_INTERVAL = 5;
    
    // ANIMATORS
    [Header("Screens")]
    public Animator tutorialInfoLevelScreen;
    public Animator tutorialSmallObjects;
	public Animator tutorialStartScreen;
	public Animator tutorialInfoScreen;
	public Animator tutorialInfoShare;
	public Animator continueScreen;
	public Animator gameOverScreen;
	public Animator ingameScreen;
	public Animator startScreen;
    public Animator charScreen;

    // SCRIPTS
    [Header("Scripts")]
    private ScreenManager screenManager;
	public BallManager ballManager;
	public AudioManager audio;
	public UIManager uiManager;
	private GameOver gameOver;
	private Tutorial tutorial;
	private FXManager fxManager;
	private Share share;
	public Level level;
	public Crono crono;
	private Ads ads;
    private App app;

    // STATUS CLASS
    [Header("Status class")]
    public Text scoreText;
    public Text bestText;

    // PUBLIC VARIABLES
    [Header("Public variables")]
    public int perfects;
	/// <summary>
	/// goals counts every goal, perfects included; score counts points.
	/// </summary>
	public int goals, score;

    // CONTINUE
    [Header("Continue")]
	public Text scoreContinueText;
	public Text bestContinueText;

    // SERVICES AND CLASSES
    [Header("Services and classes")]
    private AnalyticServices analytics;
	private Achievements achievements;
	private SocialServices social;

	// PRIVATE VARIABLES
    [Header("Private variables")]
    private bool levelIncrement; 
	/// <summary>
	/// Allows a single continue per game; only DataReset clears it.
	/// </summary>
	private bool continueIsUsed;
    private bool newRecord;
    private bool timerCompleted;
    private bool watchedVideo;
	private bool sharedResults;
	/// <summary>
	/// Set when a perfect opens the perfect tutorial, so the next Preparing frame does not also
	/// open the level tutorial; cleared on the next kick.
	/// </summary>
	private bool tutorialStopper;
    private float timerChut;
	private float timerTuto;
	/// <summary>
	/// Score at the moment the rewarded video finished, used by OnGameOver to split the final score
	/// into before and after the continue.
	/// </summary>
	private int scoreBeforeVideo;

    // METHODS

    private void Awake()
    {
        // Tutorial, GameOver, Share, Ads and App must sit on this same GameObject, and an object
        // named FXManager must exist; otherwise later calls reach null.
        fxManager = GameObject.Find("FXManager").GetComponent<FXManager>();
        screenManager = FindObjectOfType<ScreenManager>();
        tutorial = GetComponent<Tutorial>();
        gameOver = GetComponent<GameOver>();
        share = GetComponent<Share>();
        ads = GetComponent<Ads>();
        app = GetComponent<App>();
        social = new SocialServices();
        achievements = new Achievements(social);
        analytics = new AnalyticServices();
        // Every screen starts hidden; ScreenManager opens them later.
        charScreen.gameObject.SetActive(false);
        startScreen.gameObject.SetActive(false);
		ingameScreen.gameObject.SetActive(false);
		continueScreen.gameObject.SetActive(false);
		gameOverScreen.gameObject.SetActive(false);
		tutorialSmallObjects.gameObject.SetActive(false);
		tutorialInfoScreen.gameObject.SetActive(false);
		tutorialInfoLevelScreen.gameObject.SetActive(false);
        tutorialInfoShare.gameObject.SetActive(false);

        level.onLevelFirstTime += OnLevelFirstTime;

        // Sharing results go to an empty handler, so they have no effect here.
        share.onSharingCompleted += Null;
        share.onSharingFailed += Null;
        
        social.onDataReceived += UIUpdate;

        // OnDestroy removes these same three listeners and the other subscriptions.
        Messenger.AddListener("OnVideoFinished", OnVideoFinished);
        Messenger.AddListener("OnVideoNotStarted", OnVideoNotStarted);
        Messenger<int>.AddListener("OnVideoNotFinished", OnVideoNotFinished);
    }

    private void OnDestroy()
    {
        level.onLevelFirstTime -= OnLevelFirstTime;
        share.onSharingCompleted -= Null;
        share.onSharingFailed -= Null;
        social.onDataReceived -= UIUpdate;
        Messenger.RemoveListener("OnVideoNotStarted", OnVideoNotStarted);
        Messenger<int>.RemoveListener("OnVideoNotFinished", OnVideoNotFinished);
        Messenger.RemoveListener ("OnVideoFinished", OnVideoFinished);
    }

    void Null() {
    }

    private void Start()
	{
		gameState = GameState.Idle;
		state = State.Idle;
        ads.VideoRequest();
    }

	/// <summary>
	/// True only on the frame mouse button 0 goes down, so holding does not repeat a tap.
	/// </summary>
	private bool IsTap()
	{
		if (Input.GetMouseButtonDown(0))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Only timers and taps are handled here; Tap does the state changes, so a tap is acted on in
	/// the frame it happens.
	/// </summary>
	void Update()
	{
		switch (state)
		{
			case State.Game:
				
				switch (gameState)
				{
					case GameState.Preparing:
						// Esperando siguiente pelota
                        if (levelIncrement && !this.tutorial.IsLevelTutorialCompleted() && !this.tutorialStopper)
                        {
                            // Level reached and its tutorial not yet seen: switch to the InfoLevel
                            // step, which opens the panel after TUTO_RESULT_TIME, and advance the
                            // level at once.
                            this.tutoState = TutoState.InfoLevel;
                            this.gameState = GameState.Idle;
                            this.state = State.Tutorial;
                            this.timerTuto = 0.0f;
                            OnLevelUp();
                        }
                        else
                        {
    						// Pintamos la pelota para hacer el flasheo
    						fxManager.ClaimBall(false);
    							
    						if (IsTap())
    						{
    							// No ha esperado al flasheo o la pelota se ha deslizado a la posición final. En ambos casos, lanzado en curva
    							if (this.ballManager.IsBallAvailable()) {
                                    // Applies a level-up flagged by the last goal before the next
                                    // ball is called.
                                    if(levelIncrement) {
                                        OnLevelUp();
                                    }
    								fxManager.DontClaimBall();
    								// In Preparing, Tap moves to Ready, calls the ball and resumes
    								// the Crono.
    								Tap();
    							}
    				
    						}
					    }
                        break;

					case GameState.Ready:
						
						fxManager.ClaimBall(false);
						
						if (IsTap())
						{
							// The kick counts only once the ball manager reports ready; earlier
							// taps are ignored.
							if (this.ballManager.IsReady())
							{
								Tap();
								fxManager.DontClaimBall();
							}
                            
						}
						break;

					case GameState.Miss:
						// Accumulates frame time, e.g. at 60 fps about 120 frames pass before the
						// continue offer.
						if ((timerChut += Time.deltaTime) >= CHUT_TIME_MISS)
						{
							timerChut = 0.0f;
							OnContinue();
						}
						break;

                // The app's flags make the inactivity timer start only once rather than every
                // frame.
                case GameState.Idle:
                    if(!app.isChecking && !app.isInactive) {
                        app.StartInactivity(0f);
                    }
                    break;

                default:
						break;
				}
				
				break;
			
			case State.Tutorial:
				
				switch (tutoState)
				{
					case TutoState.WaitingForBall:
						// Esperando lanzar la primera pelota tras acept el tutorial
						this.fxManager.ClaimBall(true);
						
						if (!this.timerCompleted)
						{
							// The finger hint appears after TUTO_FINGER_TIP seconds;
							// timerCompleted keeps it from firing again until Tap resets it.
							if ((timerTuto += Time.deltaTime) >= TUTO_FINGER_TIP)
							{
								this.tutorial.FingerTapActivate(true);
								this.timerCompleted = true;
							}
						}
						
						if (IsTap())
						{
							Tap();
							fxManager.DontClaimBall();
						}
						break;
					
					case TutoState.InfoToGoal:
						// After the first ball, waits TUTO_INTRO_TIME, then shows the intro info
						// with the current goal window.
						if ((timerTuto += Time.deltaTime) >= TUTO_INTRO_TIME)
						{
							this.tutoStatePrev = this.tutoState;
							// Idle stops this block repeating; ContinueTutorial resumes from
							// tutoStatePrev.
							this.tutoState = TutoState.Idle;
							
							this.screenManager.CloseIndependentCurrent(this.tutorialSmallObjects);
							this.screenManager.OpenIndependentPanel(this.tutorialInfoScreen);
							
							this.tutorial.TutorialInfoStyleIntro(this.level.GetCurrentMinMilis(), this.level.GetCurrentMaxMilis());
							
							// Ocultamos valores del cronometro
							this.crono.textSeconds.gameObject.SetActive(false);
							this.crono.textQuotes.gameObject.SetActive(false);
								
							// Panels are moved for the info overlay; ContinueTutorial moves them
							// back with false.
							this.tutorial.CronoPanelSwitchParent(true);
							this.tutorial.LevelPanelSwitchParent(true);
							
							this.audio.PlayFX(this.audio.slide);
						}
						break;
					
					case TutoState.ReadyToChut:
						
						this.fxManager.ClaimBall(true);
						
						// The hint is re-enabled every frame until the kick, where Tap turns it
						// off.
						this.tutorial.FingerTapActivate(true);
						
						if (IsTap())
						{
							if (this.ballManager.IsReady())
							{
								Tap();
								fxManager.DontClaimBall();
							}
						}
						break;
					
					case TutoState.InfoGoal:
						// Result panels wait TUTO_RESULT_TIME so the shot animation plays before
						// the info opens.
						if ((timerTuto += Time.deltaTime) >= TUTO_RESULT_TIME)
						{
							this.tutoStatePrev = this.tutoState;
							this.tutoState = TutoState.Idle;

							this.screenManager.OpenIndependentPanel(this.tutorialInfoScreen);
							
							this.tutorial.TutorialInfoStyleGoal(this.level.GetCurrentMinMilis(), this.level.GetCurrentMaxMilis());
							
							// Ocultamos valores del cronometro
							this.crono.textSeconds.gameObject.SetActive(false);
							this.crono.textQuotes.gameObject.SetActive(false);

							this.tutorial.CronoPanelSwitchParent(true);
							this.tutorial.LevelPanelSwitchParent(true);
							
							this.audio.PlayFX(this.audio.slide);
						}
						break;
					
					case TutoState.InfoMiss:
						if ((timerTuto += Time.deltaTime) >= TUTO_RESULT_TIME)
						{
							this.tutoStatePrev = this.tutoState;
							this.tutoState = TutoState.Idle;
							
							this.screenManager.OpenIndependentPanel(this.tutorialInfoScreen);
							
							this.tutorial.TutorialInfoStyleMiss(this.level.GetCurrentMinMilis(), this.level.GetCurrentMaxMilis());
							
							// Ocultamos valores del cronometro
							this.crono.textSeconds.gameObject.SetActive(false);
							this.crono.textQuotes.gameObject.SetActive(false);
								
							this.tutorial.CronoPanelSwitchParent(true);
							this.tutorial.LevelPanelSwitchParent(true);
							
							this.audio.PlayFX(this.audio.slide);
						}
						break;
					
					case TutoState.AfterMiss:
						this.fxManager.ClaimBall(true);
						
						if (!this.timerCompleted)
						{
							if ((timerTuto += Time.deltaTime) >= TUTO_FINGER_TIP)
							{
								this.tutorial.FingerTapActivate(true);
								this.timerCompleted = true;
							}
						}
						
						if (IsTap())
						{
							// Tap here calls the next ball, resumes the Crono and moves to
							// ReadyToChut.
							Tap();
						}
						break;
					
					case TutoState.InfoPerfect:
						if ((timerTuto += Time.deltaTime) >= TUTO_RESULT_TIME)
						{
							this.tutoStatePrev = this.tutoState;
							this.tutoState = TutoState.Idle;

							this.screenManager.OpenIndependentPanel(this.tutorialInfoScreen);

							this.tutorial.TutorialInfoStylePerfect();
							
							// Ocultamos valores del cronometro
							this.crono.textSeconds.gameObject.SetActive(false);
							this.crono.textQuotes.gameObject.SetActive(false);
							
							this.tutorial.CronoPanelSwitchParent(true);
							this.tutorial.LevelPanelSwitchParent(true);
							
							this.audio.PlayFX(this.audio.slide);
						}
						break;
					
					case TutoState.InfoLevel:
						if ((timerTuto += Time.deltaTime) >= TUTO_RESULT_TIME)
						{
							this.tutoStatePrev = this.tutoState;
							this.tutoState = TutoState.Idle;
                            
                            // Opens the level info as a normal panel, not an independent one;
                            // ContinueTutorial reopens the in-game screen afterwards.
                            this.screenManager.OpenPanel(this.tutorialInfoLevelScreen, false);

                            this.audio.PlayFX(this.audio.slide);
                        }
						break;

                    case TutoState.Idle:
                        if(!app.isChecking && !app.isInactive) {
                            app.StartInactivity(0f);
                        }
                        break;
				}
				break;

            case State.Idle:
                if(!app.isChecking && !app.isInactive) {
                    app.StartInactivity(0f);
                }
                break;

                
		}
	}

	/// <summary>
	/// Ends inactivity first, then advances whichever state machine is active.
	/// </summary>
	public void Tap()
	{
        app.EndInactivity();
		switch (state)
		{
			case State.Game:

                switch (gameState)
				{
					// First tap: go to Ready, call the ball and resume the Crono so its milis run
					// until the kick.
					case GameState.Preparing:
						
						// Preparados para el chut
						this.gameState = GameState.Ready;
						level.SetRadialColor(Colors.CRONO_BLUE);
						ballManager.CallBall();
						crono.Resume();
						break;
					
					case GameState.Ready:

                        // Any kick clears the stopper so a later level-up can show its tutorial.
                        this.tutorialStopper = false;

						// Judges the kick by the Crono's current milis; a perfect is tested only
						// after IsGoal passes, and anything outside the goal window is a miss.
						if (level.IsGoal(crono.milis))
						{
							if (level.IsPerfect(crono.milis))
							{
								// The first perfect diverts to the perfect tutorial, but OnPerfect
								// runs in both cases.
								if (this.tutorial.IsPerfectTutorialCompleted())
								{
									this.gameState = GameState.Preparing;
								}
								else
								{
									this.tutoState = TutoState.InfoPerfect;
									this.gameState = GameState.Idle;
									this.state = State.Tutorial;
									this.tutorialStopper = true;
									
									this.timerTuto = 0.0f;
								}

								OnPerfect();
							}
							else
							{
								this.gameState = GameState.Preparing;
								OnGoal();
							}
						}
						else
						{
							this.gameState = GameState.Miss;
							OnMiss();
						}
						// The Crono stops after the scoring calls, so they read the milis of the
						// kick.
						crono.Stop();
						UIUpdate();
						break;
					
					default:
						break;
				}
				
				break;
			
			case State.Tutorial:
				
				// Hemos acabado un estado y queremos actualizar el nuevo y reiniciar los contadores
				this.timerCompleted = false;
				this.timerTuto = 0.0f;
				
				switch (tutoState)
				{
					// The first tutorial tap calls the ball; Update then waits TUTO_INTRO_TIME in
					// InfoToGoal.
					case TutoState.WaitingForBall:
						tutoState = TutoState.InfoToGoal;
						ballManager.CallBall();
						break;
					
					case TutoState.ReadyToChut:

						this.screenManager.CloseIndependentCurrent(this.tutorialSmallObjects);
						
						this.tutorial.FingerTapActivate(false);
						
						// Tutorial kicks have no perfect branch, and a miss does not end the game
						// but leads to InfoMiss and a retry.
						if (level.IsGoal(crono.milis))
						{
							tutoState = TutoState.InfoGoal;
							OnGoal();
						}
						else
						{
							tutoState = TutoState.InfoMiss;
							OnMiss();
							level.SetRadialColor(Colors.CRONO_BLUE);
						}

						crono.Stop();
						UIUpdate();
						break;
					
					case TutoState.AfterMiss:
						tutoState = TutoState.ReadyToChut;
						ballManager.CallBall();
						crono.Resume();
						break;
					
					default:
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Adds one goal and one point. levelIncrement is recomputed on every goal, so it is true only
	/// when the new score is a multiple of GOAL_INTERVAL, e.g. 10 gives true and 11 gives false.
	/// </summary>
	private void OnGoal()
	{
		goals++;
		score++;
        levelIncrement = (score % GOAL_INTERVAL == 0) ? true : false;
		if (SocialServices.Authenticathed()) {
			achievements.goalAchievementCheck(crono.seconds, crono.milis, false);
		}
		uiManager.CelebrationShow((int)UIManager.CelebrationType.Normal);
        
		crono.SetNeedleColor(Colors.CRONO_BLUE);
		level.SetRadialColor(Colors.CRONO_BLUE);
		PlayGoalUp(false);
		ballManager.ShootGoal(false);

        // Analytics events
        int goalsAmount = PlayerPrefs.GetInt(ONE_HUNDRED_GOALS, 0) + 1;
        // Lifetime goal counter kept in PlayerPrefs; the event fires on the goal that makes it
        // exactly 100.
        PlayerPrefs.SetInt(ONE_HUNDRED_GOALS, goalsAmount);
        if (goalsAmount == 100) {
            analytics.OneHundredGoalsEvent();
        }
	}

	/// <summary>
	/// Counts one goal and one perfect but adds GOAL_PERFECT_VALUE points. Because the score jumps
	/// by 2, it can step over a multiple of 5, so a remainder of 1 also flags a level-up: 8 to 10
	/// gives 0, and 9 to 11 gives 1.
	/// </summary>
	private void OnPerfect()
	{
		goals++;
		perfects++;
        score += GOAL_PERFECT_VALUE;
        levelIncrement = (score % GOAL_INTERVAL == 0 || score % GOAL_INTERVAL == 1) ? true : false;
		if (SocialServices.Authenticathed())
        {
            achievements.goalAchievementCheck(crono.seconds, crono.milis, true);
        }
        uiManager.CelebrationShow((int)UIManager.CelebrationType.Perfect);
        
		crono.SetNeedleColor(Colors.CRONO_YELLOW);
		level.SetRadialColor(Colors.CRONO_YELLOW);
		PlayGoalUp(true);
		ballManager.ShootGoal(true);
		
        // Analytics events
        int goalsAmount = PlayerPrefs.GetInt(ONE_HUNDRED_GOALS, 0) + GOAL_PERFECT_VALUE;
        // Perfects add 2 to the stored counter, so 101 also fires the event when 99 steps over
        // 100.
        PlayerPrefs.SetInt(ONE_HUNDRED_GOALS, goalsAmount);
        if (goalsAmount == 100 || goalsAmount == 101)
        {
            analytics.OneHundredGoalsEvent();
        }
	}

	/// <summary>
	/// Shows the miss in red and plays the miss shot; score and counters are left unchanged.
	/// </summary>
	private void OnMiss()
	{
		level.SetRadialColor(Colors.CRONO_RED);
		crono.SetNeedleColor(Colors.CRONO_RED);
		
		uiManager.CelebrationShow((int) UIManager.CelebrationType.Miss);
		
		if (SocialServices.Authenticathed()) {
			achievements.missAchievementCheck(crono.seconds, crono.milis, level.GetCurrentMinMilis(), level.GetCurrentMaxMilis());
		}

		ballManager.ShootMiss();

	}

	/// <summary>
	/// Offers a continue only once per game, only after at least one goal and only when a video is
	/// playable. Otherwise it ends the game, e.g. a miss on the first shot, with goals at 0, goes
	/// straight to game over.
	/// </summary>
	private void OnContinue()
	{
        
        bool videoPlayable = ads.isVideoPlayable;
        
        screenManager.OpenIndependentPanel(charScreen);
        uiManager.FadeEffectShow();
        
		audio.PlayFX(audio.slide);
		if (!continueIsUsed && goals > 0 && videoPlayable)
		{
			gameState = GameState.Idle;
            screenManager.OpenPanel(continueScreen, false);
            uiManager.ContinueInteractable(true);
			continueIsUsed = true;
		}
		else
		{
			OnGameOver();
		}
	}

	private void OnGameOver()
	{
		// Leaves state as Game with gameState Idle, so Update only watches inactivity while the
		// result panels are up.
		gameState = GameState.Idle;
		state = State.Game;

		// The number of goals that were not perfect, as sent to analytics.
		int fails = goals - perfects;
		
		// Without a continue, scoreBeforeVideo becomes the final score and the after-continue part
		// is 0. With one, it keeps the score set in OnVideoFinished, e.g. 8 before and 13 final
		// gives 5 after.
		this.scoreBeforeVideo = (this.watchedVideo) ? this.scoreBeforeVideo : this.score;
		
		int afterContinueScore = (watchedVideo) ? score - scoreBeforeVideo : 0;
           
		// Time as seconds plus milis as hundredths, e.g. 3 s and 45 gives 3.45.
		float timePlayed = crono.seconds + (crono.milis / 100.0f);
        analytics.ShootoutEvent(timePlayed, fails, perfects, watchedVideo, level.getCurrentLevel(), scoreBeforeVideo, afterContinueScore, SocialServices.scoreRecord);
		
		// newRecord stays set once reached until DataReset.
		if (score > SocialServices.scoreRecord)
		{
			this.newRecord = true;
            analytics.HighestRecordEvent(score);
            social.ReportScore(score, "YOUR_LEADERBOARD_ID");
		}
		
		// On a new record of at least TUTO_SHARE_GOALS points, the share tutorial replaces the
		// game-over panel until it is completed. tutoStatePrev is set directly because no timed
		// Info step comes first.
		if (this.newRecord && this.score >= TUTO_SHARE_GOALS && !this.tutorial.IsShareTutorialCompleted())
		{
			this.tutoStatePrev = TutoState.InfoShare;
			this.tutoState = TutoState.Idle;

			this.state = State.Tutorial;

			screenManager.CloseIndependentCurrent(this.charScreen);
			screenManager.OpenPanel(tutorialInfoShare, false);
			this.tutorial.TutorialInfoShare(score, crono.seconds, crono.milis);
		}
		else
		{
			screenManager.OpenPanel(gameOverScreen, false);
            
			uiManager.GameOverInteractable(true);
			gameOver.ShowGameOver(newRecord);
		}

    }
    
    /// <summary>
    /// A finished video stores the current score and resumes play. The other two handlers only
    /// re-enable the continue button and log the result.
    /// </summary>
    private void OnVideoFinished() {
        this.watchedVideo = true;
        scoreBeforeVideo = score;
        analytics.VideoStartedWithResultEvent(0);
        ContinueGame();
    }

    private void OnVideoNotFinished( int status ) {
        uiManager.ContinueInteractable(true);
        analytics.VideoStartedWithResultEvent(status);
    }

    private void OnVideoNotStarted() {
        uiManager.ContinueInteractable(true);
        analytics.VideoNotFoundEvent();
    }

    /// <summary>
    /// Clears the pending flag before advancing, so one flag gives exactly one level.
    /// </summary>
    private void OnLevelUp() {
        levelIncrement = false;
        level.Next();
		if (SocialServices.Authenticathed()) {
			achievements.LevelAchievementCheck(level.getCurrentLevel());
		}
    }

    private void OnLevelFirstTime(int level) {
        // Only level 4 sends the analytics event.
        if (level == 4) {
            analytics.LevelReachedEvent(level);
        }
    }

    /// <summary>
    /// Declining the continue goes straight to game over.
    /// </summary>
    public void OnContinueSkip() {
        screenManager.OpenIndependentPanel(charScreen);
        audio.PlayFX(audio.slide);
        audio.PlayFX(audio.button);
        OnGameOver();
    }

	/// <summary>
	/// Until the goal tutorial is completed, starting play runs the tutorial instead of a normal
	/// game.
	/// </summary>
	public void StartGame()
	{
	    if (this.tutorial.IsGoalTutorialCompleted())
	    {
	        InitGame();
	    }
	    else
	    {
            screenManager.OpenPanel(ingameScreen, false);
	        InitTutorial();
	        audio.PlayFX(audio.slide);
	    }
		audio.PlayFX(audio.button);
		audio.LandingFadeOut();
	}

	public void ResetGame()
	{
        screenManager.CloseIndependentCurrent(charScreen);
		audio.PlayFX(audio.button);
		InitGame();
	}
	
	
	/// <summary>
	/// Unlike ContinueGame, this clears the score, counters and flags and resets the Crono and
	/// Level.
	/// </summary>
	public void InitGame()
	{
		gameState = GameState.Preparing;
		state = State.Game;

        screenManager.OpenPanel(ingameScreen, false);
        audio.PlayFX(audio.slide);
        uiManager.FadeEffectHide();
        DataReset();
		UIReset();
	}

	/// <summary>
	/// Resumes after a continue, keeping score, goals and level; continueIsUsed stays true, so the
	/// next miss ends the game.
	/// </summary>
	public void ContinueGame()
	{
		gameState = GameState.Preparing;
		state = State.Game;

        uiManager.FadeEffectHide();
        screenManager.CloseIndependentCurrent(charScreen);
        screenManager.OpenPanel(ingameScreen, false);
        audio.PlayFX(audio.slide);
		continueIsUsed = true;
        UIUpdate();
	}
	
	public void InitTutorial()
	{
        tutoState = TutoState.WaitingForBall;
		state = State.Tutorial;

        uiManager.FadeEffectHide();
        
        screenManager.OpenPanel(ingameScreen, false);
		screenManager.OpenIndependentPanel(tutorialSmallObjects);
        audio.PlayFX(audio.slide);
        audio.PlayFX(audio.button);
        DataReset();
		UIReset();
    }
    

	/// <summary>
	/// Runs when an info panel is dismissed and picks the next step from tutoStatePrev. The goal,
	/// perfect, level and share cases mark their tutorial completed and return to the Game state.
	/// </summary>
	public void ContinueTutorial()
	{
        app.EndInactivity();
		this.timerCompleted = false;
		this.timerTuto = 0.0f;
		
		switch (this.tutoStatePrev)
		{
			// Intro done: show the clock again and resume the Crono so the first real kick can be
			// timed in ReadyToChut.
			case TutoState.InfoToGoal:
				this.tutoState = TutoState.ReadyToChut;
				this.screenManager.CloseIndependentCurrent(this.tutorialInfoScreen);
				this.screenManager.OpenIndependentPanel(this.tutorialSmallObjects);
				this.tutorial.textStatusGood.gameObject.SetActive(false);
				this.tutorial.textStatusEvil.gameObject.SetActive(false);
				this.crono.textSeconds.gameObject.SetActive(true);
				this.crono.textQuotes.gameObject.SetActive(true);
				this.tutorial.CronoPanelSwitchParent(false);
				this.tutorial.LevelPanelSwitchParent(false);
				this.tutorial.CronoClockActivate(false);
                audio.PlayFX(audio.slide);
                audio.PlayFX(audio.button);
                crono.Resume();
				break;
			
			case TutoState.InfoGoal:

                this.state = State.Game;
                this.tutoState = TutoState.Idle;
                this.gameState = GameState.Preparing;
                this.screenManager.CloseIndependentCurrent(this.tutorialInfoScreen);
				this.tutorial.textStatusGood.gameObject.SetActive(false);
				this.tutorial.textStatusEvil.gameObject.SetActive(false);
				this.tutorial.CronoPanelSwitchParent(false);
				this.tutorial.LevelPanelSwitchParent(false);
				this.crono.textSeconds.gameObject.SetActive(true);
				this.crono.textQuotes.gameObject.SetActive(true);
				this.tutorial.SetGoalTutorialCompleted();
                audio.PlayFX(audio.slide);
                audio.PlayFX(audio.button);

                // Analytics event
                analytics.ShootTutorialEvent();
                break;
			
			// After a miss, UI is reset and the tutorial waits in AfterMiss for a tap that calls
			// the next ball.
			case TutoState.InfoMiss:
				this.tutoState = TutoState.AfterMiss;
				this.screenManager.CloseIndependentCurrent(this.tutorialInfoScreen);
				this.screenManager.OpenIndependentPanel(this.tutorialSmallObjects);
				this.tutorial.textStatusGood.gameObject.SetActive(false);
				this.tutorial.textStatusEvil.gameObject.SetActive(false);
				this.crono.textSeconds.gameObject.SetActive(true);
				this.crono.textQuotes.gameObject.SetActive(true);
				this.tutorial.CronoPanelSwitchParent(false);
				this.tutorial.LevelPanelSwitchParent(false);
                audio.PlayFX(audio.slide);
                audio.PlayFX(audio.button);
				UIReset();
                break;
			
			case TutoState.InfoPerfect:
				this.state = State.Game;
				this.tutoState = TutoState.Idle;
				this.gameState = GameState.Preparing;
				this.screenManager.CloseIndependentCurrent(this.tutorialInfoScreen);
				this.tutorial.textStatusGood.gameObject.SetActive(false);
				this.tutorial.textStatusEvil.gameObject.SetActive(false);
				this.crono.textSeconds.gameObject.SetActive(true);
				this.crono.textQuotes.gameObject.SetActive(true);
				this.tutorial.CronoPanelSwitchParent(false);
				this.tutorial.LevelPanelSwitchParent(false);
				this.tutorial.SetPerfectTutorialCompleted();
                audio.PlayFX(audio.slide);
                audio.PlayFX(audio.button);

                // Analytics event
                analytics.PerfectTutorialEvent();
                break;
			
			case TutoState.InfoLevel:
                    this.state = State.Game;
                    this.tutoState = TutoState.Idle;
                    this.gameState = GameState.Preparing;
                    this.screenManager.OpenPanel(ingameScreen, true);
                    this.tutorial.SetLevelTutorialCompleted();
                    audio.PlayFX(audio.slide);
                    audio.PlayFX(audio.button);

                    // Analytics event
                    analytics.LevelUpTutorialEvent();
                    break;
			
			// Shows the regular game-over panel as a new record and leaves the same Game and Idle
			// pair that OnGameOver would.
			case TutoState.InfoShare:
				this.state = State.Game;
				this.tutoState = TutoState.Idle;
				this.gameState = GameState.Idle;
                this.screenManager.OpenIndependentPanel(charScreen);
                this.screenManager.OpenPanel(gameOverScreen, false);
				this.uiManager.GameOverInteractable(true);
				this.gameOver.ShowGameOver(true);
				this.tutorial.SetShareTutorialCompleted();
                audio.PlayFX(audio.slide);
                audio.PlayFX(audio.button);

                // Analytics event
                analytics.ShareTutorialEvent();
                break;

                
		}
	}

    /// <summary>
    /// Clears all per-game counters and flags; the record in SocialServices.scoreRecord is
    /// untouched.
    /// </summary>
    public void DataReset() {
        goals = perfects = score = this.scoreBeforeVideo = 0;
        this.timerChut = this.timerTuto = 0.0f;
		this.tutorialStopper = false;
        this.timerCompleted = false;
        levelIncrement = false;
        continueIsUsed = false;
        this.watchedVideo = false;
        newRecord = false;
    }
	
	/// <summary>
	/// The best texts are always refreshed. The score texts are written here only while goals is 0;
	/// after that ChangeScore writes them.
	/// </summary>
	public void UIUpdate()
	{
        // Fills the localized play7 text with the record padded to two digits, e.g. 7 becomes 07.
        string textToParse = Singleton<LanguageManager>.Instance.GetParsedtext("play7", SocialServices.scoreRecord.ToString("00"), string.Empty);
        bestContinueText.text = textToParse;
        bestText.text = textToParse;

        if (goals == 0) {
            textToParse = score.ToString("00");
            scoreContinueText.text = textToParse;
            scoreText.text = textToParse;
        }
	}
	
	public void UIReset()
	{
		level.SetRadialColor(Colors.CRONO_BLUE);
		crono.SetNeedleColor(Colors.CRONO_BLUE);
		gameOver.Reset();
		crono.Reset();
        level.Reset();
        UIUpdate();
    }

    public int GetRecord()
	{
		return SocialServices.scoreRecord;
	}

	public int GetScore()
	{
		return score;
	}

	/// <summary>
	/// Logs the share and checks the share achievement when signed in, before passing the score to
	/// Share.
	/// </summary>
	public void ShareFriends()
	{
        analytics.ScoreSharedEvent(score);
        if (SocialServices.Authenticathed()) {
			achievements.ShareAchievementCheck();
		}
        share.ShareFriends(score);
        
        audio.PlayFX(audio.button);
    }

    /// <summary>
    /// When not signed in, this and ShowAchievements start sign-in instead of showing anything.
    /// </summary>
    public void ShowLeaderboard() {
        if(SocialServices.Authenticathed()) {
			social.ShowLeaderboard();
        } else {
            social.SignIn();
        }
    }

    public void ShowAchievements() {
        if(SocialServices.Authenticathed()) {
			social.ShowAchievements();
        } else {
            social.SignIn();
        }
    }

    public void PlayGoalUp(bool isPerfect)
    {

        if (isPerfect) {
            ingameScreen.SetTrigger("GoalUpPerfect");
        }
        else {
            ingameScreen.SetTrigger("GoalUp");
        }
    }

    /// <summary>
    /// Writes the score to both score texts and plays the score sound.
    /// </summary>
    public void ChangeScore()
    {
        string textToParse = score.ToString("00");
        scoreContinueText.text = textToParse;
        scoreText.text = textToParse;

        audio.PlayFX(audio.score);
    }

    public void SemiUnlockProgressiveAchievements() {
		UnityEngine.Debug.Log("SemiUnlockProgressiveAchievements");
		achievements.SemiUnlockProgressiveAchievements();
	}
}
