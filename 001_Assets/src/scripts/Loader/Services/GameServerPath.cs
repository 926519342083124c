/*
 * Holds the request paths and a few full web addresses the client refers to, as public static
 * strings on a MonoBehaviour that has no instance members. Code reads the fields through the class
 * name, so no component has to exist in a scene for them to be used. The fields are not readonly,
 * so an assignment made at runtime is seen by every later reader. Most values are paths that start
 * with a slash and carry no host, so a scheme and host must be put in front before a request can
 * be made. Many field names line up with request methods declared in BaseService.
 */
using UnityEngine;

/// <summary>
/// Serialization covers instance fields only, and every field here is static, so marking the class
/// Serializable stores nothing.
/// </summary>
[System.Serializable]
public class GameServerPath : MonoBehaviour
{
    /// <summary>
    /// The three oauth paths share one prefix and differ only in the last segment, and none of them
    /// carries the /v2/ prefix used by most later entries.
    /// </summary>
    public static string START_AUTH = "/user/oauth/start";
    public static string CHECK_AUTH = "/user/oauth/check";
    public static string GET_AUTH = "/user/oauth/authorized";

    public static string EVENT = "/v2/task";

    public static string REPORT_ERROR = "/v2/recordError";

    public static string SERVER_LIST = "/v2/gameserver";
    public static string UPGRADE_ACCOUNT = "/upgrade";

    public static string GET_STATIC_DATA = "/v2/static-data";
    public static string ADD_ENERGY = "/user/energy/add";

    //league match
    public static string START_LEAGUE_MATCH = "/league-match/start";
    public static string END_LEAGUE_MATCH = "/league-match/end";
    public static string MATCH_REWARD = "/v2/league-match/reward";

    public static string GET_LEAGUE_NPC_INFO = "/v2/league-match";
    /// <summary>
    /// Two sets of league-match paths exist: START_LEAGUE_MATCH and END_LEAGUE_MATCH without /v2/,
    /// and the _V2 fields with it. They are distinct strings, so the field a caller picks decides
    /// which route it reaches.
    /// </summary>
    public static string START_LEAGUE_MATCH_V2 = "/v2/league-match/start";
    public static string END_LEAGUE_MATCH_V2 = "/v2/league-match/end";

    public static string CLOSE_LEAGUE = "/v2/closeLeague";

    public static string USE_BOOST = "/v2/useBoosts";
    public static string RESET_GAMETIME = "/resetGameTime";

    //team
    public static string CHECK_TEAMNAME = "/checkTeamName/";
    /// <summary>
    /// Paths that end in a slash, such as this one and CHECK_TEAMNAME above, take a segment
    /// appended directly: CHECK_TEAMNAME + "abc" gives "/checkTeamName/abc", while appending "/abc"
    /// would give a double slash.
    /// </summary>
    public static string UPDATE_TEAM = "/v2/updateTeam/";

    // training
    public static string START_TRAINING = "/training/start";
    public static string END_TRAINING = "/training/end";

