/*
 * Holds the signed-in player's profile state on the client and fills it from decoded server
 * hashtables. assignVo is the entry point. It builds the player's team, then hands sub-tables to
 * the parse helpers, the Deck and the Wallet, and several steps read fields that earlier steps
 * set, so their order matters. Energy regeneration is tracked by a last-added time, a next-energy
 * time and an interval; refreshEnergy asks the service for fresh values once a full interval has
 * passed, and syncEnergy applies the reply. Opponents go into separate season and PvP slots, and
 * usePvpOpponent picks which one nextOpponent returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class User : BaseUser
{
	private int m_level = 0;
	protected Wallet m_wallet;
	private Array m_storage;
	private Array m_lineup;
	protected int m_exp;
	protected int m_addedExp;
	protected Deck m_deck;
	/// <summary>
	/// Local clock time before which the next match may not start; set by resetMatchWaitTimer.
	/// </summary>
	private DateTime m_nextGame;
	private double m_accessToken;
	protected bool m_isFirstLogin;
	protected int m_boosts;
	protected int m_diamond;
	private int m_clockResets;
	private Array m_friends;
	[NonSerialized]
	public static float GAME_WAIT_TIME = 600f;
	private Array m_globalLeaderInfo;
	private Array m_leaderInfo;
	private Array m_standingsInfo;
	
	private string m_matchCode;
	private  Hashtable m_lvlUpRewards;
	private  Hashtable m_welcomeRewards;
	private  Hashtable m_boxRewards;
	private UserRankingVo m_rankingVo;
	protected int m_currEnergy;
	protected int m_maxEnergy;
	/// <summary>
	/// Start of the current energy regeneration interval; parseStatic measures the time to the next
	/// point of energy from it.
	/// </summary>
	protected DateTime m_lastEnergyAdded;
	private DateTime m_nextEnergy;
	/// <summary>
	/// Length of one energy regeneration step. It stays zero until parseStatic reads a positive
	/// value, and while it is zero parseStatic and refreshEnergy skip their timing work.
	/// </summary>
	private TimeSpan m_timeIntervalOfEng;
	private Array m_oneTimeOffers;
	/// <summary>
	/// Holds only the offers from the latest addOneTimeOffers call, while m_oneTimeOffers keeps
	/// every offer until cullOTO drops it as expired.
	/// </summary>
	private Array m_newOTO;
	/// <summary>
	/// Keeps at most one energy refresh request outstanding: incrementEnergy clears it and only
	/// onRefreshFinished sets it again.
	/// </summary>
	private bool m_canRefreshEnergy;
	private List<UserLimitItemRecordVo> m_buyItemRecord;
	private Array m_messageList;
	private Array m_campaigns;
	protected bool m_createTeamWhenFirstLogin;		// @description:первый раз входит в первый раз создает team

	protected BaseTeamVo2 m_teamVo;
	/// <summary>
	/// Offer shown as nextOpponent; it refers to the season or the PvP opponent object, whichever
	/// usePvpOpponent last picked.
	/// </summary>
	private BaseTeamVo2 m_opponentTeamVo;
	private BaseTeamVo2 m_seasonOpponentTeamVo;
	private BaseTeamVo2 m_pvpOpponentTeamVo;
	private BaseLeagueInfoVo m_currentLeagueInfo;
	private int m_pvpWin;
	private int m_pvpLoss;
	private string m_fte;
	private bool m_isGuest;
	private int m_expense;
	private int m_energySpend;
	private int m_renaming;
	protected int m_maxStorage;
	protected int m_storageCount;
	private Hashtable m_loginGiftVo;
	private ArrayList m_activityList;
	private int m_goldBox;
	private int m_silverBox;
	private int m_goldKey;
	private int m_silverKey;

	/// <summary>
	/// These defaults hold until assignVo overwrites them: an energy cost of 3, guest mode on, and
	/// an energy clock starting at the current server time, so parseStatic has a base even when no
	/// lastAddEnergyTime is sent.
	/// </summary>
	public User ()
	{
		m_energySpend = 3;
		m_deck = new Deck (this);
		m_friends = new Array ();
		m_oneTimeOffers = new Array ();
		m_newOTO = new Array ();
		m_isGuest = true;
		m_canRefreshEnergy = true;
		m_rankingVo = new UserRankingVo ();
		m_buyItemRecord = new List<UserLimitItemRecordVo> ();
		m_lastEnergyAdded = TimeUtil.convertLong2DateTime (TimeUtil.SERVERTIME);
	}

	/// <summary>
	/// Every key read without a null check must be present. A missing one makes ToString throw a
	/// NullReferenceException, and non-numeric text makes int.Parse throw a FormatException, either
	/// of which leaves the user half filled.
	/// </summary>
	public override void  assignVo (Hashtable p_userVo)
	{
		base.assignVo (p_userVo);
		
		// The team object is created first because the level setter writes into teamVo and
		// parseStandings fills its record; setting level before this point would throw.
		m_teamVo = new BaseTeamVo2 ();
		BaseTeamVo teamVo = this.m_teamVo;
		
		m_isFirstLogin = Boolean.Parse (p_userVo ["isFirstLogin"].ToString ());
		
		Hashtable teamVoData = p_userVo ["teamVo"] as Hashtable;

		teamVo.logoId = int.Parse (teamVoData ["logoId"].ToString ());
		teamVo.jerseyId = int.Parse (teamVoData ["jerseyId"].ToString ());
		teamVo.primaryColorId = int.Parse (teamVoData ["primaryColorId"].ToString ());
		teamVo.secondaryColorId = int.Parse (teamVoData ["secondaryColorId"].ToString ());
		// Tactics are fixed to offense 1 and defense 4 instead of being read from the data, the
		// same as for PvP opponents.
		teamVo.tacticOffenseId = 1;
		teamVo.tacticDefenseId = 4;
		teamVo.teamName = teamVoData ["teamName"].ToString ();
		teamVo.rating = int.Parse (teamVoData ["rating"].ToString ());
		teamVo.level = int.Parse (teamVoData ["level"].ToString ());
		teamVo.remChslots = int.Parse (teamVoData ["remChslots"].ToString ());
		teamVo.maxChSlots = int.Parse (teamVoData ["maxChSlots"].ToString ());
		
		// Energy must be parsed before parseStatic, which computes the next-energy time from the
		// last-added time set here.
		parseEnergy (teamVoData);
		parseBoosts (teamVoData);
		parseClockResets (teamVoData);
		
		
		this.parseStatic (p_userVo);
		
		this.parseItemRecord (p_userVo);
		
		this.parseRanking (p_userVo);
		
		Hashtable cardsData = teamVoData ["userCards"] as Hashtable;
		
		m_deck.assignVo (cardsData, 1);
		
		m_deck.size = int.Parse (teamVoData ["deckSpace"].ToString ());
		
		// The season opponent is parsed before parseStandings so that its standing, wins and
		// losses can be filled in. nextOpponent is pointed at it only inside this branch.
		if (null != p_userVo ["nextOpponent"]) {
			Hashtable opponentTeamVoData = p_userVo ["nextOpponent"] as Hashtable;
			this.parseOpponent (opponentTeamVoData);
			usePvpOpponent (false);
			
		}
		Hashtable standings = p_userVo ["teamStandingsPosVo"] as Hashtable;
		this.parseStandings (standings);
		
		Hashtable leagueInfo = p_userVo ["leagueBaseInfoVo"] as Hashtable;
		this.parseLeague (leagueInfo);
		
		// matchCD is taken as seconds, because resetMatchWaitTimer builds TimeSpan(0, 0, p_time)
		// from it.
		int interval = int.Parse (p_userVo ["matchCD"].ToString ());
		this.resetMatchWaitTimer (interval);
		
		this.m_wallet = new Wallet ();
		m_wallet.assignVo (teamVoData);
		
		// Assigning through the level setter writes teamVo.level again, with the same value parsed
		// above.
		this.level = int.Parse (teamVoData ["level"].ToString ());
		this.m_exp = int.Parse (teamVoData ["experience"].ToString ());
		this.m_diamond = int.Parse (p_userVo ["diamond"].ToString ());
		
		this.m_fte = string.Empty;
		if (p_userVo ["fteProgress"] != null) {
			m_fte = p_userVo ["fteProgress"].ToString ();
		}
		
		Array otg = null;
		if (p_userVo ["oneTimeOfferVos"] != null) {
			// The offer list arrives as an ArrayList and is copied into an object array, then
			// wrapped as a UnityScript Array for addOneTimeOffers.
			otg = (Array)(System.Array)(p_userVo ["oneTimeOfferVos"] as ArrayList).ToArray ();
			this.addOneTimeOffers (otg);
		}
		
		
		// These optional values keep their previous value when the key is missing; on the first
		// call that is the constructor default, so energySpend stays 3.
		if (p_userVo ["renaming"] != null)
			m_renaming = int.Parse (p_userVo ["renaming"].ToString ());
		
		
		if (p_userVo ["expense"] != null)
			m_expense = int.Parse (p_userVo ["expense"].ToString ());
		
		if (p_userVo ["energySpend"] != null)
			m_energySpend = int.Parse (p_userVo ["energySpend"].ToString ());
		
		if (p_userVo ["maxStorage"] != null)
			m_maxStorage = int.Parse (p_userVo ["maxStorage"].ToString ());
		
		if (p_userVo ["storageCount"] != null)
			m_storageCount = int.Parse (p_userVo ["storageCount"].ToString ());
		
		if (p_userVo ["loginGift"] != null)	
			m_loginGiftVo = p_userVo ["loginGift"] as Hashtable;
		
		if (p_userVo ["goldKey"] != null)//金の鍵
			m_goldKey = int.Parse (p_userVo ["goldKey"].ToString ());
		if (p_userVo ["silverKey"] != null)//銀の鍵
			m_silverKey = int.Parse (p_userVo ["silverKey"].ToString ());
	}

	//@description:増減
	public virtual void parseBoosts (Hashtable p_vo)
	{
		// "boosts" takes priority and "remainBoosts" is used only when it is absent; with neither
		// key the count is unchanged.
		if (null != p_vo ["boosts"]) {
			m_boosts = int.Parse (p_vo ["boosts"].ToString ());
		} else if (null != p_vo ["remainBoosts"]) {
			m_boosts = int.Parse (p_vo ["remainBoosts"].ToString ());
		}
	}

	//@description:クロック
	public virtual void parseClockResets (Hashtable p_vo)
	{
		// Both keys are read in turn, so when both are present remainMatchCD wins.
		if (null != p_vo ["resetGameTimeItems"]) {
			m_clockResets = int.Parse (p_vo ["resetGameTimeItems"].ToString ());
		}
		if (null != p_vo ["remainMatchCD"]) {
			m_clockResets = int.Parse (p_vo ["remainMatchCD"].ToString ());
		}
	}
	
	/// <summary>
	/// Uses the same key priority as parseBoosts but adds to the count; for example, 2 held plus
	/// boosts 3 gives 5.
	/// </summary>
	public virtual void addBoosts (Hashtable p_vo)
	{
		if (null != p_vo ["boosts"]) {
			m_boosts += int.Parse (p_vo ["boosts"].ToString ());
		} else if (null != p_vo ["remainBoosts"]) {
			m_boosts += int.Parse (p_vo ["remainBoosts"].ToString ());
		}
	}

	//@description:シーズン
	public virtual void parseOpponent (Hashtable p_opponentTeamVo)
	{
		// A new object replaces the season opponent on each call. nextOpponent still refers to the
		// previous object until usePvpOpponent(false) is called again.
		m_seasonOpponentTeamVo = new BaseTeamVo2 ();
		m_seasonOpponentTeamVo.logoId = int.Parse (p_opponentTeamVo ["logoId"].ToString ());
		m_seasonOpponentTeamVo.jerseyId = int.Parse (p_opponentTeamVo ["jerseyId"].ToString ());
		m_seasonOpponentTeamVo.primaryColorId = int.Parse (p_opponentTeamVo ["primaryColorId"].ToString ());
		m_seasonOpponentTeamVo.secondaryColorId = int.Parse (p_opponentTeamVo ["secondaryColorId"].ToString ());
		m_seasonOpponentTeamVo.tacticOffenseId = int.Parse (p_opponentTeamVo ["tacticOffenseId"].ToString ());
		m_seasonOpponentTeamVo.tacticDefenseId = int.Parse (p_opponentTeamVo ["tacticDefenseId"].ToString ());
		m_seasonOpponentTeamVo.rating = int.Parse (p_opponentTeamVo ["rating"].ToString ());
		m_seasonOpponentTeamVo.teamName = p_opponentTeamVo ["teamName"].ToString ();
		
		m_seasonOpponentTeamVo.parsePlayers ((p_opponentTeamVo ["players"] as ArrayList));
		m_seasonOpponentTeamVo.level = int.Parse (p_opponentTeamVo ["level"].ToString ());
	}
	
	//@description:PvP
	public virtual void parsePvp (Hashtable p_opponentTeamVo)
	{
		m_pvpOpponentTeamVo = new BaseTeamVo2 ();
		// PvP data names the logo key "logo", not "logoId", and sends no level. The rating is
		// computed from the players rather than read.
		m_pvpOpponentTeamVo.logoId = int.Parse (p_opponentTeamVo ["logo"].ToString ());
		m_pvpOpponentTeamVo.jerseyId = int.Parse (p_opponentTeamVo ["jerseyId"].ToString ());
		m_pvpOpponentTeamVo.primaryColorId = int.Parse (p_opponentTeamVo ["primaryColorId"].ToString ());
		m_pvpOpponentTeamVo.secondaryColorId = int.Parse (p_opponentTeamVo ["secondaryColorId"].ToString ());

		m_pvpOpponentTeamVo.tacticOffenseId = 1;
		m_pvpOpponentTeamVo.tacticDefenseId = 4;
		
		m_pvpOpponentTeamVo.teamName = p_opponentTeamVo ["teamName"].ToString ();
		m_pvpOpponentTeamVo.parsePlayers ((p_opponentTeamVo ["players"] as ArrayList));
		
		
		m_pvpOpponentTeamVo.rating = this.getTeamRating (m_pvpOpponentTeamVo);

	}
	
	//@description:クラブPVP
	public virtual void parseClubPvp (Hashtable p_opponentTeamVo)
	{
		// Same as parsePvp, but also records the opponent's user id from "opponentId". Both
		// methods write the shared PvP slot, so the later call wins.
		m_pvpOpponentTeamVo = new BaseTeamVo2 ();
		m_pvpOpponentTeamVo.logoId = int.Parse (p_opponentTeamVo ["logo"].ToString ());
		
		
		m_pvpOpponentTeamVo.jerseyId = int.Parse (p_opponentTeamVo ["jerseyId"].ToString ());
		m_pvpOpponentTeamVo.primaryColorId = int.Parse (p_opponentTeamVo ["primaryColorId"].ToString ());
		m_pvpOpponentTeamVo.secondaryColorId = int.Parse (p_opponentTeamVo ["secondaryColorId"].ToString ());
		m_pvpOpponentTeamVo.userId = p_opponentTeamVo ["opponentId"].ToString ();
		m_pvpOpponentTeamVo.tacticOffenseId = 1;
		m_pvpOpponentTeamVo.tacticDefenseId = 4;
		
		m_pvpOpponentTeamVo.teamName = p_opponentTeamVo ["teamName"].ToString ();
		m_pvpOpponentTeamVo.parsePlayers ((p_opponentTeamVo ["players"] as ArrayList));


		m_pvpOpponentTeamVo.rating = this.getTeamRating (m_pvpOpponentTeamVo);

	}

	//@description:rating
	int getTeamRating (BaseTeamVo2 team)
	{
		// Sums the ratings of the first five entries of team.players, so the team needs at least
		// five player cards. For example, 80, 75, 70, 65 and 60 give 350.
		int rating = 0;
		int totalRating = 0;
		for (int i=0; i<5; i++) {
			rating = (team.players [i] as PlayerCard).rating;
			totalRating += rating;
		}
		return totalRating;
	}
	
	
	//@description:リーグ
	public virtual void parseLeague (Hashtable p_currentLeagueInfo)
	{
		m_currentLeagueInfo = new BaseLeagueInfoVo ();
		m_currentLeagueInfo.leagueName = p_currentLeagueInfo ["leagueName"].ToString ();
		m_currentLeagueInfo.leagueLevel = int.Parse (p_currentLeagueInfo ["leagueLevel"].ToString ());
		m_currentLeagueInfo.leagueType = int.Parse (p_currentLeagueInfo ["leagueType"].ToString());
		m_currentLeagueInfo.leagueRound = int.Parse (p_currentLeagueInfo ["leagueRound"].ToString ());
		m_currentLeagueInfo.leagueTotalRound = int.Parse (p_currentLeagueInfo ["leagueTotalRound"].ToString ());
		m_currentLeagueInfo.leagueMatchId = int.Parse (p_currentLeagueInfo ["leagueMatchId"].ToString ());
		// homeMatch is true only when the text is exactly "True", which is how a boxed bool true
		// prints; "true" or "1" give false.
		m_currentLeagueInfo.homeMatch = ("True" == p_currentLeagueInfo ["homeMatch"].ToString ());
		// The diamond rewards are optional and keep their default when the key is absent.
		if (p_currentLeagueInfo ["championDiamond"] != null)
			m_currentLeagueInfo.championDiamond = int.Parse (p_currentLeagueInfo ["championDiamond"].ToString ());
		
		if (p_currentLeagueInfo ["leagueDiamond"] != null)
			m_currentLeagueInfo.leagueDiamond = int.Parse (p_currentLeagueInfo ["leagueDiamond"].ToString ());
	}
	
	//@description:順位
	public virtual void parseStandings (Hashtable p_hash)
	{
		//シーズン
		if (null != m_seasonOpponentTeamVo) {
			// Season opponent figures are written only once an opponent exists, but the user keys
			// are required whenever teamVo exists.
			m_seasonOpponentTeamVo.standing = int.Parse (p_hash ["npcTeamStanding"].ToString ());
			m_seasonOpponentTeamVo.win = int.Parse (p_hash ["npcTeamWin"].ToString ());
			m_seasonOpponentTeamVo.loss = int.Parse (p_hash ["npcTeamLoss"].ToString ());
		}
		if (null != m_teamVo) {
			m_teamVo.standing = int.Parse (p_hash ["userTeamStanding"].ToString ());
			m_teamVo.win = int.Parse (p_hash ["userTeamWin"].ToString ());
			m_teamVo.loss = int.Parse (p_hash ["userTeamLoss"].ToString ());
		}
	}
	
	//@description:pvp順位
	public virtual void parsePvpStandings (Hashtable p_hash)
	{
		//PvP
		p_hash = p_hash ["pvpOpponentVo"] as Hashtable;
		// The PvP record is read from the nested pvpOpponentVo table, and only the PvP opponent's
		// wins and losses are set.
		if (null != m_pvpOpponentTeamVo) {
			m_pvpOpponentTeamVo.win = int.Parse (p_hash ["pvpWin"].ToString ());
			m_pvpOpponentTeamVo.loss = int.Parse (p_hash ["pvpLoss"].ToString ());
		}
		if (null != m_teamVo) {
			
		}
	}
	
	//@description:pvpランキング
	public virtual void parseRanking (Hashtable p_vo)
	{
		// The top-level table is deserialized first and the nested userRankingVo second, so nested
		// values override top-level ones.
		m_rankingVo.deserialize (p_vo);
		if (null != p_vo ["userRankingVo"])
			m_rankingVo.deserialize (p_vo ["userRankingVo"] as Hashtable);
	}


	//@description:エネルギー
	public virtual void parseEnergy (Hashtable p_teamVo)
	{
		if (p_teamVo ["remEnergy"] != null)
			m_currEnergy = int.Parse (p_teamVo ["remEnergy"].ToString ());
		// "energy" is read after "remEnergy", so it wins when both are present.
		if (p_teamVo ["energy"] != null)
			m_currEnergy = int.Parse (p_teamVo ["energy"].ToString ());
		if (p_teamVo ["maxEnergy"] != null)
			m_maxEnergy = int.Parse (p_teamVo ["maxEnergy"].ToString ());
		
		// totalEnergy sets the cap and, when the cap changes, refills current energy to it. For
		// example, with max 50 and current 30, a totalEnergy of 60 gives 60/60, while a
		// totalEnergy of 50 leaves 30/50.
		if (p_teamVo ["totalEnergy"] != null) {
			int total = int.Parse (p_teamVo ["totalEnergy"].ToString ());
			if (total != m_maxEnergy)
				m_currEnergy = total;
			m_maxEnergy = total;			
		}

		if (p_teamVo ["lastAddEnergyTime"] != null) {
			// The timestamp is parsed as a double and truncated to a long before conversion.
			double dt = double.Parse(p_teamVo ["lastAddEnergyTime"].ToString ());
			m_lastEnergyAdded = TimeUtil.convertLong2DateTime((long)dt);
		}
	}

	//@description:課金商品だけど有限　商品
	private void parseItemRecord (Hashtable p_hash)
	{
		// Records are appended without clearing the list, and a missing key adds nothing.
		ArrayList itemRecordlist = null;
		String key = "listUserLimitItemRecordVo";
		if (null != p_hash [key])
			itemRecordlist = p_hash [key] as ArrayList;
		else
			return;
		for (int i=0; i<itemRecordlist.Count; i++) {
			UserLimitItemRecordVo itemRecordVo = new UserLimitItemRecordVo ();
			Hashtable obj = itemRecordlist [i] as Hashtable;
			itemRecordVo.deserialize (obj);
			m_buyItemRecord.Add (itemRecordVo);
		}
	}



	//@description:OTO
	public virtual void addOneTimeOffers (Array p_array)
	{
		Array oto_array = p_array;
		
		//뉴오토 초기화
		m_newOTO.Clear ();
		
		for (int i=0; i<oto_array.length; i++)
		{
			Hashtable oto_data = oto_array [i] as Hashtable;
			OneTimeOfferVo sale_vo = new OneTimeOfferVo ();
			sale_vo.deserialize (oto_data);
			m_oneTimeOffers.push (sale_vo);
			m_newOTO.push (sale_vo);
		}
		
	}	

	public virtual bool isFirstLogin ()
	{
		return this.m_isFirstLogin;
	}

	public virtual void teamCreated ()
	{
		// After this call isFirstLogin returns false.
		m_isFirstLogin = false;
	}

	public virtual string getFriendThumbnail (string friendName)
	{
		int i = 0;
		int l = 0;
		// Returns the thumbnail of the first friend whose socialName matches, or an empty string
		// when none matches.
		string thumbnailUrl = string.Empty;
		l = m_friends.length;
		for(i = 0; i < l; i++)
		{
			Friend obj = (m_friends [i] as Friend);
			if (obj.socialName == friendName)
			{
				thumbnailUrl = obj.socialThumbnailUrl;
				break;
			}
		}
		return thumbnailUrl;
	}

	public virtual bool checkIsFriend (string friendName)
	{
		int i = 0;
		int l = 0;
		// A linear scan that compares socialName against each friend.
		l = m_friends.length;
		for(i = 0; i < l; i++)
		{
			Friend myObj = (m_friends [i] as Friend);
			if (myObj.socialName == friendName)
			{
				return true;
			}
		}
		return false;
	}

	private void cullOTO ()
	{
		// Uses the device clock and removes each offer whose expiration is at or before now. Null
		// entries are skipped.
		DateTime cullTime = DateTime.Now;
		
		for (int i=0; i<m_oneTimeOffers.length; i++)
		{
			OneTimeOfferVo vo = m_oneTimeOffers[i] as OneTimeOfferVo;
			if (null == vo)
				continue;

			DateTime expTime = vo.expiration;
			int cmp = cullTime.CompareTo (expTime);
			if (cmp >= 0)
			{
				m_oneTimeOffers.Remove (vo);
				// The removal shifts later offers down one slot, so the index steps back to check
				// the offer that moved into slot i.
				--i;
			}
		}
	}

	public virtual void resetMatchWaitTimer (int p_time)
	{
		// With IGNORE_MATCH_COOLDOWN the next match may start at once; otherwise it may start
		// p_time seconds after the local now.
		if (GameSettings.IGNORE_MATCH_COOLDOWN) {
			m_nextGame = System.DateTime.Now;
		} else {
			m_nextGame = System.DateTime.Now + new TimeSpan (0, 0, p_time);
		}
	}

	public virtual void addExp (int p_value)
	{
		// Replaces any pending experience rather than adding to it, so two calls before sumExp
		// keep only the second value.
		m_addedExp = p_value;
	}

	public virtual void sumExp ()
	{
		// Commits the pending experience and clears it. For example, at level 3 with exp 90,
		// adding 20 gives 110; if the level 4 total is 100, the level becomes 4.
		m_exp += m_addedExp;
		m_addedExp = 0;
		float cap = CardConstants.instance ().getUserTotalExpToLevel (m_level + 1);
		// The check runs once, so a single call raises the level by at most one, even when the new
		// total passes several thresholds.
		if (m_exp >= cap)
			level = level + 1;
	}

	public virtual void usePvpOpponent (bool value)
	{
		// Changes only which stored opponent nextOpponent refers to; no opponent data is parsed
		// here.
		if (value)
			m_opponentTeamVo = m_pvpOpponentTeamVo;
		else
			m_opponentTeamVo = m_seasonOpponentTeamVo;
	}

	public virtual int refreshRating ()
	{
		return m_deck.lineupRating;
	}

	public virtual void parseStatic (Hashtable p_hash)
	{
		if (null != p_hash ["timeIntervalOfEng"]) {
			// The interval is given in milliseconds, and one millisecond is 10000 ticks, so 300000
			// becomes 5 minutes.
			long span = long.Parse (p_hash ["timeIntervalOfEng"].ToString ());
			m_timeIntervalOfEng = new TimeSpan (span * 10000);
		}
		// The next point of energy arrives one interval after the last one. For example, with a 5
		// minute interval and energy last added 2 minutes ago, m_nextEnergy is 3 minutes from now.
		if (m_timeIntervalOfEng.TotalSeconds > 0) {
			DateTime current_time = TimeUtil.convertLong2DateTime (TimeUtil.SERVERTIME);
			TimeSpan lags = current_time - m_lastEnergyAdded;
			TimeSpan remainTime = m_timeIntervalOfEng.Subtract (lags);
			m_nextEnergy = current_time + remainTime;
		}
	}
	//@description:DEBUG
	public virtual void DEBUGSETLEVEL (int p_level)
	{
		// Writes the field directly, so unlike the level setter it leaves teamVo.level unchanged.
		m_level = p_level;
	}
	
	//@@@@@@@@@@@@@@
	//プロパティ　//
	//==============

	public virtual int level {
		get {
			return m_level;
		}
		set {
			// Keeps teamVo.level in step with the user's level; teamVo must already exist.
			m_level = value;
			this.teamVo.level = value;
		}
	}
	
	public virtual bool isGuest {
		get {
			return m_isGuest;
		}
		set {
			m_isGuest = value;
		}
	}
	
	public virtual void incrementEnergy ()
	{
		// The flag is cleared before the request is sent, so repeated calls send nothing until
		// onRefreshFinished runs.
		if (m_canRefreshEnergy) {
			m_canRefreshEnergy = false;
			Hashtable data = new Hashtable ();
			data ["userId"] = m_userId;
			ServiceLayer.getService().refreshEnergy (data, new Call<string> (this.onRefreshFinished));
		}
	}

	void onRefreshFinished (string jsonString)
	{
		// The flag is set again before decoding, so a later refresh can still be sent. A non-zero
		// statusCode leaves the energy values as they were.
		m_canRefreshEnergy = true;
		Hashtable obj = (MiniJSON.MiniJSON.jsonDecode (jsonString) as Hashtable);
		Hashtable data = obj ["jsonResponse"] as Hashtable;
		int code = RuntimeServices.UnboxInt32( data ["statusCode"]);
		if (code == 0) {
			Hashtable vObj = data ["response"] as Hashtable;
			syncEnergy (vObj);
		}
	}
	
	public virtual void refreshEnergy ()
	{
		// Measures the time since the current interval began (the next-energy time minus one
		// interval) and divides it by the interval as converted by TimeUtil. For example, with a 5
		// minute interval that began 11 minutes ago, gaps is 2 and a refresh is requested; at 4
		// minutes gaps is 0 and nothing is sent.
		long lags = TimeUtil.SERVERTIME - TimeUtil.convertDateTime2long (m_nextEnergy - m_timeIntervalOfEng);
		if (m_timeIntervalOfEng.Ticks > 0) {
			int gaps = (int)(lags / TimeUtil.convertTimeSpan2Unix (m_timeIntervalOfEng));
			
			if (gaps > 0) {
				incrementEnergy();
			}
		}
	}
	
	public virtual void syncEnergy (Hashtable p_data)
	{
		// The new cap is applied as sent, without clamping the current energy.
		if (p_data ["maxEnergy"] != null)
			m_maxEnergy = int.Parse ((p_data ["maxEnergy"].ToString ()));
		
		
		if (p_data ["remainTimeTicks"] != null) {
			
			// currentEnergy is required whenever remainTimeTicks is present. A positive remainder
			// moves the next-energy time to the server time plus that value.
			int energy = int.Parse (p_data ["currentEnergy"].ToString ());
			long second = (long) double.Parse((p_data ["remainTimeTicks"].ToString ()));
			
			if (second > 0) {
				m_nextEnergy = TimeUtil.convertLong2DateTime (TimeUtil.SERVERTIME + second);
			}
			
			// The interval start is rebuilt from the new next-energy time only when the count
			// changed. For example, a next-energy time 2 minutes away with a 5 minute interval
			// puts the last addition 3 minutes ago.
			if (energy != m_currEnergy) {
				m_lastEnergyAdded = m_nextEnergy - m_timeIntervalOfEng;
				
				
				m_currEnergy = energy;
			}
		}
	}
	
	public virtual void setCurrEnergy (int value)
	{
		// Regeneration restarts only when energy drops from full. At 50/50, spending down to 47
		// starts the clock now and sets the next point one interval later; spending that starts
		// below full leaves the clock running.
		if (m_currEnergy == m_maxEnergy && value < m_maxEnergy) {
			m_lastEnergyAdded = TimeUtil.convertLong2DateTime (TimeUtil.SERVERTIME);
			m_nextEnergy = m_lastEnergyAdded + m_timeIntervalOfEng;
		}
		
		m_currEnergy = value;
	}

	public virtual void filterItemRecord (Array p_array)
	{
		List<UserLimitItemRecordVo> records = itemRecord;
		// Removes from the given array each store item whose id matches a record with bought at or
		// above its limit. A limit of 0 never removes, so a record with limit 3 and bought 3 hides
		// its pack, while limit 0 keeps it.
		for (int i=0; i<p_array.length; i++) {
			StoreItemVo storeItem = p_array [i] as StoreItemVo;
			int storeItemId = (int)storeItem.storeItemId;
			for (int j=0; j<records.Count; j++) {
				UserLimitItemRecordVo record = records [j];
				if (storeItemId == record.packId && record.bought >= record.limit && record.limit != 0) {
					p_array.Remove (storeItem);
					i--;
				}
			}
		}
	}

	public virtual void incrementItemList (int p_itemId)
	{
		List<UserLimitItemRecordVo> records = itemRecord;
		// Only the first record with a matching packId is incremented, and an id with no record
		// changes nothing.
		for (int i=0; i<records.Count; i++) {
			UserLimitItemRecordVo record = records [i];
			if (p_itemId == record.packId) {
				record.bought = record.bought + 1;
				break;
			}
		}
	}

	public virtual bool isInActivity (int p_type)
	{
		// Returns false when no activity list has been set, and true only for an activity of the
		// given type that TimeUtil reports as running now.
		if (null == m_activityList)
			return false;
		foreach (OperationEventVo activity in m_activityList) {
			if (p_type == activity.type && TimeUtil.isInActivity (activity.startDate, activity.endDate))
				return true;
		}
		return false;
	}

	public virtual OperationEventVo getActivityByType (int p_type)
	{
		// Returns the first running activity of the given type, or null when there is none or no
		// list is set.
		if (null == m_activityList)
			return null;
		foreach (OperationEventVo activity in m_activityList) {
			if (p_type == activity.type && TimeUtil.isInActivity (activity.startDate, activity.endDate))
				return activity;
		}
		return null;
	}

	public virtual Wallet wallet {
		get { return m_wallet; }
	}
	
	public virtual Deck deck {
		get { return m_deck; }
	}
	
	/// <summary>
	/// These read through to the Deck, so they reflect its current arrays rather than copies held
	/// here.
	/// </summary>
	public virtual Array deckCards {
		get { return m_deck.deck; }
	}
	
	public virtual Array lineup {
		get { return m_deck.lineup; }
	}
	
	public virtual Array storage {
		get { return m_deck.storage; }
	}
	
	public virtual int exp {
		get { return m_exp; }
	}

	public virtual int addedExp {
		get { return this.m_addedExp; }
	}
	
	public virtual DateTime nextGame {
		get { return m_nextGame; }
	}

	public virtual BaseTeamVo2 teamVo {
		get { return m_teamVo; }
	}

	public virtual BaseTeamVo2 nextOpponent {
		get { return m_opponentTeamVo; }
	}

	public virtual BaseLeagueInfoVo currentLeagueInfo {
		get { return m_currentLeagueInfo; }
	}

	public virtual Array friends {
		get { return this.m_friends; }
	}
	
	public virtual List<UserLimitItemRecordVo> itemRecord {
		get { return m_buyItemRecord; }
	}

	public virtual UserRankingVo rankingVo {
		get { return m_rankingVo; }
	}
	
	public virtual System.Collections.Hashtable lvlUpRewards
	{
		get { return m_lvlUpRewards; }
		set {
			m_lvlUpRewards = value;
			// Setting any non-null level-up reward refills current energy to the maximum; setting
			// null only clears the rewards.
			if (m_lvlUpRewards != null) {
				m_currEnergy = m_maxEnergy;
			}
		}
	}

	public virtual System.Collections.Hashtable welcomeRewards
	{
		get { return this.m_welcomeRewards; }
		set { m_welcomeRewards = value; }
	}
	
	public virtual System.Collections.Hashtable boxRewards
	{
		get { return m_boxRewards; }
		set { m_boxRewards = value; }
	}
	
	public virtual int currEnergy
	{
		get { return m_currEnergy; }
		// This setter stores the value without touching the regeneration clock; setCurrEnergy
		// restarts the clock when energy leaves full.
		set { m_currEnergy = value; }
	}
	
	public virtual int maxEnergy {
		get { return m_maxEnergy; }
	}
	
	public virtual void setMaxEnergy (int value) {
		// Current energy is not clamped to the new maximum.
		m_maxEnergy = value;
	}
	
	public virtual DateTime nextEnergy {
		get { return m_nextEnergy; }
	}
	
	public virtual int boosts
	{
		get { return m_boosts; }
		set { m_boosts = value; }
	}

	public virtual int diamond
	{
		get { return m_diamond; }
		set { m_diamond = value; }
	}
	
	public virtual int clockResets
	{
		get { return m_clockResets; }
		set { m_clockResets = value; }
	}
	
	public virtual double accessToken
	{
		get { return m_accessToken; }
		set { m_accessToken = value; }
	}
	
	public virtual Array globalLeaderInfo
	{
		get { return m_globalLeaderInfo; }
		set { m_globalLeaderInfo = value; }
	}
	
	public virtual Array leaderInfo
	{
		get { return m_leaderInfo; }
		set { m_leaderInfo = value; }
	}

	public virtual Array standingsInfo
	{
		get { return m_standingsInfo; }
		set { m_standingsInfo = value; }
	}
	
	public virtual Array messageList
	{
		get { return m_messageList; }
		set { m_messageList = value; }
	}
	
	public virtual Array campaigns
	{
		get { return m_campaigns; }
		set { m_campaigns = value; }
	}
	
	public virtual string matchCode
	{
		get { return m_matchCode; }
		set { m_matchCode = value; }
	}
	
	public virtual int pvpWin
	{
		get { return m_pvpWin; }
		set { m_pvpWin = value; }
	}

	public virtual int pvpLoss
	{
		get { return m_pvpLoss; }
		set { m_pvpLoss = value; }
	}

	public virtual Array newOTO {
		get { return m_newOTO; }
	}

	public virtual Array OTO {
		get {
			// Expired offers are culled on every read, so the returned array holds only offers
			// whose expiration is still in the future.
			this.cullOTO ();
			return m_oneTimeOffers;
		}
	}

	public virtual string fte {
		get { return m_fte; }
	}

	public virtual int expense
	{
		get { return m_expense; }
		set { m_expense = value; }
	}

	public virtual int energySpend
	{
		get { return m_energySpend; }
		set { m_energySpend = value; }
	}

	public virtual int renaming
	{
		get { return m_renaming; }
		set { m_renaming = value; }
	}

	public virtual int maxStorage
	{
		get { return m_maxStorage; }
		set { m_maxStorage = value; }
	}

	public virtual int storageCount
	{
		get { return m_storageCount; }
		set { m_storageCount = value; }
	}

	public virtual Hashtable loginGiftVo
	{
		get { return m_loginGiftVo; }
		set { m_loginGiftVo = value; }
	}
	
	public virtual ArrayList activityList
	{
		get { return m_activityList; }
		set { m_activityList = value; }
	}

	public virtual int goldBox
	{
		get { return m_goldBox; }
		set { m_goldBox = value; }
	}

	public virtual int silverBox
	{
		get { return m_silverBox; }
		set { m_silverBox = value; }
	}

	public virtual int goldKey
	{
		get { return m_goldKey; }
		set { m_goldKey = value; }
	}

	public virtual int silverKey
	{
		get { return m_silverKey; }
		set { m_silverKey = value; }
	}

	public virtual bool createTeamWhenFirstLogin
	{
		get { return m_createTeamWhenFirstLogin; }
		set { m_createTeamWhenFirstLogin = value; }
	}

}
