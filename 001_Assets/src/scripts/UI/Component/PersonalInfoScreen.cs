/*
 * Builds several UI windows from layout files and fills them from game data. A personal info
 * screen shows stat labels, achievement rows with progress bars, and a card lineup. It draws the
 * local user's data when it is built, and drawOtherUserInfo draws another user's hashtable data
 * over it. A popup of moving text picks its layout and click behaviour from a static flag that its
 * dispose resets. A plain popup has a content label and a close button. An energy purchase popup
 * writes the price text, decides whether a purchase may go ahead, and can send the player to the
 * store. Each window calls parseFile before its setup code looks up views by name, so that order
 * must be kept.
 */
using UnityEngine;
#pragma warning disable 219
#pragma warning disable 414

using System.Collections;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Shows a player's team name, counters, achievements and lineup. The constructor draws the local
/// user, and drawOtherUserInfo can later draw another user's data into the same views.
/// </summary>
[System.Serializable]
public class PersonalInfoScreen : UIWindowWithBar
{
	private float m_originalY;
	private UIPageTable m_achievementTable;
	/// <summary>
	/// parseFile must run before _setupLocal, because _setupLocal gets every label and card view by
	/// its name from the parsed layout.
	/// </summary>
	public PersonalInfoScreen (GameMain p_game) : base(p_game)
	{
		PersonalInfoScreen self = this;
		this.parseFile("UIData/PersonalInfoScreen");
		this.name = "PersonalInfoScreen";
		self._setupLocal();
		self._addListener();
	}

	/// <summary>
	/// Reads the local user's personalInfo table. Nothing is drawn at all, not even achievements or
	/// the lineup, unless "playerInfoVo" is non-null. Each stat label is set only when its key is
	/// present, so a missing key leaves the layout's own text on that label.
	/// </summary>
	private void _setupLocal ()
	{
		PersonalInfoScreen self = this;
		Hashtable info = this.m_game.user.personalInfo;
		if (!RuntimeServices.EqualityOperator(info[(object)"playerInfoVo"], null))
		{
			object playerInfoObj;
			// The value may not already be a Hashtable, in which case Coerce converts it before
			// the cast below.
			if (info[(object)"playerInfoVo"] is Hashtable)
			{
				playerInfoObj = info[(object)"playerInfoVo"];
			}
			else
			{
				playerInfoObj = RuntimeServices.Coerce(info[(object)"playerInfoVo"], typeof(Hashtable));
			}
			Hashtable playerInfo = (Hashtable)playerInfoObj;
			if (playerInfo.ContainsKey((object)"teamName"))
			{
				UILabel nameLabel = this.getView("playerNameLabel") as UILabel;
				object teamNameObj;
				if (playerInfo[(object)"teamName"] is string)
				{
					teamNameObj = playerInfo[(object)"teamName"];
				}
				else
				{
					teamNameObj = RuntimeServices.Coerce(playerInfo[(object)"teamName"], typeof(string));
				}
				nameLabel.text = (string)teamNameObj;
			}
			if (playerInfo.ContainsKey((object)"cupNum"))
			{
				(this.getView("cupNumLabel") as UILabel).text = playerInfo[(object)"cupNum"].ToString();
			}
			if (playerInfo.ContainsKey((object)"offensiveVictory"))
			{
				(this.getView("offensiveVictoryLabel") as UILabel).text = playerInfo[(object)"offensiveVictory"].ToString();
			}
			if (playerInfo.ContainsKey((object)"deffensiveVictory"))
			{
				(this.getView("dffensiveVictoryLabel") as UILabel).text = playerInfo[(object)"deffensiveVictory"].ToString();
			}
			if (playerInfo.ContainsKey((object)"recentSupport"))
			{
				(this.getView("recentSupportLabel") as UILabel).text = playerInfo[(object)"recentSupport"].ToString();
			}
			if (playerInfo.ContainsKey((object)"recentForHelp"))
			{
				(this.getView("recentForHelpLabel") as UILabel).text = playerInfo[(object)"recentForHelp"].ToString();
			}
			// When "achievementVos" is null, an empty array is passed, so the drawing loop runs
			// zero times and no rows are added.
			if (!RuntimeServices.EqualityOperator(info[(object)"achievementVos"], null))
			{
				self._drawAchievementlement((UnityScript.Lang.Array)(info[(object)"achievementVos"] as ArrayList).ToArray());
			}
			else
			{
				self._drawAchievementlement(new UnityScript.Lang.Array());
			}
			// The lineup comes from the local deck's sortedLineup, not from the personalInfo
			// table.
			self._drawLineuplement(((User)this.m_game.user).deck.sortedLineup);
		}
	}

