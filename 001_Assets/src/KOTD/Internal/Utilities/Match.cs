/*
 * Match runs one game session: construct builds two baskets, two teams, a ball, a cooldown
 * manager, the clocks and the time bar, and links each team to its own basket and to its opponent.
 * beginIdle, beginTraining and beginMatch reset statistics, set the phase and send a start message
 * to the MatchStateMachine, which drives play from then on. setupForPeriod resets the clocks at
 * each period. The host calls update every frame; the clocks run first, and the simulated time
 * they return feeds the state machine, ball, teams and cooldowns. construct must run before any
 * other member, and init must run once the teams hold players.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Match : UnityEngine.ScriptableObject
{
    /// <summary>
    /// Phase codes stored in m_phase; isTraining compares against STATE_TRAINING, while being in a
    /// match is tracked separately by m_isInGame.
    /// </summary>
    [NonSerialized] public static int STATE_IDLE = 0;
    [NonSerialized] public static int STATE_TRAINING = 1;
    [NonSerialized] public static int STATE_MATCH = 2;
    /// <summary>
    /// Has no initializer, so it is 0; m_trainingState starts with this value.
    /// </summary>
    [NonSerialized] public static int OTHER_TRAINING;
    [NonSerialized] public static int ENTER_TRAINING = 1;
    [NonSerialized] public static int EXIT_TRAINING = -1;
    /// <summary>
    /// Compared against period in setupForPeriod: any period of 3 or more gets the overtime clock
    /// length.
    /// </summary>
    [NonSerialized] public static double FIRST_PERIOD = 1;
    [NonSerialized] public static double OVERTIME_PERIOD = 3;
    /// <summary>
    /// The regulation pair (1 min 5 s) and the display pair (24 min 0 s) are passed together to
    /// Clock in construct and setupForPeriod; construct can overwrite the regulation pair with 0
    /// min 2 s.
    /// </summary>
    [NonSerialized] public static int MATCH_PERIOD_MINUTES_REGULATION = 1;
    [NonSerialized] public static int MATCH_PERIOD_SECONDS_REGULATION = 5;
    /// <summary>
    /// Overtime pair (0 min 38 s) with its display pair (12 min 0 s), used by setupForPeriod once
    /// period is at least OVERTIME_PERIOD.
    /// </summary>
    [NonSerialized] public static int MATCH_PERIOD_MINUTES_OT = 0;
    [NonSerialized] public static int MATCH_PERIOD_SECONDS_OT = 38;
    [NonSerialized] public static int MATCH_PERIOD_MINUTES_DISPLAY = 24;
    [NonSerialized] public static int MATCH_PERIOD_SECONDS_DISPLAY = 0;
    [NonSerialized] public static int MATCH_PERIOD_MINUTES_DISPLAY_OT = 12;
    [NonSerialized] public static int MATCH_PERIOD_SECONDS_DISPLAY_OT = 0;
    /// <summary>
    /// Training type codes kept in m_trainingType by beginTraining; isSingleTraining counts every
    /// training type except TRAINING_3V3 as single. TRAINING_2PSHOOT has no initializer, so it is
    /// 0.
    /// </summary>
    [NonSerialized] public static int TRAINING_INVALID = -1;
    [NonSerialized] public static int TRAINING_DRIVEDUNK = 1;
    [NonSerialized] public static int TRAINING_3PSHOOT = 2;
    [NonSerialized] public static int TRAINING_3V3 = 3;
    [NonSerialized] public static int TRAINING_2PSHOOT;
    [NonSerialized] public static int TRAINING_SCORE_GOAL_SHORT = 5;

    private Team m_homeTeam;
    private Team m_awayTeam;
    private Ball m_ball;
    private MatchStateMachine m_controller;
    Team m_firstPossessionTeam;
    private TimeBar m_timeBar;
    /// <summary>
    /// Running totals for the match: real time sums each p_realTime, sim time sums the simulated
    /// time that updateClocks returns, and alpha sums each frame's p_alpha.
    /// </summary>
    private int m_realTimeInMatch;
    private double m_simTimeInMatch;
    private double m_alphaInMatch = 0;
    private bool m_waitingForPlayChoice = false;
    private bool m_waitingForActionChoice = false;
    private bool m_instantThrowin = false;
    private bool m_swapAwayTeam = true;
    private bool m_matchScreenClosed = false;
    private int m_trainingScoreGoal = TRAINING_SCORE_GOAL_SHORT;
    private int m_boostNum = 0;
    private DrillTracker m_drillTracker = null;
    public ResultData m_actionResult = null;
    private CooldownManager m_cooldownManager;
    private bool m_userUsedInput = false;
    private Clock m_gameClock;
    private Clock m_shotClock;
    private Clock m_inactivityClock;

    private int m_phase = STATE_IDLE;
    private bool m_isInGame = false;
    private int m_period = 1;
    public int mvpUserCardId = -1;
    RubberBandingController m_rubberBandingController = null;
    int m_trainingType = TRAINING_INVALID;
    int m_trainingState = OTHER_TRAINING;
    private double m_trainingInterval = 18;
    public MatchDifficult difficult = MatchDifficult.Normal;
    /// <summary>
    /// Feedback models for human players: spawnActionFeedback adds them, updateFeedback ticks them
    /// each frame, and removeFeedback takes them out.
    /// </summary>
    UnityScript.Lang.Array m_actionFeedbackModels = null;
    private bool m_isClubPvp = false;
    
    public Hashtable leagueInfoVo = null;
    public Hashtable endMatchVo = null;
    public string matchTime = null;

    private bool m_isPvp = false;
    private bool m_isPControl = true;
    private GameMain m_game;

    /// <summary>
    /// Resets the per-match values, then builds the objects in dependency order: baskets, teams and
    /// ball first, the cooldown manager once both teams exist, and the state machine last, after
    /// all links are set.
    /// </summary>
    public void construct(GameMain p_game)
    {
        m_game = p_game;
        m_phase = STATE_IDLE;
        m_trainingScoreGoal = TRAINING_SCORE_GOAL_SHORT;
        m_period = 1;
        mvpUserCardId = -1;
       
        // Clears callbacks left on the shared Halftime and GameOver singletons before new ones can
        // be registered for this match.
        Halftime.instance().clearCallbacks();
        GameOver.instance().clearCallbacks();
       
        // Both baskets sit at y 25, the left at x 5.5 facing 270 and the right at x 88.5 facing
        // 90; the home team defends the left one and attacks the right one, and the away team the
        // reverse.
        Basket leftBasket = ScriptableObject.CreateInstance("Basket") as Basket;
        leftBasket.construct(new Vector2D(5.5f, 25), 270);
       
        Basket rightBasket = ScriptableObject.CreateInstance("Basket") as Basket;
        rightBasket.construct(new Vector2D(88.5f, 25), 90);
       
        m_homeTeam = ScriptableObject.CreateInstance("Team") as Team;
        m_homeTeam.construct(this, true);
       
        m_awayTeam = ScriptableObject.CreateInstance("Team") as Team;
        m_awayTeam.construct(this, false);
       
        m_ball = ScriptableObject.CreateInstance("Ball") as Ball;
        m_ball.construct(this);
       
        m_cooldownManager = new CooldownManager();
        m_cooldownManager.init(m_homeTeam, m_awayTeam);
        m_homeTeam.teamBasket = leftBasket;
        m_homeTeam.opposingBasket = rightBasket;
        m_homeTeam.opposingTeam = m_awayTeam;
        m_awayTeam.opposingBasket = leftBasket;
        m_awayTeam.teamBasket = rightBasket;
        m_awayTeam.opposingTeam = m_homeTeam;
        m_controller = new MatchStateMachine(this);
       
        // These fields are static, so a short match length set here stays for every later Match
        // and every later setupForPeriod call.
        if (GameSettings.SHORT_MATCH_LENGTH == true)
        {
            MATCH_PERIOD_MINUTES_REGULATION = 0;
            MATCH_PERIOD_SECONDS_REGULATION = 2;
        }

        m_gameClock = new Clock(MATCH_PERIOD_MINUTES_REGULATION, MATCH_PERIOD_SECONDS_REGULATION, MATCH_PERIOD_MINUTES_DISPLAY, MATCH_PERIOD_SECONDS_DISPLAY);
        // Five-second inactivity window; inactivePlayer reads its expiry, and buttonPressed resets
        // it.
        m_inactivityClock = new Clock(0, 5);
        m_shotClock = new Clock();
        // The bar starts full; updateClocks and updateTeams treat a fill below 1 as the bar
        // refilling.
        m_timeBar = new TimeBar(GameSettings.instance().alphaForAnimation("TimeBar"));
        m_timeBar.fill();
        m_realTimeInMatch = 0;
        m_simTimeInMatch = 0.0;
        m_alphaInMatch = 0;
        m_actionFeedbackModels = new UnityScript.Lang.Array();
        m_drillTracker = new DrillTracker();
    }
   
    public int trainingScoreGoal
    {
        get { return m_trainingScoreGoal; }
    }
   
    public MatchStateMachine controller
    {
        get { return m_controller; }
    }
    
    public Team homeTeam
    {
        get { return m_homeTeam; }
    }
   
    public Team awayTeam
    {
        get { return m_awayTeam; }
    }
    
    public Ball ball
    {
        get { return m_ball; }
    }
    
    public Clock gameClock
    {
        get { return m_gameClock; }
    }
   
    public Clock shotClock
    {
        get { return m_shotClock; }
    }
    
    /// <summary>
    /// These forward to the shared singletons, so callbacks stay registered until something clears
    /// them; construct clears only the halftime and game-over lists.
    /// </summary>
    public void registerHalftimeCallback(ICallable p_func) { Halftime.instance().registerCallback(p_func); }
    public void registerGameOverCallback(ICallable p_func) { GameOver.instance().registerCallback(p_func); }
    public void registerOvertimeCallback(ICallable p_func) { Intermission.instance().registerCallback(p_func); }
       
       
    #region IDLE METHODS
       
    /// <summary>
    /// Resets statistics, disables the time bar and sends TRAINING_SIDELINE; it returns whatever
    /// the state machine's handleMessage returns.
    /// </summary>
    public bool beginIdle()
    {
        beginNewGameMode();
       
        m_phase = STATE_IDLE;
        m_isInGame = false;
        m_timeBar.enabled = false;
       
        return m_controller.handleMessage(new GameMessage(0, 0, 0, MatchMessage.TRAINING_SIDELINE, null));
    }
   
    public void instantMove()
    {
        m_homeTeam.instantMove();
        m_awayTeam.instantMove();
    }
    #endregion
   
    /// <summary>
    /// Unlike beginIdle, this enables the time bar, puts the baskets back on their default sides
    /// and refreshes plays and cooldowns before the drill starts.
    /// </summary>
    public bool beginTraining(int p_type)
    {
        beginNewGameMode();
       
        m_phase = STATE_TRAINING;
        m_isInGame = false;
        m_timeBar.enabled = true;
       
        resetSwap();
        resetTeams();
       
        // Stored before the TRAINING_DRILLSTART message so the state machine can read trainingType
        // while it handles that message.
        m_trainingType = p_type;
        return m_controller.handleMessage(new GameMessage(0, 0, 0, MatchMessage.TRAINING_DRILLSTART, null));
    }
   
    /// <summary>
    /// reset already sets the period to 1 and clears the boost count. With HOME_TEAM_ADVANTAGE on,
    /// the home team starts on 10 points, set after the statistics reset and before MATCH_BEGIN is
    /// sent.
    /// </summary>
    public bool beginMatch()
    {
        beginNewGameMode();
       
        m_isInGame = true;
        m_phase = STATE_MATCH;
   
        m_timeBar.enabled = true;
        reset();
        resetSwap();
        resetTeams();

        this.mvpUserCardId = -1;
        this.period = 1;

        if (GameSettings.HOME_TEAM_ADVANTAGE == true)
        {
            m_homeTeam.statistics.points = 10;
        }
       
        return m_controller.handleMessage(new GameMessage(0, 0, 0, MatchMessage.MATCH_BEGIN, null));
    }
   
    /// <summary>
    /// The scores and the period are overwritten only after MATCH_BEGIN has been handled, so the
    /// state machine sees period 1 at that point. For example, beginMatch(40, 38, 2) handles
    /// MATCH_BEGIN with period 1, then sets the score to 40 to 38 and the period to 2.
    /// </summary>
    public bool beginMatch(int p_home, int p_away, int p_period)
    {
        bool result = beginMatch();
        m_homeTeam.statistics.points = p_home;
        m_awayTeam.statistics.points = p_away;
        this.period = p_period;
        return result;
    }
    
    /// <summary>
    /// Called first by every begin method, so each mode starts from cleared statistics.
    /// </summary>
    void beginNewGameMode()
    {
        m_homeTeam.statistics.reset();
        m_awayTeam.statistics.reset();
    }
    /// <summary>
    /// Undoes swapTeams: each team again attacks the other team's own basket, and the isHome flags
    /// go back to home true and away false.
    /// </summary>
    void resetSwap()
    {
        awayTeam.opposingBasket = homeTeam.teamBasket;
        homeTeam.opposingBasket = awayTeam.teamBasket;
        awayTeam.isHome = false;
        homeTeam.isHome = true;
    }
    void resetTeams()
    {
        awayTeam.updatePlay();
        homeTeam.updatePlay();

        m_cooldownManager.reassignCooldowns(m_homeTeam, m_awayTeam);
    }
   
    public bool resumeMatch()
    {
        GameMessage resumeMsg = new GameMessage(0, 0, 0, MatchMessage.MATCH_RESUME, null);
        return m_controller.handleMessage(resumeMsg);
    }
   
    /// <summary>
    /// UPDATE_PLAYERS messages are dropped here; every other type goes to the state machine.
    /// </summary>
    public void notify(GameMessage p_message)
    {
        int msgId = p_message.type;
        if (MatchMessage.UPDATE_PLAYERS == msgId)
            return;
        m_controller.handleMessage(p_message);
    }
   
    /// <summary>
    /// The clocks update first because the simulated time they return is what the ball, teams and
    /// cooldowns advance by, while the state machine gets only p_alpha. checkTimeBar runs after the
    /// teams have updated.
    /// </summary>
    public void update(double p_alpha, double p_gameTime, int p_realTime)
    {
        m_realTimeInMatch += p_realTime;
        double simGameTime = updateClocks(p_alpha, p_gameTime, p_realTime);
        
        m_controller.update(p_alpha);
        m_ball.update(p_alpha, simGameTime);
        
        updateTeams(p_alpha, simGameTime);
        m_cooldownManager.update(simGameTime);
        
        checkTimeBar();
       
        m_simTimeInMatch += simGameTime;
        m_alphaInMatch += p_alpha;

        // Feedback advances by scaled real time, not simulated time; for example, p_realTime 30
        // gives 0.99.
        updateFeedback(p_realTime * 0.033f);
    }
    
    /// <summary>
    /// Button text is refreshed only on the update in which the bar goes from full to refilling
    /// during the teams' update, not on every frame it is below full.
    /// </summary>
    void updateTeams(double p_alpha, double p_simGameTime)
    {
        bool isFillingBefore = false;
        bool isFillingAfter = false;
        isFillingBefore = m_timeBar.fillPercent() < 1;

        m_homeTeam.update(p_alpha, p_simGameTime);
        m_awayTeam.update(p_alpha, p_simGameTime);

        isFillingAfter = m_timeBar.fillPercent() < 1;
        
        if ((false == isFillingBefore) && (true == isFillingAfter))
        {
           m_homeTeam.updateButtonText();
           m_awayTeam.updateButtonText();
        }
    }
    
    /// <summary>
    /// When a model reports finished, i and n both step back by one, so the loop reads the same
    /// index again and ends one entry earlier.
    /// </summary>
    void updateFeedback(double p_realTimeAlpha)
    {
        int i = 0;
        int n = 0;
        ActionFeedbackModel feedback = null;
        n = m_actionFeedbackModels.length;
       
        for (i = 0; i < n; i++)
        {
            feedback = m_actionFeedbackModels[i] as ActionFeedbackModel;
            feedback.update(p_realTimeAlpha);
           
            if (feedback.finished)
            {
                --i;
                --n;
            }
        }
    }
    
    /// <summary>
    /// While the bar refills, real time is scaled by 0.35, so 100 becomes 35. The game clock
    /// returns a difference that is subtracted before converting to simulated time, and the shot
    /// clock advances by the unscaled p_gameTime.
    /// </summary>
    double updateClocks(double p_alpha, double p_gameTime, int p_realTime)
    {
        double realTime = p_realTime;
        bool isFilling = m_timeBar.fillPercent() < 1;
        
        if (isFilling)
        {
            //clocks tick slower if time bar is filling
            realTime = p_realTime * 0.35f;
        }
        
        double realtimeDiff = m_gameClock.update(realTime, isFilling);
        double simGameTime = m_gameClock.simTime(realTime - realtimeDiff);
        
        m_shotClock.update(p_gameTime);
        return simGameTime;
    }
    
    /// <summary>
    /// A bar that is exactly full or empty is left as it is. A partly filled bar snaps back to full
    /// as soon as no button is visible.
    /// </summary>
    void checkTimeBar()
    {
        double percent = m_timeBar.fillPercent();
        
        if ((percent >= 1) || (percent <= 0))
        {
            return;
        }
        
        if (false == buttonsAreVisible())
        {
            m_timeBar.fill();
        }
    }
    /// <summary>
    /// After this the teams, ball and clocks are null, so update and most other members can't be
    /// called again on this instance.
    /// </summary>
    public void release()
    {
        m_homeTeam.release();
        m_awayTeam.release();
        m_ball.release();
       
        m_homeTeam = null;
        m_awayTeam = null;
        m_ball = null;
        m_gameClock = null;
        m_shotClock = null;
        m_firstPossessionTeam = null;
    }
    
    /// <summary>
    /// Periods below 3 get the regulation length and later ones the overtime length; the clocks are
    /// reset before they start. The camera is reset only when a GameMain was given to construct.
    /// </summary>
    public void setupForPeriod()
    {
        m_awayTeam.setupForPeriod();
        m_homeTeam.setupForPeriod();
        m_ball.setupForPeriod();

        if (this.period >= OVERTIME_PERIOD)
            m_gameClock.setTime(MATCH_PERIOD_MINUTES_OT, MATCH_PERIOD_SECONDS_OT, MATCH_PERIOD_MINUTES_DISPLAY_OT, MATCH_PERIOD_SECONDS_DISPLAY_OT);
        else
            m_gameClock.setTime(MATCH_PERIOD_MINUTES_REGULATION, MATCH_PERIOD_SECONDS_REGULATION, MATCH_PERIOD_MINUTES_DISPLAY, MATCH_PERIOD_SECONDS_DISPLAY);

        m_gameClock.reset();
        m_shotClock.reset();
        m_gameClock.start();
        m_inactivityClock.start();

        if (null != m_game)
            m_game.resetCurrentCamera();
    }
    /// <summary>
    /// Returns true only when every court player on both teams is idle; empty court lists also give
    /// true.
    /// </summary>
    public bool everyoneIdle()
    {
        foreach (Player player in awayTeam.courtPlayers)
        {
            if (!player.isIdle())
            {
                return false;
            }
        }
       
        foreach (Player player in homeTeam.courtPlayers)
        {
            if (!player.isIdle())
            {
                return false;
            }
        }
        return true;
    }
   
    #region USER INPUT METHODS (forwards to game manager)
    public bool userUsedInput
    {
        get { return m_userUsedInput; }
        set { m_userUsedInput = value; }
    }
   
    /// <summary>
    /// Refilling the bar here also stops the 0.35 clock slowdown in updateClocks on the next frame.
    /// </summary>
    public void buttonPressed()
    {
        userUsedInput = true;
        m_inactivityClock.reset();
        m_timeBar.fill();
    }
    
    public void startActionClock()
    {
        startActionClock(false);
    }

    /// <summary>
    /// Resets the bar for a new choice, clears all boosts and the input flag, and marks the human
    /// team's active choice as not a gesture.
    /// </summary>
    public void startActionClock(bool p_advancedClock)
    {
        m_timeBar.currSound = 3;
        m_timeBar.reset(p_advancedClock);
        clearActionBoosts();

        userUsedInput = false;
        humanTeam.activeChoice.isGesture = false;
    }
    
    public void clearActionBoosts()
    {
        clearActionBoostsForTeam(homeTeam);
        clearActionBoostsForTeam(awayTeam);
    }
    
    private void clearActionBoostsForTeam(Team p_team)
    {
        foreach (Player player in p_team.courtPlayers)
        {
            player.clearBoosted();
        }
    }
    
    /// <summary>
    /// Only the home team's court players are checked, whichever side is human.
    /// </summary>
    bool buttonsAreVisible()
    {
        bool anyVisible = false;
        foreach (Player i in homeTeam.courtPlayers)
        {
            foreach (Button button in i.buttons)
            {
                anyVisible = anyVisible || button.visible;
            }
        }
        return anyVisible;
    }
   
    public void startInactivityClock()
    {
        m_inactivityClock.start();
    }
   
    /// <summary>
    /// True once the inactivity clock has expired; otherwise true only when GameSettings turns off
    /// both USE_BUTTONS and USE_HIT_SPHERES.
    /// </summary>
    public bool inactivePlayer()
    {
        bool isInactivePlayer = m_inactivityClock.isExpired();
       
        if( !isInactivePlayer )
        {
            isInactivePlayer = !GameSettings.USE_BUTTONS;
       
            if( isInactivePlayer )
            {
                isInactivePlayer = !GameSettings.USE_HIT_SPHERES;
            }
        }

        return isInactivePlayer;
    }
   
    public void setInactivePlayer()
    {
        m_inactivityClock.end();
    }
    #endregion
   
    #region phase methods
    /// <summary>
    /// Running means a controller exists and its state is the FirstPeriod, SecondPeriod or Overtime
    /// singleton.
    /// </summary>
    public bool isRunning()
    {
        bool running = (null != m_controller);
       
        if (running)
        {
            running = m_controller.state.Equals(FirstPeriod.instance());
       
            if (!running)
            {
                running = m_controller.state.Equals(SecondPeriod.instance());
            }
       
            if (!running)
            {
                running = m_controller.state.Equals(Overtime.instance());
            }
        }
       
        return running;
    }
   
    public bool isTraining()
    {
        return (STATE_TRAINING == m_phase);
    }
   
    public bool isInGame()
    {
        return m_isInGame;
    }
   
    public bool isTrainingInCourt()
    {
        return (STATE_TRAINING == m_phase);
    }
   
    /// <summary>
    /// True during training for any type other than TRAINING_3V3, and false outside training.
    /// </summary>
    public bool isSingleTraining()
    {
        bool result = isTraining();

        if (result)
        {
            result = (TRAINING_3V3 != m_trainingType);
        }

        return result;
    }

    public bool isPvp
    {
        get { return m_isPvp; }
        set { m_isPvp = value; }
    }
    
    public bool isClubPvp
    {
        get { return m_isClubPvp; }
        set { m_isClubPvp = value; }
    }

    public bool isPControl
    {
        get { return m_isPControl; }
        set { m_isPControl = value; }
    }
    #endregion
   
    /// <summary>
    /// Clears team state, the period and the boost count, but not statistics; beginNewGameMode
    /// clears those.
    /// </summary>
    public void reset()
    {
        m_period = 1;
        homeTeam.reset();
        awayTeam.reset();

        resetBoost();
    }

    public int boostNum
    {
        get { return m_boostNum; }
    }

    public void useBoost()
    {
        m_boostNum++;
    }

    public void resetBoost()
    {
        m_boostNum = 0;
    }

    double m_boostPercentage;

    public double boostPercentage
    {
        get { return m_boostPercentage; }
        set { m_boostPercentage = value; }
    }

    /// <summary>
    /// Walks the first playerCount 3D players from the game root. Each visible button of a human
    /// player must round to a 100 percent success rate: 0.996 rounds to 100 and passes, while 0.994
    /// rounds to 99 and returns false. With no visible buttons it returns true, and it needs a
    /// GameMain.
    /// </summary>
    public bool isBoostMaxed()
    {
        Player3D[] p3d = m_game.getRoot3D().player3Ds;
        int playerCount = m_game.getRoot3D().playerCount;

        for (int i = 0; i < playerCount; i++)
        {
            Player3D current = p3d[i];
            Player pl = current.getPlayer();

            if (pl.team.isHuman)
            {
                Button[] buttons = pl.buttons;
                for (int j = 0; j < buttons.Length; j++)
                {
                    Button ib = buttons[j];
                    if (ib.visible && pl.team.isHuman)
                    {
                        int rate = Mathf.RoundToInt((float)(ib.successRate * 100));
                        if (rate < 100)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
   
    /// <summary>
    /// Exchanges which basket each team attacks and sets isHome to the opposite of the team's fixed
    /// home status; resetSwap restores both.
    /// </summary>
    public void swapTeams()
    {
        Basket tempBasket = awayTeam.opposingBasket;

        awayTeam.opposingBasket = homeTeam.opposingBasket;
        homeTeam.opposingBasket = tempBasket;

        awayTeam.isHome = !awayTeam.isHomeTeam();
        homeTeam.isHome = !homeTeam.isHomeTeam();
    }

    /// <summary>
    /// Records that the match screen closed, then refreshes both teams' plays and reassigns
    /// cooldowns, as resetTeams does.
    /// </summary>
    public void matchScreenExited()
    {
        m_matchScreenClosed = true;
        m_homeTeam.updatePlay();
        m_awayTeam.updatePlay();
        m_cooldownManager.reassignCooldowns(m_homeTeam, m_awayTeam);
    }
   
    #region GETTERS/SETTERS
    public double realTimeInMatch
    {
        get { return m_realTimeInMatch; }
    }
   
    public double simTimeInMatch
    {
        get { return m_simTimeInMatch; }
    }
   
    /// <summary>
    /// Falls back to the away team whenever the home team is not human; the same test picks the AI
    /// team.
    /// </summary>
    public Team humanTeam
    {
        get { return m_homeTeam.isHuman ? m_homeTeam : m_awayTeam; }
    }
   
    public Team aiTeam
    {
        get { return m_homeTeam.isHuman ? m_awayTeam : m_homeTeam; }
    }
   
    public TimeBar timeBar
    {
        get { return m_timeBar; }
    }
   
    public int phase
    {
        get { return m_phase; }
    }
   
    public int period
    {
        get { return m_period; }
        set { m_period = value; }
    }
   
    public Team firstPossessionTeam
    {
        get { return m_firstPossessionTeam; }
        set { m_firstPossessionTeam = value; }
    }
    
    public bool waitingForPlayChoice
    {
        get { return m_waitingForPlayChoice; }
        set { m_waitingForPlayChoice = value; }
    }
    
    public bool waitingForActionChoice
    {
        get { return m_waitingForActionChoice; }
        set { m_waitingForActionChoice = value; }
    }
    
    public int trainingType
    {
        get { return m_trainingType; }
    }
    
    public int trainingState
    {
        get { return m_trainingState; }
        set { m_trainingState = value; }
    }
   
    public double trainingInterval
    {
        get { return m_trainingInterval; }
        set { m_trainingInterval = value; }
    }

    public bool instantThrowin
    {
        get { return m_instantThrowin; }
        set { m_instantThrowin = value; }
    }

    public bool matchScreenClosed
    {
        get { return m_matchScreenClosed; }
        set { m_matchScreenClosed = value; }
    }

    public double alphaInMatch
    {
        get { return m_alphaInMatch; }
        set { m_alphaInMatch = value; }
    }

    /// <summary>
    /// Simulation counts as running except while either team's controller is in TeamHuddle or the
    /// match controller is in StartMatch.
    /// </summary>
    public bool runningSim
    {
        get { return !((awayTeam.controller.state == TeamHuddle.instance() || homeTeam.controller.state == TeamHuddle.instance()) || (controller.state == StartMatch.instance())); }
    }
    #endregion
   
    /// <summary>
    /// Feedback is created only for players on a human team; each model is handed to the 3D root
    /// for display and also kept in the list so updateFeedback can advance it.
    /// </summary>
    public void spawnActionFeedback(Player p_player, string p_text, bool p_positive)
    {
        if (false == p_player.team.isHuman)
            return;
        
        ActionFeedbackModel feedbackModel = new ActionFeedbackModel(p_text, p_positive, this, p_player);
        m_game.getRoot3D().spawnActionFeedback(feedbackModel);
        m_actionFeedbackModels.push(feedbackModel);
    }
    
    /// <summary>
    /// Same as the overload above, but p_isExp is passed through to the feedback model.
    /// </summary>
    public void spawnActionFeedback(Player p_player, string p_text, bool p_positive,bool p_isExp)
    {
       if (false == p_player.team.isHuman)
            return;
       
       ActionFeedbackModel feedbackModel = new ActionFeedbackModel(p_text, p_positive, this, p_player, p_isExp);
       m_game.getRoot3D().spawnActionFeedback(feedbackModel);
       m_actionFeedbackModels.push(feedbackModel);
    }
    
    /// <summary>
    /// Finds the model by index and removes the entry at that index.
    /// </summary>
    public void removeFeedback(ActionFeedbackModel p_feedbackModel)
    {
        int i = ArrayUtilityGC.indexOf(m_actionFeedbackModels, p_feedbackModel);
        m_actionFeedbackModels.RemoveAt(i);
    }

    public void updateRubberBanding()
    {
    }
    
    /// <summary>
    /// Fills the bar and marks input. If a human-team player holds the ball, that team's active
    /// choice becomes Button.SKIP.
    /// </summary>
    public void skip()
    {
        m_timeBar.fill();
        userUsedInput = true;
        
        Player possesser = m_ball.owner;
        if ((possesser) && (possesser.team.isHuman))
        {
            possesser.team.activeChoice.name = Button.SKIP;
        }
    }
   
    /// <summary>
    /// Both teams, and then every player in both teams' allPlayers, are initialized before the
    /// probability factors are computed. The factors are computed only when both teams have a vo,
    /// using the PvP formula for PvP or club PvP and the PvE formula otherwise.
    /// </summary>
    public void init()
    {
        m_homeTeam.init();
        m_awayTeam.init();

        foreach (Player player in m_homeTeam.allPlayers)
        {
            player.init();
        }

        foreach (Player player in m_awayTeam.allPlayers)
        {
            player.init();
        }
        
        if (m_homeTeam.vo != null && m_awayTeam.vo != null)
        {
            if (this.m_isPvp || this.m_isClubPvp)
            {
                this.calculatePVPFactor();
            }
            else
            {
                this.calculatePVEFactor();
            }        
        }
    }

    /// <summary>
    /// For each of the first five court slots, the home player in slot i is paired with the away
    /// player in slot i, and only the home player's probFactor is written, so both teams need at
    /// least five court players. Each term adds only when the home side falls short: a shortfall of
    /// d below its base, times its coefficient c, adds d·c, and the rating term adds only when the
    /// away player is rated higher.
    /// </summary>
    void calculatePVEFactor()
    {
        if (ProbabilityValue.ENABLE)
        {
            for (int i = 0; i < 5; ++i)
            {
                PlayerVo vo = (m_homeTeam.courtPlayers[i] as Player).vo;
                PlayerVo vo2 = (m_awayTeam.courtPlayers[i] as Player).vo;

                // 팀 레벨 계산
                int teamLevelDiff = m_homeTeam.vo.level - ProbabilityValue.PVE_BASE_TEAM_LEVEL;
                float teamLevelFactor = (teamLevelDiff < 0) ? (-teamLevelDiff * ProbabilityValue.PVE_TEAM_LEVEL_COEF) : 0;

                // 플레이어 레벨 계산
                int playerLevelDiff = vo.level - ProbabilityValue.PVE_BASE_PLAYER_LEVEL;
                float playerLevelFactor = (playerLevelDiff < 0) ? (-playerLevelDiff * ProbabilityValue.PVE_PLAYER_LEVEL_COEF) : 0;

                // 티어 계산
                int RankDiff = vo.tier - ProbabilityValue.PVE_BASE_TIER;
                float rankFactor = (RankDiff < 0) ? (-RankDiff * ProbabilityValue.PVE_TIER_COEF) : 0;

                // 레이팅 계산
                int ratingDiff = (vo.rating - vo2.rating);
                float ratingFactor = (ratingDiff < 0) ? (-ratingDiff * ProbabilityValue.PVE_RATING_COEF) : 0;

                // 현재 상대보다 수치가 뒤떨어지면(나보다 상대의 수치가 커지면)
                float invFactor = teamLevelFactor + playerLevelFactor + rankFactor + ratingFactor;

                // A total below WATERSHED gives 1 minus the total; for example, a total of 0.1
                // gives 0.9. Any larger total gives DEFAULT_FACTOR.
                float factor = (invFactor < ProbabilityValue.WATERSHED) ? (1 - invFactor) : ProbabilityValue.DEFAULT_FACTOR;
                vo.probFactor = factor;
            }
        }
    }

    /// <summary>
    /// Has the same shape as the PvE formula, but each term compares the away value directly with
    /// the home value and adds only when the away value is higher; equal values add nothing.
    /// </summary>
    void calculatePVPFactor()
    {
        if (ProbabilityValue.ENABLE)
        {
            for (int i = 0; i < 5; ++i)
            {
                PlayerVo vo = (m_homeTeam.courtPlayers[i] as Player).vo;
                PlayerVo vo2 = (m_awayTeam.courtPlayers[i] as Player).vo;

                // 팀 레벨 계산
                int teamLevelDiff = m_awayTeam.vo.level - m_homeTeam.vo.level;
                float teamLevelFactor = (teamLevelDiff <= 0) ? 0 : (teamLevelDiff * ProbabilityValue.PVP_TEAM_LEVEL_COEF);

                // 플레이어 레벨 계산
                int playerLevelDiff = vo2.level - vo.level;
                float playerLevelFactor = (playerLevelDiff <= 0) ? 0 : (playerLevelDiff * ProbabilityValue.PVP_PLAYER_LEVEL_COEF);

                // 티어 계산
                int RankDiff = vo2.tier - vo.tier;
                float rankFactor = (RankDiff <= 0) ? 0 : (RankDiff * ProbabilityValue.PVP_TIER_COEF);

                // 레이팅 계산
                int ratingDiff = (vo2.rating - vo.rating);
                float ratingFactor = (ratingDiff <= 0) ? 0 : (ratingDiff * ProbabilityValue.PVP_RATING_COEF);

                // 현재 상대보다 수치가 뒤떨어지면(나보다 상대의 수치가 커지면)
                float invFactor = teamLevelFactor + playerLevelFactor + rankFactor + ratingFactor;

                float factor = (invFactor < ProbabilityValue.WATERSHED) ? (1 - invFactor) : ProbabilityValue.DEFAULT_FACTOR;
                vo.probFactor = factor;
            }
        }
    }

    void logTeamData(Team p_team)
    {
        Player player;
        PlayerVo vo;

        foreach (object o in p_team.courtPlayers)
        {
            player = o as Player;
            vo = player.vo;
        }
    }
   
    public GameMain game
    {
        get { return m_game; }
    }
   
    public DrillTracker drillTracker
    {
        get { return m_drillTracker; }
    }

    /// <summary>
    /// Returns the away team whenever the home team is not on offense.
    /// </summary>
    public Team getOffensiveTeam()
    {
        return (m_homeTeam.onOffense()) ? m_homeTeam : m_awayTeam;
    }

    public ResultData actionResult
    {
        get { return m_actionResult; }
        set { m_actionResult = value; }
    }

    /// <summary>
    /// True when under 1 minute 45 seconds of simulated time remain, assuming secondsSim runs from
    /// 0 to 59. For example, 1:30 gives true, 1:50 gives false and 0:59 gives true.
    /// </summary>
    public bool isLastChance()
    {
        return (m_gameClock.minutesSim < 2)
            && (m_gameClock.minutesSim < 1 || m_gameClock.secondsSim < 45);
    }

    public string getCooldowns()
    {
        return m_cooldownManager.serializeCooldown();
    }
   
    /// <summary>
    /// After parsing, the cooldowns are reassigned so both teams pick up the restored values.
    /// </summary>
    public void setCooldowns(string p_cooldowns)
    {
        m_cooldownManager.parseCooldown(p_cooldowns);
        m_cooldownManager.reassignCooldowns(m_homeTeam, m_awayTeam);
    }
}