    // shop
    public static string BUY_ITEM = "/v2/buyItem/";
    /// <summary>
    /// Each purchase path from here to the end of the shop group lacks a trailing slash, unlike
    /// BUY_ITEM just above, so appended segments need their own leading slash.
    /// </summary>
    public static string BUY_ITEM_FROM_APPLE = "/v2/buyItemInAppStore";
    public static string BUY_ITEM_FROM_ALI = "/v2/buyItemInAlipay";
    public static string BUY_ITEM_FROM_HUAWEI= "/v2/buyItemFromHuawei";
    public static string CHECK_BUY_ITEM = "/buyItem/check";
    public static string PURCHASE_ITEM_OPEN_TRANSACTION = "/user/transaction/update";
    public static string GET_UNFINISHED_INVOICE = "/user/invoiceid/list";
    public static string CREATE_PAYMENT = "/create-payment.action";
    public static string BUY_ITEM_FROM_JIUYAO = "/v2/buyItemFromJiuyao";
    public static string BUY_ITEM_FROM_XIAOMI = "/v2/buyItemFromXiaomi";
    public static string BUY_ITEM_FROM_PAOJIAO = "/v2/buyItemFromPaojiao";
    public static string BUY_ITEM_FROM_OPPO = "/v2/buyItemFromOppo";
    public static string BUY_ITEM_FROM_WONIU = "/v2/buyItemFromWoniu";
    public static string BUY_ITEM_FROM_DUOKU = "/v2/buyItemFromDuoku";
    public static string BUY_ITEM_FROM_EQIWAN = "/v2/buyItemFromEqiwan" ;
    public static string BUY_ITEM_FROM_GFAN= "/v2/buyItemFromGfan";
    public static string BUY_ITEM_FROM_PAYAUG = "/v2/buyItemFromPayAug";
        //fte 引导
    public static string FTE_PROGRESS = "/v2/user/fte/progress";

    //促销活动
    public static string GET_PROMOTION = "/v2/promotion/get";

    /// <summary>
    /// The message and ranking paths are plain strings with no placeholders or trailing slashes, so
    /// they can be used as they are once a host is prefixed.
    /// </summary>
    public static string GET_MESSAGE = "/v2/messageList";
    public static string GET_MESSAGE_INFO = "/v2/messageDetail";
    public static string GET_BATTLE_REPORT = "/v2/battleReport";
    public static string GET_MY_GROUP = "/v2/groupTeamRanking";
    public static string GET_TOP_TEAM_RANKING = "/v2/topTeamRanking";
    public static string GET_TOP_PLAYER_RANKING = "/v2/topPlayerRanking";
    public static string GET_TOP_PLAYER_SEASON_RANKING = "/v2/topPlayerSeasonRanking";

    //game portal
    public static string AUG_HOME = "http://www.portal.example:8080/gameportal";
    /// <summary>
    /// AUG_HOME above is a full address with scheme, host and port, while these three AUG_ paths
    /// carry no host of their own.
    /// </summary>
    public static string AUG_LOGIN = "/user/login";
    public static string AUG_GET_USER_INFO = "/api/getuserdetail";
    public static string AUG_GET_USER_FRIENDS = "/friend/site/list";

    public static string GIFT_PACK = "/giftpack";

    public static string GIFT_CODE = "/giftcode/receive";

    /// <summary>
    /// GIFT_PACK and GIFT_PICK differ by one letter but hold different routes, and only GIFT_PICK
    /// sits under /v2/.
    /// </summary>
    public static string GIFT_PICK = "/v2/giftpack/receive";

    public static string BOX_OPEN = "/giftbox/open";

    public static string GET_SOCIAL_ACCOUNTS = "/accounts";
    /// <summary>
    /// SOCIAL_PUBLISH ends in a slash and SOCIAL_PUBLISH_IMG does not, so SOCIAL_PUBLISH + "img"
    /// produces exactly the same string as SOCIAL_PUBLISH_IMG.
    /// </summary>
    public static string SOCIAL_PUBLISH = "/publish/";
    public static string SOCIAL_PUBLISH_IMG = "/publish/img";

    public static string SERVER_TIME = "/v2/server-time";

    public static string LOGIN_POST_V2 = "/v2/login";

    //energy
    public static string BUY_ENERGY = "/v2/buyEnergy";

    //league
    public static string LEAGUEMAP = "/v2/leagueMap";
    public static string LEAGUEINFO = "/v2/leagueInfo";
    //pvp
    public static string GET_PVP = "/v2/pvp/search";
    public static string START_PVP = "/v2/pvp/start";
    public static string END_PVP = "/v2/pvp/end";

    public static string GET_PERSONAL_INFO = "/v2/personalInfo";
    public static string GET_TEAM_INFO = "/v2/user/teamDetail";