	/// <summary>
	/// For each achievement hashtable, parses another AchievementButton row into paneroot and then
	/// fills that row's name, progress and description views by their fixed names. Keys that are
	/// missing leave the template text in place.
	/// </summary>
	private void _drawAchievementlement (UnityScript.Lang.Array p_achievements)
	{
		UIContainer paneRoot = this.getView("paneroot") as UIContainer;
		for (int i = 0; i < p_achievements.length; i++)
		{
			Hashtable achievement = p_achievements[i] as Hashtable;
			paneRoot.parseFile("UIData/AchievementButton");
			UIButton msgItem = paneRoot.getView("msgItem") as UIButton;
			msgItem.x = (float)50;
			// Rows sit 110 units apart, starting at 100, so indexes 0, 1 and 2 land at y 100, 210
			// and 320.
			msgItem.y = (float)(i * 110 + 100);
			if (achievement.ContainsKey((object)"achievementName"))
			{
				UILabel nameLabel = paneRoot.getView("achievementNameLabel") as UILabel;
				object nameObj;
				if (achievement[(object)"achievementName"] is string)
				{
					nameObj = achievement[(object)"achievementName"];
				}
				else
				{
					nameObj = RuntimeServices.Coerce(achievement[(object)"achievementName"], typeof(string));
				}
				nameLabel.text = (string)nameObj;
			}
			if (achievement.ContainsKey((object)"times") && achievement.ContainsKey((object)"requiredTimes"))
			{
				(paneRoot.getView("rateLabel") as UILabel).text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(achievement[(object)"times"], "/"), achievement[(object)"requiredTimes"]);
				UIImage rateFill = paneRoot.getView("rateFill") as UIImage;
				// Progress is times divided by requiredTimes, capped at 1. For example, times 3
				// and requiredTimes 5 give 0.6, so a fill 200 wide shrinks to 120. Times 7 and
				// requiredTimes 5 give 1.4, which is clamped to 1 and leaves the full width.
				float rate = UnityBuiltins.parseInt(achievement[(object)"times"].ToString()) * 1f / (UnityBuiltins.parseInt(achievement[(object)"requiredTimes"].ToString()) * 1f);
				rate = (rate <= 1 ? rate : 1f);
				rateFill.width *= rate;
				// Moves the fill left by its new width after it has been scaled.
				rateFill.x -= rateFill.width;
			}
			if (achievement.ContainsKey((object)"description"))
			{
				UILabel descLabel = paneRoot.getView("descLabel") as UILabel;
				object descObj;
				if (achievement[(object)"description"] is string)
				{
					descObj = achievement[(object)"description"];
				}
				else
				{
					descObj = RuntimeServices.Coerce(achievement[(object)"description"], typeof(string));
				}
				descLabel.text = (string)descObj;
			}
			if (achievement.ContainsKey((object)"showProcess"))
			{
				int showProcess = UnityBuiltins.parseInt(achievement[(object)"showProcess"].ToString());
				// Only a showProcess of 0 hides the rate bar; any other value leaves the bar
				// visible.
				if (showProcess == 0)
				{
					(paneRoot.getView("rateBar") as UIImage).visible = false;
				}
			}
		}
	}

	/// <summary>
	/// The loop index i runs from 1 so that it can name the views "cardBackground1",
	/// "cardBackground2" and so on, while element i-1 supplies the card. Every index needs a
	/// matching view, because the result of getView is used without a null check.
	/// </summary>
	private void _drawLineuplement (UnityScript.Lang.Array p_lineups)
	{
		PlayerCard card = null;
		UICardV2 cardView = null;
		for (int i = 1; i <= p_lineups.length; i++)
		{
			card = p_lineups[i - 1] as PlayerCard;
			cardView = this.getView(RuntimeServices.op_Addition("cardBackground", i)) as UICardV2;
			cardView.assignCard(card);
		}
	}

	/// <summary>
	/// Works like _setupLocal but takes the data as a parameter. The lineup is built from the raw
	/// card hashtables in userCardVo.playerCardVos rather than from a deck.
	/// </summary>
	public virtual void drawOtherUserInfo (Hashtable p_otherUserInfo)
	{
		PersonalInfoScreen self = this;
		Hashtable info = p_otherUserInfo;
		if (!RuntimeServices.EqualityOperator(info[(object)"playerInfoVo"], null))
		{
			object playerInfoObj;
			if (info[(object)"playerInfoVo"] is Hashtable)
			{
				playerInfoObj = info[(object)"playerInfoVo"];
			}
			else
			{
				playerInfoObj = RuntimeServices.Coerce(info[(object)"playerInfoVo"], typeof(Hashtable));
			}
			Hashtable playerInfo = (Hashtable)playerInfoObj;
			if (playerInfo.ContainsKey((object)"teamName"))
			{
				UILabel nameLabel = this.getView("playerNameLabel") as UILabel;
				object teamNameObj;
				if (playerInfo[(object)"teamName"] is string)
				{
					teamNameObj = playerInfo[(object)"teamName"];
				}
				else
				{
					teamNameObj = RuntimeServices.Coerce(playerInfo[(object)"teamName"], typeof(string));
				}
				nameLabel.text = (string)teamNameObj;
			}
			if (playerInfo.ContainsKey((object)"cupNum"))
			{
				(this.getView("cupNumLabel") as UILabel).text = playerInfo[(object)"cupNum"].ToString();
			}
			if (playerInfo.ContainsKey((object)"offensiveVictory"))
			{
				(this.getView("offensiveVictoryLabel") as UILabel).text = playerInfo[(object)"offensiveVictory"].ToString();
			}
			if (playerInfo.ContainsKey((object)"deffensiveVictory"))
			{
				(this.getView("dffensiveVictoryLabel") as UILabel).text = playerInfo[(object)"deffensiveVictory"].ToString();
			}
			if (playerInfo.ContainsKey((object)"recentSupport"))
			{
				(this.getView("recentSupportLabel") as UILabel).text = playerInfo[(object)"recentSupport"].ToString();
			}
			if (playerInfo.ContainsKey((object)"recentForHelp"))
			{
				(this.getView("recentForHelpLabel") as UILabel).text = playerInfo[(object)"recentForHelp"].ToString();
			}
			if (!RuntimeServices.EqualityOperator(info[(object)"achievementVos"], null))
			{
				self._drawAchievementlement((UnityScript.Lang.Array)(info[(object)"achievementVos"] as ArrayList).ToArray());
			}
			else
			{
				self._drawAchievementlement(new UnityScript.Lang.Array());
			}
			// When userCardVo or its playerCardVos is missing, the card views keep whatever lineup
			// was drawn at construction.
			if (!RuntimeServices.EqualityOperator(info[(object)"userCardVo"], null))
			{
				Hashtable userCardVo = info[(object)"userCardVo"] as Hashtable;
				if (!RuntimeServices.EqualityOperator(userCardVo[(object)"playerCardVos"], null))
				{
					self._drawOtherLineuplement((UnityScript.Lang.Array)(userCardVo[(object)"playerCardVos"] as ArrayList).ToArray());
				}
			}
		}
		// Runs on every call, whatever the data, and shifts the window by s_fixedX divided by
		// s_screenXFactor.
		this.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
	}

	private void _drawOtherLineuplement (UnityScript.Lang.Array p_lineups)
	{
		// A single PlayerCard instance is reloaded from each vo through assignVo and then handed
		// to each card view in turn.
		PlayerCard card = new PlayerCard();
		UICardV2 cardView = null;
		Hashtable cardVo = null;
		for (int i = 1; i <= p_lineups.length; i++)
		{
			cardVo = p_lineups[i - 1] as Hashtable;
			card.assignVo(cardVo);
			cardView = this.getView(RuntimeServices.op_Addition("cardBackground", i)) as UICardV2;
			cardView.assignCard(card);
		}
	}

	/// <summary>
	/// Registers a return callback that disposes the screen, passing true.
	/// </summary>
	public virtual void changeBack ()
	{
		this.addReturnCallback((ICallable)new CallableAction(() => this.dispose(true)));
	}

	private void _addListener ()
	{
	}

	/// <summary>
	/// Keeps the swipe pane's y at or below 0. A y of 15 is reset to 0, while a y of -300 is left
	/// as it is.
	/// </summary>
	public override void update ()
	{
		base.update();
		UISwipePane swipePane = this.getView("swipepane") as UISwipePane;
		if (!(swipePane.pane.y < 0))
		{
			swipePane.pane.y = (float)0;
		}
	}

}
/// <summary>
/// A popup of moving text whose layout, click handling and stop behaviour all depend on
/// s_textStopAtMiddle. The flag must be set before construction.
/// </summary>
[System.Serializable]
public class AnimationWordsPopup : UIWindow
{
	private GameMain m_game;
	private UIButton m_screenBG;
	private ICallable m_closeCallback;
	private UIButton m_startBtn;
	private UIButton m_tourailBtn;
	private UILabel m_dynamicLabel;
	/// <summary>
	/// Static, so it is shared by every instance. dispose and the static constructor both set it
	/// back to false, so each new popup uses the ThanksWordsPopup layout unless the flag is set
	/// again first.
	/// </summary>
	[NonSerialized]
	public static bool s_textStopAtMiddle = false;

