using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SteeringBehaviors {
	// Default seek distance to way points on paths
	[System.NonSerialized]
	public static double DEFAULT_WAY_POINT_SEEK_DISTANCE = 10;
	
	// Behaviors - no internal state, each flag for seperate behavior
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_NONE;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_SEEK = 0x00000001;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_ARRIVE = 0x00000002;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_SEPARATION = 0x00000004;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_PURSUIT = 0x00000008;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_INTERPOSE = 0x00000010;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_FOLLOW_PATH = 0x00000020;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_WANDER = 0x00000040;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_PURSUIT_OFFSET = 0x00000080;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_EVADE = 0x00000100;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_FLEE = 0x00000200;
	[System.NonSerialized]
	private static int BEHAVIOR_TYPE_OBSTACLE_AVOIDANCE = 0x00000400;
	
	// Deceleration
	[System.NonSerialized]
	private static int DECELERATION_SLOW = 4;
	[System.NonSerialized]
	private static int DECELERATION_NORMAL = 3;
	[System.NonSerialized]
	private static int DECELERATION_FAST = 2;
	[System.NonSerialized]
	private static int DECELERATION_EXTRA_FAST = 1;
	
	// Detection Box length attributes
	[System.NonSerialized]
	private static float MIN_DETECTION_BOX_LENGTH = 3.4f;
	private float m_boxLength; // param 0<bLength<3.4
	
	// Physics / Kinematics
	private Vector2D m_obstacleForceCache;
	
	// Player
	private MovingEntity m_targetAgent1;
	private MovingEntity m_player;
	
	// Value Caches
	private Vector2D m_cache;
	private Vector2D m_additionalForceCache;
	private Vector2D m_arriveCache;
	private Vector2D m_normalSteeringCache;
	private Vector2D m_steeringForce; // output steering force
	private Vector2D m_target; // include params targetAgent1, wanderTarget, etc.
	
	// Interpose (anchor of player)
	private double m_interposeDistance;
	
	// Separation (param priority / # of obstacles)
	private double m_multSeparation;
	
	// Avoidance attributes
	private double m_viewDistance; // range of entity vision
	
	private int m_flags; // composite mask of enabled behaviors (above)
	
	// Tag attributes, not necessary for ball
	private bool m_tagged;
	
	// Path attributes
	private Path m_path; // reference to potential path obj
	/// <summary>
	/// Stored squared so followPath can compare it with distanceSquared without a square root.
	/// </summary>
	private int m_wayPointSeekDistanceSquared;
	
	// Wander attributes
	private double m_wanderRadius;
	private double m_wanderDistance;
	private double m_wanderJitter;
	private Vector2D m_wanderTarget;
	
	// private Vector2D
	private Vector2D m_pursuitOffset;
	
	public SteeringBehaviors(MovingEntity p_player) {
		m_obstacleForceCache = new Vector2D( 0, 0 );
		m_player = p_player;
		m_flags = 0;
		m_multSeparation = 4;
		m_tagged = false;
		m_viewDistance = 4;
		m_interposeDistance = 0;
		m_cache = new Vector2D( 0, 0 );
		m_arriveCache = new Vector2D( 0, 0 );
		m_target = new Vector2D( 0, 0 );
		m_steeringForce = new Vector2D( 0, 0 );
		m_additionalForceCache = new Vector2D( 0, 0 );
		m_normalSteeringCache = new Vector2D( 0, 0 );
		m_path = new Path();
		// The default of 10 gives 100. The int cast drops any fraction left after squaring.
		m_wayPointSeekDistanceSquared = (int)( DEFAULT_WAY_POINT_SEEK_DISTANCE * DEFAULT_WAY_POINT_SEEK_DISTANCE );
		m_targetAgent1 = null;
		m_wanderDistance = 50;
		m_wanderJitter = 10;
		m_wanderRadius = 25;
		m_wanderTarget = new Vector2D();
		m_pursuitOffset = new Vector2D();
	}
	
	// Call in Initialization
	public virtual void init() {
		m_path.createRandomPath( 8, 50, 50, 350, 350 );
		m_path.loop = true;
	}
	
	// Calculation and return of steering force by combining random behaviors
	public virtual Vector2D calculate() {
		
		// m_steeringForce is the running total that accumulateForce adds into. It must be zeroed
		// first or the previous frame's force carries over.
		m_steeringForce.zero();
		// sumForces returns m_steeringForce itself, so this keeps the same object.
		m_steeringForce = sumForces();
		m_steeringForce.truncate( (float)m_player.maxForce );
		
		// Cache for this frame
		m_normalSteeringCache.copy( m_steeringForce );
		m_normalSteeringCache.normalize();
		
		return m_steeringForce;
	}
	
	// Behavior State Queries
	public virtual bool seekIsOn() {
		return ( this.on( BEHAVIOR_TYPE_SEEK ) );
	}
	public virtual bool pursuitIsOn() {
		return ( this.on( BEHAVIOR_TYPE_PURSUIT ) );
	}
	public virtual bool arriveIsOn() {
		return ( this.on( BEHAVIOR_TYPE_ARRIVE ) );
	}
	public virtual bool separationIsOn() {
		return ( this.on( BEHAVIOR_TYPE_SEPARATION ) );
	}
	public virtual bool interposeIsOn() {
		return ( this.on( BEHAVIOR_TYPE_INTERPOSE ) );
	}
	public virtual bool followPathIsOn() {
		return ( this.on( BEHAVIOR_TYPE_FOLLOW_PATH ) );
	}
	public virtual bool wanderIsOn() {
		return ( this.on( BEHAVIOR_TYPE_WANDER ) );
	}
	public virtual bool pursuitOffsetIsOn() {
		return ( this.on( BEHAVIOR_TYPE_PURSUIT_OFFSET ) );
	}
	public virtual bool evadeIsOn() {
		return ( this.on( BEHAVIOR_TYPE_EVADE ) );
	}
	public virtual bool fleeIsOn() {
		return ( this.on( BEHAVIOR_TYPE_FLEE ) );
	}
	public virtual bool obstacleAvoidanceIsOn() {
		return ( this.on( BEHAVIOR_TYPE_OBSTACLE_AVOIDANCE ) );
	}
	private bool on( int p_behaviorType ) {
		// True only when every bit of p_behaviorType is set. With the single-bit constants this is
		// a plain bit test.
		return ( ( p_behaviorType & m_flags ) == ( p_behaviorType ) );
	}
	
	/* Method to take prioritized forces and accumulate them to total forces, truncating if over max allowed force */
	private bool accumulateForce( Vector2D p_startingForce, Vector2D p_forceToAdd ) {
		
		// Calculate how much steering force has left over "in the bank" (p_startingForce is the total so far)
		double magnitudeSoFar = p_startingForce.length;
		double magnitudeRemaining = m_player.maxForce - magnitudeSoFar;
		
		// Return false of there isn't any
		if ( magnitudeRemaining <= 0 ) {
			return false;
		}
		
		// Calculate magnitude needed (or available)
		double magnitudeToAdd = p_forceToAdd.length;
		
		// Truncate if necessary
		if ( magnitudeToAdd > magnitudeRemaining ) {
			magnitudeToAdd = magnitudeRemaining;
		}
		
		// Create vector of magnitude needed
		Vector2D forceToAddCache = m_additionalForceCache;
		forceToAddCache.copy( p_forceToAdd );
		forceToAddCache.normalize();
		forceToAddCache.scaleBy( (float)magnitudeToAdd );
		
		// Increment and Return
		p_startingForce.incrementBy( forceToAddCache );
		
		return true;
	}
	
	/// <summary>
	/// Priority is the order of these blocks. Once maxForce is used up, later behaviors add
	/// nothing, so reordering them changes which behavior wins.
	/// </summary>
	private Vector2D sumForces() {
		// Cache for this frame
		m_cache.zero();
		
		// Each behavior's result is copied into this one scratch vector before it is accumulated.
		// arrive returns its shared cache, which the next arrive call would overwrite.
		Vector2D sumOfAccumulatedForces = m_cache;
		
		// Accumulate Forces based on priority
		
		if ( on( BEHAVIOR_TYPE_SEEK ) ) {
			sumOfAccumulatedForces.copy( seek( m_target ) );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_ARRIVE ) ) {
			sumOfAccumulatedForces.copy( arrive( m_target, DECELERATION_NORMAL ) );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_FOLLOW_PATH ) ) {
			sumOfAccumulatedForces.copy( followPath() );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_WANDER ) ) {
			sumOfAccumulatedForces.copy( wander() );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_PURSUIT ) ) {
			// Pursuit, offset pursuit and interpose dereference m_targetAgent1, so set
			// targetAgent1 before turning any of them on.
			sumOfAccumulatedForces.copy( pursuit( m_targetAgent1 ) );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_PURSUIT_OFFSET ) ) {
			sumOfAccumulatedForces.copy( offsetPursuit( m_targetAgent1, m_pursuitOffset ) );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_FLEE ) ) {
			sumOfAccumulatedForces.copy( flee() );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		if ( on( BEHAVIOR_TYPE_INTERPOSE ) ) {
			sumOfAccumulatedForces.copy( interpose( m_targetAgent1, m_target, m_interposeDistance ) );
			if ( !accumulateForce( m_steeringForce, sumOfAccumulatedForces ) ) {
				return m_steeringForce;
			}
		}
		
		return m_steeringForce;
	}
	
	/// <summary>
	/// The last force's length times the cosine between heading and steering direction. Aligned
	/// gives the full length; perpendicular gives 0.
	/// </summary>
	public virtual double forwardComponent() {
		double dot = m_player.heading.dotProduct( m_normalSteeringCache );
		return ( dot * m_steeringForce.length );
	}
	/// <summary>
	/// Scales maxTurnRate, not the force length, by how far the steering direction leans toward the
	/// perpendicular axis.
	/// </summary>
	public virtual double sideComponent() {
		double dot = m_player.perpendicularAxis.dotProduct( m_normalSteeringCache );
		return ( dot * m_player.maxTurnRate );
	}
	
	// Steering Behaviors
	
	/* .
		Returns a steering force that enacts seek on a player (where they want to go) to a target(ball) 
	. */
	private Vector2D seek( Vector2D p_target ) {
		// Desired velocity is full speed toward the target. Subtracting the current velocity gives
		// the force that turns one into the other, so moving at max speed straight at the target
		// gives zero.
		Vector2D ballDistance = p_target.subtract( m_player.position2D );
		ballDistance.normalize();
		ballDistance.scaleBy( (float)m_player.maxSpeed );
		ballDistance.decrementBy( m_player.velocity );
		return ballDistance;
	}

	/* .
		Returns a steering force that enacts arrive on a player (deceleration from seek) to a target(ball) 
	. */
	private Vector2D arrive( Vector2D p_target, int p_deceleration ) {
		// The target is copied so p_target is not changed. The returned vector is this shared
		// cache, so callers must copy it before the next arrive call.
		m_arriveCache.copy( p_target );
		Vector2D distance = m_arriveCache;
		
		Vector2D playerPos = m_player.position2D;
		
		distance.decrementBy( playerPos );
		
		double dist = distance.length;
		
		if ( dist > 0.1f ) {
			double decelerationTweaker = 3;
			double maxSpeed = m_player.maxSpeed;
			double ratioScalar;
			if ( dist > decelerationTweaker ) {
				ratioScalar = 0;
			}
			else {
				// Within 3 units the ratio runs from -1 up to 0. The factor 1 - r² is 1 at
				// distance 3 and 0 at the target. Example: dist 1.5 gives r = -0.5, factor 0.75,
				// speed 0.75 * maxSpeed. Beyond 3 the factor is 1.
				ratioScalar = ( dist / decelerationTweaker ) - 1;
			}
			double scalar = maxSpeed * ( -1 * ratioScalar * ratioScalar + 1 );
			double speed;
			if ( scalar < maxSpeed ) {
				speed = scalar;
			}
			else {
				speed = maxSpeed;
			}
			// Only the current speed's magnitude is subtracted, clamped at 0. A player already at
			// or above the desired speed gets no arrive force.
			speed -= m_player.velocity.length;
			if ( speed < 0 ) speed = 0;
			// Dividing by dist turns the offset into a unit direction, so the result has length
			// speed.
			distance.scaleBy( (float)( speed / dist ) );
			return distance;
		}
		else {
			// Set Ball Location
			playerPos.x = p_target.x;
			playerPos.y = p_target.y;
			m_arriveCache.zero();
			return m_arriveCache;
		}
	}
	
	/* .
		Returns a steering force that enacts pursuit on a player towards the predicted position of the evader
	. */
	public virtual Vector2D pursuit( MovingEntity p_evader ) {
		Vector2D evaderPos = p_evader.position2D;
		Vector2D playerPos = m_player.position2D;
		
		double distSquared = Vector2D.distance( evaderPos, playerPos );
		double speed = 0;
		if ( p_evader.getSpeed() != 0 ) {
			speed = distSquared / p_evader.getSpeed();
		}
		
		Vector2D ballPos = new Vector2D();
		// Aims 20 velocity steps ahead of the evader whatever the distance. Example: velocity
		// (0.5, 0) aims 10 units ahead.
		ballPos.x = p_evader.position2D.x + 20 * p_evader.velocity.x;
		ballPos.y = p_evader.position2D.y + 20 * p_evader.velocity.y;
		return arrive( ballPos, DECELERATION_EXTRA_FAST );
	}
	
	/* .
		Returns a steering force that enacts separation on a player to target players (ball, other players, etc.) 
	. */
	public virtual Vector2D separation() {
		UnityEngine.Debug.Log("SteeringBehaviors SEPARATION WARNING: Separation not implemented!");
		return new Vector2D();
	}
	
	/* .
		Returns a steering force that enacts interpose on a player (between pursuer and agent) to target Ball
	. */
	public virtual Vector2D interpose( MovingEntity p_ball, Vector2D p_target, double p_distanceFromTarget ) { // ball == targetAgent1
		// The point p_distanceFromTarget away from p_target, toward the ball. Example: target
		// (0,0), ball (10,0), distance 3 gives (3,0). With distance 0 it is the target itself.
		Vector2D centerOfStuff = p_ball.position2D.subtract( p_target ); //  length of this is the vectorDist between the two
		centerOfStuff.normalize();
		centerOfStuff.scaleBy( (float)p_distanceFromTarget );
		centerOfStuff.incrementBy( p_target );
		
		return arrive( centerOfStuff, DECELERATION_FAST );
	}
	
	/* .
		Returns a steering force that enacts followPath on a player along a prebuilt course
	. */
	private Vector2D followPath() {
		// Moves to the next waypoint within 10 units (the default). Once the path reports
		// complete, arrive replaces seek so the player slows down on the final point.
		if ( Vector2D.distanceSquared( m_path.currentWayPoint, m_player.position2D ) < m_wayPointSeekDistanceSquared ) {
			m_path.setNextWayPoint();
		}
		if ( m_path.isComplete() ) {
			return arrive( m_path.currentWayPoint, DECELERATION_NORMAL );
		}
		return seek( m_path.currentWayPoint );
	}
	
	/* .
		Returns a steering force that enacts wander on a player (Looks in a circle to see if there's an obstacle to chase)
	. */
	private Vector2D wander() {
		// first, add a small random vector to the target's position
		m_wanderTarget.x = m_wanderTarget.x + (float)( ( UnityEngine.Random.value - .5f ) * 2 * m_wanderJitter );
		m_wanderTarget.y = m_wanderTarget.y + (float)( ( UnityEngine.Random.value - .5f ) * 2 * m_wanderJitter );
			
		// reproject this new vector back on to a unit circle
		m_wanderTarget.normalize();
			
		// increase the length of the vector to the same as the radius
		// of the wander circle
		m_wanderTarget.scaleBy( (float)m_wanderRadius );
			
		//move the target into a position WanderDist in front of the agent
		Vector2D target = new Vector2D(); // can cache
		// The circle centre is 50 units ahead along the heading, so the target lies 25 to 75 units
		// ahead. The force is that point minus position, before the maxForce cap.
		this.pointToWorldSpace( ( m_wanderTarget.x + m_wanderDistance ), m_wanderTarget.y, 
			m_player.heading, m_player.perpendicularAxis, m_player.position2D, target );
			
		target.decrementBy( this.m_player.position2D );
			
		//and steer towards it
		return target;
	}
	
	/* .
		Returns a steering force that enacts FOLLOW LEADER on a player (One player following another)
	. */
	private Vector2D offsetPursuit( MovingEntity p_leader, Vector2D p_offset ) {
		//caluclate the offset's position in world space
		Vector2D worldOffsetPos = new Vector2D();
		
		// The offset is in the leader's local space: x along its heading, y along its
		// perpendicular axis.
		this.pointToWorldSpace( p_offset.x, p_offset.y, p_leader.heading, p_leader.perpendicularAxis, p_leader.position2D, worldOffsetPos );
		
		Vector2D toOffset = new Vector2D();
		toOffset.copy( worldOffsetPos );
		toOffset.decrementBy( m_player.position2D );
		//the look-ahead time is proportional to the distance between the follower and
		//the offset. 
		double lookAheadTime = toOffset.length / ( m_player.maxSpeed + p_leader.getSpeed() );
		
		//now Arrive at the predicted future position of the offset
		Vector2D cache = new Vector2D();
		cache.copy( p_leader.velocity );
		cache.scaleBy( (float)lookAheadTime );
		cache.incrementBy( worldOffsetPos );
		return arrive( cache, DECELERATION_FAST );
	}
	
	/* .
		Returns a steering force that enacts FLEE on a player, 
	. */
	private Vector2D flee() {
		// An 8-unit radius kept squared (64) to compare with distanceSquared.
		float fleeRadius = 8f * 8f;
		Team homeTeam = null;
		Team awayTeam = null;
		List< Player > opponents = null;
		Vector2D desire = new Vector2D( 0, 0 );
		
		// Only meaningful when the owner is a Player. For any other MovingEntity the as-cast
		// yields null.
		homeTeam = ( m_player as Player ).team;
		if ( null == homeTeam ) return desire;
		
		awayTeam = homeTeam.opposingTeam;
		if (null == awayTeam ) return desire;
		
		opponents = awayTeam.courtPlayers;
		if ( null == opponents ) return desire; // not playing a match
		
		int count = opponents.Count;
		Vector2D steeringForce = new Vector2D( 0, 0 );
		for ( int i = 0; i < count; ++i ) {
			Player opponent = opponents[i] as Player;
			// Opponents farther than 8 units are ignored. Each closer one adds a full-speed push
			// away minus the current velocity.
			if ( fleeRadius < Vector2D.distanceSquared( m_player.position2D, opponent.position2D ) ) {
				 continue;
			}
			steeringForce.copy( m_player.position2D );
			steeringForce.decrementBy( opponent.position2D );
			steeringForce.normalize();
			steeringForce.scaleBy( (float)m_player.maxSpeed );
			steeringForce.decrementBy( m_player.velocity );
			
			desire.incrementBy( steeringForce );
		}
		
		// Several close opponents can still sum past maxForce; accumulateForce clips the total.
		desire.scaleBy(0.6f);
		
		return desire;
	}
	
	// Transforming Points
	
	/* .
		Point to World Space function
	. */
	public virtual void pointToWorldSpace( double p_targetX, double p_targetY, Vector2D p_heading, Vector2D p_side, Vector2D p_pos, Vector2D p_result ) {
		// Local x runs along the heading and local y along the side axis, then the origin is
		// added. This assumes unit, perpendicular axes. Example: heading (0,1), pos (5,5), local
		// (2,0) gives (5,7).
		p_result.x = (float)( p_heading.x * p_targetX + p_side.x * p_targetY + p_pos.x );
		p_result.y = (float)( p_heading.y * p_targetX + p_side.y * p_targetY + p_pos.y );
	}
	
	/* .
		Point to Local Space function
	. */
	public virtual void pointToLocalSpace( Vector2D p_point, Vector2D p_heading, Vector2D p_side, Vector2D p_pos, Vector2D p_result ) {
		// The inverse of pointToWorldSpace: project onto each axis, then subtract the origin's
		// projection.
		p_result.x = (float)( p_heading.x * p_point.x + p_heading.y * p_point.y - p_pos.dotProduct( p_heading ) );
		p_result.y = (float)( p_side.x * p_point.x + p_side.y * p_point.y - p_pos.dotProduct( p_side ) );
	}
	
	/* .
		Vector to World Space function
	. */
	public virtual void vectorToWorldSpace( Vector2D p_vec, Vector2D p_heading, Vector2D p_side, Vector2D p_result ) {
		// Same as pointToWorldSpace without the translation, for directions rather than points.
		p_result.x = (float)( p_heading.x * p_vec.x + p_side.x * p_vec.y );
		p_result.y = (float)( p_heading.y * p_vec.x + p_side.y * p_vec.y );
	}
	
	// Target Functions
	
	public virtual void setTarget( Vector2D p_target ) {
		m_target.copy( p_target );
	}
	public virtual Vector2D target {
		get {
			return m_target;
		}
	}
	
	public virtual bool atTarget( double p_tolerance ) {
		return ( m_target.nearEquals( m_player.position2D, (float)p_tolerance ) );
	}

	public virtual bool atTarget() {
		return ( m_target.nearEquals( m_player.position2D, 0.0001f ) );
	}
	
	// Seek Setters
	public virtual void seekOn() {
		m_flags |= BEHAVIOR_TYPE_SEEK; 
	}
	public virtual void seekOff() {
		m_flags &= ~(BEHAVIOR_TYPE_SEEK);
	}
	
	// Arrive Setters
	public virtual void arriveOn() {
		m_flags |= BEHAVIOR_TYPE_ARRIVE;
	}
	public virtual void arriveOff() {
		m_flags &= ~(BEHAVIOR_TYPE_ARRIVE);
	}
	
	// Pursuit Setters
	public virtual void pursuitOn() { 
		m_flags |= BEHAVIOR_TYPE_PURSUIT;
	}
	public virtual void pursuitOff() {
		m_flags &= ~(BEHAVIOR_TYPE_PURSUIT);
	}
	
	// Separation Setters
	public virtual void separationOn() { 
		m_flags |= BEHAVIOR_TYPE_SEPARATION;
	}
	public virtual void separationOff() {
		m_flags &= ~(BEHAVIOR_TYPE_SEPARATION);
	}
	
	// Interpose Setters
	public virtual void interposeOn( double p_distance ) {
		m_flags |= BEHAVIOR_TYPE_INTERPOSE;
		m_interposeDistance = p_distance;		
	}
	public virtual void interposeOff() {
		m_flags &= ~(BEHAVIOR_TYPE_INTERPOSE);
	}
	
	// Follow Path Setters
	public virtual void followPathOn() {
		m_flags |= BEHAVIOR_TYPE_FOLLOW_PATH;
	}
	public virtual void followPathOff() {
		m_flags &= ~(BEHAVIOR_TYPE_FOLLOW_PATH);
	}
	
	// Wander Setters
	public virtual void wanderOn() {
		m_flags |= BEHAVIOR_TYPE_WANDER;
	}
	public virtual void wanderOff() {
		m_flags &= ~(BEHAVIOR_TYPE_WANDER);
	}
	
	// Offset Pursuit (Follow)
	public virtual void pursuitOffsetOn() {
		m_flags |= BEHAVIOR_TYPE_PURSUIT_OFFSET;
	}
	public virtual void pursuitOffsetOff() {
		m_flags &= ~(BEHAVIOR_TYPE_PURSUIT_OFFSET);
	}
	
	// Evade Setters
	public virtual void evadeOn() {
		m_flags |= BEHAVIOR_TYPE_EVADE;
	}
	public virtual void evadeOff() {
		m_flags &= ~(BEHAVIOR_TYPE_EVADE);
	}
	
	// Flee Setters
	public virtual void fleeOn() {
		m_flags |= BEHAVIOR_TYPE_FLEE;
	}
	public virtual void fleeOff() {
		m_flags &= ~(BEHAVIOR_TYPE_FLEE);
	}
	
	// Obstacle (Wall) Avoidance Setters
	public virtual void obstacleAvoidanceOn() {
		m_flags |= BEHAVIOR_TYPE_OBSTACLE_AVOIDANCE;
	}
	public virtual void obstacleAvoidanceOff() {
		m_flags &= ~(BEHAVIOR_TYPE_OBSTACLE_AVOIDANCE);
	}
	
	// Force Variable and Query Functions
	public virtual Vector2D force {
		get {
			return m_steeringForce;		
		}
	}
			
	// Path Setter
	public virtual void setPath( Path p_path ) {
		m_path.copy( p_path );
	}
	
	// Release for use with entity release
	public virtual void release() {
		// Most fields become null, so calculate and the behaviors cannot run on a released
		// instance.
		m_player = null;
		m_steeringForce = null;
		m_target = null;
		m_arriveCache = null;
		m_cache = null;
		m_additionalForceCache = null;
		m_path = null;
	}
	
	// Getters and Setters
	public virtual object targetAgent1 {
		set {
			// A value that is not a MovingEntity throws InvalidCastException; null is accepted.
			this.m_targetAgent1 = (MovingEntity)value;
		}
	}
	public virtual object pursuitOffset {
		set {
			// A null value leaves the previous offset in place.
			if ( null == value ) return;
			m_pursuitOffset.copy( (Vector2D)value );
		}
	}
}