    public static string GET_ACTIVITYS = "/v2/assistant";
    public static string RECEIVE_REWARD = "/v2/obtainReward";

    public static string SCOUT_SEARCH = "/v2/scoutSearch";
    public static string SIGNING_CARD = "/v2/scoutSign";
    public static string DROP_CARD = "/v2/scoutDrop";

    //coach stuff
    public static string LEAGUEPROGRESS = "/v2/leagueProgress";
    public static string PLAYOFFPROGRESS = "/v2/playoffProgress";
    public static string STARTLEAGUE = "/v2/startLeague";

    // store cards
    public static string GET_ITEMS = "/v2/getStoreItemList/";

    //sell chosen cards
    public static string SELL_CARD = "/v2/card/sell";

    //usercard model
    public static string REFRESH_ENERGY = "/v2/user/energy/refresh";
    /// <summary>
    /// Within this card group some paths end in a slash and some do not (EQUIP_GEAR_CARDS does not,
    /// TAKEOFF_GEAR_CARDS does), so code that appends to them has to handle each field on its own
    /// terms.
    /// </summary>
    public static string EVOLVE_CARD = "/v2/card/evolveCard/";
    public static string GET_CARDS = "/v2/card/getUserCards/";
    public static string USE_CARD = "/v2/card/useCard/";
    public static string SET_CARDS = "/v2/card/setPlayerCards/";
    public static string EQUIP_GEAR_CARDS = "/v2/card/equipGearCard";
    public static string TAKEOFF_GEAR_CARDS = "/v2/card/takeOffGearCard/";
    public static string SET_LINEUP = "/v2/card/setLineup/";
    public static string GET_PLAYER_STATS = "/v2/player/stats";
    public static string TRAIN_PLAYER = "/v2/player/training";
    public static string PREVIEW_EVOLVE = "/v2/card/previewEvolveCard";
    public static string PREVIEW_TRIAN = "/v2/card/previewTraining";

    //粉丝信息界面
    public static string GET_FANS_INFO = "/v2/pvpSeasonSummary";

    public static string SHARE_TASK = "/v2/doSharingTask";

    //Mystery casket
    public static string MYSTERIOUS_CARDS = "/v2/card/mysteriousCards";
    public static string OPEN_MYSTERIOUS_CARD = "/v2/card/openMysteriousCard";

    //btn strategy
    public static string STRATEGY = "http://www.game.example/1949.html";
    /// <summary>
    /// STRATEGY and HELP are full web addresses rather than server paths, so they need no host
    /// prefix.
    /// </summary>
    public static string HELP = "http://www.game.example/2032.html";
    //share
    public static string SHARE_IMG = "http://download.game.example/bask{id}.jpg";
    /// <summary>
    /// SHARE_IMG above holds the literal token {id}. It must be filled with string.Replace, because
    /// string.Format treats {id} as an invalid format item and throws a FormatException.
    /// </summary>
    public static string SHARE_LINK = "http://www.game.example/";

    //enter game announcement
    public static string NOTICE = "/v2/announcement";

    //创建俱乐部
    public static string CREATE_CLUB = "/v2/club/create";

    /// <summary>
    /// Each club path is a separate field under /v2/club, with no shared base field, so changing
    /// the club prefix means editing every one of them.
    /// </summary>
    public static string RECOMMEND_CLUB = "/v2/club/recommend";

    public static string SEARCH_CLUB = "/v2/club/search";

    public static string CLUB_DETAIL = "/v2/club/detail";

    public static string USER_CLUB = "/v2/club/user";

    public static string CLUB_NOTICE_UPDATE = "/v2/club/notice/update";

    public static string CLUB_MEMBER = "/v2/club/member";

    public static string CLUB_MARKET = "/v2/club/contributionMarket";

    public static string BUY_CLUB_ITEM = "/v2/club/contribution";

    public static string SIGN_CLUB_CARD = "/v2/club/buyCard";