	public AnimationWordsPopup (GameMain p_game)
	{
		AnimationWordsPopup self = this;
		this.m_game = p_game;
		// The flag set to true loads the AnimationWordsPopup layout, and false loads
		// ThanksWordsPopup.
		string fileName = (AnimationWordsPopup.s_textStopAtMiddle ? "UIData/AnimationWordsPopup" : "UIData/ThanksWordsPopup");
		this.parseFile(fileName);
		this.name = "animationWordsPopup";
		self._setupLocal();
		this._addListener();
	}

	/// <summary>
	/// Caches m_dynamicLabel for use by update and goToEndAndStop.
	/// </summary>
	private void _setupLocal ()
	{
		this.m_startBtn = this.getView("startGameBtn") as UIButton;
		this.m_tourailBtn = this.getView("tourialBtn") as UIButton;
		this.m_dynamicLabel = this.getView("dynamicLabel") as UILabel;
	}

	/// <summary>
	/// In stop mode a background click jumps the text to its end and keeps the popup open.
	/// Otherwise the background and every radio button in the grid close the popup. Those buttons
	/// are named "radiobuttonBG.i,j", so i=0 and j=2 give "radiobuttonBG.0,2", and the loops cover
	/// numHitTargets × numItems of them.
	/// </summary>
	protected virtual void _addListener ()
	{
		UIButton background = this.getView("background") as UIButton;
		UISwipeListVertical lines = null;
		if (AnimationWordsPopup.s_textStopAtMiddle)
		{
			background.addClickCallback((ICallable)new CallableAction(this.goToEndAndStop));
		}
		else
		{
			background.addClickCallback((ICallable)new CallableAction(this.dispose));
			lines = this.getView("lines") as UISwipeListVertical;
			for (int i = 0; i < lines.numHitTargets; i++)
			{
				for (int j = 0; j < lines.numItems; j++)
				{
					(lines.getView(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("radiobuttonBG.", i), ","), j)) as UIRadioButton).addClickCallback((ICallable)new CallableAction(this.dispose));
				}
			}
		}
	}

	public override void update ()
	{
		base.update();
		// In stop mode, once the label's y has reached -680 or less, its movement is halted.
		if (AnimationWordsPopup.s_textStopAtMiddle && !((this.getView("dynamicLabel") as UILabel).y > -680))
		{
			this.m_dynamicLabel.moveSpeed = (float)0;
		}
	}

	/// <summary>
	/// Stores a single callback; calling this again replaces the previous one.
	/// </summary>
	public virtual void addCloseCallback (ICallable p_function)
	{
		this.m_closeCallback = p_function;
	}

	public virtual void goToEndAndStop ()
	{
		// Uses the same -680 position at which update stops the label, so jumping ahead and
		// scrolling normally end in the same place.
		this.m_dynamicLabel.y = (float)-680;
		this.m_dynamicLabel.moveSpeed = (float)0;
	}

	/// <summary>
	/// Runs the base dispose first, then calls the close callback once and clears it. Finally it
	/// resets the static flag so the next popup starts in thanks mode.
	/// </summary>
	public override void dispose ()
	{
		base.dispose(true, true);
		if (!RuntimeServices.EqualityOperator(this.m_closeCallback, null))
		{
			this.m_closeCallback.Call(new object[0]);
		}
		this.m_closeCallback = null;
		this.m_screenBG = null;
		AnimationWordsPopup.s_textStopAtMiddle = false;
	}

	static AnimationWordsPopup ()
	{
		AnimationWordsPopup.s_textStopAtMiddle = false;
	}

}
/// <summary>
/// A popup with a content label and one close button, which disposes the popup by default.
/// </summary>
[System.Serializable]
public class BasePopup : UIWindow
{
	protected GameMain m_game;
	protected UIButton m_closeButton;
	protected UILabel m_closeLabel;
	protected UIImageLabel m_contentLabel;
	protected bool m_showIcon = true;
	public BasePopup (GameMain p_game)
	{
		this.m_game = p_game;
		this.parseFile("UIData/BasePopup");
		this._setupLocal();
	}

