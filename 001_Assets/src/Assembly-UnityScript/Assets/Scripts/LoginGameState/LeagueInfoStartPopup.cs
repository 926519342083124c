/*
 * Shows an already opened league's pass reward, per-match coins, experience and card reward, and
 * sends the player on from there: start a match if energy allows, view season or playoff progress,
 * or close the league after confirming. Data comes from apiData["leagueInfo"] at construction, and
 * _setupLocal fills the views and wires the buttons then. Each navigation clears
 * BaseService.apiData, writes the parameters the next state needs, sends a GameState message
 * through m_game and usually disposes the popup. update starts the first-match tutorial once when
 * the tutorial reaches that step.
 */
using UnityEngine;

[System.Serializable]
public class LeagueInfoStartPopup : UIWindowWithBar {
private BaseLeagueInfoVo m_leagueInfoVo;

private Boo.Lang.ICallable m_onWindowClose;

private System.Collections.Hashtable m_leagueData;
/// <summary>
/// Guard so TutorialController.run is called at most once per popup.
/// </summary>
private bool m_fteFristMatch = false;

public LeagueInfoStartPopup(GameMain p_game) : base (p_game) {
m_leagueData = ((System.Collections.Hashtable)BaseService.apiData["leagueInfo"]);
m_leagueInfoVo = new BaseLeagueInfoVo();
showPolish = false;
parseFile("UIData/LeagueInfoStartPopup");
name = "LeagueInfoStartPopup";
_setupLocal();
}

private void _setupLocal() {
UIButton screenBackground = (getView("screenBackground") as UIButton);
UIImage typeLogo = (getView("typeLogo") as UIImage);
UIResizeLabel leagueTypeLabel = (getView("leagueTypeLabel") as UIResizeLabel);
UIRewardCard rewardcard = (getView("rewardcard") as UIRewardCard);
UIRewardCard matchRewardcard = (getView("matchRewardcard") as UIRewardCard);
UILabel bestPassLabel = (getView("bestPassLabel") as UILabel);
UILabel ratingLabel = (getView("ratingLabel") as UILabel);
UILabel leagueDisLabel = (getView("leagueDisLabel") as UILabel);
UIButton progressBtn = (getView("progressBtn") as UIButton);
UIButton startButton = (getView("startButton") as UIButton);
UILabel matchCoin = (getView("matchCoinLabel") as UILabel);
UILabel matchExp = (getView("matchExpLabel") as UILabel);
UILabel matchCardReward = (getView("matchCardRewardLabel") as UILabel);
UILabel bestPassStarLabel = (getView("bestPassStarLabel") as UILabel);
System.Collections.Hashtable leagueInfo = (m_leagueData["leagueInfoVo"] as System.Collections.Hashtable);
m_leagueInfoVo.assignVo(leagueInfo);
System.Collections.Hashtable openCondition = (m_leagueData["openConditionVo"] as System.Collections.Hashtable);
// Read straight from the raw leagueInfoVo table; a missing key throws.
matchCoin.text = leagueInfo["matchCoins"].ToString();
matchExp.text = leagueInfo["matchExp"].ToString();
RewardCard rewardCardVo = new RewardCard();
System.Collections.Hashtable passRewardVo = (m_leagueData["passRewardVo"] as System.Collections.Hashtable);
rewardCardVo.assignVo((System.Collections.Hashtable)passRewardVo["rewardCardVo"]);
rewardcard.assignCard(rewardCardVo);
bestPassLabel.text = (Localization.getString("TXT_LEBEL_BESTPASS") + (m_leagueInfoVo.bestPassRecord) + Localization.getString("TXT_LEBEL_BESTPASS1"));
ratingLabel.text = Localization.getString("TXT_RECOMMEND_RATING") + BaseLeagueInfoVo.LEAGUERATING[m_leagueInfoVo.leagueId];
bestPassStarLabel.text = ((m_leagueInfoVo.bestPassRecord) + " " + Localization.getString("TXT_LEBEL_BESTPASS1"));
RewardCard matchRewardCardVo = new RewardCard();
System.Collections.Hashtable matchRewardCardVoTemp = (m_leagueData["matchRewardCardVo"] as System.Collections.Hashtable);
// The match reward card comes from the top-level matchRewardCardVo entry, not from passRewardVo.
matchRewardCardVo.assignVo((System.Collections.Hashtable)matchRewardCardVoTemp);
matchRewardcard.assignCard(matchRewardCardVo);
leagueDisLabel.text = Localization.getString("TXT_LABEL_LEAGUE_INFO_" + m_leagueInfoVo.leagueId);
// Only ids below 7 change the logo; other leagues keep the layout's default image.
if (7 > m_leagueInfoVo.leagueId) {
typeLogo.image = "League/Global-League";
}
// The progress button is wired only for season or playoff leagues; for any other type it does
// nothing.
if (BaseLeagueInfoVo.LEAGUE_SEASON == m_leagueInfoVo.leagueType) {
progressBtn.addClickCallback(new ActionCallable(delegate() { LeagueInfoStartPopup self = this;
self.toProgress();
}));
} else if (BaseLeagueInfoVo.LEAGUE_PLAYOFF == m_leagueInfoVo.leagueType) {
progressBtn.addClickCallback(new ActionCallable(delegate() { LeagueInfoStartPopup self = this;
self.toPlayoffProgress();
}));
}
string leagueName = m_leagueInfoVo.leagueName;
string playoffName = string.Empty;
int length;
// Same letter spacing as LeagueInfoPopup: "ABC" becomes "A B C"; an empty name throws.
for (length = 0; length < leagueName.Length - 1; length++) {
playoffName += leagueName[length] + " ";
}
playoffName += leagueName[leagueName.Length - 1];
leagueTypeLabel.text = playoffName;
startButton.addClickCallback(new ActionCallable(delegate() { LeagueInfoStartPopup self = this;
self.startMatch();
}));
// A cupStar of 0 hides the star; otherwise the star count picks the image name.
if (0 == m_leagueInfoVo.cupStar) { (((UIContainer)this).getView("leagueStar") as UIImage).visible = false; } else { (((UIContainer)this).getView("leagueStar") as UIImage).image = "League/Choise/star_" + m_leagueInfoVo.cupStar; }
UIButton closeLeagueBtn = (((UIContainer)this).getView("closeLeagueBtn") as UIButton);
// This callback takes the clicked button as its argument, so it uses the generic ActionCallable.
closeLeagueBtn.addClickCallback(new ActionCallable<UIButton>(delegate(UIButton p_btn) { LeagueInfoStartPopup self = this;
self.closeLeague(p_btn);
}));
}

/// <summary>
/// Nothing happens until the player confirms; the confirm callback then replaces apiData with the
/// league id as a string and sends CLOSE_LEAGUE.
/// </summary>
private void closeLeague(UIButton p_btn) {
ConfirmPopup confirmPopup = (m_game.getUI().showScreenOver(8) as ConfirmPopup);
confirmPopup.setContent(Localization.getString("TXT_CONFIRM_CLOSE_LEAGUE"));
confirmPopup.addCallback(new ActionCallable(delegate() { LeagueInfoStartPopup self = this;
BaseService.apiData.Clear();
BaseService.apiData["leagueId"] = self.m_leagueInfoVo.leagueId + string.Empty;
self.m_game.handleMessage(0,GameState.CLOSE_LEAGUE);
}));
}

/// <summary>
/// Flags the energy popup with isToLanding before the player uses it.
/// </summary>
private void buyEnergy() {
BuyEnergyPopup popup = (m_game.getUI().showScreenOver(33) as BuyEnergyPopup);
popup.isToLanding = true;
}

/// <summary>
/// apiData is cleared first, so storeCategory is the only value the store state receives.
/// </summary>
private void toBuyDiamond() {
BaseService.apiData.Clear();
BaseService.apiData["storeCategory"] = 10;
m_game.handleMessage(0,GameState.GOTO_STORE);
dispose();
}

/// <summary>
/// Energy equal to the cost is enough: with 5 energy and a cost of 5 the match starts. The selected
/// league id is set after the state message and before dispose.
/// </summary>
private void startMatch() {
if (((User)m_game.user).currEnergy >= ((User)m_game.user).energySpend) {
m_game.user.startMatchState = GameState.GOTO_WORLDMAP;
m_game.handleMessage(0,GameState.GOTO_SEASON);
WorldMapScreen.s_selectLeagueId = m_leagueInfoVo.leagueId;
dispose();
} else {
// When energy is short, the popup stays open and a confirm popup offers to buy energy; accepting
// opens buyEnergy.
ConfirmPopup confirmPopup = (m_game.getUI().showScreenOver(8) as ConfirmPopup);
string str = Localization.getString("TXT_LABEL_BUYENERGY");
confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), str);
confirmPopup.setButtonText(Localization.getString("TXT_LABEL_STOREBUY1"), Localization.getString("TXT_BUTTON_CANCEL"));
confirmPopup.addCallback(new ActionCallable(delegate() { LeagueInfoStartPopup self = this;
self.buyEnergy();
}));
}
}