    public static string CLUB_CARD_MARKET = "/v2/club/cardMarket";

    public static string CLUB_SELL_CARD = "/v2/club/sellCard";

    public static string CLUB_DONATE = "/v2/club/donate";

    public static string CLUB_USER_DONATE = "/v2/club/user/donate";

    /// <summary>
    /// 退出俱乐部
    /// </summary>
    public static string QUIT_CLUB = "/v2/club/quit";

    /// <summary>
    /// 升级俱乐部
    /// </summary>
    public static string UPGRADE_CLUB = "/v2/club/upgrade";

    /// <summary>
    /// 获取升级条件
    /// </summary>
    public static string GET_UPGRADE_CLUB = "/v2/club/upgradeCondition";

    /// <summary>
    /// 每日签到
    /// </summary>
    public static string CLUB_SIGNIN = "/v2/club/signIn";

    /// <summary>
    /// 更新俱乐部成员
    /// </summary>
    public static string MEMBER_SETING = "/v2/club/member/setting";

    /// <summary>
    /// Like the other club paths, this one has no trailing slash, so any appended segment needs its
    /// own leading slash.
    /// </summary>
    public static string CLUB_REST_COOLDOWN = "/v2/club/resetCooldown";

    /// <summary>
    /// 附近的俱乐部
    /// </summary>
    public static string NEARBY_CLUB = "/v2/club/nearby";

    /// <summary>
    /// 主动请求加入
    /// </summary>
    public static string CLUB_JOINREQUEST = "/v2/club/requestJoin";

    /// <summary>
    /// 同意、拒绝主动请求加入
    /// </summary>
    public static string CLUB_JOINRESPONSE = "/v2/club/responseJoin";

    /// <summary>
    /// CLUB_REQUEST and CLUB_RESPONSE hold different strings from CLUB_JOINREQUEST and
    /// CLUB_JOINRESPONSE above, so the two pairs reach different routes.
    /// </summary>
    public static string CLUB_REQUEST = "/v2/club/request";

    public static string CLUB_RESPONSE = "/v2/club/response";

    /// <summary>
    /// 俱乐部参加比赛
    /// </summary>
    public static string CLUB_STARTMATCH = "/v2/club/startMatch";
    /// <summary>
    /// 俱乐部终止比赛
    /// </summary>
    public static string CLUB_ENDMATCH = "/v2/club/endMatch";

    /// <summary>
    /// The recommend, chat, message and location paths below mix /v2/user, /v2/club and
    /// /v2/chatroom prefixes, so the field name, not a shared prefix, decides the route.
    /// </summary>
    public static string RECOMMEND = "/v2/user/recommend";
    public static string RECOMMEND_DETAIL = "/v2/user/recommend/detail";
    public static string CLUB_MESSAGE = "/v2/club/message";
    public static string CLUB_CHAT = "/v2/club/chat";
    public static string OPEN_CHATROOM = "/v2/chatroom/join";
    public static string CHATROOM_MESSAGE = "/v2/chatroom/message";
    public static string SEND_CHAT_MESSAGE = "/v2/chatroom/send";
    public static string GET_SPEAKER_MESSAGE = "/v2/speakerMessage/get";
    public static string GET_SYSTEM_MESSAGE = "/v2/message/get";
    public static string SAVE_USER_LOCATION = "/v2/user/location";

    //check 俱乐部排名信息
    public static string MYPROFILE = "/v2/personalClubInfo";

    public static string GET_SCOUT = "/v2/user/scout";

    public static string GIFT_RBANNER = "/v2/gift/recommend";

    public static string CLUB_GIFT = "/v2/club/grab/gift";

    public static string GET_TASK_REWARD = "/v2/user/taskReawrd";

    /// <summary>
    /// Like every field in this class, CLUB_DISBAND can be reassigned at runtime, which changes the
    /// value for every reader in the process.
    /// </summary>
    public static string CLUB_DISBAND = "/v2/club/disband";
}