	/// <summary>
	/// The background gets a click handler that does nothing, so clicking it neither closes the
	/// popup nor takes any action.
	/// </summary>
	protected virtual void _setupLocal ()
	{
		(this.getView("background") as UIButton).addClickCallback((ICallable)new CallableAction(this.doNothing));
		this.m_contentLabel = this.getView("contentLabel") as UIImageLabel;
		this.m_closeButton = this.getView("closeButton") as UIButton;
		this.m_closeButton.addClickCallback((ICallable)new CallableAction(this.dispose));
		this.m_closeLabel = this.getView("closeLabel") as UILabel;
	}

	public virtual void setContent (string content)
	{
		this.m_contentLabel.text = content;
	}

	public virtual void setButton (string buttonText)
	{
		this.m_closeLabel.text = buttonText;
	}

	public virtual void setButtonText (string text)
	{
		this.setButton(text);
	}

	/// <summary>
	/// wipeCallbacks also removes the default dispose handler, so dispose is added back after
	/// p_callback. Calling this twice keeps only the latest callback.
	/// </summary>
	public virtual void addCallback (ICallable p_callback)
	{
		this.m_closeButton.wipeCallbacks();
		this.m_closeButton.addClickCallback(p_callback);
		this.m_closeButton.addClickCallback((ICallable)new CallableAction(this.dispose));
	}

