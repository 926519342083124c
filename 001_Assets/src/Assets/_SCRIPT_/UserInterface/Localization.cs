/*
 * Maps string keys to display text for the current language, loaded from a JSON resource. The
 * public static fields are keys whose values equal their own names. Callers hand a key to
 * getString, which creates one shared instance on first use, looks the key up in that instance's
 * Hashtable, and falls back to the lowercased key when no string is found. The constructor and
 * setLanguage both load the Resources path "Localization/localization" plus a language code,
 * decode it with MiniJSON and copy its top-level entries through parseData. The starting language
 * is CN, changeLanguage replaces the whole table, and every static entry point goes through the
 * same lazy-creation check.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Instances come only from the static methods below, through s_instance; the class is not a
/// MonoBehaviour, so it is built with new rather than attached to a GameObject.
/// </summary>
[System.Serializable]
public class Localization
{
	/// <summary>
	/// Each key's value is its own name, and the Hashtable lookup is exact and case-sensitive, so
	/// the JSON file must contain the same spelling. A key absent from the file is shown as its
	/// lowercased name, e.g. TXT_BUTTON_PLAY displays as "txt_button_play".
	/// </summary>
	public static string Text_String			= "Text_String";

	//general
	public static string TXT_BUTTON_STORE		= "TXT_BUTTON_STORE";
	public static string TXT_BUTTON_PLAY		= "TXT_BUTTON_PLAY";
	public static string TXT_BUTTON_MANAGETEAM	= "TXT_BUTTON_MANAGETEAM";
	public static string TXT_BUTTON_ACHIEVEMENTS= "TXT_BUTTON_ACHIEVEMENTS";
	public static string TXT_BUTTON_FREEAGENT	= "TXT_BUTTON_FREEAGENT";
	public static string TXT_BUTTON_START		= "TXT_BUTTON_START";
	public static string TXT_BUTTON_BACK		= "TXT_BUTTON_BACK";
	public static string TXT_BUTTON_CONTINUE	= "TXT_BUTTON_CONTINUE";
	public static string TXT_BUTTON_ROSTER		= "TXT_BUTTON_ROSTER";
	public static string TXT_BUTTON_STANDINGS	= "TXT_BUTTON_STANDINGS";
	public static string TXT_BUTTON_TRAINING	= "TXT_BUTTON_TRAINING";
	public static string TXT_BUTTON_HOME		= "TXT_BUTTON_HOME";
	public static string TXT_BUTTON_DECK		= "TXT_BUTTON_DECK";
	public static string TXT_BUTTON_EVOLVE		= "TXT_BUTTON_EVOLVE";
	public static string TXT_BUTTON_REMOVE		= "TXT_BUTTON_REMOVE";
	public static string TXT_BUTTON_RECYCLE		= "TXT_BUTTON_RECYCLE";
	public static string TXT_BUTTON_INFORMATION	= "TXT_BUTTON_INFORMATION";
	public static string TXT_BUTTON_CANCEL		= "TXT_BUTTON_CANCEL";
	public static string TXT_BUTTON_BUY			= "TXT_BUTTON_BUY";
	public static string TXT_BUTTON_ENHANCE		= "TXT_BUTTON_ENHANCE";
	public static string TXT_BUTTON_ACCEPT		= "TXT_BUTTON_ACCEPT";
	public static string TXT_BUTTON_MOVE		= "TXT_BUTTON_MOVE";
	public static string TXT_BUTTON_MOVEONE		= "TXT_BUTTON_MOVEONE";
	public static string TXT_BUTTON_MOVEALL		= "TXT_BUTTON_MOVEALL";
	public static string TXT_BUTTON_SWAP		= "TXT_BUTTON_SWAP";
	
	//game actions
	public static string TXT_ACTION_DUNK		= "TXT_ACTION_DUNK";
	public static string TXT_ACTION_SHOOT		= "TXT_ACTION_SHOOT";
	public static string TXT_ACTION_BLOCK		= "TXT_ACTION_BLOCK";
	public static string TXT_ACTION_STEAL		= "TXT_ACTION_STEAL";
	public static string TXT_ACTION_DRIVE		= "TXT_ACTION_DRIVE";
	public static string TXT_ACTION_DEFEND		= "TXT_ACTION_DEFEND";
	public static string TXT_ACTION_FASTBREAK	= "TXT_ACTION_FASTBREAK";
	public static string TXT_ACTION_LAYUP		= "TXT_ACTION_LAYUP";
	public static string TXT_ACTION_PASS		= "TXT_ACTION_PASS";
	public static string TXT_ACTION_CLEAR 		= "TXT_ACTION_CLEAR";

	//position
	public static string TXT_POSITION_POINTGUARD		= "TXT_POSITION_POINTGUARD";
	public static string TXT_POSITION_SHOOTINGGUARD		= "TXT_POSITION_SHOOTINGGUARD";
	public static string TXT_POSITION_SMALLFORWARD		= "TXT_POSITION_SMALLFORWARD";
	public static string TXT_POSITION_POWERFORWARD		= "TXT_POSITION_POWERFORWARD";
	public static string TXT_POSITION_CENTER			= "TXT_POSITION_CENTER";
	/// <summary>
	/// The short forms sit beside the full position names as separate keys, so the file needs an
	/// entry for each form; one is never derived from the other here.
	/// </summary>
	public static string TXT_POSITION_PG				= "TXT_POSITION_PG";
	public static string TXT_POSITION_SG				= "TXT_POSITION_SG";
	public static string TXT_POSITION_SF				= "TXT_POSITION_SF";
	public static string TXT_POSITION_PF				= "TXT_POSITION_PF";
	public static string TXT_POSITION_C					= "TXT_POSITION_C";

	//feedback messages
	public static string TXT_FEEDBACK_FASTBREAK1		= "TXT_FEEDBACK_FASTBREAK1";
	/// <summary>
	/// Numbered variants such as FASTBREAK1 and FASTBREAK2 are distinct keys; nothing in this class
	/// picks among them, so any choice between variants is made by the caller.
	/// </summary>
	public static string TXT_FEEDBACK_FASTBREAK2		= "TXT_FEEDBACK_FASTBREAK2";
	public static string TXT_FEEDBACK_DEFENSE			= "TXT_FEEDBACK_DEFENSE";
	public static string TXT_FEEDBACK_STEAL				= "TXT_FEEDBACK_STEAL";
	public static string TXT_FEEDBACK_TURNOVER			= "TXT_FEEDBACK_TURNOVER";
	public static string TXT_FEEDBACK_REBOUND			= "TXT_FEEDBACK_REBOUND";
	public static string TXT_FEEDBACK_BLOCKED1			= "TXT_FEEDBACK_BLOCKED1";
	public static string TXT_FEEDBACK_BLOCKED2			= "TXT_FEEDBACK_BLOCKED2";
	public static string TXT_FEEDBACK_BLOCKED3			= "TXT_FEEDBACK_BLOCKED3";
	public static string TXT_FEEDBACK_BLOCKED4			= "TXT_FEEDBACK_BLOCKED4";
	public static string TXT_FEEDBACK_DUNK1				= "TXT_FEEDBACK_DUNK1";
	public static string TXT_FEEDBACK_DUNK2				= "TXT_FEEDBACK_DUNK2";
	public static string TXT_FEEDBACK_TWOPOINT			= "TXT_FEEDBACK_TWOPOINT";
	public static string TXT_FEEDBACK_THREEPOINT1		= "TXT_FEEDBACK_THREEPOINT1";
	public static string TXT_FEEDBACK_THREEPOINT2		= "TXT_FEEDBACK_THREEPOINT2";
	public static string TXT_FEEDBACK_SWISH1			= "TXT_FEEDBACK_SWISH1";
	public static string TXT_FEEDBACK_SWISH2			= "TXT_FEEDBACK_SWISH2";
	public static string TXT_FEEDBACK_MISS1				= "TXT_FEEDBACK_MISS1";
	public static string TXT_FEEDBACK_MISS2				= "TXT_FEEDBACK_MISS2";
	public static string TXT_FEEDBACK_CLEARBALL			= "TXT_FEEDBACK_CLEARBALL";
	public static string TXT_FEEDBACK_CLEARINGBALL		= "TXT_FEEDBACK_CLEARINGBALL";
	public static string TXT_FEEDBACK_TRYAGAIN			= "TXT_FEEDBACK_TRYAGAIN";
	public static string TXT_FEEDBACK_SELECTLOCATION	= "TXT_FEEDBACK_SELECTLOCATION";

	//skill names
	public static string TXT_SKILL_SHOOT				= "TXT_SKILL_SHOOT";
	public static string TXT_SKILL_DUNK					= "TXT_SKILL_DUNK";
	public static string TXT_SKILL_PASS					= "TXT_SKILL_PASS";
	public static string TXT_SKILL_DEFENSE				= "TXT_SKILL_DEFENSE";
	public static string TXT_SKILL_REBOUND				= "TXT_SKILL_REBOUND";
	public static string TXT_SKILL_VISION				= "TXT_SKILL_VISION";
	public static string TXT_SKILL_SPEED				= "TXT_SKILL_SPEED";
	
	//training messages
	public static string TXT_TRAINING_3PSHOOTING		= "TXT_TRAINING_3PSHOOTING";
	public static string TXT_TRAINING_2PSHOOTING		= "TXT_TRAINING_2PSHOOTING";
	public static string TXT_TRAINING_DRIVEDRUNK		= "TXT_TRAINING_DRIVEDRUNK";

	//general labels
	public static string TXT_LABEL_TEAMSTATS			= "TXT_LABEL_TEAMSTATS";
	public static string TXT_LABEL_TEAMRATING			= "TXT_LABEL_TEAMRATING";
	public static string TXT_LABEL_OFFENSERATING		= "TXT_LABEL_OFFENSERATING";
	public static string TXT_LABEL_DEFENSERATING		= "TXT_LABEL_DEFENSERATING";
	public static string TXT_LABEL_GENERALRATING		= "TXT_LABEL_GENERALRATING";
	public static string TXT_LABEL_SEASONRECORD			= "TXT_LABEL_SEASONRECORD";
	public static string TXT_LABEL_PLAYS				= "TXT_LABEL_PLAYS";
	public static string TXT_LABEL_OFFENSE				= "TXT_LABEL_OFFENSE";
	public static string TXT_LABEL_DEFENSE				= "TXT_LABEL_DEFENSE";
	public static string TXT_LABEL_HALFTIME				= "TXT_LABEL_HALFTIME";
	public static string TXT_LABEL_VS					= "TXT_LABEL_VS";
	public static string TXT_LABEL_HOMESCORE			= "TXT_LABEL_HOMESCORE";
	public static string TXT_LABEL_AWAYSCORE			= "TXT_LABEL_AWAYSCORE";
	public static string TXT_LABEL_SHOTPERCENT			= "TXT_LABEL_SHOTPERCENT";
	public static string TXT_LABEL_FIELDGOALS			= "TXT_LABEL_FIELDGOALS";
	public static string TXT_LABEL_THREEPOINTERS		= "TXT_LABEL_THREEPOINTERS";
	public static string TXT_LABEL_DUNKS				= "TXT_LABEL_DUNKS";
	public static string TXT_LABEL_REBOUNDS				= "TXT_LABEL_REBOUNDS";
	public static string TXT_LABEL_ASSISTS				= "TXT_LABEL_ASSISTS";
	public static string TXT_LABEL_BLOCKS				= "TXT_LABEL_BLOCKS";
	public static string TXT_LABEL_STEALS				= "TXT_LABEL_STEALS";
	public static string TXT_LABEL_ENDGAME				= "TXT_LABEL_ENDGAME";
	public static string TXT_LABEL_TEAMREWARDS			= "TXT_LABEL_TEAMREWARDS";
	public static string TXT_LABEL_PLAYERREWARDS		= "TXT_LABEL_PLAYERREWARDS";
	public static string TXT_LABEL_WIN					= "TXT_LABEL_WIN";
	public static string TXT_LABEL_LOSE					= "TXT_LABEL_LOSE";
	public static string TXT_LABEL_TIE					= "TXT_LABEL_TIE";
	public static string TXT_LABEL_BENCH				= "TXT_LABEL_BENCH";
	public static string TXT_LABEL_POS					= "TXT_LABEL_POS";
	public static string TXT_LABEL_NAME					= "TXT_LABEL_NAME";
	public static string TXT_LABEL_XP					= "TXT_LABEL_XP";
	public static string TXT_LABEL_FATIGUE				= "TXT_LABEL_FATIGUE";
	public static string TXT_LABEL_WINPERCENT			= "TXT_LABEL_WINPERCENT";
	public static string TXT_LABEL_WINS					= "TXT_LABEL_WINS";
	public static string TXT_LABEL_LOSSES				= "TXT_LABEL_LOSSES";
	public static string TXT_LABEL_RANK					= "TXT_LABEL_RANK";
	public static string TXT_LABEL_STARTINGLINEUP		= "TXT_LABEL_STARTINGLINEUP";
	public static string TXT_LABEL_DECK					= "TXT_LABEL_DECK";
	public static string TXT_LABEL_CARDS				= "TXT_LABEL_CARDS";
	public static string TXT_LABEL_PLAYERINFORMATION	= "TXT_LABEL_PLAYERINFORMATION";
	public static string TXT_LABEL_ROSTER				= "TXT_LABEL_ROSTER";
	public static string TXT_LABEL_RATING				= "TXT_LABEL_RATING";
	public static string TXT_LABEL_STANDING				= "TXT_LABEL_STANDING";
	public static string TXT_LABEL_NEXTPLAYER			= "TXT_LABEL_NEXTPLAYER";
	public static string TXT_LABEL_SKILLSTATS			= "TXT_LABEL_SKILLSTATS";
	public static string TXT_LABEL_EQUIPPEDGEAR			= "TXT_LABEL_EQUIPPEDGEAR";
	public static string TXT_LABEL_NOGEAR				= "TXT_LABEL_NOGEAR";
	public static string TXT_LABEL_PLAYERLEVEL			= "TXT_LABEL_PLAYERLEVEL";
	public static string TXT_LABEL_LEVEL				= "TXT_LABEL_LEVEL";
	public static string TXT_LABEL_TIME					= "TXT_LABEL_TIME";
	public static string TXT_LABEL_GAME					= "TXT_LABEL_GAME";
	public static string TXT_LABEL_GAMETIME				= "TXT_LABEL_GAMETIME";
	public static string TXT_LABEL_TIMEUNTIL			= "TXT_LABEL_TIMEUNTIL";
	public static string TXT_LABEL_NEXTGAME				= "TXT_LABEL_NEXTGAME";
	public static string TXT_LABEL_VERSUS				= "TXT_LABEL_VERSUS";
	public static string TXT_LABEL_TRAINING				= "TXT_LABEL_TRAINING";
	public static string TXT_LABEL_OVERTIME				= "TXT_LABEL_OVERTIME";
	public static string TXT_LABEL_OVERVIEW				= "TXT_LABEL_OVERVIEW";
	public static string TXT_LABEL_FRIENDNAME			= "TXT_LABEL_FRIENDNAME";
	public static string TXT_LABEL_CREATETEAM			= "TXT_LABEL_CREATETEAM";
	public static string TXT_LABEL_WELCOME_CREATE_TEAM	= "TXT_LABEL_WELCOME_CREATE_TEAM";
	public static string TXT_LABEL_TEAM_NAME 			= "TXT_LABEL_TEAM_NAME";
	public static string TXT_LABEL_CHOOSE_LOGO 			= "TXT_LABEL_CHOOSE_LOGO";
	public static string TXT_LABEL_TEAM_PROFILE 		= "TXT_LABEL_TEAM_PROFILE";
	public static string TXT_LABEL_FIRST_COLOR 			= "TXT_LABEL_FIRST_COLOR";
	public static string TXT_LABEL_SECOND_COLOR 		= "TXT_LABEL_SECOND_COLOR";
	public static string TXT_LABEL_START_GAME 			= "TXT_LABEL_START_GAME";
	public static string TXT_LABEL_CONTINUE 			= "TXT_LABEL_CONTINUE";
	public static string TXT_LABEL_RECYCLEINSTRUCTION	= "TXT_LABEL_RECYCLEINSTRUCTION";
	public static string TXT_LABEL_RECYCLEINSTRUCTION2	= "TXT_LABEL_RECYCLEINSTRUCTION2";
	public static string TXT_LABEL_CASH 				= "TXT_LABEL_CASH";
	public static string TXT_LABEL_COINS				= "TXT_LABEL_COINS";
	public static string TXT_LABEL_ERROR				= "TXT_LABEL_ERROR";
	public static string TXT_LABEL_PLAYERS				= "TXT_LABEL_PLAYERS";
	public static string TXT_LABEL_ENHANCE1				= "TXT_LABEL_ENHANCE1";
	public static string TXT_LABEL_ENHANCE2				= "TXT_LABEL_ENHANCE2";
	public static string TXT_LABEL_ENHANCE3				= "TXT_LABEL_ENHANCE3";
	public static string TXT_LABEL_EVOLVE1				= "TXT_LABEL_EVOLVE1";
	public static string TXT_LABEL_EVOLVE2				= "TXT_LABEL_EVOLVE2";
	public static string TXT_LABEL_STORE				= "TXT_LABEL_STORE";
	public static string TXT_LABEL_STOREBUY1			= "TXT_LABEL_STOREBUY1";
	public static string TXT_LABEL_STOREBUY2			= "TXT_LABEL_STOREBUY2";
	public static string TXT_LABEL_SEASONWON			= "TXT_LABEL_SEASONWON";
	public static string TXT_LABEL_ACHIEVEMENTSCOMPLETED= "TXT_LABEL_ACHIEVEMENTSCOMPLETED";
	public static string TXT_LABEL_FEATSCOMPLETED		= "TXT_LABEL_FEATSCOMPLETED";
	public static string TXT_LABEL_TOPPLAYER			= "TXT_LABEL_TOPPLAYER";
	public static string TXT_LABEL_SEASONCOMPLETE		= "TXT_LABEL_SEASONCOMPLETE";
	public static string TXT_LABEL_PLAYER_NAME			= "TXT_LABEL_PLAYER_NAME";
	public static string TXT_LABEL_TEAMNAME				= "TXT_LABEL_TEAMNAME";
	public static string TXT_LABEL_SEASON				= "TXT_LABEL_SEASON";
	public static string TXT_LABEL_PLAYOFF				= "TXT_LABEL_PLAYOFF";
	public static string TXT_LABEL_PA					= "TXT_LABEL_PA";
	public static string TXT_LABEL_PF					= "TXT_LABEL_PF";
	public static string TXT_LABEL_PLAYED				= "TXT_LABEL_PLAYED";
	public static string TXT_LABEL_SWAPPLAYER			= "TXT_LABEL_SWAPPLAYER";
	public static string TXT_LABEL_ENHANCEPLAYER		= "TXT_LABEL_ENHANCEPLAYER";
	
	//titles
	public static string TXT_TITLE_STORAGE				= "TXT_TITLE_STORAGE";
	public static string TXT_TITLE_BONUSREWARD			= "TXT_TITLE_BONUSREWARD";
	public static string TXT_TITLE_TRAININGREWARD		= "TXT_TITLE_TRAININGREWARD";
	public static string TXT_TITLE_ERROR				= "TXT_TITLE_ERROR";
	public static string TXT_TITLE_ERRORNOCOINS			= "TXT_TITLE_ERRORNOCOINS";
	public static string TXT_TITLE_ERRORNOCDECK			= "TXT_TITLE_ERRORNOCDECK";
	public static string TXT_TITLE_STORE				= "TXT_TITLE_STORE";
	public static string TXT_TITLE_ERRORNOEVOLVE		= "TXT_TITLE_ERRORNOEVOLVE";
	public static string TXT_TITLE_ERRORNOSLOT			= "TXT_TITLE_ERRORNOSLOT";
	public static string TXT_TITLE_ERRORNORECYCLE		= "TXT_TITLE_ERRORNORECYCLE";
	
	//error messages
	public static string TXT_ERROR_NOCOINS				= "TXT_ERROR_NOCOINS";
	public static string TXT_ERROR_NODECK				= "TXT_ERROR_NODECK";
	public static string TXT_ERROR_MAXEVOLVE			= "TXT_ERROR_MAXEVOLVE";
	public static string TXT_ERROR_NOSLOT				= "TXT_ERROR_NOSLOT";
	public static string TXT_ERROR_NORECYCLE			= "TXT_ERROR_NORECYCLE";
	public static string TXT_ERROR_REFRESH				= "TXT_ERROR_REFRESH";
	public static string TXT_ERROR_REVISION				= "TXT_ERROR_REVISION";
	
	//tutorial
	public static string TXT_DRILL_ACTION_2PSHOOT 		= "TXT_DRILL_ACTION_2PSHOOT";
	public static string TXT_DRILL_ACTION_3PSHOOT 		= "TXT_DRILL_ACTION_3PSHOOT";
	public static string TXT_DRILL_ACTION_DRIVE 		= "TXT_DRILL_ACTION_DRIVE";
	public static string TXT_NOCARD_1					= "TXT_NOCARD_1";
	public static string TXT_RECYCLE_FULL				= "TXT_RECYCLE_FULL";
	public static string TXT_FORFEIT_SEASON				= "TXT_FORFEIT_SEASON";
	public static string TXT_FORFEIT_TRAINING			= "TXT_FORFEIT_TRAINING";
	public static string TXT_ERS_1						= "TXT_ERS_1";
	public static string TXT_ERS_2						= "TXT_ERS_2";
	public static string TXT_ERS_3						= "TXT_ERS_3";
	public static string TXT_ERS_4						= "TXT_ERS_4";
	public static string TXT_NOTIF_MATCH_CD_0			= "TXT_NOTIF_MATCH_CD_0";
	public static string TXT_OFFENSIVE_VICTORY			= "TXT_OFFENSIVE_VICTORY";
	public static string TXT_DFFENSIVE_VICTORY			= "TXT_DFFENSIVE_VICTORY";
	public static string TXT_RECENT_SUPPORT				= "TXT_RECENT_SUPPORT";
	public static string TXT_RECENT_FOR_HELP			= "TXT_RECENT_FOR_HELP";
	public static string TXT_LEVEL						= "TXT_LEVEL";
	// Assistant
	public static string TXT_ASSISTANT_EXECUTION		= "TXT_ASSISTANT_EXECUTION";	
	public static string TXT_ASSISTANT_RECEIVE			= "TXT_ASSISTANT_RECEIVE";	
	public static string TXT_ASSISTANT_PERMANENT		= "TXT_ASSISTANT_PERMANENT";
	public static string TXT_ASSISTANT_DISPOSABLE		= "TXT_ASSISTANT_DISPOSABLE";
	public static string TXT_ASSISTANT_DAILY			= "TXT_ASSISTANT_DAILY";
	public static string TXT_ASSISTANT_EXPIREDATE		= "TXT_ASSISTANT_EXPIREDATE";
	public static string TXT_ASSISTANT_EXCHANGE			= "TXT_ASSISTANT_EXCHANGE";
	/// <summary>
	/// The PRE and TAIL halves are separate keys, each translated on its own; this class never
	/// joins them.
	/// </summary>
	public static string TXT_ASSISTANT_SEARCH_DESC1_PRE	= "TXT_ASSISTANT_SEARCH_DESC1_PRE";
	public static string TXT_ASSISTANT_SEARCH_DESC1_TAIL= "TXT_ASSISTANT_SEARCH_DESC1_TAIL";
	public static string TXT_ASSISTANT_SEARCH_DESC2_PRE	= "TXT_ASSISTANT_SEARCH_DESC2_PRE";
	public static string TXT_ASSISTANT_SEARCH_DESC2_TAIL= "TXT_ASSISTANT_SEARCH_DESC2_TAIL";
	public static string TXT_ASSISTANT_SEARCH_DESC3		= "TXT_ASSISTANT_SEARCH_DESC3";
	public static string TXT_NOCOIN_SINGN				= "TXT_NOCOIN_SINGN";
	public static string TXT_NODIAMON_SINGN				= "TXT_NODIAMON_SINGN";
	public static string TXT_SIGN_SUCCESS				= "TXT_SIGN_SUCCESS";
	public static string TXT_NOCOIN_DROP				= "TXT_NOCOIN_DROP";
	public static string TXT_NODIAMON_DROP				= "TXT_NODIAMON_DROP";
	public static string TXT_SEARCH_COUNTLESS			= "TXT_SEARCH_COUNTLESS";
	public static string TXT_HAVE_NO_CHANCE_SEARCH		= "TXT_HAVE_NO_CHANCE_SEARCH";
	public static string TXT_NOCOIN_SEARCH				= "TXT_NOCOIN_SEARCH";
	public static string TXT_NODIAMON_SEARCH			= "TXT_NODIAMON_SEARCH";
	public static string TXT_ASSISTANT_SIGNING			= "TXT_ASSISTANT_SIGNING";
	public static string TXT_REWARD_RECEIVE_SUCCESS		= "TXT_REWARD_RECEIVE_SUCCESS";
	public static string TXT_SCOUT_NOT_SEARCH			= "TXT_SCOUT_NOT_SEARCH";
	public static string TXT_SCOUT_SEARCH_EXPLAIN		= "TXT_SCOUT_SEARCH_EXPLAIN";
	public static string TXT_SCOUT_SEARCH_EXPLAIN_1		= "TXT_SCOUT_SEARCH_EXPLAIN_1";
	public static string TXT_SCOUT_SEARCH_SLIDE_CARD	= "TXT_SCOUT_SEARCH_SLIDE_CARD";

	//VIP
	public static string TXT_LABEL_VIP_PRIBILEGE		= "TXT_LABEL_VIP_PRIBILEGE";
	public static string TXT_LABEL_VIP_1_PRIBILEGE		= "TXT_LABEL_VIP_1_PRIBILEGE";
	public static string TXT_LABEL_VIP_2_PRIBILEGE		= "TXT_LABEL_VIP_2_PRIBILEGE";
	public static string TXT_LABEL_VIP_3_PRIBILEGE		= "TXT_LABEL_VIP_3_PRIBILEGE";
	public static string TXT_LABEL_VIP_4_PRIBILEGE		= "TXT_LABEL_VIP_4_PRIBILEGE";
	public static string TXT_LABEL_VIP_5_PRIBILEGE		= "TXT_LABEL_VIP_5_PRIBILEGE";
	public static string TXT_LABEL_VIP_6_PRIBILEGE		= "TXT_LABEL_VIP_6_PRIBILEGE";
	public static string TXT_LABEL_VIP_7_PRIBILEGE		= "TXT_LABEL_VIP_7_PRIBILEGE";
	public static string TXT_LABEL_VIP_8_PRIBILEGE		= "TXT_LABEL_VIP_8_PRIBILEGE";
	
	public static string TXT_STORE_VIP					= "TXT_STORE_VIP";
	
	public static string TXT_NO_ENOUGH_CARD_SPACE		= "TXT_NO_ENOUGH_CARD_SPACE";
	public static string TXT_ASSISTANT_VIP_INPROCESS	= "TXT_ASSISTANT_VIP_INPROCESS";
	public static string TXT_ASSISTANT_VIP_MAXLEVEL		= "TXT_ASSISTANT_VIP_MAXLEVEL";
	public static string TXT_VIP_LEVEL_NOT_ENOUGH		= "TXT_VIP_LEVEL_NOT_ENOUGH";
	
	// share
	public static string TXT_ACHIEVEMENT_SHARE_1		= "TXT_ACHIEVEMENT_SHARE_1";
	public static string TXT_ACHIEVEMENT_SHARE_2		= "TXT_ACHIEVEMENT_SHARE_2";
	public static string TXT_ACHIEVEMENT_SHARE_3		= "TXT_ACHIEVEMENT_SHARE_3";
	public static string TXT_ACHIEVEMENT_SHARE_MAX_1	= "TXT_ACHIEVEMENT_SHARE_MAX_1";
	public static string TXT_ACHIEVEMENT_SHARE_MAX_2	= "TXT_ACHIEVEMENT_SHARE_MAX_2";
	public static string TXT_ACHIEVEMENT_SHARE_MAX_3	= "TXT_ACHIEVEMENT_SHARE_MAX_3";
	
	public static string TXT_FAN_BELSS_NUM				= "TXT_FAN_BELSS_NUM";
	public static string TXT_APPRAISE_RESULT			= "TXT_APPRAISE_RESULT";	
	public static string TXT_NO_MYSTERIOUS_CARD			= "TXT_NO_MYSTERIOUS_CARD";
	public static string TXT_MAX_FANS_COUNT				= "TXT_MAX_FANS_COUNT";
	public static string TXT_MAX_COINS_COUNT			= "TXT_MAX_COINS_COUNT";

	/// <summary>
	/// Returns the translated text for p_string, creating the shared instance first if needed,
	/// which on the very first call loads and parses the CN file. A null from lookup means the key
	/// is absent or its value is not a string, and then the lowercased key is returned instead, so
	/// a non-null key always yields a non-null string. A null p_string throws from the Hashtable
	/// indexer rather than falling back.
	/// </summary>
	public static string getString(string p_string)
	{
		// Lazy creation: whichever static method runs first pays for the resource load and JSON
		// decode.
		if (null == s_instance)
			s_instance = new Localization(new Accessor());
		
		string ret = s_instance.lookup(p_string);
		return null == ret ? p_string.ToLower() : ret;
	}

	/// <summary>
	/// Same lookup and fallback as the single-argument overload, then substitutes numbered
	/// placeholders: element i of p_replaces replaces every "&lt;i+1&gt;". For a value "Level
	/// &lt;1&gt; of &lt;2&gt;" with replaces ["3","10"], the first pass gives "Level 3 of
	/// &lt;2&gt;" and the second gives "Level 3 of 10".
	/// </summary>
	public static string getString(string p_string, Array p_replaces)
	{
		if (null == s_instance)
			s_instance = new Localization(new Accessor());
		
		string ret = s_instance.lookup(p_string);
		if (null == ret) ret = p_string.ToLower();
		
		// Replacements run in index order on the growing result, so text inserted for <1> that
		// itself contains "<2>" is replaced in the next pass. "<1>" does not match inside "<10>"
		// because the closing bracket must follow the digit. A null p_replaces throws on length.
		for (int i = 0; i < p_replaces.length; i++)
			ret = ret.Replace("<" + (i+1) + ">", p_replaces[i] as string);

		return ret;
	}

	/// <summary>
	/// Reloads the table for p_language through setLanguage. When no instance exists yet, the
	/// constructor first loads CN, which is then discarded, so the first switch costs two loads.
	/// </summary>
	public static void changeLanguage(string p_language)
	{
		if (null == s_instance)
			s_instance = new Localization(new Accessor());
		
		s_instance.setLanguage(p_language);
	}

	/// <summary>
	/// Returns "CN" until changeLanguage runs. setLanguage stores the code before loading, so after
	/// a failed load this still reports the requested language.
	/// </summary>
	public static string getCurrLanguage()
	{
		if (null == s_instance)
			s_instance = new Localization(new Accessor());
		
		return s_instance.currLanguage;
	}
	
	/// <summary>
	/// Reports whether the key has a non-null value of any type, while getString accepts only
	/// strings. A key mapped to a number in the JSON is therefore a key here, yet getString still
	/// returns its lowercased name.
	/// </summary>
	public static bool isKey(string p_string)
	{
		if (null == s_instance)
			s_instance = new Localization(new Accessor());
		
		return s_instance.checkKey(p_string);
	}


	/// <summary>
	/// Language code appended to the resource name, e.g. "CN" selects Localization/localizationCN.
	/// </summary>
	string							m_currLanguage;
	/// <summary>
	/// Key-to-value table filled from the decoded JSON; values are kept as the decoder produced
	/// them, not converted to strings.
	/// </summary>
	System.Collections.Hashtable	m_dictionary;	
	/// <summary>
	/// The single shared instance used by every static method; null until the first static call.
	/// </summary>
	[System.NonSerialized]
	static Localization				s_instance;
	
	/// <summary>
	/// Always starts in CN and loads that file at once; the system language is only logged, not
	/// used to choose the file. If the resource is missing, the as TextAsset cast gives null and
	/// reading text throws NullReferenceException. If the decoded top level is not a JSON object,
	/// obj is null and parseData throws on its Keys.
	/// </summary>
	public Localization(Accessor p_accessor)
	{
		m_currLanguage = "CN";
		m_dictionary = new System.Collections.Hashtable();
		
		Debug.Log(" -- System Language: -- " + Application.systemLanguage.ToString());

		m_currLanguage = "CN";

		System.Collections.Hashtable obj = MiniJSON.MiniJSON.jsonDecode((Resources.Load("Localization/" + "localization" + m_currLanguage) as TextAsset).text) as System.Collections.Hashtable;
		parseData(obj);
	}
	
	/// <summary>
	/// Replaces the whole table rather than merging, so keys present only in the previous language
	/// disappear and fall back to their lowercased names. The table is already empty and the code
	/// already stored when the load runs, so a missing or malformed file leaves the instance with
	/// no entries and m_currLanguage set to the requested code.
	/// </summary>
	public virtual void setLanguage(string p_language)
	{
		m_dictionary.Clear();
		m_dictionary = new System.Collections.Hashtable();
		
		m_currLanguage = p_language;
		
		// The resource name is the fixed prefix plus the code used as given, with no case change,
		// e.g. "EN" would load Localization/localizationEN.
		System.Collections.Hashtable obj = MiniJSON.MiniJSON.jsonDecode((Resources.Load("Localization/" + "localization" + m_currLanguage) as TextAsset).text) as System.Collections.Hashtable;
		parseData(obj);
	}
	
	/// <summary>
	/// Copies each top-level entry into m_dictionary by assignment, so an existing key is
	/// overwritten rather than rejected. Nested objects or arrays are stored as they are and later
	/// fail the string cast in lookup.
	/// </summary>
	void parseData(System.Collections.Hashtable p_object)
	{
		foreach ( string key in p_object.Keys )
			m_dictionary[key] = p_object[key];
	}
	
	public virtual string currLanguage {
		get {
			return m_currLanguage;
		}
	}

	/// <summary>
	/// The Hashtable indexer returns null for an absent key, and as string turns any non-string
	/// value into null too, so both cases reach the static fallback the same way.
	/// </summary>
	public virtual string lookup(string p_string)
	{
		return m_dictionary[p_string] as string;
	}

	/// <summary>
	/// A value stored as null reads the same as an absent key, so such an entry is reported as not
	/// a key.
	/// </summary>
	public virtual bool checkKey(string p_string)
	{
		return null != m_dictionary[p_string];
	}

}
