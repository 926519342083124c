/// <summary>
/// Shows a reward screen with four tabs: achievements, activities, tasks, and a purchase
/// recommendation panel. The constructor loads the layout and calls _setupLocal, which fills three
/// swipe lists from the user's assistant arrays and draws each row through a callback. It then
/// hides everything and opens the activity tab. A claim button sends a receiveReward request for
/// the row found from the active tab (m_receiveRewardType) and the clicked row (m_clickIndex).
/// onCallReceiveFinish reads both fields when the response arrives to credit the wallet, deck and
/// counters, then redraws that list. Redeem-code rows post the typed code to getGiftCode, and
/// onFinishGetCode turns the status code into a popup.
/// </summary>
[System.Serializable]
public class UserRewardScreen : UIEADBarWindow {
	protected UISwipeListVertical m_achievementTaskListTable;
	protected UISwipeListVertical m_activityTaskListTable;
	protected UISwipeListVertical m_taskListTable;
	protected PurchaseRewardPanel m_recommend;
	protected UIContainer m_purchaseRewardPanel;
	protected LoadingScreen m_loadScreen;
	/// <summary>
	/// Row index of the last claimed reward in the active list, set in onReceiveReward and read
	/// back in onCallReceiveFinish.
	/// </summary>
	protected int m_clickIndex = -1;
	/// <summary>
	/// Task id of the last activity or task claim, parsed from the row's taskId or -1 when the row
	/// has none; achievement claims leave it unchanged.
	/// </summary>
	protected int m_taskId = -1;
	/// <summary>
	/// Active list tab: 1 achievements, 2 activities, 3 tasks. It picks the table in both
	/// onReceiveReward and onCallReceiveFinish, and the onShow* handlers set it.
	/// </summary>
	protected int m_receiveRewardType = 1;
	protected int m_searchType = 1;
	/// <summary>
	/// Number of tab buttons walked by normalAllBtn, which looks up tabActiveBtn0 through
	/// tabActiveBtn3.
	/// </summary>
	protected int MAX_TAB = 4;
	protected UIButton m_achievementButton;
	protected UIButton m_activityButton;
	protected UIButton m_purchaseButton;
	protected UIButton m_taskButton;
	/// <summary>
	/// Swipe area sizes recorded right after each list is first drawn, because _setAllModuleUnsee
	/// zeroes the areas and the onShow* handlers put these sizes back.
	/// </summary>
	protected float m_activityOrgWidth;
	protected float m_activityOrgHeight;
	protected UISwipeArea m_activitySwipArea;
	protected float m_achievementOrgWidth;
	protected float m_achievementOrgHeight;
	protected UISwipeArea m_achievementSwipArea;
	protected float m_taskOrgWidth;
	protected float m_taskOrgHeight;
	protected UISwipeArea m_taskSwipArea;
	/// <summary>
	/// Once true, update skips the tutorial check. _setupLocal sets it when the promotion banner
	/// has not expired.
	/// </summary>
	protected bool m_fte;
	/// <summary>
	/// The layout must be parsed before _setupLocal looks views up by name, and _addListener runs
	/// last because the tab buttons are assigned inside _setupLocal.
	/// </summary>
	public UserRewardScreen(GameMain p_game) : base(p_game) {
		parseFile("UIData/UserRewardScreen");
		name = "UserRewardScreen";
		_setupLocal();
		_addListener();
	}
	/// <summary>
	/// Builds the screen state in order: currency counters, list lookups, the first draw of each
	/// list, saved swipe sizes, share buttons and the recommend panel. After that it hides every
	/// module and opens the activity tab.
	/// </summary>
	protected virtual void _setupLocal() {
		this.addCoinsAndDiamonds();
		Wallet wallet = m_game.user.wallet;
		if ( null != m_diamonds ) {
			m_diamonds.value = wallet.diamond;
		}
		if ( null != m_coins ) {
			m_coins.value = wallet.igc;
		}
		// The three lists are bound to the user's assistant arrays here, and _refreshTable later
		// redraws them from the same arrays after a claim.
		UnityScript.Lang.Array achievements = m_game.user.assistant.achievementVos; 
		UnityScript.Lang.Array activities = m_game.user.assistant.activityVos; 
		UnityScript.Lang.Array tasks = m_game.user.assistant.taskVos; 
		m_achievementTaskListTable = getView("achievementTaskListTable") as UISwipeListVertical;
		m_achievementSwipArea = getView("achievementSwipearea") as UISwipeArea;
		m_activityTaskListTable = getView("activityTaskListTable") as UISwipeListVertical;
		m_activitySwipArea = getView("activitySwipearea") as UISwipeArea;
		m_taskListTable = getView("taskListTable") as UISwipeListVertical;
		m_taskSwipArea = getView("taskSwipearea") as UISwipeArea;
		m_activityButton = getView("tabActiveBtn0") as UIButton;
		m_achievementButton = getView("tabActiveBtn1") as UIButton;
		m_purchaseButton = getView("tabActiveBtn3") as UIButton;
		m_taskButton = getView("tabActiveBtn2") as UIButton;
		// Each list stores its data and a per-row draw callback, and draw() calls the callback
		// with the row hashtable plus a set and index that make up the "set,index" suffix of the
		// row's view names.
		m_achievementTaskListTable.data = achievements;
		m_achievementTaskListTable.callback = new CallbackAdapter(drawAchievementlement);
		m_achievementTaskListTable.draw();
		// Sizes are read after draw() and before _setAllModuleUnsee zeroes them; reading them
		// after that call would store 0 and leave the tab empty when shown.
		m_achievementOrgWidth = m_achievementSwipArea.width;
		m_achievementOrgHeight = m_achievementSwipArea.height;
		// Walks every set and item slot of the achievement list and wires its share button by the
		// same "set,index" naming used in the draw callbacks. Callbacks are wiped first so each
		// button has only onShare attached.
		for ( int i = 0;i < m_achievementTaskListTable.numHitTargets;i++ ) {
			for ( int j =0;j < m_achievementTaskListTable.numItems;j++ ) {
				UIButton button = m_achievementTaskListTable.getView("shareButton." + i + "," + j) as UIButton;
				button.wipeCallbacks();
				button.addClickCallback(new ButtonCallable(onShare));
			}
			
		}
		m_activityTaskListTable.data = activities;
		m_activityTaskListTable.callback = new CallbackAdapter(drawActivitylement);
		m_activityTaskListTable.draw();
		m_activityOrgWidth = m_activitySwipArea.width;
		m_activityOrgHeight = m_activitySwipArea.height;
		m_taskListTable.data = tasks;
		m_taskListTable.callback = new CallbackAdapter(drawTaskelement);
		m_taskListTable.draw();
		m_taskOrgWidth = m_taskSwipArea.width;
		m_taskOrgHeight = m_taskSwipArea.height;
		m_recommend = new PurchaseRewardPanel(m_game);
		m_purchaseRewardPanel = getView("purchaseRewardPanel") as UIContainer;
		m_purchaseRewardPanel.addElement(m_recommend);
		
		// Hides all lists and zeroes their swipe areas, then opens the activity tab, so
		// m_receiveRewardType starts at 2.
		_setAllModuleUnsee();
		onShowActivity(m_activityButton);
		// Setting m_fte here means update never runs the gift-pack tutorial while the banner is
		// still active.
		if(!PromotionUtil.getBannerExpired())m_fte=true;
		// The delayed callback checks banner expiry again before showing overlay screen 77, so
		// nothing opens if the banner expired in the meantime.
		tweenTo(0.1f, 0.3f, new object[]{}, new ActionCallback(delegate(){
			if(!PromotionUtil.getBannerExpired()){
			m_fte=true;
			m_game.getUI().showScreenOver(77);
			}
		}));
	}
	/// <summary>
	/// Fills one achievement row: name, a progress label, the description, an action button styled
	/// by status, up to three level icons, and the diamond reward count. Each view is found by its
	/// base name plus the "set,index" suffix.
	/// </summary>
	protected virtual void drawAchievementlement(object p_data, int p_set, int p_index) {
		string setAndIndex = string.Empty + p_set + "," + p_index;
		var achievementVo = p_data as System.Collections.Hashtable;
		if (achievementVo.ContainsKey("achievementName")) {
			(m_achievementTaskListTable.getView("taskNameLabel." + setAndIndex) as UILabel).text = achievementVo["achievementName"] as string;
		}
		// When times reaches requiredTimes the shown count is clamped and the first prefix is
		// used. For example, times 7 and requiredTimes 5 show 5/5; times 3 shows 3/5 with the
		// second prefix.
		if (achievementVo.ContainsKey("times") && achievementVo.ContainsKey("requiredTimes")) {
			var times = UnityScript.Lang.UnityBuiltins.parseInt(achievementVo["times"].ToString());
			var requiredTimes = UnityScript.Lang.UnityBuiltins.parseInt(achievementVo["requiredTimes"].ToString());
			if (times >= requiredTimes) {
				times = requiredTimes;
				(m_achievementTaskListTable.getView("rateLabel." + setAndIndex) as UILabel).text = "已完成  " + times + "/" + requiredTimes;
			} else {
				(m_achievementTaskListTable.getView("rateLabel." + setAndIndex) as UILabel).text = "进行中  " + times + "/" + requiredTimes;
			}
		}
		if(achievementVo.ContainsKey("description")){
			(m_achievementTaskListTable.getView("descLabel." + setAndIndex) as UILabel).text = achievementVo["description"] as string;
		}
		UIButton actionButton = m_achievementTaskListTable.getView("actionButton." + setAndIndex) as UIButton;
		UILabel actionLabel = m_achievementTaskListTable.getView("actionLabel." + setAndIndex) as UILabel;
		UIImage rateBar = m_achievementTaskListTable.getView("rateBar." + setAndIndex) as UIImage;
		UIImage rateFill = m_achievementTaskListTable.getView("rateFill." + setAndIndex) as UIImage;
		// Button and bar start hidden so a status outside 1 to 3, or a missing status key, leaves
		// the row with no action.
		actionButton.visible = false;
		rateBar.visible = false;
		// Width in pixels of a full progress fill; the fill is scaled from this.
		int fullBarWidth = 163;
		int status = 0;
		if (achievementVo.ContainsKey("status")) {
			
			status = System.Convert.ToInt32(achievementVo["status"]);
			switch (status) {
				case 0: 
				break;
				case 1: 
				if (achievementVo.ContainsKey("times") && achievementVo.ContainsKey("requiredTimes")) {
					// Rate is times over requiredTimes. For example, 3/5 gives 0.6 and a fill of
					// 97.8.
					float rate = (float)UnityScript.Lang.UnityBuiltins.parseInt(achievementVo["times"].ToString())*1.0f/((float)UnityScript.Lang.UnityBuiltins.parseInt(achievementVo["requiredTimes"].ToString())*1.0f);
					// Values above 1 are capped. A zero requiredTimes gives infinity or NaN, and
					// both fail the <= 1 test, so the bar shows full.
					rate = rate <= 1 ? rate : 1;
					rateFill.width = fullBarWidth*rate;
					
					// Status 1 shows a gray button with callbacks wiped, so it can be seen but
					// does nothing when pressed.
					actionButton.visible = true;
					actionButton.normalState = "HUD/V2/Home_btn_gray_normal";
					actionButton.overState = "HUD/V2/Home_btn_gray_normal";
					actionButton.downState = "HUD/V2/Home_btn_gray_normal";
					actionLabel.textColor = "0x383838";
					actionLabel.strokeColor = ColorUtility.HexToRGB("0x383838");
					rateBar.visible = true;
					actionButton.wipeCallbacks();
				}
				break;
				// Status 2 makes the button yellow with the receive label and wires it to
				// onReceiveReward.
				case 2: 
				actionButton.visible = true;
				actionButton.normalState = "HUD/V2/Home_btn_yellow_normal";
				actionButton.overState = "HUD/V2/Home_btn_yellow_down";
				actionButton.downState = "HUD/V2/Home_btn_yellow_down";
				actionLabel.textColor = "0xFFFFFF";
				actionLabel.strokeColor = ColorUtility.HexToRGB("0xFFFFFF");
				rateBar.visible = false;
				rateFill.width = fullBarWidth;
				actionLabel.text = Localization.getString("TXT_ASSISTANT_RECEIVE");
				actionLabel.y = -3;
				actionButton.wipeCallbacks();
				actionButton.addClickCallback(new ButtonCallable(onReceiveReward));
				break;
				// Status 3 shows a gray button with the obtained label and no callback.
				case 3:
				actionButton.visible = true;
				rateBar.visible = false;
				actionButton.normalState = "HUD/V2/Home_btn_gray_normal";
				actionButton.overState = "HUD/V2/Home_btn_gray_normal";
				actionButton.downState = "HUD/V2/Home_btn_gray_normal";
				actionLabel.textColor = "0xFFFFFF";
				actionLabel.strokeColor = ColorUtility.HexToRGB("0xFFFFFF");
				actionButton.wipeCallbacks();
				actionLabel.text = Localization.getString("TXT_GIFT_OBTAINED");
				actionLabel.y = -2;
				break;
			}
		}
		
		UIImage level1Image = m_achievementTaskListTable.getView("level1Image." + setAndIndex) as UIImage;
		UIImage level2Image = m_achievementTaskListTable.getView("level2Image." + setAndIndex) as UIImage;
		UIImage level3Image = m_achievementTaskListTable.getView("level3Image." + setAndIndex) as UIImage;
		// Shows one icon per level. For status 1 the level is lowered by one first, so level 2 in
		// progress shows one icon. Levels outside 0 to 3 leave the icons untouched.
		if (achievementVo.ContainsKey("level") && null != achievementVo["level"]) {
			var level = UnityScript.Lang.UnityBuiltins.parseInt(achievementVo["level"].ToString());
			if(status == 1){
				level--;
			}
			switch (level) {
				case 0: 
				level1Image.visible = false;
				level2Image.visible = false;
				level3Image.visible = false;
				break;
				case 1: 
				level1Image.visible = true;
				level2Image.visible = false;
				level3Image.visible = false;
				break;
				case 2: 
				level1Image.visible = true;
				level2Image.visible = true;
				level3Image.visible = false;
				break;
				case 3:
				level1Image.visible = true;
				level2Image.visible = true;
				level3Image.visible = true;
				break;
			}
		}
		// rewardVo must be present on every achievement row; only its diamond entry is shown.
		System.Collections.Hashtable rewardVo = achievementVo["rewardVo"] as System.Collections.Hashtable;
		if (rewardVo.ContainsKey("diamond")) {
			(m_achievementTaskListTable.getView("diamondNumLabel." + setAndIndex) as UILabel).text = "x" + rewardVo["diamond"];
		}
		// showProcess overrides the bar visibility set by the status switch: 0 hides it, any other
		// value shows it, even for status 2 or 3.
		if (achievementVo.ContainsKey("showProcess")) {
			var process = UnityScript.Lang.UnityBuiltins.parseInt(achievementVo["showProcess"].ToString());
			if (process == 0) {
				(m_achievementTaskListTable.getView("rateBar." + setAndIndex) as UIImage).visible = false;
			} else {
				(m_achievementTaskListTable.getView("rateBar." + setAndIndex) as UIImage).visible = true;
			}
		}
	} 
	/// <summary>
	/// Builds share text for the row that owns the pressed button. It picks the MAX string set only
	/// when level is 3 and status is 2 or 3, then passes the text to m_game.onShare.
	/// </summary>
	protected virtual void onShare(UIButton p_button) {
		int index = m_achievementTaskListTable.getIndex(p_button.parent);
		var vo = m_achievementTaskListTable.getDataByIndex(index) as System.Collections.Hashtable;
		// level and status are read without a key check, so every achievement row needs both.
		int level = UnityScript.Lang.UnityBuiltins.parseInt(vo["level"].ToString());
		int status = UnityScript.Lang.UnityBuiltins.parseInt(vo["status"].ToString());
		string shareString = null;
		if (level == 3) {
			if (status == 2 || status == 3) {
				shareString = Localization.getString("TXT_ACHIEVEMENT_SHARE_MAX_1")+ m_game.user.teamVo.teamName + Localization.getString("TXT_ACHIEVEMENT_SHARE_MAX_2")+ vo["achievementName"] + Localization.getString("TXT_ACHIEVEMENT_SHARE_MAX_3") + Localization.getString("TXT_LABEL_COMMONSHARE");
			} else {
				shareString = Localization.getString("TXT_ACHIEVEMENT_SHARE_1")+ m_game.user.teamVo.teamName + Localization.getString("TXT_ACHIEVEMENT_SHARE_2")+ vo["achievementName"] + Localization.getString("TXT_ACHIEVEMENT_SHARE_3") + Localization.getString("TXT_LABEL_COMMONSHARE");
			}
		} else {
			shareString = Localization.getString("TXT_ACHIEVEMENT_SHARE_1")+ m_game.user.teamVo.teamName + Localization.getString("TXT_ACHIEVEMENT_SHARE_2")+ vo["achievementName"] + Localization.getString("TXT_ACHIEVEMENT_SHARE_3") + Localization.getString("TXT_LABEL_COMMONSHARE");
		}
		
		m_game.onShare(shareString);
	}
	/// <summary>
	/// Fills one activity row. It works like the achievement draw, but rewards come from a generic
	/// rewardVo drawn through _drawActivityReward, there is an expiry label, and type 4 turns the
	/// row into a redeem-code entry.
	/// </summary>
	protected virtual void drawActivitylement(object p_data, int p_set, int p_index) {
		var self = this;
		string setAndIndex = string.Empty + p_set + "," + p_index;
		var activityVo = p_data as System.Collections.Hashtable;
		if (activityVo.ContainsKey("activityName")) {
			(m_activityTaskListTable.getView("taskNameLabel." + setAndIndex) as UILabel).text = activityVo["activityName"] as string;
		}
		if(activityVo.ContainsKey("description")){
			(m_activityTaskListTable.getView("descLabel." + setAndIndex) as UILabel).text = activityVo["description"] as string;
		}
		(m_activityTaskListTable.getView("redemptionCodeInput." + setAndIndex) as UITextInput).visible = false;
		UIButton actionButton = m_activityTaskListTable.getView("actionButton." + setAndIndex) as UIButton;
		UILabel actionLabel = m_activityTaskListTable.getView("actionLabel." + setAndIndex) as UILabel;
		UIImage rateBar = m_activityTaskListTable.getView("rateBar." + setAndIndex) as UIImage;
		UIImage rateFill = m_activityTaskListTable.getView("rateFill." + setAndIndex) as UIImage;
		actionButton.visible = false;
		rateBar.visible = false;
		int fullBarWidth = 163;
		UILabel expireDateLabel = m_activityTaskListTable.getView("expireDateLabel." + setAndIndex) as UILabel;
		if (activityVo.ContainsKey("status")) {
			
			int status = System.Convert.ToInt32(activityVo["status"]);
			switch (status) {
				case 0: 
				break;
				case 1: 
				if (activityVo.ContainsKey("times") && activityVo.ContainsKey("requiredTimes")) {
					
					(m_activityTaskListTable.getView("rateLabel." + setAndIndex) as UILabel).text = "进行中  " + activityVo["times"] + "/" + activityVo["requiredTimes"];
					// Same rate formula as achievements: for example, 2 of 4 gives 0.5 and a fill
					// of 81.5, and anything at or above the target, or a zero target, fills the
					// bar.
					float rate = (float)UnityScript.Lang.UnityBuiltins.parseInt(activityVo["times"].ToString())*1.0f/((float)UnityScript.Lang.UnityBuiltins.parseInt(activityVo["requiredTimes"].ToString())*1.0f);
					rate = rate <= 1 ? rate : 1;
					rateFill.width = fullBarWidth*rate;
					
					actionButton.visible = false;
					rateBar.visible = true;
				}
				break;
				case 2: 
				actionButton.visible = true;
				rateBar.visible = false;
				actionButton.normalState = "HUD/V2/Home_btn_yellow_normal";
				actionButton.overState = "HUD/V2/Home_btn_yellow_down";
				actionButton.downState = "HUD/V2/Home_btn_yellow_down";
				actionLabel.text = Localization.getString("TXT_ASSISTANT_RECEIVE");
				actionLabel.y = -3;
				actionButton.wipeCallbacks();
				actionButton.addClickCallback(new ButtonCallable(self.onReceiveReward));
				break;
				case 3:
				actionButton.visible = true;
				rateBar.visible = false;
				actionButton.normalState = "HUD/V2/Home_btn_gray_normal";
				actionButton.overState = "HUD/V2/Home_btn_gray_normal";
				actionButton.downState = "HUD/V2/Home_btn_gray_normal";
				actionButton.wipeCallbacks();
				actionLabel.text = Localization.getString("TXT_GIFT_OBTAINED");
				actionLabel.y = -2;
				break;
				// Status 4 keeps the button and bar hidden.
				case 4:
				break;
			}
		}
		
		// Three sentinel strings select fixed localized labels; any other value is appended to the
		// expire-date label text.
		if (activityVo.ContainsKey("expireDate") && null != activityVo["expireDate"]) {
			var expireDate = activityVo["expireDate"].ToString();
			switch (expireDate) {
				case "-1": 
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_DISPOSABLE");
				break;
				case "-2":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_DAILY");
				break;
				case "-3":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_PERMANENT");
				break;
				default :
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_EXPIREDATE") + expireDate;
				break;
				
				
			}
		}
		// rewardVo is required; _calRewardCount decides how many of the two reward slots stay
		// visible before the loop fills them.
		System.Collections.Hashtable rewardVo = activityVo["rewardVo"] as System.Collections.Hashtable;
		int rewardCount = self._calRewardCount(rewardVo); 
		if (rewardCount == 0) {
			(m_activityTaskListTable.getView("rewardLabel." + setAndIndex) as UILabel).visible = false;
			(m_activityTaskListTable.getView("rewardImage1." + setAndIndex) as UIImage).visible = false;
			(m_activityTaskListTable.getView("rewardNumLabel1." + setAndIndex) as UILabel).visible = false;
			(m_activityTaskListTable.getView("rewardImage2." + setAndIndex) as UIImage).visible = false;
			(m_activityTaskListTable.getView("rewardNumLabel2." + setAndIndex) as UILabel).visible = false;
		} else if (rewardCount == 1) {
			(m_activityTaskListTable.getView("rewardImage2." + setAndIndex) as UIImage).visible = false;
			(m_activityTaskListTable.getView("rewardNumLabel2." + setAndIndex) as UILabel).visible = false;
		}
		System.Collections.DictionaryEntry rewardItem = new System.Collections.DictionaryEntry();
		// index is the next slot number (1 or 2) and also counts drawn rewards plus one.
		var index = 1;
		foreach (System.Collections.DictionaryEntry one in rewardVo) {
			rewardItem = one;
			// Skips entries that are numerically zero and four keys that are not shown as rewards.
			// Of those keys, playerCardTier is passed in separately and must exist whenever any
			// reward is drawn.
			if (!_isZeroValue(rewardItem.Value) && rewardItem.Key.ToString() != "playerVos" && rewardItem.Key.ToString() != "playerCardTier" && rewardItem.Key.ToString() !="mysteriousCard" && rewardItem.Key.ToString() !="achievementVo") {
				self._drawActivityReward(rewardItem,index,setAndIndex,UnityScript.Lang.UnityBuiltins.parseInt(rewardVo["playerCardTier"].ToString()),m_activityTaskListTable);
				index ++;
			}
		}
		// When no reward was drawn the claim button is hidden; type 4 below can still show it
		// again.
		if (index == 1) {
			actionButton.visible = false;
		}
		
		if (activityVo.ContainsKey("type")) {
			int type = System.Convert.ToInt32(activityVo["type"]);
			switch (type) {
				case 1:
				break;
				case 2:
				
				break;
				case 3:
				
				break;
				// Type 4 clears the description and expiry text, shows the code input, and rewires
				// the button to onReedomCodePicked. This overrides whatever the status switch set.
				case 4:
				
				(m_activityTaskListTable.getView("descLabel." + setAndIndex) as UILabel).text = string.Empty;
				expireDateLabel.text = string.Empty; 
				(m_activityTaskListTable.getView("redemptionCodeInput." + setAndIndex) as UITextInput).visible = true;
				actionLabel.text = Localization.getString("TXT_ASSISTANT_EXCHANGE");
				actionButton.visible = true;
				actionButton.wipeCallbacks();
				actionButton.addClickCallback(new ButtonCallable(onReedomCodePicked));
				break;
			}
		}
		
		
	}
	/// <summary>
	/// Draws a row of the task list with the same steps as drawActivitylement, but every view
	/// lookup and reward draw goes to m_taskListTable.
	/// </summary>
	protected virtual void drawTaskelement(object p_data, int p_set, int p_index) {
		var self = this;
		string setAndIndex = string.Empty + p_set + "," + p_index;
		var activityVo = p_data as System.Collections.Hashtable;
		if (activityVo.ContainsKey("activityName")) {
			(m_taskListTable.getView("taskNameLabel." + setAndIndex) as UILabel).text = activityVo["activityName"] as string;
		}
		if(activityVo.ContainsKey("description")){
			(m_taskListTable.getView("descLabel." + setAndIndex) as UILabel).text = activityVo["description"] as string;
		}
		(m_taskListTable.getView("redemptionCodeInput." + setAndIndex) as UITextInput).visible = false;
		UIButton actionButton = m_taskListTable.getView("actionButton." + setAndIndex) as UIButton;
		UILabel actionLabel = m_taskListTable.getView("actionLabel." + setAndIndex) as UILabel;
		UIImage rateBar = m_taskListTable.getView("rateBar." + setAndIndex) as UIImage;
		UIImage rateFill = m_taskListTable.getView("rateFill." + setAndIndex) as UIImage;
		actionButton.visible = false;
		rateBar.visible = false;
		int fullBarWidth = 163;
		UILabel expireDateLabel = m_taskListTable.getView("expireDateLabel." + setAndIndex) as UILabel;
		if (activityVo.ContainsKey("status")) {
			
			int status = System.Convert.ToInt32(activityVo["status"]);
			switch (status) {
				case 0: 
				break;
				case 1: 
				if (activityVo.ContainsKey("times") && activityVo.ContainsKey("requiredTimes")) {
					
					(m_taskListTable.getView("rateLabel." + setAndIndex) as UILabel).text = "进行中  " + activityVo["times"] + "/" + activityVo["requiredTimes"];
					float rate = (float)UnityScript.Lang.UnityBuiltins.parseInt(activityVo["times"].ToString())*1.0f/((float)UnityScript.Lang.UnityBuiltins.parseInt(activityVo["requiredTimes"].ToString())*1.0f);
					rate = rate <= 1 ? rate : 1;
					rateFill.width = fullBarWidth*rate;
					
					actionButton.visible = false;
					rateBar.visible = true;
				}
				break;
				case 2: 
				actionButton.visible = true;
				rateBar.visible = false;
				actionButton.normalState = "HUD/V2/Home_btn_yellow_normal";
				actionButton.overState = "HUD/V2/Home_btn_yellow_down";
				actionButton.downState = "HUD/V2/Home_btn_yellow_down";
				actionLabel.text = Localization.getString("TXT_ASSISTANT_RECEIVE");
				actionLabel.y = -3;
				actionButton.wipeCallbacks();
				actionButton.addClickCallback(new ButtonCallable(self.onReceiveReward));
				break;
				case 3:
				actionButton.visible = true;
				rateBar.visible = false;
				actionButton.normalState = "HUD/V2/Home_btn_gray_normal";
				actionButton.overState = "HUD/V2/Home_btn_gray_normal";
				actionButton.downState = "HUD/V2/Home_btn_gray_normal";
				actionButton.wipeCallbacks();
				actionLabel.text = Localization.getString("TXT_GIFT_OBTAINED");
				actionLabel.y = -2;
				break;
				case 4:
				break;
			}
		}
		
		if (activityVo.ContainsKey("expireDate") && null != activityVo["expireDate"]) {
			var expireDate = activityVo["expireDate"].ToString();
			switch (expireDate) {
				case "-1": 
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_DISPOSABLE");
				break;
				case "-2":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_DAILY");
				break;
				case "-3":
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_PERMANENT");
				break;
				default :
				expireDateLabel.text = Localization.getString("TXT_ASSISTANT_EXPIREDATE") + expireDate;
				break;
				
				
			}
		}
		// rewardVo is required here as well, and playerCardTier inside it is read for every drawn
		// reward.
		System.Collections.Hashtable rewardVo = activityVo["rewardVo"] as System.Collections.Hashtable;
		int rewardCount = self._calRewardCount(rewardVo); 
		if (rewardCount == 0) {
			(m_taskListTable.getView("rewardLabel." + setAndIndex) as UILabel).visible = false;
			(m_taskListTable.getView("rewardImage1." + setAndIndex) as UIImage).visible = false;
			(m_taskListTable.getView("rewardNumLabel1." + setAndIndex) as UILabel).visible = false;
			(m_taskListTable.getView("rewardImage2." + setAndIndex) as UIImage).visible = false;
			(m_taskListTable.getView("rewardNumLabel2." + setAndIndex) as UILabel).visible = false;
		} else if (rewardCount == 1) {
			(m_taskListTable.getView("rewardImage2." + setAndIndex) as UIImage).visible = false;
			(m_taskListTable.getView("rewardNumLabel2." + setAndIndex) as UILabel).visible = false;
		}
		System.Collections.DictionaryEntry rewardItem = new System.Collections.DictionaryEntry();
		var index = 1;
		foreach (System.Collections.DictionaryEntry one in rewardVo) {
			rewardItem = one;
			if (!_isZeroValue(rewardItem.Value) && rewardItem.Key.ToString() != "playerVos" && rewardItem.Key.ToString() != "playerCardTier" && rewardItem.Key.ToString() !="mysteriousCard" && rewardItem.Key.ToString() !="achievementVo") {
				self._drawActivityReward(rewardItem,index,setAndIndex,UnityScript.Lang.UnityBuiltins.parseInt(rewardVo["playerCardTier"].ToString()),m_taskListTable);
				index ++;
			}
		}
		// No drawn reward hides the button, unless the type 4 branch below shows it again.
		if (index == 1) {
			actionButton.visible = false;
		}
		
		if (activityVo.ContainsKey("type")) {
			int type = System.Convert.ToInt32(activityVo["type"]);
			switch (type) {
				case 1:
				break;
				case 2:
				
				break;
				case 3:
				
				break;
				// Type 4 turns the task row into a redeem-code entry wired to onReedomCodePicked.
				case 4:
				
				(m_taskListTable.getView("descLabel." + setAndIndex) as UILabel).text = string.Empty;
				expireDateLabel.text = string.Empty; 
				(m_taskListTable.getView("redemptionCodeInput." + setAndIndex) as UITextInput).visible = true;
				actionLabel.text = Localization.getString("TXT_ASSISTANT_EXCHANGE");
				actionButton.visible = true;
				actionButton.wipeCallbacks();
				actionButton.addClickCallback(new ButtonCallable(onReedomCodePicked));
				break;
			}
		}
		
		
	}
	/// <summary>
	/// Shows one reward in slot p_count (rewardImage1 or 2 with rewardNumLabel1 or 2) of the row
	/// named by p_cache in p_table. The key picks the icon and size, and the label shows "x" plus
	/// the value.
	/// </summary>
	protected virtual void _drawActivityReward(System.Collections.DictionaryEntry p_key, int p_count, string p_cache,int p_playerCardTier,UISwipeListVertical p_table) {
		string key = p_key.Key.ToString();
		UIImage rewardImage = p_table.getView("rewardImage" + p_count + "." + p_cache) as UIImage;
		UILabel rewardNumLabel = p_table.getView("rewardNumLabel" + p_count + "." + p_cache) as UILabel;
		rewardImage.visible = true;
		rewardNumLabel.visible = true;
		// The first slot's label is moved to x 325; player cards move it to 280 below.
		if (p_count == 1) {
			rewardNumLabel.x = 325;
		}
		(p_table.getView("rewardLabel." + p_cache) as UILabel).visible = true;
		switch (key) {
			case "diamond":
			rewardImage.image = "HUD/V2/Diamond";
			rewardImage.width = 40;
			rewardImage.height = 35;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
			case "coin":
			rewardImage.image = "HUD/V2/Money";
			rewardImage.width = 40;
			rewardImage.height = 35;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
			case "loudspeaker":
			rewardImage.image = "Store/V2/shop_icon_speaker_1";
			rewardImage.width = 40;
			rewardImage.height = 35;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
			case "energy":
			rewardImage.image = "HUD/V2/Power";
			rewardImage.width = 35;
			rewardImage.height = 45;
			rewardNumLabel.text = "x" + p_key.Value;
			break;
			// Player cards hide the icon and prefix the count with a tier text for tiers 1 to 5.
			// Any other tier leaves cardLevel null, which string concatenation treats as empty,
			// giving " x" plus the count.
			case "playerCard":
			rewardImage.image = "Card Pieces/Card_Back_LG";
			rewardImage.width = 30;
			rewardImage.height = 40;
			rewardImage.visible = false;
			
			string cardLevel = null;
			if (p_playerCardTier == 1) {
				cardLevel = "绿卡";
			} else if (p_playerCardTier == 2) {
				cardLevel = "蓝卡";
			} else if (p_playerCardTier == 3) {
				cardLevel = "红卡";
			} else if (p_playerCardTier == 4) {
				cardLevel = "橙卡";
			} else if (p_playerCardTier == 5) {
				cardLevel = "钻卡";
			}
			rewardNumLabel.text = cardLevel + " x" + p_key.Value;
			rewardNumLabel.x = 280;
			break;
		}
		
		
	}
	/// <summary>
	/// Counts the entries that the draw loops would show, using the same zero check and the same
	/// four excluded keys. For example, {diamond:5, coin:0, playerCardTier:2} gives 1.
	/// </summary>
	protected virtual int _calRewardCount(System.Collections.Hashtable p_rewardVo) {
		int index = 0;
		System.Collections.DictionaryEntry one = new System.Collections.DictionaryEntry();
		foreach (System.Collections.DictionaryEntry entry in p_rewardVo) {
			one = entry;
			if (!_isZeroValue(one.Value) && one.Key.ToString() != "playerVos" && one.Key.ToString() != "playerCardTier" && one.Key.ToString() !="mysteriousCard" && one.Key.ToString() !="achievementVo") {
				index ++;
			}
		}
		return index;
	}
	/// <summary>
	/// Returns true only for a convertible non-string value equal to 0. Null, any string (even
	/// "0"), and non-convertible objects such as lists return false, so they count as rewards.
	/// </summary>
	private bool _isZeroValue(object p_value) {
		if (null == p_value || p_value is string || !(p_value is System.IConvertible)) {
			return false;
		}
		return System.Convert.ToDouble(p_value) == 0;
	}
	/// <summary>
	/// Each call creates a new spinner on the overlay layer and keeps only the latest in
	/// m_loadScreen.
	/// </summary>
	protected virtual void showLoadingSpinner() {
		UILayer layer = m_game.getUI();
		m_loadScreen = new LoadingScreen();
		layer.overLayer.addElement(m_loadScreen);
	}
	/// <summary>
	/// Disposes the spinner if one is held and clears the field, so repeated calls do nothing.
	/// </summary>
	protected virtual void closeLoadingSpinner() {
		if (null != m_loadScreen) {
			m_loadScreen.dispose();
			m_loadScreen = null;
		}
	}
	/// <summary>
	/// Finds the clicked row in the list chosen by m_receiveRewardType and stores its index in
	/// m_clickIndex. It sends userId and taskId, using the taskId text or -1 when the row has none,
	/// shows the spinner, and waits for onCallReceiveFinish.
	/// </summary>
	protected virtual void onReceiveReward(UIButton p_button) {
		UserRewardScreen self = this;
		System.Collections.Hashtable assistantVo = null;
		System.Collections.Hashtable reqVo = new System.Collections.Hashtable();
		// A type other than 1 to 3 leaves the request with no userId or taskId, but it is still
		// sent.
		switch (m_receiveRewardType) {
			case 1:
			m_clickIndex = m_achievementTaskListTable.getIndex(p_button.parent);
			assistantVo = m_achievementTaskListTable.getDataByIndex(m_clickIndex) as System.Collections.Hashtable;
			reqVo["userId"] = m_game.user.userId;
			if (assistantVo.ContainsKey("taskId")) {
				reqVo["taskId"] = assistantVo["taskId"].ToString();
			} else {
				reqVo["taskId"] = - 1;
			}
			break;
			case 2:
			m_clickIndex = m_activityTaskListTable.getIndex(p_button.parent);
			assistantVo = m_activityTaskListTable.getDataByIndex(m_clickIndex) as System.Collections.Hashtable;
			reqVo["userId"] = m_game.user.userId;
			if (assistantVo.ContainsKey("taskId")) {
				reqVo["taskId"] = assistantVo["taskId"].ToString();
				m_taskId = UnityScript.Lang.UnityBuiltins.parseInt(assistantVo["taskId"].ToString());
			} else {
				reqVo["taskId"] = - 1;
				m_taskId = - 1;
			}
			break;
			case 3:
			m_clickIndex = m_taskListTable.getIndex(p_button.parent);
			assistantVo = m_taskListTable.getDataByIndex(m_clickIndex) as System.Collections.Hashtable;
			reqVo["userId"] = m_game.user.userId;
			if (assistantVo.ContainsKey("taskId")) {
				reqVo["taskId"] = assistantVo["taskId"].ToString();
				m_taskId = UnityScript.Lang.UnityBuiltins.parseInt(assistantVo["taskId"].ToString());
			} else {
				reqVo["taskId"] = - 1;
				m_taskId = - 1;
			}
			break;
		}
		
		self.showLoadingSpinner();
		ServiceLayer.getService().receiveReward(reqVo, new StringCallback(self.onCallReceiveFinish));
	}
	/// <summary>
	/// Closes the spinner and then acts only when statusCode equals ServiceLayer.SERVER_SUCCESS.
	/// Otherwise nothing more is shown.
	/// </summary>
	protected virtual void onCallReceiveFinish(string p_string) {
		UserRewardScreen self = this;
		self.closeLoadingSpinner();
		System.Collections.Hashtable retVo = MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable;
		System.Collections.Hashtable jsonResponse = retVo["jsonResponse"] as System.Collections.Hashtable;
		System.Collections.Hashtable response = jsonResponse["response"] as System.Collections.Hashtable;
		int statusCode = UnityScript.Lang.UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		if (statusCode == ServiceLayer.SERVER_SUCCESS) {

			// A promotion refresh is requested first, before local state is changed.
			m_game.handleMessage(0,GameState.GET_PROMOTION);

			
			System.Collections.Hashtable vo = response;
			var user = m_game.user;
			// Wallet values are captured before any credit so _refreshBottom can tick the counters
			// from old to new.
			int oldCoin = user.wallet.igc;
			int oldDiamond = user.wallet.diamond;
			int reward = 0;
			// Each positive reward overwrites rewardName and rewardCount, so with several rewards
			// the last one in the order diamond, coin, loudspeaker, energy, cards is the one sent
			// to analytics.
			string rewardName = "NULL";
			string rewardCount = "0";
			if (vo.ContainsKey("diamond")) {
				reward = UnityScript.Lang.UnityBuiltins.parseInt(vo["diamond"].ToString());
				if(reward > 0){
					user.wallet.addDiamond(reward);
					rewardName = Localization.getString("TXT_AE_DIAMOND"); 
					rewardCount = reward.ToString(); 
				}
			}
			if (vo.ContainsKey("coin")) {
				reward = UnityScript.Lang.UnityBuiltins.parseInt(vo["coin"].ToString());
				if(reward > 0){
					var wallet = user.wallet;
					wallet.addIGC(reward);
					wallet.sumIGC();
					rewardName = Localization.getString("TXT_AE_COIN"); 
					rewardCount = reward.ToString(); 
				}
			}
			if (vo.ContainsKey("loudspeaker")) {
				
				reward = UnityScript.Lang.UnityBuiltins.parseInt(vo["loudspeaker"].ToString());
				if(reward > 0){
					user.speaker = user.speaker+reward;
					rewardName = Localization.getString("TXT_AE_SPEAKER"); 
					rewardCount = reward.ToString(); 
				}
			}
			if (vo.ContainsKey("energy")) {
				reward = UnityScript.Lang.UnityBuiltins.parseInt(vo["energy"].ToString());
				if(reward > 0){
					user.currEnergy = user.currEnergy+reward;
					rewardName = Localization.getString("TXT_AE_ENERGY"); 
					rewardCount = reward.ToString(); 
				}
			}

			// Each returned card hashtable is added to the deck and the deck is re-fetched. The
			// re-fetch happens even when playerVos is null or empty.
			if (vo.ContainsKey("playerVos")) {
				UnityScript.Lang.Array playerVos = null;
				if (null != vo["playerVos"]) {
					playerVos = (vo["playerVos"] as System.Collections.ArrayList).ToArray();
				}
				if (null != playerVos && playerVos.length > 0) {
					for (int i = 0; i < playerVos.length; i++) {
						System.Collections.Hashtable onePlayerVo = playerVos[i]as System.Collections.Hashtable;
						user.deck.addCard(onePlayerVo);
					} 
					rewardName = Localization.getString("TXT_AE_CARD"); 
					rewardCount = playerVos.length.ToString(); 
				}
				m_game.handleMessage(0,GameState.GET_DECK);
			}
			self._refreshBottom(oldCoin,oldDiamond);
			System.Collections.Hashtable currentVo = null;
			// Uses the current tab and m_clickIndex, so the row updated is the one those fields
			// point to when the response arrives.
			switch (m_receiveRewardType) {
				case 1:
				currentVo = m_achievementTaskListTable.getDataByIndex(m_clickIndex) as System.Collections.Hashtable;
				// The row is marked status 3 first. If the response carries an achievementVo, its
				// fields (status included) overwrite the row, and only the diamond entry of the
				// row's existing rewardVo is replaced.
				currentVo["status"] = 3;
				if (null != response["achievementVo"]) {
					System.Collections.Hashtable achievementVoTemp = response["achievementVo"] as System.Collections.Hashtable;
					currentVo["achievementId"] = achievementVoTemp["achievementId"];
					currentVo["achievementName"] = achievementVoTemp["achievementName"];
					currentVo["description"] = achievementVoTemp["description"];
					currentVo["expireDate"] = achievementVoTemp["expireDate"];
					currentVo["isDaily"] = achievementVoTemp["isDaily"];
					currentVo["level"] = achievementVoTemp["level"];
					currentVo["logoId"] = achievementVoTemp["logoId"];
					currentVo["requiredTimes"] = achievementVoTemp["requiredTimes"];
					currentVo["reward"] = achievementVoTemp["reward"];
					currentVo["showProcess"] = achievementVoTemp["showProcess"];
					currentVo["status"] = achievementVoTemp["status"];
					currentVo["taskId"] = achievementVoTemp["taskId"];
					currentVo["times"] = achievementVoTemp["times"];
					currentVo["type"] = achievementVoTemp["type"];
					System.Collections.Hashtable rewardVoTemp = currentVo["rewardVo"] as System.Collections.Hashtable;
					System.Collections.Hashtable respRewardVoTemp = achievementVoTemp["rewardVo"] as System.Collections.Hashtable;
					rewardVoTemp["diamond"] = respRewardVoTemp["diamond"];
				}
				self._refreshTable(m_game.user.assistant.achievementVos, m_achievementTaskListTable);
				// Analytics calls are wrapped because a missing key makes ToString throw on null;
				// the exception is logged and the success popup still shows.
				try{
					AeAgent._onEvent("achieve", currentVo["achievementName"].ToString(), currentVo["level"].ToString(), response["diamond"].ToString());
				}catch(System.Exception e){
					UnityEngine.Debug.Log(e);
				}
				break;
				case 2:
				currentVo = m_activityTaskListTable.getDataByIndex(m_clickIndex) as System.Collections.Hashtable;
				currentVo["status"] = 3;
				try{
					AeAgent._onEvent("event", currentVo["activityName"].ToString(), rewardName, rewardCount); 
				}catch(System.Exception e){
					UnityEngine.Debug.Log(e);
				}
				self._refreshTable(m_game.user.assistant.activityVos, m_activityTaskListTable);
				break;
				case 3:
				currentVo = m_taskListTable.getDataByIndex(m_clickIndex) as System.Collections.Hashtable;
				currentVo["status"] = 3;
				try{
					AeAgent._onEvent("event", currentVo["activityName"].ToString(), rewardName, rewardCount); 
				}catch(System.Exception e){
					UnityEngine.Debug.Log(e);
				}
				self._refreshTable(m_game.user.assistant.taskVos, m_taskListTable);
				break;
			}
			var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent(Localization.getString("TXT_REWARD_RECEIVE_SUCCESS"));
		}
	}
	/// <summary>
	/// Reads the code from the last child of the button's parent container, which is assumed to be
	/// the text input. Empty text, or text equal to the prompt string, shows the prompt in a popup
	/// instead of sending.
	/// </summary>
	protected virtual void onReedomCodePicked(UIButton p_button) {
		UserRewardScreen self = this;
		UIContainer codeContainer = (p_button.parent as UIContainer);
		UITextInput inputView = (codeContainer.getChildAt(codeContainer.numChildren - 1)as UITextInput);
		string inputText = inputView.text.Trim();
		if (inputText.Length <= 0 || inputText == Localization.getString("TXT_INPUT_REEDEM")) {
			var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent(Localization.getString("TXT_INPUT_REEDEM"));
		} else {
			System.Collections.Hashtable reqVo = new System.Collections.Hashtable();
			reqVo["userId"] = m_game.user.userId;
			reqVo["codeString"] = inputText;
			self.showLoadingSpinner();
			ServiceLayer.getService().getGiftCode(reqVo, new StringCallback(self.onFinishGetCode));
		}
		
		
	}
	/// <summary>
	/// Closes the spinner in both branches. A "success" response shows a success popup; otherwise
	/// the statusCode is mapped to a localized error.
	/// </summary>
	protected virtual void onFinishGetCode(string jsonString) {
		UserRewardScreen self = this;
		System.Collections.Hashtable retVo = MiniJSON.MiniJSON.jsonDecode(jsonString) as System.Collections.Hashtable;
		System.Collections.Hashtable jsonResponse = retVo["jsonResponse"] as System.Collections.Hashtable;
		string response = jsonResponse["response"] as string;
		if (response == "success") {
			self.closeLoadingSpinner();
			var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent(Localization.getString("TXT_LABEL_PICKGIFTSUCCESS"));
		} else {
			
			self.closeLoadingSpinner();
			int status = UnityScript.Lang.UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
			string errMsg = string.Empty;
			bool withIcon = false; 
			// Codes 8000 to 8003 share one message, and any unlisted code uses the connection
			// error text with the icon shown.
			switch (status) {
				case 8000: 
				case 8001: 
				case 8002: 
				case 8003: 
				errMsg = Localization.getString("TXT_GIFTERROR_NOTEXIST");
				break;
				case 8004: 
				errMsg = Localization.getString("TXT_GIFTERROR_RECEIVED");
				break;
				case 8100: 
				errMsg = Localization.getString("TXT_GIFTERROR_CODENOTEXIST");
				break;
				case 8101: 
				errMsg = Localization.getString("TXT_GIFTERROR_CODEHASBEENUSED");
				break;
				case 8102: 
				errMsg = Localization.getString("TXT_GIFTERROR_GIFTWICE");
				break;
				case 8104: 
				errMsg = Localization.getString("TXT_GIFTERROR_YOUHAVEUSEDGIFTCODE");
				break;
				case 8105:
				errMsg = Localization.getString("TXT_GIFTERROR_HASEXPIRED");
				break;
				default:
				errMsg = Localization.getString("TXT_LABEL_CONNERROR");
				withIcon = true;
				break;
			} 
			// 8103 falls into the default case above, but this branch overrides it with its own
			// ErrorPopup2 message. Every other code uses a closable ErrorPopup added to the UI
			// layer.
			if (status == 8103) {
				var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
				popup.showIcon(false);
				popup.setContent(Localization.getString("TXT_GIFTERROR_NOTREQUIREDLEVEL"));
			} else {
				ErrorPopup popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), errMsg, true);
				popup.showIcon(withIcon);
				popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				m_game.getUI().addElement(popup);
			}
			
			
		}
	}
	/// <summary>
	/// Runs the gift-pack tutorial at most once, on the first update where m_fte is still false.
	/// </summary>
	public override void update() {
		base.update();
		if(!m_fte){
			m_fte = true;
			if(TutorialController.isStatus(Tutorial.GiftPack)){
				TutorialController.run();
			}
		}
	}




	/// <summary>
	/// Binds the four tab buttons; tab indices 0 to 3 map to activity, achievement, task and
	/// purchase.
	/// </summary>
	void _addListener() {
		m_achievementButton.addClickCallback(new ButtonCallable(onShowAchievement));
		m_activityButton.addClickCallback(new ButtonCallable(onShowActivity));
		m_purchaseButton.addClickCallback(new ButtonCallable(onShowRecommend));
		m_taskButton.addClickCallback(new ButtonCallable(onShowTask));
	}
	protected virtual void toStore() {
		StoreScreen.s_fromScreen = FromScreen.AssistantScreen;
		m_game.handleMessage(0, GameState.GOTO_STORE);
	}
	/// <summary>
	/// Each onShow* handler resets all tabs, highlights the pressed one, sets the claim type, hides
	/// every module, then shows one list and restores its saved swipe size.
	/// </summary>
	protected virtual void onShowAchievement(UIButton p_button) {
		UserRewardScreen self = this;
		self.normalAllBtn();
		self.activeBtn(p_button);
		m_receiveRewardType = 1;
		self._setAllModuleUnsee();
		m_achievementTaskListTable.visible = true;
		m_achievementSwipArea.height = m_achievementOrgHeight;
		m_achievementSwipArea.width = m_achievementOrgWidth;
	}
	protected virtual void onShowActivity(UIButton p_button) {
		UserRewardScreen self = this;
		self.normalAllBtn();
		self.activeBtn(p_button);
		m_receiveRewardType = 2;
		self._setAllModuleUnsee();
		m_activityTaskListTable.visible = true;
		m_activitySwipArea.height = m_activityOrgHeight;
		m_activitySwipArea.width = m_activityOrgWidth;
	}
	protected virtual void onShowTask(UIButton p_button) {
		UserRewardScreen self = this;
		self.normalAllBtn();
		self.activeBtn(p_button);
		m_receiveRewardType = 3;
		self._setAllModuleUnsee();
		m_taskListTable.visible = true;
		m_taskSwipArea.height = m_taskOrgHeight;
		m_taskSwipArea.width = m_taskOrgWidth;
	}
	/// <summary>
	/// Does not change m_receiveRewardType; it asks the game to fetch recommendation data, and
	/// showRecommend later fills and reveals the panel.
	/// </summary>
	protected virtual void onShowRecommend(UIButton p_button) {
		UserRewardScreen self = this;
		self.normalAllBtn();
		self.activeBtn(p_button);
		self._setAllModuleUnsee();
		m_game.handleMessage(0, GameState.GET_RECOMMEND);
	}
	public virtual void showRecommend(System.Collections.Hashtable p_data) {
		m_recommend.parseData(p_data);
		m_purchaseRewardPanel.visible = true;
	}
	/// <summary>
	/// Tab buttons hold the highlight image at child 0 and the label at child 1.
	/// </summary>
	protected virtual void activeBtn(UIButton p_button) {
		UIImage img = p_button.getChildAt(0) as UIImage;
		UILabel lab = p_button.getChildAt(1)as UILabel;
		img.visible = true;
		lab.textColor = "0xFBF9C3";
	}
	protected virtual void normalAllBtn() {
		UserRewardScreen self = this;
		int i = 0;
		for (; i < MAX_TAB; i ++) {
			self.normalBtn(getView("tabActiveBtn" + i) as UIButton);
		}
		
	}
	protected virtual void normalBtn(UIButton p_button) {
		UIImage img = p_button.getChildAt(0) as UIImage;
		UILabel lab = p_button.getChildAt(1)as UILabel;
		img.visible = false;
		lab.textColor = "0xFFFFFF";
	}
	/// <summary>
	/// Saves the scroll position from refresh() before rebinding data and redrawing, then rolls
	/// back so the list does not jump to the top after a claim.
	/// </summary>
	protected void _refreshTable(UnityScript.Lang.Array p_data,UISwipeListVertical p_listTable) {
		float y = p_listTable.refresh();
		p_listTable.data = p_data;
		p_listTable.draw();
		p_listTable.rollTo(y);
	}
	/// <summary>
	/// Hides all three lists and the purchase panel, and zeroes all three swipe areas so the hidden
	/// lists take no input. The onShow* handlers undo this for one list.
	/// </summary>
	protected virtual void _setAllModuleUnsee() {
		UserRewardScreen self = this;
		m_achievementTaskListTable.visible = false;
		self._disableTable(m_activitySwipArea);
		m_activityTaskListTable.visible = false;
		self._disableTable(m_achievementSwipArea);
		m_purchaseRewardPanel.visible = false;
		m_taskListTable.visible = false;
		self._disableTable(m_taskSwipArea);
	}
	protected virtual void _disableTable(UISwipeArea p_swapArea) {
		p_swapArea.width = 0;
		p_swapArea.height = 0;
	}
	/// <summary>
	/// Sends the stadium message before disposing this screen.
	/// </summary>
	protected override void toLanding() {
		m_game.handleMessage(0,GameState.GOTO_STADIUM);
		dispose();
	}
	
	
	/// <summary>
	/// Sets the counters back to the old values and ticks them to the wallet's current values.
	/// Diamonds always tick; coins tick only when the amount changed.
	/// </summary>
	public virtual void _refreshBottom(int p_oldCoin,int p_oldDiamond) {
		
		Wallet wallet = m_game.user.wallet;
		if ( null != m_diamonds ) {
			m_diamonds.value = p_oldDiamond;
			m_diamonds.tickToValue(wallet.diamond);
		}
		if ( null != m_coins ) {
			m_coins.value = p_oldCoin;
			if(wallet.igc!=p_oldCoin){
				m_coins.tickToValue(wallet.igc);
			}
		}
	}
}
