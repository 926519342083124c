/*
 * Runs a ball carrier's drive state. On entry it hands off to "SetupPlay" when the player is far
 * from goal, and otherwise picks an action. On each execute it advances a wait timer, completes a
 * pending kickout, ends a hold, and settles the decision once the human has chosen or the time bar
 * has filled. Decisions flow from chooseNewAction into makeActionDecision, which tries a drive,
 * shot, hold or pass according to the phase controller's shoot and pass modifiers. The set*Option
 * helpers write the team's activeChoice and may resolve it at once through ResultResolver. Pick,
 * give-and-go and kickout choices set the m_was* flags, which performNextAction reads and
 * resetFlags clears, while the team's pickPhase and giveAndGoPhase carry those plays across later
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityScript.Lang;

[Serializable()]
public class Drive : PlayerStateBase
{
    /// <summary>
    /// True while the decision options are up and waiting for user input or a full time bar;
    /// checkActionAvailability polls it, and makeActionDecision clears it once an action is chosen.
    /// </summary>
    public bool m_showingUI = false;

    private int m_defenseAIDecision = 0;
    /// <summary>
    /// Grows by p_alpha on each execute; holdBall sets it to the player's timeInState so the hold
    /// timeout is measured from that moment.
    /// </summary>
    private double m_waitTime = 0;
    /// <summary>
    /// True during a hold; chooseNewAction returns at once while it is set, and
    /// checkActionAvailability clears it on timeout.
    /// </summary>
    private bool m_waiting = false;
    /// <summary>
    /// Lets chooseNewAction run its one-time decision point. It is cleared once that point runs, so
    /// later full time bars take the setup or return-home branches instead.
    /// </summary>
    private bool m_enteringState = false;
    /// <summary>
    /// Stops repeated AI decisions during the setup phase once a decision has left the player idle.
    /// </summary>
    private bool m_isWaitingOnSetup = false;
    /// <summary>
    /// Set by setKickoutOption, setPickOption and setGiveAndGoOption and read by performNextAction;
    /// resetFlags clears all three at the start of every chooseNewAction.
    /// </summary>
    private bool m_wasKickout = false;
    private bool m_wasPick = false;
    private bool m_wasGiveAndGo = false;
    public  static string name = "DRIVE_STATE";
    public  static int MINIMUM_AI_PASSES = 2;

    public override string rulesFileName()
    {
		return "drive";
    }
    
    public override void enter( PlayerStateMachine p_stateMachine)
    {
        const bool DECISION_POINT_READY = true;
        Player player = p_stateMachine.player;
        Team team = player.team;
        player.isUtilizingPick = false;
        m_enteringState = true;
        m_isWaitingOnSetup = false;
        // The flag survives only when the team is not in its setup phase and the time bar is full.
        // For example, with setupPhase false and fillPercent 1 it stays true, but a fillPercent of
        // 0.5 clears it.
        if(team.setupPhase == DECISION_POINT_READY || !(player.match.timeBar.fillPercent() >= 1f))
            m_enteringState = false;

        // Beyond 47 heuristic units the carrier hands control to SetupPlay instead of choosing an
        // action here.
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
    /// A pending kickout takes priority over everything else. Otherwise the method ends a timed-out
    /// hold and, while options are shown, applies a human HOLD choice or forces the decision once
    /// the bar is full and the player still has the ball.
    /// </summary>
    void checkActionAvailability( PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        if(player.waitForKickout)
        {
            processKickout(player);
        }
        else
        {
            if(m_waiting)
            {
                player = p_stateMachine.player;
                // The hold ends once the accumulated m_waitTime exceeds the player's current
                // timeInState by more than 20.
                if(m_waitTime > (player.timeInState + 20))
                {           
                    m_waiting = false;
                    // Re-arming the entry flag lets chooseNewAction reach its decision-point
                    // branch again after the hold.
                    m_enteringState = true;
                    chooseNewAction(p_stateMachine);
                }
            }
            if(m_showingUI)
            {
                player = p_stateMachine.player;
                // Of the human's choices, only HOLD is acted on in this branch; the flag is
                // cleared for any choice.
                if(player.match.userUsedInput && player.team.isHuman)
                {
                    m_showingUI = false;
                    if(player.team.activeChoice.name == Button.HOLD)
                        holdBall(player, true);
                }
                else if(player.match.timeBar.fillPercent() == 1f && player.hasBall())
                {
                    // Time ran out on a human team, so the AI chooses for it. makeActionDecision
                    // resolves immediately with the default defense, and then the opponent's AI
                    // defense is issued.
                    if(player.team.isHuman)
                    {              
                        player.team.chooseAIAction(player); 
                        makeActionDecision(p_stateMachine, true, true);
                        player.team.opposingTeam.issueAIDefenseAction();
                    }
                    else
                    {  
                        m_showingUI = false;
                        // For an AI carrier, the next action is resolved here only when no user
                        // input was recorded; both the shot and the pass are marked before the
                        // queued action runs.
                        if(!player.match.userUsedInput)
                            ResultResolver.instance().resolveNextAction(player);
                        PhaseController phaseController = player.team.phaseController;                     
                        phaseController.markShot();
                        phaseController.markPass();
                        performNextAction(player);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the action prepared earlier. When the player is going to drive, a pick or give-and-go
    /// flagged by evaluateDriveOptions runs instead of the drive. When the player is going to pass,
    /// a flagged kickout runs. Any other case advances the action controller to its queued next
    /// state.
    /// </summary>
    void performNextAction( Player p_player)
    {
        if(p_player.isGoingToDrive())
        {
            if(m_wasPick)
            {
                Player pickSetter = p_player.team.pickSetter;
                Player pickPlayer = p_player.team.pickPlayer;
                // A non-zero pickPhase makes chooseNewAction route later calls through the pick
                // play, and the carrier idles its dribble while the setter sets the pick.
                p_player.team.pickPhase = 1;
                p_player.dribbleIdle();
                pickSetter.setPick(pickPlayer);
                pickSetter.skills.usePick();
                return;
            }
            if(m_wasGiveAndGo)
            {
                Team team =  p_player.team;
                Player passer = p_player.team.giveAndGoPasser;
                // Starts the give-and-go: the carrier passes to the passer and is recorded as
                // giveAndGoPlayer. chooseNewAction then drives when it is that player, or passes
                // back to them once they are within 23 of goal.
                team.giveAndGoPhase = 1;
                team.giveAndGoPlayer = p_player;
                p_player.passTo(passer);
                p_player.shouldGiveAndGo = true;	
                passer.skills.useGiveAndGo();
                return;
            }
        }
        if(p_player.isGoingToPass() && m_wasKickout)
        {
            // Clearing the flags first keeps the kickout from being triggered again by a later
            // call.
            resetFlags();
            p_player.kickoutTo(p_player.team.receiver);
        }
        else
        {
            p_player.actionController.changeToNextState();
        }
    }
    
    /// <summary>
    /// Puts the carrier into DribbleIdle and starts the wait that checkActionAvailability times
    /// out. When the hold does not come from a decision, the opposing defense is chosen and HOLD is
    /// set and resolved first. sendDefenderToSteal may then send a defender at the ball.
    /// </summary>
    public virtual void holdBall( Player p_player, bool p_isFromDecision)
    {
        if(!p_isFromDecision)
        {
            p_player.team.opposingTeam.chooseActionDefend();
            setHoldOption(p_player);
        }
        p_player.team.addHoldBall();
        m_waitTime = p_player.timeInState;
        m_waiting = true;
        p_player.actionController.changeState(DribbleIdle.instance());
        p_player.skills.useHold();
        sendDefenderToSteal(p_player);
    }
    
    /// <summary>
    /// A successful holdSuccess roll sends nobody. Otherwise the closest stealing defender, if
    /// there is one, is sent to intercept at the carrier's 2D position.
    /// </summary>
    void sendDefenderToSteal( Player p_player)
    {
        if(ProbabilityCalculator.instance().holdSuccess(p_player))
            return;

        Player closestDefender = null;
        closestDefender  = p_player.team.closestStealingDefender(p_player);
        if(closestDefender != null)
            closestDefender.interceptDrive(p_player.position2D);
    }
    
    /// <summary>
    /// Passes once the receiver is at its target or within 7 units of its steering target, and
    /// clears waitForKickout so execute returns to its normal checks. With no receiver, or one
    /// still far away, the wait continues on the next execute.
    /// </summary>
    void  processKickout( Player p_player)
    {      
        Player receiver = p_player.team.receiver;

        if(receiver != null)
        {
            // For example, a receiver 6.5 units from its steering target gets the pass now, while
            // one 8 units away is waited on.
            const double KICKOUT_THRESHOLD = 7;
            double distance = 0.0;   
            distance = receiver.position2D.distanceTo(receiver.steeringTarget);
            
            if(receiver.atTarget() || distance < KICKOUT_THRESHOLD)
            {
                p_player.passTo(receiver);      
                p_player.waitForKickout = false;
            }
        }
    }
    
    /// <summary>
    /// Clears the setup phase and every pending play intent. The options flag is dropped only when
    /// the team is no longer on offense.
    /// </summary>
    public override void exit( PlayerStateMachine p_stateMachine)
    {       
        Player player = null;
        player = p_stateMachine.player;
        player.team.setupPhase = false;
        player.willFakeShot = false;
        player.willKickout = false;
        player.willPick = false;
        player.willGiveAndGo = false;
        if(!player.team.onOffense(true))
            m_showingUI = false;
    }

    /// <summary>
    /// Chooses and starts the carrier's action. If the team has both passed and shot this phase,
    /// the player just dribbles and the receiver is cleared. A player using a pick who can drive
    /// simply drives. Otherwise the shoot modifier tries a drive, then a shot, then a hold or a
    /// shot mark, and the pass modifier then passes. p_isImmediateAction makes the set*Option
    /// helpers resolve at once, and p_useDefaultDefense is passed on to ResultResolver.
    /// </summary>
    public virtual void makeActionDecision(PlayerStateMachine p_stateMachine, bool p_isImmediateAction, bool p_useDefaultDefense)
    {
        Player player = p_stateMachine.player;
        if(player.team.phaseController.hasPassed && player.team.phaseController.hasShot)
        {
            player.actionController.changeState(Dribble.instance());
            player.team.receiver = null;

        }
        else if(player.isUtilizingPick && player.skills.canDrive(player))
        {
            setDriveOption(player, p_isImmediateAction, p_useDefaultDefense);
            player.drive();
            player.isUtilizingPick = false;
            m_showingUI = false;
        }
        else
        {
            CommonLogic.driveCoverage(player);
            PhaseController phaseController = player.team.phaseController;
            if(phaseController.hasShootModifier)
            {
                // On a successful drive roll, AI teams go through evaluateDriveOptions, which may
                // turn the drive into a pick or give-and-go, while human teams drive directly.
                if(shoulAttemptDrivePastDefenders(player) && player.skills.canDrive(player))
                {
                    m_showingUI = false;
                    if(player.team.isHuman == false)
                    {
                        evaluateDriveOptions(player, p_isImmediateAction, p_useDefaultDefense);
                        return;
                    }
                    setDriveOption(player, p_isImmediateAction, p_useDefaultDefense);
                    player.drive();
                    return;
                }
                else if(player.withinShotTolerance())
                {
                    setShootOption(player, p_isImmediateAction, p_useDefaultDefense);
                    // A true result from shootBall ends the decision. Otherwise the shot is
                    // marked, and the pass branch below may still run.
                    if(player.shootBall())
                        return;
                    phaseController.markShot();
                }
                else if(player.inThreePointRange() == false)
                {
                    markShotOrHold(player, phaseController);
                }
                else
                {
                    phaseController.markShot();
                }
            }

            // Also reached after the shoot branch has marked a shot or held, so with both
            // modifiers a pass can follow in the same call.
            if(phaseController.hasPassModifier)
            {
                bool passTangoSuccess = ProbabilityCalculator.instance().hasPassedEnough(player);

                if(player.team.isHuman == false)
                {
                    Player alleyoopPlayer = findAlleyoopPlayer(player);
                    if(alleyoopPlayer)
                    {
                        // AIPasses is incremented on every pass path here, including human passes
                        // and alley-oops.
                        player.team.AIPasses = player.team.AIPasses + 1;
                        setPassOption(player, alleyoopPlayer, p_isImmediateAction, p_useDefaultDefense);
                        player.alleyOopTo(alleyoopPlayer);
                        m_showingUI = false;
                        return;
                    }
                }
                
                Player passTarget = player.team.bestPassTarget();
                player.team.AIPasses = player.team.AIPasses + 1;
                // An AI pass to a target with a post or kickout option is recorded as a kickout.
                // That sets m_wasKickout, which performNextAction uses to kick out instead of
                // passing normally.
                if(player.team.isHuman == false && (passTarget.hasPostOption() || passTarget.hasKickoutOption()))
                {
                    setKickoutOption(player, passTarget, p_isImmediateAction, p_useDefaultDefense);
                    player.passTo(passTarget);
                }
                else
                {
                    setPassOption(player, passTarget, p_isImmediateAction, p_useDefaultDefense);
                    player.passTo(passTarget);
                }
            }
            m_showingUI = false;   
        }
    }

    /// <summary>
    /// Used only for AI teams. A pick is chosen if a teammate can set one, otherwise a give-and-go,
    /// otherwise a plain drive, and each path ends in drive().
    /// </summary>
    void evaluateDriveOptions( Player p_player, bool p_isImmediate, bool p_useDefaultDefense)
    {
        Player targetPlayer = null;
        targetPlayer = getPickPlayer(p_player);
        if(targetPlayer != null)
        {
            setPickOption(p_player, targetPlayer);
            p_player.drive();
            return;
        }
        targetPlayer = getGiveAndGoPlayer(p_player);
        if(targetPlayer != null)
        {
            setGiveAndGoOption(p_player, targetPlayer);
            p_player.drive();
            return;
        }
        setDriveOption(p_player, p_isImmediate, p_useDefaultDefense);
        p_player.drive();
    }

    /// <summary>
    /// Returns the first court player in list order who lacks the ball and passes every give-and-go
    /// check, or null if there is none. Because the offense and position checks do not depend on
    /// the loop player, a team off offense always gets null.
    /// </summary>
    Player getGiveAndGoPlayer( Player p_player)
    {
        int  i = 0;
        Team team = null;
        Player player = null;
        List<Player> players = null;
        int  playerCount = 0;
        Player targetPlayer = null;
        team = p_player.team;
        players = team.courtPlayers;
        playerCount = players.Count;
        targetPlayer = null;
        for(i = 0; i < playerCount; ++i)
        {
            player = players[i];
            if(team.onOffense(true) && player.hasBall() == false && player.isGiveAndGoPlayer(player) 
			&& player.isGiveAndGoPlayer(p_player) && player.skills.canGiveAndGo(p_player) && p_player.inGiveAndGoPosition())
            {
                targetPlayer = player;
                break;
            }
        }
        return targetPlayer;
    }

    /// <summary>
    /// Returns the first off-ball teammate in list order who is inside the inner domain, can pick
    /// and has a pick player, or null if there is none.
    /// </summary>
    Player getPickPlayer( Player p_player)
    {
        int  i = 0;
        Team team = null;
        Player player = null;
        List<Player> players = null;
        int  playerCount = 0;
        Player targetPlayer = null;
        team = p_player.team;
        players = team.courtPlayers;
        playerCount = players.Count;
        targetPlayer  = null;
        for(i = 0; i < playerCount; ++i)
        {
            player = players[i];
            if(team.onOffense(true) && player.hasBall() == false && player.isInInnerDomain() && player.skills.canPick(player) && player.hasPickPlayer())
            {
                targetPlayer = player;
                break;
            }
        }
        return targetPlayer;
    }
    
    /// <summary>
    /// Holds as a non-decision call, so the defense is chosen and HOLD is resolved, and then the
    /// shot is marked.
    /// </summary>
    public virtual void markShotOrHold( Player p_player, PhaseController p_phaseController)
    {
        holdBall(p_player, false);
        p_phaseController.markShot();
    }

    /// <summary>
    /// Returns the off-ball player closest to goal who is in dunk range and can take an alley-oop
    /// from the carrier. For example, with eligible players at distances 10 and 8, the one at 8
    /// wins; on equal distances the earlier player is kept because the comparison is strict.
    /// </summary>
    Player findAlleyoopPlayer( Player p_player)
    {
        List<Player> players = null;
        Player player = null;
        double minDist = double.MaxValue;
        double tempDist  = 0.0;
        Player targetPlayer = null;
        int  playerCount = 0;
        int  i  = 0;
        players = p_player.team.courtPlayers;
        playerCount = players.Count;
        targetPlayer = null;
        minDist = double.MaxValue;
        for(i = 0; i < playerCount; ++i)
        {
            player = players[i];
            if(player.inDunkRange() && player.skills.canAlleyoop(p_player,player) && player.hasBall() == false)
            {
                tempDist = player.distanceToGoal();
                if(targetPlayer == null || tempDist < minDist)
                {
                    minDist = tempDist;
                    targetPlayer = player;
                }
            }
        }
        return targetPlayer;
    }

    /// <summary>
    /// Human teams also record user input and roll success up front with successRoll, whereas AI
    /// teams store only the rate. When the action is immediate, ResultResolver resolves it at once.
    /// </summary>
    void setPassOption( Player p_player, Player p_target, bool p_isImmediate, bool p_useDefaultDefense)
    {
        Team team = null;
        if(p_player.team.isHuman)
        {
            team = p_player.team;
            p_player.match.userUsedInput = true;
            team.activeChoice.name = Button.PASS;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().passProbability(p_player, p_target);
            team.activeChoice.success = (bool)ProbabilityCalculator.instance().successRoll("setPassOption", team.activeChoice.successRate, 2);
            team.activeChoice.isGesture = false;
        }
        else
        {
            team = p_player.team;
            team.activeChoice.name = Button.PASS;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().passProbability(p_player, p_target);
            team.activeChoice.isGesture = false;
        }
        if(p_isImmediate)
            ResultResolver.instance().resolveSetAction(p_player.match, p_useDefaultDefense);
    }
    
    /// <summary>
    /// The kickout rate comes from the pass probability. The target spends its kickout skill when
    /// it has a kickout option, and its post skill otherwise.
    /// </summary>
    void setKickoutOption( Player p_player, Player p_target, bool p_isImmediate, bool p_useDefaultDefense)
    {
        Team team = null;
        team = p_player.team;
        team.activeChoice.name = Button.KICKOUT;
        team.activeChoice.successRate = (double)ProbabilityCalculator.instance().passProbability(p_player, p_target);
        team.activeChoice.isGesture = true;
        if(p_target.hasKickoutOption())
            p_target.skills.useKickout();
        else
            p_target.skills.usePost();
        m_wasKickout = true;
        p_target.willKickout = true;
        if(p_isImmediate)
            ResultResolver.instance().resolveSetAction(p_player.match, p_useDefaultDefense);
    }
    
    /// <summary>
    /// The rate is the player's pass probability to itself, and the hold is always resolved at once
    /// without the default defense.
    /// </summary>
    void setHoldOption( Player p_player)
    {
        Team team = null;
        team = p_player.team;
        team.activeChoice.name = Button.HOLD;
        team.activeChoice.successRate = (double)ProbabilityCalculator.instance().passProbability(p_player, p_player);
        team.activeChoice.isGesture = false;
        ResultResolver.instance().resolveSetAction(p_player.match, false);//holding the ball doesn't need a default defense
    }
    
    /// <summary>
    /// Follows the same pattern as setPassOption, with the rate taken from shotProbability.
    /// </summary>
    void setShootOption( Player p_player, bool p_isImmediate, bool p_useDefaultDefense)
    {
        Team team = null;
        if(p_player.team.isHuman)
        {
            team = p_player.team;
            p_player.match.userUsedInput = true;
            team.activeChoice.name = Button.SHOOT;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().shotProbability(p_player);
            team.activeChoice.success = (bool)ProbabilityCalculator.instance().successRoll("setShootOption", team.activeChoice.successRate, 2);
            team.activeChoice.isGesture = false;
        }
        else
        {
            team = p_player.team;
            team.activeChoice.name =Button.SHOOT;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().shotProbability(p_player);
            team.activeChoice.isGesture = false;
        }
        if(p_isImmediate)
            ResultResolver.instance().resolveSetAction(p_player.match, p_useDefaultDefense);
    }
    
    /// <summary>
    /// Follows the same pattern as setPassOption, with the rate taken from driveProbability and the
    /// choice marked as a gesture.
    /// </summary>
    void setDriveOption( Player p_player, bool p_isImmediate, bool p_useDefaultDefense)
    {
        Team team = null;
        if(p_player.team.isHuman)
        {
            team = p_player.team;
            p_player.match.userUsedInput = true;
            team.activeChoice.name = Button.DRIVE;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().driveProbability(p_player);
            team.activeChoice.success = (bool)ProbabilityCalculator.instance().successRoll("setDriveOption", team.activeChoice.successRate, 2);
            team.activeChoice.isGesture = true;
        }
        else
        {
            team = p_player.team;
            team.activeChoice.name = Button.DRIVE;
            team.activeChoice.successRate = (double)ProbabilityCalculator.instance().driveProbability(p_player);
            team.activeChoice.isGesture = true;
        }
        if(p_isImmediate)
            ResultResolver.instance().resolveSetAction(p_player.match, p_useDefaultDefense);
    }
    
    /// <summary>
    /// Rates the play by the passer's drive probability and records the passer and the carrier on
    /// the team for performNextAction; nothing is resolved here.
    /// </summary>
    void setGiveAndGoOption( Player p_player, Player p_target)
    {
        p_player.willGiveAndGo = true;
        Team team = null;
        team = p_player.team;
        team.activeChoice.name = Button.GIVE_AND_GO;
        team.activeChoice.successRate = (double)ProbabilityCalculator.instance().driveProbability(p_target);
        team.activeChoice.isGesture = true;
        m_wasGiveAndGo = true;
        team.giveAndGoPasser = p_target;
        team.giveAndGoPlayer = p_player;
    }
    
    /// <summary>
    /// The target is the pick setter, and the teammate it picks for is recorded and flagged
    /// willPick.
    /// </summary>
    void setPickOption( Player p_player, Player p_target)
    {
        Team team = null;
        team = p_player.team;
        team.activeChoice.name = Button.PICK;
        team.activeChoice.successRate = (double)ProbabilityCalculator.instance().driveProbability(p_target);
        team.activeChoice.isGesture = true;
        m_wasPick = true;
        team.pickSetter = p_target;
        team.pickPlayer = p_target.pickPlayer;
        team.pickPlayer.willPick = true;
    }

    /// <summary>
    /// Looks up an AI drive rate in a table, with the row set by drive probability as a percentage
    /// clamped to 0–100 and the column by aggressiveness minus one. For example, a probability of
    /// 0.734 gives row 73, and aggressiveness 3 gives column 2.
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
        // A player in dunk range with an open lane never takes this drive, so makeActionDecision
        // moves on to its shot check.
        if(p_player.inDunkRange() && p_player.openLaneToBasket())
            return false;
        return probCalc.successRoll("shoulAttemptDrivePastDefenders",driveRate);
    }
    
    void resetFlags()
    {
        m_wasKickout = false;
        m_wasPick = false;
        m_wasGiveAndGo = false;
    }

    /// <summary>
    /// Clears the play flags, then returns during a hold. In a pick or give-and-go phase, the
    /// play's target drives and ends the play. Another carrier passes to that target once it is
    /// under 23 from goal, which for a pick also needs a phase above 1. Otherwise the method runs
    /// the decision point or the follow-up on a full time bar.
    /// </summary>
    public override void chooseNewAction( PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        ActionStateMachine actionStateMachine  = player.actionController;
        Team team = player.team;
        resetFlags();
        if(m_waiting)
            return;
        if(player.team.pickPhase > 0)
        {
            if(player == player.team.pickPlayer)
            {
                player.drive();
                team.pickPlayer = null;
                team.pickPhase = 0;
            }
            else if(team.pickPlayer.distanceToGoal() < 23 && team.pickPhase > 1)
            {
                player.passTo(team.pickPlayer);
                team.pickPhase = 3;	
            }
        }
        else if(player.team.giveAndGoPhase > 0)
        {
            if(player == player.team.giveAndGoPlayer)
            {
                player.drive();
                team.giveAndGoPlayer = null;
                team.giveAndGoPhase = 0;
            }
            else if(team.giveAndGoPlayer.distanceToGoal() < 23)
            {
                player.passTo(team.giveAndGoPlayer);
                team.giveAndGoPhase = 2;
            }
        }
        else if(!player.waitForKickout)
        {
            if(m_waiting)
            {      
                if(player.match.timeBar.fillPercent() == 1.0f)
                {
                    player.steeringTarget = player.homeLocation;     
                    if(player.atTarget(2) == false)
                        actionStateMachine.changeState(Dribble.instance());
                    return;//if waiting you're done
                }
                return;
            }
            if(player.repositionForThree)
            {
                player.moveAndShoot();
                return;
            }
            // A drive still in progress that has not yet succeeded is left to finish.
            if(object.ReferenceEquals(actionStateMachine.state, DriveAction.instance()) && !player.driveSuccess)
                return;
            // Without the ball, the action machine drops possession and finishes.
            if(player.hasBall() == false)//safety
            {
                actionStateMachine.changePossessionStatus(false);
                actionStateMachine.finished();
            }
            else
            {
                // A human-owned ball shows the UI options when the tutorial's first match is
                // drawing its line. It also shows them when the player is ahead, on a
                // three-pointer spot for its side, and isPControl is false.
                if((player.match.ball.owner.team.isHuman && TutorialController.isStatus(Tutorial.FirstMatch) && TutorialController.drawLine)||(player.match.ball.owner.team.isHuman && player.aheadOfOtherTeam() && GameSettings.instance().isThreePointer(player.position2D, !player.team.isHomeTeam()) && !player.match.isPControl))
                {
                    player.isAhead = true;
                    player.indicateUIOptions();
                }

                CommonLogic.calculateShotCoverage(player);
                if(player.match.timeBar.fillPercent() == 1.0f)
                {
                    if(m_enteringState)
                    {
                        m_enteringState = false;
                        PhaseController phaseController  = player.team.phaseController;
                        
                        // Skipping the decision point resolves at once. A human team takes an AI
                        // choice without the default defense, after which the opponent's defense
                        // is issued, while an AI team uses the default defense.
                        if(phaseController.skipDecisionPoint)
                        {
                            if(team.isHuman)
                            {
                                player.team.chooseAIAction(player);
                                makeActionDecision(p_stateMachine, true, false);
                                player.team.opposingTeam.issueAIDefenseAction();
                            }
                            else
                            {
                                makeActionDecision(p_stateMachine, true, true);
                            }
                        }
                        else
                        {
                            // A human not using a pick gets the options shown plus an AI
                            // pre-choice. Otherwise the time bar is reset to the opponent's
                            // advanced phase time, a non-immediate decision is made and the bar is
                            // refilled. The chosen action is then queued as nextState behind
                            // DribbleIdle, for performNextAction to run later.
                            if(team.isHuman && !player.isUtilizingPick)
                            {
                                player.indicateUIOptions();
                                team.chooseAIAction (player);
                            }
                            else
                            {
                                player.match.timeBar.reset(player.team.opposingTeam.advancedPhaseTime);
                                makeActionDecision(p_stateMachine, false, false);
                                player.match.timeBar.fill();
                                
                                if(player.isIdle() || player.isDribbleActive())
                                {
                                }
                                else
                                {
                                    player.indicateUIOptions();
                                }
                                actionStateMachine.nextState = actionStateMachine.state;
                                actionStateMachine.changeState(DribbleIdle.instance());
                            }
                            m_showingUI = true;
                        }
                        player.repositionForThree = false;//set false if you were repositioning for 3
                        team.markDecisionPoint();
                        // Checks at once so that a choice already made, or a bar that is still
                        // full, is handled within this same call.
                        checkActionAvailability(p_stateMachine);
                    }
                    else if(player.team.setupPhase)
                    {
                        // During setup only one AI decision is made, and repeats stop once it
                        // leaves the player idle.
                        if(!m_isWaitingOnSetup)
                        {
                            team.chooseAIAction(player); 
                            makeActionDecision(p_stateMachine, true, true);
                            if(player.isIdle())
                                m_isWaitingOnSetup = true;
                        } 
                        
                    }
                    else
                    {
                        //move back onscreen
                        player.steeringTarget = player.homeLocation;      
                        if(player.atTarget(2) == false)
                            actionStateMachine.changeState(Dribble.instance());

                        PhaseController phaseController = player.team.phaseController;
                    
                        // On a later full bar the player walks back home, and if a pass or shoot
                        // modifier has not been used yet, the AI decides again immediately.
                        if((phaseController.hasPassModifier && !phaseController.hasPassed) || (phaseController.hasShootModifier && !phaseController.hasShot))
                        {
                            team.chooseAIAction(player);
                            makeActionDecision(p_stateMachine, true, true);
                            team.opposingTeam.issueAIDefenseAction();
                        }
                    }
                }
            }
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
