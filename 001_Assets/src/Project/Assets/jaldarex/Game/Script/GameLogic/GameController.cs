/*
 * Holds the game's named states and runs one at a time. The constructor builds one instance per
 * state name into m_states. changeState exits the current state, looks up the new one by name and
 * enters it, and update forwards each tick to whichever state is current. connectState and
 * takeState keep a one-shot table of follow-up states: a caller registers where a state should go
 * next, and the state, for example AddEnergyState with ADD_ENERGY, takes that entry when it
 * finishes, which also clears it.
 */
using System;
using System.Collections;
using MiniJSON;
using Boo.Lang;

[System.SerializableAttribute]
public class GameController
{	
	/// <summary>
	/// Null before the first changeState, or after changing to a name with no entry; update then
	/// does nothing.
	/// </summary>
	public GameState m_state;
	/// <summary>
	/// Holds the name passed to the last changeState, even when the lookup found no state.
	/// </summary>
	public string m_stateName;
	/// <summary>
	/// Maps a state name to a GameState instance; each instance is created once here and reused on
	/// every entry, so states reset their own fields in enter.
	/// </summary>
	public Hashtable m_states;
	/// <summary>
	/// Follow-up table written by connectState and read by takeState; its values are state names,
	/// or null once taken.
	/// </summary>
	public Hashtable m_connectStates;
	public GameMain m_game;
	public GameController (GameMain p_game)
	{
		m_game=p_game;
		m_connectStates = new Hashtable();
		m_states=new Hashtable();
		// Each line keys one new instance by a GameState constant; Hashtable indexer assignment
		// overwrites, so if two constants shared a value the later line would replace the earlier
		// instance.
		m_states[GameState.GAME_LOADED] = new GameLoadedState();
		m_states[GameState.MAIN_MENU_STATE] = new MainMenuState();
		m_states[GameState.INITIALIZE_GAME_STATE] = new InitializeGameState();
		m_states[GameState.GAME_AUTHORIZING_STATE] = new GameAuthorizingState();
		m_states[GameState.LOAD_JSON_STATE] = new LoadJSONState();
		m_states[GameState.LOAD_UI_STATE] = new LoadUIState();
		m_states[GameState.PRELOAD_ROSTER_STATE] = new PreloadState();
		m_states[GameState.ERROR_STATE] = new ErrorState();
		m_states[GameState.REFRESH_RATING] = new RefreshRatingState();
		m_states[GameState.GOTO_STADIUM] = new GotoStadium();
		m_states[GameState.GOTO_STORE] = new GotoStore();
		m_states[GameState.GOTO_SEASON] = new GotoSeason();
		m_states[GameState.GOTO_PVP_START] = new GotoPVPStart();
		m_states[GameState.GOTO_LINEUP] = new GotoLineup();
		m_states[GameState.GOTO_SELL] = new GotoSellState();
		m_states[GameState.GOTO_MAINMENU] = new GotoMainMenu();
		m_states[GameState.GOTO_MESSAGE] = new GotoMessage();
		m_states[GameState.GOTO_DEFENSE] = new GotoDefense();
		m_states[GameState.GOTO_RANKING_V2] = new GotoRankingV2();
		m_states[GameState.GOTO_PERSONALINFO] = new GotoPersonalInfo();
		m_states[GameState.GOTO_ASSISTANT] = new GotoAssistant();
		m_states[GameState.REFRESH_SELL] = new RefreshSell();
		m_states[GameState.GOTO_WORLDMAP] = new GotoWorldMap();
		m_states[GameState.GOTO_EARTH] = new GotoEarth();
		m_states[GameState.GOTO_STRATEGY] = new GotoStrategy();
		m_states[GameState.GOTO_PVP_SEARCH] = new GotoPVPSearch();
		m_states[GameState.GOTO_CLUB] = new GotoClubState();
		m_states[GameState.SCREEN_STADIUM] = new StadiumScreenState();
		m_states[GameState.SCREEN_MANAGETEAM] = new ManageTeamScreenState();
		m_states[GameState.SCREEN_SEASON] = new SeasonScreenState();
		m_states[GameState.SCREEN_PVP_START] = new PVPStartScreenState();
		m_states[GameState.INSTALL_LANDING] = new InstallLandingState();
		m_states[GameState.SCREEN_MESSAGE] = new MessageScreenState();
		m_states[GameState.SCREEN_RANKING] = new RankingScreenState();
		m_states[GameState.SCREEN_STRATEGY] = new StrategyScreenState();
		m_states[GameState.SCREEN_STORE] = new StoreScreenState();
		m_states[GameState.SCREEN_SELL] = new SellScreenState();
		m_states[GameState.SCREEN_MATCHINTRO] = new MatchIntroScreenState();
		m_states[GameState.FADE_OUT_STATE] = new ScreenFadeOutState();
		m_states[GameState.FADE_IN_STATE] = new ScreenFadeInState();
		m_states[GameState.SCREEN_MATCHOPTION] = new MatchOptionScreenState();
		m_states[GameState.SCREEN_WORLDMAP] = new WorldMapScreenState();
		m_states[GameState.SCREEN_PVP_SEARCH] = new PVPSearchScreenState();
		m_states[GameState.GET_WORLDMAP] = new GetWorldMapState();
		m_states[GameState.SCREEN_PERSONALINFO] = new PersonalInfoScreenState();
		m_states[GameState.SCREEN_ASSISTANT] = new AssistantScreenState();
		m_states[GameState.SCREEN_CLUB] = new ClubScreenState();
		m_states[GameState.ERROR_NOCOINS] = new NotEnoughCoinsState();
		m_states[GameState.ERROR_NODIAMONDS] = new NotEnoughDiamondsState();
m_states[GameState.CREATE_TEAM] = new CreateTeamState();
		m_states[GameState.GET_LINEUP] = new GetLineupState();
		m_states[GameState.GET_DECK] = new GetDeckState();
		m_states[GameState.SET_LINEUP] = new SetLineupState();
		m_states[GameState.GET_STOREDATA] = new GetStoreState();
		m_states[GameState.START_MATCH] = new StartMatchState();
		m_states[GameState.END_MATCH] = new EndMatchState();
		m_states[GameState.REFRESH_DECK] = new RefreshDeckState();
		m_states[GameState.REFRESH_DECK_CARD] = new RefreshDeckCardState();
		m_states[GameState.EVOLVE_CARDS] = new EvolveCardState();
		m_states[GameState.ENHANCE_CARD_V2] = new EnhanceCardStateV2();
		m_states[GameState.TAKEOFF_GEAR_CARD_V2] = new TakeoffGearCardStateV2();
		m_states[GameState.TRAIN_CARD] = new TrainCardState();
		m_states[GameState.SELL_CARD] = new SellCardState();
		m_states[GameState.CHECK_BUY_ITEM] = new CheckBuyItemState();
		m_states[GameState.BUY_ITEM] = new BuyItemState();
		m_states[GameState.PICK_ITEM] = new PickItemState();
		m_states[GameState.GET_STATIC_DATA] = new GetStaticDataState();
		m_states[GameState.GET_PROMOTION] = new GetPromotionState();
		m_states[GameState.GET_MESSAGE] = new GetMessageState();
		m_states[GameState.GET_BATTLE_REPORT] = new GetBattleReportState();
		m_states[GameState.GET_MY_GROUP] = new GetMyGroupState();
		m_states[GameState.GET_TOP_TEAM] = new GetTopTeamState();
		m_states[GameState.GET_PLAYER_ATTR_LIST] = new GetPlayerAttrListState();
		m_states[GameState.GET_PLAYER_SEASON_ATTR_LIST] = new GetPlayerSeasonAttrListState();
		m_states[GameState.GET_PERSONAL_INFO] = new GetPersonalInfoState();
		m_states[GameState.GET_ASSISTANT] = new GetAssistantState();
		// AddEnergyState reads the ADD_ENERGY entry of m_connectStates on success; if nothing was
		// connected for that key, takeState returns null and the state stays current.
		m_states[GameState.ADD_ENERGY] = new AddEnergyState();
		m_states[GameState.START_PVP] = new StartPVPState();
		m_states[GameState.END_PVP] = new EndPVPState();
		m_states[GameState.GET_CLUBDATA] = new GetClubState();
		m_states[GameState.SEARCH_CLUB] = new SearchClubState();
		m_states[GameState.JOIN_CLUB] = new JoinClubState();
		m_states[GameState.CREATE_CLUB] = new CreateClubState();
		m_states[GameState.CLUB_DONATE] = new ClubDonateState();
		m_states[GameState.DONATE_CLUB] = new DonateClubState();
		m_states[GameState.QUIT_CLUB] = new QuitClubState();
		m_states[GameState.UPGRADE_CLUB] = new UpgradeClubState();
		m_states[GameState.CLUB_SIGNIN] = new ClubSignInState();
		m_states[GameState.CLUB_INTERACTION] = new ClubInteractionState();
		m_states[GameState.CLUB_MEMBER_SETING] = new MemberSettingState();
		m_states[GameState.CLUB_DETAIL] = new ClubDetailState();
		m_states[GameState.NEARBY_CLUB] = new NearbyClubState();
		m_states[GameState.GET_RECOMMEND_CLUB] = new GetRecommendClubState();
		m_states[GameState.GET_USER_TEAM_INFO] = new GetUserTeamState();
		m_states[GameState.USER_LOCATION] = new UserLocationState();
		m_states[GameState.GET_CLUB_MEMBER] = new GetClubMemberState();
		m_states[GameState.ENTER_MATCH_STATE] = new EnterMatchState();
		m_states[GameState.ENTER_DRILL_STATE] = new EnterDrillState();
		m_states[GameState.IN_MATCH_STATE] = new InMatchState();
		m_states[GameState.PAUSE_MATCH_STATE] = new PauseMatchState();
		m_states[GameState.UNLOAD3D_STATE] = new Unload3DState();
		m_states[GameState.UNLOADASSETS_STATE] = new UnloadAssetsState();
		m_states[GameState.LANDING_FADEIN_STATE] = new LandingFadeInState();
		m_states[GameState.LANDING_TO_MATCH] = new LandingToMatchState();
		m_states[GameState.MATCH_TO_LANDING] = new MatchToLandingState();
		m_states[GameState.MATCH_BUY_BOOSTS] = new MatchBuyBoostsState();
		m_states[GameState.PROMPT_UPGRADE] = new PromptUpgradeState();
		m_states[GameState.GET_ACTIVITY] = new GetActivityState();
		m_states[GameState.BUY_ENERGY] = new BuyEnergyState();
		m_states[GameState.GET_LEAGUENPCINFO] = new GetLeagueNpcInfoState();
		m_states[GameState.GOTO_COMPARETEAM] = new GotoCompareTeamState();
		m_states[GameState.SCREEN_COMPARETEAM] = new CompareTeamScreenState();
		m_states[GameState.GOTO_MATCHREWARD] = new GotoMatchRewardState();
		m_states[GameState.SCREEN_MATCHREWARD] = new MatchRewardScreenState();
		m_states[GameState.GOTO_PREV_FROM_MATCH] = new GotoPrevFromMatchState();
		m_states[GameState.GET_LEAGUEINFO] = new GetLeagueInfoState();
		m_states[GameState.GET_PVPINFO] = new GetPVPInfoState();
		m_states[GameState.CLOSE_LEAGUE] = new CloseLeagueState();
		m_states[GameState.SCREEN_CARDCONTORLPANEL] = new CardContorlPanelScreenState();
		m_states[GameState.GOTO_CARDCONTROL] = new GotoCardControl();
		m_states[GameState.SCREEN_ALLCARDSCREEN] = new AllCardsScreenState();
		m_states[GameState.GOTO_ALLCARDS] = new GotoAllCards();
		m_states[GameState.GET_PLAYER] = new GetPlayerState();
		m_states[GameState.SCREEN_EVOLVEPLAYER] = new EvolvePlayerScreenState();
		m_states[GameState.GOTO_EVOLVEPLAYER] = new GotoEvolveState();
		m_states[GameState.GOTO_EQUIPMENT] = new GotoEquipment();
		m_states[GameState.SCREEN_EQUIPMENTSCREEN] = new EquipmentScreenState();
		m_states[GameState.GET_ALLCARD] = new GetAllCardState();
		m_states[GameState.SCREEN_TRAINPLAYER] = new TrainPlayerScreenState();
		m_states[GameState.GOTO_TRAINPLAYER] = new GotoTrainPlayerState();
		
		m_states[GameState.PREVIEW_EVOLVE] = new PreviewEvolveState();
		m_states[GameState.PREVIEW_TRIAN] = new PreviewTrainState();
		
		m_states[GameState.GOTO_CHANGELINEUP] = new GotoChangeLineUp();
		m_states[GameState.GOTO_CARDDETAIL] = new GotoCardDetail();
		m_states[GameState.SCREEN_CHANGELINEUP] = new ChangeLineUpScreenState();
		m_states[GameState.SCREEN_CARDDETAIL] = new CardDetailScreenState();
		m_states[GameState.SCREEN_CARDAPPRAISE] = new CardAppraiseScreenState();
		
		m_states[GameState.GOTO_MYSTERIOUSCARD] = new GotoMysteriousCard();
		m_states[GameState.GET_MYSTERIOUSCARD] = new GetMysteriousCardState();
		
		
		m_states[GameState.GOTO_FANSINFO] = new GotoFansInfo();
		m_states[GameState.GET_FANSINFO] = new GetFansInfoState();
		m_states[GameState.SCREEN_FANSINFO] = new FansInfoScreenState();
		
		m_states[GameState.GOTO_GOLDCUP] = new GotoGoldCup();
		m_states[GameState.SCREEN_GOLDCUP] = new GoldCupScreenState();
		
		m_states[GameState.GET_REGULARLEAGUE] = new GetRegularLeagueState();
		m_states[GameState.GET_PLAYOFFLEAGUE] = new GetPlayoffLeagueState();
		
		
		m_states[GameState.SCREEN_CREATETEAM] = new CreateTeamScreenState();
		m_states[GameState.GOTO_CREATETEAM] = new GotoCreateTeam();
		
		m_states[GameState.GET_NOTICE] = new GetNoticeState();
		
		
		
		m_states[GameState.GOTO_FTEREWARD] = new GotoFTEReward();
		m_states[GameState.SCREEN_FTEREWARD] = new FTERewardScreenState();
		
		m_states[GameState.GET_CLUBCONTRIBUTEITEM] = new GetClubContributeItemState();
		m_states[GameState.BUY_CLUB_ITEM] = new BuyClubItemState();
		
		m_states[GameState.GET_CLUB_MARKET_CARD] = new GetClubMarketCardState();
		m_states[GameState.SIGN_CLUB_CARD] = new SignClubCardState();
		m_states[GameState.SELL_CARD_AT_CLUB] = new SellCardAtClubState();
		// BuyClubCardState likewise leaves through the BUY_CLUB_CARD entry of m_connectStates once
		// its call finishes.
		m_states[GameState.BUY_CLUB_CARD] = new BuyClubCardState();
		
		m_states[GameState.GET_RECOMMEND] = new GetRecommendState();
		m_states[GameState.GET_RECOMMEND_DETAIL] = new GetRecommendDetailState();
		m_states[GameState.GET_CLUB_MESSAGE] = new GetClubMessageState();
		m_states[GameState.SEND_CLUB_MESSAGE] = new SendClubMessageState();
		m_states[GameState.CLUB_JOINRESPONSE] = new JoinClubResponseState();
		m_states[GameState.SEND_CLUB_RESPONSE] = new SendClubResponseState();
		m_states[GameState.CLUB_STARTMATCH] = new ClubMatchStartState();
		m_states[GameState.CLUB_ENDMATCH] = new ClubMatchEndState();
		
		m_states[GameState.OPEN_CHATROOM] = new OpenChatRoomState();
		m_states[GameState.GET_CHATROOMMESSAGE] = new GetChatRoomMessageState();
		m_states[GameState.SEND_CHATROOMMESSAGE] = new SendChatMessageState();
		m_states[GameState.GOTO_CHATROOM] = new GotoChatRoomState();
		m_states[GameState.SCREEN_CHATROOM] = new ChatRoomScreenState();
		
		m_states[GameState.GET_SYSTEM_MESSAGE] = new GetSystemMessageState();
		
		
		m_states[GameState.GET_CLUBMATCHINFO] = new GetClubMatchInfoState();
		m_states[GameState.CLUB_UPDATENOTICE] = new UpdateClubNotice();
		
		m_states[GameState.SCREEN_CHAMPIONSHIP] = new ChampionshipScreenState();
		m_states[GameState.SCREEN_TIMELIMIT] = new TimeLimitScreenState();
		
		m_states[GameState.GET_MYPROFILE] = new GetMyProfileState();
		m_states[GameState.GOTO_SCOUT] = new GotoScout();
		m_states[GameState.SCREEN_SCOUT] = new ScoutScreenState();
		m_states[GameState.GET_SCOUT] = new GetScoutState();
		
		m_states[GameState.GET_CLUBGIFT] = new GetClubGiftState();
		m_states[GameState.DISBAND_CLUB] = new DisbandClubState();
	}

