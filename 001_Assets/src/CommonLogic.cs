using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CommonLogic {
	private static double DRIVE_CUT_OFF_DISTANCE = 3.0f; //squared
	private static double PICK_UTILITY_DISTANCE = 3.0f; //squared
	private static double MIDDLE_COURT_X = 47;
	private static double COURT_WIDTH = 94;
	/// <summary>
	/// A quarter turn (pi/2). It serves both as the cone for opponents in front and as the scale
	/// for post spread.
	/// </summary>
	public static double POST_DIRECTION_RADIANS = (Mathf.PI / 4f) * 2;

	/******************************************************RESOLUTION CALCULATIONS*****************************/

	public static void driveCoverage( Player p_player ) {
		Line driveLine = p_player.line;
		driveLine.p1 = p_player.position2D;
		driveLine.p2 = p_player.team.opposingBasket.location;
		
		Vector2D closestCoverage = null;
        double closestDistance = 0;
        double coverageDistance = 0;
        double perpDistance = 0;
        double evaluatedDistance = 0;
		
		// Seeding with the basket means that when no defender can reach the line, the drive runs
		// all the way to the basket.
		closestCoverage = p_player.team.opposingBasket.location;
		closestDistance = Mathf.Sqrt( (float) distanceSquaredBetweenPoints( closestCoverage, p_player.position2D ) );
		
		foreach( Player defender in p_player.team.opposingTeam.courtPlayers ) {
			// defender.cache is read on the next line as the defender's point on the drive line,
			// so nothing may write to it between these two calls.
			perpDistance = driveLine.perpendicularDistanceToPoint( defender.position2D, defender.cache );
			coverageDistance = Mathf.Sqrt( (float) distanceSquaredBetweenPoints( defender.cache, p_player.position2D ) );
			
			if( coverageDistance < closestDistance || closestCoverage == null ) {
				//check if defender can even reach to cover
				if( perpDistance != -1 ) { //-1 means the defender cannot reach any of the pertinent paths to cover
					closestDistance = coverageDistance;
					closestCoverage = defender.cache;
				}
			}
			
			// Caps the coverage table row at 94. The -1 marker is left as it is and still filtered
			// below.
			if( perpDistance > COURT_WIDTH ) perpDistance = COURT_WIDTH;
			
			//calculate coverage
			if( perpDistance < coverageDistance && perpDistance != -1 ) {
				DataTable coverageTable = GameSettings.instance().getTable( GameSettings.COVERAGE_POINTS_TABLE );
				evaluatedDistance += coverageTable.getValue( Mathf.FloorToInt((float)perpDistance), 
					(int)defender.attributes.scaleAttribute( defender.attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_STEALING), 100f ) );
			}
		}
		
		p_player.setProperty(PlayerProperties.DRIVE_COVERAGE_POINTS, evaluatedDistance.ToString());
		
		// The property must already hold a Vector2D because it is updated in place. If the cast
		// gives null, the copy throws.
		Vector2D driveIntersection = p_player.getProperty(PlayerProperties.DRIVE_INTERSECTION) as Vector2D;
		// closestCoverage may be a defender's cache vector rather than its own object, so its
		// value is copied into the stored intersection before anything else writes to that cache.
		driveIntersection.copy(closestCoverage);
		
		// When the closest coverage is farther than the cut-off, the intersection is pulled back
		// along the same direction so it stops DRIVE_CUT_OFF_DISTANCE short. Example: coverage 10
		// away gives a point 7 from the player.
		if( closestDistance > DRIVE_CUT_OFF_DISTANCE ) {
			driveIntersection.decrementBy(p_player.position2D);
			driveIntersection.normalize();
			driveIntersection.scaleBy((float) (closestDistance - DRIVE_CUT_OFF_DISTANCE) );
			driveIntersection.incrementBy(p_player.position2D);
		}
		
		//check if player wants to pick
		Vector2D bestLocation = bestPickUtilityLocation(p_player);
		// The pick route is checked first and returns early, skipping the tolerance checks. This
		// is the only place isUtilizingPick is set.
		if( bestLocation != null ) {
			//If distance squared from best pick location to basket is less than current location to basket goal, head there
			Vector2D basket = p_player.team.opposingBasket.location;
			double dist = bestLocation.distanceSquaredTo(basket);
			double dist2 = driveIntersection.distanceSquaredTo(basket);
			double dist3 = bestLocation.distanceSquaredTo(p_player.position2D);
			// dist3 > 4 means the pick spot is more than 2 units from the player.
			if( dist < dist2 && dist3 > 4 ) {
				driveIntersection.copy(bestLocation);
				p_player.setProperty(PlayerProperties.DRIVE_OPEN, true.ToString());
				p_player.isUtilizingPick = true;
				return;
			}
		}
		
		//first, check to see if the closest defender is far enough from the player
		DataTable driveTolerance = GameSettings.instance().getTable(GameSettings.DRIVE_RANGE_TOLERANCE_TABLE);
		// Aggressiveness is shifted down by one to pick the column, and the coverage tolerance
		// lookup below uses the same shift.
		double handlingTolerance = driveTolerance.getValue(
						(int)p_player.attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_HANDLING),
						(int)(p_player.attributes.getAttribute( PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS ) - 1));
		
		if( closestDistance >= handlingTolerance ) {
			//If so, check to see if total defending points is low enough to allow the drive
			DataTable coverageTolerance = GameSettings.instance().getTable(GameSettings.COVERAGE_TOLERANCE_TABLE);
			int handling =(int)p_player.attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_HANDLING);
			int aggressiveness =(int)(p_player.attributes.getAttribute( PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS ) - 1);
			double coverageTolerance2 = coverageTolerance.getValue(handling, aggressiveness);
			if( coverageTolerance2 >= evaluatedDistance ) {
				//if player has ball still, the drive is open
				if( p_player.hasBall() ) {
					p_player.setProperty(PlayerProperties.DRIVE_OPEN, true.ToString());
				}
			} else {
				p_player.setProperty(PlayerProperties.DRIVE_OPEN, false.ToString());
			}
		} else {
			p_player.setProperty(PlayerProperties.DRIVE_OPEN, false.ToString());
		}
		
		//check backup drive pick if we arent open
		bool isDriveOpen = false;
		if( p_player.getProperty(PlayerProperties.DRIVE_OPEN)!=null )
			isDriveOpen = bool.Parse(p_player.getProperty(PlayerProperties.DRIVE_OPEN) as string);
		
		// This compares a squared distance with the cut-off, so the pick spot must be more than
		// about 1.73 units away.
		if( !isDriveOpen && bestLocation!=null && bestLocation.distanceSquaredTo(p_player.position2D) >DRIVE_CUT_OFF_DISTANCE )  {
			//If distance squared from best pick location to basket is less than current location to basket goal, head there
			Vector2D basket = p_player.team.opposingBasket.location;
			double dist = bestLocation.distanceSquaredTo(basket);
			double dist2 = p_player.position2D.distanceSquaredTo(basket);
			// This backup compares against the player's own position rather than the intersection,
			// and it leaves isUtilizingPick unchanged.
			if( dist < dist2  ) {
				driveIntersection.copy(bestLocation);
				p_player.setProperty(PlayerProperties.DRIVE_OPEN, true.ToString());
			}
		}
	}

	/// <summary>
	/// No square root is taken. Example: (3,4) and (0,0) give 25.
	/// </summary>
	public static double distanceSquaredBetweenPoints( Vector2D p_a, Vector2D p_b ) {
		double dx = p_a.x - p_b.x;
		double dy = p_a.y - p_b.y;
		return dx * dx + dy * dy;
	}

	public static void drivePotential( Player p_player ) {
		//if we have the ball, calculate how close we are to the goal and see if there is anyone in front of us
		if( p_player.hasBall() ) {
			int distanceToGoal = distanceToGoalClamped(p_player);
			int handling = (int) p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_HANDLING );
			
			DataTable driveSuccess = GameSettings.instance().getTable( GameSettings.DRIVE_SUCCESS_RATE );
			double driveValue = driveSuccess.getValue( distanceToGoal, handling );
			
			//Every player in front of ballhandler that is within threat distance will reduce the likelihood of success
			List<Player> players = p_player.team.opponentsInFrontOfPlayer(p_player, GameSettings.instance().getProperty("PLAYER_THREAT_RANGE"), 
				POST_DIRECTION_RADIANS);
			
			// Each defender in front multiplies the value by its table factor. Example: base 0.8
			// and two factors of 0.9 give 0.648.
			foreach( Player defender in players ) {
				DataTable driveReductionTable = GameSettings.instance().getTable( GameSettings.DRIVE_DEFENSE_REDUCTION_TABLE );
				double defenseMod = driveReductionTable.getValue( 
																(int)defender.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_BLOCKING ),
																handling );
				driveValue *= defenseMod;
			}
			
			if( driveValue<0 ) driveValue = 0;
			
			p_player.setProperty(PlayerProperties.DRIVE_POTENTIAL,driveValue.ToString());
			
		} else {
			p_player.setProperty(PlayerProperties.DRIVE_POTENTIAL, "0");
		}
	}
	
	/// <summary>
	/// Any button other than STEAL or BLOCK falls back to the stealing attribute. That includes
	/// Button.DEFEND, which every caller here passes.
	/// </summary>
	private static int getDefenseAttribute(Player p_player, string p_attribute) {
		if( p_attribute == Button.STEAL )
			return (int) p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_STEALING );
		
		if( p_attribute == Button.BLOCK )
			return (int) p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_BLOCKING );
			
		return (int) p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_STEALING );
	}

	/***************************************************AI CALCULATIONS**********************************/

	public static Vector2D targetOpenPosition(Player p_player) {
		return targetOpenPosition(p_player,false);
	}

	public static Vector2D targetOpenPosition( Player p_player, bool p_juke ) {
		p_player.steeringTarget = p_player.homeLocation;
		Vector2D t = p_player.steeringTarget;
		
		double x, y; 
		Vector2D juke = null;
		if( !p_player.atTarget(8) ) {
			x = (Random.value * 4) - 2;
			y = (Random.value * 4) - 2;
			
			if( p_juke ) {
				// The juke point is the player's cache vector and is returned, so callers must
				// copy it before anything else writes to cache.
				juke = p_player.cache;
				juke.copy( p_player.steeringTarget );
				juke.x = (float) (juke.x + x);
				juke.y = (float) (juke.y + y);
				// Negating the offset puts the juke and the real target on opposite sides of home.
				// Example: an offset of 1.5 puts the juke at +1.5 and the target at -1.5.
				x *= -1;
				y *= -1;
			}
			
			t.x = (float) (t.x + x);
			t.y = (float) (t.y + y);
			p_player.steeringTarget = t;
		} else {
			//Look for a point between "post direction up to 45 degrees towards the center of the court"
			int distance = Mathf.FloorToInt(Random.value * 20)+1;
			// The row here is the raw aggressiveness, without the minus one used in driveCoverage.
			int directionIndex = (int)p_player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
			Vector2D direction = p_player.cache;
			
			//Calculate vector towards basket, then rotate it by the spread from the post direction table
			direction.copy( p_player.team.opposingBasket.location );
			direction.decrementBy( p_player.position2D );
			DataTable postDirectionTable = GameSettings.instance().getTable( GameSettings.POST_DIRECTION_TABLE );
			// spread is a fraction of POST_DIRECTION_RADIANS. A value of 0.5 rotates 45 degrees,
			// and 0 or less leaves the direction pointing at the basket.
			double spread = postDirectionTable.getValue( directionIndex, distance-1 );
			if( spread>0 )
				direction.rotate( (float) (spread * POST_DIRECTION_RADIANS) );
			
			//vector will be normalized and random distance will be assigned
			double postOffset = Mathf.FloorToInt(Random.value * 4)+4;
			direction.normalize();
			direction.scaleBy( (float)postOffset );
			
			// For a juke, the target sits at most 2 units from home opposite the offset, and the
			// returned juke point carries the full offset.
			if( p_juke ) {
				t.zero();
				t.incrementBy(direction);
				t.negate();
				t.truncate(2);
				t.incrementBy(p_player.homeLocation);
				direction.incrementBy(p_player.homeLocation);
				juke = direction;
			} else {
				t.x += direction.x;
				t.y += direction.y;
			}
		}
		
		return juke;
	}
	
	/// <summary>
	/// Places the target 4 to 7 units from the basket, on the player's side of it.
	/// </summary>
	public static void targetOpenBasket( Player p_player ) {
		Vector2D direction = p_player.cache;
		direction.copy( p_player.position2D );
		direction.decrementBy( p_player.team.opposingBasket.location );
				
		//vector will be normalized and random distance will be assigned
		double postOffset = Mathf.FloorToInt(Random.value * 4)+4;
		direction.normalize();
		direction.scaleBy( (float)postOffset );
		direction.incrementBy( p_player.team.opposingBasket.location );
	
		p_player.steeringTarget = direction;	
	}
	
	/*
		Iterate through team's players looking for the teammate whose second action target is this player.
		Then calculate a location a fixed distance behind that teammate, away from its action target,
		shifted towards the attacking basket
	*/
	public static Vector2D bestPickUtilityLocation( Player p_player ) {
		// Returns peaker.cache, so callers copy the result before that cache is reused.
		Player peaker = null;
		foreach( Player player in p_player.team.courtPlayers ) {
			peaker = player;
			if( peaker.secondActionTargetPlayer == p_player ) {
				break;
			}
		}
		
		// If no teammate targets p_player, the loop leaves peaker at the last court player, so the
		// target is tested again here. An empty courtPlayers list leaves peaker null and this line
		// throws.
		if( peaker.secondActionTargetPlayer != p_player ) {
			return null;
		}
		
		if( peaker.actionTargetPlayer == null ) {
			return null;
		}
		
		Vector2D pickLocation = peaker.cache;
		
		// Example: a peaker at (10,0) with its target at (14,0) gives (7,0), three units behind.
		// The home team then shifts it to (9,0).
		pickLocation.copy( peaker.actionTargetPlayer.position2D );
		pickLocation.decrementBy( peaker.position2D );
		pickLocation.normalize();
		pickLocation.negate();
		pickLocation.scaleBy((float)PICK_UTILITY_DISTANCE);
		pickLocation.incrementBy( peaker.position2D );
		//Move 2 units toward target basket
		if( peaker.team.isHomeTeam() ) {
			pickLocation.x += 2;
		} else {
			pickLocation.x -= 2;
		}
		
		// Rejects spots within about 2.24 units of the peaker (squared distance 5).
		if( pickLocation.distanceSquaredTo( peaker.position2D ) < 5 ) {
			return null;
		}
		
		// The spot must be closer to the basket than the player by a margin of 5 in squared
		// distance.
		if( pickLocation.distanceSquaredTo( p_player.team.opposingBasket.location ) +5 > p_player.distanceToGoalSquared() ) {
			return null;
		}
		
		// This reuses p_player.line and overwrites the p1 and p2 that driveCoverage set, so
		// driveCoverage must finish its defender loop before it calls this method.
		Line line = p_player.line;
		line.p1 = p_player.position2D;
		line.p2 = pickLocation;
		// The path to the spot must pass at least 2 units from both the peaker and its target.
		if( line.perpendicularDistanceToPoint(peaker.position2D) >= 2.0f &&
				line.perpendicularDistanceToPoint(peaker.actionTargetPlayer.position2D) >= 2.0f ) {
			return pickLocation;
		}
		
		return null;
		
	}
	
	/**
			A player's rebounding score is based on the distance to the nearer basket.  Scores are calculated 
		as (clampedDistance/maxDistance) * attributeValue.
	*/
	public static void reboundPotential( Player p_player ) {
		int reboundAtt;
		float score;
		GameSettings gameSettings = null;
		float maxSettingDistance;
		float useDistance;
		float finalDistance;
		
		reboundAtt = (int) p_player.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_REBOUNDING );
		gameSettings = GameSettings.instance();
		maxSettingDistance = (float) gameSettings.reboundDistance();
		useDistance = Mathf.Min(p_player.distanceToGoal(p_player.team.teamBasket), p_player.distanceToGoal(p_player.team.opposingBasket));
		finalDistance = maxSettingDistance - useDistance;
		finalDistance = Mathf.Min( finalDistance, maxSettingDistance );
		finalDistance = Mathf.Max( finalDistance, (float) 0 );
		score = (finalDistance / maxSettingDistance);
		p_player.reboundScore = score * reboundAtt;
	}

	//BOUNDARY CLAMPING METHODS
	public static int clampSkill( int p_skillValue ) {
		return clampSkill( p_skillValue, 0, (int) Team.MAX_PLAYER_SKILL );
	}
	
	public static int clampSkill( int p_skillValue, int p_min ) {
		return clampSkill( p_skillValue, p_min, (int) Team.MAX_PLAYER_SKILL );
	}
	
	public static int clampSkill( int p_skillValue, int p_min, int p_max ) {
		// The max is applied before the min, so when p_min exceeds p_max the result is p_min.
		// Example: (5, 10, 8) gives 10.
		if( p_skillValue > p_max ) p_skillValue = p_max;
		if( p_skillValue < p_min )		p_skillValue = p_min;
		
		return p_skillValue;
	}
	
	public static int distanceToGoalClamped( Player p_player ) {
		int distance = Mathf.FloorToInt(p_player.distanceToGoal());
		// Caps the table row at 94.
		if( distance > 94 ) distance = 94;
		return distance;
	}
	


	//POTENTIAL = probability of success for offensive action against a defender
    //We determine this by looking at multiple variables
	//	successTable[n] where n = distance to goal | handling rating
	//  reductionTable[d1] where n = stealing/blocking | handling, good defensive players reduce success, highly skilled offensive players reduce impact
	//  distanceReduction -- the farther away a defender is, the more encroach the player can get closer
	//If using eliminate defender action, the defender's stealing attributes make it harder to eliminate
	//If driving to the basket, the defender's blocking attribute violates the ballhandler's attempt to get closer to the basket - blocked shot
	public static void potentialAgainstDrive( Player p_player, bool p_isFastbreak ) {
		//Select either ballhandler or pick player
		Player ballhandler = p_player.match.ball.owner;
		// The ball must have an owner, since it is used without a check. An offensive player
		// evaluates its own drive, and a defender evaluates the opposing owner.
		if( ballhandler.team == p_player.team )
			ballhandler = p_player;
		Player pickPlayer = ballhandler.team.pickPlayer;
		// On AI teams a planned pick replaces the ball handler, so the pick player's distance and
		// handling are used.
		if( pickPlayer!=null && ballhandler.team.isHuman==false && pickPlayer.willPick==true )
			ballhandler = pickPlayer;
		
		int distanceToGoal = distanceToGoalClamped(ballhandler);
		
		int handling = (int) ballhandler.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_HANDLING );
		
		DataTable driveSuccess = null;
		if( p_isFastbreak )
			driveSuccess = GameSettings.instance().getTable( GameSettings.FASTBREAK_SUCCESS_RATE );
		else
			driveSuccess = GameSettings.instance().getTable( GameSettings.DRIVE_SUCCESS_RATE );
		double driveValue = driveSuccess.getValue( distanceToGoal, handling );
		// A zero table entry is raised to 0.1, so every drive keeps a minimum base before defender
		// reductions.
		if( driveValue == 0 ) driveValue = 0.1f;
		
		//look at ball handler's skills
		double skillMod =(float)0;
		// Each later check overwrites the earlier ones, so only one boost applies. The winner is
		// fastbreak, then give-and-go, then pick, then spin dribble.
		if( ballhandler.willSpinDribble()) skillMod = GameSettings.instance().getSkillBoost(AnimationNames.SPIN_DRIBBLE, handling);
		if( ballhandler.willPick ) skillMod = GameSettings.instance().getSkillBoost(AnimationNames.PICK, handling);
		if( ballhandler.willGiveAndGo ) skillMod = GameSettings.instance().getSkillBoost(AnimationNames.GIVE_AND_GO, handling);
		if( p_isFastbreak ) skillMod = GameSettings.instance().getSkillBoost(AnimationNames.FASTBREAK, handling);
		
		//Every player in front of ballhandler that is within threat distance will reduce the likelihood of success
		List<Player> players = ballhandler.team.opponentsInFrontOfPlayer(ballhandler, distanceToGoal, POST_DIRECTION_RADIANS);
		
		foreach( Player defender in players ) {
			DataTable driveReductionTable = GameSettings.instance().getTable( GameSettings.DRIVE_DEFENSE_REDUCTION_TABLE );

            //Get defender's skill attribute - if they are standing in front of ball handler, skill is always defend
            int skill =  getDefenseAttribute(defender, Button.DEFEND);

            double defenseMod = driveReductionTable.getValue(skill,
                                                            handling);
			
			defenseMod = applyOffenseSkillModifier(defenseMod, skillMod);
			driveValue *= defenseMod;
		}
		
		if( driveValue<0 ) driveValue = 0;
	
		// The defender's value is the complement of the drive success, and
		// drivePotentialAgainstDefense flips it back. Example: success 0.3 stores 0.7.
		p_player.setProperty(PlayerProperties.DEFEND_POTENTIAL, (1f-driveValue).ToString());
	}
    
    public static void potentialAgainstPass( Player p_player ) {
        potentialAgainstPass(p_player, false);
    }
	
	public static void potentialAgainstPass( Player p_player, bool p_isReceiver ) {
		Player ballhandler = p_player.match.ball.owner;
		// With p_isReceiver the player itself is the pass target. Otherwise the target is the
		// owner's team receiver, or none when there is no owner.
		Player passTarget = (p_isReceiver==false)?(ballhandler ? ballhandler.team.receiver : null):p_player;
		
		// Owner and target are tested through Player's conversion to bool. If either is missing, 0
		// is written.
		if( ballhandler && passTarget ) {
			DataTable passDifficulty = GameSettings.instance().getTable( GameSettings.PASSING_SUCCESS_TABLE );
			DataTable reductionTable = GameSettings.instance().getTable( GameSettings.PASS_DEFENSE_REDUCTION_TABLE );
			
			//Calculate distance from pass target to ball handler
			int distance = Mathf.FloorToInt((float)passTarget.distanceToBall());
			if( distance > 94 ) distance = 94;
			double halfPassDistance = distance * 0.5f;
			// Table lookups use the receiver's handling, while the pass skill boost uses the
			// passer's handling.
			int handling = (int) passTarget.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_HANDLING );
			double passValue = passDifficulty.getValue(distance, handling);
			
			double skillMod = getPassSkillModifier(ballhandler, passTarget);
			double defenderSkillMod = 0;
			
			List<Player> players;
			// When the receiver is the ball owner there is no pass path, so defenders in front of
			// the owner count instead.
			if( ballhandler == passTarget )
				players = passTarget.team.opponentsInFrontOfPlayer(ballhandler, GameSettings.instance().getProperty("PLAYER_THREAT_RANGE"), 
																POST_DIRECTION_RADIANS);
			else
				players = passTarget.team.opponentsOnPath(passTarget.position2D, ballhandler.position2D,
																GameSettings.instance().playerThreatRange());
			
			Player defender = null;
			for( int e=0; e<players.Count; e++) {
				defender = players[e];
				
				int skill = getDefenseAttribute(defender, Button.DEFEND);
				double reductionValue = reductionTable.getValue(skill, handling);
				double distanceMod = passDefenseDistanceModifier(defender, halfPassDistance);
                double lowerBoundPointsMod = 1.0;
				distanceMod = applyOffenseSkillModifier(distanceMod, skillMod);
				
				//apply defense skill modifier
				defenderSkillMod = getDefenseSkillModifier(defender, skill);
                distanceMod = applyDefenseSkillModifier(distanceMod, defenderSkillMod);

				//if point guard is handling, its easier to pass
				if( ballhandler == passTarget ) {
					// Example: holdBallCount 2 gives 0.6. The factor is applied once per defender,
					// so two defenders multiply the value by 0.36.
					lowerBoundPointsMod = 1.0 - ((double) ballhandler.team.holdBallCount * 0.2f);
				}
				
				// Each defender multiplies in reduction + (1 - reduction) * distanceMod. A
				// distanceMod of 0 applies the full table reduction and 1 applies none. Example:
				// reduction 0.7 and distanceMod 0.5 give 0.85.
				passValue *= ( reductionValue + (1-reductionValue)*distanceMod )*(lowerBoundPointsMod);
			}
				
			if( passValue < 0 ) passValue = 0;
			double finalDataValue = 1 - passValue;
			p_player.setProperty(PlayerProperties.DEFEND_POTENTIAL, finalDataValue.ToString());
		}
		else {
			p_player.setProperty(PlayerProperties.DEFEND_POTENTIAL, "0");
		}
	}
	
	//If a ball handler knows a pass type, it becomes much harder to defend
	private static double getPassSkillModifier( Player p_player, Player p_target) {
		double skillMod = 0;
		GameSettings gameSettings = GameSettings.instance();
		int handling =(int)p_player.attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_HANDLING);
		string animation;
			
		// Only the first matching pass type counts: kickout, then behind-the-back, then
		// one-handed.
		if( p_target.willKickout ) {
			animation = AnimationNames.KICKOUT;
			skillMod = gameSettings.getSkillBoost( animation, handling );
		} else if( p_player.skills.canBehindTheBackPass( p_player ) &&
					p_player.playerIsInBehindTheBackRange( p_player.team.receiver ) ) {
			animation = AnimationNames.BEHIND_THE_BACK_PASS;
			skillMod = gameSettings.getSkillBoost( animation, handling );
		} else if( p_player.skills.canOneHandedPass( p_player ) ) {
			animation = AnimationNames.ONE_HANDED_PASS;
			skillMod = gameSettings.getSkillBoost( animation, handling );
		} else {
			skillMod = (float)0;
		}
		
		return skillMod;
	}

    public static void potentialAgainstShot( Player p_player ) {
        potentialAgainstShot(p_player, -1);
    }
	//We determine this by looking at multiple variables
	//	successTable[n] where n = distance to goal | handling rating
	//  reductionTable[d1] where n = stealing/blocking | handling, good defensive players reduce success, highly skilled offensive players reduce impact
	//  distanceReduction -- the farther the defender is from the shooter, the weaker the defense
	public static void potentialAgainstShot( Player p_player, int p_distanceToGoal ) {
		Player ballhandler = p_player.match.ball.owner;
		if( ballhandler ) {
			int shotType = ballhandler.getShotType();
			
			int handling = (int) ballhandler.attributes.getAdjustedAttribute(shotType);
			
			int distanceToGoal;
			// -1 means compute the capped distance from the ball owner; any other value is used as
			// given.
			if( p_distanceToGoal == -1 ) distanceToGoal = distanceToGoalClamped(ballhandler);
			else distanceToGoal = p_distanceToGoal;
			
			DataTable shootSuccess = GameSettings.instance().getTable( GameSettings.SHOT_SUCCESS_TABLE );
			double shotValue = shootSuccess.getValue( distanceToGoal, handling );
			
			DataTable reductionTable = GameSettings.instance().getTable( GameSettings.SHOT_DEFENSE_REDUCTION_TABLE );
			
			double baseShotValue = shotValue;
			
			//check ball handler type of shot 
			double skillMod = getSkillShotModifier(ballhandler);
			
			//Every player in front of ballhandler that is within threat distance will reduce the likelihood of success
			List<Player> players = ballhandler.team.opponentsInFrontOfPlayer(ballhandler, GameSettings.instance().getProperty("PLAYER_THREAT_RANGE"), 
					POST_DIRECTION_RADIANS);
			
			foreach( Player defender in players ) {
				int skill = getDefenseAttribute(defender, Button.DEFEND);
				
				double defenderBaseReduction = reductionTable.getValue( skill,
																	handling );
				
				//If a defender stands close to the ballhandler, its easier to block them
				double defenderMod = shotDistanceDefenseModifier(defenderBaseReduction, defender, ballhandler);
                
                //don't let modifier hurt the base defender
                double defenderImprovedMod = defenderBaseReduction+defenderMod;
				
				//If a player has a shot skill, it makes the defender less effective
				defenderImprovedMod = applyOffenseSkillModifier(defenderImprovedMod, skillMod);
				
				shotValue *= defenderImprovedMod;
			}
			
			if( shotValue < 0 ) shotValue = 0;
			
			p_player.setProperty(PlayerProperties.DEFEND_POTENTIAL, (1f-shotValue).ToString());
		}
		else {
			p_player.setProperty(PlayerProperties.DEFEND_POTENTIAL, "0");
		}
	}
	
	//method is for applying the player skill boost to their ability to beat good defenders
	private static double applyOffenseSkillModifier( double p_finalReductionModifier, double p_skillShotModifier ) {
		// Moves the modifier toward 1 by the skill fraction of its remaining gap. Example: 0.6
		// with skill 0.5 gives 0.8. Skill 0 leaves it unchanged.
		double allMissDifference = 1-p_finalReductionModifier;
		double playerBonus = allMissDifference * p_skillShotModifier;
		double skillImprovedMod = playerBonus+p_finalReductionModifier;
		
		return skillImprovedMod;
	}
	
	/// <summary>
	/// Lowers the modifier by the defense boost but never below 0.
	/// </summary>
	private static double applyDefenseSkillModifier( double p_finalReductionModifier, double p_defenseMod ) {
		double removeBonus = p_finalReductionModifier-p_defenseMod;
		//It should not be possible to get a defense bonus that causes a player to be easier to defender after modifiers
		if( removeBonus < 0 ) removeBonus = 0;
		
		return removeBonus;
	}
	
	private static double getDefenseSkillModifier( Player p_player, int p_skill ) {
		// Only cheating defenders receive the CHEAT boost; every other defender gets 0.
		if( !p_player.isCheating ) return 0;
			
		return GameSettings.instance().getSkillBoost(AnimationNames.CHEAT, p_skill);
	}
	
	
	private static double getSkillShotModifier( Player p_player ) {
		double skillMod = 0;
		GameSettings gameSettings = GameSettings.instance();
		
		int shotType = p_player.getShotType();
		int handling = (int) p_player.attributes.getAdjustedAttribute(shotType);
		
		string animation;
			
		// Only the first matching shot type counts: fake, then hook, then fadeaway.
		if( p_player.willFakeShot ) {
			animation = AnimationNames.FAKE_SHOT;
			skillMod = gameSettings.getSkillBoost( animation, handling );
		} else if( p_player.willHookShot() ) {
			animation = AnimationNames.HOOKSHOT;
			skillMod = gameSettings.getSkillBoost( animation, handling );
		} else if( p_player.willFadeaway() ) {
			animation = AnimationNames.FADEAWAY;
			skillMod = gameSettings.getSkillBoost( animation, handling );
		} else {
			skillMod = (float)0;
		}
		
		return skillMod;
	}
	
	/// <summary>
	/// Returns the share of the defender's gap (1 - base) that distance takes back. Example: base
	/// 0.6, threat range 5 and a defender 4 away give threatMod 0.4 and a result of 0.16, so the
	/// defender factor is 0.76. At 10 or more away the factor reaches 1 and the defender has no
	/// effect.
	/// </summary>
	private static double shotDistanceDefenseModifier( double p_defenseModifier, Player p_defender, Player p_ballowner ) {
		double distanceMod = (float)0;
		double threatMod = (float)0;
		double reduction = (1f-p_defenseModifier);
		
		double playerDistance = p_defender.distanceToPlayer(p_ballowner);
		double shotThreatRange = GameSettings.instance().playerThreatRange()*2f;
		threatMod = Mathf.Min( (float)(playerDistance / shotThreatRange), 1f);
		
		distanceMod = reduction * threatMod;
		
		return distanceMod;
	}
	
	public static void shotPotentialAgainstDefense( Player p_player, double p_distanceToGoal ) {		
		// The cast truncates, so 23.9 becomes 23. This value also skips the 94 cap that the -1
		// path applies.
		potentialAgainstShot(p_player, (int)p_distanceToGoal);
		// Both branches of potentialAgainstShot write DEFEND_POTENTIAL, so the parse always finds
		// a number. With no ball owner it reads 0 and SHOT_POTENTIAL becomes 1.
		double defenseValue = (double.Parse((string) p_player.getProperty(PlayerProperties.DEFEND_POTENTIAL)));
		p_player.setProperty(PlayerProperties.SHOT_POTENTIAL, (1f-defenseValue).ToString());
	}
	
	public static void drivePotentialAgainstDefense( Player p_player, bool p_isFastbreak ) {		
		potentialAgainstDrive(p_player, p_isFastbreak);
		double defenseValue = (double.Parse((string) p_player.getProperty(PlayerProperties.DEFEND_POTENTIAL)));
		p_player.setProperty(PlayerProperties.DRIVE_POTENTIAL, (1f-defenseValue).ToString());
	}
	
	public static void passPotentialAgainstDefense( Player p_player ) {		
		potentialAgainstPass(p_player, true);
		double defenseValue = double.Parse( (string) p_player.getProperty(PlayerProperties.DEFEND_POTENTIAL));
		p_player.setProperty(PlayerProperties.PASS_POTENTIAL, (1f-defenseValue).ToString());
	}
	
	//Helps calculate the pass defense modifier:
	//  If defender is closest to the ball handler, they are considered in the "best pass window"
	//    they are closer to the ball handler than to the receiver
	//  If defender is closest to the pass target, they are considered in the "hard pass window"
	//    they are more than halfway between the ball handler and the receiver
	//In general, we expect to succeed vs defender when we are at our "best pass window", but
	//		very hard to pass if we are at our "hard pass window"
	//Assumption is that the closer to the hard pass window, the harder to pass towards receiver
	//  That the further from the best pass window, the harder to pass to the receiver
	public static double passDefenseDistanceModifier( Player p_defender, double p_halfPassDistance ) {
		// The raw value is 1 at the ball, falls to 0 at the halfway point and rises back to 1 at
		// twice the half distance. It is then scaled by 1.6, lowered by 0.3 and clamped to 0..1.
		// Example: raw 0.5 stays 0.5, raw 0.1875 or less gives 0, and raw 0.8125 or more gives 1.
		double distance = p_defender.distanceToBall();
		double distanceMod;
		
		// A half distance of zero divides by zero. With doubles that gives infinity or NaN rather
		// than an exception, and NaN passes both clamps unchanged.
		if( distance < p_halfPassDistance )
			//Player between halfway line and ball handler
			distanceMod = 1-(distance / p_halfPassDistance);
		else
			//Player between halfway line and receiver
			distanceMod = (distance - p_halfPassDistance) / p_halfPassDistance;
		
		distanceMod *=1.6f;
		distanceMod-=.3f;
		if( distanceMod > 1f ) distanceMod = 1f;
		if( distanceMod < 0 ) distanceMod = 0;
			
		return distanceMod;
	}
    
    /***************************Logging calculations************************/
    public static double potentialAgainstShotLog( Match p_match ) {
        Player ballhandler = p_match.ball.owner;
        if( ballhandler ) {
    		int shotType = ballhandler.getShotType();
			int handling = (int) ballhandler.attributes.getAdjustedAttribute(shotType);
			int distanceToGoal = distanceToGoalClamped(ballhandler);
			
			DataTable shootSuccess = GameSettings.instance().getTable( GameSettings.SHOT_SUCCESS_TABLE );
			double shotValue = shootSuccess.getValue( distanceToGoal, handling );
			
			DataTable reductionTable = GameSettings.instance().getTable( GameSettings.SHOT_DEFENSE_REDUCTION_TABLE );
			
			double baseShotValue = shotValue;
			
			//check ball handler type of shot 
			double skillMod = getSkillShotModifier(ballhandler);
			
			//Every player in front of ballhandler that is within threat distance will reduce the likelihood of success
			List<Player> players = ballhandler.team.opponentsInFrontOfPlayer(ballhandler, GameSettings.instance().getProperty("PLAYER_THREAT_RANGE"), 
																   POST_DIRECTION_RADIANS);
            
            string info = string.Empty;
			
			foreach( Player defender in players ) {
				int skill = getDefenseAttribute(defender, Button.DEFEND);
				
				double defenderBaseReduction = reductionTable.getValue( skill,
																	handling );
				
				//If a defender stands close to the ballhandler, its easier to block them
				double defenderMod = shotDistanceDefenseModifier(defenderBaseReduction, defender, ballhandler);
                
                //don't let modifier hurt the base defender
                double defenderImprovedMod = defenderBaseReduction+defenderMod;
				
				//If a player has a shot skill, it makes the defender less effective
				defenderImprovedMod = applyOffenseSkillModifier(defenderImprovedMod, skillMod);
				
				shotValue *= defenderImprovedMod;
                
                if( info == string.Empty ) {
                    info = "defenders -- id:" + defender.id + " dist:" + defender.distanceToPlayer(ballhandler).ToString("F2") + 
                        " skill:" + skill + " baseReduction:" + defenderBaseReduction.ToString("F2") + " mod:" + defenderMod.ToString("F2") + 
                        " final:" + defenderImprovedMod.ToString("F2");
                } else {
                    info += "\n" + "     id:" + defender.id + " dist:" + defender.distanceToPlayer(ballhandler).ToString("F2") +
                    " skill:" + skill + " baseReduction:" + defenderBaseReduction.ToString("F2") + " mod:" + defenderMod.ToString("F2") +
                    " final:" + defenderImprovedMod.ToString("F2");
                }
			}
			
			if( shotValue < 0 ) shotValue = 0;
            
            if( info == string.Empty )
                info = "NO DEFENDERS";
			
            DebugData.logAction(2, info);
            // Below 0.1 only the log text differs, and shotValue is returned as computed.
            if( shotValue >= 0.1f )
                DebugData.logAction(1, 
                             "SHOOT-- " +
                            "Shot:" + shotType +
                            " dist:" + distanceToGoal.ToString("F2") +
                            " "+
                            " base%:" + (baseShotValue).ToString( "F2" ) +
                             " defendedBase%:" + shotValue.ToString("F2") + 
                            " skillMod:" + skillMod.ToString("F3")  );
            else
                DebugData.logAction(1, 
                             "SHOOT-- " +
                            "Shot:" + shotType +
                            " dist:" + distanceToGoal.ToString("F2") +
                            " "+
                            " base%:" + (baseShotValue).ToString( "F2" ) +
                             " defendedBase%:" + shotValue.ToString("F2") + 
                            " skillMod:" + skillMod.ToString("F3") +
                            "\nMinimum Success Applied: 0.1" );

            return shotValue;
			
		}
		else {
            DebugData.logAction(1, 
                        "SHOOT-- could not resolve ball owner");
            return 0;
		}
    }

    public static void calculateShotCoverage( Player p_player ) {
        Player ballhandler = p_player;
        int shotType = ballhandler.getShotType();
        int handling = (int) ballhandler.attributes.getAdjustedAttribute(shotType);
        DataTable reductionTable = GameSettings.instance().getTable( GameSettings.SHOT_DEFENSE_REDUCTION_TABLE );
        //Every player in front of ballhandler that is within threat distance will reduce the likelihood of success
        List<Player> players = ballhandler.team.opponentsInFrontOfPlayer(ballhandler, GameSettings.instance().getProperty("PLAYER_THREAT_RANGE"), 
                                                               POST_DIRECTION_RADIANS);
        
        // The stored modifier is the product of defender factors without any shot skill boost.
        // With no defenders it stays 1.
        double defendedMod = 1;
        foreach( Player defender in players ) {
            int skill = getDefenseAttribute(defender, Button.DEFEND);
            
            double defenderBaseReduction = reductionTable.getValue( skill,
                                                                handling );
            
            //If a defender stands close to the ballhandler, its easier to block them
            double defenderMod = shotDistanceDefenseModifier(defenderBaseReduction, defender, ballhandler);
            
            //don't let modifier hurt the base defender
            double defenderImprovedMod = defenderBaseReduction+defenderMod;
            
            defendedMod *= defenderImprovedMod;
        }
        ballhandler.numShotDefenders = players.Count;
        ballhandler.shotDefenseModifier = defendedMod;        
    }

    public static double potentialAgainstDriveLog( Match p_match ) {
    Player ballhandler = p_match.ball.owner;
    // Unlike potentialAgainstDrive, this uses the ball owner directly, with no skill boost and no
    // 0.1 floor.
    if( ballhandler && ballhandler.hasBall() ) {
        double baseDriveValue = 0;
        
        int distanceToGoal = distanceToGoalClamped(ballhandler);
        int handling = (int) ballhandler.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_HANDLING );
        
        DataTable driveSuccess = GameSettings.instance().getTable( GameSettings.DRIVE_SUCCESS_RATE );
        double driveValue = driveSuccess.getValue( distanceToGoal, handling );
        baseDriveValue = driveValue;
        
        //Every player in front of ballhandler that is within threat distance will reduce the likelihood of success
        List<Player> players = ballhandler.team.opponentsInFrontOfPlayer(ballhandler, distanceToGoal, 
                                                               POST_DIRECTION_RADIANS);
        
        string info = string.Empty;
        foreach( Player defender in players ) {
            DataTable driveReductionTable = GameSettings.instance().getTable( GameSettings.DRIVE_DEFENSE_REDUCTION_TABLE );

            //Get defender's skill attribute - if they are standing in front of ball handler, skill is always defend
            int skill =  getDefenseAttribute(defender, Button.DEFEND);

            double defenseMod = driveReductionTable.getValue(skill,
                                                            handling);
            
            driveValue *= defenseMod;
            
            if( info == string.Empty ) {
                info = "defenders -- id:" + defender.id + " skill:" + skill + " reduction:" + defenseMod.ToString("F2");
            } else {
                info += "\n" + "      id:" + defender.id + " skill:" + skill + " reduction:" + defenseMod.ToString("F2");
            }
        }
        if( driveValue<0 ) driveValue = 0;
        
        if( info == string.Empty ) info = "NO DEFENDERS";
        DebugData.logAction(1, 
                            "DRIVE-- " +
                            "handling:" + handling +
                            " dist:" + distanceToGoal.ToString("F2") +
                            " "+
                            " base%:" + (baseDriveValue).ToString( "F2" ) +
							 " baseDefended%:" + driveValue.ToString("F2")   );
        DebugData.logAction(2, info);
        
        return driveValue;
    }
    else {
        DebugData.logAction(1, 
                            "DRIVE-- could not resolve ball owner");
        return 0;
    }
    }
    
    public static double potentialAgainstPassLog( Match p_match ) {
        Player ballhandler = p_match.ball.owner;
        Player passTarget = ballhandler ? ballhandler.team.receiver : null;
		
		if( ballhandler && passTarget ) {
			DataTable passDifficulty = GameSettings.instance().getTable( GameSettings.PASSING_SUCCESS_TABLE );
			DataTable reductionTable = GameSettings.instance().getTable( GameSettings.PASS_DEFENSE_REDUCTION_TABLE );
			
			//Calculate distance from pass target to ball handler
			int distance = Mathf.FloorToInt((float)passTarget.distanceToBall());
			if( distance > 94 ) distance = 94;
			double halfPassDistance = distance * 0.5f;
			int handling = (int) passTarget.attributes.getAdjustedAttribute( PlayerAttributes.ATTRIBUTE_HANDLING );
			double passValue = passDifficulty.getValue(distance, handling);
            
            double basePassValue = passValue;
			
			double skillMod = getPassSkillModifier(ballhandler, passTarget);
			double defenderSkillMod = 0;
			
			List<Player> players;
				// Unlike potentialAgainstPass, this always uses the pass path and omits the
				// hold-ball factor.
				players = passTarget.team.opponentsOnPath(passTarget.position2D, ballhandler.position2D,
																GameSettings.instance().playerThreatRange());
			
			Player defender = null;
            string info = string.Empty;
			for( int e=0; e<players.Count; e++) {
				defender = players[e];
				
				int skill = getDefenseAttribute(defender, Button.DEFEND);
				double reductionValue = reductionTable.getValue(skill, handling);
				double distanceMod = passDefenseDistanceModifier(defender, halfPassDistance);
				distanceMod = applyOffenseSkillModifier(distanceMod, skillMod);
				
				//apply defense skill modifier
				defenderSkillMod = getDefenseSkillModifier(defender, skill);
                distanceMod = applyDefenseSkillModifier(distanceMod, defenderSkillMod);
                
                if( info == string.Empty ) {
                    info = "defenders -- id:" + defender.id + " skill:" + skill + " reduction:" + reductionValue.ToString("F2") +
                        " mod:" + distanceMod.ToString("F2") + " final:" + (reductionValue + (1-reductionValue)*distanceMod).ToString("F2");
                } else {
                    info += "\n" + "     id:" + defender.id + " skill:" + skill + " reduction:" + reductionValue.ToString("F2") +
                        " mod:" + distanceMod.ToString("F2") + " final:" + (reductionValue + (1-reductionValue)*distanceMod).ToString("F2");
                }
                
				passValue *= ( reductionValue + (1-reductionValue)*distanceMod );
			}
			
			if( passValue < 0 ) passValue = 0;
			double finalDataValue = 1 - passValue;
            
            if( info == string.Empty )
                info = "NO DEFENDERS";
                
			
            DebugData.logAction(1, 
                        "PASS-- " +
                        "receiver handling:" + handling +
                        " dist:" + distance.ToString("F2") +
                        " "+
                        " base%:" + basePassValue.ToString( "F2" ) +
						 " baseDefended%:" + passValue.ToString("F2")   );
            DebugData.logAction(2, info);
			return passValue;
		}
		else {
            DebugData.logAction(1, 
                        "Pass-- could not resolve ball owner and receiver");
            return 0;
		}
    }
}
