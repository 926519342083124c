/*
 * Defines the named states of a screen-flow state machine and a set of small states that each move
 * the flow to one screen. GameState holds every state and request name as a public static string,
 * plus three empty virtual hooks (enter, update, exit) that receive the GameController. On enter,
 * each Goto subclass calls connectState with pairs of names that form a chain: its own GOTO name,
 * usually FADE_OUT_STATE, sometimes a GET step, then a SCREEN name and often FADE_IN_STATE. On
 * update, each subclass calls takeState with its own GOTO name and passes any non-null result to
 * changeState. The subclasses keep no instance fields, so the only shared data are the static
 * names and the controller passed into every call.
 */
using System;
using UnityEngine;

	/// <summary>
	/// The base state, whose three hooks do nothing, so a subclass overrides only what it needs and
	/// a plain GameState does nothing when driven. The controller receives the string values, not
	/// the field names, and several values differ from their fields: LOAD_JSON_STATE holds
	/// "LOAD_JSON", PRELOAD_ROSTER_STATE holds "PRELOAD_STATE" and GOTO_MAINMENU holds
	/// "GOTO_MAIN_MENU". When tracing where a state is raised, search for the value as well as the
	/// field.
	/// </summary>
	[Serializable]
	public class GameState
	{
		// The message type handed to GameMain.handleMessage with a state to change to.
		public const int CONSTANTS_CHANGE = 0;
		/// <summary>
		/// These names are public static and not readonly, so they belong to the class rather than
		/// to any state instance. Assigning one at runtime changes the value that every state reads
		/// from then on, including the connectState and takeState calls below.
		/// </summary>
		[NonSerialized]
		public static string GAME_LOADED = "GAME_LOADED";
		[NonSerialized]
		public static string INITIALIZE_GAME_STATE = "INITIALIZE_GAME_STATE";
		[NonSerialized]
		public static string GAME_AUTHORIZING_STATE = "GAME_AUTHORIZING_STATE";
		[NonSerialized]
		public static string LOAD_JSON_STATE = "LOAD_JSON";
		[NonSerialized]
		public static string LOAD_UI_STATE = "LOAD_UI_STATE";
		[NonSerialized]
		public static string PRELOAD_ROSTER_STATE = "PRELOAD_STATE";
		[NonSerialized]
		public static string ERROR_STATE = "ERROR_STATE";
		[NonSerialized]
		public static string REFRESH_RATING = "REFRESH_RATING";
		[NonSerialized]
		public static string GOTO_STADIUM = "GOTO_STADIUM";
		[NonSerialized]
		public static string GOTO_SEASON = "GOTO_SEASON";
		[NonSerialized]
		public static string GOTO_PVP_START = "GOTO_PVP_START";
		[NonSerialized]
		public static string GOTO_STORE = "GOTO_STORE";
		[NonSerialized]
		public static string GOTO_LINEUP = "GOTO_LINEUP";
		[NonSerialized]
		public static string GOTO_SELL = "GOTO_SELL";
		[NonSerialized]
		public static string GOTO_MAINMENU = "GOTO_MAIN_MENU";
		[NonSerialized]
		public static string GOTO_MESSAGE = "GOTO_MESSAGE";
		[NonSerialized]
		public static string GOTO_DEFENSE = "GOTO_DEFENSE";
		[NonSerialized]
		public static string GOTO_RANKING_V2 = "GOTO_RANKING_V2";
		[NonSerialized]
		public static string GOTO_PERSONALINFO = "GOTO_PERSONALINFO";
		[NonSerialized]
		public static string GOTO_ASSISTANT = "GOTO_ASSISTANT";
		[NonSerialized]
		public static string REFRESH_SELL = "REFRESH_SELL";
		[NonSerialized]
		public static string GOTO_STRATEGY = "GOTO_STRATEGY";
		[NonSerialized]
		public static string GOTO_CLUB = "GOTO_CLUB";
		[NonSerialized]
		public static string MAIN_MENU_STATE = "MAIN_MENU_STATE";
		[NonSerialized]
		public static string SCREEN_STADIUM = "SCREEN_STADIUM_STATE";
		/// <summary>
		/// The word order in this value is reversed from the field name ("SEASON_SCREEN_STATE"),
		/// and SCREEN_MESSAGE, SCREEN_RANKING and SCREEN_STORE below do the same. Match on the
		/// value when looking for these names.
		/// </summary>
		[NonSerialized]
		public static string SCREEN_SEASON = "SEASON_SCREEN_STATE";
		[NonSerialized]
		public static string SCREEN_PVP_START = "SCREEN_PVP_START_STATE";
		[NonSerialized]
		public static string INSTALL_LANDING = "INSTALL_LANDING";
		[NonSerialized]
		public static string SCREEN_MESSAGE = "MESSAGE_SCREEN";
		[NonSerialized]
		public static string SCREEN_RANKING = "RANKING_SCREEN";
		[NonSerialized]
		public static string SCREEN_STRATEGY = "SCREEN_STRATEGY";
		[NonSerialized]
		public static string SCREEN_MANAGETEAM = "MANAGE_TEAM_SCREEN";
		[NonSerialized]
		public static string SCREEN_STORE = "STORE_SCREEN";
		[NonSerialized]
		public static string SCREEN_MATCHINTRO = "MATCH_INTRO";
		[NonSerialized]
		public static string TRANSITION_LINEUP = "TRANSITION_LINEUP";
		[NonSerialized]
		public static string TRANSITION_DECK = "TRANSITION_DECK";
		[NonSerialized]
		public static string SCREEN_SELL = "SCREEN_SELL";
		/// <summary>
		/// FADE_OUT_STATE and FADE_IN_STATE carry the shorter values "FADE_OUT" and "FADE_IN". Most
		/// Goto states below link these same two names into their chains, each time with a
		/// different screen next to them.
		/// </summary>
		[NonSerialized]
		public static string FADE_OUT_STATE = "FADE_OUT";
		[NonSerialized]
		public static string FADE_IN_STATE = "FADE_IN";
		[NonSerialized]
		public static string SCREEN_MATCHOPTION = "SCREEN_MATCHOPTION";
		[NonSerialized]
		public static string SCREEN_WORLDMAP = "SCREEN_WORLDMAP";
		[NonSerialized]
		public static string SCREEN_PVP_SEARCH = "SCREEN_PVP_SEARCH";
		[NonSerialized]
		public static string SCREEN_PERSONALINFO = "SCREEN_PERSONALINFO";
		[NonSerialized]
		public static string SCREEN_ASSISTANT = "SCREEN_ASSISTANT";
		[NonSerialized]
		public static string SCREEN_CLUB = "SCREEN_CLUB";
		[NonSerialized]
		public static string GOTO_CREATETEAM = "GOTO_CREATETEAM";
		[NonSerialized]
		public static string SCREEN_CREATETEAM = "SCREEN_CREATETEAM";
		[NonSerialized]
		public static string ERROR_NOCOINS = "ERROR_NOCOINS";
		[NonSerialized]
		public static string ERROR_NODIAMONDS = "ERROR_NODIAMONDS";
		[NonSerialized]
		public static string ENTER_MATCH_STATE = "ENTER_MATCH_STATE";
		[NonSerialized]
		public static string ENTER_DRILL_STATE = "ENTER_DRILL_STATE";
		[NonSerialized]
		public static string IN_MATCH_STATE = "IN_MATCH_STATE";
		[NonSerialized]
		public static string PAUSE_MATCH_STATE = "PAUSE_MATCH_STATE";
		[NonSerialized]
		public static string UNLOAD3D_STATE = "UNLOAD3D_STATE";
		[NonSerialized]
		public static string UNLOADASSETS_STATE = "UNLOADASSETS_STATE";
		[NonSerialized]
		public static string LANDING_FADEIN_STATE = "LANDING_FADEIN_STATE";
		[NonSerialized]
		public static string MAINMENU_FADEOUT_STATE = "MAINMENU_FADEOUT_STATE";
		[NonSerialized]
		public static string LANDING_TO_MATCH = "LANDING_TO_MATCH";
		[NonSerialized]
		public static string MATCH_TO_LANDING = "MATCH_TO_LANDING";
		[NonSerialized]
		public static string MATCH_BUY_BOOSTS = "MATCH_BUY_BOOSTS";
		[NonSerialized]
		public static string CREATE_TEAM = "CREATE_TEAM";
		[NonSerialized]
		public static string REFRESH_DECK = "REFRESH_DECK";
		[NonSerialized]
		public static string REFRESH_DECK_CARD = "REFRESH_DECK_CARD";
		[NonSerialized]
		public static string GET_LINEUP = "GET_STRING";
		[NonSerialized]
		public static string GET_DECK = "GET_DECK";
		[NonSerialized]
		public static string GET_STOREDATA = "GET_STORE";
		[NonSerialized]
		public static string GET_STATIC_DATA = "GET_STATIC_DATA";
		[NonSerialized]
		public static string GET_PROMOTION = "GET_PROMOTION";
		[NonSerialized]
		public static string GET_MESSAGE = "GET_MESSAGE";
		[NonSerialized]
		public static string GET_BATTLE_REPORT = "GET_BATTLE_REPORT";
		[NonSerialized]
		public static string GET_MY_GROUP = "GET_MY_GROUP";
		[NonSerialized]
		public static string GET_TOP_TEAM = "GET_TOP_TEAM";
		[NonSerialized]
		public static string GET_PLAYER_ATTR_LIST = "GET_PLAYER_ATTR_LIST";
		[NonSerialized]
		public static string GET_PLAYER_SEASON_ATTR_LIST = "GET_PLAYER_SEASON_ATTR_LIST";
		[NonSerialized]
		public static string GET_MESSAGE_INFO = "GET_MESSAGE_INFO";
		[NonSerialized]
		public static string GET_PERSONAL_INFO = "GET_PERSONAL_INFO";
		[NonSerialized]
		public static string GET_ASSISTANT = "GET_ASSISTANT";
		[NonSerialized]
		public static string ADD_ENERGY = "ADD_ENERGY";
		[NonSerialized]
		public static string EVOLVE_CARDS = "EVOLVE_CARDS";
		[NonSerialized]
		public static string ENHANCE_CARD_V2 = "ENHANCE_CARD_V2";
		[NonSerialized]
		public static string TAKEOFF_GEAR_CARD_V2 = "TAKEOFF_GEAR_CARD_V2";
		[NonSerialized]
		public static string MOVE_ONE_CARD = "MOVE_ONE_CARD";
		[NonSerialized]
		public static string MOVE_MANY_CARD = "MOVE_MANY_CARD";
		[NonSerialized]
		public static string START_MATCH = "START_MATCH";
		[NonSerialized]
		public static string CHECK_BUY_ITEM = "CHECK_BUY_ITEM";
		[NonSerialized]
		public static string BUY_ITEM = "BUY_ITEM";
		[NonSerialized]
		public static string PICK_ITEM = "PICK_ITEM";
		[NonSerialized]
		public static string SET_LINEUP = "SET_LINEUP";
		[NonSerialized]
		public static string END_MATCH = "END_MATCH";
		[NonSerialized]
		public static string TRAIN_CARD = "TRAIN_CARD";
		[NonSerialized]
		public static string SELL_CARD = "SELL_CARD";
		[NonSerialized]
		public static string START_PVP = "START_PVP";
		[NonSerialized]
		public static string END_PVP = "END_PVP";
		[NonSerialized]
		public static string GET_PVPREWARDS = "GET_PVP_REWARDS";
		[NonSerialized]
		public static string PROMPT_UPGRADE = "PROMPT_UPGRADE";
		[NonSerialized]
		public static string GET_ACTIVITY = "GET_ACTIVITY";
		[NonSerialized]
		public static string BUY_ENERGY = "BUY_ENERGY";
		[NonSerialized]
		public static string GET_WORLDMAP = "GET_WORLDMAP";
		[NonSerialized]
		public static string GOTO_WORLDMAP = "GOTO_WORLDMAP";
		[NonSerialized]
		public static string GOTO_EARTH = "GOTO_EARTH";
		[NonSerialized]
		public static string GOTO_PVP_SEARCH = "GOTO_PVP_SEARCH";
		[NonSerialized]
		public static string GET_LEAGUEINFO = "GET_LEAGUEINFO";
		[NonSerialized]
		public static string GET_PVPINFO = "GET_PVPINFO";
		[NonSerialized]
		public static string GET_LEAGUENPCINFO = "GET_LEAGUENPCINFO";
		[NonSerialized]
		public static string GOTO_COMPARETEAM = "GOTO_COMPARESCREEN";
		[NonSerialized]
		public static string SCREEN_COMPARETEAM = "SCREEN_COMPARETEAM";
		[NonSerialized]
		public static string GOTO_MATCHREWARD = "GOTO_MATCHREWARD";
		[NonSerialized]
		public static string SCREEN_MATCHREWARD = "SCREEN_MATCHREWARD";
		[NonSerialized]
		public static string GOTO_PREV_FROM_MATCH = "GOTO_PREV_FROM_MATCH";
		[NonSerialized]
		public static string GET_REGULARLEAGUE = "GET_REGULARLEAGUE";
		[NonSerialized]
		public static string GET_PLAYOFFLEAGUE = "GET_PLAYOFFLEAGUE";
		[NonSerialized]
		public static string CLOSE_LEAGUE = "CLOSE_LEAGUE";
		[NonSerialized]
		public static string SCREEN_CARDCONTORLPANEL = "SCREEN_CARDCONTORLPANEL";
		[NonSerialized]
		public static string GOTO_CARDCONTROL = "GOTO_CARDCONTROL";
		[NonSerialized]
		public static string SCREEN_ALLCARDSCREEN = "SCREEN_ALLCARDSCREEN";
		[NonSerialized]
		public static string GOTO_ALLCARDS = "GOTO_ALLCARDS";
		[NonSerialized]
		public static string GET_PLAYER = "GET_PLAYER";
		[NonSerialized]
		public static string SCREEN_EVOLVEPLAYER = "SCREEN_EVOLVEPLAYER";
		[NonSerialized]
		public static string GOTO_EVOLVEPLAYER = "GOTO_EVOLVEPLAYER";
		[NonSerialized]
		public static string SCREEN_EQUIPMENTSCREEN = "SCREEN_EQUIPMENTSCREEN";
		[NonSerialized]
		public static string GOTO_EQUIPMENT = "GOTO_EQUIPMENT";
		[NonSerialized]
		public static string GET_ALLCARD = "GET_ALLCARD";
		[NonSerialized]
		public static string SCREEN_TRAINPLAYER = "SCREEN_TRAINPLAYER";
		[NonSerialized]
		public static string GOTO_TRAINPLAYER = "GOTO_TRAINPLAYER";
		[NonSerialized]
		public static string PREVIEW_EVOLVE = "PREVIEW_EVOLVE";
		[NonSerialized]
		public static string PREVIEW_TRIAN = "PREVIEW_TRIAN";
		[NonSerialized]
		public static string GOTO_CHANGELINEUP = "GOTO_CHANGELINEUP";
		[NonSerialized]
		public static string GOTO_CARDDETAIL = "GOTO_CARDDETAIL";
		[NonSerialized]
		public static string SCREEN_CHANGELINEUP = "SCREEN_CHANGELINEUP";
		[NonSerialized]
		public static string SCREEN_CARDDETAIL = "SCREEN_CARDDETAIL";
		[NonSerialized]
		public static string SCREEN_CARDAPPRAISE = "SCREEN_CARDAPPRAISE";
		[NonSerialized]
		public static string GOTO_MYSTERIOUSCARD = "GOTO_MYSTERIOUSCARD";
		[NonSerialized]
		public static string GET_MYSTERIOUSCARD = "GET_MYSTERIOUSCARD";
		[NonSerialized]
		public static string GET_CLUBDATA = "GET_CLUBDATA";
		[NonSerialized]
		public static string SEARCH_CLUB = "SEARCH_CLUB";
		[NonSerialized]
		public static string JOIN_CLUB = "JOIN_CLUB";
		[NonSerialized]
		public static string CREATE_CLUB = "CREATE_CLUB";
		[NonSerialized]
		public static string CLUB_DONATE = "CLUB_DONATE";
		[NonSerialized]
		public static string DONATE_CLUB = "DONATE_CLUB";
		[NonSerialized]
		public static string QUIT_CLUB = "QUIT_CLUB";
		[NonSerialized]
		public static string UPGRADE_CLUB = "UPGRADE_CLUB";
		[NonSerialized]
		public static string CLUB_SIGNIN = "CLUB_SIGNIN";
		[NonSerialized]
		public static string CLUB_INTERACTION = "CLUB_INTERACTION";
		[NonSerialized]
		public static string CLUB_MEMBER_SETING = "CLUB_MEMBER_SETING";
		[NonSerialized]
		public static string CLUB_DETAIL = "CLUB_DETAIL";
		[NonSerialized]
		public static string NEARBY_CLUB = "NEARBY_CLUB";
		[NonSerialized]
		public static string GET_RECOMMEND_CLUB = "GET_RECOMMEND_CLUB";
		[NonSerialized]
		public static string GET_USER_TEAM_INFO = "GET_USER_TEAM_INFO";
		[NonSerialized]
		public static string USER_LOCATION = "USER_LOCATION";
		[NonSerialized]
		public static string CLUB_UPDATENOTICE = "CLUB_UPDATENOTICE";
		[NonSerialized]
		public static string GET_CLUB_MEMBER = "GET_CLUB_MEMBER";
		[NonSerialized]
		public static string GOTO_FANSINFO = "GOTO_FANSINFO";
		[NonSerialized]
		public static string GET_FANSINFO = "GET_FANSINFO";
		[NonSerialized]
		public static string SCREEN_FANSINFO = "SCREEN_FANSINFO";
		[NonSerialized]
		public static string GOTO_GOLDCUP = "GOTO_GOLDCUP";
		[NonSerialized]
		public static string SCREEN_GOLDCUP = "SCREEN_GOLDCUP";
		[NonSerialized]
		public static string GET_NOTICE = "GET_NOTICE";
		[NonSerialized]
		public static string GOTO_FTEREWARD = "GOTO_FTEREWARD";
		[NonSerialized]
		public static string SCREEN_FTEREWARD = "SCREEN_FTEREWARD";
		[NonSerialized]
		public static string GET_CLUBCONTRIBUTEITEM = "GET_CLUBCONTRIBUTEITEM";
		[NonSerialized]
		public static string BUY_CLUB_ITEM = "BUY_CLUB_ITEM";
		[NonSerialized]
		public static string GET_CLUB_MARKET_CARD = "GET_CLUB_MARKET_CARD";
		[NonSerialized]
		public static string SIGN_CLUB_CARD = "SIGN_CLUB_CARD";
		[NonSerialized]
		public static string SELL_CARD_AT_CLUB = "SELL_CARD_AT_CLUB";
		[NonSerialized]
		public static string BUY_CLUB_CARD = "BUY_CLUB_CARD";
		[NonSerialized]
		public static string GET_RECOMMEND = "GET_RECOMMEND";
		[NonSerialized]
		public static string GET_RECOMMEND_DETAIL = "GET_RECOMMEND_DETAIL";
		[NonSerialized]
		public static string GET_CLUB_MESSAGE = "GET_CLUB_MESSAGE";
		[NonSerialized]
		public static string SEND_CLUB_MESSAGE = "SEND_CLUB_MESSAGE";
		[NonSerialized]
		public static string CLUB_JOINRESPONSE = "CLUB_JOINRESPONSE";
		[NonSerialized]
		public static string SEND_CLUB_RESPONSE = "SEND_CLUB_RESPONSE";
		[NonSerialized]
		public static string CLUB_STARTMATCH = "CLUB_STARTMATCH";
		[NonSerialized]
		public static string CLUB_ENDMATCH = "CLUB_ENDMATCH";
		[NonSerialized]
		public static string OPEN_CHATROOM = "OPEN_CHATROOM";
		[NonSerialized]
		public static string GET_CHATROOMMESSAGE = "GET_CHATROOMMESSAGE";
		[NonSerialized]
		public static string SEND_CHATROOMMESSAGE = "SEND_CHATROOMMESSAGE";
		[NonSerialized]
		public static string GOTO_CHATROOM = "GOTO_CHATROOM";
		[NonSerialized]
		public static string SCREEN_CHATROOM = "SCREEN_CHATROOM";
		[NonSerialized]
		public static string GET_SYSTEM_MESSAGE = "GET_SYSTEM_MESSAGE";
		[NonSerialized]
		public static string GET_CLUBMATCHINFO = "GET_CLUBMATCHINFO";
		[NonSerialized]
		public static string SCREEN_CHAMPIONSHIP = "SCREEN_CHAMPIONSHIP";
		[NonSerialized]
		public static string SCREEN_TIMELIMIT = "SCREEN_TIMELIMIT";
		[NonSerialized]
		public static string GET_MYPROFILE = "GET_MYPROFILE";
		[NonSerialized]
		public static string GOTO_SCOUT = "GOTO_SCOUT";
		[NonSerialized]
		public static string SCREEN_SCOUT = "SCREEN_SCOUT";
		[NonSerialized]
		public static string GET_SCOUT = "GET_SCOUT";
		[NonSerialized]
		public static string GET_CLUBGIFT = "GET_CLUBGIFT";
		[NonSerialized]
		public static string DISBAND_CLUB = "DISBAND_CLUB";

		/// <summary>
		/// Empty in the base class. Every override below calls it first, which currently adds
		/// nothing, then makes its own connectState calls.
		/// </summary>
		public virtual void enter (GameController p_gameController)
		{
		}

		/// <summary>
		/// Empty in the base class. The Goto overrides use this hook to ask the controller, through
		/// takeState, for their own GOTO name each time it is called.
		/// </summary>
		public virtual void update (GameController p_gameController, int p_time)
		{
		}
		
		/// <summary>
		/// Empty in the base class. The overrides below only call through to it, so no Goto state
		/// makes any controller call when it is left.
		/// </summary>
		public virtual void exit (GameController p_gameController)
		{
		}
	}

	/// <summary>
	/// Moves to the all-cards screen behind a fade. Its chain is GOTO_ALLCARDS, then
	/// FADE_OUT_STATE, then SCREEN_ALLCARDSCREEN, then FADE_IN_STATE.
	/// </summary>
	[Serializable]
	public class GotoAllCards : GameState
	{
		public GotoAllCards ()
		{
		}
		
		/// <summary>
		/// Each connectState call pairs a name with the name linked after it. The three calls share
		/// their middle names, so the chain can be read left to right across the calls.
		/// </summary>
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_ALLCARDS, GameState.FADE_OUT_STATE);
			// Other Goto states link FADE_OUT_STATE to their own next step. Entering a different
			// Goto state therefore calls connectState on this same name again with a different
			// target.
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.SCREEN_ALLCARDSCREEN);
			p_gameController.connectState (GameState.SCREEN_ALLCARDSCREEN, GameState.FADE_IN_STATE);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// The name asked for is the head of the chain that enter linked first. A null result
			// leaves the current state unchanged, and the same check runs again on the next update
			// call.
			var state = p_gameController.takeState (GameState.GOTO_ALLCARDS);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		/// <summary>
		/// No connectState or other controller calls happen here, so this class leaves the links
		/// made in enter in place when the state is left.
		/// </summary>
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves to the assistant screen and adds a GET_ASSISTANT step between the fade-out and the
	/// screen. Its chain is GOTO_ASSISTANT, FADE_OUT_STATE, GET_ASSISTANT, SCREEN_ASSISTANT,
	/// FADE_IN_STATE.
	/// </summary>
	[Serializable]
	public class GotoAssistant : GameState
	{
		public GotoAssistant ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_ASSISTANT, GameState.FADE_OUT_STATE);
			// With four links instead of three, the fetch name comes after the fade-out and before
			// the screen name. Reordering these calls does not change the pairs, only the order in
			// which connectState sees them.
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.GET_ASSISTANT);
			p_gameController.connectState (GameState.GET_ASSISTANT, GameState.SCREEN_ASSISTANT);
			p_gameController.connectState (GameState.SCREEN_ASSISTANT, GameState.FADE_IN_STATE);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// The update step works the same way as in GotoAllCards but polls GOTO_ASSISTANT. A
			// null result means no change on this call.
			var state = p_gameController.takeState (GameState.GOTO_ASSISTANT);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Same shape as GotoAllCards, with SCREEN_CARDCONTORLPANEL as the screen step. Refer to it
	/// through the constant rather than retyping its value, because the value is spelled exactly as
	/// the field is.
	/// </summary>
	[Serializable]
	public class GotoCardControl : GameState
	{
		public GotoCardControl ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			// The chain has three links: GOTO_CARDCONTROL to FADE_OUT_STATE, then to
			// SCREEN_CARDCONTORLPANEL, then to FADE_IN_STATE.
			p_gameController.connectState (GameState.GOTO_CARDCONTROL, GameState.FADE_OUT_STATE);
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.SCREEN_CARDCONTORLPANEL);
			p_gameController.connectState (GameState.SCREEN_CARDCONTORLPANEL, GameState.FADE_IN_STATE);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_CARDCONTROL);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}


	/// <summary>
	/// Moves straight to the card detail screen with a single link and no fade or fetch step.
	/// GOTO_CARDDETAIL is followed directly by SCREEN_CARDDETAIL.
	/// </summary>
	[Serializable]
	public class GotoCardDetail : GameState
	{
		public GotoCardDetail ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_CARDDETAIL, GameState.SCREEN_CARDDETAIL);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// Only GOTO_CARDDETAIL is polled. The screen name is reached through the link made in
			// enter, not through a separate check here.
			var state = p_gameController.takeState (GameState.GOTO_CARDDETAIL);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Like GotoCardDetail, this is a single link with no fade: GOTO_CHANGELINEUP goes directly to
	/// SCREEN_CHANGELINEUP.
	/// </summary>
	[Serializable]
	public class GotoChangeLineUp : GameState
	{
		public GotoChangeLineUp ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_CHANGELINEUP, GameState.SCREEN_CHANGELINEUP);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_CHANGELINEUP);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Opens the chat room in two steps with no fade. GOTO_CHATROOM leads to OPEN_CHATROOM, which
	/// leads to SCREEN_CHATROOM.
	/// </summary>
	[Serializable]
	public class GotoChatRoomState : GameState
	{
		public GotoChatRoomState ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			// OPEN_CHATROOM sits before the screen name in the chain, the same place that the GET
			// steps take in other Goto states.
			p_gameController.connectState (GameState.GOTO_CHATROOM, GameState.OPEN_CHATROOM);
			p_gameController.connectState (GameState.OPEN_CHATROOM, GameState.SCREEN_CHATROOM);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_CHATROOM);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves toward club data behind a fade. The chain ends at GET_CLUBDATA, and this class adds no
	/// FADE_IN_STATE or SCREEN link of its own.
	/// </summary>
	[Serializable]
	public class GotoClubState : GameState
	{
		public GotoClubState ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			// Reads game.user.hasInClub through the controller, so game and user must be non-null
			// when this state is entered, or the access throws. Both branches link GOTO_CLUB to
			// FADE_OUT_STATE and FADE_OUT_STATE to GET_CLUBDATA.
			if (p_gameController.game.user.hasInClub) {
				p_gameController.connectState (GameState.GOTO_CLUB, GameState.FADE_OUT_STATE);
				p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.GET_CLUBDATA);
			} else {
				p_gameController.connectState (GameState.GOTO_CLUB, GameState.FADE_OUT_STATE);
				p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.GET_CLUBDATA);
			}
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// The poll uses GOTO_CLUB, the name that both branches of enter link first.
			var state = p_gameController.takeState (GameState.GOTO_CLUB);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves to the team comparison screen with one link and no fade. The value of GOTO_COMPARETEAM
	/// is "GOTO_COMPARESCREEN", which differs from the field name.
	/// </summary>
	[Serializable]
	public class GotoCompareTeamState : GameState
	{
		public GotoCompareTeamState ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_COMPARETEAM, GameState.SCREEN_COMPARETEAM);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_COMPARETEAM);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves to team creation behind a fade, with the same three-link shape as GotoAllCards. The
	/// chain is GOTO_CREATETEAM, FADE_OUT_STATE, SCREEN_CREATETEAM, FADE_IN_STATE.
	/// </summary>
	[Serializable]
	public class GotoCreateTeam : GameState
	{
		public GotoCreateTeam ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_CREATETEAM, GameState.FADE_OUT_STATE);
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.SCREEN_CREATETEAM);
			p_gameController.connectState (GameState.SCREEN_CREATETEAM, GameState.FADE_IN_STATE);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_CREATETEAM);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Despite its GOTO_DEFENSE name, this chain leads to the message screen. It is the one chain
	/// here where the GET step comes after the screen: FADE_OUT_STATE, SCREEN_MESSAGE,
	/// GET_BATTLE_REPORT, then FADE_IN_STATE.
	/// </summary>
	[Serializable]
	
	public class GotoDefense : GameState
	{
		public GotoDefense ()
		{
		}

		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);	
			p_gameController.connectState (GameState.GOTO_DEFENSE, GameState.FADE_OUT_STATE);
			// The order is SCREEN_MESSAGE first and GET_BATTLE_REPORT second, the reverse of
			// GotoAssistant and GotoFansInfo, where the GET name comes before the SCREEN name.
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.SCREEN_MESSAGE);
			p_gameController.connectState (GameState.SCREEN_MESSAGE, GameState.GET_BATTLE_REPORT);
			p_gameController.connectState (GameState.GET_BATTLE_REPORT, GameState.FADE_IN_STATE);
		}
	
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// Polls GOTO_DEFENSE. A null result leaves the state as it is until a later update
			// call.
			var state = p_gameController.takeState (GameState.GOTO_DEFENSE);
			if (null != state)
				p_gameController.changeState (state);
		}
	
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves straight to SCREEN_WORLDMAP from GOTO_EARTH with one link and no fade or fetch step.
	/// </summary>
	[Serializable]
	public class GotoEarth : GameState
	{
		public GotoEarth ()
		{
		}

		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);	
			p_gameController.connectState (GameState.GOTO_EARTH, GameState.SCREEN_WORLDMAP);
		}
	
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_EARTH);
			if (null != state)
				p_gameController.changeState (state);
		}
	
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves to the equipment screen behind a fade, with the same three-link shape as GotoAllCards
	/// but SCREEN_EQUIPMENTSCREEN as the screen step.
	/// </summary>
	[Serializable]
	public class GotoEquipment : GameState
	{
		public GotoEquipment ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_EQUIPMENT, GameState.FADE_OUT_STATE);
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.SCREEN_EQUIPMENTSCREEN);
			p_gameController.connectState (GameState.SCREEN_EQUIPMENTSCREEN, GameState.FADE_IN_STATE);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// Polls GOTO_EQUIPMENT, the head of the chain linked in enter, and changes state only
			// on a non-null result.
			var state = p_gameController.takeState (GameState.GOTO_EQUIPMENT);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves to the player evolve screen behind a fade. The chain is GOTO_EVOLVEPLAYER,
	/// FADE_OUT_STATE, SCREEN_EVOLVEPLAYER, FADE_IN_STATE; the class name and the GOTO name differ,
	/// so search for the constant.
	/// </summary>
	[Serializable]
	public class GotoEvolveState : GameState
	{
		public GotoEvolveState ()
		{
		}
		
		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);
			p_gameController.connectState (GameState.GOTO_EVOLVEPLAYER, GameState.FADE_OUT_STATE);
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.SCREEN_EVOLVEPLAYER);
			p_gameController.connectState (GameState.SCREEN_EVOLVEPLAYER, GameState.FADE_IN_STATE);
		}
		
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_EVOLVEPLAYER);
			if (null != state)
				p_gameController.changeState (state);
		}
		
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}

	/// <summary>
	/// Moves to the FTE reward screen behind a fade and places GET_ALLCARD, a name it shares with
	/// no other Goto state here, between the fade-out and SCREEN_FTEREWARD.
	/// </summary>
	[Serializable]
	public class GotoFTEReward : GameState
	{
		public GotoFTEReward ()
		{
		}

		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);	
			p_gameController.connectState (GameState.GOTO_FTEREWARD, GameState.FADE_OUT_STATE);
			// The chain is GOTO_FTEREWARD, FADE_OUT_STATE, GET_ALLCARD, SCREEN_FTEREWARD,
			// FADE_IN_STATE: four links with the GET name ahead of the screen.
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.GET_ALLCARD);
			p_gameController.connectState (GameState.GET_ALLCARD, GameState.SCREEN_FTEREWARD);
			p_gameController.connectState (GameState.SCREEN_FTEREWARD, GameState.FADE_IN_STATE);
		}
	
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			var state = p_gameController.takeState (GameState.GOTO_FTEREWARD);
			if (null != state)
				p_gameController.changeState (state);
		}
	
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}


	/// <summary>
	/// Moves to the fans info screen behind a fade, with a fetch step in the same position as in
	/// GotoAssistant. The chain is GOTO_FANSINFO, FADE_OUT_STATE, GET_FANSINFO, SCREEN_FANSINFO,
	/// FADE_IN_STATE.
	/// </summary>
	[Serializable]
	public class GotoFansInfo : GameState
	{
		public GotoFansInfo ()
		{
		}

		public override void enter (GameController p_gameController)
		{
			base.enter (p_gameController);	
			p_gameController.connectState (GameState.GOTO_FANSINFO, GameState.FADE_OUT_STATE);
			p_gameController.connectState (GameState.FADE_OUT_STATE, GameState.GET_FANSINFO);
			p_gameController.connectState (GameState.GET_FANSINFO, GameState.SCREEN_FANSINFO);
			p_gameController.connectState (GameState.SCREEN_FANSINFO, GameState.FADE_IN_STATE);
		}
	
		public override void update (GameController p_gameController, int p_time)
		{
			base.update (p_gameController, p_time);
			// Polls GOTO_FANSINFO. Once takeState returns non-null, the result goes to
			// changeState; otherwise this call does nothing.
			var state = p_gameController.takeState (GameState.GOTO_FANSINFO);
			if (null != state)
				p_gameController.changeState (state);
		}
	
		public override void exit (GameController p_gameController)
		{
			base.exit (p_gameController);
		}
	}
