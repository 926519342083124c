/*
 * Runs one player's current action state. update and handleMessage pass straight to the state
 * object. changeState runs the old state's exit, resets the player's timeInState and runs the new
 * state's enter. A pending nextState lets a state name its successor for later. Finishing and
 * possession changes go on to the player's controller and the team's phase controller.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ActionStateMachine
{
    public ActionStateMachine(Player p_model)
    {
        // Assigned before the first changeState, which writes m_player.timeInState.
        m_player = p_model;
        changeState(IdleAction.instance());
    }

    private ActionState m_state;
    private ActionState m_nextState;
    private Player m_player;
    public virtual void update(double p_alpha)
    {
        m_state.execute(this, p_alpha);
    }

    public virtual bool handleMessage(GameMessage p_msg)
    {
        bool retVal = true;
        retVal = m_state.handleMessage(p_msg, this);
        return retVal;
    }

    public virtual void changeState(ActionState p_state)
    {
        // On the constructor's first call m_state is still null, so no exit runs then.
        if (!RuntimeServices.EqualityOperator(null, m_state))
        {
            m_state.exit(this);
        }

        m_player.timeInState = 0;
        m_state = p_state;
        if (!RuntimeServices.EqualityOperator(null, m_state))
        {
            // enter may itself call changeState, as AlleyoopPass does when it switches straight to
            // Dribble, so the state in force afterwards can differ from p_state.
            m_state.enter(this);
        }
    }

    public virtual bool changeToNextState()
    {
        if (m_nextState != null)
        {
            ActionState state = m_nextState;
            // Cleared before the switch so the entered state can store a new successor, as
            // Alleyoop.enter does.
            m_nextState = null;
            changeState(state);
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void finished()
    {
        m_player.controller.actionFinished();
        return;
    }

    public virtual void changePossessionStatus(bool p_hasBall)
    {
        player.team.phaseController.switchPlayerState(player, p_hasBall);
        return;
    }

    public virtual void updateHome(bool p_hasBall)
    {
        player.team.phaseController.updateHome(player, p_hasBall);
        return;
    }

    public virtual ActionState nextState
    {
        get
        {
            return m_nextState;
        }

        set
        {
            ActionState p_state = value;
            m_nextState = p_state;
        }
    }

    public virtual ActionState state
    {
        get
        {
            return m_state;
        }
    }

    public virtual Player player
    {
        get
        {
            return m_player;
        }
    }
}
