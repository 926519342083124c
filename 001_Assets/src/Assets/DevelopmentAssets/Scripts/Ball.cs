/*
 * Simulates the basketball's flight and possession during a match. shoot and pass pick a BallState
 * for the BallStateMachine. The start methods lay out a rail from m_start to m_target with a
 * parabolic height, and followRail advances it by m_moveSpeed times alpha on each step. When a
 * flight ends, finishShot either scores through registerGoal or frees the ball with letLoose;
 * after that, looseUpdate and updateGravity move it by its velocity, and reboundToPlayer picks a
 * rebounder by a weighted random draw. update stores the previous location, height and alpha
 * before each state step, so letLoose can turn the last move into a velocity. Several methods
 * reuse the public m_vector as scratch space, so it holds nothing meaningful between calls.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Ball : GameEntity {
	[System.NonSerialized]
	private static double DEFAULT_FEET_PER_ALPHA;
	[System.NonSerialized]
	public static double PASS_HEIGHT;
	[System.NonSerialized]
	public static double SHOT_HEIGHT;
	[System.NonSerialized]
	public static double GROUND_HEIGHT;
	private Player m_owner;
	/// <summary>
	/// The last player to have the ball. testOutOfBounds gives the throw-in to the other team.
	/// </summary>
	private Player m_lastTouch;
	/// <summary>
	/// Gets an assist in registerGoal. It is cleared when the owner setter sees possession move to
	/// the other team.
	/// </summary>
	private Player m_lastPass;
	private BallStateMachine m_controller;
	private Vector2D m_target;
	private double m_targetHeight;
	private Vector2D m_start;
	private double m_startHeight;
	/// <summary>
	/// Progress along the rail: 0 at m_start and 1 at m_target. Unsuccessful flights may run past
	/// m_maxPercent and past 1.
	/// </summary>
	private double m_percentageMove;
	/// <summary>
	/// Rail fraction advanced per alpha unit. Its inverse is the flight time used by the height
	/// parabola.
	/// </summary>
	private double m_moveSpeed;
	private int m_moveType;
	private bool m_succesful;
	private bool m_inbounds;
	private Vector2D m_throwInLocation;
	private Vector2D m_location;
	private double m_height;
	private double m_verticalVelocity;
	private Vector2D m_velocity;
	private Vector2D m_lastLocation;
	private double m_lastHeight;
	/// <summary>
	/// Alpha of the previous update. letLoose divides the last step by it to get a velocity.
	/// </summary>
	private double m_lastAlpha;
	/// <summary>
	/// Vertical launch speed from calculateInitialVelocity that makes the parabola end at
	/// m_targetHeight.
	/// </summary>
	private double m_initialVelocity;
	private double m_animationPercentage;
	private string m_animationName;
	/// <summary>
	/// Rail fraction at which pass and rebound flights end. Successful flights are clamped to it.
	/// </summary>
	private double m_maxPercent;
	private bool m_rebound;
	private double m_tipoffTime;
	private int m_shotPhase;
	private bool m_isLayupShot;
	private bool m_isHailMary;
	private bool m_isHookShot;
	private bool m_isFadeaway;
	/// <summary>
	/// Scratch vector shared by animationSpeed, adjustForShotType, setExpectedLocation, looseUpdate
	/// and the pass setups; any of them may overwrite it.
	/// </summary>
	public Vector2D m_vector;
	private bool m_boostedDunk;
	private Vector2D m_shotStart;
	private double m_looseTime;
	private Player m_reboundPlayer;
	/// <summary>
	/// Candidates for the current rebound. reboundToPlayer rebuilds this list from both teams'
	/// court players.
	/// </summary>
	private System.Collections.Generic.List<Player> m_reboundPlayerQueue;
	private bool m_rebounderChosen;
	[System.NonSerialized]
	public static int RIM_SHOT;
	[System.NonSerialized]
	public static int RIM_SHOT_FAIL;
	[System.NonSerialized]
	public static int DUNK_SHOT;
	[System.NonSerialized]
	public static int SWISH_SHOT;
	[System.NonSerialized]
	public static int FADE_AWAY_SHOT;
	[System.NonSerialized]
	public static int BACKBOARD_SHOT;
	[System.NonSerialized]
	public static int BACKBOARD_MISS;
	[System.NonSerialized]
	public static int AIR_BALL_MISS;
	[System.NonSerialized]
	public static int ALLEYOOP_PASS;
	[System.NonSerialized]
	public static int LAYUP;
	[System.NonSerialized]
	public static int RIM_ROLL_SHOT;
	[System.NonSerialized]
	public static int HAIL_MARY_SHOT;
	[System.NonSerialized]
	public static int HOOK_SHOT;
	[System.NonSerialized]
	public static int SHOT_SENTINEL_VALUE;
	[System.NonSerialized]
	public static int BOUNCE_PASS;
	[System.NonSerialized]
	public static int CHEST_PASS;
	[System.NonSerialized]
	public static int TIP_PASS;
	[System.NonSerialized]
	public static int REBOUND_PASS;
	[System.NonSerialized]
	public static int BEHIND_THE_BACK_PASS;
	[System.NonSerialized]
	public static int BEHIND_THE_BACK_PASS_LEFT;
	[System.NonSerialized]
	public static double ARMS_LENGTH;
	/// <summary>
	/// Rebound pass speeds as rail fractions per alpha, one pair for backboard or rim-fail misses
	/// and one for the rest. startReboundPass raises each base speed by up to its modifier as the
	/// rebounder's distance grows.
	/// </summary>
	public double BASE_REBOUND_BACKBOARD_SPEED = 0.06f;
	public double BASE_REBOUND_RIM_SPEED = 0.039f;
	public double REBOUND_BACKBOARD_MODIFIER = 0.02f;
	public double REBOUND_RIM_MODIFIER = 0.43f;
	/// <summary>
	/// Set once the ball's y passes 10, and cleared when the bounce sound plays below 5 (see
	/// update).
	/// </summary>
	private bool m_soundFlag;
	private Match m_match;
	[System.NonSerialized]
	public static int INTERCEPT_HEIGHT;

	/// <summary>
	/// SHOT_HEIGHT becomes 10.5. INTERCEPT_HEIGHT is the int cast of 6.8, which truncates to 6.
	/// </summary>
	static Ball() {
		double l_defaultIntercept = 6.8;

		DEFAULT_FEET_PER_ALPHA = 0.25;
		PASS_HEIGHT = 4;
		SHOT_HEIGHT = 6.5 + PASS_HEIGHT;
		GROUND_HEIGHT = 0.4;
		RIM_SHOT_FAIL = 1;
		DUNK_SHOT = 2;
		SWISH_SHOT = 3;
		FADE_AWAY_SHOT = 3;
		BACKBOARD_SHOT = 4;
		BACKBOARD_MISS = 5;
		AIR_BALL_MISS = 6;
		ALLEYOOP_PASS = 7;
		LAYUP = 8;
		RIM_ROLL_SHOT = 9;
		HAIL_MARY_SHOT = 15;
		HOOK_SHOT = 16;
		SHOT_SENTINEL_VALUE = 10;
		BOUNCE_PASS = 11;
		CHEST_PASS = 12;
		TIP_PASS = 13;
		REBOUND_PASS = 14;
		BEHIND_THE_BACK_PASS = 17;
		BEHIND_THE_BACK_PASS_LEFT = 18;
		ARMS_LENGTH = 2.5;
		INTERCEPT_HEIGHT = ((int) (l_defaultIntercept));
	}

	/// <summary>
	/// Must run before any other member. It creates the state machine, the vectors that other
	/// methods copy into and the rebound list, and it places the ball on the ground at (47, 25),
	/// the same spot center uses.
	/// </summary>
	public virtual void construct(Match p_match) {
		base.construct(GameEntity.getNextID());
		m_match = p_match;
		m_owner = null;
		m_lastTouch = null;
		m_lastPass = null;
		m_start = new Vector2D(((float) (0)), ((float) (0)));
		m_target = new Vector2D(((float) (0)), ((float) (0)));
		m_location = new Vector2D(((float) (47)), ((float) (25)));
		m_velocity = new Vector2D(((float) (0)), ((float) (0)));
		m_lastLocation = new Vector2D(((float) (47)), ((float) (25)));
		m_throwInLocation = new Vector2D(((float) (0)), ((float) (0)));
		m_animationName = "Idle";
		m_animationPercentage = ((float) (0));
		m_verticalVelocity = ((float) (0));
		m_rebound = false;
		height = GROUND_HEIGHT;
		m_lastHeight = GROUND_HEIGHT;
		// Starting at 1 lets a letLoose before the first update treat the last move as one alpha
		// unit.
		m_lastAlpha = 1;
		m_verticalVelocity = ((float) (0));
		m_controller = ((BallStateMachine) (new BallStateMachine(this)));
		m_vector = ((Vector2D) (new Vector2D()));
		m_shotStart = ((Vector2D) (new Vector2D()));
		m_inbounds = false;
		m_boostedDunk = false;
		m_reboundPlayerQueue = new System.Collections.Generic.List<Player> (10);
	}

	/// <summary>
	/// Chooses the state for a shot from its type, its success and random draws, stores the shot
	/// flags, then starts rebounding and checks for a block. A successful shot, layup or not, gives
	/// 4% RollOnRim, 38% Shot, 40% BackboardShot and 18% ShotBounce. A missed layup gives 60%
	/// BackboardMiss, 5% RollOnRimFail and 35% ShotBounceFail.
	/// </summary>
	public virtual void shoot(bool p_successful, int p_type) {
		Ball self_ = this;
		BallState l_state = null;
		m_boostedDunk = false;
		// Dunks go straight to DunkBall and skip the rebound and block steps at the end.
		if(p_type == DUNK_SHOT) {
			m_boostedDunk = m_owner.boostedDunk;
			l_state = ((BallState) (DunkBall.instance()));
		}else {
			double l_shotSelect;
			if(p_type == LAYUP) {
				m_boostedDunk = m_owner.boostedDunk;
				if(! p_successful) {
					l_shotSelect = UnityEngine.Random.value;
					if(l_shotSelect < 0.6) {
						l_state = ((BallState) (BackboardMiss.instance()));
					}else {
						if(l_shotSelect < 0.65) {
							l_state = ((BallState) (RollOnRimFail.instance()));
						}else {
							l_state = ((BallState) (ShotBounceFail.instance()));
						}
					}
				}else {
					l_shotSelect = UnityEngine.Random.value;
					if(l_shotSelect < 0.04) {
						l_state = ((BallState) (RollOnRim.instance()));
					}else {
						if(l_shotSelect < 0.42) {
							l_state = ((BallState) (Shot.instance()));
						}else {
							if(l_shotSelect < 0.82) {
								l_state = ((BallState) (BackboardShot.instance()));
							}else {
								l_state = ((BallState) (ShotBounce.instance()));
							}
						}
					}
				}
			}else {
				// A missed jump shot first rolls for an air ball, with a chance from GameSettings
				// based on the shooter's distance to goal (0 when there is no owner). Otherwise it
				// is 82% BackboardMiss and 18% ShotBounceFail.
				if(! p_successful) {
					double l_dist = 0f;
					if(owner != null)
					{
						l_dist = owner.distanceToGoal();
					}

					if(ProbabilityCalculator.instance().successRoll("shoot-airball",GameSettings.instance().airChance(l_dist))) {
						l_state = ((BallState) (AirballShot.instance()));
					}else {
						l_shotSelect = UnityEngine.Random.value;
						if(l_shotSelect < 0.82) {
							l_state = ((BallState) (BackboardMiss.instance()));
						}else {
							l_state = ((BallState) (ShotBounceFail.instance()));
						}
					}
				}else {
					l_shotSelect = UnityEngine.Random.value;
					if(l_shotSelect < 0.04) {
						l_state = ((BallState) (RollOnRim.instance()));
					}else {
						if(l_shotSelect < 0.42) {
							l_state = ((BallState) (Shot.instance()));
						}else {
							if(l_shotSelect < 0.82) {
								l_state = ((BallState) (BackboardShot.instance()));
							}else {
								l_state = ((BallState) (ShotBounce.instance()));
							}
						}
					}
				}
				// Drops to quarter speed for a human team's shot when all of these hold: the
				// period is past 1, distanceToGoal is over 24, y is below 30, and
				// gameClock.minutesSim is under 2. finishShot, startAirBall, reboundToPlayer and
				// block set timeScale back to 1.
				if(m_owner.team.isHuman && m_match.period > 1 && !(owner.distanceToGoal() <= 24) && !(owner.position2D.y >= 30) && m_match.gameClock.minutesSim < 2) {
					UnityEngine.Time.timeScale = 0.25f;
				}
			}
		}

		// The flags are stored before changeState, so the new state sees this shot's type and
		// outcome. setShotStartHeight and adjustForShotType read them later.
		m_moveType = p_type;
		m_isLayupShot = LAYUP == p_type;
		m_isHailMary = p_type == HAIL_MARY_SHOT;
		m_isHookShot = p_type == HOOK_SHOT;
		m_isFadeaway = p_type == FADE_AWAY_SHOT;
		m_succesful = p_successful;
		controller.changeState(l_state);
		// applyBlock runs after the state change, so a block can replace the chosen flight with a
		// loose ball.
		if(p_type != DUNK_SHOT) {
			m_rebounderChosen = false;
			m_match.homeTeam.rebound();
			m_match.awayTeam.rebound();
			self_.applyBlock();
		}
	}

	/// <summary>
	/// Acts only when the match's action result is BLOCKED. It looks for the first opposing court
	/// player who guards the shooter, is in the ManToManBlock state and is in block range. If
	/// nobody qualifies, the shot keeps its chosen state. If a blocker is found, it gets feedback
	/// text, block knocks the ball loose, and the blocker is recorded as last touch and in the team
	/// statistics.
	/// </summary>
	private void  applyBlock() {
		if(m_match.actionResult != null && m_match.actionResult.id == ActionOutcomes.BLOCKED) {
			Team l_team = m_owner.team.opposingTeam;
			Player l_defender = null;
			bool l_hasBlocker;
			l_hasBlocker = default(bool);
			l_hasBlocker = false;
			// courtPlayers is walked with the UnityScript runtime enumerator, and each element is
			// coerced to Player.
			System.Collections.IEnumerator l_playerEnumerator = (UnityScript.Lang.UnityRuntimeServices.GetEnumerator(((object) (l_team.courtPlayers))));
			while (l_playerEnumerator.MoveNext()) {
				object l_current = l_playerEnumerator.Current;
				if(!(l_current is Player)) {
					l_current = Boo.Lang.Runtime.RuntimeServices.Coerce(l_current, typeof(Player));
				}
				l_defender = ((Player) (l_current));
				if(((UnityEngine.Object) l_defender.defenseTarget) != null && UnityEngine.Object.Equals((((UnityEngine.Object) (l_defender.defenseTarget))),((object) (m_owner))) && l_defender.actionController.state.Equals(((object) (ManToManBlock.instance()))) && l_defender.inBlockRange()) {
					l_hasBlocker = true;
					break;
				}
			}

			if(!l_hasBlocker) {
				DebugData.logGlobal("No blocker found defending the target--Default to missed shot.");
			}else {
				// This branch covers a human shooter, or a defending team with no active choice
				// player, and it passes false to spawnActionFeedback. The other branch passes
				// true.
				if(m_owner.team.isHuman || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object) (l_team.activeChoice)),null) || ((UnityEngine.Object) l_team.activeChoice.player) == null) {

					// In single-player training this returns before block, so the shot keeps its
					// chosen state.
					if(l_defender.match.isSingleTraining()) {
						return ;
					}else {
						if(UnityEngine.Random.value < 0.5) {
							l_defender.match.spawnActionFeedback(l_defender,Localization.TXT_FEEDBACK_BLOCKED1,false);
						}else {
							l_defender.match.spawnActionFeedback(l_defender,Localization.TXT_FEEDBACK_BLOCKED2,false);
						}
					}

					block(l_defender);
					lastTouch = l_defender;
					l_defender.team.statistics.recordBlock(l_defender);
				}else {
					if(UnityEngine.Random.value < 0.5) {
						l_defender.match.spawnActionFeedback(l_defender,Localization.TXT_FEEDBACK_BLOCKED4,true);
					}else {
						l_defender.match.spawnActionFeedback(l_defender,Localization.TXT_FEEDBACK_BLOCKED2,true);
					}

					block(l_defender);
					lastTouch = l_defender;
					l_defender.team.statistics.recordBlock(l_defender);
				}
			}
		}
	}

	/// <summary>
	/// The release height is the shooter's height plus SHOT_HEIGHT, adjusted by move type: fadeaway
	/// +1, hook +0.8, hail mary -1.5, layup -0.3. For example, a shooter at height 0 releases a
	/// layup at 10.2. m_owner and m_moveType must already be set, as shoot does.
	/// </summary>
	private void  setShotStartHeight() {
		if(m_moveType == FADE_AWAY_SHOT) {
			m_startHeight = m_owner.height + SHOT_HEIGHT + 1;
		}else {
			if(m_moveType == HOOK_SHOT) {
				m_startHeight = m_owner.height + SHOT_HEIGHT + 0.8f;
			}else {
				if(m_moveType == HAIL_MARY_SHOT) {
					m_startHeight = m_owner.height + SHOT_HEIGHT - 1.5f;
				}else {
					if(m_moveType == LAYUP) {
						m_startHeight = m_owner.height + SHOT_HEIGHT - 0.3f;
					}else {
						m_startHeight = m_owner.height + SHOT_HEIGHT;
					}
				}
			}
		}

		// Setting the last height as well keeps later steps from seeing a jump from the old
		// height.
		m_height = m_startHeight;
		m_lastHeight = m_startHeight;
	}

	public virtual void startShot() {
		startShot(((double) (0)));
	}

	/// <summary>
	/// Builds a shot rail from the ball to the opposing basket, ending one unit above the basket
	/// height plus p_targetHeightOffset. It returns without changes when nobody owns the ball.
	/// </summary>
	public virtual void startShot(double p_targetHeightOffset) {
		Ball self_ = this;
		if(m_owner == null) {
			return ;
		}

		Basket l_teamBasket = m_owner.team.opposingBasket;
		m_target.copy(l_teamBasket.location);
		m_targetHeight = (l_teamBasket.height)+1+p_targetHeightOffset;
		m_start.copy(m_location);
		self_.setShotStartHeight();
		self_.adjustForShotType();
		m_moveSpeed = self_.animationSpeed(l_teamBasket.location,true);
		// The cap keeps the flight at 1 / 0.33, about 3 alpha units, or longer.
		if(m_moveSpeed >= 0.33) {
			m_moveSpeed = 0.33f;
		}

		m_succesful = true;
		m_percentageMove = 0;
		m_maxPercent = 1;
		calculateInitialVelocity();
		// Steps the rail 0.01 alpha at once, so shotStart records the ball after that first step.
		// registerGoal scores from shotStart when no shootLocation has been set.
		followRail(((double) (0.01f)));
		shotStart.copy(location);
	}

	/// <summary>
	/// Shifts m_start for special shots, using m_vector for the direction from the start to the
	/// basket. A layup starts 1 unit closer. A hail mary starts 3 units closer, then moves 0.4
	/// units along that direction rotated by -0.94 radians. A fadeaway starts 0.4 closer, then
	/// moves 1 unit along the direction turned a quarter turn the negative way. The hook shot's
	/// offsets are scaled by 0.
	/// </summary>
	private void  adjustForShotType() {
		Basket l_teamBasket = m_owner.team.opposingBasket;
		if(m_isLayupShot) {
			m_vector.copy(l_teamBasket.location);
			m_vector.decrementBy(m_start);
			m_vector.normalize();
			m_vector.scaleBy(((float) (1)));
			m_start.incrementBy(m_vector);
		}

		if(m_isHailMary) {
			m_vector.copy(l_teamBasket.location);
			m_vector.decrementBy(m_start);
			m_vector.normalize();
			m_vector.scaleBy(((float) (3)));
			m_start.incrementBy(m_vector);
			m_vector.rotate(-0.9424778f);
			m_vector.normalize();
			m_vector.scaleBy(((float) (0.4)));
			m_start.incrementBy(m_vector);
		}

		if(m_isHookShot) {
			m_vector.copy(l_teamBasket.location);
			m_vector.decrementBy(m_start);
			m_vector.normalize();
			m_vector.scaleBy(0f);
			m_start.incrementBy(m_vector);
			m_vector.rotate(-1.5707964f);
			m_vector.normalize();
			m_vector.scaleBy(0f);
			m_start.incrementBy(m_vector);
		}

		if(m_isFadeaway) {
			m_vector.copy(l_teamBasket.location);
			m_vector.decrementBy(m_start);
			m_vector.normalize();
			m_vector.scaleBy(((float) (0.4)));
			m_start.incrementBy(m_vector);
			m_vector.rotate(-1.5707964f);
			m_vector.normalize();
			m_vector.scaleBy(((float) (1)));
			m_start.incrementBy(m_vector);
		}
	}

	/// <summary>
	/// Sets up a dunk rail from the ball to the basket. It starts one unit above the basket and
	/// ends at the basket's height.
	/// </summary>
	public virtual void startDunk() {
		Ball self_ = this;
		Basket l_teamBasket = m_owner.team.opposingBasket;
		m_target.copy(l_teamBasket.location);
		m_targetHeight = (l_teamBasket.height);
		m_start.copy(m_location);
		m_startHeight = (l_teamBasket.height)+1;
		
		m_moveSpeed = self_.animationSpeed(l_teamBasket.location,true);
		m_lastHeight = m_startHeight;
		height = m_startHeight;
		// A speed of 100 makes the flight time 0.01. followRail(1) then pushes progress far past
		// 1, and because the dunk is successful it is clamped to m_maxPercent, so the ball reaches
		// the basket within this call.
		m_moveSpeed = 100;
		m_verticalVelocity = 0;
		m_succesful = true;
		m_percentageMove = 0;
		m_maxPercent = 1;
		calculateInitialVelocity();
		followRail(((float) (1)));
		shotStart.copy(location);
	}

	/// <summary>
	/// Aims a missed shot at a point scattered around the basket. y moves 1.5 to 3.5 units to
	/// either side, x moves 0.75 away from x = 40, and the target height is 2.6 above the basket
	/// (4.6 for a layup). Non-layup misses fly 20% faster before the 0.33 cap is applied.
	/// </summary>
	public virtual void startBackboardMiss() {
		Ball self_ = this;
		Basket l_teamBasket = m_owner.team.opposingBasket;
		m_target.copy(l_teamBasket.location);
		m_targetHeight = (l_teamBasket.height);
		m_start.copy(m_location);
		self_.setShotStartHeight();
		self_.adjustForShotType();
		m_moveSpeed = self_.animationSpeed(l_teamBasket.location,true);
		// Worked example: a random value of 0.75 gives 1, which is pushed to 1.5 and then 2.5. A
		// value of 0.5 gives 0, which is not above 0, so it becomes -1.5. The two pushes keep the
		// scatter outside the range from -1.5 to 1.5.
		double l_verticalScatter = 4 * UnityEngine.Random.value;
		l_verticalScatter -= 2;
		if(l_verticalScatter > 0) {
			l_verticalScatter = ((float) (l_verticalScatter + 0.5));
		}else {
			l_verticalScatter = ((float) (l_verticalScatter - 0.5));
		}

		if(l_verticalScatter < 0) {
			l_verticalScatter = ((float) (l_verticalScatter - 1));
		}else {
			l_verticalScatter = ((float) (l_verticalScatter + 1));
		}

		double l_horizontalScatter = 0;
		if(m_target.x < 40) {
			l_horizontalScatter = -0.75f;
		}else {
			l_horizontalScatter = 0.75f;
		}

		m_target.x = ((float) (m_target.x+l_horizontalScatter));
		m_target.y = ((float) (m_target.y+l_verticalScatter));
		m_targetHeight = ((float) (m_targetHeight+2.6));
		// finishShot reflects a BACKBOARD_MISS off the backboard, and startReboundPass uses this
		// type to choose the backboard speeds.
		m_moveType = BACKBOARD_MISS;
		if(GameSettings.TRACE_ACTIONS) {
			global::UnityEngine.Debug.Log(((object) ("Off the backboard")));
		}

		if(m_isLayupShot) {
			m_targetHeight = ((float) (m_targetHeight+2));
		}else {
			m_moveSpeed = ((float) (m_moveSpeed*1.2));
		}

		if(m_moveSpeed >= 0.33) {
			m_moveSpeed = ((float) (0.33));
		}

		m_succesful = false;
		m_percentageMove = 0;
		m_maxPercent = 1;
		calculateInitialVelocity();
	}

	/// <summary>
	/// Aims a missed shot well away from the basket. y shifts by 4 to 6 units to either side, x
	/// shifts by up to 2 either way, and the target stays at basket height. This path has no speed
	/// cap.
	/// </summary>
	public virtual void startAirBall() {
		Ball self_ = this;
		UnityEngine.Time.timeScale = ((float) (1));
		Basket l_teamBasket = m_owner.team.opposingBasket;
		m_target.copy(l_teamBasket.location);
		m_targetHeight = (l_teamBasket.height);
		m_start.copy(m_location);
		self_.setShotStartHeight();
		self_.adjustForShotType();
		m_moveSpeed = self_.animationSpeed(l_teamBasket.location,true);
		// 4r - 2 lies in [-2, 2), so adding or subtracting 4 by sign gives [4, 6) or [-6, -4).
		double l_verticalScatter = 4 * UnityEngine.Random.value;
		l_verticalScatter -= 2;
		if(l_verticalScatter < 0) {
			l_verticalScatter = ((float) (l_verticalScatter - 4));
		}else {
			l_verticalScatter = ((float) (l_verticalScatter + 4));
		}

		double l_horizontalScatter = 4 * UnityEngine.Random.value;
		l_horizontalScatter -= 2;
		m_target.x = ((float) (m_target.x+l_horizontalScatter));
		m_target.y = ((float) (m_target.y+l_verticalScatter));
		if(GameSettings.TRACE_ACTIONS) {
			global::UnityEngine.Debug.Log(((object) ("air ball")));
		}

		m_succesful = false;
		m_percentageMove = 0;
		m_maxPercent = 1;
		calculateInitialVelocity();
	}

	/// <summary>
	/// Builds a general arc from the current location and height to p_endPoint and p_endHeight,
	/// lasting p_time alpha units. The speed is 1 / p_time, so p_time must not be zero.
	/// </summary>
	public virtual void setBallArc(double p_time,Vector2D p_endPoint,double p_endHeight) {
		m_start.copy(m_location);
		m_target.copy(p_endPoint);
		m_targetHeight = p_endHeight;
		m_startHeight = height;
		m_moveSpeed = 1/p_time;
		calculateInitialVelocity();
		m_percentageMove = ((float) (0));
	}

	/// <summary>
	/// Solves startHeight + v0*T + g*T*T/2 = targetHeight for v0, where T = 1 / m_moveSpeed is the
	/// flight time; setExpectedHeight evaluates the same formula. For example, T = 4, g = -1, a
	/// start of 10.5 and a target of 11 give v0 = (11 + 8 - 10.5) / 4 = 2.125. m_moveSpeed,
	/// m_startHeight and m_targetHeight must be set first.
	/// </summary>
	public virtual void calculateInitialVelocity() {
		double l_factor = 1f/m_moveSpeed;
		double l_g = GameSettings.instance().getGravity();
		double l_time = l_factor;
		m_initialVelocity = (((m_targetHeight - l_g*l_time*l_time*0.5)-m_startHeight)/l_time);
	}

	/// <summary>
	/// Gathers the rebounding court players of both teams, scores them, and draws one weighted by
	/// reboundScore. It returns true when someone is chosen and passes the ball toward that player,
	/// except after RIM_SHOT_FAIL. rebounderChosen is set in both cases.
	/// </summary>
	public virtual bool reboundToPlayer() {
		Ball self_ = this;
		UnityEngine.Time.timeScale = ((float) (1));
		Player l_player = null;
		m_reboundPlayerQueue.Clear();
		self_.collectRebounders(m_match.homeTeam);
		self_.collectRebounders(m_match.awayTeam);
		self_.calculateReboundScores();
		l_player = self_.getRebounder();
		m_rebounderChosen = true;
		if(l_player != null) {
			if(RIM_SHOT_FAIL != m_moveType) {
				pass(true,REBOUND_PASS,l_player.position2D);
			}
			return true;
		}
		return false;
	}

	public virtual bool rebounderChosen {
		get {
			return m_rebounderChosen;
		}
		set {
			m_rebounderChosen = value;
		}
	}
	/// <summary>
	/// Weighted draw: a random point in [0, total score] picks the first player whose running sum
	/// reaches it. For example, scores 2, 3 and 5 with a random value of 0.4 give 4; the first
	/// player's sum of 2 is skipped and the second player's sum of 5 wins. If every score is 0, the
	/// first player is picked. An empty list clears m_reboundPlayer and returns null.
	/// </summary>
	private Player getRebounder() {
		int l_count = m_reboundPlayerQueue.Count;
		Player retval = null;
		if(l_count > 0) {
			double l_totalRebScore = 0;
			int l_i = 0;
			Player l_rebounder = null;
			double l_choice = 0;
			double l_compare = 0;
			for(l_i = 0; l_i<l_count; ++l_i) {
				l_rebounder = ((Player) (m_reboundPlayerQueue[l_i]));
				l_totalRebScore += l_rebounder.reboundScore;
			}

			l_choice = UnityEngine.Random.value*l_totalRebScore;
			for(l_i = 0; l_i<l_count; ++l_i) {
				l_rebounder = ((Player) (m_reboundPlayerQueue[l_i]));
				l_compare += l_rebounder.reboundScore;
				if(! (l_choice > l_compare)) {
					retval = l_rebounder;
					m_reboundPlayer = l_rebounder;
					l_rebounder.team.canTakeRebound=true;
					break;
				}
			}

			return retval;
		}else {
			m_reboundPlayer = null;
			return null;
		}
	}

	/// <summary>
	/// Runs CommonLogic.reboundPotential on each candidate before getRebounder reads their
	/// reboundScore.
	/// </summary>
	private void calculateReboundScores() {
		int l_i = 0;
		int l_size = 0;
		Player l_rebounder = null;
		l_size = m_reboundPlayerQueue.Count;
		for(l_i = 0; l_i<l_size; ++l_i) {
			l_rebounder = ((Player) (m_reboundPlayerQueue[l_i]));
			CommonLogic.reboundPotential(l_rebounder);
		}
	}

	/// <summary>
	/// Appends, without clearing, the team's court players whose isRebounding is true.
	/// reboundToPlayer clears the list first.
	/// </summary>
	private void collectRebounders(Team p_team) {
		int l_i = 0;
		System.Collections.Generic.List<Player> l_players = null;
		int l_size = 0;
		Player l_player = null;
		l_players = p_team.courtPlayers;
		l_size = l_players.Count;
		for(l_i = 0; l_i<l_size; ++l_i) {
			l_player = ((Player) (l_players[l_i]));
			if(l_player.isRebounding()) {
				m_reboundPlayerQueue.Add(l_player);
			}
		}
	}

	/// <summary>
	/// TIP_PASS, both behind-the-back types, ALLEYOOP_PASS and REBOUND_PASS each get their own
	/// state whatever p_successful is. Other types go to PassMiss or PassBall depending on success.
	/// </summary>
	public virtual void pass(bool p_successful,int p_type,Vector2D p_target) {
		m_target.copy(p_target);
		m_moveType = p_type;
		if(p_type == TIP_PASS) {
			controller.changeState(((BallState) (Tip.instance())));
		}else {
			if(p_type == BEHIND_THE_BACK_PASS || p_type == BEHIND_THE_BACK_PASS_LEFT) {
				controller.changeState(((BallState) (BehindTheBackPass.instance())));
			}else {
				if(p_type == ALLEYOOP_PASS) {
					controller.changeState(((BallState) (AlleyOopPass.instance())));
				}else {
					if(p_type == REBOUND_PASS) {
						controller.changeState(((BallState) (ReboundPass.instance())));
					}else {
						if(! p_successful) {
							controller.changeState(((BallState) (PassMiss.instance())));
						}else {
							controller.changeState(((BallState) (PassBall.instance())));
						}
					}
				}
			}
		}

		m_percentageMove = ((float) (0));
	}

	/// <summary>
	/// Sets up a failed pass. It starts 4.1 units (ARMS_LENGTH + 1.6) ahead along the owner's
	/// heading, one unit above the current height, and flies at three times the pass speed toward a
	/// target scattered up to 5 units each way. With m_succesful false and m_maxPercent at 0.25,
	/// updatePass lets the ball loose once a quarter of the rail is covered.
	/// </summary>
	public virtual void startMissedPass() {
		Ball self_ = this;
		m_targetHeight = PASS_HEIGHT;
		m_start.copy(m_location);
		m_startHeight = m_height;
		// l_newStart refers to m_vector itself. m_start takes a copy before animationSpeed reuses
		// that vector.
		Vector2D l_newStart = m_vector;
		l_newStart.copy(((MovingEntity) (owner)).heading);
		l_newStart.normalize();
		l_newStart.scaleBy(((float) (ARMS_LENGTH + 1.6)));
		l_newStart.incrementBy(m_location);
		m_start.copy(l_newStart);
		m_startHeight = m_height + 1;
		
		// The speed comes from the distance to the target before scattering, since the scatter is
		// added afterwards.
		m_moveSpeed = self_.animationSpeed(m_target,false);
		m_moveSpeed *= 3;
		m_succesful = false;
		m_percentageMove = 0;
		double l_verticalScatter = 10 * UnityEngine.Random.value;
		l_verticalScatter -= 5;
		double l_horizontalScatter = 10 * UnityEngine.Random.value;
		l_horizontalScatter -= 5;
		m_target.x = ((float) (m_target.x+l_horizontalScatter));
		m_target.y = ((float) (m_target.y+l_verticalScatter));
		if(GameSettings.TRACE_ACTIONS) {
			global::UnityEngine.Debug.Log(((object) ("Missed pass!")));
		}

		m_maxPercent = 0.25f;
		calculateInitialVelocity();
	}

	/// <summary>
	/// Starts from m_lastLocation and m_lastHeight, the position before the current update. It
	/// flies at twice the pass speed and ends at 95% of the rail.
	/// </summary>
	public virtual void startTipPass() {
		Ball self_ = this;
		m_targetHeight = PASS_HEIGHT;
		m_start.copy(m_lastLocation);
		m_startHeight = m_lastHeight;
		
		m_moveSpeed = self_.animationSpeed(m_target,false);
		m_moveSpeed *= 2;
		m_succesful = true;
		m_percentageMove = 0;
		m_maxPercent = 0.95f;
		calculateInitialVelocity();
	}

	/// <summary>
	/// Starts 4.1 units ahead along the owner's heading and one unit above the current height. It
	/// flies at four times the pass speed to PASS_HEIGHT and stops at 98% of the rail. Setting
	/// m_inbounds lets testOutOfBounds act.
	/// </summary>
	public virtual void startPass() {
		Ball self_ = this;
		m_targetHeight = PASS_HEIGHT;
		m_start.copy(m_location);
		Vector2D l_newStart = m_vector;
		l_newStart.copy(((MovingEntity) (owner)).heading);
		l_newStart.normalize();
		l_newStart.scaleBy(((float) (ARMS_LENGTH + 1.6)));
		l_newStart.incrementBy(m_location);
		m_start.copy(l_newStart);
		m_startHeight = m_height + 1;
		
		m_moveSpeed = self_.animationSpeed(m_target,false);
		m_moveSpeed *= 4;
		m_succesful = true;
		m_percentageMove = 0;
		m_maxPercent = 0.98f;
		calculateInitialVelocity();
		m_inbounds = true;
	}

	/// <summary>
	/// Offsets the start sideways from the direction to the target, turned a quarter turn: 1.5
	/// units that way for BEHIND_THE_BACK_PASS, or 0.5 units the other way for the left variant. It
	/// reads m_moveType and m_target, which pass sets first.
	/// </summary>
	public virtual void startBehindTheBackPass() {
		Ball self_ = this;
		m_targetHeight = PASS_HEIGHT;
		m_start.copy(m_location);
		Vector2D l_newStart = m_vector;
		l_newStart.copy(m_target);
		l_newStart.decrementBy(m_location);
		l_newStart.normalize();
		if(m_moveType == BEHIND_THE_BACK_PASS_LEFT) {
			l_newStart.rotate(1.5707964f);
			l_newStart.scaleBy(((float) (-0.5)));
			l_newStart.incrementBy(m_location);
		}else {
			l_newStart.rotate(1.5707964f);
			l_newStart.scaleBy(((float) (1.5)));
			l_newStart.incrementBy(m_location);
		}

		m_start.copy(l_newStart);
		m_startHeight = m_height;
		
		m_moveSpeed = self_.animationSpeed(m_target,false);
		m_moveSpeed *= 4;
		m_succesful = true;
		m_percentageMove = 0;
		m_maxPercent = 0.98f;
		calculateInitialVelocity();
		m_inbounds = true;
	}

	/// <summary>
	/// The speed grows with the rebounder's distance to the ball, scaled into [0, 1] over 12 units.
	/// At a distance of 6 the scale is 0.5. After BACKBOARD_MISS or RIM_SHOT_FAIL the speed is then
	/// 0.06 * 1.01 = 0.0606; otherwise it is 0.039 * 1.215, about 0.0474. m_reboundPlayer must be
	/// set.
	/// </summary>
	public virtual void startReboundPass() {
		double l_xDist;
		l_xDist = default(double);
		double l_speedBoost;
		l_speedBoost = default(double);
		double l_t;
		l_t = default(double);
		double l_pPerc;
		l_pPerc = default(double);
		l_xDist = m_reboundPlayer.distanceToBall();
		l_speedBoost = 1;
		if(l_xDist >= 12) {
			l_pPerc = 1;
		}else {
			if(l_xDist <= 0) {
				l_pPerc = 0;
			}else {
				l_pPerc = l_xDist/12;
			}
		}

		m_targetHeight = PASS_HEIGHT;
		m_start.copy(m_location);
		m_startHeight = m_height;
		if(m_moveType == BACKBOARD_MISS || m_moveType == RIM_SHOT_FAIL) {
			l_speedBoost = 1+(l_pPerc*REBOUND_BACKBOARD_MODIFIER);
			m_moveSpeed = BASE_REBOUND_BACKBOARD_SPEED*l_speedBoost;
		}else {
			l_speedBoost = 1+(l_pPerc*REBOUND_RIM_MODIFIER);
			m_moveSpeed = BASE_REBOUND_RIM_SPEED*l_speedBoost;
		}

		SoundManager.getInstance().play("shot_miss_rim_clank");
		// The earlier move type is read above, before it is replaced here.
		m_moveType = REBOUND_PASS;
		
		m_succesful = false;
		m_percentageMove = 0;
		m_maxPercent = 0.98f;
		calculateInitialVelocity();
		m_inbounds = true;
	}

	/// <summary>
	/// Acts when the location is outside the court (training uses its own bounds) and m_inbounds is
	/// set. It switches to OutOfBounds, computes the throw-in point and sets team states based on
	/// the last toucher. Clearing m_inbounds keeps this from firing again until the flag is set
	/// anew.
	/// </summary>
	public virtual void testOutOfBounds(BallStateMachine p_stateMachine) {
		bool l_isOutOfBounds;
		l_isOutOfBounds = default(bool);
		if(m_match.isTraining()) l_isOutOfBounds = Court.isOutOfBoundsTraining(m_location); else l_isOutOfBounds = Court.isOutOfBounds(m_location);
		if(l_isOutOfBounds) {
			UnityEngine.Time.timeScale = ((float) (1));
			if(m_inbounds) {
				controller.changeState(((BallState) (OutOfBounds.instance())));
				calculateThrowInPoint();
				// lastTouch must be set. In a match, that team defends and the other team throws
				// in.
				Team l_team = p_stateMachine.ball.lastTouch.team;
				if(m_match.isTraining())
					if (m_match.isSingleTraining()){
						l_team.controller.changeState(SingleDrillInbound.instance());
						l_team.opposingTeam.controller.changeState(SingleDrillDefense.instance());
					}else{
						if(! l_team.isHomeTeam()) {
							m_match.swapTeams();
						}
						l_team.opposingTeam.controller.changeState(DrillInbound.instance());
						l_team.controller.changeState(Defense.instance());
					}
				else {
					l_team.controller.changeState(Defense.instance());
					l_team.opposingTeam.controller.changeState(TeamThrowIn.instance());
				}
				m_inbounds = false;
			}
		}
	}

	/// <summary>
	/// Moves a loose ball by velocity * alpha. It then shrinks the velocity by 0.99 times
	/// EnergyLossLoose once per call, whatever the alpha, and applies gravity.
	/// </summary>
	public virtual void looseUpdate(BallStateMachine p_stateMachine,double p_alpha) {
		Ball l_ball = p_stateMachine.ball;
		Vector2D l_location = l_ball.location;
		Vector2D l_howFarAreWeGoingToGo = m_vector;
		l_howFarAreWeGoingToGo.copy(l_ball.velocity);
		l_howFarAreWeGoingToGo.scaleBy(((float) (p_alpha)));
		l_location.incrementBy(l_howFarAreWeGoingToGo);
		l_ball.velocity.scaleBy(((float) (0.99f*GameSettings.instance().getSpeedFor("EnergyLossLoose"))));
		l_ball.updateGravity(p_alpha);
	}

	public virtual int moveType {
		get {
			return m_moveType;
		}
		set {
			m_moveType = value;
		}
	}
	/// <summary>
	/// Turns the distance from the ball to p_target into a rail fraction per alpha. A rate of 0.25
	/// feet per alpha is scaled by distance band and GameSettings modifiers; distance divided by
	/// rate gives the time, and the inverse of the time is returned, capped at 1. A zero distance
	/// gives a time of 0, whose inverse is infinite, so the cap returns 1.
	/// </summary>
	private double animationSpeed(Vector2D p_target,bool p_shot) {
		double feetPerAlpha = DEFAULT_FEET_PER_ALPHA;
		double l_modifier;
		l_modifier = default(double);
		Vector2D l_dist = m_vector;
		l_dist.copy(p_target);
		l_dist.decrementBy(location);
		double l_length = l_dist.length;
		if(p_shot) {
			if(m_isLayupShot) {
				// Layups from 3 or more units away return a fixed 0.05, which is 20 alpha units.
				if(l_length >= 3) {
					l_modifier = 0.05f;
					return l_modifier;
				}else {
					feetPerAlpha *= ((float) (0.7*GameSettings.instance().getSpeedFor("ShotModifier")));
				}
			}else {
				// Under 1 unit the factor is 0.16; under 15 it is 0.15 per unit; under 30 it is
				// 0.092 per unit; beyond that it is 0.072 per unit with LongShotModifier. For
				// example, 20 units with a ShotModifier of 1 give 0.25 * 1.84 * 1.25 = 0.575 feet
				// per alpha, a time of about 34.8 and a result of about 0.029.
				if(! (l_length >= 1)) feetPerAlpha *= ((float) (0.16*GameSettings.instance().getSpeedFor("ShotModifier"))); else if(! (l_length >= 15)) feetPerAlpha *= ((float) (l_length*0.15*GameSettings.instance().getSpeedFor("ShotModifier"))); else if(! (l_length >= 30)) feetPerAlpha *= ((float) (l_length*0.092*GameSettings.instance().getSpeedFor("ShotModifier"))); else feetPerAlpha *= ((float) (l_length*0.072*GameSettings.instance().getSpeedFor("LongShotModifier")));
				feetPerAlpha *= 1.25f;
			}
		}else {
			double passModifier;
			passModifier = default(double);
			// Passes up to 18 units use a factor of 1.2. Longer passes add 35% of the extra ratio,
			// so a 36-unit pass gives 1 + (2 - 1) * 0.35 = 1.35.
			if(l_length <= 18) passModifier = 1.2; else {
				passModifier = l_length/18;
				passModifier = 1+(passModifier-1)*0.35f;
			}

			feetPerAlpha *= ((float) (GameSettings.instance().getSpeedFor("PassModifier")*passModifier));
		}

		double l_time = l_length/feetPerAlpha;
		l_modifier = ((float) ((1f/l_time)));
		if(l_modifier >= 1) {
			l_modifier = 1;
		}

		return l_modifier;
	}

	/// <summary>
	/// Alpha units left in the flight. For example, with 40% covered at a speed of 0.05, (1 - 0.4)
	/// / 0.05 = 12.
	/// </summary>
	public virtual double timeLeftInFlight() {
		double percentLeftToTravel = 1-m_percentageMove;
		return percentLeftToTravel/m_moveSpeed;
	}

	public virtual void letLoose() {
		letLoose(false);
	}

	/// <summary>
	/// Turns the last update's step into a velocity per alpha: (location - lastLocation) /
	/// lastAlpha, and the same for height. A lastAlpha of 0 or less uses the raw differences. With
	/// p_maxSpeed, the ground velocity is truncated to 0.9 and the vertical velocity is clamped to
	/// [-0.9, 0.9].
	/// </summary>
	public virtual void letLoose(bool p_maxSpeed) {
		if(m_lastAlpha > 0) {
			m_velocity.copy(m_location);
			m_velocity.decrementBy(m_lastLocation);
			m_velocity.scaleBy(((float) ((1f/m_lastAlpha))));
			verticalVelocity = ((float) (((height-lastHeight)/lastAlpha)));
		}else {
			m_velocity.copy(m_location);
			m_velocity.decrementBy(m_lastLocation);
			verticalVelocity = ((float) (height-lastHeight));
		}

		if(p_maxSpeed) {
			m_velocity.truncate(0.9f);
			if(m_verticalVelocity > 0.9) {
				m_verticalVelocity = 0.9f;
			}

			if(m_verticalVelocity < -0.9) {
				m_verticalVelocity = -0.9f;
			}
		}

		m_controller.changeState(((BallState) (Loose.instance())));
	}

	/// <summary>
	/// Evaluates the parabola at time m_percentageMove / m_moveSpeed, using m_initialVelocity and
	/// m_startHeight.
	/// </summary>
	public virtual double setExpectedHeight(int p_shotType,double p_percentage) {
		double l_factor = 1f/m_moveSpeed;
		double l_time = ((float) ((m_percentageMove*l_factor)));
		double l_g = GameSettings.instance().getGravity();
		return ((0.5*l_g*l_time*l_time +m_initialVelocity*l_time+m_startHeight));
	}

	/// <summary>
	/// Places the ball at p_percentage along the straight line from m_start to m_target, using
	/// m_vector as scratch. Values above 1 land beyond the target.
	/// </summary>
	public virtual void setExpectedLocation(int p_shotType,double p_percentage) {
		Vector2D l_newLocation = m_vector;
		l_newLocation.copy(m_target);
		l_newLocation.decrementBy(m_start);
		double l_distance = l_newLocation.length;
		l_newLocation.normalize();
		l_newLocation.scaleBy(((float) (l_distance*p_percentage)));
		l_newLocation.incrementBy(m_start);
		m_location.copy(l_newLocation);
	}

	public virtual Player owner {
		get {
			return m_owner;
		}
		// Assigning a player does several things. It resets the rebound player, drops the last
		// passer if the previous last toucher's team differs from the new owner's team, records
		// the new owner as last touch, switches to Owned and sets the height to PASS_HEIGHT.
		// Assigning null only clears the owner.
		set {
			m_owner = value;
			if(m_owner != null) {
				setReboundPlayerTeam(((Player) (null)));
				if(m_lastTouch != null && m_lastTouch.team != value.team) {
					m_lastPass = null;
				}

				m_lastTouch = value;
				m_controller.changeState(((BallState) (Owned.instance())));
				height = PASS_HEIGHT;
			}
		}
	}
	public virtual Vector2D target {
		get {
			return m_target;
		}
		set {
			m_target.copy(value);
		}
	}
	public virtual double height {
		get {
			return m_height;
		}
		set {
			m_height = value;
		}
	}
	public virtual bool isWaiting() {
		return Wait.instance().Equals(((object) (controller.state)));
	}

	public virtual bool isAlleyOop() {
		return m_controller.state.Equals(((object) (AlleyOopPass.instance())));
	}

	public virtual bool isAlleyOopWait() {
		return m_controller.state.Equals(((object) (AlleyOopWait.instance())));
	}

	public virtual BallStateMachine controller {
		get {
			return m_controller;
		}
	}
	/// <summary>
	/// An alley-oop pass goes to AlleyOopWait; any other state goes to Wait.
	/// </summary>
	public virtual void wait() {
		if(m_controller.state.Equals(((object) (AlleyOopPass.instance())))) {
			m_controller.changeState(((BallState) (AlleyOopWait.instance())));
		}else {
			m_controller.changeState(((BallState) (Wait.instance())));
		}
	}

	public virtual bool isOwned() {
		return m_controller.state.Equals(((object) (Owned.instance())));
	}

	public virtual bool isClaimable() {
		return m_looseTime > 10;
	}

	/// <summary>
	/// Replaces the rebound player only when none is stored, when null is passed, or when the new
	/// player is on the other team. A player from the same team leaves the stored one in place.
	/// </summary>
	public virtual void setReboundPlayerTeam(Player p_player) {
		if(m_reboundPlayer == null || p_player == null) {
			m_reboundPlayer = p_player;
		}else {
			if(m_reboundPlayer.team != p_player.team) {
				m_reboundPlayer = p_player;
			}
		}
	}

	public virtual Player reboundPlayer {
		get {
			return m_reboundPlayer;
		}
	}
	/// <summary>
	/// Scores a made shot for the owner's team, so an owner is required. Points come from the
	/// opposing basket for shootLocation, or for shotStart when shootLocation is null. Feedback,
	/// statistics, rubber banding, team states and FallFromGoal follow, and the last passer, if
	/// any, gets an assist.
	/// </summary>
	public virtual void registerGoal() {
		Ball self_ = this;
		Team l_team = m_owner.team;
		TeamStatistics l_stats = l_team.statistics;
		Vector2D l_location = (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object) (m_shootLocation)),null)) ? shotStart : m_shootLocation;
		int points = l_team.opposingBasket.score(l_location,l_team.isHomeTeam());
		l_location = null;
		// For 2 points, a dunk shows DUNK1 or DUNK2 at 50/50, and a ShotBounce outside training
		// shows TWOPOINT. Otherwise a random draw outside training gives TWOPOINT below 0.33,
		// SWISH1 below 0.66 and SWISH2 above that; in training it gives SWISH1 or SWISH2 at 50/50.
		// Any other score shows THREEPOINT1 half the time outside training, otherwise THREEPOINT2.
		// Human teams pass true and also play crowd music.
		if(l_team.isHuman) {
			if(points == 2) if(self_.isDunk()) if(UnityEngine.Random.value < 0.5) {
				m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_DUNK1,true);
			} else {
				m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_DUNK2,true);
			}
			else if(m_controller.state.Equals(((object) (ShotBounce.instance()))) && !m_match.isTraining()) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_TWOPOINT,true);else {
				double l_prob = UnityEngine.Random.value;
				if(! m_match.isTraining()) if(l_prob >= 0.33) if(l_prob >= 0.66) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH2,true); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH1,true); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_TWOPOINT,true); else if(l_prob >= 0.5) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH2,true); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH1,true);
			} else if(UnityEngine.Random.value < 0.5 && !m_match.isTraining()) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_THREEPOINT1,true); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_THREEPOINT2,true);
			SoundManager.getInstance().play("music_encouraging_crowd_01");
		}else {
			if(points == 2) if(self_.isDunk()) if(UnityEngine.Random.value < 0.5) {
				m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_DUNK1,false);
			} else {
				m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_DUNK2,false);
			}
			else if(m_controller.state.Equals(((object) (ShotBounce.instance()))) && !m_match.isTraining()) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_TWOPOINT,false);else {
				double l_prob = UnityEngine.Random.value;
				if(! m_match.isTraining()) if(l_prob >= 0.33) if(l_prob >= 0.66) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH2,false); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH1,false); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_TWOPOINT,false); else if(l_prob >= 0.5) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH2,false); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_SWISH1,false);
			} else if(UnityEngine.Random.value < 0.5 && !m_match.isTraining()) m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_THREEPOINT1,false); else m_match.spawnActionFeedback(owner,Localization.TXT_FEEDBACK_THREEPOINT2,false);
		}

		// In training, 3v3 drills score one less (3 becomes 2, 2 becomes 1), and other drills
		// score 1.
		if(m_match.isTraining()) if (Match.TRAINING_3V3 == m_match.trainingType) points--; else points = 1;
		l_stats.recordPoints(points,m_owner);
		match.updateRubberBanding();
		m_inbounds = false;
		// In 3v3 training the teams swap, and the scoring team's opponent inbounds. Other drills
		// use up a shot and advance the drill tracker. In a match, the scoring team defends and
		// the other team inbounds.
		if(m_match.isTraining()){
			if (Match.TRAINING_3V3 == m_match.trainingType){
				m_match.swapTeams();
				l_team.opposingTeam.controller.changeState(DrillInbound.instance());
				l_team.controller.changeState(Defense.instance());
			}
			else{
				m_match.drillTracker.useShot();
				m_match.drillTracker.next();
			}
		}else {
			l_team.controller.changeState(Defense.instance());
			l_team.opposingTeam.controller.changeState(Inbound.instance());
		}

		m_controller.changeState(((BallState) (FallFromGoal.instance())));
		if(m_lastPass != null) {
			l_stats.recordAssist(m_lastPass);
		}
	}

	private bool isDunk() {
		return m_controller.state.Equals(((object) (DunkBall.instance())));
	}

	/// <summary>
	/// Only successful flights are clamped at m_maxPercent. Failed flights keep going, so their
	/// location runs past the target. For example, a speed of 0.05 with an alpha of 2 adds 0.1.
	/// </summary>
	public virtual void followRail(double p_alpha) {
		m_percentageMove += m_moveSpeed*p_alpha;
		if(m_percentageMove > m_maxPercent) {
			if(m_succesful) {
				m_percentageMove = ((float) (m_maxPercent));
			}
		}

		setExpectedLocation(m_moveType,m_percentageMove);
		height = setExpectedHeight(m_moveType,m_percentageMove);
	}

	/// <summary>
	/// Only the x velocity is reversed.
	/// </summary>
	public virtual void reflectOffBackboard() {
		SoundManager.getInstance().play("shot_miss_rim_clank");
		m_velocity.x = ((float) (m_velocity.x*-1));
	}

	/// <summary>
	/// Saves the location, height and alpha before the state step, so letLoose and startTipPass can
	/// use the previous frame.
	/// </summary>
	public override void update(double p_alpha,double p_gameTime) {
		double l_soundReset = 5;
		double l_soundTrigger = 10;
		m_lastLocation.copy(m_location);
		m_lastHeight = m_height;
		m_lastAlpha = p_alpha;
		m_controller.update(p_alpha);
		// The bounce sound switches on the court y coordinate: it is armed above 10 and played,
		// then disarmed, below 5, so it sounds once per crossing.
		if(m_soundFlag) {
			if(m_location.y < l_soundReset) {
				SoundManager.getInstance().play("sound_bounce");
				m_soundFlag = false;
			}
		}else {
			if(m_location.y > l_soundTrigger) {
				m_soundFlag = true;
			}
		}
	}

	public virtual Match match {
		get {
			return m_match;
		}
	}
	public virtual Vector2D location {
		get {
			return m_location;
		}
	}
	public virtual Vector2D velocity {
		get {
			return m_velocity;
		}
	}
	public virtual bool successful {
		get {
			return m_succesful;
		}
		set {
			m_succesful = value;
		}
	}
	public virtual double percentageMove {
		get {
			return m_percentageMove;
		}
	}
	/// <summary>
	/// For a period at or before FIRST_PERIOD, or at or after OVERTIME_PERIOD, the ball is centered
	/// on the ground. For any other period it is dropped at the owner's position, which is copied
	/// before the owner is cleared.
	/// </summary>
	public virtual void setupForPeriod() {
		controller.changeState(((BallState) (Wait.instance())));
		m_inbounds = false;
		if(m_match.period <= Match.FIRST_PERIOD || m_match.period >= Match.OVERTIME_PERIOD) {
			controller.changeState(((BallState) (Wait.instance())));
			verticalVelocity = ((float) (0));
			height = GROUND_HEIGHT;
			owner = ((Player) (null));
			center();
		}else {
			controller.changeState(((BallState) (Wait.instance())));
			if(m_owner != null) {
				location.copy(m_owner.position2D);
			}
			verticalVelocity = ((float) (0));
			height = GROUND_HEIGHT;
			owner = ((Player) (null));
		}
	}

	public virtual Player lastTouch {
		get {
			return m_lastTouch;
		}
		set {
			m_lastTouch = value;
		}
	}
	public virtual Vector2D throwInLocation {
		get {
			return m_throwInLocation;
		}
	}
	public virtual double finishedPercent {
		get {
			return m_maxPercent;
		}
	}
	/// <summary>
	/// Afterwards location, target and velocity are null, so no other member should be used.
	/// </summary>
	public override void release() {
		m_owner = null;
		m_target = null;
		m_location = null;
		m_velocity = null;
		m_animationName = null;
		m_animationPercentage = ((float) (0));
		m_match = null;
	}

	/// <summary>
	/// Clears m_owner directly rather than through the owner setter.
	/// </summary>
	public virtual void center() {
		m_location.x = ((float) (47));
		m_location.y = ((float) (25));
		m_owner = null;
		m_height = GROUND_HEIGHT;
		m_verticalVelocity = 0f;
	}

	/// <summary>
	/// Places the throw-in 4 units outside the crossed line. Past either end (x outside [0,
	/// COURT_WIDTH]) it keeps y. Otherwise it picks the side from y against half of COURT_HEIGHT
	/// and clamps x to [20, COURT_WIDTH - 20]. For example, a ball at x = 10 with y above the half
	/// goes to (20, COURT_HEIGHT + 4).
	/// </summary>
	public virtual void calculateThrowInPoint() {
		int COST_LINE_BUFFER = 20;
		int COST_HEIGHT_BUFFER = 4;
		if(m_location.x < 0 || m_location.x > Court.COURT_WIDTH) {
			m_throwInLocation.x = ((float) ((m_location.x>=0)?Court.COURT_WIDTH+COST_HEIGHT_BUFFER : -(COST_HEIGHT_BUFFER)));
			m_throwInLocation.y = ((float) (m_location.y));
		}else {
			if(m_location.y >= Court.COURT_HEIGHT*0.5) m_throwInLocation.y = ((float) (Court.COURT_HEIGHT+COST_HEIGHT_BUFFER)); else m_throwInLocation.y = ((float) (-(COST_HEIGHT_BUFFER)));
			if(m_location.x >= COST_LINE_BUFFER) if(m_location.x <= Court.COURT_WIDTH-COST_LINE_BUFFER) m_throwInLocation.x = ((float) (m_location.x)); else m_throwInLocation.x = ((float) (Court.COURT_WIDTH-COST_LINE_BUFFER)); else m_throwInLocation.x = ((float) (COST_LINE_BUFFER));
		}
	}

	public virtual double verticalVelocity {
		get {
			return m_verticalVelocity;
		}
		set {
			m_verticalVelocity = value;
		}
	}
	/// <summary>
	/// Integrates gravity over alpha. Below GROUND_HEIGHT the vertical velocity is reversed and
	/// scaled by 0.88 times EnergyLoss, and the height is mirrored about GROUND_HEIGHT, so 0.3
	/// becomes 0.5. Under twice GROUND_HEIGHT, a change smaller than -gravity * alpha holds the
	/// last height; that limit is positive only when gravity is negative.
	/// </summary>
	public virtual void updateGravity(double p_alpha) {
		double l_gravity = GameSettings.instance().getGravity()*p_alpha;
		m_verticalVelocity += l_gravity;
		m_height += m_verticalVelocity*p_alpha;
		if(m_height < GROUND_HEIGHT) {
			m_verticalVelocity *= ((float) (-0.88f*GameSettings.instance().getSpeedFor("EnergyLoss")));
			height = ((float) (GROUND_HEIGHT-m_height+GROUND_HEIGHT));
		}

		double l_difference = m_lastHeight-m_height;
		if(l_difference < 0) {
			l_difference = -(l_difference);
		}

		if(l_difference < GameSettings.instance().getGravity()*-1*p_alpha && m_height < GROUND_HEIGHT*2) {
			height = m_lastHeight;
		}
	}

	/// <summary>
	/// Ends at 100% progress whatever m_maxPercent is, then gives the ball to any team with free
	/// throws left.
	/// </summary>
	public virtual void updateShot(double p_alpha) {
		followRail(p_alpha);
		if(m_percentageMove >= 1) {
			finishShot();
			awardFreeThrows();
		}
	}

	public virtual void awardFreeThrows() {
		Team l_shootingTeam = freeThrowTeam();
		if(l_shootingTeam != null) {
			l_shootingTeam.changeToFreeThrowOffense();
			l_shootingTeam.opposingTeam.changeToFreeThrowDefense();
			l_shootingTeam.freeThrowTaken();
		}
	}

	/// <summary>
	/// Checks the home team first, then its opponent. Returns null when neither has free throws
	/// left.
	/// </summary>
	public virtual Team freeThrowTeam() {
		Team l_shootingTeam = m_match.homeTeam;
		Team retval;
		if(l_shootingTeam.freeThrowsLeft > 0) {
			retval = l_shootingTeam;
		}else {
			l_shootingTeam = l_shootingTeam.opposingTeam;
			retval = (l_shootingTeam.freeThrowsLeft > 0)?l_shootingTeam : null;
		}

		return retval;
	}

	/// <summary>
	/// A miss sets the rebound flag and frees the ball with capped speed. For BACKBOARD_MISS it
	/// also reverses the x velocity.
	/// </summary>
	public virtual void finishShot() {
		UnityEngine.Time.timeScale = ((float) (1));
		if(m_succesful) {
			SoundManager.getInstance().play("shot_swish_01");
			registerGoal();
		}else {
			m_rebound = true;
			letLoose(true);
			if(m_moveType == BACKBOARD_MISS) {
				reflectOffBackboard();
			}
		}
	}

	/// <summary>
	/// Replaces the velocity with a 0.5-length vector pointing from the player back toward m_start.
	/// </summary>
	public virtual void reflectOffHand(Player l_player) {
		m_velocity.copy(l_player.position2D);
		m_velocity.decrementBy(m_start);
		m_velocity.normalize();
		m_velocity.scaleBy(((float) (-0.5)));
	}

	/// <summary>
	/// letLoose first keeps the vertical velocity of the last step, then reflectOffHand replaces
	/// the ground velocity. A ball below INTERCEPT_HEIGHT is lifted to 7, and the ball is turned by
	/// a random angle of up to 0.436 radians.
	/// </summary>
	public virtual void block(Player l_player) {
		UnityEngine.Time.timeScale = ((float) (1));
		letLoose();
		reflectOffHand(l_player);
		m_match.awayTeam.looseBall(true);
		m_match.homeTeam.looseBall(true);
		if(m_height < INTERCEPT_HEIGHT) {
			height = ((float) ((INTERCEPT_HEIGHT+1)));
		}

		velocity.rotate(((float) (0.4363323129985824*UnityEngine.Random.value)));
	}

	public virtual bool isShot() {
		return controller.state.Equals(((object) (Shot.instance())));
	}

	/// <summary>
	/// The same states as isShooting, plus FallFromGoal.
	/// </summary>
	public virtual bool isFieldGoalAttemptActive() {
		BallState l_state = controller.state;
		bool l_isShotAction = l_state.Equals((object)(Shot.instance()));
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(AirballShot.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(FallFromGoal.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(ShotBounce.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(ShotBounceFail.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(BackboardMiss.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(RollOnRim.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(RollOnRimFail.instance()));
		}
		if(!l_isShotAction){
			l_isShotAction = l_state.Equals((object)(BackboardShot.instance()));
		}
		return l_isShotAction;
	}

	public virtual bool shouldDelayEndOfPeriod() {
		bool l_delayPeriod = false;
		BallState l_state = controller.state;
		if(l_state.Equals(((object) (ReboundPass.instance()))) && m_percentageMove < 0.5) {
			l_delayPeriod = true;
		}

		return l_delayPeriod;
	}

	/// <summary>
	/// Ignored while already in JumpBall, so repeated calls keep the first delay.
	/// </summary>
	public virtual void tipoff(double p_delay) {
		if(! Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object) (m_controller.state)),((object) (JumpBall.instance())))) {
			m_tipoffTime = p_delay;
			m_controller.changeState(((BallState) (JumpBall.instance())));
		}
	}

	/// <summary>
	/// Unlike updateShot, this ends at m_maxPercent and awards no free throws.
	/// </summary>
	public virtual void updateRebound(double p_alpha) {
		followRail(p_alpha);
		if(m_percentageMove >= m_maxPercent) {
			finishShot();
		}
	}

	/// <summary>
	/// Each step retargets toward the owner team's receiver, if there is one. updateTarget only
	/// moves the target for successful passes, so a missed pass keeps its scattered point.
	/// </summary>
	public virtual void updatePass(double p_alpha) {
		if(null != owner) {
			Team l_team = owner.team;
			Player l_receiver = l_team.receiver;
			if(null != l_receiver) {
				updateTarget(l_receiver.position2D);
			}
		}
		followRail(p_alpha);
		if(m_percentageMove >= m_maxPercent) {
			if(m_succesful) {
				wait();
			}else {
				letLoose();
			}
		}
	}

	/// <summary>
	/// Flies to 2 units above the basket at four times the pass speed. If the flight time is
	/// shorter than 1.5 times the ALLEY_OOP_PRE animation alpha, the flight is reset to last
	/// exactly that animation alpha. For example, with an animation of 20 and a speed of 0.1, the
	/// speed becomes 1.5 / 30 = 0.05, which is 20 alpha units.
	/// </summary>
	public virtual void startAlleyOopPass() {
		Ball self_ = this;
		m_targetHeight = ((m_owner.team.opposingBasket.height)+2);
		m_start.copy(m_location);
		m_startHeight = m_height;
		m_moveSpeed = self_.animationSpeed(m_target,false);
		m_moveSpeed *= 4;
		double passAnimTime = GameSettings.instance().alphaForAnimation(AnimationNames.ALLEY_OOP_PRE)*1.5f;
		if(! (1f/m_moveSpeed >= passAnimTime)) {
			m_moveSpeed = ((float) ((1.5/passAnimTime)));
		}

		m_percentageMove = 0;
		m_succesful = true;
		m_moveType = ALLEYOOP_PASS;
		m_maxPercent = 1;
		calculateInitialVelocity();
	}

	/// <summary>
	/// Unlike isPassState, this does not count PassMiss.
	/// </summary>
	public virtual bool passing() {
		BallState l_state = controller.state;
		return l_state.Equals((object)(BehindTheBackPass.instance())) ||
				l_state.Equals((object)(PassBall.instance())) ||
				l_state.Equals((object)(Wait.instance())) ||
				l_state.Equals((object)(AlleyOopPass.instance())) ||
				l_state.Equals((object)(AlleyOopWait.instance())) ||
				l_state.Equals((object)(Tip.instance()));
	}

	public virtual bool isPassState() {
		BallState l_state = controller.state;
		bool retval = l_state.Equals(((object) (PassBall.instance())));
		if(! retval) retval = l_state.Equals(((object) (BehindTheBackPass.instance())));
		if(! retval) retval = l_state.Equals(((object) (Wait.instance())));
		if(! retval) retval = l_state.Equals(((object) (AlleyOopPass.instance())));
		if(! retval) retval = l_state.Equals(((object) (AlleyOopWait.instance())));
		if(! retval) retval = l_state.Equals(((object) (Tip.instance())));
		if(! retval) retval = l_state.Equals(((object) (PassMiss.instance())));
		return retval;
	}

	public virtual bool isShooting() {
		var l_state = m_controller.state;
		var l_shot = Shot.instance();
		var l_airBall = AirballShot.instance();
		var l_backboardMiss = BackboardMiss.instance();
		var l_backboardShot = BackboardShot.instance();
		var l_shotBounce = ShotBounce.instance();
		var l_shotBounceFail = ShotBounceFail.instance();
		var l_rim = RollOnRim.instance();
		var l_rimFail = RollOnRimFail.instance();

		return (l_state.Equals((object)(l_shot)) || 
				l_state.Equals((object)(l_airBall)) ||  
				l_state.Equals((object)(l_backboardShot)) || 
				l_state.Equals((object)(l_backboardMiss)) || 
				l_state.Equals((object)(l_shotBounce)) || 
				l_state.Equals((object)(l_rim)) || 
				l_state.Equals((object)(l_rimFail)) || 
			  	l_state.Equals((object)(l_shotBounceFail)));
	}

	public virtual void updateTarget(Vector2D p_position2D) {
		if(m_succesful && !(m_target.equals(p_position2D))) {
			m_target.copy(p_position2D);
		}
	}

	public virtual bool isOwnedBy(Player l_player) {
		bool owned = isOwned();
		if(owned) {
			owned = System.Object.ReferenceEquals(l_player,this.owner);
		}
		return owned;
	}

	/// <summary>
	/// Uses only the x distance, so a ball level with the basket in x reads 0 whatever its y.
	/// </summary>
	public virtual double distanceHeurToHoop(Basket teamBasket) {
		//X distance only
		float xDistance = teamBasket.location.x - location.x;
		return Mathf.Abs(xDistance);
	}

	public virtual bool isFalling() {
		return m_controller.state.Equals(((object) (FallFromGoal.instance())));
	}

	public virtual bool isOutOfBounds() {
		return controller.state.Equals(((object) (OutOfBounds.instance())));
	}

	public virtual bool isLayup() {
		return m_isLayupShot;
	}

	public virtual bool isRolling() {
		BallState l_state = controller.state;
		bool retval = l_state.Equals(((object) (RollOnRim.instance())));
		if(! retval) {
			retval = l_state.Equals(((object) (RollOnRimFail.instance())));
		}

		return retval;
	}

	public virtual bool isFallingFromGoal() {
		return m_controller.state.Equals(((object) (FallFromGoal.instance())));
	}

	public virtual bool isLoose() {
		return m_controller.state.Equals(((object) (Loose.instance())));
	}

	public virtual bool isDunking() {
		return m_controller.state.Equals(((object) (DunkBall.instance())));
	}

	/// <summary>
	/// Unboxes any object to bool through the Boo runtime; the value must be convertible.
	/// </summary>
	public virtual object inBounds {
		set {
			m_inbounds = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(value);
		}
	}
	public virtual Vector2D shotStart {
		get {
			return m_shotStart;
		}
	}
	public virtual double moveSpeed {
		get {
			return m_moveSpeed;
		}
		set {
			m_moveSpeed = value;
		}
	}
	public virtual Vector2D lastLocation {
		get {
			return m_lastLocation;
		}
	}
	public virtual double tipOffDelayTime {
		get {
			return m_tipoffTime;
		}
	}
	public virtual object startHeight {
		set {
			m_startHeight = Boo.Lang.Runtime.RuntimeServices.UnboxDouble(value);
		}
	}
	public virtual object start {
		set {
			Vector2D l_vect = (Vector2D) value;
			m_start.copy(l_vect);
		}
	}
	public virtual double targetHeight {
		get {
			return m_targetHeight;
		}
		set {
			m_targetHeight = value;
		}
	}
	public virtual object lastPasser {
		set {
			m_lastPass = ((Player) (value));
		}
	}
	public virtual bool rebound {
		get {
			return m_rebound;
		}
		set {
			m_rebound = value;
		}
	}
	public virtual double lastHeight {
		get {
			return m_lastHeight;
		}
	}
	public virtual double lastAlpha {
		get {
			return m_lastAlpha;
		}
	}
	public virtual int shotPhase {
		get {
			return m_shotPhase;
		}
		set {
			m_shotPhase = value;
		}
	}
	public virtual bool boostedDunk {
		get {
			return m_boostedDunk;
		}
		set {
			m_boostedDunk = value;
		}
	}
	public virtual double looseTime {
		get {
			return m_looseTime;
		}
		set {
			m_looseTime = value;
		}
	}
	/// <summary>
	/// Coerces the value to Vector2D through the Boo runtime when needed. registerGoal uses this
	/// point instead of shotStart when it is not null.
	/// </summary>
	public virtual object shootLocation {
		set {
			Ball ball = this;
			object value_ = value;
			if(! (value_ is Vector2D)) value_ = Boo.Lang.Runtime.RuntimeServices.Coerce(value_,typeof(Vector2D));
			ball.m_shootLocation = (Vector2D) value_;
		}
	}
	private Vector2D m_shootLocation;

}
