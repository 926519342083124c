/// <summary>
/// Three match-level states drive a MatchStateMachine between idle, training and the start of play,
/// each reached through a lazily created shared instance. SidelineIdle and TrainingIdle, on enter,
/// mark training as exited, move both team controllers to a team state, reset the ball for a period
/// and hide it, then wait for messages. MATCH_BEGIN moves either of them to StartMatch, and
/// TrainingIdle also moves to SidelineIdle on a drill-end message. StartMatch prepares the period,
/// stops the clock, fills the time bar and shows the ball, then polls on every update until the
/// match screen is flagged closed. releaseInstance drops a shared instance so the next instance()
/// call builds a fresh one.
/// </summary>
[System.Serializable]
public class SidelineIdle : MatchState
{
	[System.NonSerialized]
	private static MatchState s_instance;

	public override void enter(MatchStateMachine p_stateMachine)
	{
		p_stateMachine.model.trainingState = Match.EXIT_TRAINING;
		// Both teams go to the Sideline team state, whereas TrainingIdle sends them to Home.
		p_stateMachine.model.homeTeam.controller.changeState(Sideline.instance());
		p_stateMachine.model.awayTeam.controller.changeState(Sideline.instance());
		p_stateMachine.model.ball.setupForPeriod();
		p_stateMachine.model.ball.visible = false;
	}

	public override bool handleMessage(GameMessage p_msg, MatchStateMachine p_stateMachine)
	{
		bool flag = false;
		int type = p_msg.type;
		if (type == MatchMessage.MATCH_BEGIN)
		{
			p_stateMachine.changeState(StartMatch.instance());
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Lazily creates the single instance on first call and returns that same object afterwards, so
	/// all machines share it.
	/// </summary>
	public static MatchState instance()
	{
		if (null == s_instance)
		{
			s_instance = new SidelineIdle();
		}
		return s_instance;
	}

	public static void releaseInstance()
	{
		if (null != s_instance)
		{
			s_instance = null;
		}
	}
}

[System.Serializable]
public class StartMatch : MatchState
{
	[System.NonSerialized]
	private static MatchState s_instance;

	[System.NonSerialized]
	private static double LOADING_ALPHA = 180.0;

	public override void enter(MatchStateMachine p_stateMachine)
	{
		Match match = p_stateMachine.model;
		match.setupForPeriod();
		match.gameClock.stop();
		match.timeBar.fill();
		match.ball.visible = true;
		// Cleared here so execute waits for some other code to set it true; until then the machine
		// stays in StartMatch.
		match.matchScreenClosed = false;
	}

	public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
	{
		Match match = p_stateMachine.model as Match;
		if (match.matchScreenClosed)
		{
			// Period 1 and any period other than 2 (for example 0 or 3) go to MatchTipOff; only
			// period 2 goes to SecondPeriod.
			if (match.period == 1)
			{
				p_stateMachine.changeState(MatchTipOff.instance());
			}
			else if (match.period == 2)
			{
				p_stateMachine.changeState(SecondPeriod.instance());
			}
			else
			{
				p_stateMachine.changeState(MatchTipOff.instance());
			}
		}
	}

	public override void exit(MatchStateMachine p_stateMachine)
	{
	}

	public static MatchState instance()
	{
		if (null == s_instance)
		{
			s_instance = new StartMatch();
		}
		return s_instance;
	}

	public static void releaseInstance()
	{
		if (null != s_instance)
		{
			s_instance = null;
		}
	}
}

[System.Serializable]
public class TrainingIdle : MatchState
{
    [System.NonSerialized]
    private static MatchState s_instance;

    public override void enter(MatchStateMachine p_stateMachine)
    {
        p_stateMachine.model.trainingState = Match.EXIT_TRAINING;
        p_stateMachine.model.homeTeam.controller.changeState(Home.instance());
        p_stateMachine.model.awayTeam.controller.changeState(Home.instance());
        p_stateMachine.model.ball.setupForPeriod();
        p_stateMachine.model.ball.visible = false;
    }

    public override bool handleMessage(GameMessage p_msg, MatchStateMachine p_stateMachine)
    {
        bool flag = false;
        int type = p_msg.type;
        // On drill end the message reports false even though the state changes.
        if (type == MatchMessage.TRAINING_DRILLEND)
        {
            p_stateMachine.changeState(SidelineIdle.instance());
        }
        else if (type == MatchMessage.MATCH_BEGIN)
        {
            UnityEngine.Debug.Log("MatchState.Initialize: MATCH_BEGIN received.");
            p_stateMachine.changeState(StartMatch.instance());
            flag = true;
        }
        return flag;
    }
    public static MatchState instance()
    {
        if (s_instance == null)
        {
            s_instance = new TrainingIdle();
        }
        return s_instance;
    }
    public static void releaseInstance()
    {
        if (s_instance != null)
        {
            s_instance = null;
        }
    }
}
