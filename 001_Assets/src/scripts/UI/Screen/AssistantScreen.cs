/*
 * Builds and runs a four-tab assistant window: achievement and activity task lists, a VIP progress
 * page, and a scout search. In the scout search the player draws three face-down player cards,
 * reveals them, then signs or drops the offered player. The constructor loads the layout, draws
 * every tab from m_game.user.assistant and shows the scout tab first; the tab handlers only toggle
 * visibility and record which list a reward claim belongs to. Each server call (reward, gift code,
 * search, sign, drop) shows a loading spinner, and its response callback closes it, updates the
 * wallet, deck or assistant data locally and redraws what changed. The per-frame update runs the
 * sign countdown, the 30-second auto flip and the slide-in of the cards, while the flags
 * m_isNeedSearch, m_isSlideCard, m_isCardSlide and m_isAutoFlip keep search, reveal and sign/drop
 * in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Screen window built on UIEADBarWindow; views are looked up by name through getView, so renaming
/// a view in the layout breaks the lookups here.
/// </summary>
[Serializable]
public class AssistantScreen : UIEADBarWindow
{
	/// <summary>
	/// List of achievement rows; its data is assistant.achievementVos and each row is drawn by
	/// drawAchievementlement, whose view names end in the row's "set,index" key.
	/// </summary>
	private UISwipeListVertical m_achievementTaskListTable;

	/// <summary>
	/// List of activity rows, drawn by drawActivitylement from assistant.activityVos;
	/// onReceiveReward and onCallReceiveFinish read the clicked row back from it.
	/// </summary>
	private UISwipeListVertical m_activityTaskListTable;

	// Scout search additional
	private UIContainer m_scoutSearchRoot;

	// VIP additional
	private UIContainer m_vipTaskRoot;

	/// <summary>
	/// The four tab buttons and their labels are restyled together by _setTabUnSelected before a
	/// single tab is highlighted.
	/// </summary>
	private UIButton m_achievementButton;

	private UIButton m_activityButton;

	private UIButton m_vipButton;

	private UIButton m_scoutSearchButton;

	/// <summary>
	/// Spinner shown while a server call is pending; null when none is shown, which is what
	/// closeLoadingSpinner checks.
	/// </summary>
	private LoadingScreen m_loadScreen;

	private UILabel m_scoutSearchLabel;

	private UILabel m_achievementLabel;

	private UILabel m_activityLabel;

	private UILabel m_vipLabel;

	// Click index
	private int m_clickIndex = -1;

	/// <summary>
	/// Task id of the activity row whose reward was last claimed, kept until onCallReceiveFinish
	/// passes it to updateActivityVos; -1 when the row had no taskId.
	/// </summary>
	private int m_taskId = -1;

	// How to receive reward
	private int m_receiveRewardType = (int)ReceiveRewardType.ACHIEVEMENT;

	// Search type
	private int m_searchType = (int)SearchType.SIGN_COIN;

	/// <summary>
	/// Set when a search returns players; update then slides the card root down 3 units per frame
	/// and clears this once the flip callbacks are wired.
	/// </summary>
	private bool m_isCardSlide = false;

	/// <summary>
	/// Player entries of the current search result, rebuilt from searchVo on each showStats2 call.
	/// </summary>
	private Array m_playerVos = new Array();

	/// <summary>
	/// True once the drawn cards have been revealed, or when a pending result is loaded; sign,
	/// drop, tab switching and leaving the screen are refused while this is false and
	/// m_isNeedSearch is false.
	/// </summary>
	private bool m_isSlideCard = false;

	/// <summary>
	/// False from a successful search until the offered player is signed or dropped; together with
	/// m_isSlideCard it blocks leaving the scout tab mid-reveal.
	/// </summary>
	private bool m_isNeedSearch = true;

	// Avoid sending to the wrong UI
	private bool m_isDouble = false;

	// Auto sign card
	private float m_autoFlipCount = 0;

	/// <summary>
	/// While true, update adds frame time to m_autoFlipCount; a manual flip and the timed flip both
	/// clear it, so each draw flips automatically at most once until it is reset.
	/// </summary>
	private bool m_isAutoFlip = true;

	// VIP max level
	private int m_vipMaxLevel = 8;

	// Show VIP level
	[NonSerialized]
	public static bool s_showVip = false;

	// Draw share text
	private string m_cardTier;

	/// <summary>
	/// Tier text and name of the last signed card, set in onCallSignFinish and substituted into the
	/// share text by onSignShare.
	/// </summary>
	private string m_cardName;

	/// <summary>
	/// Makes the viewplayer analytics event in endFlip2 fire only once per screen instance.
	/// </summary>
	private bool m_AE_select = true;

	/// <summary>
	/// One-shot guard so update starts the Scout tutorial step only once per screen instance.
	/// </summary>
	private bool m_fte = false;

	/// <summary>
	/// Same one-shot guard for the tutorial step started from endFlip2.
	/// </summary>
	private bool m_fte2 = false;

	/// <summary>
	/// Loads the layout and names the screen, then draws everything and wires the tab buttons.
	/// </summary>
	public AssistantScreen (GameMain p_game) : base(p_game)
	{
		parseFile("UIData/AssistantScreen");
		name = "AssistantScreen";

		setTabFlag();
		// _setupLocal assigns the tab button and label fields that _addListener attaches callbacks
		// to, so it has to run first.
		_setupLocal();
		_addListener();
	}

	/// <summary>
	/// Puts all four tabs into the unhovered skin and their labels back to the gray text color;
	/// each tab handler calls this and then restyles only its own button, so exactly one tab looks
	/// selected.
	/// </summary>
	private void _setTabUnSelected ()
	{
		m_achievementButton.normalState = "Strategy/Tab_Unhover";
		m_achievementButton.overState = "Strategy/Tab_Hover";
		m_achievementButton.downState = "Strategy/Tab_Hover";

		m_activityButton.normalState = "Strategy/Tab_Unhover";
		m_activityButton.overState = "Strategy/Tab_Hover";
		m_activityButton.downState = "Strategy/Tab_Hover";

		m_vipButton.normalState = "Strategy/Tab_Unhover";
		m_vipButton.overState = "Strategy/Tab_Hover";
		m_vipButton.downState = "Strategy/Tab_Hover";

		m_scoutSearchButton.normalState = "Strategy/Tab_Unhover";
		m_scoutSearchButton.overState = "Strategy/Tab_Hover";
		m_scoutSearchButton.downState = "Strategy/Tab_Hover";

		// Turn the label back
		m_scoutSearchLabel.textColor = "0x4D4D4D";
		m_achievementLabel.textColor = "0x4D4D4D";
		m_activityLabel.textColor = "0x4D4D4D";
		m_vipLabel.textColor = "0x4D4D4D";
	}
	
	/// <summary>
	/// Shows the "new" badges on the achievement and activity tabs from the assistant's
	/// newAchievement and newActivity flags; it only sets visibility, so calling it again refreshes
	/// them.
	/// </summary>
	public virtual void setTabFlag ()
	{
		UIImage newAchievement = getView("newAchievement") as UIImage;
		UIImage newActivity = getView("newActivity") as UIImage;

		newAchievement.visible = m_game.user.assistant.newAchievement;
		newActivity.visible = m_game.user.assistant.newActivity;
	}

	/// <summary>
	/// Caches views and draws all four modules once from the assistant data, then hides every
	/// module and shows only the scout search, optionally switching straight to VIP.
	/// </summary>
	private void _setupLocal ()
	{
		AssistantScreen asistantScreen = this;

		// Seeds the top coin and diamond counters with the current wallet values; either counter
		// may be null, so each is checked.
		addCoinsAndDiamonds();
		Wallet wallet = m_game.user.wallet;
		if (null != m_diamonds)
			m_diamonds.value = wallet.diamond;
		if (null != m_coins)
			m_coins.value = wallet.igc;

		// Whether achievement or mission
		m_achievementButton = getView("achievementButton") as UIButton;
		m_activityButton = getView("activityButton") as UIButton;

		m_vipButton = getView("vipButton") as UIButton;

		// Scouts search
		m_scoutSearchButton = getView("scoutSearchButton") as UIButton;
		m_scoutSearchLabel = getView("scoutSearchLabel") as UILabel;

		m_achievementLabel = getView("achievementLabel") as UILabel;
		m_activityLabel = getView("activityLabel") as UILabel;
		m_vipLabel = getView("vipBtnLabel") as UILabel;

		// Scout search switch color
		_setTabUnSelected();
		// Scout search is the tab shown on open, so it gets the hover skin and white label right
		// after all tabs are reset.
		m_scoutSearchButton.normalState = "Strategy/Tab_Hover";
		m_scoutSearchButton.overState = "Strategy/Tab_Hover";
		m_scoutSearchButton.downState = "Strategy/Tab_Hover";

		m_scoutSearchLabel.textColor = "0xFFFFFF";

		Array achievementVos = m_game.user.assistant.achievementVos;
		Array activityVos = m_game.user.assistant.activityVos;

		m_achievementTaskListTable = getView("achievementTaskListTable") as UISwipeListVertical;
		m_activityTaskListTable = getView("activityTaskListTable") as UISwipeListVertical;

		// New Provision
		m_scoutSearchRoot = getView("scoutSearchRoot") as UIContainer;
		m_vipTaskRoot = getView("vipTaskRoot") as UIContainer;

		/* Draw achievement module */
		m_achievementTaskListTable.data = achievementVos;
		m_achievementTaskListTable.callback = new CallbackAdapter(drawAchievementlement);
		m_achievementTaskListTable.draw();

		// Share buttons are wired after draw because the row views exist only then; the loops walk
		// every hit target and item slot, matching the "i,j" keys that drawAchievementlement
		// builds from p_set and p_index, and wipeCallbacks keeps a single onShare per button.
		for (int i = 0; i < m_achievementTaskListTable.numHitTargets; i++) {
			for (int j = 0; j < m_achievementTaskListTable.numItems; j++) {
				UIButton shareBtn = m_achievementTaskListTable.getView("shareButton." + i + "," + j) as UIButton;
				shareBtn.wipeCallbacks();
				shareBtn.addClickCallback(new ButtonCallable(onShare));
			}
		}

		/* Draw mission module */
		m_activityTaskListTable.data = activityVos;
		m_activityTaskListTable.callback = new CallbackAdapter(drawActivitylement);
		m_activityTaskListTable.draw();

		/* Draw scout search module */
		drawScoutSearch();

		/* Draw VIP modue */
		drawViplement();

		/* Hide all modules */
		asistantScreen._setAllModuleUnsee();

		/* Show scout search */
		m_scoutSearchRoot.visible = true;

		/* Show VIP level */
		if (s_showVip) {
			// s_showVip is a public static request consumed here and reset, so the VIP tab opens
			// only for that one visit; onShowVip's guard passes because m_isNeedSearch is still
			// true at this point.
			onShowVip(null);
			s_showVip = false;
		}
	}

	/// <summary>
	/// List callback for one achievement row: p_set and p_index form the "set,index" suffix of
	/// every row view name, and the row hashtable fills the name, progress text, description,
	/// action button, level stars and diamond reward. The action button and progress bar start
	/// hidden and are shown again only by the status switch.
	/// </summary>
	private void drawAchievementlement (object p_data, int p_set, int p_index)
	{
		int index;
		int status = 0;

		string cache = string.Empty + p_set + "," + p_index;
		Hashtable achievementTaskVo = p_data as Hashtable;

		if (achievementTaskVo.ContainsKey("achievementName")) {
			UILabel achievementName = m_achievementTaskListTable.getView("taskNameLabel." + cache) as UILabel;
			achievementName.text = (string)achievementTaskVo["achievementName"];
		}
		if (achievementTaskVo.ContainsKey("times") && achievementTaskVo.ContainsKey("requiredTimes"))
			(m_achievementTaskListTable.getView("rateLabel." + cache) as UILabel).text = achievementTaskVo["times"] + "/" + achievementTaskVo["requiredTimes"];
		if (achievementTaskVo.ContainsKey("description")) {
			UILabel achievementDesc = m_achievementTaskListTable.getView("descLabel." + cache) as UILabel;
			achievementDesc.text = (string)achievementTaskVo["description"];
		}

		UIButton actionBtn = m_achievementTaskListTable.getView("actionButton." + cache) as UIButton;
		UILabel actionLabel = m_achievementTaskListTable.getView("actionLabel." + cache) as UILabel;

		UIImage rateBar = m_achievementTaskListTable.getView("rateBar." + cache) as UIImage;
		UIImage rateFill = m_achievementTaskListTable.getView("rateFill." + cache) as UIImage;

		actionBtn.visible = false;
		rateBar.visible = false;

		int maxWidth = 163;
		if (achievementTaskVo.ContainsKey("status")) {
			status = Convert.ToInt32(achievementTaskVo["status"]);
			switch ((AchievementTaskStatus)status) {
			case AchievementTaskStatus.GOALS:
				if (achievementTaskVo.ContainsKey("times") && achievementTaskVo.ContainsKey("requiredTimes")) {
					// Progress is times/requiredTimes capped at 1 and scales the 163-unit fill;
					// times 3 of requiredTimes 4 gives 163 * 0.75 = 122.25, and 6 of 4 still gives
					// the full 163.
					float width = (float)(UnityBuiltins.parseInt(achievementTaskVo["times"].ToString())) * 1f / ((float)(UnityBuiltins.parseInt(achievementTaskVo["requiredTimes"].ToString())) * 1f);
					width = width <= 1f ? width : 1f;
					rateFill.width = maxWidth * width;

					actionBtn.visible = true;
					// An unfinished goal shows the button in gray, and this branch adds no click
					// handler.
					actionBtn.normalState = "Mission/V2/btn_gray";
					actionBtn.overState = "Mission/V2/btn_gray";
					actionBtn.downState = "Mission/V2/btn_gray";
					actionLabel.textColor = "0x383838";
					actionLabel.strokeColor = ColorUtility.HexToRGB("0x383838");
					
					rateBar.visible = true;
				}
				break;
			case AchievementTaskStatus.CAN_RECEIVE:
				actionBtn.visible = true;
				actionBtn.normalState = "HUD/V2/Home_btn_yellow_normal";
				actionBtn.overState = "HUD/V2/Home_btn_yellow_down";
				actionBtn.downState = "HUD/V2/Home_btn_yellow_down";
				actionLabel.textColor = "0xFFFFFF";
				actionLabel.strokeColor = ColorUtility.HexToRGB("0xFFFFFF");

				rateBar.visible = false;

				actionLabel.text = Localization.getString("TXT_ASSISTANT_RECEIVE");
				actionLabel.y = -3;
				
				// Callbacks are wiped first because rows are redrawn by _refreshTable, so each
				// claim click reaches onReceiveReward once.
				actionBtn.wipeCallbacks();
				actionBtn.addClickCallback(new ButtonCallable(onReceiveReward));
				break;
			case AchievementTaskStatus.RECEIVED:
				actionBtn.visible = true;
				
				rateBar.visible = false;
				actionBtn.normalState = "HUD/V2/Home_btn_gray_normal";
				actionBtn.overState = "HUD/V2/Home_btn_gray_normal";
				actionBtn.downState = "HUD/V2/Home_btn_gray_normal";
				// Wiping without adding leaves a received reward with no action.
				actionBtn.wipeCallbacks();

				actionLabel.text = Localization.getString("TXT_GIFT_OBTAINED");
				actionLabel.y = -2;
				break;
			default:
				break;
			}
		}

		// Show level
		UIImage level1 = m_achievementTaskListTable.getView("level1Image." + cache) as UIImage;
		UIImage level2 = m_achievementTaskListTable.getView("level2Image." + cache) as UIImage;
		UIImage level3 = m_achievementTaskListTable.getView("level3Image." + cache) as UIImage;

		// Stars show the level reached: a goal still in progress is working on its level, so the
		// value is lowered by one. Level 2 in GOALS shows one star; level 2 when CAN_RECEIVE or
		// RECEIVED shows two. Values outside 0 to 3 leave the stars as they were.
		if (achievementTaskVo.ContainsKey("level") && achievementTaskVo["level"] != null) {
			index = UnityBuiltins.parseInt(achievementTaskVo["level"].ToString());
			if ((int)(AchievementTaskStatus.GOALS) == status) index--;
			switch (index) {
			case 0:
				level1.visible = false;
				level2.visible = false;
				level3.visible = false;
				break;
			case 1:
				level1.visible = true;
				level2.visible = false;
				level3.visible = false;
				break;
			case 2:
				level1.visible = true;
				level2.visible = true;
				level3.visible = false;
				break;
			case 3:
				level1.visible = true;
				level2.visible = true;
				level3.visible = true;
				break;
			default:
				break;
			}
		}
		Hashtable rewardVo = achievementTaskVo ["rewardVo"] as Hashtable;

		if (rewardVo.ContainsKey("diamond"))
			(m_achievementTaskListTable.getView("diamondNumLabel." + cache) as UILabel).text = "x" + rewardVo["diamond"];
		
		// showProcess is applied last, so 0 hides the progress bar even for a GOALS row and any
		// other value shows it even for a received row.
		if (achievementTaskVo.ContainsKey("showProcess")) {
			index = UnityBuiltins.parseInt(achievementTaskVo["showProcess"].ToString());
			if (index == 0)
				(m_achievementTaskListTable.getView("rateBar." + cache) as UIImage).visible = false;
			else
				(m_achievementTaskListTable.getView("rateBar." + cache) as UIImage).visible = true;
		}
	}

	/// <summary>
	/// Finds the row of the clicked share button through its parent container and builds share text
	/// from the team name and achievement name. A level 3 row at status 2 or 3 uses the
	/// TXT_ACHIEVEMENT_SHARE_MAX strings; every other row uses the normal set.
	/// </summary>
	private void onShare(UIButton p_button)
	{
		int index = m_achievementTaskListTable.getIndex(p_button.parent);
		Hashtable achievementTaskVo = m_achievementTaskListTable.getDataByIndex(index) as Hashtable;
		int achievementTaskLevel = UnityBuiltins.parseInt(achievementTaskVo["level"].ToString());
		int taskStatus = UnityBuiltins.parseInt(achievementTaskVo["status"].ToString());
		string content = null;

		// Last one
		if (3 == achievementTaskLevel && (2 == taskStatus || 3 == taskStatus)) {
			content = Localization.getString("TXT_ACHIEVEMENT_SHARE_MAX_1") +
				m_game.user.teamVo.teamName +
				Localization.getString("TXT_ACHIEVEMENT_SHARE_MAX_2") +
				achievementTaskVo["achievementName"] +
				Localization.getString("TXT_ACHIEVEMENT_SHARE_MAX_3") +
				Localization.getString("TXT_LABEL_COMMONSHARE");
		} else {
			// Share the text
			content = Localization.getString("TXT_ACHIEVEMENT_SHARE_1") +
				m_game.user.teamVo.teamName +
				Localization.getString("TXT_ACHIEVEMENT_SHARE_2") +
				achievementTaskVo["achievementName"] +
				Localization.getString("TXT_ACHIEVEMENT_SHARE_3") +
				Localization.getString("TXT_LABEL_COMMONSHARE");
		}

		m_game.onShare(content);
	}

	/// <summary>
	/// List callback for one activity row, with an expiry label, up to two reward slots and a
	/// redemption-code mode. Steps run in a fixed order: status styling, expiry text, reward slots,
	/// hiding the button when no reward is drawn, then the gift-code override, which comes last so
	/// its button stays visible.
	/// </summary>
	private void drawActivitylement (object p_data, int p_set, int p_index)
	{
		AssistantScreen asistantScreen = this;

		string cache = string.Empty + p_set + "," + p_index;
		Hashtable activityTaskVo = p_data as Hashtable;

		if (activityTaskVo.ContainsKey("activityName")) {
			UILabel activityName = m_activityTaskListTable.getView("taskNameLabel." + cache) as UILabel;
			activityName.text = (string)activityTaskVo["activityName"];
		}
		if (activityTaskVo.ContainsKey("description")) {
			UILabel activityDesc = m_activityTaskListTable.getView("descLabel." + cache) as UILabel;
			activityDesc.text = (string)activityTaskVo["description"];
		}

		// Hide redemption code input
		(m_activityTaskListTable.getView("redemptionCodeInput." + cache) as UITextInput).visible = false;

		UIButton actionBtn = m_activityTaskListTable.getView("actionButton." + cache) as UIButton;
		UILabel actionLabel = m_activityTaskListTable.getView("actionLabel." + cache) as UILabel;

		UIImage rateBar = m_activityTaskListTable.getView("rateBar." + cache) as UIImage;
		UIImage rateFill = m_activityTaskListTable.getView("rateFill." + cache) as UIImage;

		actionBtn.visible = false;
		rateBar.visible = false;

		int maxWidth = 163;
		UILabel expireDateLabel = m_activityTaskListTable.getView("expireDateLabel." + cache) as UILabel;
		if (activityTaskVo.ContainsKey("status")) {
			// Unlike achievements, an activity in progress keeps its button hidden and shows only
			// the progress bar and rate text; EXPIRED and unknown statuses leave both hidden.
			ActivityTaskStatus status = (ActivityTaskStatus)Convert.ToInt32(activityTaskVo["status"]);
			switch (status) {
			case ActivityTaskStatus.GOALS:
				if (activityTaskVo.ContainsKey("times") && activityTaskVo.ContainsKey("requiredTimes")) {
					(m_activityTaskListTable.getView("rateLabel." + cache) as UILabel).text = activityTaskVo["times"] + "/" + activityTaskVo["requiredTimes"];
					
					// Same capped fraction as achievements: times 1 of requiredTimes 5 fills 163 *
					// 0.2 = 32.6 units.
					float width = (float)(UnityBuiltins.parseInt(activityTaskVo["times"].ToString())) * 1f / ((float)(UnityBuiltins.parseInt(activityTaskVo["requiredTimes"].ToString())) * 1f);
					width = width <= 1f ? width : 1f;
					rateFill.width = maxWidth * width;
					
					actionBtn.visible = false;
					rateBar.visible = true;
				}
				break;
			case ActivityTaskStatus.CAN_RECEIVE:
				actionBtn.visible = true;
				rateBar.visible = false;

				actionBtn.normalState = "HUD/V2/Home_btn_yellow_normal";
				actionBtn.overState = "HUD/V2/Home_btn_yellow_down";
				actionBtn.downState = "HUD/V2/Home_btn_yellow_down";
				actionLabel.text = Localization.getString("TXT_ASSISTANT_RECEIVE");
				actionLabel.y = -3;

				// Only call once
				actionBtn.wipeCallbacks();
				actionBtn.addClickCallback(new ButtonCallable(onReceiveReward));
				break;
			case ActivityTaskStatus.RECEIVED:
				actionBtn.visible = true;

				rateBar.visible = false;
				actionBtn.normalState = "HUD/V2/Home_btn_gray_normal";
				actionBtn.overState = "HUD/V2/Home_btn_gray_normal";
				actionBtn.downState = "HUD/V2/Home_btn_gray_normal";
				actionBtn.wipeCallbacks();

				actionLabel.text = Localization.getString("TXT_GIFT_OBTAINED");
				actionLabel.y = -2;
				break;
			case ActivityTaskStatus.EXPIRED:
				break;
			default:
				break;
			}
		}

		// Negative expiry values are codes rather than dates: -1, -2 and -3 pick fixed localized
		// labels, and any other value is appended to the expiry prefix as it is.
		if (activityTaskVo.ContainsKey("expireDate") && activityTaskVo["expireDate"] != null) {
			string str = activityTaskVo["expireDate"].ToString();
			switch (str) {
			// Disposable
			case "-1":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_DISPOSABLE");
				break;
				// Daily
			case "-2":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_DAILY");
				break;
				// Permanent
			case "-3":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_PERMANENT");
				break;
			default:
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_EXPIREDATE") + str;
				break;
			}
		}

		Hashtable rewardVo = activityTaskVo ["rewardVo"] as Hashtable;
		// The count uses the same key filter as the drawing loop below, so the slots it hides are
		// the ones the loop leaves empty: 0 hides the reward caption and both slots, 1 hides the
		// second slot, and 2 hides nothing.
		int rewardCount = asistantScreen._calRewardCount(rewardVo);

		// No rewards
		if (0 == rewardCount) {
			(m_activityTaskListTable.getView("rewardLabel." + cache) as UILabel).visible = false;

			(m_activityTaskListTable.getView("rewardImage1." + cache) as UIImage).visible = false;
			(m_activityTaskListTable.getView("rewardNumLabel1." + cache) as UILabel).visible = false;

			(m_activityTaskListTable.getView("rewardImage2." + cache) as UIImage).visible = false;
			(m_activityTaskListTable.getView("rewardNumLabel2." + cache) as UILabel).visible = false;
		} else if (1 == rewardCount) {
			(m_activityTaskListTable.getView("rewardImage2." + cache) as UIImage).visible = false;
			(m_activityTaskListTable.getView("rewardNumLabel2." + cache) as UILabel).visible = false;
		} 

		// index is the next free slot: each nonzero reward, other than the playerVos,
		// playerCardTier and mysteriousCard keys, goes into slot 1 and then slot 2. Hashtable
		// enumeration order is unspecified, so the slot order follows the table's order.
		// playerCardTier is parsed for every drawn entry, so rewardVo needs it, and if index stays
		// 1 the action button is hidden.
		int index = 1;
		DictionaryEntry pair = new DictionaryEntry();
		foreach (DictionaryEntry entry in rewardVo) {
			pair = entry;
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pair.Value, 0) && "playerVos" != pair.Key.ToString() && "playerCardTier" != pair.Key.ToString() && "mysteriousCard" != pair.Key.ToString())
			{
				asistantScreen._drawActivityReward(pair, index, cache, UnityBuiltins.parseInt(rewardVo["playerCardTier"].ToString()));
				index++;
			}
		}

		// No reward drawn
		if (1 == index)
			actionBtn.visible = false;

		// Gift code tasks show the redemption code input
		if (activityTaskVo.ContainsKey("type")) {
			// Only GIFT_CODE changes the row. For gift codes the description and expiry text are
			// cleared, the code input is shown, and the button, relabeled as exchange, is made
			// visible again and sends the code through onReedomCodePicked instead of claiming a
			// reward.
			int type = Convert.ToInt32(activityTaskVo["type"]);
			switch (type) {
			case (int)ActivityTaskType.EVERYDAT_LOGIN:
				break;
			case (int)ActivityTaskType.PLACEMENT:
				break;
			case (int)ActivityTaskType.OPPONENT:
				break;
			case (int)ActivityTaskType.GIFT_CODE:
				(m_activityTaskListTable.getView("descLabel." + cache) as UILabel).text = string.Empty;
				expireDateLabel.text = string.Empty;

				// Show redemption code input
				(m_activityTaskListTable.getView("redemptionCodeInput." + cache) as UITextInput).visible = true;

				actionLabel.text = Localization.getString("TXT_ASSISTANT_EXCHANGE");

				// No longer receive awards
				actionBtn.visible = true;
				actionBtn.wipeCallbacks();
				actionBtn.addClickCallback(new ButtonCallable(onReedomCodePicked));
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Fills reward slot p_count (1 or 2) of a row; views are found by "rewardImage" or
	/// "rewardNumLabel" plus p_count and the row key. Slot 1's amount label moves to x 330, and a
	/// playerCard reward hides its image and moves the label to 280 for the tier text. Keys not in
	/// the switch still make the slot visible without setting its image or text.
	/// </summary>
	private void _drawActivityReward (DictionaryEntry p_key, int p_count, string p_cache, int p_playerCardTier)
	{
		string type = p_key.Key.ToString();
		UIImage rewardImage = m_activityTaskListTable.getView("rewardImage" + p_count + "." + p_cache) as UIImage;
		UILabel rewardNumLabel = m_activityTaskListTable.getView("rewardNumLabel" + p_count + "." + p_cache) as UILabel;

		rewardImage.visible = true;
		rewardNumLabel.visible = true;
		if (p_count == 1) rewardNumLabel.x = 330;

		(m_activityTaskListTable.getView("rewardLabel." + p_cache) as UILabel).visible = true;

		// Set rewards
		switch (type) {
		case "diamond":
			rewardImage.image = "HUD/V2/Diamond";
			rewardImage.width = 40;
			rewardImage.height = 32;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
		case "coin":
			rewardImage.image = "HUD/V2/Money";
			rewardImage.width = 40;
			rewardImage.height = 40;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
		case "energy":
			rewardImage.image = "HUD/V2/Power";
			rewardImage.width = 35;
			rewardImage.height = 45;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
		case "playerCard":
			rewardImage.image = "Card Pieces/Card_Back_LG";
			rewardImage.width = 30;
			rewardImage.height = 40;
			rewardImage.visible = false;

			string tier = null;
			// Tier 1 to 5 picks a fixed tier name for the label; any other tier leaves it null,
			// and C# concatenation then shows only " x" and the count.
			if (p_playerCardTier == 1) tier = "绿卡";
			else if (p_playerCardTier == 2) tier = "蓝卡";
			else if (p_playerCardTier == 3) tier = "红卡";
			else if (p_playerCardTier == 4) tier = "橙卡";
			else if (p_playerCardTier == 5) tier = "钻卡";
			rewardNumLabel.text = tier + " x" + p_key.Value;
			rewardNumLabel.x = 280;
			break;
		}
		rewardImage.dock = "CY";
	}

	/// <summary>
	/// Counts the reward entries that will be drawn: values the runtime equality does not treat as
	/// 0, excluding the playerVos, playerCardTier and mysteriousCard keys. For {diamond: 10, coin:
	/// 0, playerCardTier: 2} the result is 1.
	/// </summary>
	private int _calRewardCount (Hashtable p_rewardVo)
	{
		int count = 0;
		
		DictionaryEntry pair = new DictionaryEntry();
		foreach (DictionaryEntry entry in p_rewardVo) {
			pair = entry;
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pair.Value, 0) && "playerVos" != pair.Key.ToString() && "playerCardTier" != pair.Key.ToString() && "mysteriousCard" != pair.Key.ToString())
				count++;
		}
		return count;
	}

	/// <summary>
	/// Draws the VIP page from assistant.vipVo: level label, experience bar and its text. The bar
	/// percent is experience / requiredExperience, so 150 of 300 gives 0.5; at level m_vipMaxLevel
	/// (8) with experience equal to the requirement, the text switches to the max-level message.
	/// </summary>
	private void drawViplement ()
	{
		UISwipePane scrollDownPanel = getView("vipIntroducePanel") as UISwipePane;
		scrollDownPanel.calculateMaxHeight();
		scrollDownPanel.totalHeight += 200;

		(getView("vipLabel") as UILabel).text = Localization.getString("TXT_LABEL_VIP") + m_game.user.vipLv + ":";

		Hashtable vipVo = m_game.user.assistant.vipVo;
		int experience = UnityBuiltins.parseInt(vipVo["experience"].ToString());
		int requiredExperience = UnityBuiltins.parseInt(vipVo["requiredExperience"].ToString());

		UIMeterFill vipLevelFill = getView("vipLevelFill") as UIMeterFill;
		float width = (float)(experience) * 1f / requiredExperience * 1f;
		vipLevelFill.percent = width;

		string vipRate = Localization.getString("TXT_ASSISTANT_VIP_INPROCESS") + experience + " / " + requiredExperience;
		if (m_game.user.vipLv == m_vipMaxLevel && experience == requiredExperience) {
			vipRate = Localization.getString("TXT_ASSISTANT_VIP_MAXLEVEL");
		}

		(getView("vipRateLabel") as UILabel).text = vipRate;
	}

	/// <summary>
	/// Draws the scout tab in one of two modes chosen by assistant.sec. At or below 0 there is no
	/// pending result: cards sit face down at y -150, and the search button, its cost and the
	/// remaining search counts are shown. Otherwise the first player is shown on the card named by
	/// flipCardName, sign and drop carry their costs, and the countdown bar shows. Sign, drop and
	/// countdown expiry set sec to -1 before calling this.
	/// </summary>
	private void drawScoutSearch ()
	{
		UIImage cardImageRoot = getView("cardImageRoot") as UIImage;

		Hashtable searchResult = m_game.user.assistant.scoutsSearchVo;
		Hashtable searchCostVo = searchResult["searchCostVo"] as Hashtable;

		string description = null;
		
		(getView("cardImageSelect1") as UIImage).visible = false;
		(getView("cardImageSelect2") as UIImage).visible = false;
		(getView("cardImageSelect3") as UIImage).visible = false;

		// Three cards
		UICardV2 cardImage1 = getView("cardImage1") as UICardV2;
		UICardV2 cardImage2 = getView("cardImage2") as UICardV2;
		UICardV2 cardImage3 = getView("cardImage3") as UICardV2;

		// First time draw
		if (m_game.user.assistant.sec <= 0) {
			// The NEW_MACHINE event badge is shown only in search mode and only while the user is
			// in that event.
			if (m_game.user.isInActivity(SpecialEventType.NEW_MACHINE))
				(getView("scoutActivityImage") as UIImage).visible = true;
			else
				(getView("scoutActivityImage") as UIImage).visible = false;
			
			m_isAutoFlip = true;
			m_autoFlipCount = 0;

			cardImageRoot.y = -150;
			
			cardImage1.setUpInPlayerSearch(false);
			cardImage2.setUpInPlayerSearch(false);	
			cardImage3.setUpInPlayerSearch(false);
			
			(getView("searchButton") as UIButton).visible = true;
			(getView("signingImage") as UIImage).visible = true;

			(getView("dropButton") as UIButton).visible = false;
			(getView("signingButton") as UIButton).visible = false;
			
			(getView("searchButton") as UIButton).wipeCallbacks();
			(getView("searchButton") as UIButton).addClickCallback(new ButtonCallable(onSearch));

			// Hide front card
			(getView("cardShadowImageRoot") as UIImage).visible = false;
			// Hide countdown
			(getView("countDownBar") as UIImage).visible = false;

			// It depends on the currency used
			UILabel searchCostLabel = getView("searchCostLabel") as UILabel;
			UIImage searchCostImage = getView("searchCostImage") as UIImage;
			// A non-null coinNeed means the search costs coins; otherwise diamondNeed is shown
			// with the diamond icon. The same null test picks the currency in onSearch,
			// onCallSearchFinish and the analytics cost, so these must stay in agreement.
			if (null != searchCostVo["coinNeed"]) {
				searchCostLabel.text = searchCostVo["coinNeed"].ToString();
				searchCostImage.image = "HUD/V2/Money";
				searchCostImage.height = 40;
			} else {
				searchCostLabel.text = searchCostVo["diamondNeed"].ToString();
				searchCostImage.image = "HUD/V2/Diamond";
				searchCostImage.height = 32;
			}
			searchCostImage.dock = "CY";
			
			// When diamondSearchNum is -1 the second line uses TXT_SEARCH_COUNTLESS in place of
			// the number; otherwise both branches build the same three-line description.
			if (UnityBuiltins.parseInt(searchCostVo["diamondSearchNum"].ToString()) == -1)
				description = Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_PRE") +
										searchCostVo["coinSearchNum"] +
										Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_TAIL") +
										"\n" +
										Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_PRE") +
										Localization.getString("TXT_SEARCH_COUNTLESS") +
										Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_TAIL") +
										"\n" +
										Localization.getString("TXT_ASSISTANT_SEARCH_DESC3");
			else
				description = Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_PRE") +
									searchCostVo["coinSearchNum"] +
									Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_TAIL") +
									"\n" +
									Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_PRE") +
									searchCostVo["diamondSearchNum"] +
									Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_TAIL") +
									"\n" +
									Localization.getString("TXT_ASSISTANT_SEARCH_DESC3");
		} else {
			(getView("scoutActivityImage") as UIImage).visible = false;

			m_isAutoFlip = false;

			// A pending result counts as already revealed, so sign and drop are allowed at once.
			m_isSlideCard = true;
			(getView("searchButton") as UIButton).visible = false;
			(getView("signingImage") as UIImage).visible = false;
			
			(getView("dropButton") as UIButton).visible = true;
			(getView("signingButton") as UIButton).visible = true;
			// Show countdown
			(getView("countDownBar") as UIImage).visible = true;
			
			// Only one
			Hashtable searchVo = m_game.user.assistant.searchVo;
			if (searchVo.ContainsKey("playerVos")) {
				// The JSON ArrayList is turned into a UnityScript Array; an empty list leaves the
				// cards, cost labels and button callbacks untouched.
				Array playerVos = (Array)(System.Array)(searchVo["playerVos"] as ArrayList).ToArray();
				if (0 != playerVos.length) {
					// First card
					Hashtable playerVo1 = playerVos[0] as Hashtable;
					// playerVos[0] is the offered player and goes on the card recorded as the last
					// pick (flipCardName); showStats does the same during a live reveal.
					UICardV2 c = getView(m_game.user.assistant.flipCardName) as UICardV2;
					UserPlayerCard card = new UserPlayerCard();
					card.assignVo(playerVo1["playerVo"] as Hashtable);
					c.assignCard(card);
					c.setUpInPlayerSearch(true);
					// Do not show "Buff" sign
					c.getChildBy("uipowerup").visible = false;

					// Hide the other two
					cardImage2.setUpInPlayerSearch(false);
					cardImage3.setUpInPlayerSearch(false);

					// Show selection box
					(getView("cardImageSelect1") as UIImage).visible = true;
					
					// Appear front end
					cardImageRoot.y = 0;
					
					// Draw sign/drop battons
					Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
					
					// Put away
					UILabel dropCostLabel = getView("dropCostLabel") as UILabel;
					dropCostLabel.text = signCostVo["dropDiamond"].ToString();
					
					// Hire
					UILabel signCostLabel = getView("signCostLabel") as UILabel;
					UIImage signCostImage = getView("signCostImage") as UIImage;
					if (null != signCostVo["signCoin"]) {
						signCostLabel.text = signCostVo["signCoin"].ToString();
						signCostImage.image = "HUD/V2/Money";
						signCostImage.height = 40;
					} else {
						signCostLabel.text = signCostVo["signDiamond"].ToString();
						signCostImage.image = "HUD/V2/Diamond";
						signCostImage.height = 32;
					}
					signCostImage.dock = "CY";
					
					(getView("signingButton") as UIButton).wipeCallbacks();
					(getView("signingButton") as UIButton).addClickCallback(new ButtonCallable(onSigning));
					
					(getView("dropButton") as UIButton).wipeCallbacks();
					(getView("dropButton") as UIButton).addClickCallback(new ButtonCallable(onDropSigning));
				}
			}
			description = Localization.getString("TXT_SCOUT_SEARCH_EXPLAIN_1");
		}

		(getView ("descriptionLabel") as UILabel).text = description;

	}

	// Loading
	private void showLoadingSpinner ()
	{
		// Adds a new LoadingScreen to the UI's over layer and keeps it in m_loadScreen so the
		// matching response callback can remove it.
		UILayer ui = m_game.getUI();
		m_loadScreen = new LoadingScreen();
		ui.overLayer.addElement(m_loadScreen);
	}

	private void closeLoadingSpinner ()
	{
		// Disposes the spinner and clears the field, so a second call with nothing showing does
		// nothing.
		if (null != m_loadScreen) {
			m_loadScreen.dispose();
			m_loadScreen = null;
		}
	}

	// Received debrief
	private void onReceiveReward (UIButton p_button)
	{
		// m_receiveRewardType, set by the last tab shown, picks which list the clicked button
		// belongs to. The row index is kept in m_clickIndex because onCallReceiveFinish reads the
		// same row back after the reply. Rows without a taskId send -1, and the VIP case sends an
		// empty parameter table.
		AssistantScreen scretary = this;
		Hashtable hashtable = null;

		Hashtable paraJSON = new Hashtable();

		switch (m_receiveRewardType) {
		case (int)ReceiveRewardType.ACHIEVEMENT:
			m_clickIndex = m_achievementTaskListTable.getIndex(p_button.parent);
			hashtable = m_achievementTaskListTable.getDataByIndex(m_clickIndex) as Hashtable;
			paraJSON["userId"] = m_game.user.userId;
			if (hashtable.ContainsKey("taskId"))
				paraJSON["taskId"] = hashtable["taskId"].ToString();
			else
				paraJSON["taskId"] = -1;
			break;
		case (int)ReceiveRewardType.ACTIVEITY:
			m_clickIndex = m_activityTaskListTable.getIndex(p_button.parent);
			hashtable = m_activityTaskListTable.getDataByIndex(m_clickIndex) as Hashtable;
			paraJSON["userId"] = m_game.user.userId;
			if (hashtable.ContainsKey("taskId")) {
				paraJSON["taskId"] = hashtable["taskId"].ToString();
				m_taskId = UnityBuiltins.parseInt(hashtable["taskId"].ToString());
			} else {
				paraJSON["taskId"] = -1;
				m_taskId = -1;
			}
			break;
		case (int)ReceiveRewardType.VIP:
			break;
		default:
			break;
		}

		// The spinner goes up before the request; onCallReceiveFinish closes it whatever the
		// status.
		scretary.showLoadingSpinner();
		ServiceLayer.getService().receiveReward(paraJSON, new StringCallback(onCallReceiveFinish));
	}

	/// <summary>
	/// Applies a successful claim locally: each reward kind in the response goes to the wallet,
	/// energy or deck; the counters animate from the old values; the clicked row is marked RECEIVED
	/// and its list is redrawn; and a success popup is shown. Any other status code only closes the
	/// spinner.
	/// </summary>
	private void onCallReceiveFinish (string p_string)
	{
		AssistantScreen scretary = this;
		scretary.closeLoadingSpinner();

		Hashtable hashTable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = hashTable["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"] as Hashtable;

		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

		if (statusCode == ServiceLayer.SERVER_SUCCESS) {

			// Update data
			m_game.handleMessage(0, GameState.GET_PROMOTION);
			Hashtable responseVo = response;
			UserV2 user = m_game.user;
			int oldIGC = ((User)user).wallet.igc;
			int oldDiamond = ((User)user).wallet.diamond;
			int diamond = 0;
			// type and value describe one reward for analytics. The checks run diamond, coin,
			// energy, cards, so a later kind overwrites an earlier one: a response with diamond 5
			// and coin 100 reports the coin reward, 100.
			string type = "NULL";
			string value = "0";

			// AE statistics
			if (responseVo.ContainsKey("diamond")) {
				diamond = UnityBuiltins.parseInt(responseVo["diamond"].ToString());
				// Only positive amounts change the wallet or energy; zero or negative values are
				// ignored here and in the coin and energy checks.
				if (diamond > 0) {
					((User)user).wallet.addDiamond(diamond);
					type = Localization.getString("TXT_AE_DIAMOND");
					value = diamond.ToString();
				}
			}

			if (responseVo.ContainsKey("coin")) {
				diamond = UnityBuiltins.parseInt(responseVo["coin"].ToString());
				if (diamond > 0) {
					Wallet wallet = ((User)user).wallet;
					wallet.addIGC(diamond);
					wallet.sumIGC();
					type = Localization.getString("TXT_AE_COIN");
					value = diamond.ToString();
				}
			}

			if (responseVo.ContainsKey("energy")) {
				diamond = UnityBuiltins.parseInt(responseVo["energy"].ToString());
				if (diamond > 0) {
					((User)user).currEnergy += diamond;
					type = Localization.getString("TXT_AE_ENERGY");
					value = diamond.ToString();
				}
			}

			// Cards are added one hashtable at a time; GET_DECK is sent whenever the key is
			// present, even if the list is null or empty.
			if (responseVo.ContainsKey("playerVos")) {
				Array playerVos = new Array();
				if (null != responseVo["playerVos"])
					playerVos = (Array)(System.Array)(responseVo["playerVos"] as ArrayList).ToArray();
				if (playerVos.length > 0) {
					for (int i = 0; i < playerVos.length; i++) {
						Hashtable playerVo = playerVos[i] as Hashtable;
						// Add to the deck
						((User)m_game.user).deck.addCard(playerVo);
					}
					type = Localization.getString("TXT_AE_CARD");
					value = playerVos.length.ToString();
				}
				// Refresh deck cache
				m_game.handleMessage(0, GameState.GET_DECK);
			}

			// Refresh top big money/diamond money
			scretary._refreshBottom(oldIGC, oldDiamond);

			Hashtable currVo = null;

			// Refresh data
			switch (m_receiveRewardType) {
			// The status is set on the hashtable the list returns for m_clickIndex, then the table
			// is redrawn from assistant.achievementVos with its scroll offset kept.
			case (int)ReceiveRewardType.ACHIEVEMENT:
				currVo = m_achievementTaskListTable.getDataByIndex(m_clickIndex) as Hashtable;
				currVo["status"] = (int)AchievementTaskStatus.RECEIVED;
				scretary._refreshTable(m_game.user.assistant.achievementVos, m_achievementTaskListTable);
				try{
					// Analytics read optional fields; any exception is only logged, so a missing
					// field cannot stop the claim flow.
					AeAgent._onEvent("achieve", currVo["achievementName"].ToString(), currVo["level"].ToString(), response["diamond"].ToString());
				} catch(System.Exception e){
					Debug.Log(e);
				}
				break;
			// Activity rows are updated through updateActivityVos by the saved m_taskId rather
			// than by index, then redrawn.
			case (int)ReceiveRewardType.ACTIVEITY:
				currVo = m_activityTaskListTable.getDataByIndex(m_clickIndex) as Hashtable;
				try{
					AeAgent._onEvent("event", currVo["achievementName"].ToString(), type, value);
				} catch(System.Exception e){
					Debug.Log(e);
				}
				int finishTask = m_game.user.assistant.updateActivityVos(m_taskId, (int)ActivityTaskStatus.RECEIVED);
				scretary._refreshTable(m_game.user.assistant.activityVos, m_activityTaskListTable);
				break;
			case (int)ReceiveRewardType.VIP:
				break;
			default:
				break;
			}

			// Reward receipt success
			ErrorPopup2 window = m_game.getUI().showScreenOver((int)OverScreenName.ErrorPopup2) as ErrorPopup2;
			window.showIcon(false);
			window.setContent(Localization.getString("TXT_REWARD_RECEIVE_SUCCESS"));
		}
	}


	/**
	 * Pick up the code
	 */
	private void onReedomCodePicked (UIButton p_button)
	{
		// Reads the code from the row's text input, found as the last child of the button's parent
		// container, so the input has to stay the last child in the row layout. An empty code, or
		// one still equal to the prompt text, shows the prompt in a popup instead of calling the
		// server.
		AssistantScreen scretary = this;
		UIContainer parent = p_button.parent as UIContainer;
		UITextInput text = parent.getChildAt(parent.numChildren - 1) as UITextInput;

		string str = text.text.Trim();
		if (str.Length <= 0 || str == Localization.getString("TXT_INPUT_REEDEM")) {
			// Enter the exchange code
			ErrorPopup2 window = m_game.getUI().showScreenOver((int)OverScreenName.ErrorPopup2) as ErrorPopup2;
			window.showIcon(false);
			window.setContent(Localization.getString("TXT_INPUT_REEDEM"));
		} else {
			Hashtable paraJSON = new Hashtable();
			paraJSON["userId"] = m_game.user.userId;
			paraJSON["codeString"] = str;

			scretary.showLoadingSpinner();
			ServiceLayer.getService().getGiftCode(paraJSON, new StringCallback(onFinishGetCode));
		}
	}

	/// <summary>
	/// On success the response is the string "success"; otherwise statusCode picks the error text.
	/// Codes 8000 to 8003 share one message, the listed codes up to 8105 each have their own, and
	/// unknown codes fall back to the connection error with showIcon(true).
	/// </summary>
	private void onFinishGetCode (string jsonString)
	{
		AssistantScreen scretary = this;
		Hashtable jsonVo = MiniJSON.MiniJSON.jsonDecode(jsonString) as Hashtable;
		
		Hashtable jsonResponse = jsonVo["jsonResponse"] as Hashtable;
		string messageCode = (string)jsonResponse["response"];

		if (messageCode == "success") {
			scretary.closeLoadingSpinner();

			ErrorPopup2 window = m_game.getUI().showScreenOver((int)OverScreenName.ErrorPopup2) as ErrorPopup2;
			window.showIcon(false);
			window.setContent(Localization.getString("TXT_LABEL_PICKGIFTSUCCESS"));
		} else {
			
			scretary.closeLoadingSpinner();
			int state = Convert.ToInt32(jsonResponse ["statusCode"]);
			string strContent = string.Empty;
			bool HideIcon = false;
			switch (state) {
			// The gift does not exist
			case 8000:
			case 8001:
			case 8002:
			case 8003:
				strContent = Localization.getString("TXT_GIFTERROR_NOTEXIST");
				break;
			case 8004:
				strContent = Localization.getString("TXT_GIFTERROR_RECEIVED");
				break;
			case 8100:
				strContent = Localization.getString("TXT_GIFTERROR_CODENOTEXIST");
				break;
			case 8101:
				strContent = Localization.getString("TXT_GIFTERROR_CODEHASBEENUSED");
				break;
			case 8102:
				strContent = Localization.getString("TXT_GIFTERROR_GIFTWICE");
				break;
			case 8104:
				strContent = Localization.getString("TXT_GIFTERROR_YOUHAVEUSEDGIFTCODE");
				break;
			case 8105:
				strContent = Localization.getString("TXT_GIFTERROR_HASEXPIRED");
				break;
			default:
				strContent = Localization.getString("TXT_LABEL_CONNERROR");
				HideIcon = true;
				break;
			}

			// 8103 is not a switch case, so it first takes the default text but is then shown with
			// ErrorPopup2 and the level-requirement message instead.
			if (state == 8103) {
				// Do not meet the requirements
				ErrorPopup2 window = m_game.getUI().showScreenOver((int)OverScreenName.ErrorPopup2) as ErrorPopup2;
				window.showIcon(false);
				window.setContent(Localization.getString("TXT_GIFTERROR_NOTREQUIREDLEVEL"));
			} else {
				ErrorPopup window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), strContent, true);
				window.showIcon(HideIcon);
				window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				m_game.getUI().addElement(window);
			}
		}
	}

	/* Start scout search and draw final result */
	private void onSearch(UIButton p_button)
	{
		// Checks locally that a search is possible before asking the server. With both remaining
		// counts at 0 it shows the no-chance popup; otherwise it compares the coin or diamond
		// cost, chosen by coinNeed, with the wallet. Every refusal reuses an existing "errorPopup"
		// over-screen if found and returns before any request.
		AssistantScreen scretary = this;
		// Hide recruit today
		(getView("scoutActivityImage") as UIImage).visible = false;

		Hashtable searchResult = m_game.user.assistant.scoutsSearchVo;
		Hashtable searchCostVo = searchResult["searchCostVo"] as Hashtable;

		// Pop coins/diamonds not enough window
		ErrorPopup noCoinWindow = null;
		UserV2 user = m_game.user;
		if (0 == UnityBuiltins.parseInt(searchCostVo["coinSearchNum"].ToString()) && 0 == UnityBuiltins.parseInt(searchCostVo["diamondSearchNum"].ToString())) {
			noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == noCoinWindow)
				noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_HAVE_NO_CHANCE_SEARCH"), true);
			noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			noCoinWindow.showIcon(false);
			m_game.getUI().overLayer.addElement(noCoinWindow);
			return;
		} else if (null != searchCostVo["coinNeed"]) {
			int currCoin = ((User)m_game.user).wallet.igc;
			if (UnityBuiltins.parseInt(searchCostVo["coinNeed"].ToString()) > currCoin) {

				noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
				if (null == noCoinWindow)
					noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SEARCH"), true);
				noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				noCoinWindow.showIcon(false);
				m_game.getUI().overLayer.addElement(noCoinWindow);
				return;
			}
		} else {
			int currDiamond = ((User)m_game.user).wallet.diamond;
			if (UnityBuiltins.parseInt(searchCostVo["diamondNeed"].ToString()) > currDiamond) {

				noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
				if (null == noCoinWindow)
					noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SEARCH"), true);
				noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				noCoinWindow.showIcon(false);
				m_game.getUI().overLayer.addElement(noCoinWindow);
				return;
			}
		}

		// Search
		Hashtable paraJSON = new Hashtable();
		paraJSON["userId"] = user.userId;

		scretary.showLoadingSpinner();
		// During the Scout tutorial the search goes to MockService instead of the real service,
		// with the same callback.
		if (TutorialController.isStatus(Tutorial.Scout))
			MockService.getInstance().scoutSearch(paraJSON, new StringCallback(onCallSearchFinish));
		else
			ServiceLayer.getService().scoutSearch(paraJSON, new StringCallback(onCallSearchFinish));
	}

	/// <summary>
	/// Handles a search reply. On success with players it deducts the cost locally, stores the
	/// result with setSearchVo, sets the sign and drop costs, starts the countdown and sets
	/// m_isCardSlide so update slides the cards in. On success without players it stores the result
	/// and redraws. Insufficient coin or diamond codes get their own popups.
	/// </summary>
	private void onCallSearchFinish (string p_string)
	{
		AssistantScreen scretary = this;
		scretary.closeLoadingSpinner();

		Hashtable hashTable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = hashTable["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"] as Hashtable;

		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

		if (statusCode == ServiceLayer.SERVER_SUCCESS) {
			// You can search
			m_isNeedSearch = false;
			if (response.ContainsKey("playerVos")) {
				Array playerVos = new Array();
				if (null != response["playerVos"])
					playerVos = (Array)(System.Array)(response["playerVos"] as ArrayList).ToArray();

				if (0 != playerVos.length) {

					// Begin to play
					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					m_isCardSlide = true;

					// Deduct cost
					Hashtable searchVo = m_game.user.assistant.scoutsSearchVo;
					// The cost is read from scoutsSearchVo before the reply's searchCostVo
					// replaces it at the end of this method, so the deducted amount is the one
					// shown when the player searched.
					Hashtable searchCostVo = searchVo["searchCostVo"] as Hashtable;
					
					UserV2 user = m_game.user;
					Wallet wallet = ((User)user).wallet;
					int oldDiamond = wallet.diamond;
					int oldIGC = wallet.igc;
										
					if (null != searchCostVo["coinNeed"]) {
						int coinNeed = UnityBuiltins.parseInt(searchCostVo["coinNeed"].ToString());
						// Subtracts by adding the negative cost; igc 1000 with coinNeed 200 leaves
						// 800.
						wallet.addIGC(0 - coinNeed);
						wallet.sumIGC();
					} else {
						int diamondNeed = UnityBuiltins.parseInt(searchCostVo["diamondNeed"].ToString());
						wallet.addDiamond(0 - diamondNeed);
					}
					
					// Refresh bottom big money/diamond
					scretary._refreshBottom(oldIGC, oldDiamond);
					
					// Hide memory card
					(getView("searchButton") as UIButton).visible = false;
					(getView("signingImage") as UIImage).visible = false;

					// Hide signing icon
					(getView("dropButton") as UIButton).visible = false;
					(getView("signingButton") as UIButton).visible = false;
					
					(getView("countDownBar") as UIImage).visible = false;
					
					// Three cards are randomly turned over in the player
					// Update new search results
					m_game.user.assistant.setSearchVo(response);

					// Draw sign/drop battons
					Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
					
					// Put away
					UILabel dropCostLabel = getView("dropCostLabel") as UILabel;
					dropCostLabel.text = signCostVo["dropDiamond"].ToString();
					
					// Hire
					UILabel signCostLabel = getView("signCostLabel") as UILabel;
					UIImage signCostImage = getView("signCostImage") as UIImage;
					if (null != signCostVo["signCoin"]) {
						signCostLabel.text = signCostVo["signCoin"].ToString();
						signCostImage.image = "HUD/V2/Money";
						signCostImage.height = 40;
					} else {
						signCostLabel.text = signCostVo["signDiamond"].ToString();
						signCostImage.image = "HUD/V2/Diamond";
						signCostImage.height = 32;
					}
					signCostImage.dock = "CY";
					
					(getView("signingButton") as UIButton).wipeCallbacks();
					(getView("signingButton") as UIButton).addClickCallback(new ButtonCallable(onSigning));
					
					(getView("dropButton") as UIButton).wipeCallbacks();
					(getView("dropButton") as UIButton).addClickCallback(new ButtonCallable(onDropSigning));

					// Start countdown
					scretary.initCountDown();

					// Description text
					(getView ("descriptionLabel") as UILabel).text = Localization.getString("TXT_SCOUT_SEARCH_EXPLAIN");
				} else {
					// No player can search
					m_isCardSlide = false;
					// m_isSlideCard is set so an empty result does not block tab switching, sign
					// or drop.
					m_isSlideCard = true;

					ErrorPopup2 window = m_game.getUI().showScreenOver((int)OverScreenName.ErrorPopup2) as ErrorPopup2;
					window.showIcon(false);
					window.setContent(Localization.getString("TXT_SCOUT_NOT_SEARCH"));

					// Update new search results
					m_game.user.assistant.setSearchVo(response);
					scretary.drawScoutSearch();
				}
			}
			
			try{
				Dictionary<string, string> data = new Dictionary<string, string>();
				data.Add(Localization.getString("TXT_AE_TEAMLEVEL"), m_game.user.teamVo.level.ToString());
				data.Add(Localization.getString("TXT_AE_VIPLEVEL"), m_game.user.vipLv.ToString());
				Hashtable searchVo1 = m_game.user.assistant.scoutsSearchVo;
				Hashtable searchCostVo1 = searchVo1["searchCostVo"] as Hashtable;
				// The analytics cost uses the same coinNeed-else-diamondNeed rule as the search
				// button.
				string cost = null == searchCostVo1["coinNeed"] ? searchCostVo1["diamondNeed"].ToString() :  searchCostVo1["coinNeed"].ToString();
				AeAgent._onEventWithDictionary("searchplayer", cost, data);
			}catch(System.Exception e){
				Debug.Log(e);
			}
			
			Hashtable controlVo = m_game.user.assistant.scoutsSearchVo as Hashtable;
			// The reply's searchCostVo replaces the stored one, so the next search shows and
			// checks the new cost and counts.
			controlVo["searchCostVo"] = response["searchCostVo"] as Hashtable;
		}
		
		ErrorPopup window1 = null;
		// These status checks sit outside the success branch, so they run for failed replies.
		if (statusCode == (int)SearchResultStatus.NOT_ENOUGH_DIAMOND) {
			window1 = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == window1)
				window1 = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SEARCH"), true);
			window1.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			window1.showIcon(false);
			m_game.getUI().overLayer.addElement(window1);
		} else if (statusCode == (int)SearchResultStatus.NOT_ENOUGH_COIN) {
			window1 = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == window1)
				window1 = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SEARCH"), true);
			window1.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			window1.showIcon(false);
			m_game.getUI().overLayer.addElement(window1);
		}
	}

	/// <summary>
	/// Starts the sign countdown from the signCostVo timestamps: sec is set to the whole window
	/// (next minus update), and the fill starts at 0. For an 1800-second window the label reads
	/// "30/0" until update rewrites it in its own format.
	/// </summary>
	private void initCountDown ()
	{
		Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
		
		long updateTime = long.Parse(signCostVo["updateTimestamp"].ToString());
		long nextUpdateTime = long.Parse(signCostVo["nextUpdateTimestamp"].ToString());
		System.DateTime update = DateConverter.instance().convertToDateTime(updateTime);
		System.DateTime next = DateConverter.instance().convertToDateTime(nextUpdateTime);
		
		System.TimeSpan span = next - update;
		m_game.user.assistant.sec = span.TotalSeconds;
		
		double sec = span.TotalSeconds;
		
		int minute = (int)(sec / 60);
		int second = (int)(sec % 60);
		
		UIMeterFill countDownFill = getView("countDownFill") as UIMeterFill;
		countDownFill.percent = 0;
		(getView("countDownLabel") as UILabel).text = minute + "/" + second;
	}

	/// <summary>
	/// Runs every frame: refreshes the sign countdown from the searchVo timestamps, counts the auto
	/// flip, slides new cards into place and starts the Scout tutorial once. Views are looked up by
	/// name on each call.
	/// </summary>
	public override void update ()
	{
		AssistantScreen scretary = this;
		base.update();

		UIImage cardImageRoot = getView("cardImageRoot") as UIImage;
		UICardV2 card1 = getView("cardImage1") as UICardV2;
		CardFlip cardFlip1 = card1 as CardFlip;
		UICardV2 card2 = getView("cardImage2") as UICardV2;
		CardFlip cardFlip2 = card2 as CardFlip;
		UICardV2 card3 = getView("cardImage3") as UICardV2;
		CardFlip cardFlip3 = card3 as CardFlip;
		
		// Refresh countdown
		if (null != m_game.user.assistant.searchVo) {
			Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
			if (null != signCostVo) {
				long updateTime = long.Parse(signCostVo["updateTimestamp"].ToString());
				long nextUpdateTime = long.Parse(signCostVo["nextUpdateTimestamp"].ToString());
				
				System.DateTime update = DateConverter.instance().convertToDateTime(updateTime);
				System.DateTime next = DateConverter.instance().convertToDateTime(nextUpdateTime);
				
				// span is the time elapsed since the result was created and span1 the time left;
				// sec stores the time left, which drawScoutSearch and the expiry check read.
				System.TimeSpan span = System.DateTime.Now - update;
				System.TimeSpan span1 = next - System.DateTime.Now;

				double sec = span.TotalSeconds;
				m_game.user.assistant.sec = span1.TotalSeconds;
				int minute = (int)(sec / 60);
				int second = (int)(sec % 60);

				// Total
				span = next - update;
				double totalSec = span.TotalSeconds;
				
				int totalMinute = (int)(totalSec / 60);
				int totalSecond = (int)(totalSec % 60);
				// Auto flip front side
				if (!TutorialController.isStatus(Tutorial.Scout))
				// Time is up
				if (m_game.user.assistant.sec <= 0) {
					
					// When time runs out, sec is pinned to -1 and the tab is redrawn, which
					// returns it to search mode. This expiry and auto-flip block is the body of
					// the tutorial check, so it is skipped entirely while the Scout tutorial is
					// active.
					m_game.user.assistant.sec = -1;
					
					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					// Draw scout search again
					scretary.drawScoutSearch();
				} else {

					// The bar fills by whole elapsed minutes over the total: 10 elapsed minutes of
					// a 30-minute window gives 0.333, and a negative elapsed value is clamped to
					// 0.
					UIMeterFill countDownFill = getView("countDownFill") as UIMeterFill;
					minute = minute > 0 ? minute : 0;
					countDownFill.percent = ((float)(minute) * 1f) / ((float)(totalMinute) * 1f);
					(getView("countDownLabel") as UILabel).text = minute + " min / " + totalMinute + " min";

					// Flip automatically after 30 seconds
					if (TutorialController.isStatus(Tutorial.Scout) && !TutorialController.autoFlipCard) {

					} else {
						if (m_isAutoFlip)
							m_autoFlipCount += Time.deltaTime;
					}
					// After 30 accumulated seconds card 1 is flipped as if clicked; the counter is
					// reset and auto flip turned off so it happens once per draw.
					if (m_autoFlipCount >= 30) {
						scretary.flipMain(cardFlip1);
						m_autoFlipCount = 0;
						m_isAutoFlip = false;
					}
				}
			}
		}

		// Slide down cards
		if (m_isCardSlide) {
			card1.setUpInPlayerSearch(false);
			card2.setUpInPlayerSearch(false);
			card3.setUpInPlayerSearch(false);
			
			// The card root starts at y -150 and moves 3 units per frame, taking 51 frames to pass
			// 0 (reaching 3). The next frame shows the shadow, wires click, midFlip and endFlip
			// callbacks on all three cards and clears m_isCardSlide, so this runs once.
			if (cardImageRoot.y <= 0)
				cardImageRoot.y += 3;
			else {
				// Visible shadow
				(getView("cardShadowImageRoot") as UIImage).visible = true;
				cardFlip1.addClickCallback(new ButtonCallable(flipMain));
				cardFlip1.midFlip = new ButtonCallable(showStats);
				cardFlip1.endFlip = new ButtonCallable(endFlip);
				cardFlip2.addClickCallback(new ButtonCallable(flipMain));
				cardFlip2.midFlip = new ButtonCallable(showStats);
				cardFlip2.endFlip = new ButtonCallable(endFlip);
				cardFlip3.addClickCallback(new ButtonCallable(flipMain));
				cardFlip3.midFlip = new ButtonCallable(showStats);
				cardFlip3.endFlip = new ButtonCallable(endFlip);
				m_isCardSlide = false;
			}
		}

		// Starts the tutorial step once per screen instance when the Scout tutorial is active.
		if (!m_fte && TutorialController.isStatus(Tutorial.Scout)) {
			m_fte = true;
			TutorialController.run();
		}
	}

	/// <summary>
	/// Reveals the card the player picked: auto flip stops, the shadow hides, and callbacks are
	/// wiped on the picked card and the other two, so no second card can start a flip. flipCardName
	/// records the pick, which showStats and endFlip use at the middle and end of the animation.
	/// </summary>
	private void flipMain (UIButton p_card) {
		m_isAutoFlip = false;
		// Not visible shadow
		(getView("cardShadowImageRoot") as UIImage).visible = false;
		p_card.wipeCallbacks();
		m_game.user.assistant.flipCardName = p_card.name;

		switch (m_game.user.assistant.flipCardName) {
		case "cardImage1":
			(getView("cardImage2") as UIButton).wipeCallbacks();
			(getView("cardImage3") as UIButton).wipeCallbacks();
			break;
		case "cardImage2":
			(getView("cardImage1") as UIButton).wipeCallbacks();
			(getView("cardImage3") as UIButton).wipeCallbacks();
			break;
		case "cardImage3":
			(getView("cardImage1") as UIButton).wipeCallbacks();
			(getView("cardImage2") as UIButton).wipeCallbacks();
			break; 
		}
		(p_card as CardFlip).flip();
	}

	/// <summary>
	/// Runs when the picked card finishes flipping: the other two cards are flipped with showStats2
	/// and endFlip2 as their mid and end callbacks, and the selection frame of the picked card is
	/// shown.
	/// </summary>
	private void endFlip (UIButton p_card)
	{
		UIButton card1 = null;
		CardFlip card1Flip = null;
		UIButton card2 = null;
		CardFlip card2Flip = null;
		UIButton card3 = null;
		CardFlip card3Flip = null;

		switch (m_game.user.assistant.flipCardName) {
		case "cardImage1":
			card2 = getView("cardImage2") as UIButton;
			card2Flip = card2 as CardFlip;
			card2Flip.midFlip = new ButtonCallable(showStats2);
			card2Flip.endFlip = new ButtonCallable(endFlip2);
			card2Flip.flip();
			card3 = getView("cardImage3") as UIButton;
			card3Flip = card3 as CardFlip;
			card3Flip.midFlip = new ButtonCallable(showStats2);
			card3Flip.endFlip = new ButtonCallable(endFlip2);
			card3Flip.flip();

			(getView("cardImageSelect1") as UIImage).visible = true;
			break;
		case "cardImage2":
			card1 = getView("cardImage1") as UIButton;
			card1Flip = card1 as CardFlip;
			card1Flip.midFlip = new ButtonCallable(showStats2);
			card1Flip.endFlip = new ButtonCallable(endFlip2);
			card1Flip.flip();
			card3 = getView("cardImage3") as UIButton;
			card3Flip = card3 as CardFlip;
			card3Flip.midFlip = new ButtonCallable(showStats2);
			card3Flip.endFlip = new ButtonCallable(endFlip2);
			card3Flip.flip();	

			(getView("cardImageSelect2") as UIImage).visible = true;
			break;
		case "cardImage3":
			card1 = getView("cardImage1") as UIButton;
			card1Flip = card1 as CardFlip;
			card1Flip.midFlip = new ButtonCallable(showStats2);
			card1Flip.endFlip = new ButtonCallable(endFlip2);
			card1Flip.flip();
			card2 = getView("cardImage2") as UIButton;
			card2Flip = card2 as CardFlip;
			card2Flip.midFlip = new ButtonCallable(showStats2);
			card2Flip.endFlip = new ButtonCallable(endFlip2);
			card2Flip.flip();

			(getView("cardImageSelect3") as UIImage).visible = true;
			break; 
		}
	}

	/// <summary>
	/// End callback of each of the two other cards, so it runs twice per reveal; apart from the
	/// guarded tutorial and analytics calls, repeating it changes nothing. It shows the sign, drop
	/// and countdown controls, sets m_isSlideCard so sign, drop and tab switching are allowed, and
	/// resets flipCardName to cardImage1 for the next draw.
	/// </summary>
	private void endFlip2 (UIButton p_card)
	{
		// Visible shadow
		(getView("cardShadowImageRoot") as UIImage).visible = true;
		(getView ("descriptionLabel") as UILabel).text = Localization.getString("TXT_SCOUT_SEARCH_EXPLAIN_1");

		(getView("dropButton") as UIButton).visible = true;
		(getView("signingButton") as UIButton).visible = true;
		(getView("countDownBar") as UIImage).visible = true;
		
		m_game.user.assistant.flipCardName = "cardImage1";
		m_isSlideCard = true;

		if (!m_fte2 && TutorialController.isStatus(Tutorial.Scout)) {
			m_fte2 = true;
			TutorialController.run();
		}

		if (m_AE_select) {
			m_AE_select = false;
			try{
				// The viewplayer event reports the offered player's tier (playerVos[0]) and the
				// diamond balance; failures are only logged.
				Array playerVos = (Array)(System.Array)(m_game.user.assistant.searchVo["playerVos"] as ArrayList).ToArray();
				Hashtable playerVo = playerVos[0] as Hashtable;
				Hashtable player = playerVo["playerVo"] as Hashtable;
				string tier = player["tier"].ToString();

				AeAgent._onEvent("viewplayer", tier, Localization.getString("TXT_AE_DIAMONDREMAIN"),
				                 m_game.user.wallet.diamond.ToString());
			}catch(System.Exception e){
				Debug.Log(e);
			}
		}
	}

	/// <summary>
	/// Mid-flip callback for the two other cards: it gives the card the first player entry whose
	/// isSelected is 0 and sets that entry's isSelected to 1, so later calls that see the same
	/// entry skip it. If searchVo or its playerVos is missing, the card is left as it is.
	/// </summary>
	private void showStats2 (UIButton p_card)
	{
		m_playerVos = new Array();
		if (null == m_game.user.assistant.searchVo || null == m_game.user.assistant.searchVo["playerVos"])
			return;
		
		m_playerVos = (Array)(System.Array)(m_game.user.assistant.searchVo["playerVos"] as ArrayList).ToArray();
		for (int i = 0; i < m_playerVos.length; i++) {
			Hashtable playerVo = m_playerVos[i] as Hashtable;
			if (UnityBuiltins.parseInt(playerVo["isSelected"].ToString()) == 0) {
				playerVo["isSelected"] = 1;
				UICardV2 c = getView(p_card.name) as UICardV2;
				UserPlayerCard card = new UserPlayerCard();
				card.assignVo(playerVo["playerVo"] as Hashtable);
				c.assignCard(card);
				c.setUpInPlayerSearch(true);
				// Do not show "Buff" sign
				c.getChildBy("uipowerup").visible = false;
				break;
			}
		}
	}
	
	/// <summary>
	/// Mid-flip callback for the picked card: it shows playerVos[0], the player that signing adds
	/// to the deck, on the card named by flipCardName. A missing searchVo or playerVos opens an
	/// error popup on the error layer whose close handler, reset, returns to the landing UI.
	/// </summary>
	private void showStats (UIButton p_card)
	{
		// Anomaly processing
		bool scoutError = false;
		if (null == m_game.user.assistant.searchVo || null == m_game.user.assistant.searchVo["playerVos"])
			scoutError = true;
		else {
			Array playerVos = (Array)(System.Array)(m_game.user.assistant.searchVo["playerVos"] as ArrayList).ToArray();
			Hashtable playerVo = playerVos[0] as Hashtable;

			UICardV2 c = getView(m_game.user.assistant.flipCardName) as UICardV2;
			UserPlayerCard card = new UserPlayerCard();
			card.assignVo(playerVo["playerVo"] as Hashtable);
			c.assignCard(card);
			c.setUpInPlayerSearch(true);
			// Do not show "Buff" sign
			c.getChildBy("uipowerup").visible = false;
		}

		if (scoutError) {
			// For anomalies
			ErrorPopup window = new ErrorPopup(m_game, Localization.getString("TXT_TITLE_ERROR"), Localization.getString("TXT_SCOUT_NOT_SEARCH"), true);
			m_game.getUI().errorLayer.addElement(window);
			window.addCloseFunction(new ButtonCallable(reset));
		}
	}
	
	/// <summary>
	/// Close handler of the scout error popup; leaves this screen for the landing UI.
	/// </summary>
	private void reset (UIButton p_button)
	{
		m_game.showLandingUI();
	}

	/* Sign player */
	private void onSigning (UIButton p_button)
	{
		// Signs the offered player. It refuses until the reveal has finished (m_isSlideCard), then
		// uses coins when signCostVo has signCoin and diamonds otherwise, checks the wallet and
		// sends the searchVo taskId. m_searchType records the currency so onCallSignFinish knows
		// which balance to sync; it is set before the balance check, so a refused attempt still
		// changes it.
		AssistantScreen scretary = this;
		Hashtable paraJSON = new Hashtable();

		// Pop coins/diamonds not enough window
		ErrorPopup noCoinWindow = null;
		Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
		UserV2 user = m_game.user;
		if (!m_isSlideCard) {
			noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == noCoinWindow)
				noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			noCoinWindow.showIcon(false);
			m_game.getUI().overLayer.addElement(noCoinWindow);
		} else if (null != signCostVo["signCoin"]) {
			m_searchType = (int)SearchType.SIGN_COIN;
			int currCoin = ((User)m_game.user).wallet.igc;
			if (UnityBuiltins.parseInt(signCostVo["signCoin"].ToString()) > currCoin) {
				
				noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
				if (null == noCoinWindow)
					noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SINGN"), true);
				noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				noCoinWindow.showIcon(false);
				m_game.getUI().overLayer.addElement(noCoinWindow);
			} else {
				paraJSON["userId"] = user.userId;
				paraJSON["taskId"] = m_game.user.assistant.searchVo["taskId"].ToString();
				
				scretary.showLoadingSpinner();
				// As in onSearch, the Scout tutorial routes the request to MockService.
				if (TutorialController.isStatus(Tutorial.Scout))
					MockService.getInstance().signingCard(paraJSON, new StringCallback(onCallSignFinish));
				else
					ServiceLayer.getService().signingCard(paraJSON, new StringCallback(onCallSignFinish));
			}

		// Diamonds hire
		} else {
			m_searchType = (int)SearchType.SIGN_DIAMOND;
			int currDiamond = ((User)m_game.user).wallet.diamond;
			if (UnityBuiltins.parseInt(signCostVo["signDiamond"].ToString()) > currDiamond) {
				
				noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;

				if (null == noCoinWindow)
					noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SINGN"), true);
				noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				noCoinWindow.showIcon(false);
				m_game.getUI().overLayer.addElement(noCoinWindow);
			} else {
				paraJSON["userId"] = user.userId;
				paraJSON["taskId"] = m_game.user.assistant.searchVo["taskId"].ToString();
				
				scretary.showLoadingSpinner();
				if (TutorialController.isStatus(Tutorial.Scout))
					MockService.getInstance().signingCard(paraJSON, new StringCallback(onCallSignFinish));
				else
					ServiceLayer.getService().signingCard(paraJSON, new StringCallback(onCallSignFinish));
			}
		}
	}

	/// <summary>
	/// On a successful sign it resets the draw state, adds playerVos[0] to the deck, records tier
	/// and name for sharing, syncs the paid balance to the server's remaining amount, offers a
	/// share popup and returns the tab to search mode. Shortfall statuses get popups; a failed
	/// status code or a missing status key does nothing beyond closing the spinner.
	/// </summary>
	private void onCallSignFinish (string p_string)
	{
		AssistantScreen scretary = this;
		scretary.closeLoadingSpinner();

		Hashtable hashTable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = hashTable["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"]as Hashtable;

		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		
		if (statusCode == ServiceLayer.SERVER_SUCCESS) {
			if (response.ContainsKey("status")) {
				int status = UnityBuiltins.parseInt(response["status"].ToString());
				ErrorPopup window = null;
				switch (status) {
				// Success
				case (int)RecruitResult.SUCCESS:
					m_game.user.assistant.flipCardName = "cardImage1";
					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					m_isNeedSearch = true;
					Array playerVos = (Array)(System.Array)(m_game.user.assistant.searchVo["playerVos"] as ArrayList).ToArray();
					Hashtable playerVo = playerVos[0] as Hashtable;

					// Add to the deck
					Card card = m_game.user.deck.addCard(playerVo["playerVo"] as Hashtable);
					// Get card data
					int tier = card.tier;
					// Tier 1 to 5 picks a fixed tier name for the share text; any other tier
					// leaves m_cardTier as it was from the previous sign.
					if (tier == 1) m_cardTier = "绿卡";
					else if (tier == 2) m_cardTier = "蓝卡";
					else if (tier == 3) m_cardTier = "红卡";
					else if (tier == 4) m_cardTier = "橙卡";
					else if (tier == 5) m_cardTier = "钻卡";
					m_cardName = card.name + "";

					// Notice know your new card
					m_game.handleMessage(0, GameState.GET_DECK);

					// Update remaining data
					Hashtable cost = response["scoutCostVo"] as Hashtable;

					// Refresh the bottom of the layer
					Wallet wallet = ((User)m_game.user).wallet;
					int saveDiamond = wallet.diamond;
					int saveIgc = wallet.igc;
					// The wallet is set to the server's remaining balance by adding the
					// difference: igc 500 with remCoin 300 adds -200. Only the currency named by
					// m_searchType is synced.
					if (m_searchType == (int)(SearchType.SIGN_COIN)) {
						wallet.addIGC(UnityBuiltins.parseInt(cost["remCoin"].ToString()) - wallet.igc);
						wallet.sumIGC();
					}
						
					if (m_searchType == (int)(SearchType.SIGN_DIAMOND))
						wallet.addDiamond(UnityBuiltins.parseInt(cost["remDiamond"].ToString()) - wallet.diamond);
					scretary._refreshBottom(saveIgc, saveDiamond);

					// Refresh
					ConfirmPopup win4 = m_game.getUI().showScreenOver((int)OverScreenName.ConfirmPopup) as ConfirmPopup;
					win4.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_SIGN_SUCCESS"));
					win4.setButtonText(Localization.getString("TXT_BUTTON_SHARE"), Localization.getString("TXT_BUTTON_RESUME"));
					win4.setIcon("Popup/ok");
					win4.addCallback(new ButtonCallable(onSignShare), new ActionCallback(progressFTE));

					// Setting sec to -1 and m_isSlideCard to false before drawScoutSearch puts the
					// tab back into search mode and blocks sign and drop until the next reveal.
					m_game.user.assistant.sec = -1;

					m_isSlideCard = false;
					scretary.drawScoutSearch();

					try{
						AeAgent._onEvent("signplayer", card.tier.ToString(), Localization.getString("TXT_AE_DIAMONDREMAIN"),
						                 m_game.user.wallet.diamond.ToString());
					}catch(System.Exception e){
						Debug.Log(e);
					}

					break;
				case (int)RecruitResult.NO_ENOUGH_Coin:
					window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
					if (null == window)
						window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SINGN"), true);
					window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					window.showIcon(false);
					m_game.getUI().overLayer.addElement(window);
					break;
				case (int)RecruitResult.NO_ENOUGH_DIAMOND:
					window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
					if (null == window)
						window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SINGN"), true);
					window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					window.showIcon(false);
					m_game.getUI().overLayer.addElement(window);
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Continues the Scout tutorial only while it is the current tutorial step.
	/// </summary>
	private void progressFTE () {
		if (TutorialController.isStatus(Tutorial.Scout))
			TutorialController.run();
	}

	/// <summary>
	/// Builds the sign share text and fills its {teamName}, {tier} and {playerName} placeholders
	/// from the team and the fields saved in onCallSignFinish.
	/// </summary>
	private void onSignShare (UIButton p_button)
	{
		string content = Localization.getString("TXT_SHARE_SIGN") +
			Localization.getString("TXT_LABEL_COMMONSHARE");
		content = content.Replace("{teamName}", m_game.user.teamVo.teamName);
		content = content.Replace("{tier}", m_cardTier);
		content = content.Replace("{playerName}", m_cardName);
		m_game.onShare(content);
	}

	/* Fire player */
	private void onDropSigning (UIButton p_button)
	{
		// Drops the offered player. Like signing it waits for the reveal to end, but dropping is
		// always paid in diamonds (dropDiamond), and the request goes to the real service even
		// during the tutorial.
		AssistantScreen scretary = this;
		Hashtable paraJSON = new Hashtable();

		// Pop not enough window
		ErrorPopup noCoinWindow = null;
		Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
		UserV2 user = m_game.user;
		if (!m_isSlideCard) {
			noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == noCoinWindow)
				noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			noCoinWindow.showIcon(false);
			m_game.getUI().overLayer.addElement(noCoinWindow);
		} else {
			int currDiamond = ((User)m_game.user).wallet.diamond;
			if (UnityBuiltins.parseInt(signCostVo["dropDiamond"].ToString()) > currDiamond) {
				
				noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
				if (null == noCoinWindow)
					noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_DROP"), true);
				noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				noCoinWindow.showIcon(false);
				m_game.getUI().overLayer.addElement(noCoinWindow);
			} else {
				paraJSON["userId"] = user.userId;
				paraJSON["taskId"] = m_game.user.assistant.searchVo["taskId"].ToString();
				
				scretary.showLoadingSpinner();
				ServiceLayer.getService().dropCard(paraJSON, new StringCallback(onCallDropFinish));
			}
		}
	}

	/// <summary>
	/// On success it resets the draw state, sets the diamond balance to remDiamond, returns the tab
	/// to search mode and animates the diamond counter from the old value; coin and diamond
	/// shortfall statuses get popups.
	/// </summary>
	private void onCallDropFinish (string p_string)
	{
		AssistantScreen scretary = this;
		scretary.closeLoadingSpinner();

		Hashtable hashTable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = hashTable["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"]as Hashtable;

		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		
		if (statusCode == ServiceLayer.SERVER_SUCCESS) {
			if (response.ContainsKey("status")) {
				int status = UnityBuiltins.parseInt(response["status"].ToString());
				ErrorPopup window = null;
				switch (status) {
				// Success
				case (int)RecruitResult.SUCCESS:
					m_game.user.assistant.flipCardName = "cardImage1";
					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					m_isNeedSearch = true;

					Hashtable cost = response["scoutCostVo"] as Hashtable;
					int oldDiamond = ((User)m_game.user).wallet.diamond;
					// saveCount is the diamond change, remDiamond minus the balance: 100 diamonds
					// with remDiamond 90 gives -10. The same difference is added to the wallet and
					// reported in the denyplayer event.
					int saveCount = UnityBuiltins.parseInt(cost["remDiamond"].ToString()) - ((User)m_game.user).wallet.diamond;
					((User)m_game.user).wallet.addDiamond(UnityBuiltins.parseInt(cost["remDiamond"].ToString()) - ((User)m_game.user).wallet.diamond);

					m_game.user.assistant.sec = (double)(-1);
					
					m_isSlideCard = false;
					scretary.drawScoutSearch();

					// Refresh top big money/diamond money
					scretary._refreshBottom(((User)m_game.user).wallet.igc, oldDiamond);

					try{
						// The dropped player's tier comes from the stored searchVo, still
						// playerVos[0] after the redraw.
						Array playerVos = (Array)(System.Array)(m_game.user.assistant.searchVo["playerVos"] as ArrayList).ToArray();
						Hashtable playerVo = playerVos[0] as Hashtable;
						Hashtable player = playerVo["playerVo"] as Hashtable;
						string tier = player["tier"].ToString();
						
						AeAgent._onEvent("denyplayer", tier, Localization.getString("TXT_AE_DIAMONDCOST"),
						                 saveCount.ToString());
					}catch(System.Exception e){
						Debug.Log(e);
					}

					break;
				case (int)RecruitResult.NO_ENOUGH_Coin:
					window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
					if (null == window)
						window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_DROP"), true);
					window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					window.showIcon(false);
					m_game.getUI().overLayer.addElement(window);
					break;
				case (int)RecruitResult.NO_ENOUGH_DIAMOND:
					window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
					if (null == window)
						window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_DROP"), true);
					window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					window.showIcon(false);
					m_game.getUI().overLayer.addElement(window);
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Wires the four tab buttons and the recharge button; called once from the constructor after
	/// _setupLocal has cached the buttons.
	/// </summary>
	private void _addListener ()
	{
		m_achievementButton.addClickCallback(new ButtonCallable(onShowAchievement));
		m_activityButton.addClickCallback(new ButtonCallable(onShowActivity));
		m_vipButton.addClickCallback(new ButtonCallable(onShowVip));
		m_scoutSearchButton.addClickCallback(new ButtonCallable(onShowScoutSearch));

		// Recharge
		(getView("rechargeBtn") as UIButton).addClickCallback(new ActionCallback(toStore));
	}

	/// <summary>
	/// Records this screen in StoreScreen.s_fromScreen before switching to the store state.
	/// </summary>
	private void toStore ()
	{
		StoreScreen.s_fromScreen = FromScreen.AssistantScreen;
		m_game.handleMessage(0, GameState.GOTO_STORE);
	}

	/* Achievement&Mission */
	private void onShowAchievement (UIButton p_button)
	{
		// The tab handlers share one guard: after a successful search (m_isNeedSearch false) and
		// before the reveal ends (m_isSlideCard false), switching is refused with a popup.
		// Otherwise the tab is highlighted, m_receiveRewardType is set so onReceiveReward reads
		// the right list, and m_isDouble notes that a non-scout tab is showing.
		AssistantScreen scretary = this;
		if (!m_isSlideCard && !m_isNeedSearch) {
			// If you can't search the cards, such as Internet busy, this time to press achievement will crash
			ErrorPopup window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == window)
				window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			window.showIcon(false);
			m_game.getUI().overLayer.addElement(window);
		} else {
			m_isDouble = true;

			m_receiveRewardType = (int)ReceiveRewardType.ACHIEVEMENT;
			scretary._setTabUnSelected();
			m_achievementButton.normalState = "Strategy/Tab_Hover";
			m_achievementButton.overState = "Strategy/Tab_Hover";
			m_achievementButton.downState = "Strategy/Tab_Hover";
			m_achievementLabel.textColor = "0xFFFFFF";
			scretary._setAllModuleUnsee();
			m_achievementTaskListTable.visible = true;
		}
	}

	/// <summary>
	/// Same guard and flow as onShowAchievement; claims made from here use the activity list and
	/// its task id.
	/// </summary>
	private void onShowActivity (UIButton p_button)
	{
		AssistantScreen scretary = this;
		if (!m_isSlideCard && !m_isNeedSearch) {
			// If you can't search the cards, such as Internet busy, this time to press the mission will crash
			ErrorPopup window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == window)
				window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			window.showIcon(false);
			m_game.getUI().overLayer.addElement(window);
		} else {
			m_isDouble = true;

			m_receiveRewardType = (int)ReceiveRewardType.ACTIVEITY;
			scretary._setTabUnSelected();
			m_activityButton.normalState = "Strategy/Tab_Hover";
			m_activityButton.overState = "Strategy/Tab_Hover";
			m_activityButton.downState = "Strategy/Tab_Hover";
			m_activityLabel.textColor = "0xFFFFFF";
			scretary._setAllModuleUnsee();
			m_activityTaskListTable.visible = true;
		}
	}

	/* VIP */
	private void onShowVip (UIButton p_button)
	{
		// Same guard and flow; it sets the VIP reward type, for which onReceiveReward sends an
		// empty request.
		AssistantScreen scretary = this;
		if (!m_isSlideCard && !m_isNeedSearch) {
			// If you can't search the cards, such as Internet busy, this time to press VIP will crash
			ErrorPopup window = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == window)
				window = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			window.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			window.showIcon(false);
			m_game.getUI().overLayer.addElement(window);
		} else {
			m_isDouble = true;

			m_receiveRewardType = (int)ReceiveRewardType.VIP;
			scretary._setTabUnSelected();
			m_vipButton.normalState = "Strategy/Tab_Hover";
			m_vipButton.overState = "Strategy/Tab_Hover";
			m_vipButton.downState = "Strategy/Tab_Hover";
			m_vipLabel.textColor = "0xFFFFFF";
			scretary._setAllModuleUnsee();
			m_vipTaskRoot.visible = true;
		}
	}

	/* Scout search */
	private void onShowScoutSearch (UIButton p_button)
	{
		// Restyles and reveals the scout tab only when another tab was showing (m_isDouble), so
		// clicking the already open scout tab does nothing. It has no guard, so the scout tab can
		// always be reached.
		AssistantScreen scretary = this;
		if (m_isDouble) {
			scretary._setTabUnSelected();
			m_scoutSearchButton.normalState = "Strategy/Tab_Hover";
			m_scoutSearchButton.overState = "Strategy/Tab_Hover";
			m_scoutSearchButton.downState = "Strategy/Tab_Hover";
			m_scoutSearchLabel.textColor = "0xFFFFFF";
			scretary._setAllModuleUnsee();
			m_scoutSearchRoot.visible = true;
		}
		m_isDouble = false;
	}

	/// <summary>
	/// Redraws a list with new data while keeping its scroll position: refresh returns the current
	/// offset, draw rebuilds the rows and rollTo scrolls back.
	/// </summary>
	private void _refreshTable (Array p_data, UISwipeListVertical p_listTable)
	{
		float offsetY = p_listTable.refresh();

		p_listTable.data = p_data;
		p_listTable.draw();

		p_listTable.rollTo(offsetY);
	}

	/// <summary>
	/// Hides all four modules; callers then show the one they want.
	/// </summary>
	private void _setAllModuleUnsee ()
	{
		m_achievementTaskListTable.visible = false;
		m_activityTaskListTable.visible = false;
		m_scoutSearchRoot.visible = false;
		m_vipTaskRoot.visible = false;
	}

	/// <summary>
	/// Leaving the screen follows the tab guard: it is refused mid-reveal; otherwise it goes to the
	/// stadium state and disposes this screen.
	/// </summary>
	protected override void toLanding ()
	{
		ErrorPopup noCoinWindow = null;
		if (!m_isSlideCard && !m_isNeedSearch) {
			noCoinWindow = m_game.getUI().findOverScreenByName("errorPopup") as ErrorPopup;
			if (null == noCoinWindow)
				noCoinWindow = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			noCoinWindow.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			noCoinWindow.showIcon(false);
			m_game.getUI().overLayer.addElement(noCoinWindow);
		} else {
			m_game.handleMessage(0, GameState.GOTO_STADIUM);
			dispose();
		}
	}

	/// <summary>
	/// Animates the top counters from the balances before a change to the wallet's current ones:
	/// each counter is set to the old value and ticks to the new. Diamonds always tick, coins only
	/// when the balance changed; null counters are skipped.
	/// </summary>
	public virtual void _refreshBottom (int p_oldCoin, int p_oldDiamond)
	{
		Wallet wallet = ((User)m_game.user).wallet;			
		if (null != m_diamonds) {
			m_diamonds.value = p_oldDiamond;
			m_diamonds.tickToValue(wallet.diamond);
		}
		if (null != m_coins) {
			m_coins.value = p_oldCoin;
			if (wallet.igc != p_oldCoin)
				m_coins.tickToValue(wallet.igc);
		}
	}
}
