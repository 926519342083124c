/*
 * Turns an offensive action into a concrete outcome. resolveSetAction collects both teams' active
 * choices, may recompute the success rate and adjust it for the defense, adds the overtime bonus
 * and passes it to resolveAction. resolveAction rolls one die to decide success and loads the
 * outcome weights from the success or failure table. It lays those weights out as cumulative bands
 * on [0,1] and uses the same die to pick a band. The fields m_totalWeight and m_match are shared
 * between calls: loadResultsData or getMaxWeightIgnoringType must fill m_totalWeight before any
 * normalize method divides by it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[SerializableAttribute]
public class ResultResolver {
	
	/// <summary>
	/// Added to the offense's success rate in overtime; applyOTBoost caps the sum at 1.
	/// </summary>
	private float OVERTIME_BOOST = 0.1f;
	private float MAX_FTE_BOOST_LEVEL = 4f;
	private float BASE_FTE_BOOST = .2f;
	
	/// <summary>
	/// These defense codes double as column indices into a results table row: column 0 holds the
	/// base weight and column N holds the modifier for defense code N.
	/// </summary>
	private const int BLOCK_DEFENSE = 1;
	private const int DEFEND_DEFENSE = 2;
	private const int STEAL_DEFENSE = 3;
	private const int OTHER_DEFENSE = 4;
	private const int SKIP_DEFENSE = 5;
	
	[NonSerialized]
	private static ResultResolver s_instance = null;
	
	/// <summary>
	/// Sum of weight times modifier over the rows loaded from the current table; the normalize
	/// methods divide by it to scale each weight into a share of probability.
	/// </summary>
	private double m_totalWeight;
	/// <summary>
	/// Defense boost as a fraction (0..1), subtracted from the offense's success rate and used to
	/// size the block or steal band.
	/// </summary>
	private double m_boosts;
	private Match m_match;
	
	public ResultResolver() {
	}

	/// <summary>
	/// Dribbling states resolve nothing here; any other next state resolves the team's chosen
	/// action, always with the defense's chosen defense type.
	/// </summary>
	public virtual void resolveNextAction(Player p_player) {
		ActionState nextAction = p_player.actionController.nextState;
		if (!nextAction.Equals(DribbleIdle.instance()) && !nextAction.Equals(Dribble.instance())) {
			resolveSetAction(p_player.match, false);
		}
	}

	public virtual void resolveButtonAction(Match p_match) {
		resolveSetAction(p_match, false);
	}

	/// <summary>
	/// p_useDefaultDefense forces the skip column no matter what the defense chose.
	/// </summary>
	public virtual void resolveSetAction(Match p_match, bool p_useDefaultDefense) {
		m_match = p_match;
		Team offense = m_match.getOffensiveTeam();
		Team defense = offense.opposingTeam;
		int defenseType;
		if (p_useDefaultDefense) {
			defenseType = SKIP_DEFENSE;
		} else {
			defenseType = getDefenseType(defense.activeChoice.name);
		}
		string offenseType = offense.activeChoice.name;
		double successRate = offense.activeChoice.successRate;
		
		// -1 means no forced outcome; otherwise resolveAction puts this id on the result in place
		// of the rolled one.
		int resolvedAction = -1;
		// A forced offense result sets the rate to 1, which guarantees success unless a defense
		// boost is later subtracted.
		if (offense.activeChoice.forceSuccess) {
			successRate = 1.0;
			resolvedAction = offense.activeChoice.forceAction;
		}
		
		// Only a human defense triggers the recompute and defense adjustment below; against a
		// non-human defense the stored rate is used as is and no boost applies.
		if (defense.isHuman) {
			// Refreshes the stored success rate from the ball owner's current probabilities before
			// it is read again just below.
			resetProbability(p_match.ball.owner);
			if (!offense.activeChoice.forceSuccess) {
				successRate = offense.activeChoice.successRate;
				successRate = instance().modifySuccessRate(m_match, successRate, defenseType);
			}
			// boostPercentage is a whole-number percent, so 25 becomes 0.25; the cap keeps it at 1
			// or below.
			m_boosts = defense.match.boostPercentage * .01f;
			m_boosts = Mathf.Min(1, (float)m_boosts);
			// A forced defense result comes after the offense one, so it wins: the rate drops to 0
			// and the defense's forced id replaces the offense's.
			if (defense.activeChoice.forceSuccess) {
				successRate = 0;
				resolvedAction = defense.activeChoice.forceAction;
			}
		} else {
			m_boosts = 0;
		}
		// Both forced actions are cleared so they apply to this resolution only.
		offense.activeChoice.forceAction = -1;
		defense.activeChoice.forceAction = -1;
		successRate = applyInvisibleBoosts(successRate, offense);
		ResultData result = resolveAction(successRate, offenseType, defenseType, m_boosts, resolvedAction);		
		m_match.actionResult = result;
		// The human team's choice gets the success flag whichever side it is playing.
		m_match.humanTeam.activeChoice.success = result.success;
	}
	
	private double applyInvisibleBoosts(double p_offensiveSuccessRate, Team p_offensiveTeam) {
		double m_successRate;
		m_successRate = p_offensiveSuccessRate;

		m_successRate = applyOTBoost(m_successRate, p_offensiveTeam);

		return m_successRate;
	}

	private double applyFTEBoost(double p_successRate, Team p_offense) {
		GameMain gameController;
		Match match = p_offense.match;
		gameController = match.game;
		User user = gameController.user;
		int userLevel = user.level;
		double successRate = p_successRate;

		if(userLevel <= MAX_FTE_BOOST_LEVEL) {
			float boost;
			float boostPercentage = 1- ((userLevel - 1) / MAX_FTE_BOOST_LEVEL);
			boost = BASE_FTE_BOOST * boostPercentage;

			if(p_offense.isHuman) {
				successRate +=  boost;
			}
		}
		
		if(successRate > 1f) {
			successRate = 1f;
		}
		
		if(successRate < 0f) {
			successRate = 0f;
		}
		
		return successRate;
	}
	
	/// <summary>
	/// Example: in overtime, with an offense rating of 80 against 75, a rate of 0.95 becomes
	/// min(1.05, 1) = 1. A tie or lower rating adds nothing, and outside overtime the rate passes
	/// through with only the upper cap.
	/// </summary>
	private double applyOTBoost(double p_successRate, Team p_offense) {
		GameMain gameController;
		Match match = p_offense.match;
		gameController = match.game;
		int period = match.period;
		double successRate = p_successRate;

		if(period == Match.OVERTIME_PERIOD) {
			Team defenseTeam;
			double offenseRating;
			double defenseRating;

			defenseTeam = p_offense.opposingTeam;
			offenseRating = p_offense.vo.rating;
			defenseRating = defenseTeam.vo.rating;

			if(offenseRating > defenseRating) {
				successRate += OVERTIME_BOOST; //10% boost
			}
		}

		if(successRate > 1f) {
			successRate = 1f;
		}

		return successRate;
	}

	/// <summary>
	/// Overwrites the offense choice's successRate from ProbabilityCalculator, based on the action
	/// type and the ball owner; with no owner the stored rate stays.
	/// </summary>
	private void resetProbability(Player p_player) {
		if(p_player == null) {
			return;
		}
		string offenseType;
		Team offense;
		offense = m_match.getOffensiveTeam();
		offenseType = offense.activeChoice.name;

		if((offenseType == Button.FAST_BREAK)) {
			offense.activeChoice.successRate = ProbabilityCalculator.instance().fastbreakProbability(p_player);
		} else if ((offenseType == Button.DRIVE) || (offenseType == Button.GIVE_AND_GO) || (offenseType == Button.PICK)) {
			offense.activeChoice.successRate = ProbabilityCalculator.instance().driveProbability(p_player);
		} else if ((offenseType == Button.SHOOT) || (offenseType == Button.SHOOT_THREE) || (offenseType == Button.FAKE_SHOT) || (offenseType == Button.LAYUP)) {
			offense.activeChoice.successRate = ProbabilityCalculator.instance().shotProbability(p_player);
		} else if ((offenseType == Button.PASS) || (offenseType == Button.ALLEYOOP) || (offenseType == Button.POST) || (offenseType == Button.KICKOUT) || (offenseType == Button.HOLD)) {
			Player receiver;
			// When a pass-type action has no receiver set, the passer is stored as receiver and
			// the pass probability is computed against that.
			if (p_player.team.receiver == null) {
				p_player.team.receiver = p_player;
			}
			receiver = p_player.team.receiver;
			offense.activeChoice.successRate = ProbabilityCalculator.instance().passProbability(p_player, receiver);
		} else {
			// An unmatched action name keeps its old successRate.
			Debug.Log("missed a case for the AI");
		}
	}
	
	/// <summary>
	/// Gives a logged estimate of the base chance for an action by delegating to CommonLogic's
	/// logging helpers; unrecognised actions log a message and yield 0.
	/// </summary>
	public virtual double logBaseProbability(string p_offense, Match p_match) {
		if(p_offense == Button.DUNK) {
			DebugData.logAction(1, "Dunk -- 100%");
			return 0;
		}
		
		if(p_offense == Button.SHOOT || p_offense == Button.FAKE_SHOT  || p_offense == Button.SHOOT_THREE) {
			double prob;
			Player p = p_match.ball.owner;
			// willFakeShot is set around the shot estimate so the fake-shot case is included in
			// it, then reset.
			if(p && p_offense == Button.FAKE_SHOT) p.willFakeShot = true;
			
			prob = CommonLogic.potentialAgainstShotLog(p_match);
			if(p_match.ball.owner) p.willFakeShot = false;
			return prob;
		}
		
		if(p_offense == Button.LAYUP) {
			return CommonLogic.potentialAgainstShotLog(p_match);
		}
		
		if(p_offense == Button.DRIVE ) {
			return CommonLogic.potentialAgainstDriveLog(p_match);
		}
		
		if(p_offense == Button.PASS || p_offense == Button.ALLEYOOP || p_offense == Button.POST || p_offense == Button.KICKOUT) {
			return CommonLogic.potentialAgainstPassLog(p_match);
		}
		
		DebugData.logAction(1,"Can't recreate this kind of action");
		return 0;
	}
	
	private string getDefenseString(int p_type) {
		return p_type == BLOCK_DEFENSE? Button.BLOCK :
			p_type == DEFEND_DEFENSE? Button.DEFEND :
			p_type == STEAL_DEFENSE? Button.STEAL  :
			"skip";
	}
	
	/// <summary>
	/// Maps a defense button name to a column code: DOUBLE_UP counts as defend, CHEAT as steal,
	/// HOLD as skip, and any other name falls into OTHER_DEFENSE (column 4).
	/// </summary>
	private int getDefenseType(string p_name) {
		int type;
		
		type = SKIP_DEFENSE;
		
		if(p_name == Button.BLOCK) type = BLOCK_DEFENSE;
		else if(p_name == Button.DEFEND || p_name == Button.DOUBLE_UP) type = DEFEND_DEFENSE;
		else if(p_name == Button.STEAL || p_name == Button.CHEAT) type = STEAL_DEFENSE;
		else if(p_name == Button.SKIP || p_name == Button.HOLD) type = SKIP_DEFENSE;
		else  type = OTHER_DEFENSE;

		return type;
	}

	/// <summary>
	/// Resolves with a rate and defense type given by the caller, with no boost and no forced
	/// outcome.
	/// </summary>
	public virtual void resolveSpecialAction(double p_successRate, string p_action, int p_defenseType, Match p_match) {
		m_match = p_match;
		ResultData result = resolveAction(p_successRate, p_action, p_defenseType, 0, -1);		
		m_match.actionResult = result;
		m_match.humanTeam.activeChoice.success = result.success;
	}
	
	/// <summary>
	/// Rolls one uniform die in [0,1] and calls it a success when die &lt;= rate minus boosts,
	/// clamped to [0,1]; for example 0.7 - 0.25 gives 0.45. The same die then picks an outcome
	/// band, so success bands must fill [0, rate] and failure bands (rate, 1].
	/// </summary>
	public virtual ResultData resolveAction(double p_successRate, string p_action, int p_defenseType, double p_boosts, int p_forcedAction) {
		double die;
		Boolean success;
		ResultData result;
		DataTable table;
		List<ResultData> actionResults = new List<ResultData>(10);
		double tweakedRate = p_successRate;
		tweakedRate -= p_boosts;
		tweakedRate = Mathf.Max(0, (float)tweakedRate);
		tweakedRate = Mathf.Min(1, (float)tweakedRate);
		die = UnityEngine.Random.value;
		
		// In the first-match tutorial, each pending step forces the die to half the rate, which
		// guarantees success; the one-shot flags are cleared so later actions roll normally.
		if(TutorialController.isStatus(Tutorial.FirstMatch)) { //TUTORIAL
			if(TutorialController.showPass) {
				die = tweakedRate/2;
			} else if (TutorialController.pass == true) {
				TutorialController.pass = false;
				TutorialController.skipFlag++;
				die = tweakedRate/2;
			} else if (TutorialController.shoot == true) {
				TutorialController.shoot = false;
				die = tweakedRate/2;
				TutorialController.drawLine = true;
			} else if (TutorialController.steal == true) {
				TutorialController.steal = false;
				die = tweakedRate/2;
			}
		}
		
		if(die > tweakedRate) {
			success = false;
		} else {
			success = true;
		}

		// loadResultsData also resets and refills m_totalWeight, which the normalize call below
		// depends on.
		table = getTable(p_action, success);
		loadResultsData(actionResults, table, p_defenseType);

		// Only a failed roll against a boosted block or steal defense carves out a dedicated band
		// for that defensive outcome; every other case spreads the weights evenly.
		if(p_defenseType == BLOCK_DEFENSE && p_boosts > 0 && !success) {
			normalizeResultsDataForBlock(actionResults, p_successRate, success, p_boosts);
		} else if(p_defenseType == STEAL_DEFENSE  && p_boosts > 0 && !success) {
			normalizeResultsDataForSteal(actionResults, p_successRate, success, p_boosts);
		} else {
			normalizeResultsData(actionResults, tweakedRate, success);
		}
		result = chooseResult(actionResults, die);
		result.success = success;
		// A forced outcome replaces only the id; the success flag still comes from the roll.
		if(p_forcedAction != -1) {
			result.id = p_forcedAction;
		}

		return result;
	}
	
	/// <summary>
	/// First lays out plain failure bands, then rebuilds them so the blocked outcome gets a fixed
	/// band sized from its table share of 1 - rate, plus the boost, capped at 1. The rebuild starts
	/// at the boosted rate, so the failure span matches the threshold the die was compared with.
	/// </summary>
	public virtual void normalizeResultsDataForBlock(List<ResultData> p_actionResults, double p_successRate, Boolean p_success, double p_boosts) {
		normalizeResultsData(p_actionResults, p_successRate, p_success);
		
		if(!p_success) {
			double constantSize;
			double allottedConstantSize;
			double tweakedRate = p_successRate;
			tweakedRate -= p_boosts;
			tweakedRate = Mathf.Max(0, (float)tweakedRate);				
			// Example: rate 0.6 gives 0.4; if blocked holds 2 of the 8 failure weight units,
			// modifySuccessForBlock returns 0.1; a boost of 0.25 makes the band 0.35.
			constantSize = 1 - p_successRate;
			constantSize = modifySuccessForBlock(m_match, constantSize);
			allottedConstantSize = Mathf.Min((float)(constantSize + p_boosts), 1f);
			
			TraceResults(p_actionResults,p_boosts);
			normalizeResultsWithConstants(p_actionResults, tweakedRate, p_success, BLOCK_DEFENSE, allottedConstantSize);
			TraceResults(p_actionResults,p_boosts);
		}
	}

	/// <summary>
	/// Same as the block version, but the band goes to the steal outcomes, sized from the steal
	/// column's share.
	/// </summary>
	public virtual void normalizeResultsDataForSteal(List<ResultData> p_actionResults, double p_successRate, Boolean p_success, double p_boosts) {
		normalizeResultsData(p_actionResults, p_successRate, p_success);

		if(!p_success) {
			double constantSize;
			double allottedConstantSize;
			double tweakedRate = p_successRate;
			tweakedRate -= p_boosts;
			tweakedRate = Mathf.Max(0, (float)tweakedRate);				
			constantSize = 1 - p_successRate;
			constantSize = modifySuccessForSteal(m_match, constantSize);
			allottedConstantSize = Mathf.Min((float)(constantSize + p_boosts), 1f);
			
			TraceResults(p_actionResults,p_boosts);
			normalizeResultsWithConstants(p_actionResults, tweakedRate, p_success, STEAL_DEFENSE, allottedConstantSize);
			TraceResults(p_actionResults,p_boosts);
		}
	}
	
	public virtual void TraceResults(List<ResultData> list, double boosts) {
		for(int i = 0, n = list.Count; i < n; i++) {
			ResultData res = list[i];
		}
	}
	
	/// <summary>
	/// Rebuilds the cumulative bands when one defense type owns a fixed band of p_constantSize. On
	/// failure the bands start at p_successRate; each row the defense type ignores gets the whole
	/// constant, and the other rows share 1 - rate - constant in proportion to their weight.
	/// Example: rate 0.3, constant 0.4, other weights miss 4 and rebound 2 (total 6): miss tops at
	/// 0.3 + 4 * 0.3 / 6 = 0.5, blocked at 0.9, rebound at 1.0.
	/// </summary>
	public virtual void normalizeResultsWithConstants(List<ResultData> p_actionResults, double p_successRate, Boolean p_success, int p_constantType, double p_constantSize) {
		double normalizationConstant;
		ResultData result;
		int n;
		double decimalPercentage;
		double prevPercentage;
		double conversionFactor;
		double newWeight;
		DataTable dataTable;
		Team offense;
		string type;
		
		prevPercentage = 0;
		offense = m_match.getOffensiveTeam();
		type = offense.activeChoice.name;
		// The table is looked up again from the offense choice in m_match, so the caller must have
		// set m_match to the same match the results came from.
		dataTable = getTable(type, p_success);

		if(p_success) {
			normalizationConstant = p_successRate;
			prevPercentage = 0;
		} else {
			normalizationConstant = 1 - p_successRate - p_constantSize;
			prevPercentage = p_successRate;
		}

		n = p_actionResults.Count;
		// Replaces m_totalWeight with the total that leaves out the ignored rows, so only the rows
		// that are not ignored share the remaining space.
		getMaxWeightIgnoringType(dataTable, p_constantType);
		conversionFactor = 1/m_totalWeight;
		newWeight = conversionFactor * normalizationConstant;

		for(int i = 0; i < n; i++) {
			result = p_actionResults[i];
			if(!ignoringKey(p_constantType, result.id)) {
				decimalPercentage = result.percentage * newWeight + prevPercentage;
				result.normalizedPercentage = decimalPercentage;
				prevPercentage = decimalPercentage;
			} else {
				decimalPercentage = p_constantSize + prevPercentage;
				result.normalizedPercentage = decimalPercentage;
				prevPercentage = decimalPercentage;
			}
		}
	}

	/// <summary>
	/// Sums base weight times the given defense column over the table's numeric rows, skipping any
	/// outcome that ignoringKey reserves for that defense type; the result goes into m_totalWeight
	/// instead of being returned.
	/// </summary>
	public virtual void getMaxWeightIgnoringType(DataTable p_table, int p_defenseType) {
		int n;
		UnityScript.Lang.Array keys;
		double weight;
		double totalRolls;
		float typicalResult;
		UnityScript.Lang.Array row;
		String keyString;
		int actionIndex;
		
		keys = p_table.keys;
		n = keys.length;
		m_totalWeight = 0;

		for(int i = 0; i < n; i++) {
			keyString = keys[i] as String;
			row = p_table.getRow(keyString);
			// Rows whose first cell is a string carry no weights and are skipped here and in every
			// other table loop.
			if(!(row[0] is String)) {
				typicalResult = Convert.ToSingle(row[0]);
				actionIndex = ActionOutcomes.instance().NameToID(keyString);
				if(!ignoringKey(p_defenseType, actionIndex)) {
					weight = Convert.ToDouble(row[0]);
					totalRolls = Convert.ToDouble(row[p_defenseType]);				
					m_totalWeight += weight * totalRolls;
				}
			}
		}
	}
	
	/// <summary>
	/// Tells which outcome ids get the fixed defense band: BLOCKED for a block, and both STEAL and
	/// STOLEN for a steal. It is false for every other pair.
	/// </summary>
	public virtual bool ignoringKey(int p_ignoreType, int p_actionType) {
		if(p_ignoreType == BLOCK_DEFENSE && p_actionType == ActionOutcomes.BLOCKED) {
			return true;
		}
		
		if(p_ignoreType == STEAL_DEFENSE) {
			if(p_actionType == ActionOutcomes.STEAL) {
				return true;
			}
			if(p_actionType == ActionOutcomes.STOLEN) {
				return true;
			}
		}
		
		return false;
	}
	
	public virtual double modifySuccessRate(Match p_match, double p_successRate, int p_defenseType) {
		m_match = p_match;
		string offenseType;
		Team offense;
		offense = m_match.getOffensiveTeam();
		offenseType = offense.activeChoice.name;
		return modifySuccessRate(p_successRate, offenseType, p_defenseType);
	}
	
	/// <summary>
	/// Returns p_successRate scaled by the blocked row's share of the failure table's total weight
	/// in the block column (column 1). Example: blocked 2 of 8 gives 0.25 * input. A table whose
	/// weights sum to zero divides by zero here.
	/// </summary>
	public virtual double modifySuccessForBlock(Match p_match, double p_successRate) {
		string offenseType;
		Team offense;
		int n;
		int i;
		double weight;
		double totalRolls;
		UnityScript.Lang.Array row;
		UnityScript.Lang.Array keys;
		String key;
		DataTable successTable;
		double totalStopped;
		double blockedStopped;
		
		m_match = p_match;
		offense = m_match.getOffensiveTeam();
		offenseType = offense.activeChoice.name;
		blockedStopped = 0;
		successTable = getTable(offenseType, false);
		offense = m_match.getOffensiveTeam();
		offenseType = offense.activeChoice.name;
		keys = successTable.keys;
		n = keys.length;
		totalStopped = 0;
		i = 0;
		for(; i < n; i++) {
			key = keys[i] as String;
			row = successTable.getRow(key);
			if(!(row[0] is String)) {
				weight = Convert.ToDouble(row[0]);
				totalRolls = Convert.ToDouble(row[1]);	
				totalStopped += weight * totalRolls;
				if(key.Equals(ActionOutcomes.BLOCKED_NAME)) {
					blockedStopped = weight * totalRolls;
				} 
			}
		}
		
		double blockedRatio = (blockedStopped/totalStopped);
		return blockedRatio * p_successRate;
	}

	/// <summary>
	/// Like modifySuccessForBlock, but it reads the steal column (column 3) and takes the steal or
	/// stolen row as the numerator.
	/// </summary>
	public virtual double modifySuccessForSteal(Match p_match, double p_successRate) {
		string offenseType;
		Team offense;
		int n;
		int i;
		double weight;
		double totalRolls;
		UnityScript.Lang.Array row;
		UnityScript.Lang.Array keys;
		String key;
		DataTable successTable;
		double totalStopped;
		double stealStopped;

		m_match = p_match;
		offense = m_match.getOffensiveTeam();
		offenseType = offense.activeChoice.name;
		stealStopped = 0;
		successTable = getTable(offenseType, false);
		offense = m_match.getOffensiveTeam();
		offenseType = offense.activeChoice.name;
		keys = successTable.keys;
		n = keys.length;
		totalStopped = 0;
		i = 0;
		
		for(i = 0; i < n; i++) {
			key = keys[i] as String;
			row = successTable.getRow(key);
			if(!(row[0] is String)) {
				weight = Convert.ToDouble(row[0]);
				totalRolls = Convert.ToDouble(row[3]);	
				totalStopped += weight * totalRolls;
				if(key.Equals(ActionOutcomes.STEAL_NAME) || key.Equals(ActionOutcomes.STOLEN_NAME)) {
					stealStopped = weight * totalRolls;
				} 
			}
		}
		
		double stealRatio = stealStopped/totalStopped;
		return stealRatio * p_successRate;
	}

	/// <summary>
	/// Derives the defense type from the defense's current choice and applies the weighting to the
	/// action named by the caller instead of the offense's choice.
	/// </summary>
	public virtual double modifySuccessRate(Match p_match, double p_successRate, string p_offenseType) {
		m_match = p_match;
		Team offense = m_match.getOffensiveTeam();
		Team defense = offense.opposingTeam;
		int defenseType = getDefenseType(defense.activeChoice.name);
		return modifySuccessRate(p_successRate, p_offenseType, defenseType);
	}

	/// <summary>
	/// Reweights a base success rate by how the defense column scales each table. Success mass is p
	/// times the mean success modifier, failure mass is (1 - p) times the mean failure modifier,
	/// and the result is their ratio. Example: successes have weights 3 and 1 with modifiers 1 and
	/// 0.5 (3.5 of 4), failures have weight 2 with modifier 2 (4 of 2), p = 0.5: 0.4375 / (0.4375 +
	/// 1.0) ≈ 0.304.
	/// </summary>
	private double modifySuccessRate(double p_successRate, string p_action, int p_defenseType) {
		int n;
		int i;
		UnityScript.Lang.Array keys;
		double weight;
		double modifier;
		double typicalResult;
		UnityScript.Lang.Array row;
		String key;
		double totalSuccesses = 0;
		double totalStopped = 0;
		double totalStops = 0;
		double totalFailures = 0;
		DataTable successTable;
		DataTable failureTable;
		double successModifier;
		double failureModifier;
		double newProbability;
		
		totalSuccesses = 0;
		totalStopped = 0;
		totalStops = 0;
		successTable = getTable(p_action, true);
		failureTable = getTable(p_action, false);
		
		keys = successTable.keys;
		n = keys.length;
		weight = 0;
		i = 0;
		for(; i < n; i++) {
			key = keys[i] as String;
			row = successTable.getRow(key);
			if(!(row[0] is String)) {
				typicalResult = Convert.ToDouble(row[0]);
				modifier = Convert.ToDouble(row[p_defenseType]);
				totalSuccesses += typicalResult;				
				totalStopped += typicalResult * modifier;
			}
		}
		
		keys = failureTable.keys;
		n = keys.length;
		weight = 0;
		i = 0;
		for(; i < n; i++) {
			key = keys[i] as String;
			row = failureTable.getRow(key);
			if(!(row[0] is String)) {
				typicalResult = Convert.ToDouble(row[0]);
				modifier = Convert.ToDouble(row[p_defenseType]);
				totalFailures += typicalResult;				
				totalStops += typicalResult * modifier;
			}
		}
		
		successModifier = totalStopped * (p_successRate/totalSuccesses);
		failureModifier = totalStops * ( (1 - p_successRate)/totalFailures);
		
		newProbability = successModifier/(successModifier + failureModifier);
		return newProbability; 
	}

	private void logNormalizedResults(List<ResultData> p_actionResults, bool p_success, double p_successRate) {
		bool logNormalized = true;
		int n;
		int i;
		string message;
		ResultData result;
		double prevPercentage;
		
		n = p_actionResults.Count;
		message = "NORMALIZED RESULT POSSIBILITIES:";
		
		prevPercentage = 0;
		if(!p_success) {
			message += "\n    success cases -- " + p_successRate.ToString("F2");
			prevPercentage = p_successRate;
		}
		
		for(i = 0; i < n; i++) {
			result = p_actionResults[i];
			message += "\n    " + result.name + " top value:" + result.normalizedPercentage.ToString("F2") + " %:" + (result.normalizedPercentage - prevPercentage).ToString("F2");
			prevPercentage = result.normalizedPercentage;
		}
		
		if(p_success == logNormalized) message += "\n    failure cases -- 1.0 %: " + (1-prevPercentage).ToString("F2");
		DebugData.logAction(5,message);
	}
	
	private double modifySuccessRateLog(double p_successRate, string p_action, int p_defenseType) {
		int n;
		int i;
		UnityScript.Lang.Array keys;
		double weight;
		double modifier;
		double typicalResult;
		UnityScript.Lang.Array row;
		String key;
		double totalSuccesses = 0;
		double totalStopped = 0;
		double totalStops = 0;
		double totalFailures = 0;
		DataTable successTable;
		DataTable failureTable;
		double successModifier;
		double failureModifier;
		double newProbability;
		
		
		totalSuccesses = 0;
		totalStopped = 0;
		totalStops = 0;
		successTable = getTable(p_action, true);
		failureTable = getTable(p_action, false);
		
		keys = successTable.keys;
		n = keys.length;
		weight = 0;
		i = 0;
		for(; i < n; i++) {
			key = keys[i] as String;
			row = successTable.getRow(key);
			if(!(row[0] is String)) {
				typicalResult = Convert.ToDouble(row[0]);
				modifier = Convert.ToDouble(row[p_defenseType]);
				totalSuccesses += typicalResult;				
				totalStopped += typicalResult * modifier;
			}
		}
		
		keys = failureTable.keys;
		n = keys.length;
		weight = 0;
		i = 0;
		for(; i < n; i++) {
			key = keys[i] as String;
			row = failureTable.getRow(key);
			if(!(row[0] is String)) {
				typicalResult = Convert.ToDouble(row[0]);
				modifier = Convert.ToDouble(row[p_defenseType]);
				totalFailures += typicalResult;				
				totalStops += typicalResult * modifier;
			}
		}
		
		successModifier = totalStopped * (p_successRate/totalSuccesses);
		failureModifier = totalStops * ( (1 - p_successRate)/totalFailures);
		
		newProbability = successModifier/(successModifier + failureModifier);
		DebugData.logAction(3, "defense modifiers--  Success weight: " + successModifier.ToString("F2") + " failure weight: " + failureModifier.ToString("F2") + "\n     base weights-- success: " + totalSuccesses.ToString("F2") + " failure:" + totalFailures.ToString("F2") + "\n     normalized weights-- success: " + successModifier.ToString("F2") + " failure:" + failureModifier.ToString("F2") + "\n     new rate: " + newProbability.ToString("F2"));
		return newProbability; 
	}

	/// <summary>
	/// Returns the first outcome whose cumulative top is above the die, skipping zero-weight or
	/// zero-top entries. If the die passes every top, the last non-zero entry is returned, and null
	/// comes back when all entries are zero. The returned entry's used flag is cleared.
	/// </summary>
	private ResultData chooseResult(List<ResultData> p_actionResults, double p_die) {
		int index = 0;
		ResultData result;
		ResultData lastResult = null;
		int n;
		int i;
		
		n = p_actionResults.Count;
		i = 0;
		for(i = 0; i < n; i++) {
			result = p_actionResults[i];
			if(result.percentage == 0 || result.normalizedPercentage == 0) {
				continue;
			}
			lastResult = result;
			if(p_die >= result.normalizedPercentage) {
				continue;
			}else {
				result.used = false;
				return result;
			}
		}
		if(lastResult != null) {
			lastResult.used = false;
		}
		return lastResult;
	}

	/// <summary>
	/// Turns each weight into a cumulative top: success bands cover [0, rate] and failure bands
	/// cover [rate, 1], each in proportion to weight / m_totalWeight. Example: failure, rate 0.6,
	/// weights 2 and 6 (total 8): 0.6 + 0.1 = 0.7, then 1.0; a die of 0.75 picks the second.
	/// </summary>
	private void normalizeResultsData(List<ResultData> p_actionResults, double p_successRate, Boolean p_success) {
		double normalizationConstant;
		ResultData result;
		int i;
		int n;
		double decimalPercentage;
		double prevPercentage;
		double conversionFactor;
		double newWeight;
		
		prevPercentage = 0;

		if(p_success) {
			normalizationConstant = p_successRate;
			prevPercentage = 0;
		} else {
			normalizationConstant = (1-p_successRate);
			prevPercentage = p_successRate;
		}

		n = p_actionResults.Count;
		conversionFactor = 1/m_totalWeight;
		newWeight = conversionFactor * normalizationConstant;

		for(i = 0; i < n; i++) {
			result = p_actionResults[i];
			decimalPercentage = result.percentage * newWeight + prevPercentage;
			result.normalizedPercentage = decimalPercentage;
			prevPercentage = decimalPercentage;
			}
	}

	/// <summary>
	/// Builds one ResultData per numeric row, with weight = base weight times the given defense
	/// column, and resets then accumulates m_totalWeight over the same rows. Rows are added in
	/// table key order, which sets the order of the bands later on.
	/// </summary>
	private void loadResultsData(List<ResultData> p_actionResults, DataTable p_table, int p_defenseType) {
		int n;
		int i;
		UnityScript.Lang.Array keys;
		ResultData result;
		double weight;
		double modifier;
		UnityScript.Lang.Array row;
		string key;
		int actionType;
		
		keys = p_table.keys;
		n = keys.length;
		m_totalWeight = 0;

		for(i = 0; i < n; i++) {
			key = keys[i] as string;
			row = p_table.getRow(key);
			if(!(row[0] is String)) {
				actionType = ActionOutcomes.instance().NameToID(key);
				
				weight = Convert.ToDouble(row[0]);
				modifier = Convert.ToDouble(row[p_defenseType]);
				result = new ResultData();
				result.id = actionType;
				result.name = key;
				
				result.percentage = weight * modifier;
				m_totalWeight += result.percentage;
				
        		p_actionResults.Add(result);
			}
		}
	}

	/// <summary>
	/// Shots, drives and passes each map to their own success and failure table pair; an unlisted
	/// action is logged and falls back to the shoot tables.
	/// </summary>
	private DataTable getTable(string p_action, Boolean p_success) {
		DataTable table = null;
		if(p_success) {
			
			if(p_action == Button.SHOOT || p_action == Button.SHOOT_THREE || p_action == Button.FAKE_SHOT) table = GameSettings.instance().getTable(GameSettings.SHOOT_SUCCESS_RESULTS_TABLE);
			else if(p_action == Button.LAYUP || p_action == Button.DUNK || p_action == Button.DRIVE || p_action == Button.FAST_BREAK || p_action == Button.GIVE_AND_GO || p_action == Button.PICK) table = GameSettings.instance().getTable(GameSettings.DRIVE_SUCCESS_RESULTS_TABLE);
			else if (p_action == Button.PASS || p_action == Button.ALLEYOOP || p_action == Button.KICKOUT || p_action == Button.POST || p_action == Button.HOLD) table = GameSettings.instance().getTable(GameSettings.PASS_SUCCESS_RESULTS_TABLE);
			else {
				Debug.Log("success results table not found for action " + p_action); 
				table = GameSettings.instance().getTable(GameSettings.SHOOT_SUCCESS_RESULTS_TABLE);
			}
		} else {
			if(p_action == Button.SHOOT || p_action == Button.SHOOT_THREE || p_action == Button.FAKE_SHOT) table = GameSettings.instance().getTable(GameSettings.SHOOT_FAILURE_RESULTS_TABLE);
			else if(p_action == Button.LAYUP || p_action == Button.DUNK || p_action == Button.DRIVE || p_action == Button.FAST_BREAK || p_action == Button.GIVE_AND_GO  || p_action == Button.PICK) table = GameSettings.instance().getTable(GameSettings.DRIVE_FAILURE_RESULTS_TABLE);
			else if (p_action == Button.PASS || p_action == Button.KICKOUT || p_action == Button.ALLEYOOP || p_action == Button.POST || p_action == Button.HOLD) table = GameSettings.instance().getTable(GameSettings.PASS_FAILURE_RESULTS_TABLE);
			else {
				Debug.Log("failure results table not found for action " + p_action);
				table = GameSettings.instance().getTable(GameSettings.SHOOT_FAILURE_RESULTS_TABLE);
			}
		}
		return table;
	}
	
	/// <summary>
	/// Creates the shared instance on first use and returns the same one after that;
	/// resolveSetAction goes through it for the defense adjustment.
	/// </summary>
	public static ResultResolver instance() {
    	if(null == s_instance) s_instance = new ResultResolver();
	    return s_instance;
    }
}
