/*
 * Forwards each server request method below to one of several static per-feature proxy objects,
 * and keeps the list of HttpRequest objects that update advances each frame. getInstance builds
 * the shared instance and then any proxy that is still null, handing each proxy that instance. It
 * must therefore run before any forwarding method is used, because the forwarders read the static
 * proxy fields directly and do no null checks. addCall and removeCall maintain the list that
 * update walks. App store purchases work differently: they build a fresh AppStoreProxy on every
 * call instead of using one made in getInstance.
 */
using System.Collections;

using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class RemoteService : BaseService
{
	/// <summary>
	/// Requests registered through addCall. update walks this by index on every call, and
	/// getAllCalls hands out this same array object, so changes made through that reference show up
	/// here.
	/// </summary>
	private UnityScript.Lang.Array m_calls;
	[System.NonSerialized]
	public static RemoteService s_instance;
	[System.NonSerialized]
	public static StoreProxy m_storeProxy;
	[System.NonSerialized]
	public static CardProxy m_cardProxy;
	[System.NonSerialized]
	public static LoginProxy m_loginProxy;
	[System.NonSerialized]
	public static TeamProxy m_teamProxy;
	[System.NonSerialized]
	public static MatchProxy m_matchProxy;
	[System.NonSerialized]
	public static PvpProxy m_pvpProxy;
	[System.NonSerialized]
	private static TrainingProxy m_trainingProxy;
	[System.NonSerialized]
	private static FTEProxy m_fteProxy;
	
	[System.NonSerialized]
	private static GiftProxy m_giftProxy;
	
	[System.NonSerialized]
	private static ClubProxy		m_clubProxy;
	
	[System.NonSerialized]
	private static GamePortalProxy m_gamePortalProxy;
	
	[System.NonSerialized]
	private static MessageProxy m_msgProxy;
	
	[System.NonSerialized]
	private static RankingProxy m_rankingProxy;
	
	/// <summary>
	/// Not built in getInstance. Each purchaseItem overload replaces it with a new AppStoreProxy,
	/// so it only ever holds the proxy used by the most recent purchase.
	/// </summary>
	[System.NonSerialized]
	private static AppStoreProxy m_appStore;
	[System.NonSerialized]
	private static PersonalInfoProxy m_personalInfoProxy;
	[System.NonSerialized]
	private static AssistantProxy m_assistantProxy;
	[System.NonSerialized]
	private static FansInfoProxy m_fansInfoProxy;
	[System.NonSerialized]
	private static ShareProxy m_shareProxy;
	
	/// <summary>
	/// Only allocates the empty call list. The accessor argument is not kept, and no proxy is
	/// created here; getInstance does that.
	/// </summary>
	public RemoteService(Accessor p_accessor)
	{
		m_calls = new UnityScript.Lang.Array();
	}


	/// <summary>
	/// Login-side calls (server list, test server, login, error report, the three auth steps,
	/// static data, server time, events) pass the post data and callback straight to the login
	/// proxy and return whatever HttpRequest it returns.
	/// </summary>
	public override HttpRequest getServerList(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.getServerList(p_postData, p_callback);
	}
	
	public override HttpRequest getBmTestServer(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.getBmTestServer(p_postData, p_callback);
	}
	
	public override HttpRequest login(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.login(p_postData, p_callback);
	}
	
	public override HttpRequest reportError(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.reportError(p_postData, p_callback);
	}

	public override HttpRequest startAuth(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.startAuth(p_postData, p_callback);
	}

	public override HttpRequest checkAuth(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.checkAuth(p_postData, p_callback);
	}

	public override HttpRequest getAuth(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.getAuth(p_postData, p_callback);
	}

	public override HttpRequest getStaticData(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.getStaticData(p_postData, p_callback);
	}
	
	public override HttpRequest getServerTime(Hashtable p_postData,ICallable p_callback)  {
		return m_loginProxy.getServerTime(p_postData, p_callback);
	}

	public override HttpRequest getEvent(Hashtable p_hash, ICallable p_callback) {
		return m_loginProxy.getEvent(p_hash, p_callback);
	}

	/// <summary>
	/// Store calls cover item lists, purchase checks, purchase transactions and unfinished
	/// invoices; buyEnergy further down also goes to the store proxy.
	/// </summary>
	public override HttpRequest getItems(Hashtable p_postData,ICallable p_callback)  {
		return m_storeProxy.getItems(p_postData, p_callback);
	}
	
	public override HttpRequest checkBuyItem(Hashtable p_postData,ICallable p_callback)  {
		return m_storeProxy.checkBuyItem(p_postData, p_callback);
	}

	public override HttpRequest buyItem(Hashtable p_postData,ICallable p_callback)  {
		return m_storeProxy.buyItem(p_postData, p_callback);
	}
	
	/// <summary>
	/// Sits among the store calls but is served by the gift proxy, like getGiftPack, getGiftCode
	/// and getGiftBanner.
	/// </summary>
	public override HttpRequest pickItem(Hashtable p_postData,ICallable p_callback)  {
		return m_giftProxy.pickItem(p_postData, p_callback);
	}

	public override HttpRequest openTransactionForPurchaseItem(Hashtable p_postData,ICallable p_callback)  {
		return m_storeProxy.openTransactionForPurchaseItem(p_postData, p_callback);
	}

	public override HttpRequest getUnfinishedInvoiceId(Hashtable p_postData,ICallable p_callback)  {
		return m_storeProxy.getUnfinishedInvoiceId(p_postData, p_callback);
	}

	/// <summary>
	/// Every card call uses the card proxy, including previewEvolve, previewTrain and the two
	/// mysterious card calls near the end.
	/// </summary>
	public override HttpRequest getCards(Hashtable p_postData,ICallable p_callback) {
		return m_cardProxy.getCards(p_postData, p_callback);
	}
	
	public override HttpRequest getPlayerStats(Hashtable p_postData,ICallable p_callback) {
		return m_cardProxy.getPlayerStats(p_postData,p_callback);
	}

	/// <summary>
	/// The parameter is named l_hash here, but it plays the same post-data role as p_postData in
	/// the other forwarders.
	/// </summary>
	public override HttpRequest useCard(Hashtable l_hash, ICallable p_callback) {
		return m_cardProxy.useCard(l_hash, p_callback);
	}
	
	public override HttpRequest equipGearCards(Hashtable l_hash, ICallable p_callback){
		return m_cardProxy.equipGearCards(l_hash, p_callback);		
	}
	
	public override HttpRequest takeoffGearCards(Hashtable l_hash, ICallable p_callback){
		return m_cardProxy.takeoffGearCards(l_hash, p_callback);	
	}
	
	public override HttpRequest setCards(Hashtable p_hash,ICallable p_callback)  {
		return m_cardProxy.setCards(p_hash, p_callback);
	}

	public override HttpRequest setLineup(Hashtable p_hash,ICallable p_callback)  {
		return m_cardProxy.setLineup(p_hash, p_callback);
	}

	public override HttpRequest evolveCard(Hashtable p_hash,ICallable p_callback)  {
		return m_cardProxy.evolveCard(p_hash, p_callback);
	}
	
	public override HttpRequest sellCards(Hashtable p_hash,ICallable p_callback)  {
		return m_cardProxy.sellCards(p_hash, p_callback);
	}
	
	public override HttpRequest trainCard(Hashtable p_hash,ICallable p_callback)  {
		return m_cardProxy.trainCard(p_hash, p_callback);
	}
	
	/// <summary>
	/// refreshEnergy is a team proxy call, while addEnergy goes to the match proxy and buyEnergy to
	/// the store proxy. Check which proxy owns an energy action before changing it.
	/// </summary>
	public override HttpRequest checkTeamName(Hashtable l_hash, ICallable callback) {
		return m_teamProxy.checkTeamName(l_hash, callback);
	}
	
	public override HttpRequest createTeam(Hashtable l_hash, ICallable callback) {
		return m_teamProxy.createTeam(l_hash, callback);		
	}

	public override HttpRequest refreshEnergy(Hashtable l_hash, ICallable callback) {
		return m_teamProxy.refreshEnergy(l_hash, callback);		
	}

	/// <summary>
	/// Unlike the other calls, this returns nothing. It also builds a new AppStoreProxy from the
	/// inherited game value before each purchase, so each purchase runs on its own proxy object.
	/// </summary>
	public override void purchaseItem(string itemNumber, ICallable callback, string userId) {
		m_appStore = new AppStoreProxy(game);
		m_appStore.purchaseItem(itemNumber, callback, userId);
	}
	/// <summary>
	/// Same as the overload above, with p_otoId passed on as an extra argument.
	/// </summary>
	public override void purchaseItem(string itemNumber, ICallable callback, string userId, int p_otoId) {
		m_appStore = new AppStoreProxy(game);
		m_appStore.purchaseItem(itemNumber, callback, userId, p_otoId);
	}
	
	/// <summary>
	/// Match proxy calls include energy top-up, league match start and end, boosts, game time
	/// reset, rewards, and the league map, info, progress, NPC, start and close calls further down.
	/// </summary>
	public override HttpRequest addEnergy(Hashtable p_hash,ICallable callback)  {
		return m_matchProxy.addEnergy(p_hash, callback);
	}

	public override HttpRequest startLeagueMatch(Hashtable l_hash, ICallable callback) {
		return m_matchProxy.startLeagueMatch(l_hash, callback);
	}

	public override HttpRequest endLeagueMatch (Hashtable l_hash, ICallable callback){
		return m_matchProxy.endLeagueMatch(l_hash, callback);
	}
	
	public override HttpRequest useBoost (Hashtable l_hash, ICallable callback) {
		return m_matchProxy.useBoost(l_hash, callback);
	}
	
	public override HttpRequest resetGameTime (Hashtable l_hash, ICallable callback) {
		return m_matchProxy.resetGameTime(l_hash, callback);
	}
	
	public override HttpRequest matchReward (Hashtable l_hash, ICallable callback) {
		return m_matchProxy.matchReward(l_hash, callback);
	}
	
	/// <summary>
	/// Training start and end both go to the training proxy, which is private and only reachable
	/// through these two methods.
	/// </summary>
	public override HttpRequest startTraining(Hashtable p_hash,ICallable p_callback)  {
		return m_trainingProxy.startTraining(p_hash, p_callback);
	}
	
	public override HttpRequest endTraining(Hashtable p_hash,ICallable p_callback)  {
		return m_trainingProxy.endTraining(p_hash, p_callback);
	}
	
	/// <summary>
	/// Advances each registered request by Time.deltaTime, the frame time in seconds that Unity
	/// reports, in the order the requests were added. The loop rereads m_calls.length on each pass,
	/// so a request pushed while the loop runs is also updated in the same pass.
	/// </summary>
	public override void update()  {
		float deltaTime = Time.deltaTime;
		for (int i = 0; i < m_calls.length; i++) {
			// The as cast yields null for any element that is not an HttpRequest, and the next
			// line would then throw. addCall only accepts HttpRequest, so entries added through it
			// pass this check.
			HttpRequest call = m_calls[i] as HttpRequest;
			call.update(deltaTime);
		}
	}
	
	/// <summary>
	/// Returns the live list itself, not a copy, so pushing or removing through it changes what
	/// update walks.
	/// </summary>
	public virtual UnityScript.Lang.Array getAllCalls()  {
		return m_calls;
	}
	
	public override HttpRequest getPvpInfo(Hashtable p_hash,ICallable p_callback)  {
		return m_pvpProxy.getPvpInfo(p_hash, p_callback);
	}
	
	public override HttpRequest startPvp(Hashtable p_hash,ICallable p_callback)  {
		return m_pvpProxy.startPvp(p_hash, p_callback);
	}
	
	public override HttpRequest endPvp(Hashtable p_hash,ICallable p_callback)  {
		return m_pvpProxy.endPvp(p_hash, p_callback);
	}
	
	/// <summary>
	/// Calls the FTE proxy's own update method with request data. This is unrelated to this class's
	/// per-frame update.
	/// </summary>
	public override HttpRequest fteUpdate(Hashtable p_hash,ICallable p_callback)  {
		return m_fteProxy.update(p_hash, p_callback);
	}
	
	/// <summary>
	/// Another login proxy call, like getNotice, getRecommend and getRecommendDetail below.
	/// </summary>
	public override HttpRequest getPromotion(Hashtable p_hash,ICallable p_callback)  {
		return m_loginProxy.getPromotion(p_hash, p_callback);
	}
	
	
	/// <summary>
	/// Appends to the end, so requests are updated in the order they were added. Nothing here stops
	/// the same request being added twice; if it is, update advances it twice per frame.
	/// </summary>
	public virtual void addCall(HttpRequest p_request)  {
		m_calls.push(p_request);
	}
	
	/// <summary>
	/// Takes the request out of the list, so later update calls stop advancing it.
	/// </summary>
	public virtual void removeCall(HttpRequest p_request)  {
		m_calls.remove(p_request);
	}
	
	/// <summary>
	/// Creates the shared instance on the first call. On every call it then creates whichever
	/// static proxies are still null, each bound to s_instance, and returns s_instance. Each proxy
	/// is checked separately, so a proxy field that is null when this runs is rebuilt even if the
	/// instance already exists. AppStoreProxy is never created here.
	/// </summary>
	public static RemoteService getInstance()  {
		if ((null == s_instance)) {
			s_instance = new RemoteService(new Accessor());
		}
		
		if ((null == m_cardProxy)) {
			m_cardProxy = new CardProxy(s_instance);
		}
		
		if ((null == m_loginProxy)) {
			m_loginProxy = new LoginProxy(s_instance);
		}
		
		if ((null == m_teamProxy)) {
			m_teamProxy = new TeamProxy(s_instance);
		}
		
		if ((null == m_matchProxy)) {
			m_matchProxy = new MatchProxy(s_instance);
		}
		
		if ((null == m_storeProxy)) {
			m_storeProxy = new StoreProxy(s_instance);
		}
		
		if ((null == m_trainingProxy)) {
			m_trainingProxy = new TrainingProxy(s_instance);
		}
		
		if ((null == m_fteProxy)) {
			m_fteProxy = new FTEProxy(s_instance);
		}
		
		if (null == m_gamePortalProxy) {
			m_gamePortalProxy = new GamePortalProxy(s_instance);
		}
		
		if ((null == m_pvpProxy)) {
			m_pvpProxy = new PvpProxy(s_instance);
		}
		
		if ((null == m_msgProxy)) {
			m_msgProxy = new MessageProxy(s_instance);
		}
		
		if (null == m_rankingProxy) {
			m_rankingProxy = new RankingProxy(s_instance);
		}
		
		if (null == m_giftProxy) {
			m_giftProxy = new GiftProxy(s_instance);
		}
		
		if (null == m_personalInfoProxy) {
			m_personalInfoProxy = new PersonalInfoProxy(s_instance);
		}
		
		if (null == m_assistantProxy) {
			m_assistantProxy = new AssistantProxy(s_instance);
		}
		if (null == m_fansInfoProxy) {
			m_fansInfoProxy = new FansInfoProxy(s_instance);
		}
		if (null == m_shareProxy) {
			m_shareProxy = new ShareProxy(s_instance);
		}
		if ((null == m_clubProxy)) {
			m_clubProxy = new ClubProxy(s_instance);
		}
		return s_instance;
	}
	
	/// <summary>
	/// The three game portal calls (login, user info, friends) use the game portal proxy.
	/// </summary>
	public override HttpRequest loginGamePortal(Hashtable p_postData,ICallable p_callback)  {
		return m_gamePortalProxy.loginGamePortal(p_postData, p_callback);
	}
	
	public override HttpRequest getGamePortalUserInfo(Hashtable p_postData,ICallable p_callback)  {
		return m_gamePortalProxy.getGamePortalUserInfo(p_postData, p_callback);
	}
	
	public override HttpRequest getGamePortalUserFriends(Hashtable p_postData,ICallable p_callback)  {
		return m_gamePortalProxy.getGamePortalUserFriends(p_postData, p_callback);
	}
	
	/// <summary>
	/// Message list, message detail and battle report list all use the message proxy.
	/// </summary>
	public override HttpRequest getMessageList(Hashtable p_postData,ICallable p_callback)  {
		return m_msgProxy.getMessageList(p_postData, p_callback);
	}
	
	public override HttpRequest getMessageDetailInfo(Hashtable p_postData,ICallable p_callback)  {
		return m_msgProxy.getMessageDetailInfo(p_postData, p_callback);
	}
	
	public override HttpRequest getBattleReportList(Hashtable p_postData,ICallable p_callback)  {
		return m_msgProxy.getBattleReportList(p_postData, p_callback);
	}

	/// <summary>
	/// Ranking calls (own group, top players, top teams, season top players) use the ranking proxy.
	/// </summary>
	public override HttpRequest getMyGroup(Hashtable l_hash, ICallable callback) {
		return m_rankingProxy.getMyGroup(l_hash, callback);
	}
	
	public override HttpRequest getTopPlayerList(Hashtable l_hash, ICallable callback) {
		return m_rankingProxy.getTopPlayerList(l_hash, callback);
	}
	
	public override HttpRequest getTopTeamList(Hashtable l_hash, ICallable callback) {
		return m_rankingProxy.getTopTeamList(l_hash, callback);
	}
	
	public override HttpRequest getTopPlayerSeasonList(Hashtable l_hash, ICallable callback) {
		return m_rankingProxy.getTopPlayerSeasonList(l_hash, callback);
	}
	/// <summary>
	/// The public name differs from the proxy's: this calls the login proxy's upgrade method.
	/// </summary>
	public override HttpRequest upgradeAccount(Hashtable p_postData,ICallable p_callback){
		return m_loginProxy.upgrade(p_postData, p_callback);
	}
	public override HttpRequest getGiftPack(Hashtable p_postData,ICallable p_callback)  {
		return m_giftProxy.getGiftPack(p_postData, p_callback);
	}
	
	public override HttpRequest getGiftCode(Hashtable p_postData,ICallable p_callback)  {
		return m_giftProxy.getGiftCode(p_postData, p_callback);
	}
	
	public override HttpRequest buyEnergy(Hashtable p_hash,ICallable p_callback)  {
		return m_storeProxy.buyEnergy(p_hash, p_callback);
	}
	
	public override HttpRequest leagueMap(Hashtable p_hash,ICallable p_callback)  {
		return m_matchProxy.leagueMap(p_hash, p_callback);
	}

	/// <summary>
	/// Personal info, team info and getMyProfile use the personal info proxy, but getLeagueInfo
	/// right below goes to the match proxy.
	/// </summary>
	public override HttpRequest getPersonalInfo(Hashtable p_postData,ICallable p_callback)  {
		return m_personalInfoProxy.getPersonalInfo(p_postData, p_callback);
	}
	public override HttpRequest getTeamInfo(Hashtable p_postData,ICallable p_callback){
		return m_personalInfoProxy.getTeamInfo(p_postData, p_callback);
	}
	public override HttpRequest getLeagueInfo(Hashtable p_postData,ICallable p_callback){
		return m_matchProxy.getLeagueInfo(p_postData,p_callback);
	}

	/// <summary>
	/// The assistant proxy serves activities, reward claims, scout search and getScout, card
	/// signing and dropping, and user task rewards.
	/// </summary>
	public override HttpRequest getActivitys(Hashtable p_postData,ICallable p_callback){
		return m_assistantProxy.getActivitys(p_postData, p_callback);
	}

	public override HttpRequest receiveReward(Hashtable p_postData,ICallable p_callback){
		return m_assistantProxy.receiveReward(p_postData, p_callback);
	}
	
	public override HttpRequest scoutSearch(Hashtable p_postData,ICallable p_callback){
		return m_assistantProxy.scoutSearch(p_postData, p_callback);
	}
	
	/// <summary>
	/// Fans info has its own proxy.
	/// </summary>
	public override HttpRequest getFansInfo(Hashtable p_postData, ICallable p_callback) {
		return m_fansInfoProxy.getFansInfo(p_postData, p_callback);
	}
	
	/// <summary>
	/// Share tasks have their own proxy.
	/// </summary>
	public override HttpRequest shareTask(Hashtable p_postData, ICallable p_callback) {
		return m_shareProxy.shareTask(p_postData, p_callback);
	}
	
	public override HttpRequest signingCard(Hashtable p_postData, ICallable p_callback) {
		return m_assistantProxy.signingCard(p_postData, p_callback);
	}
	
	public override HttpRequest dropCard(Hashtable p_postData, ICallable p_callback) {
		return m_assistantProxy.dropCard(p_postData, p_callback);
	}
	
	public override HttpRequest leagueProgress(Hashtable p_postData, ICallable p_callback) {
		return m_matchProxy.leagueProgress(p_postData, p_callback);
	}
	
	public override HttpRequest playOffProgress(Hashtable p_postData, ICallable p_callback) {
		return m_matchProxy.playOffProgress(p_postData, p_callback);
	}
	
	public override HttpRequest getLeagueNpcInfo(Hashtable p_postData, ICallable p_callback) {
		return m_matchProxy.getLeagueNpcInfo(p_postData, p_callback);
	}
	
	public override HttpRequest startLeague(Hashtable p_postData, ICallable p_callback) {
		return m_matchProxy.startLeague(p_postData, p_callback);
	}
	
	public override HttpRequest previewEvolve(Hashtable p_postData, ICallable p_callback) {
		return m_cardProxy.previewEvolve(p_postData, p_callback);
	}
	
	public override HttpRequest previewTrain(Hashtable p_postData, ICallable p_callback) {
		return m_cardProxy.previewTrain(p_postData, p_callback);
	}
	
	public override HttpRequest getMysteriousCard(Hashtable p_postData, ICallable p_callback) {
		return m_cardProxy.getMysteriousCard(p_postData, p_callback);
	}
	
	public override HttpRequest openMysteriousCard(Hashtable p_postData, ICallable p_callback) {
		return m_cardProxy.openMysteriousCard(p_postData, p_callback);
	}
	
	public override HttpRequest getNotice(Hashtable p_postData, ICallable p_callback) {
		return m_loginProxy.getNotice(p_postData, p_callback);
	}
			
	/// <summary>
	/// From here, club calls go to the club proxy. This covers geocoding, creation, search,
	/// joining, members, market, donations, upgrades, messages, chat, location, notices, gifts and
	/// disbanding.
	/// </summary>
	public override HttpRequest getGeocode(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getGeocode(p_postData, p_callback);
	}
	public override HttpRequest createClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.createClub(p_postData, p_callback);
	}
	public override HttpRequest recommendClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.recommendClub(p_postData, p_callback);
	}
	
	public override HttpRequest searchClubByName(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.searchClubByName(p_postData, p_callback);
	}
	
	public override HttpRequest requestJoinClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.requestJoinClub(p_postData, p_callback);
	}
	public override HttpRequest getClubDetail(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getClubDetail(p_postData, p_callback);
	}
	
	public override HttpRequest getUserClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getUserClub(p_postData, p_callback);
	}
	public override HttpRequest getClubMember(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getClubMember(p_postData, p_callback);
	}
	
	public override HttpRequest getClubMarket(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getClubMarket(p_postData, p_callback);
	}
	
	public override HttpRequest buyClubItem(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.buyClubItem(p_postData, p_callback);
	}
		
	public override HttpRequest signClubCard(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.signClubCard(p_postData, p_callback);
	}
		
	
	public override HttpRequest getClubCard(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getClubCard(p_postData, p_callback);
	}
	
	public override HttpRequest sellCardAtClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.sellCardAtClub(p_postData, p_callback);
	}
	
	public override HttpRequest clubDonate(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.clubDonate(p_postData, p_callback);
	}
	public override HttpRequest donateClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.donateClub(p_postData, p_callback);
	}
	
	public override HttpRequest quitClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.quitClub(p_postData, p_callback);
	}
	
	public override HttpRequest upgradeClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.upgradeClub(p_postData, p_callback);
	}
	
	public override HttpRequest getUpgradeClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getUpgradeClub(p_postData, p_callback);
	}
	public override HttpRequest clubSignIn(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.clubSignIn(p_postData, p_callback);
	}
	
	public override HttpRequest requestInteraction(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.requestInteraction(p_postData, p_callback);
	}
	public override HttpRequest settingClubMember(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.settingClubMember(p_postData, p_callback);
	}
	/// <summary>
	/// Placed among the club calls, but served by the login proxy.
	/// </summary>
	public override HttpRequest getRecommend(Hashtable p_postData, ICallable p_callback) {
		return m_loginProxy.getRecommend(p_postData, p_callback);
	}
	
	public override HttpRequest getRecommendDetail(Hashtable p_postData, ICallable p_callback) {
		return m_loginProxy.getRecommendDetail(p_postData, p_callback);
	}
	
	/// <summary>
	/// Returns to the club proxy after the two recommend calls above.
	/// </summary>
	public override HttpRequest resetCooldown(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.resetCooldown(p_postData, p_callback);
	}
	
	public override HttpRequest nearbyClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.nearbyClub(p_postData, p_callback);
	}
	public override HttpRequest getClubMessage(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getClubMessage(p_postData, p_callback);
	}
	
	public override HttpRequest sendClubMessage(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.sendClubMessage(p_postData, p_callback);
	}
	
	public override HttpRequest joinResponse(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.joinResponse(p_postData, p_callback);
	}
	public override HttpRequest clubResponse(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.clubResponse(p_postData, p_callback);
	}
	public override HttpRequest clubMatchStart(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.clubMatchStart(p_postData, p_callback);
	}
	public override HttpRequest clubMatchEnd(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.clubMatchEnd(p_postData, p_callback);
	}
	public override HttpRequest openChatRoom(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.openChatRoom(p_postData, p_callback);
	}
	public override HttpRequest chatRoomMessage(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.chatRoomMessage(p_postData, p_callback);
	}
	public override HttpRequest sendChatMessage(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.sendChatMessage(p_postData, p_callback);
	}
	public override HttpRequest getSpeakerMessage(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getSpeakerMessage(p_postData, p_callback);
	}
	public override HttpRequest getSystemMessage(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getSystemMessage(p_postData, p_callback);
	}
	public override HttpRequest saveUserLocation(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.saveUserLocation(p_postData, p_callback);
	}
	public override HttpRequest updateNotice(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.updateNotice(p_postData, p_callback);
	}
	/// <summary>
	/// Uses the personal info proxy; the next two calls use the assistant and gift proxies.
	/// </summary>
	public override HttpRequest getMyProfile(Hashtable p_postData,ICallable p_callback){
		return m_personalInfoProxy.getMyProfile(p_postData,p_callback);
	}
	public override HttpRequest getScout(Hashtable p_postData,ICallable p_callback){
		return m_assistantProxy.getScout(p_postData,p_callback);
	}
	public override HttpRequest getGiftBanner(Hashtable p_postData,ICallable p_callback){
		return m_giftProxy.getGiftBanner(p_postData,p_callback);
	}
	public override HttpRequest getClubGift(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.getClubGift(p_postData, p_callback);
	}
	public override HttpRequest getUserTaskReward(Hashtable p_postData, ICallable p_callback) {
		return m_assistantProxy.getUserTaskReward(p_postData, p_callback);
	}
	public override HttpRequest disbandClub(Hashtable p_postData, ICallable p_callback) {
		return m_clubProxy.disbandClub(p_postData, p_callback);
	}
	
	/// <summary>
	/// The final call goes back to the match proxy, alongside the other league calls.
	/// </summary>
	public override HttpRequest closeLeague(Hashtable p_postData, ICallable p_callback) {
		return m_matchProxy.closeLeague(p_postData, p_callback);
	}
}
