/*
 * Positions players who are not taking the throw-in. The first interruptible execute, unless the
 * player is receiving, places the player's home relative to the throw-in point. On one side of the
 * court that means mirroring home toward the throw-in and advancing to the offensive play
 * position; on the other, only the point guard moves, to the throw-in spot. The player then walks,
 * jogs or runs there by a roll weighted by aggressiveness. While the match runs, a player already
 * changing position is upgraded to the full ChangePosition state when behind the ball, or when the
 * ball is within half a court width of the basket.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ThrowinMove : PlayerStateBase
{
    [NonSerialized] public static string name = "THROWIN_MOVE_STATE";
    /// <summary>
    /// Reset on each entry so the first interruptible execute places the player exactly once.
    /// </summary>
    private bool m_firstAction;

    public ThrowinMove()
        : base()
    {
        m_firstAction = true;
    }

    public override string rulesFileName()
    {
        return "ThrowinMove";
    }

    public override void enter(PlayerStateMachine p_stateMachine)
    {
        m_firstAction = true;
    }

    public override void execute(PlayerStateMachine p_stateMachine, double p_alpha) {
        Player player = p_stateMachine.player;
        Ball ball = player.match.ball;
        // Since && binds tighter than ||, this holds either for a first action that is
        // interruptible and not in Receive, or for any benched player who is not dunking. The
        // second case can repeat on every tick.
        if (m_firstAction && !RuntimeServices.EqualityOperator(p_stateMachine.player.actionController.state, (object)Receive.instance()) && RuntimeServices.ToBool(p_stateMachine.player.actionController.state.isInteruptable) || player.isBenched() && !player.isDunking())
        {
            chooseNewAction(p_stateMachine);        // Start executing state
            m_firstAction = false;
        }
        // Skips players already in ChangePosition itself, so the state is not restarted.
        if (player.match.isRunning() && !player.isBenched() && !RuntimeServices.EqualityOperator((object)player.actionController.state, (object)ChangePosition.instance())
            && player.isInChangingPositionState()){
            double distanceFromBallToBasket = ball.distanceHeurToHoop(player.team.opposingBasket);
            // Example: with a half-court width of 47, the ball at 40 from the hoop triggers the
            // switch whatever the player's distance.
            if (player.distanceToGoalHeuristic() > distanceFromBallToBasket || distanceFromBallToBasket < Court.COURT_WIDTH * 0.5f)
            {
                player.actionController.changeState(ChangePosition.instance());
            }
        }
    }

    private void getClosestPositionForGuard(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        Ball ball = player.match.ball;
        if (ArrayUtilityGC.indexOf(player.team.courtPlayers, (object) player) == PlayerPositions.POINT_GUARD)
        {
            Player pointGuard = player;
            pointGuard.homeLocation = ball.throwInLocation;
            if (!(pointGuard.homeLocation.y >= 1))
                pointGuard.homeLocation.y = pointGuard.homeLocation.y + 15;
            else if (!(pointGuard.homeLocation.y <= Court.COURT_HEIGHT - 1))
                pointGuard.homeLocation.y = pointGuard.homeLocation.y - 15;
            if (!(pointGuard.homeLocation.x >= 1))
                pointGuard.homeLocation.x = pointGuard.homeLocation.x + 15;
            else if (!(pointGuard.homeLocation.x <= Court.COURT_WIDTH - 1))
                pointGuard.homeLocation.x = pointGuard.homeLocation.x - 15;
            pointGuard.steeringTarget = pointGuard.homeLocation;
        }
    }

    private void getClosestPosition(PlayerStateMachine p_stateMachine)
    {
        var t = this;
        Player player = p_stateMachine.player;
        if (t.shouldUseMirrorLocation(player))
        {
            t.mirrorPlayerHome(player);
        }
        if(t.shouldUseHorizontalMirror(player))
        {
            t.horizontallyMirrorPlayerHome(player);
        }
        player.steeringTarget = player.homeLocation;
    }

    private void horizontallyMirrorPlayerHome(Player p_player)
    {
        p_player.homeLocation.y = 50-p_player.homeLocation.y;
    }

    private bool shouldUseHorizontalMirror(Player p_player){
        // Compares the throw-in's y with the home y mirrored about 50 and with the home y itself,
        // after truncating both distances to int. Example: home y 10 and throw-in y 45 give 5
        // against 35, so the mirror is used.
        Match match = p_player.match;
        float distFromDefaultPosition = (match.ball.throwInLocation.y - (50-p_player.homeLocation.y));
        int distAsIntFromDefault = (int)Mathf.Abs(distFromDefaultPosition);
        distFromDefaultPosition = (match.ball.throwInLocation.y - p_player.homeLocation.y);
        int distAsIntFromHorizontalMirror = (int)Mathf.Abs(distFromDefaultPosition);
        return distAsIntFromDefault < distAsIntFromHorizontalMirror;
    }

    public virtual bool shouldUseMirrorLocation(Player p_player){
        // Same test on x about 94. Example: home x 20 and throw-in x 80 give 6 against 60, so the
        // mirror is used.
        Match match = p_player.match;
        float distFromDefaultPosition = (match.ball.throwInLocation.x - (94 - p_player.homeLocation.x));
        int distAsIntFromDefault = (int)Mathf.Abs(distFromDefaultPosition);
        distFromDefaultPosition = (match.ball.throwInLocation.x - p_player.homeLocation.x);
        int distAsIntFromMirror = (int)Mathf.Abs(distFromDefaultPosition);
        return distAsIntFromDefault < distAsIntFromMirror;
    }

    public virtual void mirrorPlayerHome(Player p_player)
    {
        if (p_player.homeLocation.x > Court.COURT_WIDTH * 0.5f)
            p_player.homeLocation.x -= Court.COURT_WIDTH * 0.5f;
        else
            p_player.homeLocation.x += Court.COURT_WIDTH * 0.5f;
        p_player.homeLocation.y = Court.COURT_HEIGHT - p_player.homeLocation.y;
    }

    public override void exit(PlayerStateMachine p_stateMachine)
    {
    }

    public override void chooseNewAction(PlayerStateMachine p_stateMachine)
    {
        var t = this;
        Player player = p_stateMachine.player;
        t.setThrowinPosition(p_stateMachine);
        Vector2D lookAtTarget = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
        lookAtTarget.copy(p_stateMachine.player.match.ball.location);
        if (player.atTarget(1f))
        {
            player.actionController.changeState(IdleAction.instance());
        }
        else
        {
            double aggressiveness = player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
            // Thresholds shrink as aggressiveness grows. Example: aggressiveness 2 walks below
            // 0.1, jogs from 0.1 to 0.25 and runs above that. A roll of exactly 0 matches none of
            // the branches and leaves the state unchanged.
            double walkTreshold = 0.2f / aggressiveness;
            double jogTreshold = 0.5f / aggressiveness;
            double randomAction = UnityEngine.Random.value;
            if (randomAction < walkTreshold)
            {
                player.actionController.changeState(ChangePositionWalk.instance());
            }
            else if (randomAction < jogTreshold)
            {
                player.actionController.changeState(ChangePositionJog.instance());
            }
            else if (randomAction != (double)0)
            {
                player.actionController.changeState(ChangePosition.instance());
            }
        }
    }

    private void setThrowinPosition(PlayerStateMachine p_statemachine)
    {
        bool isHomeTeam = true;
        var t = this;
        Player player = p_statemachine.player;
        Team team = player.team;
        Match match = player.match;
        // The home location is refreshed before any mirroring or advancing, since both start from
        // it.
        player.actionController.updateHome(false);
        // A throw-in exactly at half court width matches neither side and takes the guard branch.
        if (match.ball.throwInLocation.x > Court.COURT_WIDTH * 0.5f && team.isHomeTeam() == isHomeTeam
            || (match.ball.throwInLocation.x < Court.COURT_WIDTH * 0.5f && !team.isHomeTeam()))
        {
            t.getClosestPosition(p_statemachine);
            team.advancePlayerToPlayPosition(player, team.offensivePlayName);
            player.steeringTarget = player.homeLocation;
        }
        else
        {
            t.getClosestPositionForGuard(p_statemachine);
            player.steeringTarget = player.homeLocation;
        }
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        bool handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
