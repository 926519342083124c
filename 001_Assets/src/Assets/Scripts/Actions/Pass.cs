/*
 * Runs one player's pass as a shared, stateless action state driven by an ActionStateMachine.
 * enter switches the receiver to Receive and picks a chest, one-handed or behind-the-back
 * animation with its release point. It then either queues a pass command and a finish command, or
 * lets a nearby defender steal. The PASS message later launches the ball and FINISHED gives up
 * possession. Meanwhile execute keeps the passer facing the receiver until the ball has left, then
 * moves to nextState.
 */
using System;
using UnityEngine;

[Serializable]
public class Pass : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var go = true;
		var passer = p_stateMachine.player;
		var team = passer.team;
		// The team's chosen receiver; if it is the passer, there is nobody to pass to, so the
		// player goes back to dribbling.
		var receiver = team.receiver;
		if ( passer == receiver )
		{
			p_stateMachine.changeState( Dribble.instance() );
		}
		else
		{
			// A receiver still in its own Pass state is first sent a FINISHED message, addressed
			// from and to itself with zero delay, and only then switched to Receive.
			if ( receiver.actionController.state == instance() )
			{
				MessageDispatcher.getInstance().dipatch( 0, receiver.id, receiver.id, AnimationMessage.FINISHED, null );
			}
			receiver.actionController.changeState( Receive.instance() );
			var animationName = AnimationNames.CHEST_PASS;
			// Release point handed to PassCommand; it keeps the chest-pass value unless a
			// behind-the-back or one-handed variant replaces it below.
			double p_passRelease = 0.16f;
			if ( passer.team.onOffense( true ) && passer.skills.canBehindTheBackPass( passer ) && passer.playerIsInBehindTheBackRange( receiver ) )
			{
				var v1 = passer.cache;
				var v2 = passer.m_vector;
				v1.copy( receiver.position2D );
				v1.decrementBy( passer.position2D );
				v1.normalize();
				v2.copy( passer.team.opposingBasket.location );
				v2.decrementBy( passer.position2D );
				v2.normalize();
				// The sign of the 2D cross product of the unit directions to the receiver and to
				// the basket tells which side of the basket line the receiver is on. Both vectors
				// reuse the passer's scratch vectors cache and m_vector, overwriting them.
				var crossProd = v1.crossProduct( v2 );
				if ( crossProd < 0 )
				{
					animationName = AnimationNames.BEHIND_THE_BACK_PASS;
				}
				else
				{
					animationName = AnimationNames.BEHIND_THE_BACK_PASS_LEFT;
				}
				p_passRelease = 0.59f;
				// The skill is only spent when the match time bar is full, so a pass made with a
				// partial bar still uses the variant without consuming it.
				if ( passer.match.timeBar.fillPercent() >= 1 ) 
					passer.skills.useBehindTheBackPass();	
			}
			else if ( passer.team.onOffense( true ) && passer.skills.canOneHandedPass( passer ) )
			{
				animationName = AnimationNames.ONE_HANDED_PASS;
				p_passRelease = 0.4f;
				if ( passer.match.timeBar.fillPercent() >= 1 ) 
					passer.skills.useOneHandedPass();
			}
			var didSteal = false;
			// A steal is tried only when the pass roll fails, the steal roll succeeds (go is
			// always true, so this tests for true) and the time bar is full. The defender must
			// also exist and be in range.
			if ( !ProbabilityCalculator.instance().passSuccess( passer ) && ProbabilityCalculator.instance().stealSuccess( passer ) == go && passer.match.timeBar.fillPercent() >= 1 )
			{
				var stealPlayer = default(Player);
				stealPlayer = team.closestStealingDefender( passer );
				if ( stealPlayer != null && stealPlayer.inStealRange( passer ) )
				{
					// Only a finish command is queued on a steal, so this animation carries no
					// pass release.
					var p_commandThings = new PriorityQueue();
					p_commandThings.enqueue( new FinishedCommand( passer.id ) );
					passer.startAnimation( animationName, p_commandThings, false ,true , true );
					stealPlayer.steal();
					didSteal = true;
				}
			}
			if ( !didSteal )
			{
				var p_commandThings = new PriorityQueue();
				p_commandThings.enqueue( new PassCommand( passer.id, p_passRelease ) );
				p_commandThings.enqueue( new FinishedCommand( passer.id ) );
				passer.startAnimation( animationName, p_commandThings, false ,true , true );
			}
			// Set on both paths, so the passer repositions after the pass unless a later
			// CHANGE_POSITION or IDLE message replaces it.
			p_stateMachine.nextState = ChangePosition.instance();

			//Tutorial Updates
			if (TutorialController.isStatus(Tutorial.FirstMatch) && TutorialController.skipFlag == 2)
			{
				TutorialController.skipFlag = 3;
				TutorialController.run();
			}
		}
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		var receiver = player.team.receiver;
		if ( receiver )
		{
			// Behind-the-back passes look sideways. The direction to the receiver is rotated by a
			// fixed angle, negated for the left variant and offset from the player's position to
			// form a look-at point, so the two variants turn opposite ways.
			if ( AnimationNames.BEHIND_THE_BACK_PASS == player.animation.name || AnimationNames.BEHIND_THE_BACK_PASS_LEFT == player.animation.name )
			{
				var v = player.cache;
				v.copy( receiver.position2D );
				v.decrementBy( player.position2D );
				v.rotate( -1.5707964f );
				if ( AnimationNames.BEHIND_THE_BACK_PASS_LEFT == player.animation.name )
				{
					v.scaleBy( -1 );
				}
				v.incrementBy( player.position2D );
				player.lookAt( v, p_alpha );
			}
			else
			{
				player.rotateHeadingTowardsTarget( receiver.position2D, p_alpha );
			}
		}
		// Leaves only once the ball has been released and the current animation reports zero
		// progress. nextState is ChangePosition from enter unless a message replaced it.
		if ( !player.hasBall() && player.animation.percentageComplete == 0 )
		{
			p_stateMachine.changeToNextState();
			return;
		}
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.steering.arriveOff();
	}

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		var handled = true;
		var player = p_stateMachine.player;
		var type = p_msg.type;
		// These ball and action-state messages return false with no other effect.
		if ( type == AnimationMessage.JUMP_BALL || type == AnimationMessage.PASS_BALL_STATE || type == AnimationMessage.DUNK_BALL_STATE || type == AnimationMessage.ALLEY_OOP_STATE || type == AnimationMessage.BLOCK_BALL_STATE || type == AnimationMessage.STEAL_BALL_STATE || type == AnimationMessage.STEAL || type == AnimationMessage.SHOOT_BALL_STATE )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.PASS )
		{
			// Only a passer still holding the ball launches it; otherwise this branch returns
			// true.
			if ( player.hasBall() )
			{
				// The intercept point is computed before the roll and before receivingPosition is
				// read for the ball's flight.
				player.team.calculateInterceptPoint();
				var success = ProbabilityCalculator.instance().passSuccess( player );
				var receiver = player.team.receiver;
				// When the receiver is on the other team, the pass is marked successful regardless
				// of the roll.
				if ( receiver.team != player.team )
				{
					success = true;
				}
				// One-handed and chest animations both launch as Ball.CHEST_PASS; only the two
				// behind-the-back animations have their own ball pass types.
				if ( AnimationNames.BEHIND_THE_BACK_PASS == player.animation.name )
				{
					player.match.ball.pass( success, Ball.BEHIND_THE_BACK_PASS, player.team.receivingPosition );
				}
				else if ( AnimationNames.BEHIND_THE_BACK_PASS_LEFT == player.animation.name )
				{
					player.match.ball.pass( success, Ball.BEHIND_THE_BACK_PASS_LEFT, player.team.receivingPosition );
				}
				else
				{
					player.match.ball.pass( success, Ball.CHEST_PASS, player.team.receivingPosition );
				}
				player.match.ball.lastPasser = player;
				player.animation.setAttached( false );
				handled = false;
			}
			return handled;
		}
		else if ( type == AnimationMessage.FINISHED )
		{
			player = p_stateMachine.player;
			// FINISHED drops possession; with shouldGiveAndGo set, the passer then heads for the
			// net.
			p_stateMachine.changePossessionStatus( false );
			if ( p_stateMachine.player.shouldGiveAndGo )
			{
				player.approachNet();
			}
			handled = false;
			return handled;
		}
		else if ( type == AnimationMessage.CHANGE_POSITION )
		{
			p_stateMachine.nextState = ChangePosition.instance();
			handled = false;
			return handled;
		}
		else if ( type == AnimationMessage.IDLE )
		{
			p_stateMachine.nextState = IdleAction.instance();
			handled = false;
			return handled;
		}
		else
		{
			return handled;
		}
		return handled;
	}

	public virtual object isInteruptable { get { return true; } }

	/// <summary>
	/// Lazily creates one instance shared by every state machine. The class has no per-player
	/// fields, so all player data comes through the state machine, and checks like state ==
	/// instance() compare by reference.
	/// </summary>
	public static ActionState instance ()
	{
		if ( null == s_instance )
		{
			s_instance = new Pass();
		}
		return s_instance;
	}

	/// <summary>
	/// Drops the shared instance so the next instance() call builds a new one. A machine still
	/// holding the old object no longer matches instance() in reference checks.
	/// </summary>
	public static void releaseInstance ()
	{
		if ( null != s_instance )
		{
			s_instance = null;
		}
	}
}
