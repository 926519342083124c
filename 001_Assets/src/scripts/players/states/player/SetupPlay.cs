/*
 * Runs a player through the setup phase before a play. On entry it sends every court player toward
 * the team's offensive play positions and picks a movement action. The first execute after entry
 * runs a one-time decision block: a human team is shown hail-mary or fast-break options in the UI,
 * while an AI team takes a hail mary when it is not ahead, or else gives the fast break to the
 * eligible player closest to the goal. Every execute then sets m_hasAllowedHailMary, so that block
 * cannot run again until the next entry, and from then on a non-point-guard holding the ball
 * passes to the point guard once the time bar is full.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SetupPlay : PlayerStateBase
{
    /// <summary>
    /// Button slots are indices into each player's buttons array: slot 1 holds the fast-break
    /// button and slot 0 the hail-mary button.
    /// </summary>
    [NonSerialized] public static string name = "SETUP_PLAY_STATE";
    [NonSerialized] private static int FAST_BREAK_BUTTON = 1;
    [NonSerialized] private static int HAIL_MARY_BUTTON = 0;
    /// <summary>
    /// Gates the one-time decision block in execute; it starts from the team's hasUsedSetupPhase,
    /// so a team that already used its setup phase skips the block entirely.
    /// </summary>
    private bool m_hasAllowedHailMary = false;

    public override string rulesFileName()
    {
        return "setupPlay";
    }

    public override void enter(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        m_hasAllowedHailMary = player.team.hasUsedSetupPhase;
        player.updateModifiers();
        // Positions are advanced before chooseNewAction, which steers toward homeLocation and
        // tests whether the player has reached it.
        this.advancePlayersToNextPlayPositions(p_stateMachine);
        chooseNewAction(p_stateMachine);
    }

    private void advancePlayersToNextPlayPositions(PlayerStateMachine p_stateMachine)
    {
        Team team = p_stateMachine.player.team;
        foreach(object obj in team.courtPlayers)
        {
            Player player = obj as Player;
            team.advancePlayerToPlayPosition(player, team.offensivePlayName);
            // The steering target is reset to the home location right after each advance.
            player.steeringTarget = player.homeLocation;
        }
    }

    private bool hasHailMaryOption (Player p_player)
    {
        // Offered only when the match reports its last chance; the player's skills then decide.
        if(p_player.match.isLastChance())
            return p_player.skills.canHailMary(p_player);
        return false;
    }

    private bool hasFastBreakOption(Player p_player)
    {
        var containsFastBreakButton = true;
        bool hasOption = false;
        List<Player> players = p_player.team.courtPlayers;
        int playerCount = players.Count;
        Player player = null;
        for (int i = 0; i < playerCount; i++) {
                player = players[i];
                Button button = player.buttons[FAST_BREAK_BUTTON];
                if (button.visible == containsFastBreakButton && button.text == Button.FAST_BREAK) {
                    hasOption = true;
                }
        }
        // Reads the team from the last player checked in the loop, which belongs to the same team
        // as p_player.
        if(player.team.calculateAdvantage() < 1)
            hasOption = false;
        player = null;

        players = null;

        return hasOption;
    }

    private Player getFastbreakPlayer(Player p_player)
    {
        var containsFastBreakButton = true;
        List<Player> players = p_player.team.courtPlayers;
        var playerCount = players.Count;
        Button button = null;
        Player player = null;
        Player playerToReturn = null;
        double distanceToBasket = 0;
        double shortestDistanceToBasket = 0;
        for (int i = 0; i < playerCount; i++) {
            player = players[i];
            button = player.buttons[FAST_BREAK_BUTTON];
            if (button.visible == containsFastBreakButton && button.text == Button.FAST_BREAK) {
                distanceToBasket = player.distanceToGoalHeuristic();
                if (null == playerToReturn || shortestDistanceToBasket > distanceToBasket)
                {
                    playerToReturn = player;
                    shortestDistanceToBasket = distanceToBasket;
                }
            }
        }

        return playerToReturn;
    }

    public override void execute(PlayerStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        Button ourActiveButton = null;

        // Only the first execute after entry runs this, and only when the setup phase was not
        // already used.
        if (!m_hasAllowedHailMary) {
            if (player.team.isHuman) {
                player.team.chooseAIAction(player);
            }
            else {
                player.team.opposingTeam.chooseActionDefend();
            }
            // setupUpdate is raised only while the button text is refreshed, so the team can tell
            // this refresh apart from others.
            player.team.setupUpdate = true;
            player.team.updateButtonText();
            player.team.setupUpdate = false;
        }

        if (player.team.isHuman) {
            if (!m_hasAllowedHailMary && !player.shouldFastBreak) {
                // Marking hasUsedSetupPhase here makes the next entry start with the block already
                // spent.
                if (this.hasHailMaryOption(player) || this.hasFastBreakOption(player)) {
                    player.indicateUIOptions();
                    player.team.hasUsedSetupPhase = true;
                }
            }
        }
        else {
            if (!m_hasAllowedHailMary && !player.shouldFastBreak) {
                if (this.hasHailMaryOption(player)) {
                    // Ties count as not ahead: 40 against 42 or 42 against 42 takes the hail mary.
                    // When the hail-mary option exists but the team leads, no fast break is tried,
                    // because of the else-if.
                    if (player.team.score <= player.team.opposingTeam.score) {
                        ourActiveButton = player.buttons[HAIL_MARY_BUTTON];
                        this.setActiveChoice(player, ourActiveButton);
                    }
                }
                else if (this.hasFastBreakOption(player)) {
                    // Not null here, because hasFastBreakOption found at least one player with the
                    // same visible button.
                    var fastbreakPlayer = this.getFastbreakPlayer(player);
                    ourActiveButton = fastbreakPlayer.buttons[FAST_BREAK_BUTTON];
                    this.setActiveChoice(fastbreakPlayer, ourActiveButton);
                }
            }
        }

        // The fast-break request is consumed once: the drive starts and the flag is cleared.
        if (player.shouldFastBreak) {
            player.drive();
            player.shouldFastBreak = false;
        }

        var notPoinGuard = player.position != PlayerPositions.POINT_GUARD;
        var notPassing = !player.isPassing();
        var notPassedToPointGuard = !player.match.ball.passing();
        var notShooting = !player.isShooting();
        var notDriving = !player.isDriving();
        // This is true only after the first execute since entry, or from the start when the setup
        // phase was already used, because m_hasAllowedHailMary is set at the end of every execute.
        var hasHailMaryBeenUsed = m_hasAllowedHailMary == true;
        var ballOwned = player.match.ball.isOwned();
        var hasBall = player.hasBall();
        // The time bar counts as up once its fill reaches 1 (100%).
        var timeIsUp = player.match.timeBar.fillPercent() >= 1;

        var shouldPassToPointGuard = notPoinGuard &&
                                      notPassing &&
                                      notPassedToPointGuard &&
                                      hasBall &&
                                      notShooting &&
                                      ballOwned &&
                                      notDriving &&
                                      hasHailMaryBeenUsed &&
                                      timeIsUp;
        if (shouldPassToPointGuard)
        {
            // Court players are indexed by position constant, so this slot is the point guard.
            player.passTo(player.team.courtPlayers[PlayerPositions.POINT_GUARD] as Player);
        }

        // Closes the one-time block for all later executes in this entry.
        m_hasAllowedHailMary = true;
    }

    public override void exit(PlayerStateMachine p_stateMachine)
    {

    }

    public override void chooseNewAction(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steeringTarget = player.homeLocation;
        // Counts as arrived when within the player's bounding radius of home; on offense the
        // possession status changes, otherwise the team enters its setup phase and switches to
        // offense.
        if (player.atTarget((double)player.boundingRadius))
        {
            if (player.team.onOffense (true))
                p_stateMachine.player.actionController.changePossessionStatus (true);
            else
            {
                player.team.setupPhase = true;
                player.team.changeToOffense(true);
            }
        }
        else
        {
            this.setupForPlay(player);
        }
    }

    private void setupForPlay(Player p_player)
    {
        Player player = p_player;
        // Only a point guard who is ahead of the team uses the aggressiveness gamble; everyone
        // else dribbles down.
        if(player.isAheadOfTeam() && player.position == PlayerPositions.POINT_GUARD ){
            this.handleAdvantage(player);
        }
        else
        {
            this.dribbleDown(player);
        }
    }

    public virtual void setActiveChoice(Player p_player, Button p_button)
    {
        ProbabilityCalculator probabilityCalculator = null;
        double successRate = p_button.successRate;
        p_button.pressed = true;
        Team team = p_player.team;
        ActiveChoice activeChoice = team.activeChoice;
        activeChoice.name = p_button.text;
        activeChoice.successRate = successRate;
        activeChoice.player = p_player;
        activeChoice.used = false;
        activeChoice.isGesture = activeChoice.isGestureAction();

        ResultResolver.instance().resolveButtonAction(p_player.match);
    }

    private void handleAdvantage(Player p_player)
    {
        // Walk chance is 1 - (0.4 + 0.1 * aggressiveness), with aggressiveness truncated to int.
        // Example: 2 gives 0.4 walk and 0.6 jog; 6 or more gives 0 or less, so the player always
        // jogs.
        int aggressiveness = (int)p_player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
        double advantageRandomizer = (1 - (0.4f + aggressiveness * 0.1f));
        if(UnityEngine.Random.value < advantageRandomizer)
        {
            p_player.actionController.changeState(DribbleWalk.instance());
        }
        else
        {
            p_player.actionController.changeState(DribbleJog.instance());
        }
    }

    private void dribbleDown(Player p_player)
    {
        // Bands by truncated aggressiveness: below 2 walks, 2 or 3 jogs, 4 and above uses full
        // Dribble.
        int aggressiveness = (int)p_player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
        p_player.steeringTarget = p_player.homeLocation;
        if (aggressiveness < 2)
            p_player.actionController.changeState(DribbleWalk.instance());
        else if (aggressiveness < 4)
            p_player.actionController.changeState(DribbleJog.instance());
        else
            p_player.actionController.changeState(Dribble.instance());
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        var handled = true;

        // The message goes to the action controller, and its result is returned as is.
        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
