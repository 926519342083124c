/*
 * A per-player state machine that holds the current PlayerState, picked by name from the factory
 * table, and forwards update ticks to it. Incoming messages go first to the current state. Only
 * when the state returns true does the machine inspect the message type, mostly switching the
 * player's action controller to a shared action instance, or changing its own state by name. The
 * constructor loads the table before entering "Idle", and destroy clears the table, so no state
 * change works after it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerStateMachine
{
	/// <summary>
	/// Becomes null when changeState is given a name missing from the table; update and
	/// actionFinished then throw.
	/// </summary>
	private PlayerState m_state;

	/// <summary>
	/// Queued state name, consumed and cleared by changeToNextState.
	/// </summary>
	private string m_nextState;

	private Player m_player;

	private Hashtable m_states;

	/// <summary>
	/// Reset to zero on every state change and incremented once per finished action.
	/// </summary>
	private int m_actionsCompleted;

	public virtual PlayerState state => m_state;

    public virtual Player player => m_player;

    public virtual string nextState
    {
        get
        {
            return m_nextState;
        }
        set
        {
            m_nextState = value;
        }
    }

    /// <summary>
    /// The table must be loaded before changeState("Idle"), because changeState looks the name up
    /// in it and also calls updateModifiers on the player.
    /// </summary>
    public PlayerStateMachine(Player p_model)
	{
		m_states = PlayerStateFactory.getStates();
		m_player = p_model;
		changeState("Idle");
	}

	public virtual void destroy()
	{
		m_states = null;
	}

	public virtual void update(double p_alpha)
	{
		m_state.execute(this, p_alpha);
	}

	/// <summary>
	/// Returns false whenever a type below matches; otherwise it returns the current state's own
	/// result.
	/// </summary>
	public virtual bool handleMessage(GameMessage p_msg)
	{
        bool flag = true;
        bool flag2 = true;
        flag2 = m_state.handleMessage(p_msg, this);
        // flag is always true, so this branch runs only when the current state's handleMessage
        // returned true.
        if (flag2 == flag)
        {
            int type = p_msg.type;
            if (type == AnimationMessage.STEAL_BALL_STATE)
            {
                // The message is consumed even when the team is on offense and no steal starts.
                if (!m_player.team.onOffense())
                {
                    m_player.actionController.changeState(ManToManSteal.instance());
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.ALLEY_OOP_STATE)
            {
                m_player.team.receiver = (p_msg.extraInfo as Player);
                PlayerActionController actionController = m_player.actionController;
                actionController.changeState(AlleyoopPass.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.PASS_BALL_STATE)
            {
                m_player.team.receiver = (p_msg.extraInfo as Player);
                PlayerActionController actionController = m_player.actionController;
                actionController.changeState(Pass.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.BLOCK_BALL_STATE)
            {
                if (!m_player.team.onOffense())
                {
                    m_player.actionController.changeState(ManToManBlock.instance());
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.SHOOT_BALL_STATE)
            {
                // Takes a jump shot when the team is not on offense (called with true) and the
                // goal distance exceeds 30% of court width; with a width of 50, that means beyond
                // 15. Otherwise it checks hook shot, then fadeaway, and falls back to a jump shot.
                if (!m_player.team.onOffense(true) && !(m_player.distanceToGoalHeuristic() <= Court.COURT_WIDTH * 0.3f))
                {
                    m_player.actionController.changeState(JumpShot.instance());
                }
                else if (m_player.willHookShot())
                {
                    m_player.actionController.changeState(HookShot.instance());
                }
                else if (m_player.willFadeaway())
                {
                    m_player.actionController.changeState(Fadeaway.instance());
                }
                else
                {
                    m_player.actionController.changeState(JumpShot.instance());
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.FAKE_SHOT_STATE)
            {
                m_player.actionController.changeState(FakeShot.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.DUNK_BALL_STATE)
            {
                m_player.actionController.changeState(Dunk.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION)
            {
                m_player.actionController.changeState(ManToManChangePosition.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.INSTANT_MOVE)
            {
                // Teleports the player to the home location, then bump() is called on the copied
                // position.
                player.position2D.copy(player.homeLocation);
                player.bump();
                flag2 = false;
            }
            else if (type == AnimationMessage.CHANGE_POSITION_RUN_BACKWARDS)
            {
                // The guard avoids re-entering an action that is already running.
                if (!RuntimeServices.EqualityOperator(player.actionController.state, ChangePositionRunBackwards.instance()))
                {
                    player.actionController.changeState(ChangePositionRunBackwards.instance());
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.CHANGE_POSITION)
            {
                if (!RuntimeServices.EqualityOperator(player.actionController.state, ChangePosition.instance()))
                {
                    player.actionController.changeState(ChangePosition.instance());
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.JUMP_BALL)
            {
                m_player.actionController.changeState(JumpBallPlayer.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.IDLE)
            {
                // An action that cannot be interrupted is left running, and IdleAction is queued
                // on the action controller instead.
                if (RuntimeServices.ToBool(m_player.actionController.state.isInteruptable))
                {
                    if (!RuntimeServices.EqualityOperator(player.actionController.state, IdleAction.instance()))
                    {
                        m_player.actionController.changeState(IdleAction.instance());
                    }
                }
                else
                {
                    m_player.actionController.nextState = IdleAction.instance();
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.RACE)
            {
                if (!RuntimeServices.EqualityOperator(m_player.actionController.state, Race.instance()))
                {
                    player.actionController.changeState(Race.instance());
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.COLLECT_BALL_STATE)
            {
                // The team is switched to inbound before this player's own state moves to
                // "InboundA".
                player.team.changeToInbound();
                changeState("InboundA");
                flag2 = false;
            }
            else if (type == AnimationMessage.COLLECT_BALL_THROW_IN_STATE)
            {
                player.team.changeToThrowin();
                changeState("Throwin");
                flag2 = false;
            }
            else if (type == AnimationMessage.SINGLE_TRAINING_INBOUND_STATE)
            {
                changeState("SingleTrainingInbound");
                flag2 = false;
            }
            else if (type == AnimationMessage.SINGLE_TRAINING_IDLE_STATE)
            {
                changeState("SingleTrainingIdle");
                flag2 = false;
            }
            else if (type == AnimationMessage.TRAINING_INBOUND_STATE)
            {
                changeState("TrainingInbound");
                flag2 = false;
            }
            else if (type == AnimationMessage.DRIVE_INTERCEPT_FAIL_STATE)
            {
                m_player.actionController.changeState(DefensiveDelay.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.DRIVE_INTERCEPT_STATE)
            {
                m_player.actionController.changeState(DriveInterception.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.SUGGEST_STATE)
            {
                // If extraInfo is not a string, p_state is null and the Hashtable lookup in
                // changeState throws ArgumentNullException.
                string p_state = p_msg.extraInfo as string;
                changeState(p_state);
                flag2 = false;
            }
            else if (type == AnimationMessage.MAN_TO_MAN_SWAP)
            {
                if (RuntimeServices.ToBool(m_player.actionController.state.isInteruptable))
                {
                    m_player.actionController.changeState(ManToManInterpose.instance());
                }
                else
                {
                    m_player.actionController.nextState = ManToManInterpose.instance();
                }
                flag2 = false;
            }
            else if (type == AnimationMessage.FAST_BREAK_STATE)
            {
                // Dribble is entered before fastBreak() is called on the player.
                m_player.actionController.changeState(Dribble.instance());
                m_player.fastBreak();
                flag2 = false;
            }
            else if (type == AnimationMessage.DRIVE_STATE)
            {
                m_player.actionController.changeState(DriveAction.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.LAYUP_STATE)
            {
                m_player.actionController.changeState(Layup.instance());
                flag2 = false;
            }
            else if (type == AnimationMessage.REBOUND_STATE)
            {
                m_player.actionController.changeState(ReboundAction.instance());
                flag2 = false;
            }
        }

        return flag2;
	}


	/// <summary>
	/// Sends SUGGEST_STATE to this same player with zero delay, so the change goes through
	/// handleMessage and the current state sees it first.
	/// </summary>
	public virtual void suggestState(string p_state)
	{
		MessageDispatcher instance = MessageDispatcher.getInstance();
		instance.dipatch(0.0, m_player.id, m_player.id, AnimationMessage.SUGGEST_STATE, p_state);
	}

	/// <summary>
	/// Exits the old state, then looks up, updates modifiers, resets the counter and enters. Naming
	/// the current state exits and re-enters the same object. An unknown name leaves m_state null
	/// and skips enter.
	/// </summary>
	public virtual void changeState(string p_state)
	{
		if (null != m_state)
		{
			m_state.exit(this);
		}
		m_state = (PlayerState)m_states[p_state];
		m_player.updateModifiers();
		m_actionsCompleted = 0;
		if (null != m_state)
		{
			m_state.enter(this);
		}
	}

	/// <summary>
	/// The queue is cleared before changeState, so a new state's enter can queue another name
	/// without it being wiped. Returns true only when a name was queued.
	/// </summary>
	public virtual bool changeToNextState()
	{
		if (!string.IsNullOrEmpty(m_nextState))
		{
			string p_state = m_nextState;
			m_nextState = null;
			changeState(p_state);
			return true;
		}
		return false;
	}

	/// <summary>
	/// m_state must be non-null; the current state decides the next action right after the count
	/// rises.
	/// </summary>
	public virtual void actionFinished()
	{
		m_actionsCompleted++;
		m_state.chooseNewAction(this);
	}


}