    /// <summary>
    /// Passes this controller to the current state so that the state can call changeState or
    /// takeState from inside its own update; p_time is forwarded unchanged.
    /// </summary>
    public virtual void  update(int p_time)
    {
		if( null != m_state )
        m_state.update( this, p_time );
    }
	
	/// <summary>
	/// The old state's exit runs while m_state still points at it. The new state and its name are
	/// stored before enter, so code inside enter already sees both. An unknown name gives null from
	/// the Hashtable, so the old state is exited and nothing is entered.
	/// </summary>
	public virtual void changeState( string p_stateName )
	{
		if( null != m_state )
		m_state.exit( this );
		m_state = (GameState)m_states[p_stateName];
		m_stateName = p_stateName;
		if( null != m_state )
		m_state.enter( this );
	}
	
	/// <summary>
	/// With p_checkState true, a follow-up registered for p_stateName replaces it and is used up.
	/// After connectState("A", "B"), the first changeState("A", true) enters B and a second one
	/// enters A. With false, or with no entry, this behaves like changeState(p_stateName).
	/// </summary>
	public virtual void changeState( string p_stateName, bool p_checkState )
	{
		string l_stateName = null;
		if( p_checkState )
		{
			l_stateName = takeState( p_stateName );
			if( null != l_stateName )
			{
				changeState( l_stateName );
				return;
			}
		}
		changeState( p_stateName );
	}
	
	public virtual GameState state
	{
		get{return m_state;}
	}
	
	public virtual string stateName
	{
		get{return m_stateName;}
	}
	
	public virtual GameMain game 
	{
		get{ return m_game; }
	}
	
	public virtual UserV2 user
	{
		get{ return m_game.user; }
	}
	
	/// <summary>
	/// Overwrites any follow-up already stored for p_stateName, so only the latest connection
	/// counts.
	/// </summary>
	public virtual void connectState( string p_stateName, string p_nextState )
	{
		m_connectStates[p_stateName] = p_nextState;
	}
	
	/// <summary>
	/// Reads and then clears, so each connection is used at most once; a name never connected or
	/// already taken gives null. The key stays in the table with a null value instead of being
	/// removed.
	/// </summary>
	public virtual string takeState( string p_stateName )
	{
		string l_stateName = m_connectStates[p_stateName] as string;
		m_connectStates[p_stateName] = null;
		return l_stateName;
	}
}
