/*
 * Team state for defending. Entering it starts the defensive play, clears targeting on both teams
 * and gives each court player the opponent at the same list index. A single shared instance is
 * handed out by instance(), and execute and exit do nothing.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class Defense : TeamState
{
    //=============================
    // members
    //=============================
    [System.NonSerialized]
    private static TeamState s_instance = null;

    //=============================
    // operations
    //=============================
    public virtual void enter (TeamStateMachine p_stateMachine)
    {
        Team team = p_stateMachine.team;
        List<Player> players = team.courtPlayers;
        List<Player> opponents = team.opposingTeam.courtPlayers;
        team.canTakeRebound = true;
        team.wasOnOffense = false;

        // The play is entered before targets are set because it moves players to new homes through
        // the phase controller, and the steering targets below copy those home locations.
        choosePlay ( p_stateMachine );
    
        // clear player's targets
        foreach ( Player player in team.allPlayers )
        {
            player.defenseTarget = null;
            player.secondActionTargetPlayer = null;
            player.actionTargetPlayer = null;
            player.defendButtonFlag = false;
        }
        // clear opponent's targets
        foreach ( Player player in team.opposingTeam.allPlayers )
        {
            player.defenseTarget = null;
            player.secondActionTargetPlayer = null;
            player.actionTargetPlayer = null;
            player.defendButtonFlag = false;
        }
        
        // Pairing is by index, so the opposing team needs at least as many court players as this
        // team.
        for ( int i=0; i<players.Count; ++i )
        {
            Player cur = players[i] as Player;
            cur.defenseTarget = opponents[i] as Player;
            cur.steeringTarget = cur.homeLocation;
            cur.isCheating = false;
        }

        // On an instant throw-in, players jump straight to position instead of steering there.
        if ( team.match.instantThrowin )
        {
            // instantly move all the players on this team
            foreach ( Player player in team.courtPlayers )
            {
                player.instantMove ();
            }
        }
    }
    public virtual void execute (TeamStateMachine p_stateMachine, double p_alpha)
    {
    }
    public virtual void exit (TeamStateMachine p_stateMachine)
    {
    }
    public static TeamState instance ()
    {
        if ( null == s_instance ) s_instance = new Defense ();
        return s_instance;
    }
    /// <summary>
    /// Drops the cached instance, so the next instance() call builds a new one.
    /// </summary>
    public static void releaseInstance ()
    {
        if ( null != s_instance ) s_instance = null;
    }
    public virtual void choosePlay ( TeamStateMachine p_stateMachine )
    {
        // enter the play chosen by the team
        string playToRun = null;
        Team team = null;
        Match match = null;
        team = p_stateMachine.team;
        match = team.match;
        // Training always runs Drill-Defense, whatever defensive play the team has chosen.
        if ( match.isTraining () ) playToRun = "Drill-Defense";
        else playToRun = team.defensivePlayName;

        DebugData.logGlobal ( playToRun );
        team.playController.enter ( playToRun );
        // updateStats gets false here, while the offense drill states pass true.
        team.updateStats ( false );
    }
}
