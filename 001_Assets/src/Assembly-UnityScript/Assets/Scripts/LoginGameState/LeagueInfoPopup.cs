/*
 * Shows a league's unlock conditions and pass reward, read from the "leagueInfo" entry of
 * BaseService.apiData when the popup is built, and lets the player unlock the league when its
 * status allows. The constructor loads the layout and _setupLocal fills the labels, marking each
 * unmet condition with an error icon. The unlock button calls unlockLeague, which checks diamonds
 * and lineup rating locally before sending startLeague. onCallFinish decodes the reply, sets the
 * diamond balance the server returned and, on success, moves to the season state through
 * startMatch. League id and team rating are copied into static fields during setup so the event
 * report can read them after the popup is disposed.
 */
using UnityEngine;

[System.Serializable]
public class LeagueInfoPopup : UIWindowWithBar {
/// <summary>
/// Rating needed to open the league, parsed from openConditionVo at the end of setup; unlockLeague
/// compares the deck's lineup rating against it.
/// </summary>
private int m_ratingCondition;

/// <summary>
/// Diamond cost of unlocking, set only in the branch for league ids of 7 or more; for lower ids it
/// stays 0.
/// </summary>
private int m_diamondCondition;

private BaseLeagueInfoVo m_leagueInfoVo;

private System.Collections.Hashtable m_leagueData;

[System.NonSerialized]
private static int s_leagueId = 0;

[System.NonSerialized]
private static int s_rating = 0;

public LeagueInfoPopup(GameMain p_game) : base (p_game) {
// The data must already be in apiData["leagueInfo"] when the popup is built, because _setupLocal
// runs straight from the constructor.
m_leagueData = ((System.Collections.Hashtable)BaseService.apiData["leagueInfo"]);
m_leagueInfoVo = new BaseLeagueInfoVo();
showPolish = false;
parseFile("UIData/LeagueInfoPopup");
name = "LeagueInfoPopup";
// Views are filled only here; a later setData does not redraw them.
_setupLocal();
}

private void _setupLocal() {
UIButton screenBackground = (getView("screenBackground") as UIButton);
UIImage typeLogo = (getView("typeLogo") as UIImage);
UIResizeLabel leagueTypeLabel = (getView("leagueTypeLabel") as UIResizeLabel);
UIButton unlockBtn = (getView("unlockBtn") as UIButton);
UILabel notice = (getView("notice") as UILabel);
UIButton progressBtn = (getView("progressBtn") as UIButton);
UIRewardCard rewardcard = (getView("rewardcard") as UIRewardCard);
UILabel diamondLabel = (getView("diamondLabel") as UILabel);
UILabel bestPassLabel = (getView("bestPassLabel") as UILabel);
UILabel ratingLabel = (getView("ratingLabel") as UILabel);
UILabel leagueDisLabel = (getView("leagueDisLabel") as UILabel);
UILabel bestPassStarLabel = (getView("bestPassStarLabel") as UILabel);
// All three start hidden, and the status checks below decide which reappear; progressBtn is never
// shown again in this class.
unlockBtn.visible = false;
notice.visible = false;
progressBtn.visible = false;
System.Collections.Hashtable leagueInfo = (m_leagueData["leagueInfoVo"] as System.Collections.Hashtable);
m_leagueInfoVo.assignVo(leagueInfo);
System.Collections.Hashtable openCondition = (m_leagueData["openConditionVo"] as System.Collections.Hashtable);
UIImage condition1OK = (getView("condition1OK") as UIImage);
UIImage condition2OK = (getView("condition2OK") as UIImage);
UIImage noCondition = (getView("noCondition") as UIImage);
UIImage condition2BG = (getView("condition2BG") as UIImage);
s_leagueId = m_leagueInfoVo.leagueId;
s_rating = m_game.user.teamVo.rating;
// There are two layouts. Ids below 7 show "pass the previous league" and team rating as
// conditions; ids 7 and up show diamond cost and lineup rating, and hide the pass label.
if (7 > m_leagueInfoVo.leagueId) {
noCondition.visible = false;
typeLogo.image = "League/Global-League";
UILabel condition1Label = (getView("condition1Label") as UILabel);
condition1Label.text = ((string)openCondition["passLeagueName"]);
// League 1 has no earlier league to pass, so a localized precondition text replaces the league
// name.
if (1 == m_leagueInfoVo.leagueId) { condition1Label.text = Localization.getString("TXT_LABEL_LEAGUE_PRECONDITION"); }
// leagueStatus 1 marks the pass condition as unmet.
if (1 == m_leagueInfoVo.leagueStatus) {condition1OK.image = "Popup/icon_error"; }
UIImage diamondImage = (getView("diamondImage") as UIImage);
diamondImage.visible = false;
int ratingCondition = UnityScript.Lang.UnityBuiltins.parseInt(openCondition["rating"].ToString());
UILabel condition2Label = (getView("condition2Label") as UILabel);
condition2Label.text = ratingCondition.ToString();
// This branch checks the refreshed team rating, but unlockLeague checks deck.lineupRating for
// every league.
if (m_game.user.refreshRating() < ratingCondition) { condition2OK.image = "Popup/icon_error"; }
} else {
noCondition.visible = false;
UILabel condition2Label = (getView("condition2Label") as UILabel);
int ratingCondition = UnityScript.Lang.UnityBuiltins.parseInt(openCondition["rating"].ToString());
condition2Label.text = ratingCondition.ToString();
if (((User)m_game.user).deck.lineupRating < ratingCondition) { condition2OK.image = "Popup/icon_error"; }
// The "diamond" key must be present here, because ToString on a missing entry throws.
m_diamondCondition = UnityScript.Lang.UnityBuiltins.parseInt(openCondition["diamond"].ToString());
// A zero or negative cost is shown as "0".
if (m_diamondCondition > 0) {
diamondLabel.text = m_diamondCondition.ToString();
} else {
diamondLabel.text = "0";
}
UILabel passLabel = (getView("passLabel") as UILabel);
UILabel condition1Label = (getView("condition1Label") as UILabel);
UILabel diamondLabel2 = (getView("diamondLabel2") as UILabel);
passLabel.visible = false;
condition1Label.visible = false;
if (m_diamondCondition > 0) {diamondLabel2.text = m_diamondCondition.ToString(); }
// For example, with a cost of 50 and a balance of 30, condition 1 gets the error icon.
if (m_diamondCondition > ((User)m_game.user).wallet.diamond) { condition1OK.image = "Popup/icon_error"; }
}
RewardCard rewardCardVo = new RewardCard();
System.Collections.Hashtable passRewardVo = (m_leagueData["passRewardVo"] as System.Collections.Hashtable);
rewardCardVo.assignVo((System.Collections.Hashtable)passRewardVo["rewardCardVo"]);
rewardcard.assignCard(rewardCardVo);
// Status 2 means the league can be unlocked, so the button is shown and wired; status 3 shows the
// notice instead.
if (2 == m_leagueInfoVo.leagueStatus) {
unlockBtn.visible = true;
unlockBtn.addClickCallback(new ActionCallable(delegate() { LeagueInfoPopup self = this;
self.unlockLeague();
}));
}
if (3 == m_leagueInfoVo.leagueStatus) {
unlockBtn.visible = false;
notice.visible = true;
}
bestPassLabel.text = (Localization.getString("TXT_LEBEL_BESTPASS") + (m_leagueInfoVo.bestPassRecord) + Localization.getString("TXT_LEBEL_BESTPASS1"));
// LEAGUERATING is indexed by leagueId, so the id must fall inside that array.
ratingLabel.text = Localization.getString("TXT_RECOMMEND_RATING") + BaseLeagueInfoVo.LEAGUERATING[m_leagueInfoVo.leagueId];
leagueDisLabel.text = Localization.getString("TXT_LABEL_LEAGUE_INFO_" + m_leagueInfoVo.leagueId);
bestPassStarLabel.text = ((m_leagueInfoVo.bestPassRecord) + " " + Localization.getString("TXT_LEBEL_BESTPASS1"));
string leagueName = m_leagueInfoVo.leagueName;
string leagueStarStr = string.Empty;
// Puts a space between letters, so "ABC" becomes "A B C"; the last letter is appended after the
// loop without a space. An empty name throws at the index below.
for (int i = 0;i < leagueName.Length - 1;i++) {
leagueStarStr = (leagueStarStr + (leagueName[i] + " "));
}
leagueStarStr = (leagueStarStr + leagueName[leagueName.Length - 1]);
leagueTypeLabel.text = leagueStarStr;
// Parsed again after both branches, so both layouts set the rating condition that unlockLeague
// uses.
m_ratingCondition = UnityScript.Lang.UnityBuiltins.parseInt(openCondition["rating"].ToString());
// A cupStar of 0 hides the star; otherwise the count picks the image, e.g. 2 gives
// "League/Choise/star_2".
if (0 == m_leagueInfoVo.cupStar) { (((UIContainer)this).getView("leagueStar") as UIImage).visible = false; } else { (((UIContainer)this).getView("leagueStar") as UIImage).image = "League/Choise/star_" + m_leagueInfoVo.cupStar; }
}

/// <summary>
/// The selected league id is read before handleMessage and dispose and written back afterwards, so
/// it ends as it was whatever those calls do to it.
/// </summary>
private void startMatch() {
m_game.user.startMatchState = GameState.GOTO_WORLDMAP;
m_game.handleMessage(0,GameState.GOTO_SEASON);
int ss = WorldMapScreen.s_selectLeagueId;
dispose();
WorldMapScreen.s_selectLeagueId = ss;
}

/// <summary>
/// Diamonds are checked before rating, so a player short on both sees only the diamond error. The
/// last test always holds once the first has failed, so the request goes out whenever both checks
/// pass.
/// </summary>
private void unlockLeague() {
ErrorPopup2 errorPopup = null;
if (((User)m_game.user).wallet.diamond < m_diamondCondition) {
errorPopup = (m_game.getUI().showScreenOver(42) as ErrorPopup2);
errorPopup.setContent(Localization.getString("TXT_ERROR_NODIMONDS"));
errorPopup.showIcon(false);
} else if (((User)m_game.user).deck.lineupRating < m_ratingCondition) {
errorPopup = (m_game.getUI().showScreenOver(42) as ErrorPopup2);
errorPopup.setContent(Localization.getString("TXT_LABEL_LEAGUEFAILD3"));
errorPopup.showIcon(false);
} else if (((User)m_game.user).wallet.diamond >= m_diamondCondition) {
System.Collections.Hashtable param = new System.Collections.Hashtable();
param["userId"] = ((BaseUser)m_game.user).userId;
param["leagueId"] = m_leagueInfoVo.leagueId;
// The reply arrives asynchronously and is handled by onCallFinish.
ServiceLayer.getService().startLeague(param, new ActionCallable<string>(delegate(string p_string) { LeagueInfoPopup self = this;
self.onCallFinish(p_string);
}));
}
}

/// <summary>
/// Replaces the data and value object only; labels, conditions and
/// m_diamondCondition/m_ratingCondition keep their values from setup.
/// </summary>
public virtual void setData(System.Collections.Hashtable p_leagueData) {
m_leagueData = p_leagueData;
System.Collections.Hashtable leagueInfo = (m_leagueData["leagueInfoVo"] as System.Collections.Hashtable);
m_leagueInfoVo.assignVo(leagueInfo);
}

private void onCallFinish(string p_string) {
// Expects {"jsonResponse": {"statusCode": ..., "response": {...}}}; a reply without jsonResponse
// or statusCode throws.
System.Collections.Hashtable result = (MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable);
System.Collections.Hashtable response = (result["jsonResponse"] as System.Collections.Hashtable);
System.Collections.Hashtable dataObj = (response["response"] as System.Collections.Hashtable);
int code = UnityScript.Lang.UnityBuiltins.parseInt(response["statusCode"].ToString());
System.Collections.ArrayList rewards = new System.Collections.ArrayList();
ErrorPopup2 errorPopup = null;
string str = string.Empty;
if (code == ServiceLayer.SERVER_SUCCESS) {
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, dataObj) != true) {
// The server sends the new balance, and adding the difference sets the wallet to it: server 120,
// wallet 200 gives addDiamond(-80).
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, dataObj["diamond"]) != true) {
((User)m_game.user).wallet.addDiamond(UnityScript.Lang.UnityBuiltins.parseInt(dataObj["diamond"].ToString()) - ((User)m_game.user).wallet.diamond);
startMatch();
} else {
// A success without a diamond field shows a failure message and does not start the match.
str = Localization.getString("TXT_LABEL_LEAGUEFAILD4");
}
}
// The event is reported on any success code, even when dataObj is null; exceptions are only
// logged, so a reporting error does not affect the popup.
try {
AeAgent._onEvent("openleague", s_leagueId + string.Empty, Localization.getString("TXT_AE_TEAMRATING"), s_rating + string.Empty);
} catch (System.Exception e) { UnityEngine.Debug.Log(e); }
} else if (code == ServiceLayer.IN_OTHER_LEAGUE) {
str = Localization.getString("TXT_LABEL_LEAGUEFAILD1");
} else if (code == ServiceLayer.CAN_NOT_JOIN) {
str = Localization.getString("TXT_LABEL_LEAGUEFAILD4");
} else if (code == ServiceLayer.RATING_ENOUGH) {
str = Localization.getString("TXT_LABEL_LEAGUEFAILD3");
} else if (code == ServiceLayer.DIAMOND_ENOUGH) {
str = Localization.getString("TXT_LABEL_LEAGUEFAILD2");
} else {
str = Localization.getString("TXT_LABEL_LEAGUEFAILD4");
}
// A message is shown only if a branch set one; a full success leaves str empty.
if (string.Empty != str) {
errorPopup = (m_game.getUI().showScreenOver(42) as ErrorPopup2);
errorPopup.setContent(str);
errorPopup.showIcon(false);
}
}

/// <summary>
/// The caller's close callback runs first and the popup is disposed afterwards.
/// </summary>
override public void addReturnCallback(Boo.Lang.ICallable p_closeCallback) {
base.addReturnCallback(new ActionCallable(delegate() { LeagueInfoPopup self = this;
p_closeCallback.Call(new object[0]);
self.dispose();
}));
}

/// <summary>
/// Clears the data references after the base teardown; the view object is gone, so later callbacks
/// must not use it.
/// </summary>
override public void dispose() {
base.dispose();
m_leagueData = null;
m_leagueInfoVo = null;
}
}
