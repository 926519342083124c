/*
 * Runs one side of a basketball match. It builds the team's players, fills their data from the
 * user's lineup or the next opponent, and drives them through a team state machine (tip-off,
 * offense, drive down, defense, rebound, loose ball and training drills) alongside a play
 * controller and a phase controller. Each frame, update ticks the state machine, then the play
 * controller, then the phase controller, then every player. Many methods read or change the
 * opposing team, so the match, opposingTeam and both baskets must be set before play starts.
 * Several helpers share scratch storage (m_cache, m_filteredPlayers, m_playerDistances,
 * m_playerRankings), so a vector or list they return is only good until the next such call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityScript.Lang;

[System.Serializable]
public class Team : 
	ScriptableObject
{
	/// <summary>
	/// Puts the team in its starting state. It must run before any other member, because every
	/// list, controller and position vector is created here. createTeam has to follow the list
	/// allocations, since it adds players to those lists. m_isHuman is tied to p_isHome, so the
	/// home side is the one the user controls. The team starts inactive with 3 time-outs and the
	/// basic offense and man-to-man defense labels.
	/// </summary>
	public virtual void construct (Match p_match, bool p_isHome)
	{

		this.m_match = p_match;
		this.m_allPlayers =  new List<Player>();
		this.m_benchPlayers =  new List<Player>();
		this.m_courtPlayers =  new List<Player>();
		this.m_filteredPlayers =  new List<Player>();
		this.m_receivingPosition = new Vector2D(0,0);
		this.m_huddlePosition = new Vector2D(0,0);
		this.m_isHome = p_isHome;
		this.m_isHuman = p_isHome;
		// The three controllers are given this team at construction and are ticked in this order
		// by update.
		this.m_controller =  new TeamStateMachine(this);
		this.m_playController =  new PlayController(this);
		this.m_phaseController =  new PhaseController(this);
		this.m_statistics = (TeamStatistics)ScriptableObject.CreateInstance("TeamStatistics");
		this.m_statistics.construct();
		this.m_freeThrowsAwarded = 0;
		this.m_timeInOffense = 0;
		this.m_timeInPhase = 0;
		this.phasesInOffense = 0;
		this.m_inactive = true;
		this.m_willWalk = false;
		this.m_stalledActions = false;
		this.m_setupPhase = false;
		this.wonTipOff = false;
		this.m_playsData = new Hashtable();
		this.m_playOptions = new Array();
		// createTeam fills m_allPlayers and m_courtPlayers, and createOldPositions then makes the
		// five slots that updatePlay uses to carry court positions across a lineup rebuild.
		createTeam(p_isHome);
		createOldPositions();
		this.m_advancedPhaseTime = false;
		this.setupUpdate = false;
		this.m_offensivePlayName = Localization.getString("TXT_LABEL_BASICOFFENSE");
		this.m_defensivePlayName = Localization.getString("TXT_LABEL_MTMDEFENSE");
		this.m_timeOutsLeft = 3;
		this.m_activeChoice = new ActiveChoice();
		this.m_holdBallCount = 0;
		this.hasUsedSetupPhase = false;
		//Huddle position is at the current value. Will need to be changed if the court changes
		if(m_isHome){
			// Fixed huddle spots: (20,44) for the home side and (74,44) for the away side.
			// updateVo sets the same values again when sides are reassigned.
			this.m_huddlePosition.x = 20;
			this.m_huddlePosition.y = 44;
		}else{
			this.m_huddlePosition.x = 74;
			this.m_huddlePosition.y = 44;
		}
	}

	public virtual void printTeam()
	{
		// Prints attributes for court players only. Bench players are skipped.
		for (int i=0; i<m_courtPlayers.Count; i++)
		{
			Player player = m_courtPlayers[i] as Player;
			player.attributes.printAttributes();
		}
	}

	/// <summary>
	/// NUM_ALLPLAYERS is computed once, when the type is initialized. NUM_BENCHPLAYERS has no
	/// initializer, so it starts at 0 and NUM_ALLPLAYERS starts at 5, and createTeam's bench loop
	/// then makes no players. Changing NUM_BENCHPLAYERS later does not update NUM_ALLPLAYERS.
	/// </summary>
	public static int NUM_COURTPLAYERS = 5;
	public static int NUM_BENCHPLAYERS;
	public static int NUM_ALLPLAYERS = NUM_COURTPLAYERS + NUM_BENCHPLAYERS;
	public static double MAX_PLAYER_SKILL = 165.0;
	/// <summary>
	/// How far short of the opposing basket calculateDunkPoint places the alley-oop receiving
	/// point.
	/// </summary>
	public static double DISTANCE_FOR_ALLEY_OOP = 2.5;
	public BaseTeamVo2 vo;

	/// <summary>
	/// The human side takes its players from the user's lineup, and the other side from the user's
	/// next opponent.
	/// </summary>
	public virtual void init () {
		if(!this.m_isHuman)
			initVo();
		else
			initLineup();
			
	}
	
	public virtual void initOpponent() {
		initVo();
	}
	
	public virtual void refreshPlayer() {
		if(this.m_isHuman) 
			initLineup();
	}
	
	/// <summary>
	/// Builds a PlayerVo for each of up to five court players from the user's lineup cards, in
	/// lineup order. If the lineup has fewer than five cards, the method returns early and the
	/// remaining court players keep their previous vo. When the user has no team data, a default
	/// team record is made so that the colour ids below always have a source. Card skills are
	/// copied at full value with no difficulty scaling. Skill index 0 feeds both 2-point and
	/// 3-point shooting, and index 2 feeds both block and steal.
	/// </summary>
	private void initLineup()
	{
		var game = this.m_match.game;
		UserV2 user = game.user;
		Array lineup = user.lineup;
		if (null != user.teamVo)
		{
			vo = user.teamVo;
		}
		else
		{
			vo = new BaseTeamVo2();
			vo.logoId = 1;
			vo.jerseyId = 1;
			vo.primaryColorId = 4;
			vo.secondaryColorId = 1;
			vo.tacticOffenseId = 1;
			vo.tacticDefenseId = 4;
			vo.teamName = "Velnevia";
			vo.level = 1;
		}
		Array voPlayers = vo.players;
		for(int i = 1;i<=5;i++)
		{
			if(i>lineup.length) return;
			PlayerCard card = lineup[i-1] as PlayerCard;
			PlayerVo playerVo = new PlayerVo();
			playerVo.playerName = card.name;
			playerVo.level = card.level;
			playerVo.tier  = card.tier;
			playerVo.teamNumber = card.jerseyNumber;
			playerVo.expertPosition = card.position;
			playerVo.primaryColorId = vo.primaryColorId;
			playerVo.secondaryColorId = vo.secondaryColorId;
			playerVo.skinId = card.skinColor;
			playerVo.facialId = card.faceType;
			playerVo.hairStyleId = card.hairStyle;
			playerVo.hairColorId = card.hairColor;
			playerVo.rating = card.totalRating;
			
			playerVo.dunk = card.getSkill(1);
			playerVo.shoot2Point = card.getSkill(0);
			playerVo.shoot3Point = card.getSkill(0);
			playerVo.block = card.getSkill(2);
			playerVo.steal = card.getSkill(2);
			playerVo.rebound = card.getSkill(3);
			playerVo.awareness = card.getSkill(5);
			playerVo.speed = card.getSkill(6);
			playerVo.handling = card.getSkill(4);

			playerVo.teamPosition = card.position;
			playerVo.copyToClientData();
			// A card with no gear in a slot gives a null gear entry, because getPlayerGear returns
			// null for a null card.
			playerVo.headGear = getPlayerGear(card.headCard);
			playerVo.armGear = getPlayerGear(card.armsCard);
			playerVo.feetGear = getPlayerGear(card.shoesCard);
			(m_courtPlayers[i-1] as Player).vo = playerVo;
		}	
	}
	
	private void Log (string p_log) {
	}

	/// <summary>
	/// Builds court players from the user's next opponent. It does nothing if no opponent is set,
	/// and it stops early if that opponent has fewer than five player cards. Skills are scaled by
	/// difficulty and the result is truncated to an int. For example, a card skill of 81 becomes 40
	/// on Easy (×0.5), 81 on Normal and 121 on Hard (×1.5). Any other difficulty value leaves the
	/// multiplier at 0, so every scaled skill becomes 0.
	/// </summary>
	private void initVo() {
		vo = m_match.game.user.nextOpponent;
		if(vo == null)
			return;
			
			
		float statMultiplier = 0.0f;
		MatchDifficult difficult = m_match.difficult;
		if(difficult == MatchDifficult.Easy)
			statMultiplier = 0.5f;
		else if (difficult == MatchDifficult.Normal)
			statMultiplier = 1f;
		else if (difficult == MatchDifficult.Hard)
			statMultiplier = 1.5f;
		
		int primaryColorId = vo.primaryColorId;
		int secondaryColorId  = vo.secondaryColorId;
		BaseTeamVo userTeam = m_match.game.user.teamVo;
		// If the opponent's primary colour matches the user's team, the opponent is given a
		// different colour pair for this match. The pair depends on whether the user's primary id
		// is 5. The stored vo is not changed.
		if(userTeam != null && vo.primaryColorId == userTeam.primaryColorId)
		{
			if(userTeam.primaryColorId == 5)
			{
				primaryColorId = 3;
				secondaryColorId = 2;
			}
			else
			{
				primaryColorId = 5;
				secondaryColorId = 6;
			}
		}
		Array voPlayers = vo.players;
		for(int i = 1;i<=5;i++)
		{
			if(i>voPlayers.length) return;	
			PlayerCard card = voPlayers[i-1] as PlayerCard;
			PlayerVo playerVo = new PlayerVo();
			playerVo.playerName = card.name;
			playerVo.level = card.level;
			playerVo.tier  = card.tier;
			playerVo.teamNumber = card.jerseyNumber;
			playerVo.expertPosition = card.position;
			playerVo.primaryColorId = primaryColorId;
			playerVo.secondaryColorId = secondaryColorId;
			playerVo.skinId = card.skinColor;
			playerVo.facialId = card.faceType;
			playerVo.hairStyleId = card.hairStyle;
			playerVo.hairColorId = card.hairColor;
			playerVo.rating = card.totalRating;
			
			playerVo.dunk = (int)(card.getSkill(1) * statMultiplier);
			playerVo.shoot2Point = (int)(card.getSkill(0) * statMultiplier);
			playerVo.shoot3Point = (int)(card.getSkill(0) * statMultiplier);
			playerVo.block = (int)(card.getSkill(2) * statMultiplier);
			playerVo.steal = (int)(card.getSkill(2) * statMultiplier);
			playerVo.rebound = (int)(card.getSkill(3) * statMultiplier);
			playerVo.awareness = (int)(card.getSkill(5) * statMultiplier);
			playerVo.speed = (int)(card.getSkill(6) * statMultiplier);
			playerVo.handling = (int)(card.getSkill(4) * statMultiplier);

			playerVo.teamPosition = card.position;
			playerVo.copyToClientData();
			playerVo.headGear = getPlayerGear(card.headCard);
			playerVo.armGear = getPlayerGear(card.armsCard);
			playerVo.feetGear = getPlayerGear(card.shoesCard);
			(m_courtPlayers[i-1] as Player).vo = playerVo;
		}
	}
	
	/// <summary>
	/// Copies a gear card's id, model, slot and texture into a new GearVo. A null card gives null.
	/// </summary>
	private GearVo getPlayerGear( GearCard p_gearCard )
	{
		if( null == p_gearCard )
			return null;
		
		GearVo vo = new GearVo();
		vo.gearId = p_gearCard.baseId;
		vo.modelId = p_gearCard.gearModel;
		vo.slotId = p_gearCard.subtype;
		vo.texture = p_gearCard.texture;
		
		return vo;
	}

	/// <summary>
	/// Five slots, one for each court index. updatePlay reads and writes m_oldPositions[i] for i
	/// below the court count, so the court list must never hold more than five players.
	/// </summary>
	private void createOldPositions() {
		m_oldPositions = new Array();
		for(int i = 0; i < 5; i++)
			m_oldPositions[i] = new Vector2D();
	}

	/// <summary>
	/// The setter takes any value that System.Convert.ToInt32 accepts. freeThrowTaken counts it
	/// down, and ballShot only starts a rebound once the count reaches 0.
	/// </summary>
	public virtual object freeThrowsAwarded {
		set {
			m_freeThrowsAwarded = System.Convert.ToInt32(value); 
		}
	}

	public virtual int freeThrowsLeft {
		get {
			return m_freeThrowsAwarded;
		}
	}

	public virtual void freeThrowTaken() {
		m_freeThrowsAwarded--;
	}

	public virtual int score {
		get {
			return m_statistics.score; 
		}
		set {
			m_statistics.score = value; 
		}
	}

	/// <summary>
	/// Steers the ball carrier straight to its home location. Every other court player is left to
	/// changePosition.
	/// </summary>
	public virtual void sendEveryoneToHomeLocation() {
		foreach(var a in m_courtPlayers)
		{
			Player player = a as Player;
			if(match.ball.owner == player)
				player.steeringTarget = player.homeLocation;
			else
				player.changePosition();
		}
	}

	public virtual Vector2D determineBestPosition(Array p_positions) {
		return p_positions[0] as Vector2D;
	}

	public virtual void playerArrived(int p_playerPosition) {
	}
	
	/// <summary>
	/// When the ball is gained during a rebound, the rebound is recorded for the receiving player.
	/// !wasOnOffense tells the statistics whether this team was defending when the shot went up.
	/// Gaining the ball then moves the team toward offense.
	/// </summary>
	public virtual void playerHasBall(int p_target) {
		if(controller.state.Equals(Rebound.instance()))
		{
			m_statistics.recordRebound(m_courtPlayers[p_target] as Player, !wasOnOffense);
		}

		changeToOffense();
	}

	/// <summary>
	/// While free throws remain, a shot does not start a rebound, so the shooter's team keeps its
	/// state for the next attempt.
	/// </summary>
	public virtual void ballShot() {
		if( 0 == m_freeThrowsAwarded )
			rebound();
	}

	public virtual void changeToOffense() {
		changeToOffense(false);
	}

	/// <summary>
	/// Does nothing if the team is already on offense. With p_forceOffense false, DriveDown also
	/// counts as being on offense. With true, only the Offense state counts, so a team that is
	/// driving down can still be moved into Offense. In training, the opposing team is not switched
	/// to defense here, because pickOffensiveState sets up the drill states itself.
	/// </summary>
	public virtual void changeToOffense(bool p_forceOffense) {
		if(onOffense(p_forceOffense))
			return;

		m_timeInOffense = 0;
		pickOffensiveState(p_forceOffense);
		if(!m_match.isTraining())
			opposingTeam.changeToDefense();
	}
	
	/// <summary>
	/// In a match, a team leaving Inbound, or whose ball is more than 0.45 of the court width from
	/// the opposing basket by distanceHeurToHoop, first drives down. Otherwise it goes straight to
	/// Offense, and a forced call always does. In training, the away side in 3v3 goes back to
	/// clearing the ball if it was clearing before. The home side either swaps the teams and clears
	/// (3v3) or drops the ball dead and has the opponent inbound a single drill. The away side in
	/// other drill types gets no state change.
	/// </summary>
	private void pickOffensiveState(bool p_forceOffense) {
		if(m_match.isTraining())
		{
			if(!m_isHome)
			{
				if(Match.TRAINING_3V3 == m_match.trainingType)
				{
					if(m_controller.state.Equals(DrillClearBall.instance()) || m_wasOnClear)
						m_controller.changeState(DrillClearBall.instance());
					else
						m_controller.changeState(DrillOffense.instance());
				}
			}else{
				int type = m_match.trainingType;
				if(type == Match.TRAINING_3V3)
				{
					m_match.swapTeams();
					opposingTeam.controller.changeState(Defense.instance());
					m_controller.changeState(DrillClearBall.instance());
				}
				else
				{
					m_match.ball.owner = null;
					m_match.ball.controller.changeState(Loose.instance());
					m_match.ball.verticalVelocity = 0;
					m_match.ball.velocity.zero();
					opposingTeam.controller.changeState(SingleDrillInbound.instance());
				}
			}
		}		
		else
		{
			if(!p_forceOffense)
			{
				if(m_controller.state.Equals(Inbound.instance()) || m_match.ball.distanceHeurToHoop(opposingBasket) > Court.COURT_WIDTH * 0.45f)
				{
					m_controller.changeState(DriveDown.instance());
					return;
				}
			}
			m_controller.changeState(Offense.instance());
		}
	}

	/// <summary>
	/// Skips changeState when the team is already defending, so Defense is not entered again.
	/// </summary>
	public virtual void changeToDefense() {
		if(m_controller.state.Equals(Defense.instance()))
			return;
		
		m_controller.changeState(Defense.instance());
	}

	/// <summary>
	/// Finds the court player nearest the ball by squared distance, using the shared m_cache
	/// vector. The first player always becomes the starting candidate, and ties keep the earlier
	/// player. Returns null if there are no court players.
	/// </summary>
	public virtual Player closestPlayerToBall() {
		double closestSoFar = 0.0;
		double minDistance = 0.0;
		Player closestP = null;
		Vector2D v = m_cache;
		Vector2D l_ballPos = m_match.ball.location;


		foreach(var a in m_courtPlayers){
			Player player = a as Player;
			v.copy(player.position2D);
			v.decrementBy(l_ballPos);
			
			closestSoFar = v.lengthSquared;
			if(closestSoFar < minDistance || closestP == null)
			{
				closestP = player;
				minDistance = closestSoFar;
			}
		}
		
		return closestP;
	}

	/// <summary>
	/// The center jumps for the ball. The value 5 or 10, chosen by wonTipOff, is used both as the
	/// dispatch delay and as the return value, so callers get the same timing the animation message
	/// was given.
	/// </summary>
	public virtual double tipOff() {
		MessageDispatcher d = MessageDispatcher.getInstance();
		Player jumper = courtPlayers[PlayerPositions.CENTER];
		double anim;
		if (wonTipOff)
			anim = 5;
		else
			anim = 10;
		d.dipatch(anim, jumper.id, jumper.id, AnimationMessage.JUMP_BALL, null);
		
		return anim;
	}

	/// <summary>
	/// Setting a receiver also copies its current steering target into m_receivingPosition. The
	/// check uses Unity's object truth test, so a null receiver leaves the old position in place.
	/// </summary>
	public virtual Player receiver {
		get {
			return m_receiver;
		}
		set {
			m_receiver = value;
			if(m_receiver) 
				m_receivingPosition.copy(m_receiver.steeringTarget);
		}
	}
	
	/// <summary>
	/// Needs a receiver and a ball owner. The result lands in m_cache, and the receivingPosition
	/// setter copies it out before m_cache can be reused.
	/// </summary>
	public virtual void calculateInterceptPoint() {
		receivingPosition = receivingPositionForPlayerWithTarget(m_receiver, m_receiver.steeringTarget );
	}	

	/// <summary>
	/// Returns the shared m_cache vector, not a new one. Copy it before calling any other method
	/// that writes m_cache.
	/// </summary>
	public virtual Vector2D receivingPositionForPlayer(Player p_player) {
		Vector2D receivingPosition = m_cache;
		receivingPosition.copy(p_player.steeringTarget);
		return receivingPosition;
	}	

	/// <summary>
	/// Moves the receiver toward the target, but by no more than a quarter of its distance to the
	/// ball owner. For example, with the target 10 units away and the owner 20 units away, the
	/// scale is min(20×0.25, 10) = 5, so the point lies 5 units from the receiver toward the
	/// target. A target closer than that quarter distance is returned unchanged. The result lives
	/// in m_cache.
	/// </summary>
	public virtual Vector2D receivingPositionForPlayerWithTarget(Player p_player, Vector2D p_target) {
		Vector2D receivingPosition = m_cache;
		receivingPosition.copy(p_target);
		receivingPosition.decrementBy(p_player.position2D);
		float scale = receivingPosition.length;
		receivingPosition.normalize();
		float scaleFactor = Vector2D.distance(p_player.position2D, match.ball.owner.position2D);
		scale = Mathf.Min(scaleFactor * 0.25f, scale);
		receivingPosition.scaleBy(scale);
		receivingPosition.incrementBy(p_player.position2D);
		return receivingPosition;
	}	

	/// <summary>
	/// Calls instantMove on court players only. Bench players are not moved.
	/// </summary>
	public virtual void instantMove() {
		Player player = null;
		foreach(var p in m_courtPlayers)
		{
			player = p;
			player.instantMove();
		}
	}

	public virtual bool isHomeTeam() {
		return m_isHome;
	}
	
	/// <summary>
	/// Write-only. The value goes through System.Convert.ToBoolean, and m_isHuman is left as it is.
	/// </summary>
	public virtual object isHome {
		set {
			m_isHome = System.Convert.ToBoolean(value);
		}
	}

	/// <summary>
	/// The setter copies into the existing vector, so references that callers already hold to
	/// m_receivingPosition see the change.
	/// </summary>
	public virtual Vector2D receivingPosition {
		get {
			return m_receivingPosition;
		}
		set {
			m_receivingPosition.copy(value);
		}
	}

	public virtual TeamStateMachine controller {
		get {
			return m_controller;
		}
	}

	public virtual List<Player> allPlayers {
		get {
			return m_allPlayers;
		}
	}

	/// <summary>
	/// The setter replaces the list object. updatePlay, setTrainingTeam and resetTeam change the
	/// list in place, so a list passed in here is changed by them too.
	/// </summary>
	public virtual List<Player> courtPlayers {
		get {
			return m_courtPlayers;
		}
		set {
			m_courtPlayers = value;
		}
	}

	public virtual List<Player> benchPlayers {
		get {
			return m_benchPlayers;
		}
	}

	public virtual Basket teamBasket {
		get {
			return m_teamBasket;
		}
		set {
			m_teamBasket = value;
		}
	}

	public virtual Basket opposingBasket {
		get {
			return m_opposingBasket;
		}
		set {
			m_opposingBasket = value;
		}
	}

	public virtual Team opposingTeam {
		get {
			return m_opposingTeam;
		}
		set {
			m_opposingTeam = value;
		}
	}


    /// <summary>
    /// Makes each player, adds it to the lists and places it on the sideline at y 53. Home court
    /// players go at x = 17 - (i+1)×3, that is 14, 11, 8, 5 and 2. Away court players go at x = 17
    /// + i×3, that is 17, 20, 23, 26 and 29. Court players get position i (0–4). Bench players keep
    /// whatever position Player.construct gives them.
    /// </summary>
    private void createTeam(bool p_isHome) {
        Player player = null;

        //make the court players
        for (int i=0; i<NUM_COURTPLAYERS; i++){
            player = ScriptableObject.CreateInstance(typeof(Player)) as Player;
            player.construct(m_match, this);
            player.position = i;
            m_allPlayers.Add(player);
            m_courtPlayers.Add(player);
            if(p_isHome)
                player.sideLocation.x = 17 - ((i+1) * 3);
            else
            	player.sideLocation.x = 17 + i * 3;
            player.sideLocation.y = 53;
            // The current position is then copied from the home location, so every player starts
            // on the sideline.
            player.homeLocation = player.sideLocation;
            player.position2D.copy(player.homeLocation);
        }

        //Create the bench players
        for (int j=NUM_COURTPLAYERS; j<NUM_ALLPLAYERS; j++){
            player = ScriptableObject.CreateInstance(typeof(Player)) as Player;
            player.construct(m_match, this);
            m_allPlayers.Add(player);
            m_benchPlayers.Add(player);
            if(p_isHome)
                player.sideLocation.x = 17 - ((j+1) * 3);
            else
            	player.sideLocation.x = 17 + j * 3;
            player.sideLocation.y = 53;
            player.homeLocation = player.sideLocation;
            player.position2D.copy(player.homeLocation);
        }
    }

	/// <summary>
	/// Replaces the team data and player data, for example when sides are set for a new match.
	/// p_team must actually be a BaseTeamVo2, or the cast throws. Player vos are assigned in
	/// m_allPlayers order, and the loop stops at whichever list is shorter. reset runs first and
	/// clears statistics and players, and updatePlay then rebuilds the court list from the new vos.
	/// </summary>
	public virtual void updateVo(BaseTeamVo p_team, Array p_players, bool p_isHome) {
		vo = (BaseTeamVo2)p_team;
		m_isHome = p_isHome;
		m_isHuman = p_isHome;
		if(m_isHome){
			this.m_huddlePosition.x = 20;
			this.m_huddlePosition.y = 44;
		}else{
			this.m_huddlePosition.x = 74;
			this.m_huddlePosition.y = 44;
		}
		this.m_offensivePlayName = Localization.getString("TXT_LABEL_BASICOFFENSE");
		this.m_defensivePlayName = GameSettings.instance().getPlayByID(p_team.tacticDefenseId).name;
		reset();
		
		for(int i = 0; i < m_allPlayers.Count; i++)
		{
			if( i >= p_players.length ) break;
			Player player = m_allPlayers[i] as Player;
			player.vo = p_players[i] as PlayerVo;
			player.vo.c_team = p_team;
		}	
		// On the home side this also clears the opponent's flag, so m_opposingTeam must already be
		// set.
		if(m_isHome)
		{
			m_advancedPhaseTime = false;
			m_opposingTeam.advancedPhaseTime = false;
		}
		updatePlay();
	}

	/// <summary>
	/// Rebuilds the court and bench lists from each player's vo.teamPosition, keeping on-screen
	/// positions stable. The current court positions are saved by index into m_oldPositions, and
	/// after sorting, the player now at index i is placed where index i stood before. A
	/// teamPosition of 1–5 puts the player on court at position teamPosition−1, unless that
	/// position is already taken. Position 0, values of 6 and above, duplicates and a missing vo
	/// all go to the bench. For example, two players with teamPosition 3: the first one in
	/// allPlayers order gets court position 2 and the second goes to the bench.
	/// </summary>
	public virtual void updatePlay() {
		this.m_offensivePlayName = Localization.getString("TXT_LABEL_BASICOFFENSE");
		this.m_defensivePlayName = GameSettings.instance().getPlayByID(vo.tacticDefenseId).name;

		int i = 0;
		Vector2D hash;
		for(i = 0; i < m_courtPlayers.Count; i++)
		{
			hash = (m_courtPlayers[i] as Player).position2D;
			(m_oldPositions[i] as Vector2D).copy(hash);
		}

		m_courtPlayers.Clear();
		m_benchPlayers.Clear();
		foreach(var a in allPlayers)
		{
			Player p = a as Player;
			if(p.vo != null)
			{
				if(p.vo.teamPosition != 0)
				{
					p.position = p.vo.teamPosition - 1;
					if(!teamHasPosition(p.position) && p.vo.teamPosition < 6)
						courtPlayers.Add(p);
					else
						benchPlayers.Add(p);
				}
				else
					benchPlayers.Add(p);
			}
			else{
				benchPlayers.Add(p);
			}
		}

		// Sorting by teamPosition makes index 0 the player with teamPosition 1, and so on. Code
		// that indexes m_courtPlayers by PlayerPositions depends on this, as long as all five
		// positions are filled.
		m_courtPlayers.Sort(teamPositionSort);

		for(i = 0; i < m_courtPlayers.Count; i++)
		{
			hash = m_oldPositions[i] as Vector2D;
			(m_courtPlayers[i] as Player).position2D.copy(hash);
			(m_courtPlayers[i] as Player).visible = true;
		}
	}

    /// <summary>
    /// Only acts during training. It keeps the first p_count court players, and hides the rest
    /// along with their buttons before dropping them from the list. For example, with p_count 3 and
    /// five on court, indices 3 and 4 are hidden and removed. The hidden players remain in
    /// m_allPlayers, so update still ticks them.
    /// </summary>
    public virtual void setTrainingTeam(int p_count) {
    	if(m_match.isTraining() && m_courtPlayers.Count > p_count)
    	{
	    	int i;
			for(i = p_count; i < m_courtPlayers.Count; i++)
			{
				Player player = m_courtPlayers[i] as Player;
				player.visible = false;
				foreach(Button button in player.buttons)
					button.visible = false;
			}
			m_courtPlayers.RemoveRange(p_count, m_courtPlayers.Count - p_count);
		}
    }

	/// <summary>
	/// Puts every created player, bench included, back on the court list in creation order. The
	/// list is not sorted by teamPosition here.
	/// </summary>
	public virtual void resetTeam(){
		m_courtPlayers.Clear();
		foreach(var a in m_allPlayers)
		{
			Player b = a as Player;
			m_courtPlayers.Add(b);
		}
	}

	private bool teamHasPosition(int p_position) {
		foreach(var a in courtPlayers)
		{
			if((a as Player).position == p_position)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Compares by vo.teamPosition, so every court player must have a vo when the list is sorted.
	/// updatePlay only puts players with a vo on court.
	/// </summary>
	private int teamPositionSort(Player p_a, Player p_b) {
		return p_a.vo.teamPosition - p_b.vo.teamPosition;
	}

	/// <summary>
	/// Team-level controllers run before the players. Players then run in m_allPlayers order, so
	/// bench and hidden players are updated too.
	/// </summary>
	public virtual void update(double p_alpha, double p_gameTime) {
		int p;
		int listSize;
		Player player = null;

		m_controller.update(p_alpha);
		m_playController.update(p_alpha);
		m_phaseController.update(p_alpha);
		listSize = m_allPlayers.Count;
		for(p = 0; p < listSize; p++)
		{
			player = m_allPlayers[p];
			player.update(p_alpha, p_gameTime);
		}

	}

	public virtual void updateButtonText() {
		foreach(var a in m_courtPlayers)
			(a as Player).updateButtonText(0);
	}

	public virtual Match match {
		get {
			return m_match;
		}
	}

	public virtual bool isHuman {
		get {
			return m_isHuman;
		}
	}

	/// <summary>
	/// After this call the player lists are null, so no other member that walks them may be called.
	/// Statistics and controllers are left as they are.
	/// </summary>
	public virtual void release() {
		m_match = null;
		foreach(var a in m_allPlayers)
			(a as Player).release();
		m_allPlayers = null;
		m_benchPlayers = null;
		m_courtPlayers = null;
	}
	
	public virtual TeamStatistics statistics {
		get {
			return m_statistics;
		}
	}

	/// <summary>
	/// Counts both Offense and DriveDown as offense. See onOffense(bool) for the forced form.
	/// </summary>
	public virtual bool onOffense() {
		return onOffense(false);
	}

	public virtual bool onOffense(bool p_forceOffense) {
		bool result;
		if(p_forceOffense)
		{
			result = m_controller.state.Equals(Offense.instance());
		}else{
			result = m_controller.state.Equals(Offense.instance());
			if(!result)
			{
				result = m_controller.state.Equals(DriveDown.instance());
			}
		}

		return result;
	}

	/// <summary>
	/// True in any of the three single-drill offensive states.
	/// </summary>
	public virtual bool onDrillOffense() {
		bool result = m_controller.state.Equals(SingleDrillToCircle.instance());
		if(!result)
			result = m_controller.state.Equals(SingleDrillOffense.instance());
			
		if(!result)
			result = m_controller.state.Equals(SingleDrillDoAction.instance());
			
		return result;
	}

	public virtual bool isClearingBall() {
		return m_controller.state.Equals(DrillClearBall.instance());
	}

	public virtual Vector2D huddlePosition {
		get {
			return m_huddlePosition;
		}
	}

	public virtual bool willWalk {
		get {
			return m_willWalk;
		}
		set {
			m_willWalk = value;
		}
	}

	public virtual bool fastBreak {
		get {
			return m_fastBreak;
		}
		set {
			m_fastBreak = value;
		}
	}
	
	public virtual PlayController playController {
		get {
			return m_playController;
		}
		set {
			m_playController = value;
		}
	}
	
	public virtual PhaseController phaseController {
		get {
			return m_phaseController;
		}
		set {
			m_phaseController = value;
		}
	}

	public virtual string offensivePlayName {
		get {
			return m_offensivePlayName;
		}
		set {
			m_offensivePlayName = value;
		}
	}
	
	public virtual string defensivePlayName {
		get {
			return m_defensivePlayName;
		}
		set {
			m_defensivePlayName = value;
		}
	}
	
	/// <summary>
	/// updateVo clears this on both teams when the home side is set up.
	/// </summary>
	public virtual bool advancedPhaseTime {
		get {
			return m_advancedPhaseTime;
		}
		set {
			m_advancedPhaseTime = value;
		}
	}

	public virtual bool canTakeRebound {
		get {
			return m_canTakeRebound;
		}
		set {
			m_canTakeRebound = value;
		}
	}

	public virtual bool wasOnOffense {
		get {
			return m_wasOnOffense;
		}
		set {
			m_wasOnOffense = value;
		}
	}

	public virtual bool wasOnClear {
		get {
			return m_wasOnClear;
		}
		set {
			m_wasOnClear = value;
		}
	}

	public virtual bool canRollForRebound {
		get {
			return m_canRollForRebound;
		}
		set {
			m_canRollForRebound = value;
		}
	}

	public virtual int AIPasses {
		get {
			return m_AIPasses;
		}
		set {
			m_AIPasses = value;
		}
	}

	public virtual ActiveChoice activeChoice {
		get {
			return m_activeChoice;
		}
		set {
			m_activeChoice = value;
		}
	}

	/// <summary>
	/// Raised by addHoldBall and cleared only by resetHoldBall.
	/// </summary>
	public virtual int holdBallCount {
		get {
			return m_holdBallCount;
		}
	}

	public virtual void addHoldBall() {
		m_holdBallCount++;
	}

	public virtual void resetHoldBall() {
		m_holdBallCount = 0;
	}

	//Used to do things at the start of each match period
	public virtual void setupForPeriod(){
		int period = m_match.period;
		if(period == Match.FIRST_PERIOD)
		{
			if(isHuman) 
				m_controller.changeState(TipOff.instance());
			else
				m_controller.changeState(TipOff.instance());
		}
		else if(period >= Match.OVERTIME_PERIOD)
		{
			if(isHuman)
				m_controller.changeState(TipOff.instance());
			else
				m_controller.changeState(TipOff.instance());
		}
		else
		{
			if(m_match.firstPossessionTeam == this)
				m_controller.changeState(Defense.instance());
			else{
				m_controller.changeState(Inbound.instance());
				m_match.ball.location.copy((m_courtPlayers[PlayerPositions.SMALL_FORWARD] as Player).position2D);
				m_match.ball.owner = m_courtPlayers[PlayerPositions.SMALL_FORWARD] as Player;
				m_match.ball.height = Ball.GROUND_HEIGHT;

			}
		}	
		
		// Each court player runs its own period setup after the team state is chosen.
		foreach(var a in m_courtPlayers)
			(a as Player).setupForPeriod();
	}
	
	public virtual void changeToFreeThrowOffense() {
		
	}
	
	public virtual void changeToFreeThrowDefense() {
		
	}
	
	public virtual void sendEveryoneToGuardLocation() {
		Player lp;
		foreach(var a in m_courtPlayers)
		{
			lp = a as Player;
			lp.normalSpeed();
			lp.actionController.changeState(DefensePosition.instance());
		}
	}
	
	/// <summary>
	/// When the human side acts on offense, the AI defense reacts first, through
	/// issueAIDefenseAction on the opposing team, and only then does the human's action run.
	/// </summary>
	public virtual void buttonClicked(Player p_player, string p_text) {
		m_match.buttonPressed();
		if(p_player.team.isHuman && p_player.team.onOffense())
			opposingTeam.issueAIDefenseAction();
		executeButtonAction(p_player, p_text);
	}
	
	/// <summary>
	/// Maps a button label to a player action. Comparisons use string equality, and only the first
	/// matching label runs. Most ball actions check hasBall. Pass, alley-oop and fast-break passes
	/// instead need a current ball owner to act as passer. Give-and-go and kickout/post only pass
	/// when the team is in the Offense state itself, not DriveDown, although kickout/post still
	/// uses up the skill either way.
	/// </summary>
	public virtual void executeButtonAction(Player p_player, string p_text) {
		if(p_text == Button.SHOOT_THREE)
		{
			if(p_player.hasBall()) {
				p_player.repositionForThree = true;
				p_player.moveAndShoot();
				p_player.skills.useShoot3Pointer();
			}
		}
		else if(p_text == Button.GIVE_AND_GO)
		{
			// Give-and-go starts at phase 1 and remembers the passer, so the pass can come back to
			// it later.
			Player passer = match.ball.owner;
			if(onOffense(true))
			{
				giveAndGoPhase = 1;
				giveAndGoPlayer = passer;
				passer.passTo(p_player);
				passer.shouldGiveAndGo = true;
				p_player.skills.useGiveAndGo();
			}
		}
		else if(p_text == Button.KICKOUT || p_text == Button.POST)
		{
			if(p_text == Button.KICKOUT)
				p_player.skills.useKickout();
			else
				p_player.skills.usePost();
			Player passer = match.ball.owner;
			if(onOffense(true))
				passer.kickoutTo(p_player);
		}
		else if(p_text == Button.PICK)
		{
			// Pick needs a ball owner, since dribbleIdle is called on it without a check.
			Player passer = match.ball.owner;
			pickPlayer = p_player.pickPlayer;
			pickSetter = p_player;
			pickPhase = 1; //setter sets the pick
			passer.dribbleIdle();//makes the ball move with the passer
			p_player.setPick(pickPlayer);//sends the pick player to set the pick
			p_player.skills.usePick();
		}
		else if(p_text == Button.CHEAT)
		{
			p_player.cheat();
		}
		else if(p_text == Button.FAKE_SHOT)
		{
			if(p_player.hasBall()) 
				p_player.fakeShot();
		}
		else if(p_text == Button.SHOOT)
		{
			if(p_player.hasBall())
				p_player.shoot();
		}
		else if(p_text == Button.LAYUP)
		{
			// If the skill check fails, the player shoots instead of doing a layup.
			if(p_player.hasBall())
				if(p_player.skills.canLayup(p_player))
				{
					p_player.layup();
					p_player.skills.useLayup();
				}
				else{
					Debug.Log("layup happened against all odds");
					p_player.shoot();
				}
		}
		else if(p_text == Button.CLEAR)
		{
			if(p_player.hasBall())
				p_player.clearBall();
		}
		else if(p_text == Button.DUNK)
		{
			if(p_player.hasBall())
			{
				// useDunk is only true during the dunk call itself, so it must be read inside dunk
				// and not later.
				p_player.useDunk = true;
				p_player.dunk();
				p_player.useDunk = false;
			}
		}
		else if(p_text == Button.ALLEYOOP)
		{
			Player passer2 = match.ball.owner;
			if(passer2)
				passer2.alleyOopTo(p_player);
		}
		else if(p_text == Button.PASS)
		{
			Player passer3 = match.ball.owner;
			if(passer3)
				passer3.passTo(p_player);
		}
		else if(p_text == Button.DRIVE)
		{
			p_player.drive();
		}
		else if(p_text == Button.DEFEND)
		{
			p_player.defend();
		}
		else if(p_text == Button.FAST_BREAK)
		{
			// The fast-break skill is used before anything else. If the clicked player has no
			// ball, it is passed to them and usedFastBreakPass is recorded. Without a ball owner,
			// nothing more happens.
			p_player.skills.useFastBreak();
			if(!p_player.hasBall())
			{
				Player passer4 = match.ball.owner;
				if(passer4)
				{
					usedFastBreakPass = true;
					passer4.passTo(p_player);
					p_player.shouldFastBreak = true;
				}
			}
			else
				p_player.shouldFastBreak = true;
		}
		else if(p_text == Button.DOUBLE_UP)
		{
			useDoubleUp(p_player);
		}
		else if(p_text == Button.STEAL)
		{
			MessageDispatcher.getInstance().dipatch(0, p_player.id, p_player.id, AnimationMessage.STEAL_BALL_STATE, null);
			p_player.skills.useSteal();
		}
		else if(p_text == Button.BLOCK)
		{
			Player owner = null;
			owner = m_match.ball.owner;
			//blocking automatically is not allowed during a fakeshot/fadeaway by offense
			if(owner && owner.actionController.nextState != FakeShot.instance() &&
					owner.actionController.nextState != Fadeaway.instance() )
			{
				MessageDispatcher.getInstance().dipatch(0, p_player.id, p_player.id, AnimationMessage.BLOCK_BALL_STATE, null);
				p_player.skills.useBlock();
			}
		}
	}
	
	/// <summary>
	/// Nearest opposing court player by squared distance, with ties keeping the earlier one.
	/// Returns null when the opposing court is empty.
	/// </summary>
	public virtual Player closestDefender(Player p_player) {
		Player closestP = null;
		double minDistance = 0.0;
		foreach(var a in m_opposingTeam.courtPlayers)
		{
			Player player = a as Player;
			double closestSoFar = Vector2D.distanceSquared(player.position2D, p_player.position2D);
			if (null == closestP || closestSoFar < minDistance)
			{
				minDistance = closestSoFar;
				closestP = player;
			}
		}
		return closestP;
	}
	
	/// <summary>
	/// Same search as closestDefender, but only players whose skills allow a steal can become the
	/// candidate. Returns null if none can.
	/// </summary>
	public virtual Player closestStealingDefender(Player p_player) {
		Player closestP = null;
		double minDistance = 0.0;
		foreach(var a in m_opposingTeam.courtPlayers)
		{
			Player player = a as Player;
			double closestSoFar = Vector2D.distanceSquared(player.position2D, p_player.position2D);
			if (null == closestP || closestSoFar < minDistance)
				if(player.skills.canSteal(player))
				{
					minDistance = closestSoFar;
					closestP = player;
				}
		}
		return closestP;
	}
	
	/// <summary>
	/// Places the receiving point on the line from the receiver's start location to the opposing
	/// basket, DISTANCE_FOR_ALLEY_OOP short of the basket. For example, if the start is 12.5 units
	/// away, the point is 10 units along the line, 2.5 from the basket. If the start is closer than
	/// 2.5, the negative scale puts the point on the far side of the start, away from the basket.
	/// </summary>
	public virtual void calculateDunkPoint() {
		Vector2D tempPoint = new Vector2D(0,0);
		double dist = 0;
		tempPoint.copy(opposingBasket.location);
		tempPoint.decrementBy(receiver.startLocation);
		dist = tempPoint.length;
		tempPoint.normalize();
		tempPoint.scaleBy((float)(dist - DISTANCE_FOR_ALLEY_OOP));
		tempPoint.incrementBy(receiver.startLocation);
		m_receivingPosition.copy(tempPoint);
	}

	public virtual bool inHuddle() {
		return m_controller.state.Equals(TeamHuddle.instance());
	}
	
	/// <summary>
	/// Measures the squared distance from each court player to the ball into m_playerDistances.
	/// Slots past the court count get Mathf.Infinity so the comparer always sees five values.
	/// m_playerRankings is then sorted in place by DistanceSorter, and court players are sent to
	/// race in that order until getRacersForAggressiveness of them are actually racing or every
	/// court player has been tried.
	/// </summary>
	public virtual void sendClosestPlayersToRace() {
		Vector2D tempVector = m_cache;
		Vector2D ballPosition = m_match.ball.location;
		int playerCount = m_courtPlayers.Count;
		if(0 == playerCount) return;
		int i = 0;
		for(i = 0; i < 5; i++)
			if( i < playerCount )
			{
				Player tp = m_courtPlayers[i] as Player;
				tempVector.copy(tp.position2D);
				tempVector.decrementBy(ballPosition);
				m_playerDistances[i] = tempVector.lengthSquared;
			}
			else
				m_playerDistances[i] = Mathf.Infinity;

		DistanceSorter comparer = new DistanceSorter(m_playerDistances);
		// m_playerRankings keeps its order between calls. It is a permutation of 0–4 that each
		// sort rearranges again.
		System.Array.Sort(m_playerRankings, comparer);
		int testing = 0;
		int raceLimit = getRacersForAggressiveness();
		i = 0;
		Player player;
		do{
			player = m_courtPlayers[m_playerRankings[i]];
			player.changeToRace();
			if(player.isRacing())
				testing++;
			
			i++;
		}while(testing != raceLimit && i != playerCount); 
		// A team that was on offense also sends some players back to defend. Court indices 0 and 1
		// are sent if they rank fourth or lower (ranking index above 2) and are not rebounding. If
		// fewer than two went back, every player ranked third or lower who is not rebounding is
		// sent too.
		if(wasOnOffense)
		{
			int defendCount = 0;
			int zeroIndex = System.Array.IndexOf(m_playerRankings, 0);
			int oneIndex = System.Array.IndexOf(m_playerRankings, 1);
			if(zeroIndex > 2 && !m_courtPlayers[0].isReboundAction())
			{
				player = m_courtPlayers[0];
				sendToDefend(player);
				defendCount++;
			}
			if(oneIndex > 2 && !m_courtPlayers[1].isReboundAction())
			{
				player = m_courtPlayers[1];
				sendToDefend(player);
				defendCount++;
			}
			if(defendCount < 2)
			{
				for(i = 2; i < m_courtPlayers.Count; i++)
				{
					player = m_courtPlayers[m_playerRankings[i]];
					if(!player.isReboundAction())
					{
						sendToDefend(player);
						defendCount++;
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Ranks court players by horizontal distance |x − ball x| from the ball and sends players back
	/// to defend. Court indices 0 and 1 go when they rank fourth or fifth. For example, distances
	/// 30, 2, 5, 8, 1 for indices 0–4 can place index 0 last, so it is sent back while index 1
	/// stays. If fewer than two were sent, players ranked third or lower go as well, except indices
	/// 0 and 1, which the first check already covered.
	/// </summary>
	public virtual void sendBackDefenders()
	{
		Player receivingInterceptor = null;
		Vector2D tempVector = m_cache;
		Vector2D ballPosition = m_match.ball.location;
		int playerCount = m_courtPlayers.Count;
		if(0 == playerCount) return;
		int i = 0;
		for(i = 0; i < 5; i++)
			if( i < playerCount )
			{
				Player tp = m_courtPlayers[i] as Player;
				float d = tp.position2D.x - ballPosition.x;
				d = Mathf.Abs(d);
				m_playerDistances[i] = d;
			}
			else
				m_playerDistances[i] = Mathf.Infinity;

		DistanceSorter comparer = new DistanceSorter(m_playerDistances);
		System.Array.Sort(m_playerRankings, comparer);
		int defendCount = 0;
		int zeroIndex = System.Array.IndexOf(m_playerRankings, 0);
		int oneIndex = System.Array.IndexOf(m_playerRankings, 1);
		if(zeroIndex > 2)
		{
			receivingInterceptor = m_courtPlayers[0];
			sendToDefend(receivingInterceptor);
			defendCount++;
		}
		if(oneIndex > 2)
		{
			receivingInterceptor = m_courtPlayers[1];
			sendToDefend(receivingInterceptor);
			defendCount++;
		}
		if(defendCount < 2)
		{
			for(i = 2; i < m_courtPlayers.Count; i++)
			{
				receivingInterceptor = m_courtPlayers[m_playerRankings[i]];
				if(m_playerRankings[i] < 2)
					continue;
				sendToDefend(receivingInterceptor);
				defendCount++;
			}	
		}

	}

	/// <summary>
	/// Puts the player on its defensive play spot and makes it look at the ball. If the player is
	/// closer to its own basket, by its heuristic, than the ball's horizontal distance to that
	/// basket, it backpedals. Otherwise it changes position normally. A racing player keeps racing.
	/// </summary>
	public virtual void sendToDefend(Player p_player)
	{
		m_playController.advancePlayerToPlayPosition(p_player , m_defensivePlayName, 0);
		p_player.steeringTarget = p_player.homeLocation;
		Vector2D target = p_player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
		target.copy(p_player.match.ball.location);
		float dist = m_match.ball.location.x - teamBasket.location.x;
		dist = Mathf.Abs(dist);
		if(!p_player.isRacing())
		{
			if(p_player.distanceToGoalHeuristic(teamBasket) < dist)
				p_player.changePositionRunBackwards();
			else
				p_player.changePosition();
		}
	}

	/// <summary>
	/// Aggressiveness below 4 sends two racers, and 4 or more sends three. reset sets
	/// aggressiveness to 3, so the default is two.
	/// </summary>
	public virtual int getRacersForAggressiveness() {
		int level = m_playController.aggressiveness;
		return (level < 4)? 2 : 3;
	}

	/// <summary>
	/// Works like sendClosestPlayersToRace, but measures to where the ball is headed (ball.target)
	/// and limits training to one rebounder. Players who are shooting, falling back or in a
	/// man-to-man block are passed over without counting toward the limit, so the loop can stop
	/// short of the limit once every court player has been tried.
	/// </summary>
	public virtual void sendClosestPlayersToRebound() {
		Vector2D tempVector = m_cache;
		Vector2D ballPosition = m_match.ball.target;
		int playerCount = m_courtPlayers.Count;
		if(0 == playerCount) return;
		int i = 0;
		for(i = 0; i < 5; i++)
			if( i < playerCount )
			{
				Player tp = m_courtPlayers[i] as Player;
				tempVector.copy(tp.position2D);
				tempVector.decrementBy(ballPosition);
				m_playerDistances[i] = tempVector.lengthSquared;
			}
			else
				m_playerDistances[i] = Mathf.Infinity;

		DistanceSorter comparer = new DistanceSorter(m_playerDistances);
		System.Array.Sort(m_playerRankings, comparer);
		int testing = 0;
		int raceLimit = getRacersForAggressiveness();
		if(m_match.isTraining())
			raceLimit = 1;
		i = 0;
		do{
			Player player = m_courtPlayers[m_playerRankings[i]];
			if(player.isShooting() || player.actionController.state == FallBack.instance() 
				|| player.actionController.state == ManToManBlock.instance()) //don't include the shootingplayer in the rebound race.
			{
			}
			else
			{
				player.changeToRebound();
				testing++;
			}

			i++;
		}while(testing != raceLimit && i != playerCount); 
	}

	/// <summary>
	/// Compares this team's position with the defense's. If the ball is nearer the hoop than every
	/// defender, or the carrier is defended with coverage of 2 or less, the result is 2. Otherwise
	/// the summed heuristic distances decide. For example, offense 100 against defense 90 gives 1,
	/// since 100 is below 90+15, and offense 110 gives 0. A ball owner is needed when the first
	/// test fails.
	/// </summary>
	public virtual double calculateAdvantage()
	{
		// 0 = fast break, 1 = mid break, 2 = half court
		int offDist = (int)match.ball.distanceHeurToHoop(opposingBasket);
		double defDist = closestDistH(opposingTeam.courtPlayers);
		double adv;
		Player ball_owner = m_match.ball.owner;
		if(offDist < defDist)
			adv = 2;
		else
		{
			ball_owner.calculateCoverage(false);
			if(ball_owner.isDefended() && ball_owner.coverage <= 2)
				adv = 2;
			else 
			{
				double offcount = combinedDistH(m_courtPlayers);
				double defcount = combinedDistH(opposingTeam.courtPlayers);
				if(offcount < defcount)
					adv = 2;
				else if(offcount < defcount + 15)
					adv = 1;
				else
					adv = 0;
			}
		}
		return adv;

	}
	
	/// <summary>
	/// Starts from Court.COURT_WIDTH, so an empty list, or distances all larger than that, returns
	/// COURT_WIDTH.
	/// </summary>
	public virtual double closestDistH(List<Player> l_team)
	{
		double min = Court.COURT_WIDTH;
		foreach(var a in l_team)
		{
			Player player = a as Player;
			double hval = player.distanceToGoalHeuristic(opposingBasket);
			if(min > hval)
				min = hval;
		}
		return min;  
	}
	
	public virtual double combinedDistH(List<Player> l_team)
	{
		double sum = 0;
		foreach(var a in l_team)
		{
			Player player = a as Player;
			sum += player.distanceToGoalHeuristic(opposingBasket);
		}
		return sum;
	}

	/// <summary>
	/// Writes into p_result the average of the ball location counted p_ballShares times and each
	/// court player's position. For example, ball x 10 with 2 shares and five players whose x
	/// values add up to 50 gives (20+50)/7 = 10. With no match or ball, the ball adds nothing but
	/// its shares still count in the divisor. If the total count is 0, the sum is left undivided.
	/// </summary>
	public virtual void centerOfMass(Vector2D p_result, int p_ballShares) {
		if(null == p_result)
			return;

		if(null == m_match || null == m_match.ball)
		{
			p_result.x = 0;
			p_result.y = 0;
		}else{
			p_result.x = m_match.ball.location.x * p_ballShares;
			p_result.y = m_match.ball.location.y * p_ballShares;
		}
		foreach(var a in m_courtPlayers)
		{
			Player p = a as Player;
			p_result.x = p_result.x + p.position2D.x;
			p_result.y = p_result.y + p.position2D.y;
	
		}

		int totalPts = p_ballShares + m_courtPlayers.Count;
		if(totalPts > 0)
		{
			p_result.x = p_result.x / totalPts;
		  	p_result.y = p_result.y / totalPts;
		}
	}
	
	public virtual bool racing()
	{
		return m_controller.state.Equals(LooseBall.instance());
	}

	/// <summary>
	/// During the Setup and Inbound plays, the label shown is the chosen offensive play rather than
	/// the play controller's own name.
	/// </summary>
	public virtual string currentPlay() {
		if(m_playController == null)
			return string.Empty;
		else if(m_playController.playName() == "Setup" || m_playController.playName() == "Inbound")
			return m_offensivePlayName; 
		else 
			return m_playController.playName();
	}

	public virtual bool isDrivingDown() {
		return m_controller.state.Equals(DriveDown.instance());
	}

	/// <summary>
	/// Collects opposing court players within p_distance of p_player who are either very close or
	/// inside a cone of p_angleRadians facing the opposing basket. The 9 limit is compared with
	/// squared distance, so an opponent 2 units away (squared distance 4) is kept whatever its
	/// angle. The returned list is the shared m_filteredPlayers, which the next call or
	/// opponentsOnPath clears.
	/// </summary>
	public virtual List<Player> opponentsInFrontOfPlayer(Player p_player,  double p_distance, double p_angleRadians)
	{
		double interceptRange = 9;		//opponents are in intercept range if they're 9 feet or closer to this player

		List<Player> filteredOpponents = m_filteredPlayers;
		filteredOpponents.Clear();
		Vector2D tv = p_player.cache;
		tv.copy(p_player.team.opposingBasket.location ); //basket of offense.
		tv.decrementBy(p_player.position2D);
		tv.normalize();
		Vector2D facingDir = tv;
		Vector2D pos = p_player.position2D;
		double kickRange = p_distance * p_distance;
		//-start by examining the angles.	
		double facingRadians = Mathf.Atan2(facingDir.y, facingDir.x);
		double lowerAngle = facingRadians - (p_angleRadians*0.5 );
		double upperAngle = facingRadians + (p_angleRadians*0.5 );
		foreach(var a in m_opposingTeam.courtPlayers)
		{
			Player player = a as Player;
			Vector2D tv2 = m_cache;
			tv2.copy(player.position2D );
			tv2.decrementBy(pos);
			double checkDist = tv2.lengthSquared;
			double angleToPlayer;
			if(checkDist > kickRange)
				continue;
			else if (checkDist < interceptRange)
				filteredOpponents.Add(player);
			else{
				angleToPlayer = Mathf.Atan2(tv2.y, tv2.x);
				if(angleBetweenAngles(angleToPlayer, lowerAngle, upperAngle))
					filteredOpponents.Add(player); 
			}
		} 

		return filteredOpponents;
	}
	
	/// <summary>
	/// Tests whether an angle lies in [lower, upper] when the range may cross ±π. If upper is above
	/// π it is wrapped down, and the excluded band becomes the gap between the wrapped upper and
	/// lower. For example, lower 2.5 and upper 3.5 wrap to upper −2.78: an angle of −3.0 passes,
	/// and 0 fails because it is below 2.5 and above −2.78. Ranges that pass below −π are handled
	/// the same way.
	/// </summary>
	private bool angleBetweenAngles(double p_angleToPlayer, double p_lowerAngle, double p_upperAngle)
	{
		double makeSignificant = 3.1415927f;
		if(p_upperAngle > makeSignificant)
		{
			p_upperAngle -= (makeSignificant*2);
			if (p_angleToPlayer < p_lowerAngle && p_angleToPlayer > p_upperAngle)
				return false;
		}
		else if (p_lowerAngle < -makeSignificant)
		{
			p_lowerAngle += (makeSignificant*2);
			if (p_angleToPlayer < p_lowerAngle && p_angleToPlayer > p_upperAngle)
				return false;
		}
		else{
			if (p_angleToPlayer < p_lowerAngle || p_angleToPlayer > p_upperAngle)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Keeps opposing court players whose perpendicular distance to the segment from p_start to
	/// p_end is p_distance or less. The first opponent's Line object is used as scratch, and its
	/// endpoints are overwritten. The result shares m_filteredPlayers with
	/// opponentsInFrontOfPlayer.
	/// </summary>
	public virtual List<Player> opponentsOnPath(Vector2D p_start, Vector2D p_end, double p_distance) {
		List<Player> filteredOpponents = m_filteredPlayers;
		filteredOpponents.Clear();
		Line tempLine = null;
		foreach(var a in opposingTeam.courtPlayers)
		{
			Player player = a as Player;
			if(tempLine == null)
			{
				tempLine = player.line;
				tempLine.p1 = p_start;
				tempLine.p2 = p_end;
			}
			double perpDistance = tempLine.perpendicularDistanceToPoint(player.position2D);
			//makes sure it isn't past the segment and isn't negative
			if(perpDistance > p_distance || perpDistance == -1)
				continue;
			else
				filteredOpponents.Add(player);
		} 

		return filteredOpponents;
	}

	public virtual void changeToInbound()
	{
		controller.changeState(Inbound.instance());
	}
	
	/// <summary>
	/// Refreshes each teammate's target score, then returns the non-owner with the highest parsed
	/// TARGET_VALUE. The first teammate seen starts as the best, and ties keep the earlier one. If
	/// a player has no value, the last parsed value carries over to it. Returns null only when no
	/// court player other than the owner exists.
	/// </summary>
	public virtual Player bestPassTarget() {
		double currMinVal = 0.0;
		double testVal = 0.0;
		List<int> bestCourtPlayers = null;
		Player bestP = null;
		Player disp = null;
		Player my = match.ball.owner;
		Player p = null;
		foreach(var a in courtPlayers)
		{
			p = a as Player;
			if (p != my)
			{
				p.determineTargetScore();
				testVal = double.Parse(p.getProperty(PlayerProperties.TARGET_VALUE) as string);
			}
		}
		double min1 = 0.0;
		foreach(var a in courtPlayers)
		{
			p = a as Player;
			if(p.getProperty(PlayerProperties.TARGET_VALUE) as string != null)
				min1 = double.Parse(p.getProperty(PlayerProperties.TARGET_VALUE) as string);
			if(p != my)
				if(bestP == null || min1 > currMinVal)
				{
					bestP = p;
					currMinVal = min1;
				}	
		}
		return bestP;
	}
	
	/// <summary>
	/// Like closestDefender, but skips a defender already guarding p_player. It also skips a
	/// defender in the same position as p_player unless that defender has some defense target.
	/// </summary>
	public virtual Player closestDefenderNotDefending(Player p_player)
	{
		Player closestP = null;
		double minDistance = 0.0;
		foreach(var a in m_opposingTeam.courtPlayers)
		{
			Player player = a as Player;
			double closestSoFar = Vector2D.distanceSquared(player.position2D, p_player.position2D);
			if (null == closestP || closestSoFar < minDistance)
				if(player.defenseTarget != p_player)
					if( (player.position != p_player.position) || (player.position == p_player.position && player.defenseTarget != null) )
					{
						minDistance = closestSoFar;
						closestP = player;
					}
		}
		return closestP;
	}

	/// <summary>
	/// Clears statistics, gives every player back to this team and resets it, then restores 3
	/// time-outs and default aggressiveness 3. updateVo relies on this before assigning new player
	/// data.
	/// </summary>
	public virtual void reset() 
	{
		m_statistics.reset();
		foreach(var a in allPlayers)
		{
			Player player = a as Player;
			player.team = this;
			player.reset();
		}
		m_timeOutsLeft = 3;
		activeChoice.isGesture = false;
		aggressiveness = 3;//just a default
	}

	public virtual void useTimeOut() {
		m_timeOutsLeft--;
	}

	public virtual bool hasTimeOuts() {
		return m_timeOutsLeft > 0;
	}
	
	public virtual void changeToThrowin() {
		controller.changeState(TeamThrowIn.instance());
	}
	
	/// <summary>
	/// Finds a teammate to swap marks with the caller. The line runs from the caller's assignment
	/// to the basket it attacks. Teammates beyond the segment (distance −1) are skipped. The first
	/// remaining teammate becomes the default even if falling, and later ones replace it only when
	/// nearer the target and not falling.
	/// </summary>
	public virtual void rotateDefense(Player p_callingPlayer) {
		Player target = p_callingPlayer.defenseTarget;
		Line l = target.line;
		l.p1 = target.position2D;
		l.p2 = target.team.opposingBasket.location;
		double minDist = 0.0;
		Player swapPlayer = null;
		foreach(var a in m_courtPlayers)
		{
			Player player = a as Player;
			if(player == p_callingPlayer)
				continue;
			double perpDistance = l.perpendicularDistanceToPoint(player.position2D);
			if(perpDistance == -1) //means perpendicular to segment --- don't consider
			{
				continue;
			}
			double distToTarg = player.distanceToPlayer(target);
			if(swapPlayer == null)
			{
				swapPlayer = player;
				minDist = distToTarg;
			}
			if(distToTarg < minDist && !player.isFalling())
			{
				swapPlayer = player;
				minDist = distToTarg;
			}
		}
		if(swapPlayer != null)
			swapDefenseTargets(p_callingPlayer, swapPlayer);
	}
	
	/// <summary>
	/// The original target of A is saved first, so B still receives it after A's target has
	/// changed. Each side only changes if its own defenseTargetNotDriving check passes, so a swap
	/// can be one-sided.
	/// </summary>
	public virtual void swapDefenseTargets(Player p_playerA, Player p_playerB) {
		Player dT = p_playerA.defenseTarget;
		if(p_playerA.defenseTargetNotDriving())
			p_playerA.defenseTarget = p_playerB.defenseTarget;
		if(p_playerB.defenseTargetNotDriving())
			p_playerB.defenseTarget = dT;
	}

	/// <summary>
	/// Type 1 sets the offensive play by id, type 2 sets the defensive play, and any other value
	/// keeps the first listed play for both. The side not chosen always falls back to the first
	/// play in its list.
	/// </summary>
	public virtual void setPlaysWithID(int p_playId, int p_playType) {
		int OFFENSIVE_PLAY_TYPE = 1;
		int DEFENSIVE_PLAY_TYPE = 2;

		if(p_playType == OFFENSIVE_PLAY_TYPE)
		{
			m_offensivePlayName = (GameSettings.instance().getPlayByID(p_playId) as Play).name;
			m_defensivePlayName = (GameSettings.instance().getDefensivePlays()[0] as Play).name;
		}else if(p_playType == DEFENSIVE_PLAY_TYPE)
		{
			m_offensivePlayName = (GameSettings.instance().getOffensivePlays()[0] as Play).name;
			m_defensivePlayName = (GameSettings.instance().getPlayByID(p_playId) as Play).name;
		}else{
			m_offensivePlayName = (GameSettings.instance().getOffensivePlays()[0] as Play).name;
			m_defensivePlayName = (GameSettings.instance().getDefensivePlays()[0] as Play).name;
		}
	}

	/// <summary>
	/// Turns the current play into a stats index: offensive play id + 1, defensive play id + 4, or
	/// −1 for an AI team. For example, offensive id 0 gives 1, and defensive id 0 gives 4.
	/// </summary>
	public virtual void updateStats(bool p_offense) {
		int p_playsDex;
		if(p_offense)
			p_playsDex = GameSettings.instance().getPlayByName(m_offensivePlayName).id + 1;
		else
			p_playsDex = GameSettings.instance().getPlayByName(m_defensivePlayName).id + 4;
		if(!m_isHuman)
			p_playsDex = -1;

		foreach(var a in m_courtPlayers)
			(a as Player).updateStats(p_playsDex);
	}

	public virtual void advancePlayerToPlay(Player p_player, string p_playName) {
		m_playController.advancePlayerToPlay(p_player , p_playName);
	}

	public virtual void looseBall() {
		looseBall(false);
	}

	/// <summary>
	/// An ongoing rebound is not turned into a loose ball unless forced.
	/// </summary>
	public virtual void looseBall(bool p_forced) {
		if(!m_controller.state.Equals(Rebound.instance()) || p_forced)
			m_controller.changeState(LooseBall.instance());
	}
	
	public virtual void rebound()	{
		if(!m_controller.state.Equals(Rebound.instance()))
			m_controller.changeState(Rebound.instance());
	}

	public virtual bool isRebounding() {
		return m_controller.state.Equals(Rebound.instance());
	}

	public virtual void advancePlayerToPlayPosition(Player p_player, string p_playName) {
		m_playController.advancePlayerToPlayPosition(p_player, p_playName);
	}

	public virtual bool isInHuddle() {
		return  m_controller.state.Equals(TeamHuddle.instance());
	}
	
	/// <summary>
	/// Nearest court teammate to p_player by squared distance, leaving out p_player itself. Returns
	/// null if no one else is on court.
	/// </summary>
	public virtual Player closestPlayerToPlayer(Player p_player) {
		Player closestP = null;
		double minDistance = 0.0;
		foreach(var a in m_courtPlayers)
		{
			Player player = a as Player;
			double closestSoFar = player.distanceSquaredToPlayer(p_player);
			if (null == closestP || closestSoFar < minDistance)
				if( p_player != player )
				{
					closestP = player;
					minDistance = closestSoFar;
				}
		}
		return closestP;
	}
	
	/// <summary>
	/// Finds this team's player marking the ball owner, then runs the AI's chosen action through
	/// executeButtonAction. Nothing runs for SKIP, for BLOCK, or when no one marks the ball owner.
	/// </summary>
	public virtual void issueAIDefenseAction() {	
		//gets the player guarding the ball.
		Player guardingPlayer = match.ball.owner;
		Player actingPlayer = null;
		if(guardingPlayer)
			foreach(var a in courtPlayers)
			{
				Player candidate = a as Player;
				if(candidate.defenseTarget == guardingPlayer)
				{
					actingPlayer = candidate;
					break;
				}
			}
		if(activeChoice != null)
			if(activeChoice.name != Button.SKIP)
				if(actingPlayer)
					if(!Button.BLOCK.Equals(activeChoice.name))
					    executeButtonAction(actingPlayer, activeChoice.name);
	}
	
	/// <summary>
	/// If the ball owner already has a defender, the teammate nearest that defender moves onto the
	/// ball owner. The teammate farthest from that defender takes over the mark the nearest one had
	/// left. With no defender yet, the teammate nearest the ball owner picks them up.
	/// </summary>
	public virtual void doubleTeam(Player p_ballOwner) {
		Player p1 = null;
		Player p2 = null;
		Player pBall = null;
		if(p_ballOwner.numberOfDefenders() > 0)
		{
			
			pBall = p_ballOwner.defenders[0] as Player;
			p1 = closestPlayerToPlayer(pBall);
			p2 = farthestPlayerToPlayer(pBall);
			p2.defenseTarget = p1.defenseTarget;
			p1.defenseTarget = p_ballOwner;
		}else{
			p1 = closestPlayerToPlayer(p_ballOwner);
			p1.defenseTarget = p_ballOwner;
		}

	}
	
	/// <summary>
	/// First court player, in list order, who has no defenders, or null.
	/// </summary>
	public virtual Player getUndefendedPlayer() {
		Player p = null;
		Player open = null;
		foreach(var a in courtPlayers)
		{
			p = a;
			if(p.numberOfDefenders() == 0)
			{
				open = p;
				break;
			}
		}
		return open;
	}

	public virtual void markDecisionPoint() {
		m_decisionPointCount++;
	}

	public virtual void resetDecisionPointCount() {
		m_decisionPointCount = 0;
	}

	public virtual int decisionPointCount {
		get {
			return m_decisionPointCount;
		}
	}

	/// <summary>
	/// Farthest court player from p_player by squared distance, leaving out p_player itself. The
	/// first candidate seeds the search.
	/// </summary>
	private Player farthestPlayerToPlayer(Player p_player) {
		Player p = null;
		double distSquared = 0.0;
		Player farthestP = null;
		double maxDistance = 0.0;
		foreach(var a in courtPlayers)
		{
			p = a;
			if(p == p_player)
				continue;
			distSquared = p.distanceToPlayerSquared(p_player);
			if(maxDistance < distSquared || null == farthestP)
			{
				farthestP = p;
				maxDistance = distSquared;
			}
		}
		return farthestP;
	}

	public virtual bool setupPhase {
		get {
			return m_setupPhase;
		}
		set {
			m_setupPhase = value;
		}
	}

	/// <summary>
	/// Write-only and forwarded to the play controller. The value goes through
	/// System.Convert.ToInt32.
	/// </summary>
	public virtual object aggressiveness {
		set {
			m_playController.aggressiveness = System.Convert.ToInt32(value); 
		}
	}

	/// <summary>
	/// Picks the AI defense choice by weighted random draw. The row is the acting defender's
	/// aggressiveness attribute − 1, and table columns 1–4 give weights for SKIP, STEAL, DEFEND and
	/// BLOCK in that order. Running totals go into m_defenseRateCache. For example, weights 1, 2,
	/// 3, 4 give 1, 3, 6, 10, so a draw of 4.5 picks DEFEND. A steal with no owner, no capable
	/// defender or no defender in range becomes DEFEND.
	/// </summary>
	public virtual void chooseAIAction(Player p_player) {
		Team guardingPlayer = p_player.team;
		if(guardingPlayer.onOffense())
			guardingPlayer = guardingPlayer.opposingTeam;
		Player actingPlayer = guardingPlayer.closestDefender(p_player);
		GameSettings gsettings = GameSettings.instance();
		DataTable table = gsettings.getTable(GameSettings.AI_DEFENSE_RATES_TABLE);
		int row = (int)(actingPlayer.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS) - 1);
		double total = 0;
		int i;
		for(i = 0; i < m_defenseRateCache.length ; i++)
		{
			double temp = table.getValue(i+1, row);
			m_defenseRateCache[i] = (temp + total).ToString();
			total += temp;
		}

		double chance = Random.value * total;
		for(i = 0; i < m_defenseRateCache.length ; i++)
		{
			double cceck = double.Parse(m_defenseRateCache[i] as string);
			if(chance < cceck)
				break;
		}
		guardingPlayer.activeChoice.name = AI_DEFENSE_ACTIONS[i] as string;
		if((AI_DEFENSE_ACTIONS[i] as string) == Button.STEAL)
		{
			Player ball_owner = p_player.match.ball.owner;
			actingPlayer = closestStealingDefender(ball_owner);
			if(!ball_owner || actingPlayer == null || !actingPlayer.inStealRange(ball_owner))
				guardingPlayer.activeChoice.name = Button.DEFEND;
		}

		// In live offense outside a setup phase, the defending AI can add at most one special
		// skill per possession. Cheat is tried after a STEAL choice and double-up after a DEFEND
		// choice.
		if(guardingPlayer.opposingTeam.onOffense(true))
			if(!guardingPlayer.setupPhase && !guardingPlayer.opposingTeam.setupPhase)
			{
				if(guardingPlayer.defensiveSkillsThisPossession < 1)
					if(guardingPlayer.activeChoice.name == Button.STEAL)
						guardingPlayer.evaluateCheatOption();
					else if(guardingPlayer.activeChoice.name == Button.DEFEND)
						guardingPlayer.evaluateDoubleUpOption();
			}
	}

	/// <summary>
	/// Only for AI teams. The first court player, in list order, who has a mark other than the ball
	/// owner and may cheat does so, and the possession's skill count goes up.
	/// </summary>
	private void evaluateCheatOption(){
		if(isHuman)
			return;

		Player p = null;
		int pCount = 0;
		Player chosenP = null;
		Player ball_owner;
		int i = 0;
		pCount = courtPlayers.Count;
		ball_owner = match.ball.owner;
		for(i = 0; i < pCount; i++)
		{
			p = courtPlayers[i];
			if( p.defenseTarget != null && p.skills.canCheat(p))
				if( ball_owner != p.defenseTarget && ball_owner )
			{
				p.cheat();
				defensiveSkillsThisPossession++;
				break;
			}
		}
	}

	/// <summary>
	/// Only for AI teams. There is a 20% chance to double up the ball owner, raised to 40% when the
	/// owner is the highest rated player.
	/// </summary>
	private void evaluateDoubleUpOption(){
		if(isHuman)
			return;
		Player p = null;
		Player ball_owner = null;
		p = farthestDoubleUpPlayer();
		if(p)
		{
			ball_owner = match.ball.owner;
			if(ball_owner)
			{
				double limit = 0.2;
				if(ball_owner.isHighestRated())
					limit = 0.4;
				if(Random.value < limit)
				{
					useDoubleUp(p);
					defensiveSkillsThisPossession++;
				}
			}
		}
	}
	
	/// <summary>
	/// Because the loop breaks at the first match, this returns the first court player, in list
	/// order, who has a mark other than the ball owner and may double up. Returns null if none
	/// qualifies or the ball has no owner.
	/// </summary>
	private Player farthestDoubleUpPlayer() {
		Player p = null;
		int pCount = 0;
		Player defendingPlayer = null;
		Player farthestP = null;
		double dist = 0.0;
		double maxDistance = 0.0;
		int i;
		pCount = courtPlayers.Count;
		defendingPlayer = match.ball.owner;
		farthestP = null;
		if(defendingPlayer)
			for(i = 0; i < pCount; i++)
			{
				p = courtPlayers[i];
				dist = p.distanceSquaredToPlayer(defendingPlayer);
				if(p.defenseTarget != null && p.skills.canDoubleUp(p) )
					if(defendingPlayer != p.defenseTarget)
					{
						if(null == farthestP || maxDistance < dist)
						{
							farthestP = p;
							maxDistance = dist;
						}
						break;
					}
			}
		return farthestP;
	}

	
	/// <summary>
	/// Moves the player's mark onto the current ball owner and spends the double-up skill.
	/// </summary>
	private void useDoubleUp(Player p_player) {
		p_player.defenseTarget = match.ball.owner;
		p_player.skills.useDoubleUp();
	}
	
	public virtual void chooseActionDefend() {
		activeChoice.name = Button.DEFEND;
	}

	private Match m_match;
	private Team m_opposingTeam;
	private List<Player> m_allPlayers;
	private List<Player> m_benchPlayers;
	private List<Player> m_courtPlayers;
	private bool m_isHome;
	private bool m_isHuman;
	/// <summary>
	/// The team state machine. Most checks in this type compare its current state with a singleton
	/// instance.
	/// </summary>
	private TeamStateMachine m_controller;
	private PlayController m_playController;
	private PhaseController m_phaseController;
	private Player m_receiver;
	private Vector2D m_receivingPosition;
	private Basket m_teamBasket;
	private Basket m_opposingBasket;
	private string m_playName;
	private int m_phaseIndex;
	private TeamStatistics m_statistics;
	private double m_timeInPhase;
	private double m_timeInOffense;
	private bool m_inactive;
	private Vector2D m_huddlePosition;
	private int m_freeThrowsAwarded;
	private bool m_willWalk;

	private bool m_fastBreak;
	private bool m_stalledActions;
	/// <summary>
	/// Shared scratch vector. Methods that return it hand back the same object each time.
	/// </summary>
	public Vector2D m_cache = new Vector2D();
	
	private Hashtable m_playsData;
	/// <summary>
	/// Shared result list for opponentsInFrontOfPlayer and opponentsOnPath. Each call clears it.
	/// </summary>
	private List<Player> m_filteredPlayers;
	private Array m_playOptions;

	private string m_offensivePlayName;
	private string m_defensivePlayName;
	private Array m_oldPositions;
	private int m_timeOutsLeft;
	private bool m_advancedPhaseTime;
	private bool m_canTakeRebound;
	private bool m_wasOnOffense;
	private bool m_wasOnClear;
	private bool m_canRollForRebound;
	/// <summary>
	/// One slot for each of the five court indices. Unused slots hold Mathf.Infinity during
	/// ranking.
	/// </summary>
	private float[] m_playerDistances = new float[5];
	/// <summary>
	/// Permutation of court indices, reordered in place by each ranking sort and kept between
	/// calls.
	/// </summary>
	private int[] m_playerRankings = new int[] {0,1,2,3,4};
	
	private int m_AIPasses;

	private ActiveChoice m_activeChoice;
	private int m_holdBallCount;
	private int m_decisionPointCount;
	/// <summary>
	/// Order matches table columns 1–4 read in chooseAIAction.
	/// </summary>
	static private Array AI_DEFENSE_ACTIONS = new string[] {Button.SKIP, Button.STEAL, Button.DEFEND, Button.BLOCK};
	private Array m_defenseRateCache = new int[4];
	//A set-up period at the start of a tipoff or after a foul/heavy damage (hack to prevent the turboball advantage )
	private bool m_setupPhase;
	public bool hasUsedSetupPhase;
	public bool usedFastBreakPass;
	public int giveAndGoPhase;
	public Player giveAndGoPlayer;
	public Player giveAndGoPasser;
	public bool wonTipOff;
	public Player pickPlayer; //the player to be picked
	public Player pickSetter; //the player setting the pick
	/// <summary>
	/// Set to 1 when a pick is called, with pickPlayer and pickSetter recorded alongside.
	/// </summary>
	public int pickPhase;
	public bool setupUpdate; //When false, the setup state has to update its AI actions. True after updating.
	public int phasesInOffense; //accounts for how many phases(circles deep) we go past the three point line.
	/// <summary>
	/// chooseAIAction adds a cheat or double-up only while this is below 1.
	/// </summary>
	public int defensiveSkillsThisPossession;
}
