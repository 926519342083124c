/*
 * Declares the default implementation of IService: a large set of virtual request methods, plus a
 * shared static table, a game reference and a network flag. Each request method takes a Hashtable
 * of parameters and an ICallable, and is declared to return an HttpRequest. Every request method
 * here returns null at once and never runs its callback, and update and both purchaseItem
 * overloads have empty bodies, so any real behaviour must come from a subclass that overrides
 * them. Code holding a BaseService must treat a null HttpRequest as a normal result. The static
 * apiData table is a single instance shared by every BaseService and every subclass, while game
 * and the network flag belong to each instance.
 */
using System.Collections;
using Boo.Lang;

/// <summary>
/// Serialization covers instance fields only, so the static apiData table is never part of a
/// serialized BaseService.
/// </summary>
[System.Serializable]
public class BaseService : IService
{
    /*tool variable
     * 变量只是作为工具的
     */
    public static Hashtable apiData = new Hashtable();
    /// <summary>
    /// Stays null until some caller assigns it, and nothing in this class reads it, so a subclass
    /// that reads it before assignment gets null.
    /// </summary>
    public GameMain game = null;

    /*state variable
     * 变量作为状态，在系统运行状态中进行切换
     */
    bool m_hasNetwork = true;

    /// <summary>
    /// Starts as true because the backing field is initialised that way. The field is private, so a
    /// subclass can reach the stored value only through base.hasNetwork; an override that keeps its
    /// own state leaves the field unchanged.
    /// </summary>
    public virtual bool hasNetwork
    {
        // Stores any value with no check and no notification. Setting it to false does not stop or
        // change any request method in this class, because none of them reads the flag.
        set { m_hasNetwork = value; }
        get { return m_hasNetwork; }
    }