/// <summary>
/// Unlike closeLeague, which writes a string, this stores leagueId as an int.
/// </summary>
private void toProgress() {
BaseService.apiData.Clear();
BaseService.apiData["leagueId"] = m_leagueInfoVo.leagueId;
m_game.handleMessage(0,GameState.GET_REGULARLEAGUE);
dispose();
}

/// <summary>
/// Same as toProgress, but sends GET_PLAYOFFLEAGUE.
/// </summary>
private void toPlayoffProgress() {
BaseService.apiData.Clear();
BaseService.apiData["leagueId"] = m_leagueInfoVo.leagueId;
m_game.handleMessage(0,GameState.GET_PLAYOFFLEAGUE);
dispose();
}

/// <summary>
/// Updates the data and value object only; the views filled in setup are not refreshed.
/// </summary>
public virtual void setData(System.Collections.Hashtable p_leagueData) {
m_leagueData = p_leagueData;
System.Collections.Hashtable leagueInfo = (m_leagueData["leagueInfoVo"] as System.Collections.Hashtable);
m_leagueInfoVo.assignVo(leagueInfo);
}

override public void addReturnCallback(Boo.Lang.ICallable p_closeCallback) {
base.addReturnCallback(new ActionCallable(delegate() { LeagueInfoStartPopup self = this;
p_closeCallback.Call(new object[0]);
self.dispose();
}));
}

/// <summary>
/// Also clears m_game, so after dispose no method or callback of this popup can reach the game.
/// </summary>
override public void dispose() {
base.dispose();
m_leagueData = null;
m_game = null;
m_onWindowClose = null;
m_leagueInfoVo = null;
}
/// <summary>
/// Checked every frame; the flag makes the tutorial run only on the first frame in which FirstMatch
/// is the status.
/// </summary>
override public void update() {
base.update();
if (!m_fteFristMatch && TutorialController.isStatus(Tutorial.FirstMatch))
{
    m_fteFristMatch = true;
    TutorialController.run();
}
}
}
