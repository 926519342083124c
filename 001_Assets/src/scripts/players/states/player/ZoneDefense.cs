/*
 * Zone defense: each defender guards the area within ZoneDefenseSize of its home location. Every
 * tick, steerToHome drops a defense target that has strayed outside the zone, looks for an
 * opponent inside the zone when there is no target or the current target is double-teamed, and
 * sends the player home when no target remains. chooseNewAction picks the movement for the
 * situation: running forward or backwards home when outside the zone, ChangePosition when inside
 * the zone but more than 2 units from home with no target, otherwise ManToManIdle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ZoneDefense : PlayerStateBase
{
    [NonSerialized] public static string name = "ZONE_DEFENSE";
    private bool m_firstAction;

    public override string rulesFileName()
    {
        return "ZoneDefense";
    }

    public override void enter(PlayerStateMachine p_stateMachine)
    {
        var t = this;
        Player player = p_stateMachine.player;
        m_firstAction = true;
        t.steerToHome(p_stateMachine);

        // The action is picked on entry only when the current action can be interrupted and the
        // player is not stealing or intercepting.
        if (RuntimeServices.ToBool(player.actionController.state.isInteruptable) && !player.isStealing() && !player.isIntercepting())
        {
            this.chooseNewAction(p_stateMachine);
        }
    }

    public override void execute(PlayerStateMachine p_stateMachine, double p_alpha)
    {
        var t = this;
        t.steerToHome(p_stateMachine);
    }


    private void steerToHome(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        // Read from game settings on every call. Example: a size of 8 drops targets beyond 9 units
        // from home and admits opponents closer than 8.
        double zoneDefenseSize = GameSettings.instance().getProperty("ZoneDefenseSize");
        Ball ball = player.match.ball;
        Vector2D homeLocation = player.homeLocation;
        // Release is considered only while someone owns the ball, this player does not have it,
        // the target is neither driving nor shooting, and the player is not stealing or
        // intercepting.
        if (player.defenseTarget && player.defenseTargetNotDriving () && !player.isStealing () && !player.defenseTarget.isShooting() && ball.isOwned() && !player.hasBall() && !player.isIntercepting())
        {
            double distanceToTarget = player.defenseTarget.distanceToPoint(player.homeLocation);
            if (distanceToTarget > zoneDefenseSize + 1)
            {
                player.defenseTarget = null;
                // Re-plans at once only when the player is already changing position; otherwise
                // the check at the end of this method handles the return home.
                if (player.isInChangingPositionState())
                {
                    player.steeringTarget = homeLocation;
                    this.chooseNewAction(p_stateMachine);
                }
            }
        }
        bool ballPossessor = false;
        bool ballPossessorHasDefenders = false;
        Player possessor = null;
        if (ball.isOwned())
        {
            possessor = ball.owner;
            // The player counts as matched to the ball handler when they share a position value;
            // if that handler has no defenders, only the handler is considered below.
            if (player.position == possessor.position)
            {
                ballPossessor = true;
                if (possessor.defenders.length > 0)
                    ballPossessorHasDefenders = true;
            }
        }
        // Searches for a target when there is none or the current one has more than one defender;
        // opponents at or beyond ZoneDefenseSize from home are skipped.
        if (!player.defenseTarget || player.defenseTarget.numberOfDefenders() > 1)
        {
            foreach (Player opposingPlayer in player.team.opposingTeam.courtPlayers)
            {
                if (ballPossessor && !ballPossessorHasDefenders && opposingPlayer != possessor)
                        continue;
                if (opposingPlayer.distanceToPoint(homeLocation) >= zoneDefenseSize)
                    continue;
                if (player.defenseTarget && opposingPlayer.numberOfDefenders() < player.defenseTarget.numberOfDefenders())
                {
                    player.defenseTarget = opposingPlayer;
                }
                else
                {
                    player.defenseTarget = opposingPlayer;
                }
            }
        }
        // Without a target, a player who is more than 2 units from home, not already moving and
        // interruptible walks back home.
        if (!player.defenseTarget && !player.isInChangingPositionState() && player.distanceToPoint(player.homeLocation) > 2
            && RuntimeServices.ToBool(player.actionController.state.isInteruptable) && !player.isStealing() && !player.isIntercepting())
        {
            player.steeringTarget = homeLocation;
            this.chooseNewAction(p_stateMachine);
        }
    }

    public override void exit(PlayerStateMachine p_stateMachine)
    {
    }

    public override void chooseNewAction(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        double zoneDefenseSize = GameSettings.instance().getProperty("ZoneDefenseSize");
        Player ballOwner = player.match.ball.owner;
        // The LOOK_AT_TARGET vector is overwritten with the ball position, so the defender faces
        // the ball.
        Vector2D ballLocation = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
        ballLocation.copy(player.match.ball.location);
        if (player.distanceToPoint(player.homeLocation) > zoneDefenseSize)
        {
            // Compares the player's distance to the opposing team's target basket with the ball
            // owner's distance to its goal, and runs forward only when the player is farther away.
            if (ballOwner && player.distanceToGoalHeuristic(player.team.opposingTeam.opposingBasket) > ballOwner.distanceToGoalHeuristic())
            {
                player.steeringTarget = player.homeLocation;
                player.actionController.changeState(ChangePosition.instance());
            }
            else
            {
                player.steeringTarget = player.homeLocation;
                // Skips the switch when already running backwards, so that state is not restarted.
                if (!RuntimeServices.EqualityOperator((object)player.actionController.state, (object)ChangePositionRunBackwards.instance()))
                {
                    player.actionController.changeState(ChangePositionRunBackwards.instance());
                }
            }
        }
        else if (player.defenseTarget == null && player.distanceToPoint(player.homeLocation) > 2)
        {
            player.steeringTarget = player.homeLocation;
            player.actionController.changeState(ChangePosition.instance());
        }
        else
        {
            // Inside the zone, with a target or close to home, the player idles in the man-to-man
            // stance.
            p_stateMachine.player.actionController.changeState(ManToManIdle.instance());
        }
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        var handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