    /// <summary>
    /// Every request method below follows this pattern: the Hashtable carries the request
    /// parameters and the ICallable is the reply hook, but this base body ignores both and returns
    /// null. A caller that waits for the callback without an override in place will wait forever,
    /// and one that dereferences the result gets a NullReferenceException.
    /// </summary>
    public virtual HttpRequest getStaticData(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest getServerList(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest getBmTestServer(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest login(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest reportError(Hashtable l_hash, ICallable callback) { return null; }

    /// <summary>
    /// startAuth, checkAuth and getAuth are three independent virtuals, and this class enforces no
    /// call order among them. Any required sequence has to come from the overriding subclass or its
    /// callers.
    /// </summary>
    public virtual HttpRequest startAuth(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest checkAuth(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest getAuth(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest getUnfinishedInvoiceId(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest getCards(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest useCard(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest equipGearCards(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest takeoffGearCards(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest trainCard(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest setCards(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest setLineup(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest evolveCard(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest recycleCards(Hashtable l_hash, ICallable callback) { return null; }

    /// <summary>
    /// Overrides may rename parameters, but named arguments bind to the names of the declaration
    /// seen at compile time. A call such as sellCards(p_hash: h, p_function: f) through a
    /// BaseService reference therefore depends on these exact names.
    /// </summary>
    public virtual HttpRequest sellCards(Hashtable p_hash, ICallable p_function) { return null; }

    public virtual HttpRequest getItems(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest checkBuyItem(Hashtable p_hash, ICallable callback) { return null; }

    /// <summary>
    /// The shop methods share no state here. A null result from checkBuyItem, buyItem or
    /// openTransactionForPurchaseItem only means that no override exists, not that a purchase was
    /// refused.
    /// </summary>
    public virtual HttpRequest buyItem(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest pickItem(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest openTransactionForPurchaseItem(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest checkTeamName(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest createTeam(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest refreshEnergy(Hashtable p_hash, ICallable callback) { return null; }

    public virtual HttpRequest addEnergy(Hashtable p_hash, ICallable callback) { return null; }

    public virtual HttpRequest startLeagueMatch(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest endLeagueMatch(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest useBoost(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest resetGameTime(Hashtable l_hash, ICallable callback) { return null; }

    public virtual HttpRequest startTraining(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest endTraining(Hashtable p_hash, ICallable p_callback) { return null; }

    /// <summary>
    /// An empty virtual with no parameters. Calling it on a plain BaseService does nothing, so any
    /// per-call work happens only if a subclass overrides it.
    /// </summary>
    public virtual void update() { }

    /// <summary>
    /// Unlike the request methods, both purchaseItem overloads return void, so a caller gets no
    /// HttpRequest handle back. Any result can only arrive through the callback, which this base
    /// body never calls.
    /// </summary>
    public virtual void purchaseItem(string itemNumber, ICallable callback, string userId) { }

    /// <summary>
    /// Overload resolution picks this version for four arguments and the one above for three. A
    /// subclass that overrides only one of them leaves the other as an empty body that does
    /// nothing.
    /// </summary>
    public virtual void purchaseItem(string itemNumber, ICallable callback, string userId, int p_otoId) { }

    public virtual HttpRequest getPvpInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest startPvp(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest endPvp(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getPlayerStats(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest fteUpdate(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getPromotion(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest loginGamePortal(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getGamePortalUserInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getGamePortalUserFriends(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getMessageList(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getMessageDetailInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getBattleReportList(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getMyGroup(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getTopPlayerList(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getTopTeamList(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getTopPlayerSeasonList(Hashtable p_hash, ICallable p_callback) { return null; }

    /// <summary>
    /// Like every method in this class, upgradeAccount has no side effects here, so calling it on a
    /// plain BaseService changes no state and needs no cleanup.
    /// </summary>
    public virtual HttpRequest upgradeAccount(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getGiftPack(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getGiftCode(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getSocialAccounts(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest socialPublish(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getServerTime(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getEvent(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest buyEnergy(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest leagueMap(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getPersonalInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getTeamInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getLeagueInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getActivitys(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest receiveReward(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest scoutSearch(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest signingCard(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest dropCard(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getFansInfo(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest shareTask(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest leagueProgress(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest playOffProgress(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest startLeague(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest matchReward(Hashtable p_hash, ICallable p_callback) { return null; }

    /// <summary>
    /// From here on the parameter table is named p_postData, while earlier methods use l_hash or
    /// p_hash; the type and position are the same, so overriding is unaffected and only
    /// named-argument calls see the difference.
    /// </summary>
    public virtual HttpRequest getLeagueNpcInfo(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest previewEvolve(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest previewTrain(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getMysteriousCard(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest openMysteriousCard(Hashtable p_postData, ICallable p_callback) { return null;}

    public virtual HttpRequest getNotice(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getGeocode(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest createClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest recommendClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest searchClubByName(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest requestJoinClub(Hashtable p_postData, ICallable p_callback) { return null; }

    /// <summary>
    /// The club methods are separate virtuals with no shared state in this class, so overriding one
    /// club call has no effect on the others.
    /// </summary>
    public virtual HttpRequest getClubDetail(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getUserClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getClubMember(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getClubMarket(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest buyClubItem(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest signClubCard(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getClubCard(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest sellCardAtClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest clubDonate(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest donateClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest quitClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest upgradeClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getUpgradeClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest clubSignIn(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest requestInteraction(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest settingClubMember(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest resetCooldown(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest nearbyClub(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getRecommend(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getRecommendDetail(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest updateNotice(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getClubMessage(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest sendClubMessage(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest joinResponse(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest clubResponse(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest clubMatchStart(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest clubMatchEnd(Hashtable p_postData, ICallable p_callback) { return null; }

    /// <summary>
    /// openChatRoom, chatRoomMessage and sendChatMessage are independent virtuals here, and nothing
    /// in this class requires openChatRoom to run before the other two.
    /// </summary>
    public virtual HttpRequest openChatRoom(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest chatRoomMessage(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest sendChatMessage(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getSpeakerMessage(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getSystemMessage(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest saveUserLocation(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getMyProfile(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getScout(Hashtable p_hash, ICallable p_callback) { return null; }

    public virtual HttpRequest getGiftBanner(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getClubGift(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest getUserTaskReward(Hashtable p_postData, ICallable p_callback) { return null; }

    public virtual HttpRequest disbandClub(Hashtable p_postData, ICallable p_callback) { return null; }

    /// <summary>
    /// Like the rest of the request methods, closeLeague returns null unless it is overridden, so a
    /// subclass adding new calls keeps the same signature shape of a Hashtable and an ICallable.
    /// </summary>
    public virtual HttpRequest closeLeague(Hashtable p_postData, ICallable p_callback) { return null; }
}
