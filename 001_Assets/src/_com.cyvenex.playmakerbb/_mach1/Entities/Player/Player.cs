/*
 * Simulates one basketball player on the court. Each update turns queued button presses into team
 * commands, advances the player and action state machines and the animation, then turns steering
 * forces into heading, velocity and position, pushes overlapping bodies apart and records a
 * location history. Between frames, players on a human team get their action buttons relabelled
 * and given success rates from the ball, the defense target and skill availability. Many actions
 * start by sending a zero-delay message addressed to the player's own id. Most geometric helpers
 * share the scratch vectors m_vector and cache, so a vector they return is only valid until the
 * next such call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Player : MovingEntity
{
	/// <summary>
	/// Public scratch vector. The distance helpers, fastBreak and getNearestThreePointLocation
	/// reuse it, and fakeInterpose and takePick also write into it on other players, so its
	/// contents must be read straight away.
	/// </summary>
	public Vector2D m_vector;
	
	public  bool withBallState;

	public bool fastBreakDrive;

	public bool fixedSteering;

	public CourtQuadrant currentQuadrant;

	public System.Double reboundScore;

	public bool repositionForThree;

	public bool waitForKickout;

	public bool isCheating;

	public bool shouldFastBreak;

	public bool shouldGiveAndGo;

	public bool shouldTakePick;

	public Player pickPlayer;

	/// <summary>
	/// Read together with shotDefenseModifier by hasEnoughCoverageForSkillShot. More than one shot
	/// defender, or a modifier below 0.85, unlocks fake shots, hook shots and fadeaways.
	/// </summary>
	public int numShotDefenders;

	public System.Double shotDefenseModifier;

	public bool willGiveAndGo;

	public bool willPick;

	public bool useDunk;

	public bool offenseInitiatedSteal;

	public bool willKickout;

	public DebugData debugData;

	//Attributes and Skills
	private double m_movementSpeedFactor = 0;
	/// <summary>
	/// Set only through setIsDunking and setIsShooting. isDunking and isShooting report these flags
	/// rather than inspecting the action state.
	/// </summary>
	private bool m_isDunking;
	private bool m_isShooting;
	private bool m_isAhead;
	/// <summary>
	/// Second scratch vector, exposed as cache. update uses it for per-frame force and
	/// displacement, and clearLocation and getLocationLaggedBy return it, so callers must copy the
	/// result before the next call that uses it.
	/// </summary>
	private Vector2D m_cache = new Vector2D();

	// ***** PRIVATE
	private Match m_match;
	private Team m_team;
	private PlayerVo m_vo;
	private string m_name;
	private int m_position;

	private PlayerStatistics m_statistics;

	private Vector2D m_sideLocation;
	private Vector2D m_homeLocation;
	private Vector2D m_lookAtTarget;

	private Player m_defenseTarget;

	/// <summary>
	/// Ring of HISTORY_LENGTH LocationRecord objects with the newest at index 0. updateHistory
	/// recycles the oldest record to the front rather than allocating a new one.
	/// </summary>
	private UnityScript.Lang.Array m_locationHistory;
	/// <summary>
	/// Value of m_time at the last history write. It limits writes to one per
	/// HISTORY_ALPHA_RESOLUTION of elapsed alpha.
	/// </summary>
	private System.Double m_lastHistoryUpdate;

	/// <summary>
	/// Sum of every alpha passed to update. This is the clock that history records are stamped with
	/// and that getLocationLaggedBy measures back from.
	/// </summary>
	private System.Double m_time;

	/// <summary>
	/// Players whose defenseTarget is this player. The defenseTarget setter keeps it in sync
	/// through addDefender and removeDefender.
	/// </summary>
	private UnityScript.Lang.Array m_defenders;

	/// <summary>
	/// Reusable segment for perpendicular-distance tests. Its endpoints are reassigned before every
	/// use, and isBehindBallCarrier also rewrites it on another player.
	/// </summary>
	private Line m_line;

	private AnimationModel m_animation;

	private PlayerAttributes m_attributes;

	private UnityScript.Lang.Array m_modifiers;

	private PlayerStateMachine m_controller;
	private System.Double m_timeInState;

	private ActionStateMachine m_actionController;

	private Vector2D m_startLocation;
	private Vector2D m_targetLocation;

	/// <summary>
	/// Jump state. m_height is the current vertical offset and m_targetHeight the height
	/// calculateInitialVelocity aims to reach at a given time. The two velocities feed
	/// setExpectedHeight and the gravity integrators.
	/// </summary>
	private System.Double m_height;
	private System.Double m_targetHeight;
	private System.Double m_initialVerticalVelocity;
	private System.Double m_verticalVelocity;

	/// <summary>
	/// Per-frame overlap flags. updateOverlap clears them each update before re-deriving some of
	/// them, and the overlapWithIdler and overlapWithShooter setters may roll m_canFall when they
	/// switch on.
	/// </summary>
	private System.Boolean m_overlappedLastFrame;
	private System.Boolean m_overlapWithIdler;
	private System.Boolean m_overlapWithShooter;

	private bool m_overlapWithPicker;

	private bool m_overlapWithRebounder;

	private Player m_overlapTarget;

	private double s_maxPosDistanceSquared = 3*3;

	/// <summary>
	/// One Button per action tag from GameSettings. Indexes 0 to 4 are labelled by
	/// updateFirstButton through updateFifthButton, and any higher index is kept hidden.
	/// </summary>
	private Button[] m_buttons;

	/// <summary>
	/// Four GestureArrow objects, each bound to this player and advanced in every update that also
	/// advances the buttons.
	/// </summary>
	private GestureArrow[] m_gestures;

	private bool m_driveSuccess;

	private bool m_isIntermediateDrivePhase;

	private Vector2D m_driveTarget;

	private bool m_isUtilizingPick;

	private BoostRecord m_boostRecord;

	private bool m_boostedDunk;

	// ***** IMPLEMENT ISTEERABLE *****

	private bool m_useFacing;
	/// <summary>
	/// Direction the body faces. While m_useFacing is false, update copies the heading into it
	/// every frame. When m_useFacing is true, face() turns it gradually on its own.
	/// </summary>
	private Vector2D m_facing;

	private System.Double m_coverage;

	private SteeringBehaviors m_steering;

	/// <summary>
	/// Size of the heading ring averaged by getSmoothedHeading. A sudden turn therefore shows up
	/// gradually over the next 12 recorded samples.
	/// </summary>
	[System.NonSerialized]
	private static System.Int32 NUM_SMOOTHING_SAMPLES = 12;

	/// <summary>
	/// Ring buffer of recent headings or facings. m_curSmoothingIndex points at the slot to
	/// overwrite next and wraps to 0 after the last slot.
	/// </summary>
	private List<Vector2D> m_smoothedHeadingSamples;
	private int m_curSmoothingIndex;

	/// <summary>
	/// Alpha accumulated since the last frame with an overlap. update resets it to 0 on any
	/// overlap, and construct seeds it with ALPHA_TO_AVOID_OVERLAP so a new player does not start
	/// as freshly overlapped.
	/// </summary>
	private System.Double m_alphaSinceOverlap;

	private bool m_overlappedFriendly;

	/// <summary>
	/// String-keyed store for values shared with other logic, such as the look-at target, target
	/// scores and drive coverage. initializeProperties puts vector objects under LOOK_AT_TARGET and
	/// DRIVE_INTERSECTION so they can be written in place, as fakeInterpose does for
	/// LOOK_AT_TARGET.
	/// </summary>
	private Hashtable m_properties;

	/// <summary>
	/// Upper bound for the random number that playerId returns.
	/// </summary>
	[System.NonSerialized]
	private static int MAX_PLAYERID = 50;

	/// <summary>
	/// Fraction of a jump or layup clip at which the body leaves the ground. Together with
	/// JUMP_LAND_PERCENT at 0.55, the airborne window runs from 0.15 to 0.55, which is 40% of the
	/// clip.
	/// </summary>
	[System.NonSerialized]
	public static System.Double JUMP_LIFT_PERCENT = 0.15f;
	/// <summary>
	/// Fraction of the clip at which the jump arc ends. Past it, parabolicJump and
	/// parabolicJumpLayup evaluate the arc at time 0, so the height is 0.
	/// </summary>
	[System.NonSerialized]
	public static System.Double JUMP_LAND_PERCENT = 0.55f;

	/// <summary>
	/// Initial value of m_alphaSinceOverlap.
	/// </summary>
	[System.NonSerialized]
	public static System.Double ALPHA_TO_AVOID_OVERLAP = 3;
	[System.NonSerialized]
	public static System.Double ANGLE_TO_AVOID_OVERLAP = -0.2f;

	/// <summary>
	/// Number of location records. History is written only when more than HISTORY_ALPHA_RESOLUTION
	/// of time has passed since the last write, so the ring spans more than 60 units of alpha.
	/// </summary>
	[System.NonSerialized]
	public static int HISTORY_LENGTH = 60;
	[System.NonSerialized]
	public static System.Double HISTORY_ALPHA_RESOLUTION = 1f;

	/// <summary>
	/// Default squared radius for atBall(). The ball counts as reached when it is closer than the
	/// square root of 10, about 3.16 units.
	/// </summary>
	[System.NonSerialized]
	public static int INTERCEPT_THRESHOLD_SQUARED = 10;

	[System.NonSerialized]
	public static int DEFENSE_DISTANCE_SQUARED = 5 * 5;

	/// <summary>
	/// Set by defend(). While it is set, inInterposeRange uses the tighter 2 to 4 unit window
	/// instead of 6 to 9.
	/// </summary>
	private bool m_defendButtonFlag;
	/// <summary>
	/// Used by update when the steering force is near zero. Velocity is scaled by 1 - (1 - 0.3) *
	/// alpha, so at alpha 0.1 speed drops by 7% in that frame.
	/// </summary>
	[System.NonSerialized]
	private static System.Double BRAKING_RATE = 0.3f;

	private Player m_actionTargetPlayer;
	private Player m_secondActionTargetPlayer;

	private UnityScript.Lang.Array m_actionModifiers;

	private bool m_stealSuccess;

	private bool m_overlappedBallOwner;

	/// <summary>
	/// m_canFall is a 50% roll made when an idler or shooter overlap starts. m_canDoFallCalculation
	/// allows one roll per overlap episode, and updateOverlap turns it back on after a frame with
	/// neither overlap.
	/// </summary>
	private bool m_canFall;
	private bool m_canDoFallCalculation;

	private SkillAvailability m_skills;

	/// <summary>
	/// When true, update slows the animation clock as the player's speed falls away from
	/// m_maxSpeed.
	/// </summary>
	private System.Boolean m_animationMatchSpeed;

	private PlayerCooldowns m_cooldowns;

	/// <summary>
	/// Waypoints from GameSettings.findPath. The list is passed back in as findPath's last argument
	/// on the next search. It is null after steeringDirect and while inbounding.
	/// </summary>
	private System.Collections.Generic.List<Vector2D> m_path;
	/// <summary>
	/// Final destination set through steeringTarget. The steering behaviour may aim at an
	/// intermediate waypoint instead, which steeringFirstTarget reports.
	/// </summary>
	private Vector2D m_steeringFinalTarget;
	/// <summary>
	/// True when steering aims straight at the final target rather than at a path waypoint.
	/// </summary>
	private bool m_finalTarget;

	private bool m_willFakeShot;
	
	/// <summary>
	/// Builds every owned object in dependency order: the base entity first, then statistics and
	/// attributes, buttons, gestures, the animation, steering and both state machines, each of the
	/// last three receiving this player. The vo setter dereferences m_team and m_attributes, so it
	/// can only run after this method; it later hands the real value object to m_attributes. The
	/// player registers with the EntityManager before its history and properties exist, so any
	/// entity-manager lookup between those steps sees a partly built player.
	/// </summary>
	public virtual new void construct(Match p_match, Team p_team)
	{
		
		Player self = this;
		
		base.construct(new Vector2D(0, 0), new Vector2D(1, 0), new Vector2D(1, 0), 50, 2.2f, new Vector2D(1,1), 2, 5, 35);
		
		m_match = p_match;
		m_team = p_team;

		debugData = new DebugData();

		m_position = 0;

		m_actionModifiers = new UnityScript.Lang.Array();

		// Statistics and attributes are ScriptableObject types, so they are created through
		// CreateInstance by type name rather than with new.
		m_statistics = UnityEngine.ScriptableObject.CreateInstance("PlayerStatistics") as PlayerStatistics;
		m_statistics.construct();

		m_attributes = UnityEngine.ScriptableObject.CreateInstance("PlayerAttributes") as PlayerAttributes;
		m_attributes.construct(m_vo);

		self.createButtons();
		self.createGestures();

		m_sideLocation = new Vector2D(0,0);
		m_homeLocation = new Vector2D(0,0);
		m_lookAtTarget = new Vector2D(0,0);

		m_vector = new Vector2D(0,0);
	
		m_facing = new Vector2D(0,1);

		m_steeringFinalTarget = new Vector2D();

		m_useFacing = false;

		offenseInitiatedSteal = false;
		
		//The animation mode defaults to the Idle animation
		m_animation = new AnimationModel("Idle",true, null);
		
		m_steering = new SteeringBehaviors( this );

		m_actionController = new ActionStateMachine( this );
		m_controller = new PlayerStateMachine( this );

		m_startLocation = new Vector2D(0,0);
		m_targetLocation = new Vector2D(0,0);
		m_height = 0;
		m_targetHeight = 0;
		m_verticalVelocity = 0;

		isCheating = false;
		useDunk = false;
		willKickout = false;

		m_alphaSinceOverlap = ALPHA_TO_AVOID_OVERLAP;

		EntityManager entityManager = EntityManager.getInstance();
		entityManager.registerEntity( this );
		
		m_overlappedFriendly = false;
		m_overlappedLastFrame = false;
		m_overlapWithIdler = false;
		m_overlapWithShooter = false;
		m_overlapWithRebounder = false;
		m_overlapWithPicker = false;

		repositionForThree = false;
		waitForKickout = false;
		shouldFastBreak = false;
		m_willFakeShot = false;
		shouldTakePick = false;
		willGiveAndGo = false;
		willPick = false;
		m_isDunking = false;
		m_isShooting = false;

		// History must exist before the first update, because updateHistory, hasMoved and
		// getLocationLaggedBy index into it without checks.
		self.initializeHistory();

		m_defenders = new UnityScript.Lang.Array();
		
		m_line = new Line( new Vector2D(), new Vector2D() );

		m_stealSuccess = false;

		m_driveTarget = new Vector2D();

		self.initializeProperties();

		m_canDoFallCalculation = true;

		// Capacity 20 preallocates room for waypoints. findPath receives this list as its last
		// argument.
		m_path = new List<Vector2D>(20);

		// The ring starts as zero vectors. Zero samples add nothing to the sum, so the direction
		// of the early average comes only from real samples; only its length is short, and
		// normalising in getSmoothedHeading removes that.
		m_smoothedHeadingSamples = new List<Vector2D>(NUM_SMOOTHING_SAMPLES);
		for(int i = 0; i < NUM_SMOOTHING_SAMPLES; i++)
        {
        	m_smoothedHeadingSamples.Add(new Vector2D(0,0));
        }

        m_animationMatchSpeed = false;

        m_movementSpeedFactor = 0;
	}

	//##### Initialize Player #####
	///	<summary>
	///	This function initializes the class.
	/// </summary>
	public virtual new void init()
	{
		// Second-phase setup that must follow construct. It initialises attributes and steering
		// and creates the boost record and skill availability. Until it runs m_skills is null, so
		// the button, shooting and defense logic, which call skills directly, need init to have
		// run; the cooldowns setter is the only place that checks for this.
		m_attributes.init();

		m_steering.init();

		m_boostRecord = new BoostRecord();

		m_skills = new SkillAvailability( this );
	}

	//##### Create_Buttons #####
	private void createButtons()
	{
		
		int maxButtons = GameSettings.instance().numberOfActionTags();
		m_buttons = new Button[maxButtons];
		
		for( var i = 0; i < maxButtons; ++i )
		{
			Button button = new Button(i);
			m_buttons[i] = button;
		}
	}
	private void createGestures()
	{
		
		int maxGestures = 4;
		m_gestures = new GestureArrow[maxGestures];
		
		for( var i = 0; i < maxGestures; ++i )
		{
			GestureArrow gesture = new GestureArrow(this);
			m_gestures[i] = gesture;
		}
	}

	/// <summary>
	/// Assigning a value object also copies its playerName into m_name and forwards the object to
	/// the attributes. On a non-human team the incoming value's currentFatigue is set to 0. m_team
	/// must already be set, which construct does.
	/// </summary>
	public virtual new PlayerVo vo { get { return m_vo;} set 
		{
			m_vo = value;
			m_name = m_vo.playerName;

			if( !m_team.isHuman) value.currentFatigue = 0;

			m_attributes.vo = value;
		} 
	}


	private void initializeProperties()
	{
		// Keys may hold vectors or strings. determineTargetScore and determineTargetValue store
		// numbers as strings, and readers parse them back.
		m_properties = new Hashtable();

		m_properties[PlayerProperties.LOOK_AT_TARGET] = new Vector2D(0,0);
		m_properties[PlayerProperties.DRIVE_INTERSECTION] = new Vector2D(0,0);
	}

	//##### INITIALIZE HISTORY #####
	private void initializeHistory()
	{
		// Records are created once here and then recycled by updateHistory for the player's
		// lifetime; release is the only place they are released.
		m_locationHistory = new UnityScript.Lang.Array();

		for( var i = 0; i < HISTORY_LENGTH; ++i )
		{
			m_locationHistory.push( new LocationRecord() );
		}
		m_lastHistoryUpdate = 0;
	}
	/// <summary>
	/// Compares squared distances to avoid a square root, so the threshold must be squared too: a
	/// radius of 4 is passed as 16.
	/// </summary>
	public virtual new bool atBall( System.Double p_threshholdSquared )
	{
		var distanceToBallSquared = Vector2D.distanceSquared( position2D, m_match.ball.location);
		return distanceToBallSquared < p_threshholdSquared;
	}
	public virtual new bool atBall()
	{
		return atBall(INTERCEPT_THRESHOLD_SQUARED);
	}

	/// <summary>
	/// A ball falling from the goal gets 2 extra units of height allowance. A NaN ball height
	/// counts as reachable in both cases.
	/// </summary>
	public virtual new bool atBallHeight( )
	{
		Ball ball = match.ball;
		return ball.isFallingFromGoal() ? ball.height < Ball.INTERCEPT_HEIGHT + 2 || Double.IsNaN(ball.height) : ball.height < Ball.INTERCEPT_HEIGHT || Double.IsNaN(ball.height);
	}

	/// <summary>
	/// Dribbling in place and setting a pick count as idle, alongside the plain idle action.
	/// isAheadOfTeam and isSetUpFirst rely on this wider meaning.
	/// </summary>
	public virtual new bool isIdle()
	{
		return actionController.state.Equals( IdleAction.instance() ) || actionController.state.Equals( DribbleIdle.instance() ) || actionController.state.Equals( SetPick.instance() );
	}

	public virtual new bool isSetPick()
	{
		return actionController.state.Equals( SetPick.instance() );
	}

	/// <summary>
	/// Measures against the final steering target, not the current waypoint, so passing through
	/// intermediate path points does not count as arrival.
	/// </summary>
	public virtual new bool atTarget( System.Double p_tolerance )
	{
			
		return m_steeringFinalTarget.nearEquals( position2D, (float)p_tolerance);
	}
	public virtual new bool atTarget()
	{
		return atTarget(1.0);
	}

	public virtual new void trackBall( System.Double p_alpha )
	{
		rotateHeadingTowardsTarget( m_match.ball.location, p_alpha );
	}

	/// <summary>
	/// The shorter overloads pass false for attached and fixed.
	/// </summary>
	public virtual new void startAnimation( System.String p_name, PriorityQueue p_commands, bool p_loop, bool p_attached, bool p_fixed)
	{
		m_animation.defineAnimation( p_name, p_loop, p_commands, p_attached, p_fixed);
	}
	public virtual new void startAnimation( System.String p_name, PriorityQueue p_commands, bool p_loop, bool p_attached)
	{
		m_animation.defineAnimation( p_name, p_loop, p_commands, p_attached, false);
	}
	public virtual new void startAnimation( System.String p_name, PriorityQueue p_commands, bool p_loop)
	{
		m_animation.defineAnimation( p_name, p_loop, p_commands, false, false);
	}

	//##### SET EXPECTED HEIGHT #####
	public virtual new void setExpectedHeight( System.Double p_percentJump, System.Double p_time)
	{
		// Places the player on a ballistic arc. With elapsed time t = percent * p_time, height =
		// 0.5 * gravity * t^2 + initialVerticalVelocity * t. It overwrites m_height directly, so
		// calculateInitialVelocity should already have set the launch velocity for the same
		// p_time.
		var time = p_time; 
		var percent = p_percentJump;
		var elapsed = percent * time;
		var gravity = GameSettings.instance().getGravity();
		
		var height = .5 * gravity * elapsed * elapsed + initialVerticalVelocity * elapsed;

		m_height = height;
	}

	/// <summary>
	/// Solves targetHeight = 0.5 * g * t^2 + v0 * t for v0, so the arc from setExpectedHeight
	/// reaches targetHeight exactly at p_time. For example, gravity -10, t = 1 and targetHeight 0
	/// give v0 = 5; halfway through, the height is -1.25 + 2.5 = 1.25. p_time must not be zero.
	/// </summary>
	public virtual new void calculateInitialVelocity(System.Double p_time)
	{
		var time = p_time;
		var gravity = GameSettings.instance().getGravity();
		var t = time;
		initialVerticalVelocity = (targetHeight - gravity*t*t*0.5 )/ t;
	}

	//##### UPDATE #####
	public virtual new void update( System.Double p_alpha , System.Double p_gameTime )
	{
		// Runs one step in a fixed order. It repaths if needed, turns queued button presses into
		// team commands, advances the player and action state machines and then the animation. For
		// on-court players only, it then turns steering into heading, velocity and position before
		// button text, overlap and history bookkeeping. While the match runs or game time is
		// positive, benched players only update statistics and attributes. Otherwise the state
		// machines and animation run for everyone.
		Player self = this;

		// Advanced before anything else, so history written later in this step is stamped with the
		// new time.
		m_time += p_alpha;

		System.Boolean benched = isBenched();
		
		// Repathing happens before the state machines run, so any new steering target they set is
		// pathed on the next frame.
		self.calculateSteeringTargetUpdate();
		
		if( m_match.isRunning() || p_gameTime > 0 )
		{
			
			if( !benched )
			{
				self.issueButtonCommands();
				
				m_controller.update( p_alpha );
				m_actionController.update( p_alpha );
				
				var speedFactor = 1f;
				if(m_animationMatchSpeed)
				{
					var currentMax = (float)m_maxSpeed;
					
					// A zero max speed would divide by zero below, so the factor stays 1.
					if(currentMax > 0)
					{
						// The animation rate follows 1 - (speed / maxSpeed - 1)^4. That gives the
						// full rate at top speed, 0.9375 at half speed and 0 when standing, so the
						// clip slows smoothly as the player decelerates.
						var factor = (float)(getSpeed()/currentMax - 1f);
					
						speedFactor = -1*(factor*factor*factor*factor)+1;
					}
				}
				
				// Animation time is also scaled by movementSpeedFactor, so players with a higher
				// speed rating play their clips faster.
				m_animation.update( p_alpha*movementSpeedFactor*speedFactor );
				

				self.updateButtons(p_alpha);

				self.updateGestures(p_alpha);
			}

			// Statistics and attributes receive the benched flag and update even for players off
			// the court.
			m_statistics.update( p_alpha, p_gameTime, benched );

			m_attributes.update( (float)p_alpha, (int)p_gameTime, benched);

			self.updatePositionRecord();
		}
		else
		{
			// Outside running play, with no game time, the state machines and the plain-rate
			// animation still run, including for benched players. Statistics, attributes and the
			// position record are not updated here.
			self.issueButtonCommands();
				
			m_controller.update( p_alpha );
			m_actionController.update( p_alpha );

			m_animation.update( p_alpha );


			self.updateButtons(p_alpha);

			self.updateGestures(p_alpha);


		}
		
		if( !benched )
		{
		
		m_steering.calculate();
		
		//### CALCULATE FORCE AND ACCELERATION #####

		if( m_steering.force.nearEquals(Vector2D.ORIGIN,0.1f) )
		{ 
			
			// Only applies when the steering force is near zero. Velocity shrinks by (1 -
			// BRAKING_RATE) * alpha per frame, for example 7% at alpha 0.1, so a player without a
			// target coasts to a stop.
			var brake = 1 - (1-BRAKING_RATE) * p_alpha;
			m_velocity.scaleBy((float)brake);
		}
		
		// An overlap in the previous frame, or with a teammate, restarts the counter. The
		// increment comes after, so an overlapping frame still leaves it at alpha.
		if( m_overlappedLastFrame || m_overlappedFriendly ){ m_alphaSinceOverlap = 0; }
		m_alphaSinceOverlap += p_alpha;

		var sideComponent = m_steering.sideComponent();
		
		var speed = m_velocity.length;
		
		if( !fixedSteering )
		{
			// Steering turns the heading rather than pushing sideways: the side component of the
			// force, times alpha and divided by mass, becomes a rotation angle. With fixedSteering
			// the heading is frozen and the smoothing ring is not fed.
			m_heading.rotate( (float)(sideComponent*p_alpha/m_mass));
			
			m_heading.normalize();
			
			self.updateHeadingSmoothing(m_heading);
		}
		
		// Velocity is re-aimed along the new heading while keeping last frame's speed, so the
		// player carries momentum through turns instead of drifting sideways.
		m_velocity.copy( m_heading );
		
		m_velocity.normalize();
		
		m_velocity.scaleBy( (float)speed );

		//###### INCREMENT VELOCITY #####
		m_perpendicularAxis.x = -m_heading.y;
		m_perpendicularAxis.y = m_heading.x;
		
		// Forward force accelerates along the heading: heading * forwardComponent * alpha / mass
		// is added to velocity. The result is then capped at m_maxSpeed before the move.
		m_cache.zero();
		m_cache.copy( m_heading );
		m_cache.scaleBy( (float)(m_steering.forwardComponent()*p_alpha/m_mass) );
		m_velocity.incrementBy( m_cache );
		
		//##### TRUNCATE VELOCITY #####
		m_velocity.truncate( (float)m_maxSpeed);
		
		//##### INCREMENT POSITION #####
		m_cache.copy( m_velocity );
		// Position advances by velocity * alpha in a single explicit step, and position2D is
		// changed in place.
		m_cache.scaleBy ((float) p_alpha );
		position2D.incrementBy( m_cache );

		//##### CALCULATE UNIT VELOCITY #####
		m_cache.copy (m_velocity);
		m_cache.normalize();
		
		//###### FIX MOVEMENTS ######
		if( !m_useFacing )
			m_facing.copy(m_heading);
		
		// Button text, overlap resolution and history run after the move, so they see this frame's
		// position.
		self.updateButtonText(p_alpha);
		
		self.updateOverlap(p_alpha);
		
		self.updateHistory(p_alpha);
		}
		
	}

	/// <summary>
	/// Only called during running play or when game time is positive.
	/// </summary>
	private void updatePositionRecord()
	{
		var settings = GameSettings.instance();
		settings.registerPlayerPosition(this);
	}
	private void updateButtons(System.Double p_alpha)
	{
		foreach( Button x in m_buttons)
		{
			x.update( p_alpha );
		}
	}
	private void updateGestures(System.Double p_alpha)
	{
		foreach( GestureArrow x in m_gestures)
		{
			x.update( (float)p_alpha );
		}
	}
	
	//##### IS_BENCHED #####
	public virtual new bool isBenched()
	{
		// A player is benched exactly when absent from the team's courtPlayers. The lookup is
		// linear and runs every update.
		return -1 ==  m_team.courtPlayers.IndexOf(this);
	}

	/// <summary>
	/// Writes at most one record each time more than HISTORY_ALPHA_RESOLUTION of time has passed.
	/// The oldest record is popped from the end, moved to the front and overwritten, which keeps
	/// the length fixed and the order newest first.
	/// </summary>
	private void updateHistory( System.Double p_alpha)
	{
		if( m_time - m_lastHistoryUpdate > HISTORY_ALPHA_RESOLUTION)
		{
			m_locationHistory.unshift( m_locationHistory.pop() );
			(m_locationHistory[0] as LocationRecord).location = position2D;
			(m_locationHistory[0] as LocationRecord).time = m_time;
			m_lastHistoryUpdate = m_time;
		}
		
	}

	/// <summary>
	/// Estimates where the player was p_alpha ago from the newest-first history. An estimate newer
	/// than every record returns the newest location, one older than every record returns the
	/// oldest, and anything between is interpolated from the two records around it. The result is
	/// m_cache, which the next call overwrites.
	/// </summary>
	public virtual new Vector2D getLocationLaggedBy( System.Double p_alpha )
	{
		Player self = this;

		var timeEstimate = m_time - p_alpha;

		var record = m_locationHistory[0] as LocationRecord;

		if( record.time < timeEstimate )
		{
			m_cache.copy( (m_locationHistory[0] as LocationRecord).location );

			return m_cache;
		}

		record = m_locationHistory[m_locationHistory.length-1] as LocationRecord;

		if( record.time > timeEstimate )
		{
			m_cache.copy( (m_locationHistory[m_locationHistory.length-1] as LocationRecord).location );

			
			return m_cache;
		}

		// Record 0 is now known to be at or after the estimate, so the scan below always sets
		// previousRecord before it interpolates.
		LocationRecord previousRecord = null;

		// Walking from newest to oldest, the first record older than the estimate is paired with
		// the newer record just before it.
		foreach( LocationRecord locationRecord in m_locationHistory)
		{
			record = locationRecord;
			
			if( record.time < timeEstimate )
			{
				return self.interpolateRecords( previousRecord, record, timeEstimate );
			}

			previousRecord = record;
		}
		
		// Reached only when no record is strictly older than the estimate, for example when the
		// oldest record's time equals it exactly.
		return null;
	}

	/// <summary>
	/// Linear interpolation: factor = (estimate - older.time) / (newer.time - older.time), and the
	/// result is older + (newer - older) * factor. The caller guarantees newer.time &gt;= estimate
	/// &gt; older.time, so the range is positive. For example, newer at time 10 at (0,0), older at
	/// time 9 at (2,0) and an estimate of 9.25 give factor 0.25 and (1.5, 0).
	/// </summary>
	private Vector2D interpolateRecords( LocationRecord p_previousRecord, LocationRecord p_record, System.Double p_timeEstimate)
	{ 
		var timeRange = p_previousRecord.time - p_record.time;

		var factor = (p_timeEstimate - p_record.time) / timeRange;

		m_cache.copy(p_previousRecord.location);
		m_cache.decrementBy(p_record.location);
		m_cache.scaleBy((float)factor);
		m_cache.incrementBy(p_record.location);
		
		return m_cache;
	}

	/// <summary>
	/// Starts a new overlap frame. Whether a fall roll may happen is decided from last frame's
	/// idler and shooter overlaps, then every overlap flag is cleared. The push-apart pass is
	/// skipped when the setting is off, during the idle, steal-approach or layup actions, while
	/// receiving or dunking, for a ball holder whose team is on offense, and whenever isOnGround is
	/// true.
	/// </summary>
	private void updateOverlap( System.Double p_alpha)
	{
		Player self = this;

		if( m_overlapWithIdler || m_overlapWithShooter )
			m_canDoFallCalculation = false;
		else
			m_canDoFallCalculation = true;


		m_overlappedLastFrame = false;
		m_overlapWithIdler = false;
		m_overlappedFriendly = false;
		m_overlappedBallOwner = false;
		m_overlapWithRebounder = false;

		m_overlapWithPicker = false;
		m_overlapWithShooter = false;
		if( GameSettings.instance().enforceNonOverlap()
			&& !m_actionController.state.Equals( IdleAction.instance() ) 
			&& !m_actionController.state.Equals( ManToManStealApproach.instance() )
			&& !m_actionController.state.Equals( Layup.instance() ) 
			&& !isPassRecipient() && !isDunking())
		{
			if((!hasBall() || !team.onOffense(true)))
            {
                if (!isOnGround)
                {
                    // Both rosters are checked, so teammates and opponents are pushed apart alike.
                    self.enforceNonOverlapContraint(team, p_alpha);
                    self.enforceNonOverlapContraint(team.opposingTeam, p_alpha);
                }
            }
		}
	}

	/// <summary>
	/// True in the Receive action. Otherwise it needs ball.successful, this player as the team
	/// receiver, and either a pass state or a passing owner. Because &amp;&amp; binds tighter than
	/// ||, the Receive test alone is enough.
	/// </summary>
	public virtual new bool isPassRecipient()
	{
		System.Boolean successful = true;
		Match _match;
		Ball ball;

		_match = m_team.match;
		ball = m_match.ball;
		
		return m_actionController.state == Receive.instance() || ball.successful == successful 
					&& m_team.receiver == this && (ball.isPassState() 
					|| ball.owner != null && ball.owner.isPassing());
	}

	/// <summary>
	/// Stricter than isPassRecipient. It needs the Receive action together with a non-null ball
	/// owner whose team names this player as receiver, and either the owner passing or the ball
	/// passing.
	/// </summary>
	public virtual new bool isPassTarget()
	{
		Match _match;
		Ball ball;
		Player owner = null;
		

		var isReceiving = false;

		var isOwnerNull = false;

		var _isPassing = false;

		_match = m_team.match;
		ball = m_match.ball;
		owner = ball.owner;

		isReceiving = m_actionController.state == Receive.instance();
		
		isOwnerNull = owner == null || owner.team.receiver != this
							|| owner != null && !(owner.isPassing() || ball.passing());
		
		_isPassing = isReceiving && !isOwnerNull;
		
		return _isPassing;
	}
	
	public virtual new double distanceSquaredToPlayer( Player p_player )
	{
		// Writes into m_vector, so any vector a caller got from m_vector is overwritten here.
		var vector = m_vector;

		vector.copy(p_player.position2D);
		vector.decrementBy( position2D);
		
		return vector.lengthSquared;
	}
	
	/// <summary>
	/// Pushes this player and each overlapping court player of p_team apart along the line between
	/// their centres. The overlap is the sum of the bounding radii minus the centre distance; radii
	/// of 1 and 1 at distance 1.5 give 0.5. Each push is capped at alpha units per frame, so deep
	/// overlaps are resolved over several frames.
	/// </summary>
	private void enforceNonOverlapContraint(Team p_team, double p_alpha)
	{
		
		var players = p_team.courtPlayers;
		var numPlayers = players.Count;
		
		for( var i = 0; i < numPlayers; ++i )
		{
			Player player = players[i] as Player;
			
			if( player.Equals(this) )
			{
				continue;
			}
			
			// toEntity points from the other player to this one. A positive factor moves this
			// player away, and the negative thatFactor sends the other player in the opposite
			// direction.
			var toEntity = m_vector;
			toEntity.copy( position2D );
			toEntity.decrementBy( player.position2D);

			var distance = toEntity.length;

			var overlap = (float)(player.boundingRadius + boundingRadius - distance);


			// Players that do not overlap are skipped, as are those whose isOnGround is true.
			if( overlap < 0 || player.isOnGround)
				continue;

			// Coincident centres would divide by zero below. 0.1 keeps the scale finite, but the
			// direction vector is zero, so neither player moves that frame.
			if( distance == 0 ){distance = 0.1f;}

			// The first matching case sets the share of the correction that falls on this player:
			// 0 while this player dunks or sets a pick, all of it when the other does, 30% when
			// this player has the ball, 70% when the other has it, 60% when either team is on
			// offense, and 70% otherwise.
			var thisFactor = 0.7f;
			var thatFactor =  -0.3f;

			if( isDunking() || isSetPick() )
			{
				thisFactor = 0;
				thatFactor = -1;
			}
			else if(player.isDunking() || player.isSetPick())
			{
				thisFactor = 1;
				thatFactor = 0;
			}
			else if( hasBall() )
			{
				thisFactor = 0.3f;
				thatFactor = -0.7f;
			}
			else if( player.hasBall() )
			{	
				thisFactor = 0.7f;
				thatFactor = -0.3f;
			}
			else if( player.team.onOffense())
			{	
				thisFactor = 0.6f;
				thatFactor = -0.4f;
			}
			else if( team.onOffense())
			{	
				thisFactor = 0.6f;
				thatFactor = -0.4f;
			}



			toEntity.scaleBy( thisFactor * overlap / distance);
			toEntity.truncate( (float)(1* p_alpha) );
			position2D.incrementBy( toEntity );

			toEntity.scaleBy( thatFactor * overlap / distance);
			toEntity.truncate( (float)(1* p_alpha) );
			player.position2D.incrementBy( toEntity );	

			// Rebound and pick contacts are recorded for the state logic. updateOverlap clears
			// these flags again before the next pass.
			if(player.isRebounding())
				m_overlapWithRebounder = true;

			if(player.isPicking())
				m_overlapWithPicker = true;
		}
	}

	public virtual new bool isPicking()
	{
		return controller.state is Pick;
	}
	/// <summary>
	/// Shares m_vector with the other distance helpers.
	/// </summary>
	public virtual new double distanceToPlayer( Player p_player )
	{
		var vector = m_vector;
		
		vector.copy(p_player.position2D);
		
		vector.decrementBy( position2D);
		
		return vector.length;
	}
	
	public virtual new double distanceToPlayerSquared( Player p_player )
	{
		var vector = m_vector;
		
		vector.copy(p_player.position2D);
		
		vector.decrementBy( position2D);
		
		return vector.lengthSquared;
	}

	/// <summary>
	/// Drains pressed buttons. Each pressed flag is cleared before the team is told, so each press
	/// is delivered exactly once.
	/// </summary>
	private void issueButtonCommands()
	{
		foreach( Button x in m_buttons)
		{
			if( x.pressed )
			{
				x.pressed = false;
				m_team.buttonClicked( this,x.text);
			}
		}
	}

	/// <summary>
	/// Relabels the buttons for human teams, or during a setup update. Labels are only changed
	/// while the time bar is active or during setup, so they freeze once the bar fills.
	/// </summary>
	public virtual new void updateButtonText( System.Double p_alpha)
	{
		Player self = this;

		if( team.isHuman || team.setupUpdate)
		{
		
		bool timebarActive, doubleTeamSecondPlayer;
		
		// The time bar counts as active while its fill is in [0, 1). When it is not active, each
		// button keeps its previous success rate, because the rates are only recalculated when
		// p_timebarActive is true.
		timebarActive = m_match.timeBar.fillPercent() >= 0 && m_match.timeBar.fillPercent() < 1;
		doubleTeamSecondPlayer = isDoubleTeamSecondPlayer();

			if( timebarActive || team.setupUpdate )
			{

				foreach( Button x in m_buttons )
				{
					// The second defender of a double team gets no relabelling; the visibility
					// check at the end hides every one of its buttons.
					if( !doubleTeamSecondPlayer )
					{
						if( x.buttonIndex == 0 ) self.updateFirstButton( x , timebarActive );

						else if( x.buttonIndex == 1 ) self.updateSecondButton( x , timebarActive );

						else if( x.buttonIndex == 2 ) self.updateThirdButton( x , timebarActive );

						else if( x.buttonIndex == 3 ) self.updateFourthButton( x , timebarActive );

						else if( x.buttonIndex == 4 ) self.updateFifthButton( x , timebarActive );

						else x.visible = false;
					}
					
					// With probability display on, shoot, pass and defend are raised to the
					// display minimum, so they stay visible while other low-rate actions are
					// hidden next.
					if(ProbabilityValue.ENABLE)
					{
						if(x.successRate < ProbabilityValue.SHOWN_MIN_PROBABILITY)
						{
							var action = x.text;

							if(action == Button.SHOOT
								|| action == Button.PASS
								|| action == Button.DEFEND)
							{
								x.successRate = ProbabilityValue.SHOWN_MIN_PROBABILITY;
							}
						}
					}
					
					// Reads as (low rate and time bar active) or second double-team defender. The
					// low-rate floor is 0.1 without probability display and SHOWN_MIN_PROBABILITY
					// with it.
					if( ((!ProbabilityValue.ENABLE && x.successRate < 0.1f) || (ProbabilityValue.ENABLE && x.successRate < ProbabilityValue.SHOWN_MIN_PROBABILITY))
                        && timebarActive != false || doubleTeamSecondPlayer )
					{
						x.visible = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// On defense with a defense target, this player is the second man when another defender of the
	/// same target is strictly closer to the ball. Equal distances leave both as first.
	/// </summary>
	public virtual new bool isDoubleTeamSecondPlayer()
	{
		bool result = false;
		
		System.Double distanceToBallSquared = distanceSquaredToBall();
		
		System.Double _distanceToBallSquared;

		if( !team.onOffense() && defenseTarget )
		{
			foreach( Player x in defenseTarget.defenders)
			{
				if( x != this )
				{
					_distanceToBallSquared = x.distanceSquaredToBall();
					
					if( _distanceToBallSquared < distanceToBallSquared )
					{
						result = true;
						
						break;
					}
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Index 4 offers a pick or a step-out three. A pick needs the human team on offense, no ball,
	/// a spot within 17 units of the goal, the pick skill and a teammate found by hasPickPlayer. A
	/// three needs the ball, the three-point skill, a spot inside the arc, and the nearest arc
	/// point within the threat range.
	/// </summary>
	private void updateFifthButton( Button p_button, bool p_timebarActive )
	{
		System.Boolean expected = true;

		Player self = this;
		
		p_button.visible = false;
		
		if( m_team.onOffense() && m_team.isHuman )
		{

			if( m_team.onOffense(true) && !hasBall() && isInInnerDomain() && skills.canPick(this) && hasPickPlayer() )
			{
				// willPick is raised only around the probability call and then restored, so the
				// preview leaves the teammate's flag as it was.
				var willPickValue = pickPlayer.willPick;
				pickPlayer.willPick = true;
				// Unlike willPick, team.pickPlayer stays set after the preview.
				team.pickPlayer = pickPlayer;
				p_button.text = Button.PICK;
                if (p_timebarActive) p_button.successRate = ProbabilityCalculator.instance().driveProbability(this);
				p_button.visible = true;
				pickPlayer.willPick = willPickValue; 
				return;
			}

			if( hasBall() == expected && skills.canShoot3Pointer(this) && !(GameSettings.instance().isThreePointer( position2D , false)))
			{
				
				// getNearestThreePointLocation returns the shared m_vector, which is used here
				// before any other geometric call can overwrite it.
				var location = getNearestThreePointLocation();

				var distanceToLocationSquared = location.distanceSquaredTo(position2D);

				var threatRange = GameSettings.instance().playerThreatRange();

				var threatRangeSquared = threatRange*threatRange;

				if( distanceToLocationSquared < threatRangeSquared )
				{
					p_button.text = Button.SHOOT_THREE;
					
					if( p_timebarActive ) p_button.successRate = self.threePointShotProbability();
					
					p_button.visible = true;
				}
				else
					p_button.visible = false;

			}
			else
			{
				p_button.visible = false;
			}

		}
		else
		{
			p_button.visible = false;
		}
	}

	/// <summary>
	/// Rates the shot from the nearest arc point rather than the current spot. That point's
	/// distance to the opposing basket is rounded to whole units and passed in as the shot
	/// distance.
	/// </summary>
	private System.Double threePointShotProbability()
	{
		Vector2D location = null;
		
		System.Double distance;
		
		System.Double probability = 0;

		location = getNearestThreePointLocation();

		distance = UnityEngine.Mathf.Round(location.distanceTo(team.opposingBasket.location));

		probability = ProbabilityCalculator.instance().shotProbability( this, (int)distance);

		return probability;
	}

	/// <summary>
	/// Index 3 offers a fake shot to a ball holder with the skill and enough defensive pressure.
	/// Otherwise it offers a give-and-go to a teammate when both the holder and this player play
	/// positions 0 to 2 and the holder is more than 25 units from the goal. When neither applies,
	/// the button stays hidden from the reset at the top.
	/// </summary>
	private void updateFourthButton(Button p_button, bool p_timebarActive )
	{
		Player _GiveAndGoPlayer;

		p_button.visible = false;
		
		if( m_team.onOffense(true) && m_team.isHuman )
		{
			
			if( hasBall() && skills.canFakeShot(this) && hasEnoughCoverageForSkillShot() )
			{
				// The fake-shot flag is raised only around the probability call and then restored.
				var willFakeShotValue = m_willFakeShot;
				m_willFakeShot = true;
				p_button.text = Button.FAKE_SHOT;
				
				if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().shotProbability(this);
				
				p_button.visible = true;

				m_willFakeShot = willFakeShotValue; 
			}
			else
			{
				_GiveAndGoPlayer = match.ball.owner;
				if( !hasBall() && skills.canGiveAndGo( _GiveAndGoPlayer ) && isGiveAndGoPlayer(this) 
					&& isGiveAndGoPlayer(_GiveAndGoPlayer) && _GiveAndGoPlayer.inGiveAndGoPosition())
				{
					
					// The holder's willGiveAndGo is raised only for the preview. The rate shown is
					// the holder's drive probability, not this player's.
					var willGiveAndGoValue = _GiveAndGoPlayer.willGiveAndGo;
					_GiveAndGoPlayer.willGiveAndGo = true;
					p_button.text = Button.GIVE_AND_GO;
					
					if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().driveProbability(_GiveAndGoPlayer);
					
					p_button.visible = true;
					_GiveAndGoPlayer.willGiveAndGo = willGiveAndGoValue; 
				}
				
				
				else if( hasBall() )
				{
					p_button.visible = false;
				}
			}
		}
		else
		{
			p_button.visible = false;
		}

	}

	/// <summary>
	/// More than 25 units from the opposing goal, measured in straight-line distance.
	/// </summary>
	public virtual new bool inGiveAndGoPosition()
	{
		System.Double distance;

		distance = distanceToGoal();

		System.Boolean inPosition = (distance >  25);

		return inPosition;
	}
	/// <summary>
	/// Checks p_player's position, not this player's, so the same helper tests both the holder and
	/// the cutter.
	/// </summary>
	public virtual new bool isGiveAndGoPlayer( Player p_player)
	{
		var playerPosition = p_player.position;
		
		System.Boolean result = playerPosition == 0 
								|| playerPosition == 1 
								|| playerPosition == 2;

		return result;
	}

	/// <summary>
	/// Index 1 covers the most cases: hidden in single training; drive, kickout or post for the
	/// human team on offense; fast break for the offense otherwise; defend or double-up on defense.
	/// </summary>
	private void updateSecondButton(Button p_button, bool p_timebarActive)
	{
		var expected = true;
		var self = this;

		p_button.visible = false;
		
		if( m_team.match.isSingleTraining())
		{
			p_button.visible = false;
		}
		else if( m_team.onOffense(true) && m_team.isHuman )
		{
			if( hasBall() )
			{
				var item = (m_buttons[0] as Button);
				// Driving is offered when the player is ahead, or when button 0's current label is
				// not dunk, fast break or layup and the drive skill allows it.
				if( m_team.onOffense(true) && (isAhead || (item.text != Button.DUNK && item.text != Button.FAST_BREAK && item.text != Button.LAYUP && skills.canDrive(this) )	) )
				{
					p_button.text = Button.DRIVE;
					
					if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().driveProbability(this);
					
					p_button.visible = true;
					
					return;
				}
				
				p_button.visible = false;
			}
			else
			{
				var item = match.ball.owner;

				// Kickout goes to position 1 or 2 when the holder is in the paint. Post goes to
				// positions 2 to 4 when the holder is outside it. Neither is offered from beyond
				// the arc, and both raise willKickout only around the pass-probability call.
				if( m_team.onOffense(true) == expected && item.isInPaint() && self.isKickoutRecipient() && skills.canKickout(item) && !inThreePointRange() )
				{
					p_button.text = Button.KICKOUT;
					var willKickout0 = willKickout;
					willKickout = true;
					if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().passProbability( match.ball.owner,this);
					willKickout = willKickout0;
					p_button.visible = true;
				}
				else if( m_team.onOffense(true) == expected && item.isInPaint()  == false && self.isPostRecipient() && skills.canPost(item) && !inThreePointRange() )
				{
					p_button.text = Button.POST;

					var willKickout1 = willKickout;
					willKickout = true;
					
					if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().passProbability( match.ball.owner,this);
					willKickout = willKickout1;
					
					p_button.visible = true;
				}

				else
				{
					p_button.visible = false;
				}
			}
		}
		else if( m_team.onOffense() == expected && skills.canFastBreak( match.ball.owner, this) )
		{
			// Reached on offense when the human-offense branch did not apply. The success rate is
			// floored at 0.1 after the button is shown.
			p_button.text = Button.FAST_BREAK;
			
			if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().fastbreakProbability(this);
			
			p_button.visible = true;
			
			if( p_button.successRate < 0.1f ) p_button.successRate = 0.1f;
		}
		else if( !m_team.onOffense() )
		{
			// When the marked player holds the ball, the defender is offered on-ball defense.
			if( m_defenseTarget && m_defenseTarget.hasBall() )
			{
				
				p_button.text = Button.DEFEND;
				
				if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().defendProbability(this);
				
				p_button.visible = true;
			}
			else if( skills.canDoubleUp(this ) && m_team.opposingTeam.onOffense(true) )
			{
					// Doubling up needs the skill and the opposing team on offense by
					// onOffense(true).
					p_button.text = Button.DOUBLE_UP;
					
					if( p_timebarActive ) p_button.successRate = ProbabilityCalculator.instance().defendProbability(this);
					
					p_button.visible = true;
			}
			else
			{
				p_button.visible = false;
			}
		}
		else
		{
			p_button.visible = false;
		}
	}

	/// <summary>
	/// position + 1 in {2, 3} means position 1 or 2.
	/// </summary>
	private bool isKickoutRecipient()
	{
		var j = position+1;
		
		return j == 2 || j == 3;
	}	

	/// <summary>
	/// position + 1 in {3, 4, 5} means positions 2, 3 or 4.
	/// </summary>
	private bool isPostRecipient()
	{
		var j = position+1;
		
		return j == 3 || j == 4 || j == 5;
	}
	
	/// <summary>
	/// The second argument is true for the away team, matching how updateFirstButton and shootBall
	/// call isThreePointer.
	/// </summary>
	public virtual new bool inThreePointRange()
	{
		return GameSettings.instance().isThreePointer(position2D, !team.isHomeTeam());
	}

	/// <summary>
	/// Index 2 offers hold to the ball holder, and alley-oop to a teammate in dunk range on
	/// offense. On defense for a human team it offers a block when this player's target holds the
	/// ball within the threat range.
	/// </summary>
	private void updateThirdButton(Button l_button, bool p_timebarActive)
	{
		var expected = true;

		l_button.visible = false;
		
		if( m_team.onOffense(true) == expected )
		{
			var hold = skills.canHold(this);
			
			if( hasBall() && hold  )
			{
				l_button.text = Button.HOLD;
				if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().passProbability(
																match.ball.owner,
																this
															);
				l_button.visible = true;
			}
			else if( inDunkRange() && skills.canAlleyoop(match.ball.owner, this) && !hasBall() )
			{
				l_button.text = Button.ALLEYOOP;
				if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().passProbability( match.ball.owner,this);
				l_button.visible = true;
			}
		}
		else if( m_team.onOffense() == false && m_team.isHuman )
		{
			var defenseTargetBallOwner = m_match.ball.owner;
			
			if(  defenseTargetBallOwner ==  m_defenseTarget    
				 && m_defenseTarget != null && m_defenseTarget.team.onOffense() 
				 && !(distanceToBall() >= GameSettings.instance().playerThreatRange()) 
				 && skills.canBlock(this))
			{
				l_button.text = Button.BLOCK;
				if (defenseTargetBallOwner)
				{
					if(p_timebarActive) l_button.successRate = ProbabilityCalculator.instance().blockProbability(this);
					// The negated comparisons also catch NaN: a NaN rate fails >= 0 and becomes 0,
					// and anything above 1 is clamped to 1.
					if(!(l_button.successRate >= 0)) l_button.successRate = 0;
					if(!(l_button.successRate <= 1)) l_button.successRate = 1;
				}
				else
				{
					l_button.successRate = 0;
				}
				l_button.visible = true;
			}
		}
	}

	/// <summary>
	/// Index 0, the primary action. The ball holder gets, in order of preference, a hail-mary shot
	/// on a last chance, a dunk, a layup or a jump shot. Other offensive players get pass.
	/// Defenders get steal against a target holding the ball, or cheat when someone else holds it.
	/// A button that can still animate is forced visible at the end.
	/// </summary>
	private void updateFirstButton(Button l_button, bool p_timebarActive)
	{
		System.Boolean expected = true;
		var self = this; 
		
		l_button.visible = false;
		
		if( m_team.onOffense() )
		{
			l_button.visible = true;
			
			if( match.ball.owner == this )
			{
				if( !m_team.onOffense(true) &&  skills.canHailMary(this) && match.isLastChance())
				{
					l_button.text = Button.SHOOT;
					if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().shotProbability(this);
				}
				else if( !m_team.onOffense(true) )
				{
					l_button.visible = false; 
					l_button.text = Button.NO_TEXT; 
				
				}
				else
				{
					// A dunk needs dunk range, no opponent within 6 units of the lane, a spot not
					// behind the basket and any of the three dunk skills. The rate shown is a flat
					// 1.
					if( inDunkRange() && openLaneToBasket() && !behindBasket()
						&& (skills.canDunk(this) || skills.canTomahawkDunk(this)|| skills.canSpinDunk(this)) )
					{
						l_button.text = Button.DUNK;
						
						if( p_timebarActive ) l_button.successRate = 1;
					}
					else if( inLayupRange() && skills.canLayup(this)  )
					{
						l_button.text = Button.LAYUP;
						if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().shotProbability(this);
					}
					else
					{	
						var settings = GameSettings.instance();
						
						// Beyond the arc, the jump shot needs the three-point cooldown skill;
						// otherwise the button is cleared.
						if(!settings.isThreePointer( position2D, !team.isHomeTeam() ) || skills.canShoot3PointerCooldown(this) )
						{
							l_button.text = Button.SHOOT;
							
							if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().shotProbability(this);
						}
						else
						{
							l_button.visible = false; 
							l_button.text = Button.NO_TEXT; 
						}
					}
				}
			}
			else if( m_team.onOffense(true) == expected && self.inPassRange() == expected || m_match.isTraining() )
			{
				l_button.text = Button.PASS;
				
				if( inDunkRange() )
					l_button.text = Button.PASS;

				if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().passProbability( match.ball.owner,this);
			}
			else
			{
				l_button.visible = false;
			}
		}
		else if( !m_team.onOffense() )
		{
			var defenseTargetBallOwner = m_match.ball.owner;
			
			
			if( defenseTargetBallOwner == m_defenseTarget && m_defenseTarget != null
				&& m_defenseTarget.team.onOffense() && inStealRange(m_defenseTarget) && skills.canSteal(this) )
			{
				l_button.text = Button.STEAL;
				if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().stealProbability(this);
				l_button.visible = true;
				
			}
			else if( m_defenseTarget != null && skills.canCheat(this) && defenseTargetBallOwner != m_defenseTarget && defenseTargetBallOwner != null )
			{
				l_button.text = Button.CHEAT;
				var willCheat = isCheating;
				isCheating = true;
				if( p_timebarActive ) l_button.successRate = ProbabilityCalculator.instance().stealProbability(this);
				isCheating = willCheat;
				l_button.visible = true;
			}
			else
			{
				l_button.visible = false; l_button.text = Button.NO_TEXT; 
			}
			
		}
		else
		{
			l_button.visible = false; l_button.text = Button.NO_TEXT; 
		}
		
		if( l_button.canAnimate )
			l_button.visible = true;
	}

	/// <summary>
	/// True when the ball is more than 9.75 units away, compared in squared form against 95.0625.
	/// </summary>
	private bool inPassRange()
	{
		const System.Single THRESHHOLD = 9.75f;
		
		System.Double distanceToBall;
		
		System.Boolean result = false;
		
		distanceToBall = distanceSquaredToBall();
		
		var distanceThresholdToBall = THRESHHOLD;
		
		distanceThresholdToBall *= distanceThresholdToBall;
		
		if( distanceToBall > distanceThresholdToBall )  result = true;
		
		return result;

	}
	
	/// <summary>
	/// Compares the real, not squared, distance against the PLAYER_THREAT_RANGE setting.
	/// </summary>
	public virtual new bool inStealRange(Player p_player)
	{
		System.Boolean result = false;
		
		System.Double distance;
		
		System.Double playerThreatRange;
		
		distance = distanceToPlayer(p_player);
		
		playerThreatRange = GameSettings.instance().getProperty("PLAYER_THREAT_RANGE");
		
		if( distance < playerThreatRange ) result = true;
		
		return result;
	}
	
	/// <summary>
	/// Returns m_cache set to 40% of the court width and half its height. steeringTarget copies the
	/// value, so the shared buffer can be reused afterwards.
	/// </summary>
	public virtual new Vector2D clearLocation
	{
		get
		{
			Vector2D location = null;
			
			location = cache;
			
			location.x = Court.COURT_WIDTH * 0.4f;
			
			location.y = Court.COURT_HEIGHT * 0.5f;
			
			return location;
		}
	}

	/// <summary>
	/// Tries to clear the ball to the clear spot. The first court player is sent to this player's
	/// home location. The outcome comes from the team's active choice if it is a clear, otherwise
	/// from a fresh ClearBall roll. On success the player dribbles to the spot. On failure the ball
	/// goes loose with a random horizontal velocity of up to 1 per axis and no vertical velocity,
	/// and the player runs to the spot without it.
	/// </summary>
	public virtual new void clearBall()
	{
		var success = false;
		
		ActiveChoice activeChoice = null;
		
		Player player = null;

		player = m_team.courtPlayers[0];

		player.steeringTarget = homeLocation;
		player.homeLocation = homeLocation;

		activeChoice = m_team.activeChoice;
		
		if( activeChoice.name == Button.CLEAR ) success = activeChoice.success;
		
		else
		{
			ProbabilityCalculator calculator = null;
			
			System.Double probability;
			
			calculator = ProbabilityCalculator.instance();
			
			probability = calculator.clearProbability(this);
			
			success = calculator.successRoll("ClearBall", probability, 2);
		}
		
		if( success )
		{
			steeringTarget = clearLocation;
			
			actionController.changeState( Dribble.instance() );
		}
		else
		{
			
			m_match.ball.owner = null;
			m_match.ball.controller.changeState( Loose.instance() );
			m_match.ball.verticalVelocity = 0;
			m_match.ball.velocity.x = UnityEngine.Random.value*2 - 1;
			m_match.ball.velocity.y = UnityEngine.Random.value*2 - 1;
			steeringTarget = clearLocation;
			actionController.changeState( ChangePosition.instance() );
		}

	}
	
	/// <summary>
	/// Sides are decided by which half the target basket is in. For a basket in the left half, a
	/// player with greater x is in front, and a player straight above or below the basket also
	/// passes the angle test; any other player is behind. For a basket in the right half, a player
	/// with smaller x is in front.
	/// </summary>
	public virtual new bool behindBasket()
	{
		var basket = team.opposingBasket.location;

		var location = position2D;
		System.Double angle = UnityEngine.Mathf.PI/4;
		
		if(basket.x < Court.COURT_WIDTH*0.5f)
		{
			if(location.x > basket.x) return false;
			var radians = UnityEngine.Mathf.Atan2(location.y - basket.y, location.x - basket.x);
			
			if(radians<=angle*2 && radians>=-angle*2)
				return false;
			return true;
		}
		else
		{
			if(location.x < basket.x) return false;
			var radians = UnityEngine.Mathf.Atan2(location.y - basket.y, location.x - basket.x);
			
			if(radians>=angle*2 && radians<=-angle*2)
				return false;
			return true;
		}
	}

	/// <summary>
	/// Returns false rather than failing when the match or the ball is not set.
	/// </summary>
	public virtual new bool hasBall()
	{
		var result = m_match != null;
		
		if( result )
		{
			result = m_match.ball != null;
		}
		
		if( result )
		{
			result = m_match.ball.owner == this;
		}

		return result;
	}
	
	//###### HANDLE_MESSSAGE  #####
	public override System.Boolean handleMessage( GameMessage p_msg )
	{
		
		// Only the player state machine sees messages; the action state machine changes only
		// through its own logic and direct changeState calls.
		System.Boolean handled = false;
		
		handled = m_controller.handleMessage( p_msg );
		
		return handled;
	}
	
	/// <summary>
	/// Velocity is updated before height, then the player is clamped to the floor with velocity
	/// zeroed. For example, with gravity -10, alpha 0.1 and an upward speed of 3, speed becomes 2
	/// and height rises by 0.2.
	/// </summary>
	public virtual new void updateGravity(double p_alpha)
	{
		
		m_verticalVelocity += GameSettings.instance().getGravity()*p_alpha;
		
		m_height +=  m_verticalVelocity*p_alpha;
		
		if( m_height < 0 )
		{
			
			m_height = 0;
			
			m_verticalVelocity = 0;
		}
		
	}

	/// <summary>
	/// Drops references and releases owned objects. Afterwards update and the button logic would
	/// dereference null, so a released player must not be updated again. History records are
	/// released one by one before the array is emptied.
	/// </summary>
	public virtual new void release()
	{
		Player self = this;

		m_match = null;
		
		m_team = null;
		
		m_name = null;
		
		m_homeLocation = null;
		
		m_lookAtTarget = null;
		
		m_animation.release();
		
		m_animation = null;
		
		m_statistics = null;
		
		self.destroyButtons();
		
		while( m_locationHistory.length > 0 )
		{
			(m_locationHistory.pop() as LocationRecord).release();
		}
		
		m_locationHistory.length = 0;
		
		m_locationHistory = null;

		m_attributes.release();

		m_attributes = null;

		m_actionModifiers = null;
	}

	private void destroyButtons()
	{
		
		int count = m_buttons.Length;
		
		for( var i = 0; i < count; ++i )
		{
			Button button = m_buttons[i];
			
			button.release();
			button = null;
			
			m_buttons[i] = null;
		}
		
		m_buttons = null;
	}
	
	public virtual new Button[] buttons { get{ return m_buttons; } }
	public virtual new GestureArrow[] getGestures()
	{
		return m_gestures;
	}
	
	public virtual new PlayerStatistics statistics { get { return m_statistics; } }

	/// <summary>
	/// Snaps the player into place at the start of a period through the INSTANT_MOVE message.
	/// </summary>
	public virtual new void setupForPeriod()
	{
		instantMove();
	}

	public virtual new System.Boolean isShooting()
	{
		return m_isShooting;
	}
	

	/// <summary>
	/// Returns false instead of failing when no action controller exists yet.
	/// </summary>
	public virtual new System.Boolean isFakeShot()
	{
		System.Boolean result;
		if( m_actionController==  null )
		{
			result = false;
		}
		else
		{
			ActionState shootState = m_actionController.state;
			result = shootState.Equals(FakeShot.instance());
		}
		return result;
	}

	/// <summary>
	/// Aggressiveness above 3 makes the defender engage everywhere. Otherwise it engages only when
	/// its target is within 47 units of its goal along x.
	/// </summary>
	public virtual new System.Boolean inDefenseRange()
	{
		var aggressiveness = team.playController.aggressiveness;
		if(aggressiveness>3)
			return true;

		return defenseTarget && defenseTarget.distanceToGoalHeuristic() < 47;
	}

	/// <summary>
	/// Aggressiveness above 3 always counts as up-court. Otherwise the player must be more than 30
	/// units along x from its own team's basket.
	/// </summary>
	public virtual new System.Boolean isUpCourt()
	{
		var aggressiveness = team.playController.aggressiveness;
		if(aggressiveness>3)
			return true;

		return distanceToGoalHeuristic(team.teamBasket) > 30;
		
	}

	public virtual new System.Boolean isRebounding()
	{
		return m_actionController.state.Equals( ReboundJostle.instance() );
	}

	public virtual new bool isReboundAction()
	{
		var state = m_actionController.state;

		var isRebounding = state.Equals(ReboundJostle.instance()) || state.Equals(ReboundAction.instance());

		return isRebounding;

	}

	public virtual new bool isDoneDrillAction()
	{
		var state = m_actionController.state;

		return state.Equals(JumpShot.instance()) || state.Equals(DriveAction.instance());
	}

	//##### INSTANT MOVE #####
	public virtual new void instantMove()
	{
		// Like the other action helpers below, this sends a zero-delay message from this player to
		// its own id. handleMessage passes such messages to the player state machine.
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.INSTANT_MOVE, null);
	}
	/// <summary>
	/// Ignored while holding the ball, unless the team is rebounding.
	/// </summary>
	public virtual new void changePositionRunBackwards()
	{
		if (!hasBall() || team.isRebounding())
		{
			MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.CHANGE_POSITION_RUN_BACKWARDS, null);
		}
	}

	public virtual new void changePosition()
	{
		if(!hasBall() || team.isRebounding())
			MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.CHANGE_POSITION, null);
	}

	//##### SHOOT_BALL #####
	public virtual new System.Boolean shootBall()
	{
        // Picks a shot for the ball holder and reports whether one started. A dunk needs range, an
        // open lane, a spot not behind the basket, a successful roll against the spot's dunk
        // chance, and a dunk skill; failing any of these falls through. In dunk range with the
        // layup skill, a layup follows. A three without the cooldown skill returns false. Computer
        // teams swap the jump shot for a fake when the skill and coverage allow.
        var probabilityCalculator = ProbabilityCalculator.instance();
        var settings = GameSettings.instance();
        var dunkChance = settings.dunkChance(position2D, team.isHomeTeam());
		var didStartShooting = false;
        if (inDunkRange() && openLaneToBasket() && !behindBasket() 
            && probabilityCalculator.successRoll("Dunk", dunkChance) )
		{
			if((skills.canDunk(this) || skills.canTomahawkDunk(this)|| skills.canSpinDunk(this))) 
			{
				dunk();
				didStartShooting = true;
				return didStartShooting;
            }
		}

		if( inDunkRange() && skills.canLayup(this)  )
		{
			layup();
		}
		else if( skills.canShoot3PointerCooldown(this) || !(settings.isThreePointer( position2D, !team.isHomeTeam() )))
		{
			if( team.isHuman)
			{
				shoot();
			}
			else if(skills.canFakeShot(this) && hasEnoughCoverageForSkillShot())
			{
				fakeShot();
				m_willFakeShot = true;
			}
			else
			{
				shoot();
			}
		}
		else
		{
			return didStartShooting;
		}
		
		didStartShooting = true;
		
		return didStartShooting;
		
		
	}

	//##### PAS_TOP #####
	public virtual new void passTo( Player p_target )
	{
		// Passing to oneself only tells the team that this player holds the ball. Otherwise a pass
		// message goes to the receiver, with this player as sender and the receiver as payload.
		if( p_target == this )m_team.playerHasBall( position );
		
		else MessageDispatcher.getInstance().dipatch( 0, p_target.id, id, AnimationMessage.PASS_BALL_STATE, p_target);
	}

	//##### SHOOT #####
	public virtual new void shoot()
	{
		// Not sent while a shot is already under way, except that a fake shot in progress may turn
		// into a real one.
		if( !isShooting() || isFakeShot() )
			MessageDispatcher.getInstance().dipatch( 0, id , id , AnimationMessage.SHOOT_BALL_STATE, null);
	}

	public virtual new void fakeShot()
	{
		if( !isShooting() )
			MessageDispatcher.getInstance().dipatch( 0, id , id , AnimationMessage.FAKE_SHOT_STATE, null);
	}
	public virtual new void layup()
	{
		if( !isShooting()  )
			MessageDispatcher.getInstance().dipatch( 0, id , id , AnimationMessage.LAYUP_STATE, null);
	}
	/// <summary>
	/// Requires the ball as well as not already shooting.
	/// </summary>
	public virtual new void dunk()
	{
		if(!isShooting() && hasBall())
			MessageDispatcher.getInstance().dipatch( 0, id , id , AnimationMessage.DUNK_BALL_STATE, null);
	}

	public virtual new void alleyOopTo( Player p_target )
	{
			MessageDispatcher.getInstance().dipatch( 0, p_target.id, id, AnimationMessage.ALLEY_OOP_STATE, p_target);
	}

	//##### MAN_TO_MAN_CHANGE_POSITION #####
	public virtual new void manToManChangePosition()
	{
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.MAN_TO_MAN_CHANGE_POSITION, null);
	}

	//##### CHANGE_TO_IDLE #####
	public virtual new void changeToIdle()
	{
		if( !actionController.state.Equals( IdleAction.instance() ) )
			MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.IDLE, null);
	}

	//##### CHANGE_TO_RACE #####
	public virtual new void changeToRace()
	{
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.RACE, null);
	}

	//##### PARABOLIC_JUMP #####
	public virtual new void parabolicJump()
	{
		// Maps animation progress onto the airborne window. Before JUMP_LIFT_PERCENT or after
		// JUMP_LAND_PERCENT the arc is evaluated at time 0. Inside, progress is rescaled by (p -
		// 0.15) / 0.4, so p = 0.35 places the player halfway through jumpAnimationAirTime.
		double alpha = animation.percentageComplete;
		
		if( alpha < JUMP_LIFT_PERCENT || !(alpha <= JUMP_LAND_PERCENT) ){	alpha = 0;}
		else
		{
			alpha = alpha - JUMP_LIFT_PERCENT;
			alpha = alpha * ( 1/(1 - ( (1-JUMP_LAND_PERCENT) + JUMP_LIFT_PERCENT) ) );
		}

		setExpectedHeight( alpha, jumpAnimationAirTime() );
	}

	//##### PARABOLIC_JUMP_LAYUP #####
	public virtual new void parabolicJumpLayup()
	{
		// Same window as parabolicJump, timed by layupAnimationTime.
		double alpha = animation.percentageComplete;
		
		if( alpha < JUMP_LIFT_PERCENT || !(alpha <= JUMP_LAND_PERCENT) ) {alpha = 0;}
		else
		{
			alpha = alpha - JUMP_LIFT_PERCENT;
			alpha = alpha * ( 1/(1 - (  (1-JUMP_LAND_PERCENT) + JUMP_LIFT_PERCENT) ) );
		}
		
		setExpectedHeight( alpha, layupAnimationTime() );
	}

	//##### JUMP_ANIMATION_AIR_TIME #####
	public virtual new System.Double jumpAnimationAirTime()
	{
		// The airborne share is 1 - (0.45 + 0.15) = 0.4 of the jump-shot clip's alpha.
		var animationPercentage = 1 - ( (1-JUMP_LAND_PERCENT) + JUMP_LIFT_PERCENT );
		return GameSettings.instance().alphaForAnimation(AnimationNames.JUMP_SHOT) * animationPercentage;
	}

	//##### PARABOLIC_JUMP_HAIL_MARY #####
	public virtual new void parabolicJumpHailMary()
	{
		// The hail-mary window runs from 0.3 to 0.6 of the clip, and p = 0.45 maps to 0.5 through
		// (p - 0.3) / 0.3.
		System.Double land = 0.6;
		System.Double lift = 0.3;
		double alpha = animation.percentageComplete;
		
		if( alpha < lift || !(alpha <=  land) ) {alpha = 0;}
		else
		{
			alpha = alpha - lift;
			alpha = alpha * ( 1/(1 - ( (1-land) + lift) ) );
		}
		
		setExpectedHeight( alpha, hailMaryAirTime() );
	}

	//##### HAIL_MARY_AIR_TIME #####
	public virtual new System.Double hailMaryAirTime()
	{
		System.Double land = 0.6;
		System.Double lift = 0.3;
		// The airborne share is 1 - (0.4 + 0.3) = 0.3 of the hail-mary clip.
		var animationPercentage = 1 - ((1-land) + lift);
		
		return GameSettings.instance().alphaForAnimation(AnimationNames.HAIL_MARY) * animationPercentage;
	}

	//##### CHANGE_TO_FREE_THROW #####
	public virtual new void changeToFreeThrow()
	{
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.FREE_THROW, null);
	}

	//##### TRACK_TARGET_BASKET #####
	public virtual new void trackTeamBasket( System.Double p_alpha)
	{
		rotateHeadingTowardsTarget( m_team.teamBasket.location, p_alpha );
	}

	public virtual new System.Boolean isDriving()
	{
		return m_actionController.state.Equals( DriveAction.instance() );
	}

	/// <summary>
	/// Counts moving dribbles only. isDribbling below also counts dribbling in place and driving.
	/// </summary>
	public virtual new System.Boolean isDribbleActive()
	{
		var state = m_actionController.state;

		return state.Equals(Dribble.instance()) || state.Equals(DribbleJog.instance()) || state.Equals(DribbleWalk.instance());
	}

	public virtual new System.Boolean isDribbling()
	{
		var state = actionController.state;

		return state.Equals(Dribble.instance()) || state.Equals(DribbleIdle.instance())
			|| state.Equals(DribbleJog.instance()) || state.Equals(DribbleWalk.instance()) || state.Equals(DriveAction.instance());
	}
	
	public virtual new double distanceSquaredToBall()
	{
		var vector = m_vector;

		vector.copy(m_match.ball.location);
		vector.decrementBy(position2D);
		
		return vector.lengthSquared;
	}
	
	public virtual new System.Double distanceToBall()
	{
		var vector = m_vector;
		
		vector.copy(m_match.ball.location);
		vector.decrementBy(position2D);
		
		return vector.length;
	}

	/// <summary>
	/// Only opponents are compared, and a tie still counts as closest.
	/// </summary>
	public virtual new System.Boolean isClosestRacer()
	{
		
		var distanceBetween = distanceSquaredToBall();
		foreach(Player x in m_team.opposingTeam.courtPlayers)
		{
			if( x.distanceSquaredToBall() < distanceBetween )
				return false;
		}
		
		return true;
	}
	
	public virtual new System.Boolean isRacing()
	{
		return m_actionController.state.Equals( Race.instance() );
	}
	
	/// <summary>
	/// Straight-line distance to the opposing basket. It writes m_vector, as the other distance
	/// helpers do.
	/// </summary>
	public virtual new System.Single distanceToGoal()
	{
		return distanceToGoal( team.opposingBasket );
	}
	
	public virtual new System.Single distanceToGoal( Basket p_goal )
	{
		var vector = m_vector;
		
		vector.copy(position2D);
		
		vector.decrementBy(p_goal.location);
		
		return vector.length;
	}
	
	public virtual new System.Double distanceToGoalSquared()
	{
		var vector = m_vector;
		
		vector.copy(position2D);
		
		vector.decrementBy( m_team.opposingBasket.location );
		
		return vector.lengthSquared;
	}

	/// <summary>
	/// Within 13 units of the opposing basket, compared in squared form.
	/// </summary>
	public virtual new bool inDunkRange()
	{
		return distanceToGoalSquared() < 13*13;
	}

	/// <summary>
	/// A squared threshold of 56.2 is about 7.5 units from the basket.
	/// </summary>
	public virtual new bool inLayupRange()
	{
		return distanceToGoalSquared() < 56.2f;
	}
	
	public virtual new void beginFall()
	{
		m_verticalVelocity = 0;
	}

	/// <summary>
	/// Unlike updateGravity, this adds gravity once per call with no alpha scaling. Height is
	/// floored at 0 but the velocity is kept.
	/// </summary>
	public virtual new void fall()
	{
		if( m_height > 0 )
		{
			m_verticalVelocity += GameSettings.instance().getGravity();
			
			m_height   += m_verticalVelocity;
			
			if( m_height < 0 ) m_height = 0;
		}
	}

	public virtual new void collectBall()
	{
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.COLLECT_BALL_STATE, null);
	}

	public virtual new void collectBallThrowIn()
	{
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.COLLECT_BALL_THROW_IN_STATE, null);
	}

	/// <summary>
	/// Only the x difference counts, and null selects the opposing basket. A player at x 80 with
	/// the basket at x 90 is 10 away whatever the y.
	/// </summary>
	public virtual new double distanceToGoalHeuristic( Basket p_goal)
	{
		if( p_goal == null ) p_goal = team.opposingBasket;
		
		var distance = position2D.x - p_goal.location.x;
				
		return UnityEngine.Mathf.Abs(distance);
	}
	
	public virtual new double distanceToGoalHeuristic()
	{
		return distanceToGoalHeuristic(null);
	}

	/// <summary>
	/// Side effect: finding a guarding defender clears the team's willWalk flag.
	/// </summary>
	public virtual new bool isDefended()
	{

		foreach( Player x in m_team.opposingTeam.courtPlayers)
		{
			if( x.defenseTarget == this && x.isGuarding() )
			{
				team.willWalk = false;
				return true;
			}
		}
		return false;
	}
	
	public virtual new bool isGuarding()
	{
		return m_actionController.state.Equals( ManToMan.instance() )
				|| m_actionController.state.Equals(ManToManInterpose.instance())
				|| m_actionController.state.Equals(ManToManStealApproach.instance())
				|| m_actionController.state.Equals(ManToManSteal.instance());
	}

	public virtual new bool isWaitingForTarget()
	{
		return m_actionController.state.Equals(ManToManIdle.instance());
	}

	//##### FAST_BREAK #####
	public virtual new void fastBreak()
	{
		// Targets a point 9 units from the opposing basket on the line toward this player. It is
		// built in m_vector, which the steeringTarget setter copies.
		var target = m_vector;
		
		target.copy( position2D );
		target.decrementBy( m_team.opposingBasket.location);
		target.normalize();
		target.scaleBy(9);
		target.incrementBy(m_team.opposingBasket.location);
		steeringTarget = target;
	}

	public virtual new void drive()
	{
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.DRIVE_STATE, null);
	}

	/// <summary>
	/// offenseInitiatedSteal is true only for the duration of the dispatch call, so only handling
	/// that runs inside that call can see it set.
	/// </summary>
	public virtual new void steal()
	{
		offenseInitiatedSteal = true;
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.STEAL_BALL_STATE, null);
		offenseInitiatedSteal = false;
	}

	public virtual new System.Boolean isPassing()
	{
		
		return m_actionController.state.Equals( Pass.instance() )
				|| m_actionController.state.Equals(AlleyoopPass.instance())
				|| m_actionController.state.Equals(JumpBall.instance());
	}
	
	public virtual new System.Boolean isReceiving()
	{
		return actionController.state.Equals( Receive.instance() ) ||  actionController.state.Equals( AlleyoopReceive.instance() );
	}
	
	/// <summary>
	/// True when this player holds the ball while its team is not on offense by onOffense().
	/// </summary>
	public virtual new System.Boolean isCarryingBall()
	{
		return hasBall() && !m_team.onOffense();
	}
	
	public virtual new System.Boolean isDunking()
	{
		return m_isDunking;
	}
	public virtual new System.Boolean isAhead
	{
		get{ return m_isAhead;} set{ m_isAhead = value;}

	}

	public virtual new void idle()
	{
		// Sends the same message as manToManChangePosition.
		MessageDispatcher.getInstance().dipatch( 0, id, id, AnimationMessage.MAN_TO_MAN_CHANGE_POSITION, null);
	}
	//###### HAS_MOVED  ####

	public virtual new System.Boolean hasMoved()
	{
		// Compares the two newest history records with a tolerance of 0.0001. It therefore
		// reflects movement between history writes, not within the current frame.
		return !(m_locationHistory[0] as LocationRecord).location.nearEquals( (m_locationHistory[1] as LocationRecord).location, 0.0001f);
	}

	public virtual new void addDefender( Player p_player )
	{
		// No duplicate check is made, and removeDefender removes only the first match. The
		// defenseTarget setter keeps one entry per defender by removing before it adds.
		m_defenders[m_defenders.length] = p_player;
	}
	public virtual new void removeDefender( Player p_player)
	{
		var x = ArrayUtilityGC.indexOf(m_defenders, p_player);
		if( x != -1 ){ m_defenders.RemoveAt(x); }
	}
	public virtual new void flushDefenders()
	{
		m_defenders.length = 0;
	}
	
	/// <summary>
	/// Sums pressure from opponents by squared distance: 2 within 5 units, 1 between 5 and 10, and
	/// 0 beyond 10. For example, opponents at 4, 8 and 12 units give 2 + 1 + 0 = 3.
	/// </summary>
	public virtual new void calculateCoverage( System.Boolean p_trace )
	{
		
		var opponents = m_team.opposingTeam.courtPlayers;
		
		double total = 0;

		foreach( Player x in opponents )
		{
			var p0 = x.distanceSquaredToPlayer(this);
			
			if( p0 <= 25.0f ) total += 2;
			else if( p0 > 100 ) total += 0;
			else if( p0 > 25 ) total += 1;
		}
		
		m_coverage = total;
	}

	/// <summary>
	/// Cached conversion of the adjusted speed attribute into an animation and run-speed
	/// multiplier. A cached 0 means not yet computed, and reset() sets it back to 0. A table value
	/// that is itself 0 is therefore looked up again on every read.
	/// </summary>
	public virtual new double movementSpeedFactor
	{
		get
		{
			if(m_movementSpeedFactor == 0)
			{
				var currentSpeed = attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_SPEED);

				// Clamps the attribute to the table's row range.
				if ( currentSpeed > Team.MAX_PLAYER_SKILL )
				{
				currentSpeed = Team.MAX_PLAYER_SKILL -1;
				}
				else if (currentSpeed < 0)
				{
				currentSpeed = 0;
				}
				else if ( Double.IsNaN(currentSpeed) ) 
				{
				// NaN fails both comparisons above, so it reaches this test and is treated as 0.
				currentSpeed = 0;
				}                 

				var _game = GameSettings.instance();
				var table = _game.getTable(GameSettings.MOVEMENT_SPEED_FACTOR_TABLE);
				// The floored speed selects the table row and column 0 holds the factor; a speed
				// of 72.8 reads row 72.
				var x_movementSpeedFactor = table.getValue(UnityEngine.Mathf.FloorToInt((float)currentSpeed), 0);
				
				m_movementSpeedFactor = x_movementSpeedFactor;
			}
			return m_movementSpeedFactor;
		}
	}

	public virtual new void dribbleSpeed()
	{
		// Each speed setter sets m_maxSpeed to a named base speed from GameSettings times
		// movementSpeedFactor. update caps velocity at this value.
		m_maxSpeed = GameSettings.instance().getSpeedFor("DribbleJog")*movementSpeedFactor;
	}

	public virtual new void dribbleWalkSpeed()
	{
		m_maxSpeed = GameSettings.instance().getSpeedFor("DribbleWalk")*movementSpeedFactor;
	}

	public virtual new void dribbleRunSpeed()
	{
		m_maxSpeed = GameSettings.instance().getSpeedFor("DribbleRun")*movementSpeedFactor;
	}

	public virtual new void walkSpeed()
	{
		m_maxSpeed = GameSettings.instance().getSpeedFor("Walk")*movementSpeedFactor;
	}

	//##### JOG_SPEED #####
	public virtual new void jogSpeed()
	{
		m_maxSpeed = GameSettings.instance().getSpeedFor("Jog")*movementSpeedFactor;
	}

	//##### NORMAL_SPEED #####
	public virtual new void normalSpeed()
	{
		m_maxSpeed = GameSettings.instance().getSpeedFor("Run")*movementSpeedFactor;
	}

	public virtual new void normalSpeedWithFactor(float p_factor)
	{
		m_maxSpeed = p_factor * GameSettings.instance().getSpeedFor("Run")*movementSpeedFactor;
	}

	//##### THROW_IN_SPEED #####
	public virtual new void throwInSpeed()
	{
		// A fixed cap that, unlike the other speed setters, ignores movementSpeedFactor.
		m_maxSpeed = 2.5f;
	}

	public virtual new System.Boolean animationMatchSpeed{
		get{ return m_animationMatchSpeed; } set{ m_animationMatchSpeed = value; } }

	//##### OPEN_PATH_TO_LOCATION #####
	public virtual new System.Boolean openPathToLocation( Vector2D p_location )
	{
		// Blocked when any opponent lies within 6 units of the segment from this player to
		// p_location. A perpendicular distance of -1 from Line does not count as blocking. m_line
		// is rewritten.
		foreach( Player x in m_team.opposingTeam.courtPlayers) 
		{
			m_line.p1 = position2D;
	
			m_line.p2 = p_location;

			var distance = m_line.perpendicularDistanceToPoint( x.position2D );

			if( distance != -1 && distance < 6 )
			{
				return false;
			}
			
		}
		return true;
	}

	//##### PLAYERS_IN_LANE #####
	public virtual new int playersInLane( Player p_player )
	{	
		// Counts this player's own defenders, not all opponents, within 6 units of the line to
		// p_player.
		int i = 0;
		
		foreach( Player x in m_defenders ) 
		{  
			m_line.p1 = position2D;
			
			m_line.p2 = p_player.position2D;

			var distance = m_line.perpendicularDistanceToPoint( x.position2D );
			if( distance != -1 && distance < 6 ) {i ++;}
		}
		return i;
	}
	
	/// <summary>
	/// The lane must be clear from both ends, so each player's opponents are tested.
	/// </summary>
	public virtual new System.Boolean openLaneToPlayer( Player p_player)
	{
		System.Boolean result = openPathToLocation( p_player.position2D );
		if( result ){result = p_player.openPathToLocation( position2D );}
		return result;
	}
	public virtual new System.Boolean openLaneToBasket()
	{
		return openPathToLocation( team.opposingBasket.location );
	}
	
	/// <summary>
	/// Checks both the current position and the final steering target.
	/// </summary>
	public virtual new System.Boolean isOutOfBounds()
	{
		var result = pointIsOutOfBounds( position2D );

		if( !result ) result = pointIsOutOfBounds( steeringTarget );
		
		return result;
	}

	public virtual new System.Boolean isForward()
	{
		return PlayerPositions.POWER_FORWARD == position || position == PlayerPositions.SMALL_FORWARD;
	}

	/// <summary>
	/// Side offset is measured from y = 25, and depth from the basket end: COURT_WIDTH - x for the
	/// home team and x for the away team. Both must be inside the paint's half height and width.
	/// </summary>
	public virtual new System.Boolean isInPaint()
	{
		System.Double offsetFromHandle;
		System.Double halfPaintHeight;
		System.Double paintWidth;
		System.Double offsetFromBasket;
		
		offsetFromHandle = UnityEngine.Mathf.Abs( 25f - position2D.y );
		halfPaintHeight = Court.PAINT_HEIGHT * 0.5f;
		
		if( !team.isHomeTeam() ){ offsetFromBasket = position2D.x; }
		else{ offsetFromBasket = Court.COURT_WIDTH - position2D.x; }
		
		paintWidth = Court.PAINT_WIDTH;
		
		
		return (offsetFromHandle < halfPaintHeight && offsetFromBasket < paintWidth )? true : false;
	}

	public virtual new void bump()
	{
		m_velocity.zero();
	}
	
	private System.Boolean pointIsOutOfBounds( Vector2D p_point )
	{

		return Court.isOutOfBounds(p_point);
	}

	public virtual new System.Double height
	{
		get{ return m_height;} set{ m_height = value;}
	}
	public virtual new System.Double targetHeight
	{
		get{ return m_targetHeight;} set{ m_targetHeight = value;}
	}
	public virtual new System.Double initialVerticalVelocity
	{
		get{ return m_initialVerticalVelocity;} set{ m_initialVerticalVelocity = value;}
	}
	public virtual new System.Double verticalVelocity
	{
		get{ return m_verticalVelocity;} set{ m_verticalVelocity = value;}
	}

	/// <summary>
	/// These setters copy into the existing vectors, so callers may pass scratch vectors such as
	/// m_vector.
	/// </summary>
	public virtual new Vector2D startLocation
	{
		get{ return m_startLocation;} set { m_startLocation.copy(value); }
	}
	public virtual new Vector2D targetLocation
	{
		get{ return m_targetLocation;} set { m_targetLocation.copy(value); }
	}

	public virtual new System.Boolean overlapping
	{
		get{ return m_overlappedLastFrame;} set{ m_overlappedLastFrame = value;}
	}

	/// <summary>
	/// Turning the flag on from off allows at most one 50% roll for m_canFall per overlap episode,
	/// gated by m_canDoFallCalculation. The roll happens whenever the flag was off, even if the new
	/// value is false.
	/// </summary>
	public virtual new System.Boolean overlapWithIdler
	{
		get{ return m_overlapWithIdler;} set
		{

			if( !m_overlapWithIdler )
			{
				if(m_canDoFallCalculation)
				{
					m_canDoFallCalculation = false;
					if( UnityEngine.Random.value > 0.5f)
						m_canFall = true;
					else
					m_canFall = false;
				}
			}

			m_overlapWithIdler = value;
		}
	}
	
	public virtual new System.String playerName{get{ return m_name;} set{ m_name = value;}}
	public virtual new AnimationModel animation { get{ return m_animation;} }
	public virtual new int position{ get{ return m_position;} set{ m_position = value;} }
	public virtual new PlayerStateMachine controller { get{ return m_controller;}}
	/// <summary>
	/// Returns a fresh random value from 1 to MAX_PLAYERID on every read, so two reads can differ.
	/// </summary>
	public virtual new int playerId { get{ return (int)(1 + (MAX_PLAYERID-1)*UnityEngine.Random.value);} } 
	/// <summary>
	/// Keeps the defenders lists in sync: this player is removed from the old target's list before
	/// being added to the new one's.
	/// </summary>
	public virtual new Player defenseTarget 
	{
		get{ return m_defenseTarget; }
		set
		{
			if( m_defenseTarget ) m_defenseTarget.removeDefender( this );
			
			m_defenseTarget = value;
			
			if( value ) m_defenseTarget.addDefender( this );
		}
	}
	public virtual new void lookAt( Vector2D p_target, System.Double p_alpha )
	{
		rotateHeadingTowardsTarget( p_target, p_alpha );
	}

	public virtual new Vector2D homeLocation 
	{
		get{ return m_homeLocation; } set{ m_homeLocation.copy(value); }
	}


	public virtual new Match match 
	{
		get{ return m_match;} 
	}

	public virtual new SteeringBehaviors steering 
	{
		get{ return m_steering;}
	}

	/// <summary>
	/// Stores a copy and repaths only when the coordinates change, so assigning the same point
	/// every frame costs nothing. Changing the returned vector directly does not trigger a repath.
	/// </summary>
	public virtual new Vector2D steeringTarget 
	{
		get{ return m_steeringFinalTarget;} set
		{
			var self = this;
			if( value.x != m_steeringFinalTarget.x || value.y != m_steeringFinalTarget.y)
			{
				m_steeringFinalTarget.copy( value );
				self.calculateSteeringTarget();
			}
	 	}
	}

	/// <summary>
	/// Skips pathfinding. The steering behaviour aims straight at the copied point and the path is
	/// discarded, so calculateSteeringTargetUpdate will not repath until steeringTarget is assigned
	/// again.
	/// </summary>
	public virtual new Object steeringDirect 
	{ 
		set
		{
			m_steeringFinalTarget.copy( (Vector2D)value );
			m_path = null;
			m_steering.setTarget( m_steeringFinalTarget );
			m_finalTarget = true;
		}
	}

	public virtual new Vector2D steeringFirstTarget
	{
		get{ return m_steering.target; }
	}

	public virtual new Team team
	{
		get{ return m_team;} set { m_team = value; }
	}
		
	public virtual new System.Double coverage { get { return m_coverage;}}

	public virtual new PlayerAttributes attributes { get{ return m_attributes;} set{ m_attributes = value; } }
	
	public virtual new System.Double timeInState { get { return m_timeInState;} set {m_timeInState = value;} }
	
	public virtual new ActionStateMachine actionController
	{ 
		get{ return m_actionController; } set { m_actionController = value; }
	}
	
	public virtual new UnityScript.Lang.Array modifiers{ get{ return m_modifiers;} set{ m_modifiers = value; } }
	
	public virtual new UnityScript.Lang.Array actionModifiers { get{ return m_actionModifiers;} set { m_actionModifiers = value;} }

	public virtual new Line line{ get{ return m_line;} set{ m_line = value; }}
	
	public virtual new Vector2D cache{ get{ return m_cache;} set{ m_cache = value;}}

	public virtual new Player actionTargetPlayer{ get{ return m_actionTargetPlayer;} set{ m_actionTargetPlayer = value; }}

	public virtual new Player secondActionTargetPlayer{ get{ return m_secondActionTargetPlayer;} set{ m_secondActionTargetPlayer = value; }}
	
	public virtual new System.Boolean useFacing{get{ return m_useFacing;} set{ m_useFacing = value;}}
	
	public virtual new Vector2D facing{ get{ return m_facing;} set{ m_facing = value;}}

	public virtual new Vector2D sideLocation{ get { return m_sideLocation;} set { m_sideLocation.copy(value);}}

	public virtual new System.Boolean stealSuccess { get{ return m_stealSuccess;} set{ m_stealSuccess = value;}}

	public virtual new System.Boolean overlappedBallOwner {get{ return m_overlappedBallOwner;}set{m_overlappedBallOwner = value;}}

	public virtual new System.Boolean hasModifier()
	{
		return false;
	}
	
	/// <summary>
	/// A key that was never set reads as null.
	/// </summary>
	public virtual new System.Object getProperty( System.String p_property )
	{
		return m_properties[p_property];
	}
	
	public virtual new void setProperty( System.String p_property, System.String p_value)
	{
		m_properties[p_property] = p_value;
	}

	public virtual new void setProperty( System.String p_property, System.Object p_value)
	{
		m_properties[p_property] = p_value;
	}
	
	/// <summary>
	/// Starts the match's action clock with the team's advanced phase time.
	/// </summary>
	public virtual new void indicateUIOptions()
	{
		//##### Action_Clock ######
		m_match.startActionClock( m_team.advancedPhaseTime );
	}

	/// <summary>
	/// Rebuilds this player's modifiers from scratch each call. Action modifiers and attribute
	/// modifiers are cleared, aggressiveness is taken from the play controller, then the play,
	/// phase and player modifiers are applied in that order.
	/// </summary>
	public virtual new void updateModifiers()
	{
		Player self = this;

		Team team = this.team;
		
		m_actionModifiers.length = 0;
		
		attributes.zeroModifiers();
		attributes.setAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS, team.playController.aggressiveness);
		self.applyModifiers( team.playController.modifiers );
		self.applyModifiers( team.phaseController.modifiers );
		self.applyModifiers(modifiers);
	}

	public virtual new void chooseNewAction()
	{

	}
	 
	private void applyModifiers( UnityScript.Lang.Array p_modifiers )
	{
		// A null modifier list is treated as empty.
		foreach( IModifier x in p_modifiers ?? new UnityScript.Lang.Array())
		{
		   x.apply(this);
		}
	}
	public bool isSettingPick()
    {
        return actionController.state.Equals(SetPick.instance());
    }
    public bool canJuke()
    {
        return false;
    }
    /// <summary>
    /// Turns the facing vector toward p_location by at most angle * alpha per call. Gaps under
    /// FACING_ANGLE_THRESHOLD are ignored, and Vector2D.sign picks the direction. For example, a
    /// 0.8 radian gap at alpha 0.1 turns 0.08 radians, so the gap closes over several calls.
    /// </summary>
    public void face(Vector2D p_location, double p_alpha)
    {
        Vector2D targetVector = null;
        double dotProduct;
        double angle;
        m_targetVectorCache.copy(p_location);
        m_targetVectorCache.x = m_targetVectorCache.x - position2D.x;
        m_targetVectorCache.y = m_targetVectorCache.y - position2D.y;
        targetVector = m_targetVectorCache;
        targetVector.normalize();
        m_facing.normalize();
        dotProduct = m_facing.dotProduct(targetVector);
        // Rounding can push the dot product of two unit vectors just past ±1, where Acos would
        // return NaN.
        if (dotProduct < -1)
            dotProduct = -1;
        if (dotProduct > 1)
            dotProduct = 1;
        angle = UnityEngine.Mathf.Acos((float)dotProduct);
        if (angle < Player.FACING_ANGLE_THRESHOLD)
            return;
        var radiansPerSecond = 10f;
        if (angle > radiansPerSecond)
            angle = radiansPerSecond;
        else if (angle < -radiansPerSecond)
            angle = -radiansPerSecond;
        angle *= p_alpha;
        var sign = m_facing.sign(targetVector);
        var c = UnityEngine.Mathf.Cos((float)(angle * sign));
        var s = UnityEngine.Mathf.Sin((float)(angle * sign));
        var facingX = m_facing.x;
        m_facing.x = (float)(facingX * c - m_facing.y * s);
        m_facing.y = (float)(facingX * s + m_facing.y * c);
        m_facing.normalize();
    }
    /// <summary>
    /// Outside the arc it is dunking when in dunk range with an open lane, and 2-point shooting
    /// otherwise. Beyond the arc it is 3-point shooting.
    /// </summary>
    public int getShotType()
    {
        var settings = GameSettings.instance();
        var shotType = !settings.isThreePointer(position2D, team.isHomeTeam() == false)
                ? !(inDunkRange() && openLaneToBasket())
                    ? PlayerAttributes.ATTRIBUTE_2_POINT_SHOOTING
                    : PlayerAttributes.ATTRIBUTE_DUNKING
                : PlayerAttributes.ATTRIBUTE_3_POINT_SHOOTING;
        return shotType;
    }
    /// <summary>
    /// The tolerance comes from a table row chosen by the shot attribute, plus 2 per offensive
    /// phase. For example, a table value of 20 after 3 phases gives 26, so a shot from 24 units is
    /// within tolerance.
    /// </summary>
    public bool withinShotTolerance()
    {
        var shotToleranceTable = GameSettings.instance().getTable(GameSettings.SHOT_TOLERANCE_TABLE);
        var x_shotTolerance = shotToleranceTable.getValue((int)shotValueForContext(), 0);
        var distanceValue = distanceToGoal();
        x_shotTolerance = x_shotTolerance + team.phasesInOffense * 2;
        return (x_shotTolerance > (distanceValue));
    }
    public double shotValueForContext()
    {

        var shotType = getShotType();
        var value = attributes.getAdjustedAttribute(shotType);
        return value;
    }
    /// <summary>
    /// The same test the second button uses for POST, with a null check on the ball owner.
    /// </summary>
    public bool hasPostOption()
    {
        bool expected = true;
        Player self = this;
        bool hasPostOption;
        Player ballOwner = null;

        ballOwner = match.ball.owner;

        hasPostOption = m_team.onOffense(true) == expected && ballOwner != null
                && ballOwner.isInPaint() == false
                && self.isPostRecipient() && skills.canPost(ballOwner)
                && inThreePointRange() == false;
        return hasPostOption;
    }
    /// <summary>
    /// The same test the second button uses for KICKOUT, with a null check on the ball owner.
    /// </summary>
    public bool hasKickoutOption()
    {
        bool expected = true;
        Player self = this;
        bool hasKickoutOption;
        Player ballOwner = null;

        ballOwner = match.ball.owner;

        hasKickoutOption = m_team.onOffense(true) == expected && ballOwner != null
                && ballOwner.isInPaint() == true
                && self.isKickoutRecipient() && skills.canKickout(ballOwner)
                && inThreePointRange() == false;
        return hasKickoutOption;
    }
    /// <summary>
    /// Scores this player as a pass target. Openness and shot-or-drive value are blended by an
    /// aggressiveness weight, so a weight of 0.3 gives 0.3 * openness + 0.7 * target value. The
    /// score is then adjusted by pass priorities, raised for post or kickout options, and forced to
    /// -1 in the team's own half during running play. It is stored as a string under TARGET_VALUE.
    /// </summary>
    public void determineTargetScore()
    {
        Player self = this;

        var opennessValue = self.determineOppenness();
        var targetValue = determineTargetValue();

        var table = GameSettings.instance().getTable(GameSettings.AGGRESSIVENESS_PASS_TARGET_MODIFIER);

        var aggressivenessModifier =
                table.getValue((int)attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS), 0);

        var value = opennessValue * aggressivenessModifier + targetValue * (1 - aggressivenessModifier);

        var p = m_team.phaseController;

        if (p.hasPassModifier)
        {
            var priorities = p.passPriority;

            // A single priority that points at the ball holder disables the modifier. Otherwise
            // unlisted players are halved, and the player at index n is scaled by 1 - 0.04n, so
            // 0.92 at index 2.
            if (!(priorities.Count == 1 && m_team.courtPlayers[priorities[0]].hasBall()))
            {
                if (!priorities.Contains(m_position))
                    value *= 0.5f;
                else
                    value *= 1 - priorities.IndexOf(m_position) * 0.04f;
            }
        }

        // A post or kickout option adds 20 points, capped at 100.
        if (hasPostOption() || hasKickoutOption())
        {
            value += 20;
            if (value > 100) value = 100;
        }

        // A player on its own team's half gets -1 during running play, which ranks below any real
        // score.
        if (team.isHomeTeam() && position2D.x < Court.COURT_WIDTH * 0.5f
           || team.isHomeTeam() == false && position2D.x > Court.COURT_WIDTH * 0.5f)
        {
            if (match.isRunning()) value = -1;
        }
        // In training, anyone at or beyond 48% of the court width is ruled out.
        if (match.isTraining() && position2D.x >= Court.COURT_WIDTH * 0.48f) value = -1;

        // Stored as a string, as the other score properties are.
        setProperty(PlayerProperties.TARGET_VALUE, value + "");
    }
    /// <summary>
    /// Starts at 100 and subtracts a table penalty for each opponent in front of this player within
    /// the threat range. The penalty is looked up by the opponent's perpendicular distance to the
    /// line from this player to its steering target, capped at 94 and floored. When Line returns
    /// -1, the previous penalty, 0 for the first opponent, is subtracted again. The result never
    /// drops below 0.
    /// </summary>
    private double determineOppenness()
    {
        double value = 100;
        var playersInFront = team.opponentsInFrontOfPlayer(this, GameSettings.instance().getProperty("PLAYER_THREAT_RANGE"), CommonLogic.POST_DIRECTION_RADIANS);
        var coverage = GameSettings.instance().getTable(GameSettings.COVERAGE_OPENNESS_TABLE);
        var notCoverage = GameSettings.instance().getTable(GameSettings.UNCOVERED_OPENNESS_TABLE);
        double openness = 0;
        var line = m_line;
        line.p1 = position2D;
        line.p2 = steeringTarget;
        foreach (var element in playersInFront)
        {
            var opponent = element as Player;
            if (ArrayUtilityGC.indexOf(playersInFront, opponent) == -1)
            {
                var distance = UnityEngine.Mathf.FloorToInt((float)opponent.distanceToPlayer(this));
                if (distance > 94)
                    distance = 94;
                openness = coverage.getValue(distance, 0);
            }
            else
            {
                var distance = line.perpendicularDistanceToPoint(opponent.position2D);
                if (distance != -1)
                {
                    if (distance > 94)
                        distance = 94;
                    openness = notCoverage.getValue(UnityEngine.Mathf.FloorToInt((float)distance), 0);

                }
            }
            value = value - openness;
        }

        if (value < 0)
            value = 0;
        return value;
    }
    /// <summary>
    /// Shot value comes from a table by whole-unit distance to goal and the scaled shot attribute.
    /// Drive value comes from a table keyed by drive coverage and scaled handling. The larger of
    /// the two becomes the pass value, and all three are stored as strings.
    /// </summary>
    public double determineTargetValue()
    {
        var shotValueTable = GameSettings.instance().getTable(GameSettings.SHOT_VALUE_TABLE);
        var shotValue = (float)shotValueTable.getValue(UnityEngine.Mathf.FloorToInt(distanceToGoal()), (int)attributes.scaleAttribute(shotValueForContext(), 100));

        setProperty(PlayerProperties.SHOT_VALUE, shotValue + "");

        // Fills DRIVE_COVERAGE_POINTS, which is parsed just below as a string, so it must hold a
        // numeric string.
        CommonLogic.driveCoverage(this);

        var driveValueTable = GameSettings.instance().getTable(GameSettings.DRIVE_VALUE_TABLE);
        var handling = (int)attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_HANDLING);

        var driveCoverage = (float)double.Parse(
            (string)getProperty(PlayerProperties.DRIVE_COVERAGE_POINTS));
        // Coverage is cut down to one decimal, clamped to 0..11 and formatted as the row key; 3.47
        // becomes "3.4".
        var roundedCoverage = (driveCoverage - (driveCoverage % 0.1f));
        if (roundedCoverage < 0) roundedCoverage = 0;
        if (roundedCoverage > 11) roundedCoverage = 11;
        var xValue = string.Empty + roundedCoverage.ToString("F1");

        var driveValue =
            (float)driveValueTable.getValue(xValue, (int)attributes.scaleAttribute(handling, 100))
            ;

        setProperty(PlayerProperties.DRIVE_VALUE, driveValue + "");

        // Whichever of drive or shot is worth more sets the value of passing to this player.
        var passValue = UnityEngine.Mathf.Max(driveValue, shotValue);
        setProperty(PlayerProperties.PASS_VALUE, passValue + "");

        return passValue;
    }
    public void dribbleJogSpeed()
    {
        m_maxSpeed = GameSettings.instance().getSpeedFor("DribbleJog") * movementSpeedFactor;
    }
    public bool isInChangingPositionState()
    {
        var state = actionController.state;
        return state.Equals(ChangePosition.instance())
        || state.Equals(ChangePositionJog.instance())
        || state.Equals(ChangePositionWalk.instance())
        || state.Equals(ChangePositionJogBackwards.instance())
        || state.Equals(ChangePositionRunBackwards.instance());
    }
    /// <summary>
    /// Zeroing the speed factor makes the next movementSpeedFactor read recompute it from current
    /// attributes.
    /// </summary>
    public void reset()
    {
        m_statistics.reset();
        m_movementSpeedFactor = 0;
    }
    public int numberOfDefenders()
    {
        return m_defenders.length;
    }
    public double distanceToPoint(Vector2D p_point)
    {
        var targetVector = m_vector;
        targetVector.copy(position2D);
        targetVector.decrementBy(p_point);
        return targetVector.length;
    }
    public bool isFalling()
    {
        return m_actionController.state.Equals(StumbleFall.instance())
        || m_actionController.state.Equals(FallBack.instance())
        || m_actionController.state.Equals(GetUpFromGround.instance());
    }
    /// <summary>
    /// Measures distance from the ball holder's line toward its target basket, using and rewriting
    /// the holder's own m_line. At least PLAYER_THREAT_RANGE off that line counts as behind, and -1
    /// from Line counts as not behind. There must be a ball owner.
    /// </summary>
    public bool isBehindBallCarrier()
    {
        var defaultValue = false;
        var result = defaultValue;
        var ballOwner = m_match.ball.owner;
        var line = ballOwner.line;

        line.p1 = ballOwner.position2D;

        line.p2 = ballOwner.team.opposingBasket.location;

        var perpendicularDistance = line.perpendicularDistanceToPoint(position2D);

        if (perpendicularDistance != -1)
            result = perpendicularDistance >= GameSettings.instance().getProperty(
                        "PLAYER_THREAT_RANGE")
                    ? true
                    : false;
        else
            result = defaultValue;
        return result;
    }
    /// <summary>
    /// Looks at the queued next action, so it is true before the shot animation actually begins.
    /// </summary>
    public bool isGoingToShoot()
    {
        var nextState = m_actionController.nextState;
        return nextState is null ? false
                    :
            nextState.Equals(JumpShot.instance())
            || nextState.Equals(Tomahawk.instance())
            || nextState.Equals(TomahawkOneHand.instance())
            || nextState.Equals(SpinDunk.instance())
            || nextState.Equals(Dunk.instance())
            || nextState.Equals(Layup.instance())
            || nextState.Equals(FakeShot.instance())
            || nextState.Equals(TomahawkHang.instance())
            || nextState.Equals(AlleyoopPass.instance())
            || nextState.Equals(AlleyoopReceive.instance())
            || nextState.Equals(HookShot.instance())
            || nextState.Equals(Fadeaway.instance());
    }
    public void singleTrainingInbound()
    {
        MessageDispatcher
            .getInstance()
            .dipatch(
                0,
                id, id, AnimationMessage.SINGLE_TRAINING_INBOUND_STATE, null);
    }
    public void singleTrainingIdle()
    {
        MessageDispatcher
            .getInstance()
            .dipatch(
                0,
                id, id, AnimationMessage.SINGLE_TRAINING_IDLE_STATE, null);
    }
    public void trainingInbound()
    {
        MessageDispatcher
            .getInstance()
            .dipatch(
                0,
                id, id, AnimationMessage.TRAINING_INBOUND_STATE, null);
    }
    /// <summary>
    /// Checked against the player state machine, not the action state machine.
    /// </summary>
    public bool isInbounding()
    {
        var controller = m_controller.state;
        return controller is null ? false
            // inbounding states - throw in and inbounding
            : controller is InboundA
            || controller is Throwin
            || controller is TrainingInbound;
    }
    public UnityScript.Lang.Array defenders { get { return m_defenders; } }
    public bool canFall { get { return m_canFall; } }
    public bool driveSuccess { get { return m_driveSuccess; } set { m_driveSuccess = value; } }
    public Vector2D driveTarget { get { return m_driveTarget; } set { m_driveTarget = value; } }
    public bool isIntermediateDrivePhase { get { return m_isIntermediateDrivePhase; } set { m_isIntermediateDrivePhase = value; } }
    public bool isUtilizingPick { get { return m_isUtilizingPick; } set { m_isUtilizingPick = value; } }
    public bool defendButtonFlag { get { return m_defendButtonFlag; } set { m_defendButtonFlag = value; } }
    /// <summary>
    /// Starts an interception only when the match's action result is one of the intercept outcomes
    /// and the steal skill allows it. The drive target is copied into this player's own vector
    /// rather than shared.
    /// </summary>
    public void interceptDrive(Vector2D driveTarget)
    {
        if (isInterceptOutcome() && skills.canSteal(this))
        {
            if (driveTarget != null)
                m_driveTarget.copy(driveTarget);
            MessageDispatcher
            .getInstance()
            .dipatch(0, id, id, AnimationMessage.DRIVE_INTERCEPT_STATE, null);
        }
    }
    public bool isInterceptOutcome()
    {
        return team.match.actionResult != null
                && (team.match.actionResult.id == ActionOutcomes.STOLEN
                 || team.match.actionResult.id == ActionOutcomes.STEAL
                 || team.match.actionResult.id == ActionOutcomes.BLOCKED_PATH
                 || team.match.actionResult.id == ActionOutcomes.PASS);
    }
    public void failedInterceptDrive(Vector2D driveTarget)
    {
        if (driveTarget != null)
            m_driveTarget.copy(driveTarget);
        MessageDispatcher
        .getInstance()
        .dipatch(0, id, id, AnimationMessage.DRIVE_INTERCEPT_FAIL_STATE, null);
    }
    public void manToMan()
    {
        MessageDispatcher.getInstance().dipatch(0, id, id, AnimationMessage.MAN_TO_MAN_SWAP, null);
    }
    public void defend()
    {
        m_defendButtonFlag = true;
    }
    public bool inInterposeRange(Player p_player)
    {
        return inInterposeRange(p_player, 0);
    }
    // mainly for optional action where player can be idle before defend button press
    public bool inInterposeRange(Player p_player, int p_padding)
    {
        // Distance window to the defense target: 2 to 4 units after the defend button, 6 to 9
        // otherwise, widened by p_padding at both ends. The lower bound drops to 0 while the
        // target drives. With padding 1 and no button press, the window is 5 to 10, exclusive.
        var distance = distanceToPlayer(defenseTarget);
        double low = 0;
        double high = 9;
        if (m_defendButtonFlag)
        {
            low = 2 - p_padding;
            high = 4 + p_padding;
        }
        else
        {
            low = 6 - p_padding;
            high = 9 + p_padding;
        }

        if (!defenseTargetNotDriving())
            low = 0;

        return distance > low && distance < high;
    }
    // checks to see if none of the teammates are in front of this player
    public bool isAheadOfTeam()
    {
        // Counts court teammates whose x-distance to goal is less than this player's plus 5, or
        // who are idle. This player always counts itself, since h - 5 < h. More than two counted
        // players means not ahead.
        var h = distanceToGoalHeuristic();
        var n = 0;
        foreach (Player x in m_team.courtPlayers)
        {
            if (x.distanceToGoalHeuristic() - 5 < h || x.isIdle())
                n += 1;
        }
        return n > 2 ? false : true;
    }
    /// <summary>
    /// Moves the current steering target to 3 units either side of midcourt, depending on home or
    /// away, and 4 units up or down at random.
    /// </summary>
    public void steerToCorner()
    {
        var target = steeringTarget;

        if (team.isHomeTeam())
            target.x = Court.COURT_WIDTH * 0.5f + 3;
        else
            target.x = Court.COURT_WIDTH * 0.5f - 3;
        if (UnityEngine.Random.value < 0.5f)
            target.y = target.y + 4;
        else
            target.y = target.y - 4;
        steeringTarget = target;
    }
    /// <summary>
    /// True within 40% of the court width of the goal along x when at most two court teammates are
    /// idle.
    /// </summary>
    public bool isSetUpFirst()
    {
        var result = false;
        if (distanceToGoalHeuristic() < Court.COURT_WIDTH * 0.4f)
        {
            int c = 0;
            foreach (Player x in m_team.courtPlayers)
            {
                if (x.isIdle())
                    c++;
            }
            if (c <= 2)
            {
                result = true;
            }
        }
        return result;
    }
    //##### UPDATE_STATS #####
    public void updateStats(int p_playId)
    {
        m_attributes.updateStatsForPlay(p_playId);
    }
    public bool isInTeamThrowin()
    {
        return m_team.controller.state.Equals(TeamThrowIn.instance());
    }

    public bool readyForNextPlay()
    {
        return hasBall() == false;
    }
    public void fastBreakAction()
    {
        MessageDispatcher
            .getInstance()
            .dipatch(0, id, id, AnimationMessage.FAST_BREAK_STATE, null);
    }
    /// <summary>
    /// Opponents are compared against this player's x-distance minus 1, so an opponent must be more
    /// than 1 unit closer to this player's target basket to count as ahead.
    /// </summary>
    public bool aheadOfOtherTeam()
    {
        var basket = m_team.opposingBasket;

        var distance = distanceToGoalHeuristic(basket) - 1;

        foreach (Player x in m_team.opposingTeam.courtPlayers)
        {
            if (x.distanceToGoalHeuristic(basket) < distance)
                return false;
        }

        return true;
    }
    public void layupSpeed()
    {
        m_maxSpeed = GameSettings.instance().getSpeedFor("Jog") * movementSpeedFactor;
    }
    /// <summary>
    /// Uses the same jump-shot clip and airborne share as jumpAnimationAirTime.
    /// </summary>
    public double layupAnimationTime()
    {
        var animationPercentage = 1 - ((1 - JUMP_LAND_PERCENT) + JUMP_LIFT_PERCENT);
        return GameSettings.instance().alphaForAnimation(AnimationNames.JUMP_SHOT) * animationPercentage;
    }
    public void changeToRebound()
    {
        MessageDispatcher
            .getInstance()
            .dipatch(0, id, id, AnimationMessage.REBOUND_STATE, null);
    }
    public void dribbleIdle()
    {
        actionController.changeState(DribbleIdle.instance());
    }
    /// <summary>
    /// Uses only half the threat range, so it is stricter about nearby opponents than
    /// determineOppenness.
    /// </summary>
    public bool isOpen()
    {
        var playerRange = GameSettings.instance().getProperty("PLAYER_THREAT_RANGE") * 0.5f;
        var playersInFront = team.opponentsInFrontOfPlayer(this, playerRange, CommonLogic.POST_DIRECTION_RADIANS);
        return playersInFront.Count == 0;
    }
    /// <summary>
    /// True when there is no defense target at all.
    /// </summary>
    public bool defenseTargetNotDriving()
    {
        return m_defenseTarget == null || (m_defenseTarget ? m_defenseTarget.actionController.state != DriveAction.instance() : false);
    }
    public bool isStealing()
    {
        return m_actionController.state == ManToManSteal.instance();
    }
    /// <summary>
    /// Only teammates in the jostle state are compared; this player compares equal to itself and a
    /// tie still counts as closest.
    /// </summary>
    public bool isClosestJostler()
    {

        var distanceBetween = distanceSquaredToBall();

        foreach (Player x in m_team.courtPlayers)
        {
            if (x.isJostling() && x.distanceSquaredToBall() < distanceBetween)
                return false;
        }

        return true;
    }
    public void recordBoosted(string p_action)
    {
        m_boostRecord.recordBoosted(p_action);
    }
    public void clearBoosted()
    {
        // Clears the displayed boost on every button as well as the record.
        foreach (Button x in buttons)
            x.boostPercent = 0;
        m_boostRecord.clearBoosts();
    }
    public bool isBoosted(string p_action)
    {
        return m_boostRecord.isBoosted(p_action);
    }
    public bool isThrowinPlayer()
    {
        return m_controller.state is Throwin;
    }

    /// <summary>
    /// True only when the queued action is a drive and the team's active choice is a fast break.
    /// </summary>
    public bool isGoingToFastbreak()
    {
        ActionState nextState = m_actionController.nextState;

        return nextState != null
            ? team.activeChoice.name == Button.FAST_BREAK 
            ? nextState.Equals(DriveAction.instance()) : false : false;
    }

    public bool isGoingToDrive()
    {
        ActionState nextState = m_actionController.nextState;

        return nextState != null
            ? nextState.Equals(DriveAction.instance()) : false;
    }

    public bool isGoingToPass()
    {
        ActionState nextState = m_actionController.nextState;

        return nextState != null
            ? nextState.Equals(Pass.instance()) : false;
    }

	/// <summary>
	/// Looks up the defender's reaction lag from a table, with the target's speed as row and the
	/// defender's awareness as column. Both are passed through p_player's scaleAttribute with 110
	/// and truncated to integers.
	/// </summary>
	public double getLagTime(Player p_player, Player p_target)
	{
		GameSettings settings = null;
		
		double lag;
		
		DataTable table = null;
		
		double useAwareness;
		
		double speed;
		
		settings = GameSettings.instance();
		table = settings.getTable( GameSettings.DEFENSE_AWARENESS_LAG_TABLE );
		
		useAwareness = p_player.attributes.scaleAttribute(p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_AWARENESS ), 110);
		
		speed = p_player.attributes.scaleAttribute(p_target.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_SPEED ), 110);
		
		lag = table.getValue( (int)speed, (int)useAwareness );

		return lag;
	}
	private bool isJostling()
	{
		return m_actionController.state.Equals(ReboundJostle.instance());
	}

	//##### STEERING TARGET #####
	private void calculateSteeringTargetUpdate()
	{
		// Recomputes the path only when there are at least two waypoints and one of these holds:
		// the next waypoint is occupied, the current steering point is occupied, a ball holder's
		// steering point is out of bounds, or steering has arrived within the bounding radius.
		Player self = this;
		
		if( m_path != null && m_path.Count >= 2 &&
			(GameSettings.instance().isLocationOccupied( m_path[1], this ) ||
			GameSettings.instance().isLocationOccupied( steeringFirstTarget, this ) || 
			(hasBall() && Court.isOutOfBounds( steeringFirstTarget ) ) || m_steering.atTarget( boundingRadius )) )
		{
			
			self.calculateSteeringTarget();
		}
	}
	
	/// <summary>
	/// No path is used while inbounding. With fewer than two waypoints, or during a rebound action,
	/// steering aims at the final target. Otherwise it aims at the first waypoint.
	/// </summary>
	private void calculateSteeringTarget()
	{
		if(isInbounding())
			m_path = null;
		else
			m_path = GameSettings.instance().findPath( position2D, m_steeringFinalTarget.x, m_steeringFinalTarget.y, m_path );
		if( m_path == null || m_path.Count < 2 || isReboundAction())
		{
			m_steering.setTarget( m_steeringFinalTarget );
			m_finalTarget = true;
		}
		else
		{
			m_steering.setTarget( m_path[0] );
			m_finalTarget = false;
		}
	}
	
	/// <summary>
	/// Records the facing when m_useFacing is set and the heading otherwise, then moves the ring
	/// index, wrapping after NUM_SMOOTHING_SAMPLES.
	/// </summary>
	private void updateHeadingSmoothing(Vector2D p_heading)
	{
		if(m_useFacing)	
			m_smoothedHeadingSamples[m_curSmoothingIndex].copy(m_facing);
		else
			m_smoothedHeadingSamples[m_curSmoothingIndex].copy(m_heading);
		
		m_curSmoothingIndex++;
		
		if(m_curSmoothingIndex >= NUM_SMOOTHING_SAMPLES) 
			m_curSmoothingIndex = 0;
	}
	
	/// <summary>
	/// Averages the ring and normalises. For example, six samples of (1,0) and six of (0,1) average
	/// to (0.5, 0.5), returned as about (0.707, 0.707). A null result vector is ignored.
	/// </summary>
	public void getSmoothedHeading(Vector2D p_result)
	{
		if( null == p_result ) return;
		
		p_result.x = 0;
		p_result.y = 0;
		
		for (var i = 0; i < NUM_SMOOTHING_SAMPLES; i++)
		{
			p_result.x += m_smoothedHeadingSamples[i].x;
			p_result.y += m_smoothedHeadingSamples[i].y;
		}
		
		p_result.x = p_result.x / NUM_SMOOTHING_SAMPLES;
		p_result.y = p_result.y / NUM_SMOOTHING_SAMPLES;
		p_result.normalize();
	}

	/// <summary>
	/// Same one-roll fall logic as overlapWithIdler, sharing m_canDoFallCalculation, so an idler
	/// overlap and a shooter overlap in one episode give a single roll.
	/// </summary>
	public bool overlapWithShooter
	{
		set
		{
			if( !m_overlapWithShooter )
			{
				if(m_canDoFallCalculation)
				{
					m_canDoFallCalculation = false;
					if( UnityEngine.Random.value > 0.5f)
						m_canFall = true;
					else
					m_canFall = false;
				}
			}

			m_overlapWithShooter = value;
		}
		get{ return m_overlapWithShooter;}
	}

	public bool overlapWithPicker
	{
		set
		{
			m_overlapWithPicker = value;
		}
		get{ return m_overlapWithPicker;}
	}
	
	public bool overlapWithRebounder
	{
		set
		{
			m_overlapWithRebounder = value;
		}
		get{ return m_overlapWithRebounder;}
	}

	public Player overlapTarget
	{
		set
		{
			m_overlapTarget = value;
		}
		get{ return m_overlapTarget;}
	}

	public BoostRecord boostRecord
	{
		get{ return m_boostRecord;}
	}

	public bool boostedDunk
	{
		set{ m_boostedDunk = value; }
		get{ return m_boostedDunk;}
	}

	/// <summary>
	/// Requires the block skill, the ball within threat range, and a shot under way by the holder
	/// or by the ball. When the match has already resolved the action as blocked, a fake shot, or a
	/// fadeaway less than 30% through its animation, is still not blocked.
	/// </summary>
	public bool shouldBlock()
	{
		var ball = match.ball;

		var skillsReq = skills.canBlock(this);
		skillsReq = skillsReq && inBlockRange();
		skillsReq = skillsReq && (ball.isOwned() && ball.owner.isShooting() || ball.isShooting());
		
		if(skillsReq && ball.isOwned() && match.actionResult != null
		 && match.actionResult.id == ActionOutcomes.BLOCKED){
			if(ball.owner.isFakeShot()){
				return false;
			}
			else if(ball.owner.actionController.state.Equals(Fadeaway.instance()) 
			&& ball.owner.animation.percentageComplete < 0.3f){
				return false;
			}
		}
		
		return skillsReq;
	}
	public bool inBlockRange()
	{
		var ball = match.ball;

		var blockRange = GameSettings.instance().playerThreatRange();
		var distance = distanceToBall();
		
		return distance < blockRange;
	}

	public bool isIntercepting()
	{
		return m_actionController.state.Equals(DriveInterception.instance());
	}

	/// <summary>
	/// Positions p_player as a man-to-man defender between its target and the basket. Two guard
	/// spots are built, one on the goal side and one on the ball side, then blended by a cheating
	/// percentage into the steering destination. The look-at target is blended separately toward
	/// the ball holder. The weights depend on how close the target is to goal and ball, on
	/// cheating, and on the awareness difference.
	/// </summary>
	public void fakeInterpose(Player p_player)
	{
		Vector2D locationLocalCache = null;
		Vector2D goalLocaionLocalCache = null;
		Vector2D targetLocation = null;
		Vector2D cachedA = null;
		Vector2D cachedB = null;
		Vector2D attackerLocation = null;
		Vector2D intercepterLocation = null;
		Vector2D destination = null;
		
		double offsetPercentage;
		double notOffsetPercentage;
		float distanceFromGoal;
		float distanceFromBall;
		float minimumReference;
		double offsetRatio;
		double additionalOffset;
		Vector2D defenderOffset = null;

		
		// Nothing to guard without a ball owner or a defense target.
		if(p_player.match.ball.owner==null)
			return;
		
		if(p_player.defenseTarget == null)
			return;

		var lagTime = p_player.getLagTime(p_player, p_player.defenseTarget);
		if( p_player.defendButtonFlag )
			lagTime *= 0.5f;
		lagTime = TestValues.s_lagTime;
		


		distanceFromGoal = p_player.defenseTarget.distanceToGoal();
		distanceFromBall = (float)p_player.defenseTarget.distanceToBall();
		minimumReference = (float)GameSettings.instance().playerThreatRange();
		// offsetRatio is the smaller of the target's distances to goal and ball, capped at the
		// threat range and divided by it. For example, 6 from goal and 10 from ball with a range
		// of 12 give 0.5, so guarding tightens near the basket or ball.
		offsetRatio = UnityEngine.Mathf.Min( UnityEngine.Mathf.Min( distanceFromGoal, distanceFromBall), minimumReference)/minimumReference;

		additionalOffset = TestValues.s_guardDistance*offsetRatio;

		offsetPercentage = TestValues.s_cheatingPercentage;
		offsetPercentage += offsetRatio * TestValues.s_cheatFromOffset;

		

		// Cheating leans 60% toward the ball side. A target holding the ball gets pure goal-side
		// positioning.
		if(isCheating)
			offsetPercentage = 0.6f;

		if( p_player.defenseTarget.hasBall() )
			offsetPercentage = 0;
		
		attackerLocation = p_player.match.ball.owner.position2D;
		goalLocaionLocalCache = p_player.defenseTarget.team.opposingBasket.location;
		// The defender anticipates toward where the target is heading, except when cheating or
		// under instant test placement, where it uses the target's actual position.
		intercepterLocation = p_player.defenseTarget.steeringTarget;
		defenderOffset = p_player.defenseTarget.position2D;


		if(isCheating)
			intercepterLocation = defenderOffset;

		if(TestValues.s_instantMove)
			intercepterLocation = defenderOffset;

		

		targetLocation = p_player.getProperty( PlayerProperties.LOOK_AT_TARGET) as Vector2D;
		locationLocalCache = p_player.cache;
		cachedA = p_player.m_vector;

		
		// destination and cachedB are the defense target's own scratch vectors, so this overwrites
		// that player's cache and m_vector.
		destination = p_player.defenseTarget.cache;
		cachedB = p_player.defenseTarget.m_vector;
		

		// compare awareness
		if(p_player.defenseTarget.isReceiving())
			cachedB.copy(defenderOffset);
		else
		{
			var userAwareness = p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_AWARENESS );
			var targetAwareness = p_player.defenseTarget.attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_AWARENESS);

			var difference = userAwareness - targetAwareness;
			double blendDown = 0;

			// A higher-awareness defender leans toward the target's destination. A difference of
			// -20 or less gives 0, +20 or more gives 0.5, and 0 gives 0.25.
			if(difference<-20) blendDown = 0;
			else if(difference>20) blendDown = 0.5;
			else blendDown = (difference+20)/80;

			cachedB.x = (float)(defenderOffset.x*(1-blendDown) + intercepterLocation.x*blendDown);
			cachedB.y = (float)(defenderOffset.y*(1-blendDown) + intercepterLocation.y*blendDown);
		}

		// cachedA becomes the goal-side spot: from the anticipated target position toward the
		// target's basket, at both radii plus the guard distance. locationLocalCache becomes the
		// ball-side spot: from the target's actual position toward the ball holder.
		calculateOffsetPosition(cachedA,cachedB,goalLocaionLocalCache,p_player,additionalOffset);
		
		calculateOffsetPosition(locationLocalCache,defenderOffset,attackerLocation,p_player,additionalOffset);

		notOffsetPercentage = offsetPercentage;
		
		notOffsetPercentage += (1-offsetPercentage)*TestValues.s_guardLookPercentage;

		if(!(notOffsetPercentage <= 1f)) notOffsetPercentage = 1f;
		
		// Doubling splits the range in two. Up to 1, the look target slides from the target toward
		// the ball-side spot; above 1, it slides from the ball-side spot toward the ball holder.
		// For example, 0.75 doubles to 1.5 and lands halfway between the ball-side spot and the
		// holder.
		notOffsetPercentage *= 2;

		if( notOffsetPercentage <= 1 )
		{
			destination.x = (float)(locationLocalCache.x * notOffsetPercentage + defenderOffset.x * ( 1 - notOffsetPercentage) );
			destination.y = (float)(locationLocalCache.y * notOffsetPercentage + defenderOffset.y * ( 1 - notOffsetPercentage) );
		}
		else 
		{ 
			notOffsetPercentage -= 1;
			destination.x = (float)(attackerLocation.x * notOffsetPercentage + locationLocalCache.x * ( 1 - notOffsetPercentage) );
			destination.y = (float)(attackerLocation.y * notOffsetPercentage + locationLocalCache.y * ( 1 - notOffsetPercentage) );
		}
		
		
		targetLocation.copy( destination );
		
		// The steering destination blends the goal-side spot toward the ball-side spot by
		// offsetPercentage.
		destination.x = (float)(cachedA.x * ( 1 - offsetPercentage) + locationLocalCache.x * offsetPercentage);
		destination.y = (float)(cachedA.y * ( 1 - offsetPercentage) + locationLocalCache.y * offsetPercentage);

		// Within 3 units the defender steers straight at the spot, which avoids repathing every
		// frame for small adjustments.
		if( p_player.position2D.distanceSquaredTo(destination) < 9 )
		{
			p_player.steeringDirect = destination;
		}
		else
		{
			p_player.steeringTarget = destination;
		}

		if(TestValues.s_instantMove)
			p_player.position2D.copy(destination);
	}

	/// <summary>
	/// Writes into p_target a point on the line from p_start toward p_end, at both bounding radii
	/// plus the minimum guard distance plus p_distance. This keeps the defender just outside body
	/// contact.
	/// </summary>
	public void calculateOffsetPosition(Vector2D p_target, Vector2D p_start, Vector2D p_end, Player p_player, double p_distance)
	{
		double constantDistance = TestValues.s_guardDistanceMin + p_distance;

		p_target.copy( p_end );
		p_target.decrementBy( p_start );
		p_target.normalize();
		p_target.scaleBy( (float)(p_player.boundingRadius + p_player.defenseTarget.boundingRadius + constantDistance) );
		p_target.incrementBy( p_start );
	}
	public SkillAvailability skills{get{ return m_skills;}set{ m_skills = value;}}

	/// <summary>
	/// Sends the ball holder to the nearest arc point while dribbling.
	/// </summary>
	public void moveOutToShoot()
	{
		Vector2D target = null;
		target = getNearestThreePointLocation();
		steeringTarget = target;
		actionController.changeState( Dribble.instance() );
	}
	/// <summary>
	/// Sends an off-ball player to the nearest arc point and makes it the new home location.
	/// </summary>
	public void moveOutForPass()
	{
		Vector2D target = null;
		target = getNearestThreePointLocation();
		steeringTarget = target;
		homeLocation = target;
		actionController.changeState( ChangePosition.instance() );
	}

	/// <summary>
	/// Finds a point just outside the arc on the ray from the opposing basket toward this player.
	/// It starts 22 units out, steps outward one unit at a time until isThreePointer accepts the
	/// point, then adds the bounding radius clearance. The result is the shared m_vector.
	/// </summary>
	public Vector2D getNearestThreePointLocation()
	{
		System.Int32 distance = 22;
		
		Vector2D basketLocation;
		
		Vector2D location;
		
		Vector2D basketOffset;
		
		System.Int32 threePointDistance;

		basketLocation = team.opposingBasket.location;
		
		location = cache;

		basketOffset = m_vector;
		
		location.copy( position2D );
		
		location.decrementBy( basketLocation );
		
		// A player beyond the basket's x is projected onto a purely vertical direction. +y is
		// chosen when the player is level with the basket, so the direction is never zero.
		if( position2D.x > basketLocation.x ) { location.x = 0; if( position2D.y == basketLocation.y ) location.y = 1;}
		
		threePointDistance = (int)location.length;
		
		location.normalize();
		
		threePointDistance = distance;
		
		basketOffset.copy( location );
		
		basketOffset.scaleBy(threePointDistance);
		
		basketOffset.incrementBy(basketLocation);
		
		// Loops until the arc test passes, so a direction that never reaches the arc would keep
		// stepping.
		while(GameSettings.instance().isThreePointer( basketOffset, team.isHuman ) == false)
		{
			threePointDistance = threePointDistance + 1;
			
			basketOffset.copy(location);
			
			basketOffset.scaleBy(threePointDistance);
			
			basketOffset.incrementBy(basketLocation);
		}

		// Adds clearance of floor(boundingRadius) + 1.2, truncated to whole units. For example, 24
		// with a radius of 2.2 gives 27.2, stored as 27.
		threePointDistance = (int)( threePointDistance + ( UnityEngine.Mathf.Floor( (float)boundingRadius) + 1.2f ) );
		
		basketOffset.copy(location);
		
		basketOffset.scaleBy(threePointDistance);
		
		basketOffset.incrementBy(basketLocation);

		return basketOffset;
	
	}

	/// <summary>
	/// Shoots when already outside the arc, otherwise dribbles out to the nearest arc point first.
	/// </summary>
	public void moveAndShoot()
	{
		if( GameSettings.instance().isThreePointer( position2D, false ) )
		{
			repositionForThree = false;
			shoot();
		}
		else
		{
			moveOutToShoot();
		}
	}

	/// <summary>
	/// Moves the receiver out to the arc and parks this player in a dribble idle. The pass message
	/// is sent right away only when the passSuccess roll fails.
	/// </summary>
	public void kickoutTo( Player p_player)
	{
		var success = ProbabilityCalculator.instance().passSuccess(this);

		waitForKickout = true;

		team.receiver = p_player;

		p_player.startLocation = p_player.position2D;

		p_player.moveOutForPass();

		actionController.changeState( DribbleIdle.instance() );

		if(!success)
			passTo( p_player );

	}
	/// <summary>
	/// Flags the cheat for fakeInterpose and the steal probability, and spends the skill.
	/// </summary>
	public void cheat()
	{
		isCheating = true;
		
		skills.useCheat();
	}

	/// <summary>
	/// Skill shots such as fakes, hooks and fadeaways need real pressure: more than one shot
	/// defender, or a defense modifier under 0.85.
	/// </summary>
	public bool hasEnoughCoverageForSkillShot()
	{
		return numShotDefenders > 1 || shotDefenseModifier < 0.85f;
	}

	public bool isCloseEnoughForHoookShot()
	{
		return inThreePointRange() == false;
	}

	public bool willHookShot()
	{
		return skills.canSkyhook(this)
			&& hasEnoughCoverageForSkillShot()
			&& isCloseEnoughForHoookShot();
	}

	public bool willFadeaway()
	{
		return skills.canFadeAway(this)
			&& hasEnoughCoverageForSkillShot();
	}

	public bool willFakeShot
	{
		set { m_willFakeShot = value; }
		get{ return m_willFakeShot; }
	}

	/// <summary>
	/// Needs the skill, a spot closer than half the court width to goal, and the closest defender
	/// within 10 units.
	/// </summary>
	public bool willSpinDribble()
	{
		var closestDefender = team.closestDefender(this);
		var closestDefenderDistance = closestDefender.distanceToPlayer(this);
		
		return skills.canSpinDribble(this)
			&& distanceToGoal() < Court.COURT_WIDTH * 0.5f
			&& closestDefenderDistance < 10;
	}

	/// <summary>
	/// True when the receiver's direction from this player is at least 0.5215044 radians away from
	/// the direction to the opposing basket. The dot product of the two unit vectors gives the
	/// angle.
	/// </summary>
	public bool playerIsInBehindTheBackRange(Player p_receiver)
	{
		double dotProduct;
		double angle;
		
		Vector2D receiverCache = cache;
		Vector2D goalCache = m_vector;
		
		
		if(p_receiver==null) return false;
		
		receiverCache.copy( p_receiver.position2D );
		receiverCache.decrementBy( position2D );
		receiverCache.normalize();
		
		
		goalCache.copy( team.opposingBasket.location );
		goalCache.decrementBy( position2D );
		goalCache.normalize();
		
		
		dotProduct = goalCache.dotProduct( receiverCache );
		
		angle = UnityEngine.Mathf.Acos((float)dotProduct);
		if( angle < 0.5215044f ) return false;

		
		return true;
	}

	/// <summary>
	/// Targets a point 8 units from the opposing basket on the line toward this player, and makes
	/// it the home location too.
	/// </summary>
	public void approachNet()
	{
		Vector2D target = null;
		Vector2D goal = null;
		target = cache;
		goal = team.opposingBasket.location;
		
		target.copy( position2D );
		target.decrementBy( goal );
		target.normalize();
		
		target.scaleBy( 8 );
		target.incrementBy( goal );
		
		steeringTarget = target;
		homeLocation = target;
	}
	
	/// <summary>
	/// Switches the player state machine to the Pick state by name.
	/// </summary>
	public void setPick( Player p_player )
	{
		controller.changeState( "Pick" );
	}

	/// <summary>
	/// Moves this player to use the team's pick. With both a pick setter and a defender, it either
	/// pops out 4 units beside the setter, when the setter is farther than the defender, or goes 6
	/// units beyond the setter on the side away from the defender. Without both, it cuts to the
	/// net. Every branch sets shouldTakePick, and pick phase 1 advances to 2.
	/// </summary>
	public void takePick()
	{
		if( team.pickPhase == 1)
			team.pickPhase = 2;
		Vector2D target = null;
		Vector2D cachedA = null;
		Vector2D cachedD = null;
		Vector2D second = null;
		Vector2D goal = null;
		Vector2D pop = null;
		Player pick = null;
		Player defender = null;

		pick = team.pickSetter;
		defender = team.closestDefender(team.pickPlayer);
		if(pick && defender)
		{
			if(position2D.distanceSquaredTo(pick.position2D) > position2D.distanceSquaredTo(defender.position2D))
			{
				target = cache;
				cachedA = m_vector;
				cachedD = position2D;
				
				var cachedC = pick.cache;
				var cachedB = pick.m_vector;
				goal = team.opposingBasket.location;
				
				second = defender.cache;
				
				target.copy( defender.position2D );
				target.decrementBy(pick.position2D);
				target.normalize();
				target.scaleBy(1);
				target.incrementBy(defender.position2D);
				
				cachedA.copy( target );
				second.copy( target );
				
				target.rotate(-90);
				second.rotate(90);
				
				if( second.distanceSquaredTo( goal ) < cachedA.distanceSquaredTo( goal ) ) cachedA = second;
				
				cachedB.copy(position2D);
				cachedB.decrementBy( pick.position2D );
				cachedB.normalize();
				cachedB.scaleBy(4);
				
				cachedC.copy(cachedB);

				cachedB.rotate(90);
				cachedB.incrementBy( pick.position2D );
			
				cachedC.rotate(-90);
				cachedC.incrementBy( pick.position2D );
			
				if( cachedB.distanceSquaredTo( cachedA ) < cachedC.distanceSquaredTo( cachedA ) ) pop = cachedC;
				else pop = cachedB;
			
				steeringTarget = pop;
			
				homeLocation = pop;
			
				shouldTakePick = true;
			}
			else
			{
				target = cache;
				cachedD = position2D;
				Vector2D cachedC = pick.cache;
				
				target.copy( defender.position2D );
				target.decrementBy(pick.position2D);
				target.normalize();
				target.scaleBy(1);
			
				cachedC.copy(target);
				cachedC.scaleBy(-6);
				cachedC.incrementBy(pick.position2D);
				
				steeringTarget = cachedC;
				homeLocation = cachedC;
				shouldTakePick = true;
			}
		}
		else
		{
			approachNet();
			shouldTakePick = true;
		}
	}

	/// <summary>
	/// True when both players are on the same side of the horizontal midline, y = COURT_HEIGHT / 2.
	/// A point exactly on the line counts with the upper side.
	/// </summary>
	private bool isInSameVerticalDomain( Player p_player )
	{
		var handleY = Court.COURT_HEIGHT * 0.5f;
		
		var result = false;
		
		var home = position2D.y < handleY;
		var away = p_player.position2D.y < handleY;

		if( !away && !home ) result = true;
		else if (away && home)result = true;

		return result;
	}

	/// <summary>
	/// True when exactly one of the two players is within the 17-unit inner zone around the goal.
	/// </summary>
	private bool isInOppositeHorizontalDomain( Player p_player)
	{
		var result = false;
		
		var inside = isInInnerDomain();
		var outside = p_player.isInInnerDomain();
		
		if( inside && !outside ) result = true;
		else if (!inside && outside) result = true;

		return result;
	}

	/// <summary>
	/// Inside when less than 17 units, straight-line, from the opposing basket.
	/// </summary>
	public bool isInInnerDomain()
	{
		var result = false;
		
		var innerRange = 17;
		
		var distance = distanceToGoal();
		
		if(distance < innerRange ) result = true;
		
		return result;
	}

	/// <summary>
	/// Takes the first court teammate without the ball who is in the other inner or outer zone and
	/// on the same side of the midline. This player can never qualify against itself. The choice is
	/// stored in pickPlayer as a side effect.
	/// </summary>
	public bool hasPickPlayer()
	{
		var teammates = team.courtPlayers;
		var teammateCount = teammates.Count;
		var hasPick = false;
		
		for(var i = 0; i < teammateCount; ++i)
		{
			var candicate = teammates[i];
			
			if( !candicate.hasBall() && candicate.isInOppositeHorizontalDomain(this) && candicate.isInSameVerticalDomain(this))
			{
					pickPlayer = candicate;
					hasPick = true;
					break;
			}
		}
		
		return hasPick;
	}

	/// <summary>
	/// Cooldowns are forwarded to the skills object when it already exists.
	/// </summary>
	public PlayerCooldowns cooldowns
	{
		get{ return m_cooldowns;}
		set{ m_cooldowns = (PlayerCooldowns) value;
			if( null != m_skills ) m_skills.setCooldowns( m_cooldowns );
		}
	}

	/// <summary>
	/// Ties count as highest, so several court players can all return true.
	/// </summary>
	public bool isHighestRated()
	{
		bool result = true;
		Player player = null;
		var teamMembers = team.courtPlayers;
		var numTeamMembers = teamMembers.Count;
		var rating = vo.rating;
		result = true;
		for(var i = 0; i < numTeamMembers; ++i)
		{
			player = teamMembers[i];
			if( player.vo.rating > rating )
			{
				result = false;
				break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Records where the shot was taken from on the ball.
	/// </summary>
	public void setShootLocation()
	{
		match.ball.shootLocation = position2D;
	}
	
	/// <summary>
	/// Backs isDunking, which updateOverlap and enforceNonOverlapContraint consult to exempt or
	/// prioritise the dunker.
	/// </summary>
	public void setIsDunking( bool p_value)
	{
		m_isDunking = p_value;
	}
	public void setIsShooting( bool p_value)
	{
		m_isShooting = p_value;
	}
}
