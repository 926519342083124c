/*
 * A training variant of the drive state with the same entry and timing loop but a simpler
 * decision. It has no kickout, pick or give-and-go plays, and a hold starts only from a human SKIP
 * choice. makeActionDecision drives into an open lane or drives, shoots or passes, and its option
 * helpers record and roll a choice only for human teams. chooseAIAction picks the defending team's
 * response by a weighted random draw, with m_defenseRateCache holding the running totals.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using System;

[Serializable()]
public class DriveTraining : PlayerStateBase
{
    public bool m_showingUI = false;

    /// <summary>
    /// Holds the running totals of the defense rates as strings, one per entry of
    /// AI_DEFENSE_ACTIONS.
    /// </summary>
    private UnityScript.Lang.Array m_defenseRateCache = new int[4];
    private int m_defenseAIDecision = 0;
    private double m_waitTime = 0;
    private bool m_waiting = false;
    public  static string name = "DRIVE_STATE";
    public  static int MINIMUM_AI_PASSES = 2;
    /// <summary>
    /// The draw's index i selects the action from this list and table entry i + 1.
    /// </summary>
    private static UnityScript.Lang.Array AI_DEFENSE_ACTIONS = new string[]{Button.SKIP, Button.STEAL, Button.DEFEND, Button.BLOCK};

    public override string rulesFileName()
    {
		return "drive";
    }
    
    public override void enter( PlayerStateMachine p_stateMachine)
    {
        if(m_showingUI)
        {
            ActionStateMachine actionStateMachine  = p_stateMachine.player.actionController;
            makeActionDecision(p_stateMachine);
            actionStateMachine.nextState = actionStateMachine.state;
        }
		Player player = p_stateMachine.player;
		player.isUtilizingPick = false;
        // As in the match state, beyond 47 heuristic units control goes to SetupPlay.
        if(player.distanceToGoalHeuristic() > 47)
            p_stateMachine.changeState("SetupPlay");
        else
            chooseNewAction(p_stateMachine);  
        m_defenseAIDecision = 0;
    }
        
    public override void execute( PlayerStateMachine p_stateMachine, double p_alpha)
    {
        m_waitTime += p_alpha;
        checkActionAvailability(p_stateMachine);
    }
    
    /// <summary>
    /// A hold timeout comes first. While options are shown, a human SKIP starts a hold by counting
    /// it, restarting the timer and idling the dribble. On a full bar with the ball, a human team
    /// gets makeActionDecision plus the opponent's defense, and an AI team moves to its queued next
    /// state.
    /// </summary>
    void checkActionAvailability( PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        if(m_waiting)
        {
            player = p_stateMachine.player;
            if(m_waitTime > (player.timeInState + 20))
            {   
                m_waiting = false;
                chooseNewAction(p_stateMachine);
            }
        }
        else if(m_showingUI)
        {
            player = p_stateMachine.player;
            if(player.match.userUsedInput && player.team.isHuman)
            {
                m_showingUI = false;
                if(player.team.activeChoice.name == Button.SKIP)
                {
                    player.team.addHoldBall();
                    m_waitTime = player.timeInState;
                    m_waiting = true;
                    player.actionController.changeState(DribbleIdle.instance());
                }
            }
            else if(player.match.timeBar.fillPercent() == 1.0f && player.hasBall())
            {
                if(player.team.isHuman)
                {      
                    // Clearing the flag first matters because makeActionDecision returns without
                    // acting while it is set.
                    m_showingUI = false;
                    makeActionDecision(p_stateMachine);
                    player.team.opposingTeam.issueAIDefenseAction();
                }
                else
                { 
                    m_showingUI = false;
                    player.actionController.changeToNextState();
                }             
            }
        }
    }
    
    public override void exit( PlayerStateMachine p_stateMachine)
    {
    }

    /// <summary>
    /// In training, a team that is not on offense clears the ball. A player using a pick drives.
    /// Otherwise, an open drive lane sends the dribbler to the recorded intersection; failing that,
    /// the player drives or shoots if the team has passed enough, and passes or alley-oops if not.
    /// </summary>
    public virtual void makeActionDecision(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        if(m_showingUI)
            return;
        if(!player.team.onOffense(true) && player.match.isTraining())
        {
            player.clearBall();
        }
        else if(player.isUtilizingPick)
        {
            setDriveOption(player);
            player.drive();
            player.isUtilizingPick = false;
            m_showingUI = false;
        }
        else
        {
            CommonLogic.driveCoverage(player);
            // The property must hold the text of a boolean; bool.Parse throws on null or on any
            // other text.
            if(bool.Parse(player.getProperty(PlayerProperties.DRIVE_OPEN) as string))
            {
                Vector2D target = player.getProperty(PlayerProperties.DRIVE_INTERSECTION) as Vector2D;
                player.steeringTarget = target;
                player.actionController.changeState(Dribble.instance());
            }
            else
            {
                ProbabilityCalculator probCalc = ProbabilityCalculator.instance();
                bool passTangoSuccess = probCalc.hasPassedEnough(player);

                // The passed-enough check gates both the drive and the shot, so until it holds,
                // the carrier always passes.
                if(shoulAttemptDrivePastDefenders(player) && passTangoSuccess)
                {
                    setDriveOption(player);
                    player.drive();
                }
                else if(player.withinShotTolerance() && passTangoSuccess)
                {
                    setShootOption(player);
                    player.shootBall();
                }
                else
                {
                    Player passTarget = player.team.bestPassTarget();
                    player.team.AIPasses = player.team.AIPasses + 1;
                    setPassOption(player, passTarget);
                    if(probCalc.shouldAttemptAlleyOop(passTarget, player))
                        player.alleyOopTo(passTarget);
                    else
                        player.passTo(passTarget);
                }
            }
            m_showingUI = false;  
        }
    }

    /// <summary>
    /// Only human teams get a recorded, pre-rolled choice; an AI team's activeChoice is left
    /// untouched, and the same holds for the shoot and drive helpers.
    /// </summary>
    void setPassOption( Player p_player, Player p_target)
    {
        if(p_player.team.isHuman)
        {
            Team team = p_player.team;
            p_player.match.userUsedInput = true;
            team.activeChoice.name = Button.PASS;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().passProbability(p_player, p_target);
            team.activeChoice.success = (bool)ProbabilityCalculator.instance().successRoll("setPassOption", team.activeChoice.successRate, 2);
        }
    }
    
    void setShootOption( Player p_player)
    {
        if(p_player.team.isHuman)
        {
            Team team = p_player.team;
            p_player.match.userUsedInput = true;
            team.activeChoice.name = Button.SHOOT;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().shotProbability(p_player);
            team.activeChoice.success = (bool)ProbabilityCalculator.instance().successRoll("setShootOption", team.activeChoice.successRate, 2);
        }
    }
    
    void setDriveOption( Player p_player)
    {
        if(p_player.team.isHuman)
        {
            Team team = p_player.team;
            p_player.match.userUsedInput = true;
            team.activeChoice.name = Button.DRIVE;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().driveProbability(p_player);
            team.activeChoice.success = (bool)ProbabilityCalculator.instance().successRoll("setDriveOption", team.activeChoice.successRate, 2);
        }
    }
    
    /// <summary>
    /// Draws the defending team's response, using the opposing team when the carrier is human. The
    /// first court player's aggressiveness picks the table column, and the running totals are built
    /// before a scaled random value is compared against them. For example, rates 0.1, 0.3, 0.4 and
    /// 0.2 give totals 0.1, 0.4, 0.8 and 1.0, so a draw of 0.5 picks index 2, DEFEND.
    /// </summary>
    void chooseAIAction(Player p_player)
    {
        Team team = p_player.team;
        if(team.isHuman)
            team = team.opposingTeam;
        Player player = team.courtPlayers[0] as Player;
        DataTable prTable = GameSettings.instance().getTable(GameSettings.AI_DEFENSE_RATES_TABLE);
        int  personalityRow = (int)(player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS) - 1);
        double  accumRates = 0;
        int  i = 0;
        for(i = 0; i < m_defenseRateCache.length; ++i)
        {
            double current = (double)prTable.getValue(i + 1, personalityRow);
            m_defenseRateCache[i] = (current + accumRates).ToString();
            accumRates += current;
        }
        // Random.value lies in [0, 1], so the product spans the full total of the rates.
        double rand = (double)UnityEngine.Random.value * accumRates;
        for(i = 0; i < m_defenseRateCache.length; ++i)
        {
            double current = double.Parse(m_defenseRateCache[i] as string);
            if(rand < current)
            {
                break;
            }
        }
        // A draw equal to the total breaks nowhere, so the index is clamped to the last action.
        if(i >= m_defenseRateCache.length)
            i = m_defenseRateCache.length - 1;
        m_defenseAIDecision = i;
        team.activeChoice.name = AI_DEFENSE_ACTIONS[i] as string;
        // A STEAL becomes DEFEND unless the closest stealing defender is within steal range of the
        // ball owner.
        if(object.Equals(AI_DEFENSE_ACTIONS[i], Button.STEAL))
        {
            Player targetPlayer = p_player.match.ball.owner;
            Player stealer = targetPlayer ? targetPlayer.team.closestStealingDefender(targetPlayer) : null;
            if(stealer != null && stealer.inStealRange(targetPlayer))
            {
                //AI Steal - handled in resolve
            }
            else
            {
                m_defenseAIDecision = 2;
                team.activeChoice.name = Button.DEFEND;
            }
        }
    }

    /// <summary>
    /// Uses the same table lookup as the match state: the row is drive probability as a percentage
    /// clamped to 0–100, and the column is aggressiveness minus one. A player in dunk range with an
    /// open lane never drives.
    /// </summary>
    bool shoulAttemptDrivePastDefenders( Player p_player)
    {
        GameSettings gameSettings = GameSettings.instance();
        ProbabilityCalculator probCalc = ProbabilityCalculator.instance();
        DataTable driveTable = gameSettings.getTable(GameSettings.AI_DRIVE_RATE_TABLE);
        int  driveIndex = Mathf.FloorToInt((float)(probCalc.driveProbability(p_player) * 100));
        if(driveIndex > 100)
            driveIndex = 100;
        if(driveIndex < 0)
            driveIndex = 0;
        int  personalityIndex = Mathf.FloorToInt((float)p_player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS)) - 1;
        double  driveRate = driveTable.getValue(driveIndex, personalityIndex);
        if(p_player.inDunkRange() && p_player.openLaneToBasket())
            return false;
        return probCalc.successRoll("shoulAttemptDrivePastDefenders",driveRate);
    }
    
    /// <summary>
    /// Returns during a hold, during a drive that has not yet succeeded, or while the player is
    /// receiving. Without the ball, possession is dropped. On a full bar, a human not using a pick
    /// sees the options while the AI picks a defense. Otherwise the decision is made and queued
    /// behind DribbleIdle, then options are marked shown and checked at once.
    /// </summary>
    public override void chooseNewAction( PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        ActionStateMachine actionStateMachine  = player.actionController;
        if(m_waiting)
            return;
        if(object.ReferenceEquals(actionStateMachine.state, DriveAction.instance()) && !player.driveSuccess)
            return;
        if(player.isReceiving())
            return;
        if(player.hasBall() == false)//safety
        {
            actionStateMachine.changePossessionStatus(false);
            actionStateMachine.finished();
        }
        else if(player.match.timeBar.fillPercent() == 1.0f)
        {      
            if(player.team.isHuman && !player.isUtilizingPick)
            {
                player.indicateUIOptions();
                chooseAIAction (player);
            }
            else
            {
                player.indicateUIOptions();
                makeActionDecision(p_stateMachine);
                actionStateMachine.nextState = actionStateMachine.state;
                actionStateMachine.changeState(DribbleIdle.instance());
            }
            m_showingUI = true;
            player.team.markDecisionPoint();
            checkActionAvailability(p_stateMachine);
            return;
        }
    }
    
    /// <summary>
    /// The result is whatever the player's action controller returns for the message.
    /// </summary>
    public override bool handleMessage( GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        bool handledMessage = true;
        handledMessage = p_stateMachine.player.actionController.handleMessage(p_msg);
        return handledMessage;
    }  
}  