	public virtual void showIcon (bool p_showIcon)
	{
		this.m_contentLabel.showIcon(p_showIcon);
	}

	protected virtual void doNothing ()
	{
	}

	/// <summary>
	/// After this the cached views are null, so setContent, setButton and showIcon must not be
	/// called again.
	/// </summary>
	public override void dispose ()
	{
		base.dispose(true, true);
		this.m_game = null;
		this.m_closeButton = null;
		this.m_closeLabel = null;
		this.m_contentLabel = null;
	}

}
/// <summary>
/// Offers a paid energy refill. It shows the refill amount, the price and the purchases left, and
/// sends the player to the diamond store when a purchase cannot go ahead.
/// </summary>
[System.Serializable]
public class BuyEnergyPopup : UIEADBarWindow
{
	public bool isToLanding = false;
	/// <summary>
	/// Values listed in the VIP text: index k is shown as VIP level k+1.
	/// </summary>
	private UnityScript.Lang.Array m_vipCanBuy;
	/// <summary>
	/// Blocks repeated buy clicks. buyEngergy clears it, and refreshWindow, toBuyDiamond or a
	/// rejected attempt set it again.
	/// </summary>
	private bool m_clickable = true;
	public BuyEnergyPopup (GameMain p_game) : base(p_game)
	{
		BuyEnergyPopup self = this;
		this.m_vipCanBuy = new UnityScript.Lang.Array(2, 3, 4, 5, 6, 7, 8, 9);
		this.m_clickable = true;
		this.parseFile("UIData/BuyEnergyPopup");
		this.name = "BuyEnergyPopup";
		self._setupLocal();
	}

