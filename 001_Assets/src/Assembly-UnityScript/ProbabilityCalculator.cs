/// <summary>
/// Computes success chances for a player's drives, shots, passes, steals, blocks, defending and
/// clears, and checks the already resolved match result to decide whether an action succeeded. Each
/// probability method first asks CommonLogic for a potential, reads it back from a string player
/// property, and then passes it through ResultResolver's success modifiers, the player's probFactor
/// and button boosts. successRoll turns a chance into a yes or no with UnityEngine.Random. One
/// shared instance is reached through instance() and dropped by releaseInstance().
/// </summary>
[System.Serializable]
public class ProbabilityCalculator {
    [System.NonSerialized]
    private static ProbabilityCalculator s_instance;
    public ProbabilityCalculator() {
    }
    /// <summary>
    /// Button labels whose boostPercent counts toward each action; applyBoost matches them against
    /// the text of a player's buttons.
    /// </summary>
    [System.NonSerialized]
    private static UnityScript.Lang.Array DRIVE_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.DRIVE, Button.FAST_BREAK, Button.GIVE_AND_GO, Button.PICK});
    [System.NonSerialized]
    private static UnityScript.Lang.Array SHOOT_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.SHOOT, Button.DUNK, Button.LAYUP});
    [System.NonSerialized]
    private static UnityScript.Lang.Array STEAL_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.STEAL, Button.CHEAT});
    [System.NonSerialized]
    private static UnityScript.Lang.Array BLOCK_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.BLOCK});
    [System.NonSerialized]
    private static UnityScript.Lang.Array PASS_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.PASS, Button.SPECIAL, Button.HOLD});
    [System.NonSerialized]
    private static UnityScript.Lang.Array DEFEND_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.DEFEND, Button.DOUBLE_UP});
    [System.NonSerialized]
    private static UnityScript.Lang.Array CLEAR_BOOSTS = new UnityScript.Lang.Array(new object[]{Button.CLEAR});
    /// <summary>
    /// Random.value lies in [0, 1], and the roll succeeds when it is at most the probability: 1 or
    /// more always succeeds, and below 0 never does.
    /// </summary>
    public virtual bool successRoll(string p_label, double p_probability, int p_numDie) {
        double roll = UnityEngine.Random.value;
        return !(roll > p_probability);
    }
    public virtual bool successRoll(string p_label, double p_probability) {
        double roll = UnityEngine.Random.value;
        return !(roll > p_probability);
    }
    /// <summary>
    /// Creates the shared instance lazily on the first call; after releaseInstance, the next call
    /// makes a new one.
    /// </summary>
    public static ProbabilityCalculator instance() {
        if (s_instance == null) s_instance = new ProbabilityCalculator();
        return s_instance;
    }
    public static void releaseInstance() {
        if (s_instance != null) s_instance = null;
    }
    public virtual double applyFatigue(double p_rate, Player p_player) => p_rate;
    /// <summary>
    /// Each of the player's buttons whose text matches any listed label adds its boostPercent / 100
    /// once; e.g. rate 0.5 with matching buttons at 10 and 5 percent gives 0.65. The result is not
    /// clamped and can exceed 1.
    /// </summary>
    private double applyBoost(double p_rate, Player p_player, UnityScript.Lang.Array p_buttonTexts) {
        foreach (Button button in p_player.buttons) {
            foreach (object buttonText in p_buttonTexts) {
                if (button.text == buttonText as string) {
                    p_rate += button.boostPercent / 100f;
                    break;
                }
            }
        }
        return p_rate;
    }
    /// <summary>
    /// This and the other success checks don't roll; they read match.actionResult, which must
    /// already be set, and a null result counts as failure unless a branch returns true before
    /// reading it.
    /// </summary>
    public virtual bool stealSuccess(Player p_player) {
        ResultData result = p_player.match.actionResult;
        return result != null && (result.id == ActionOutcomes.STEAL || result.id == ActionOutcomes.STOLEN);
    }
    public virtual bool driveSuccess(Player p_player) {
        ResultData result = p_player.match.actionResult;
        return result != null && (result.id == ActionOutcomes.DRIVE_AND_JUMPSHOT || result.id == ActionOutcomes.DRIVE_AND_SCORE);
    }
    /// <summary>
    /// Any resolved result other than the two drive outcomes counts as a successful defence.
    /// </summary>
    public virtual bool defendSuccess(Player p_player) {
        ResultData result = p_player.match.actionResult;
        return result != null && result.id != ActionOutcomes.DRIVE_AND_JUMPSHOT && result.id != ActionOutcomes.DRIVE_AND_SCORE;
    }
    public virtual bool shotSuccess(Player p_player) {
        // The check always passes for the side not on offense.
        if (!p_player.team.onOffense()) return true;
        Match match = p_player.match;
        ResultData result = match.actionResult;
        // During the first two tutorial matches and the PvP-group tutorial, the AI team misses
        // whenever the human lead is under 3; e.g. human 10 and AI 9 give 1, so false, and an AI
        // lead makes the difference negative, which also gives false.
        if ((TutorialController.isStatus(Tutorial.FirstMatch) || TutorialController.isStatus(Tutorial.SecondMatch) || TutorialController.isStatus(Tutorial.EnterPvpGroup)) && !p_player.team.isHuman && match.humanTeam.score - match.aiTeam.score < 3) {
            return false;
        }
        return result != null && (result.id == ActionOutcomes.JUMPSHOT || result.id == ActionOutcomes.DRIVE_AND_JUMPSHOT || result.id == ActionOutcomes.DRIVE_AND_SCORE);
    }
    public virtual bool holdSuccess(Player p_player) {
        ResultData result = p_player.match.actionResult;
        // Side effect: a non-null result that is not PASS is rewritten to STOLEN, so later reads
        // of actionResult see a steal.
        if (result != null && result.id == ActionOutcomes.PASS) return true;
        if (result != null) result.id = ActionOutcomes.STOLEN;
        return false;
    }
    public virtual bool passSuccess(Player p_player) {
        // Passes by a team not on offense, or while isDrivingDown() is true, always succeed.
        if (!p_player.team.onOffense() || p_player.team.isDrivingDown()) return true;
        ResultData result = p_player.match.actionResult;
        // In a give-and-go or pick phase, a successful drive outcome or a REBOUND result also
        // counts as a completed pass.
        if (p_player.team.giveAndGoPhase > 0 || p_player.team.pickPhase > 0) {
            if (driveSuccess(p_player)) return true;
            if (result != null && result.id == ActionOutcomes.REBOUND) return true;
        }
        return result != null && result.id == ActionOutcomes.PASS;
    }
    public virtual double fastbreakProbability(Player p_player) => driveProbability(p_player, true);
    public virtual double driveProbability(Player p_player) => driveProbability(p_player, false);
    public virtual double driveProbability(Player p_player, bool p_fastbreak) {
        // A player flagged isAhead gets certainty and skips every modifier, including boosts.
        if (p_player.isAhead) return 1;
        // This call must come before the property is read; double.Parse throws if DRIVE_POTENTIAL
        // is null or not a number.
        CommonLogic.drivePotentialAgainstDefense(p_player, p_fastbreak);
        double probability = double.Parse(p_player.getProperty(PlayerProperties.DRIVE_POTENTIAL) as string);
        // Only human teams get ResultResolver's success-rate adjustment on drives, shots and
        // passes.
        if (p_player.team.isHuman) probability = ResultResolver.instance().modifySuccessRate(p_player.match, probability, Button.DRIVE);
        probability = applyFatigue(probability, p_player);
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = applyBoost(probability, p_player, DRIVE_BOOSTS);
        return probability;
    }
    /// <summary>
    /// Raises the value to at least 0.1, as a float. Shot and defend apply it before probFactor and
    /// boosts, so the final value can still fall below 0.1: 0.05 becomes 0.1, and times probFactor
    /// 0.8 gives 0.08.
    /// </summary>
    private double applyMinimum(double p_probability, Player p_player) => UnityEngine.Mathf.Max(0.1f, (float)p_probability);
    public virtual double shotProbability(Player p_player, int p_distanceToGoal) {
        // In the first tutorial match, once the shoot prompt or shoot flag is set, shots start
        // from a fixed 0.3 plus shoot boosts and skip the defence calculation.
        if (TutorialController.isStatus(Tutorial.FirstMatch) && (TutorialController.showShoot || TutorialController.shoot)) {
            return (float)applyBoost(0.3f, p_player, SHOOT_BOOSTS);
        }
        CommonLogic.shotPotentialAgainstDefense(p_player, p_distanceToGoal);
        double probability = double.Parse(p_player.getProperty(PlayerProperties.SHOT_POTENTIAL) as string);
        if (p_player.team.isHuman) probability = ResultResolver.instance().modifySuccessRate(p_player.match, probability, Button.SHOOT);
        probability = applyFatigue(probability, p_player);
        probability = applyMinimum(probability, p_player);
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = applyBoost(probability, p_player, SHOOT_BOOSTS);
        return probability;
    }
    /// <summary>
    /// Passes -1 as the distance to CommonLogic.
    /// </summary>
    public virtual double shotProbability(Player p_player) => shotProbability(p_player, -1);
    public virtual double stealProbability(Player p_player) {
        double probability;
        // The calculation is chosen by the target's intent: a drive (fast break or not), then a
        // shot, else a pass. With no target the base is 0.
        if (p_player.defenseTarget != null) {
            if (p_player.defenseTarget.isGoingToDrive()) {
                if (p_player.defenseTarget.isGoingToFastbreak()) CommonLogic.potentialAgainstDrive(p_player, true); else CommonLogic.potentialAgainstDrive(p_player, false);
            } else if (p_player.defenseTarget.isGoingToShoot()) CommonLogic.potentialAgainstShot(p_player); else CommonLogic.potentialAgainstPass(p_player);
            probability = double.Parse(p_player.getProperty(PlayerProperties.DEFEND_POTENTIAL) as string);
        } else probability = 0;
        // The modifier is applied to the chance of failure and converted back: base 0.3 sends 0.7,
        // and a returned 0.6 gives 0.4. Steal, block and defend pass 3, 1 and 2 here.
        probability = 1 - ResultResolver.instance().modifySuccessRate(p_player.match, 1 - probability, 3);
        probability = ResultResolver.instance().modifySuccessForSteal(p_player.match, probability);
        probability = applyFatigue(probability, p_player);
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = applyBoost(probability, p_player, STEAL_BOOSTS);
        probability = capProbability(probability, p_player);
        return probability;
    }
    public virtual double blockProbability(Player p_player) {
        // Unlike steal, block needs a target that holds the ball; otherwise DEFEND_POTENTIAL is
        // set to "0", so the parse below reads 0.
        if (p_player.defenseTarget != null && p_player.defenseTarget.hasBall()) {
            if (p_player.defenseTarget.isGoingToDrive()) {
                if (p_player.defenseTarget.isGoingToFastbreak()) CommonLogic.potentialAgainstDrive(p_player, true); else CommonLogic.potentialAgainstDrive(p_player, false);
            } else if (p_player.defenseTarget.isGoingToShoot()) CommonLogic.potentialAgainstShot(p_player); else CommonLogic.potentialAgainstPass(p_player);
        } else p_player.setProperty(PlayerProperties.DEFEND_POTENTIAL, "0");
        double probability = double.Parse(p_player.getProperty(PlayerProperties.DEFEND_POTENTIAL) as string);
        probability = 1 - ResultResolver.instance().modifySuccessRate(p_player.match, 1 - probability, 1);
        probability = ResultResolver.instance().modifySuccessForBlock(p_player.match, probability);
        probability = applyFatigue(probability, p_player);
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = capProbability(probability, p_player);
        probability = applyBoost(probability, p_player, BLOCK_BOOSTS);
        return probability;
    }
    /// <summary>
    /// The potential and boosts come from the receiver, while the human check, fatigue and
    /// probFactor use the passer.
    /// </summary>
    public virtual double passProbability(Player p_player, Player p_receiver) {
        CommonLogic.passPotentialAgainstDefense(p_receiver);
        double probability = double.Parse(p_receiver.getProperty(PlayerProperties.PASS_POTENTIAL) as string);
        if (p_player.team.isHuman) probability = ResultResolver.instance().modifySuccessRate(p_player.match, probability, Button.PASS);
        probability = applyFatigue(probability, p_player);
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = applyBoost(probability, p_receiver, PASS_BOOSTS);
        return probability;
    }
    public virtual double defendProbability(Player p_player) {
        double probability;
        // Same shape as steal, but it needs the target to hold the ball, calls the pass variant
        // with false, and applies the 0.1 minimum after fatigue.
        if (p_player.defenseTarget != null && p_player.defenseTarget.hasBall()) {
            if (p_player.defenseTarget.isGoingToDrive()) {
                if (p_player.defenseTarget.isGoingToFastbreak()) CommonLogic.potentialAgainstDrive(p_player, true); else CommonLogic.potentialAgainstDrive(p_player, false);
            } else if (p_player.defenseTarget.isGoingToShoot()) CommonLogic.potentialAgainstShot(p_player); else CommonLogic.potentialAgainstPass(p_player, false);
            probability = double.Parse(p_player.getProperty(PlayerProperties.DEFEND_POTENTIAL) as string);
        } else probability = 0;
        probability = 1 - ResultResolver.instance().modifySuccessRate(p_player.match, 1 - probability, 2);
        probability = applyFatigue(probability, p_player);
        probability = applyMinimum(probability, p_player);
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = applyBoost(probability, p_player, DEFEND_BOOSTS);
        probability = capProbability(probability, p_player);
        return probability;
    }
    public virtual bool shouldAttemptAlleyOop(Player p_player, Player p_ballOwner) {
        // All three conditions must hold before any roll. The rate comes from the ALLEY_OOP_RATE
        // table at row floor(distance to goal), column 0; e.g. distance 3.7 reads row 3.
        if (p_player.inDunkRange() && !p_player.behindBasket() && p_player.skills.canAlleyoop(p_player, p_ballOwner)) {
            DataTable alleyOopRates = GameSettings.instance().getTable(GameSettings.ALLEY_OOP_RATE);
            double rate = alleyOopRates.getValue(UnityEngine.Mathf.FloorToInt(p_player.distanceToGoal()), 0);
            return successRoll("shouldAttemptAlleyOop", rate);
        }
        return false;
    }
    public virtual double clearProbability(Player p_player) {
        // Human clears always succeed.
        if (p_player.team.isHuman) return 1f;
        Vector2D clearLocation = p_player.clearLocation;
        // Falls linearly from 1 at the clear location to 0 at half the court width; e.g. a quarter
        // court width away gives 0.5. The check below sets anything negative, or NaN, to 0.
        double probability = 1f - p_player.distanceToPoint(clearLocation) / (Court.COURT_WIDTH * 0.5f);
        if (!(probability >= 0)) probability = 0;
        probability *= (p_player.vo as PlayerVo).probFactor;
        probability = applyBoost(probability, p_player, CLEAR_BOOSTS);
        return probability;
    }
    private double capProbability(double p_probability, Player p_player) {
        return p_probability;
    }
    public virtual bool hasPassedEnough(Player p_player) {
        // The row is the team's AI pass count capped at 6, and the column is aggressiveness minus
        // 1, so aggressiveness 1 reads column 0 and 8 passes read row 6. A successful roll means
        // keep passing, so the method returns its negation.
        DataTable passRates = GameSettings.instance().getTable(GameSettings.AI_PASS_RATE);
        int aggressiveness = (int)p_player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
        int passes = UnityEngine.Mathf.Min(p_player.team.AIPasses, 6);
        double rate = passRates.getValue(passes, aggressiveness - 1);
        bool keepPassing = successRoll("hasPassedEnough", rate);
        return !keepPassing;
    }
}