	private void _setupLocal ()
	{
		this.m_clickable = true;
		base.addCoinsAndDiamonds();
		UILabel energyLabel = this.getView("energyLabel") as UILabel;
		UILabel buyEnergyLabel = this.getView("buyEnergyLabel") as UILabel;
		UIButton buyEnergyBtn = this.getView("buyEnergyBtn") as UIButton;
		UIButton buyDiamondBtn = this.getView("buyDiamondBtn") as UIButton;
		UILabel descriptionLabel = this.getView("discriptionLabel") as UILabel;
		UILabel descriptionLabel1 = this.getView("discriptionLabel1") as UILabel;
		UILabel vipCanBuyLabel = this.getView("VIPCanBuyLabel") as UILabel;
		UIImage activityImage = this.getView("activity") as UIImage;
		energyLabel.text = this.m_game.user.recoverEnergy.ToString();
		buyEnergyLabel.text = this.m_game.user.energyPrice.ToString();
		string highlightStart = "<b><color=#F1B803> ";
		string highlightEnd = " </color></b>";
		// Joins four localized pieces with three highlighted values between them: purchases left,
		// energy price and recovered energy.
		descriptionLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_DISCRIPTION"), highlightStart), this.m_game.user.canPurchaseEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION2")), highlightStart), this.m_game.user.energyPrice), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION3")), highlightStart), this.m_game.user.recoverEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION4"));
		string vipText = string.Empty;
		int vipLevel;
		// Writes one line per entry, so level 1 is paired with 2 and level 8 with 9, giving eight
		// lines in all.
		for (vipLevel = 0; vipLevel < this.m_vipCanBuy.length; vipLevel++)
		{
			vipText = RuntimeServices.op_Addition(vipText, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(vipLevel + 1, Localization.getString("TXT_LABEL_VIP_CANBUYTIMES")), this.m_vipCanBuy[vipLevel]), Localization.getString("TXT_LABEL_VIP_CANBUYTIMES2")), "\n"));
		}
		vipCanBuyLabel.text = vipText;
		buyEnergyBtn.addClickCallback((ICallable)new CallableButtonAction(this.buyEngergy));
		buyDiamondBtn.addClickCallback((ICallable)new CallableAction(this.toBuyDiamond));
		// With no purchases left, the text is shortened and a different ending is used when vipLv
		// is 8 or more. The buy button is turned gray and its callbacks are wiped, so clicking it
		// does nothing.
		if (this.m_game.user.canPurchaseEnergy < 1)
		{
			descriptionLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_DISCRIPTION"), highlightStart), this.m_game.user.canPurchaseEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION5"));
			if (this.m_game.user.vipLv >= 8)
			{
				descriptionLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_DISCRIPTION"), highlightStart), this.m_game.user.canPurchaseEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION6"));
			}
			buyEnergyBtn.normalState = "Mission/V2/btn_gray";
			buyEnergyBtn.overState = "Mission/V2/btn_gray";
			buyEnergyBtn.downState = "Mission/V2/btn_gray";
			buyEnergyBtn.wipeCallbacks();
		}
		Wallet wallet = ((User)this.m_game.user).wallet;
		if (!RuntimeServices.EqualityOperator(null, this.m_diamonds))
		{
			this.m_diamonds.value = (object)wallet.diamond;
			this.m_diamonds.tickToValue(wallet.diamond);
		}
		if (!RuntimeServices.EqualityOperator(null, this.m_coins))
		{
			this.m_coins.value = (object)wallet.igc;
		}
		// During the activity the image is shown and both description labels move down by 40.
		if (((User)this.m_game.user).isInActivity(1))
		{
			activityImage.visible = true;
			descriptionLabel.y = (float)40;
			descriptionLabel1.y = (float)105;
		}
		else
		{
			activityImage.visible = false;
			descriptionLabel.y = (float)0;
			descriptionLabel1.y = (float)65;
		}
		// Back closes the popup. The close callback goes through toLanding, which only leaves for
		// the landing screen when isToLanding is set.
		this.addReturnCallback((ICallable)new CallableAction(this.close));
		this.addCloseCallback((ICallable)new CallableAction(this.toLanding));
		this.clickScreenReturn = (object)true;
	}

	/// <summary>
	/// Checks the conditions in order. With a purchase left and enough diamonds, it buys through
	/// costDiamond with store item id 0 and leaves m_clickable false until refreshWindow runs.
	/// Otherwise it opens screen 8 as a confirm popup that explains the missing condition, offers
	/// the store, and turns clicks back on.
	/// </summary>
	private void buyEngergy (UIButton p_button)
	{
		if (!this.m_clickable)
		{
			return;
		}
		this.m_clickable = false;
		ConfirmPopup confirmPopup = null;
		if (this.m_game.user.canPurchaseEnergy >= 1 && ((User)this.m_game.user).wallet.diamond >= this.m_game.user.energyPrice)
		{
			PurchaseUtil purchaseUtil = new PurchaseUtil(this.m_game);
			StoreItemVo storeItem = new StoreItemVo();
			storeItem.storeItemId = 0L;
			purchaseUtil.costDiamond(storeItem);
			return;
		}
		if (this.m_game.user.canPurchaseEnergy < 1)
		{
			confirmPopup = this.m_game.getUI().showScreenOver(8) as ConfirmPopup;
			confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_LABEL_NO_BUY_ENERGY_TIME"));
			confirmPopup.setButtonText(Localization.getString("TXT_BUTTON_BUYDIAMOND"), Localization.getString("TXT_BUTTON_CANCEL"));
			confirmPopup.addCallback((ICallable)new CallableAction(this.toBuyDiamond));
			this.m_clickable = true;
			return;
		}
		if (((User)this.m_game.user).wallet.diamond < this.m_game.user.energyPrice)
		{
			confirmPopup = this.m_game.getUI().showScreenOver(8) as ConfirmPopup;
			confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_LABEL_LACKDIAMOND"));
			confirmPopup.setButtonText(Localization.getString("TXT_BUTTON_BUYDIAMOND"), Localization.getString("TXT_BUTTON_CANCEL"));
			confirmPopup.addCallback((ICallable)new CallableAction(this.toBuyDiamond));
			this.m_clickable = true;
		}
	}

	/// <summary>
	/// Animates the diamond counter from oldDiamond to the wallet's current value: for example, 100
	/// down to 80 after a price of 20. It also turns clicks back on and rewrites the labels from
	/// the user's current values.
	/// </summary>
	public virtual void refreshWindow (int oldDiamond)
	{
		this.m_clickable = true;
		UILabel energyLabel = this.getView("energyLabel") as UILabel;
		UILabel buyEnergyLabel = this.getView("buyEnergyLabel") as UILabel;
		UILabel descriptionLabel = this.getView("discriptionLabel") as UILabel;
		UIButton buyEnergyBtn = this.getView("buyEnergyBtn") as UIButton;
		Wallet wallet = ((User)this.m_game.user).wallet;
		if (!RuntimeServices.EqualityOperator(null, this.m_diamonds))
		{
			this.m_diamonds.value = (object)oldDiamond;
			this.m_diamonds.tickToValue(wallet.diamond);
		}
		if (!RuntimeServices.EqualityOperator(null, this.m_coins))
		{
			this.m_coins.value = (object)wallet.igc;
		}
		energyLabel.text = this.m_game.user.recoverEnergy.ToString();
		buyEnergyLabel.text = this.m_game.user.energyPrice.ToString();
		string highlightStart = "<b><color=#F1B803> ";
		string highlightEnd = " </color></b>";
		descriptionLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_DISCRIPTION"), highlightStart), this.m_game.user.canPurchaseEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION2")), highlightStart), this.m_game.user.energyPrice), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION3")), highlightStart), this.m_game.user.recoverEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION4"));
		if (this.m_game.user.canPurchaseEnergy < 1)
		{
			descriptionLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_DISCRIPTION"), highlightStart), this.m_game.user.canPurchaseEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION5"));
			if (this.m_game.user.vipLv >= 8)
			{
				descriptionLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_DISCRIPTION"), highlightStart), this.m_game.user.canPurchaseEnergy), highlightEnd), Localization.getString("TXT_LABEL_DISCRIPTION6"));
			}
			buyEnergyBtn.normalState = "Mission/V2/btn_gray";
			buyEnergyBtn.overState = "Mission/V2/btn_gray";
			buyEnergyBtn.downState = "Mission/V2/btn_gray";
			buyEnergyBtn.wipeCallbacks();
		}
	}

	/// <summary>
	/// Clears the shared BaseService.apiData before setting storeCategory 10, so values left over
	/// from earlier calls are not carried into the store request. It records this popup as the
	/// origin, asks for GOTO_STORE, wipes the over layer and disposes.
	/// </summary>
	private void toBuyDiamond ()
	{
		this.m_clickable = true;
		BaseService.apiData.Clear();
		BaseService.apiData[(object)"storeCategory"] = (object)10;
		StoreScreen.s_fromScreen = FromScreen.BuyEnergyPopup;
		this.m_game.handleMessage(0, GameState.GOTO_STORE);
		UILayer uiLayer = this.m_game.getUI();
		uiLayer.wipeOver();
		this.dispose();
	}

	public virtual void close ()
	{
		this.dispose();
	}

	/// <summary>
	/// Fetches the UI layer before base.toLanding so the over layer can still be wiped afterwards.
	/// When isToLanding is false, the popup only disposes itself.
	/// </summary>
	protected override void toLanding ()
	{
		if (this.isToLanding)
		{
			if (null != this.m_game)
			{
				UILayer uiLayer = this.m_game.getUI();
				base.toLanding();
				uiLayer.wipeOver();
			}
		}
		else
		{
			this.dispose();
		}
	}

	public override void dispose ()
	{
		base.dispose();
	}

}

/// <summary>
/// Wraps an Action&lt;UIButton&gt; as an ICallable. The first argument is passed on as the button,
/// or null when there are no arguments or the first is not a UIButton, and Call always returns
/// null.
/// </summary>
internal class CallableButtonAction : ICallable
{
	private readonly Action<UIButton> m_action;

	public CallableButtonAction (Action<UIButton> p_action)
	{
		this.m_action = p_action;
	}

	public object Call (object[] args)
	{
		UIButton button = (args != null && args.Length > 0) ? args[0] as UIButton : null;
		this.m_action(button);
		return null;
	}
}
