/*
 * Runs the mystery-card appraisal screen: the player pays a fixed coin price, optionally spends a
 * wish point, and the server reveals a reward. The constructor builds the layout and wires the
 * buttons. clickAppraise checks coins and the remaining card count, then calls openMysteriousCard;
 * onCallOpenFinish updates the wallet, wish, deck and card count from the reply and switches to
 * the result view. Which widgets show depends on m_isAppraiseFinish and m_withWish, and
 * setPageElement re-applies both after every change. Tapping the result background resets the
 * screen so the next card can be appraised.
 */
namespace Assets.Scripts.Com.Talverel.Fanta.Card.UI
{
	using System.Collections;
	using System;
	using UnityScript.Lang;
	using Boo.Lang;

	[System.Serializable]
	public class CardAppraiseScreen : UIEADBarWindow
	{
		private LoadingScreen m_loadScreen;
		
		[System.NonSerialized]
		public static string s_mysteriousCardInfo;
		
		private bool m_withWish;
		
		private bool m_isAppraiseFinish;
		
		private UIImage m_checkBoxYes;
		
		private UIButton m_wishBtn;
		
		private UIButton m_appraiseBtn;
		
		private UILabel m_moneyLabel;
		
		private UILabel m_timesLabel;
		
		private UIButton m_cardBtn;
		
		private UIImage m_rewardImage;
		
		private UILabel m_appraiseResultLabel;
		
		private UILabel m_rewardNumLabel;
		
		private UIButton m_contentBG;
		
		private UICardV2 m_card;
		
		/// <summary>
		/// Coins charged per appraisal; clickAppraise checks it against the wallet and
		/// onCallOpenFinish subtracts it after a successful reply.
		/// </summary>
		private int m_appraisePrice = 2000;
		
		/// <summary>
		/// Share text for the last reward, for example "Coins" + "x " + 500; it is null until an
		/// appraisal succeeds, and onShare's String.Replace then removes the {reward} placeholder.
		/// </summary>
		private String m_rewardContent;
		
		private UIButton m_shareButton;
		
		public CardAppraiseScreen(GameMain p_game) : base(p_game)
		{
			base.showPolish = false;
			parseFile("UIData/CardAppraiseScreen");
			name = "CardAppraiseScreen";
			_setupLocal();
		}
		
		private void _setupLocal()
		{
			// The bar's diamond counter is reused to show the user's wish count, so its icon is
			// swapped and nudged down 6 units.
			addCoinsAndDiamonds();
			UIImage diamondIcon = m_barWrap.findChildBy("diamondIcon") as UIImage;
			diamondIcon.image = "Fans/blessIcon";
			diamondIcon.y = diamondIcon.y + 6;
			Wallet wallet = m_game.user.wallet;
			if (null != m_diamonds)
			{
				m_diamonds.value = m_game.user.wish;
				m_diamonds.tickToValue((int)(m_game.user.wish));
			}
			if (null != m_coins)
			{
				m_coins.value = wallet.igc;
			}
			m_checkBoxYes = getView("checkBoxYes") as UIImage;
			m_wishBtn = getView("wishBtn") as UIButton;
			m_appraiseBtn = getView("appraiseBtn") as UIButton;
			m_moneyLabel = getView("moneyLabel") as UILabel;
			m_timesLabel = getView("timesLabel") as UILabel;
			m_cardBtn = getView("cardBtn") as UIButton;
			m_rewardImage = getView("rewardImage") as UIImage;
			m_appraiseResultLabel = getView("appraiseResultLabel") as UILabel;
			m_rewardNumLabel = getView("rewardNumLabel") as UILabel;
			m_contentBG = getView("contentBG") as UIButton;
			m_card = getView("card") as UICardV2;
			m_shareButton = getView("shareButton") as UIButton;
			setPageElement();
			m_appraiseBtn.addClickCallback(new ButtonCallable(this.clickAppraise));
			m_shareButton.addClickCallback(new ButtonCallable(this.onShare));
			addReturnCallback(new ActionCallback(this.toCardContorl));
		}
		
		private void setPageElement()
		{
			// Runs on every state change, so the wish checkbox is cleared whenever the user has
			// wishes left, and clickWish must set it again.
			if (m_game.user.wish > 0)
			{
				m_withWish = false;
			}
			m_checkBoxYes.visible = m_withWish;
			m_wishBtn.wipeCallbacks();
			m_wishBtn.addClickCallback(new ButtonCallable(this.clickWish));
			m_cardBtn.visible = !m_isAppraiseFinish;
			m_appraiseBtn.visible = !m_isAppraiseFinish;
			m_wishBtn.visible = !m_isAppraiseFinish;
			m_rewardImage.visible = m_isAppraiseFinish;
			m_appraiseResultLabel.visible = m_isAppraiseFinish;
			m_card.visible = m_isAppraiseFinish;
			m_timesLabel.text = s_mysteriousCardInfo;
			// The background only closes the result view, so its callback is attached only while a
			// result is shown; wiping first stops callbacks from piling up across calls.
			if (m_isAppraiseFinish)
			{
				m_contentBG.wipeCallbacks();
				m_contentBG.addClickCallback(new ButtonCallable(this.clickSure));
			}
			else
			{
				m_contentBG.wipeCallbacks();
			}
		}
		
		private void onShare(UIButton p_button)
		{
			String msg = Localization.getString("TXT_SHARE_APPRAISE") + Localization.getString("TXT_LABEL_COMMONSHARE");
			msg = msg.Replace("{teamName}", m_game.user.teamVo.teamName);
			msg = msg.Replace("{reward}", m_rewardContent);
			m_game.onShare(msg);
		}
		
		private void clickAppraise(UIButton p_button)
		{
			int userTotalIGC = ((User)m_game.user).wallet.igc;
			ErrorPopup errorPop = null;
			// Checked in this order: a player with fewer than 2000 coins gets the no-coins message
			// even when no cards remain.
			if (m_appraisePrice > userTotalIGC)
			{
				m_game.handleMessage(0, GameState.ERROR_NOCOINS);
			}
			else if (s_mysteriousCardInfo == "0")
			{
				errorPop = (ErrorPopup)(m_game.getUI().findOverScreenByName("errorPopup"));
				if (null == errorPop)
				{
					errorPop = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NO_MYSTERIOUS_CARD"), true);
				}
				errorPop.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				errorPop.showIcon(false);
				m_game.getUI().overLayer.addElement(errorPop);
			}
			else
			{
				Hashtable parameters = new Hashtable();
				parameters["userId"] = m_game.user.userId;
				parameters["isBlessing"] = m_withWish.ToString();
				showLoadingSpinner();
				// The spinner stays up until onCallOpenFinish closes it.
				ServiceLayer.getService().openMysteriousCard(parameters, new StringCallback(this.onCallOpenFinish));
			}
		}
		
		private void onCallOpenFinish(String p_string)
		{
			closeLoadingSpinner();
			Hashtable callBackResult = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
			Hashtable response = callBackResult["jsonResponse"] as Hashtable;
			Hashtable resultData = response["response"] as Hashtable;
			int statusCode = UnityScript.Lang.UnityBuiltins.parseInt(response["statusCode"].ToString());
			int oldCoin;
			int oldDiamond;
			String reward;
			int rewardNum;
			String rewardContent;
			int boosts;
			int coins;
			int diamonds;
			UserPlayerCard playerCard;
			UserGearCard gearCard;
			int newCoin;
			int newDiamond;
			String resultContent;
			if (ServiceLayer.SERVER_SUCCESS == statusCode)
			{
				Wallet wallet = m_game.user.wallet;
				oldCoin = wallet.igc;
				oldDiamond = wallet.diamond;
				// The 2000-coin charge is applied locally after the server confirms; oldCoin keeps
				// the earlier total so refreshBottom can animate the counter from it.
				wallet.addIGC(0 - m_appraisePrice);
				wallet.sumIGC();
				refreshBottom(oldCoin, oldDiamond);
				if (null != resultData["blessing"])
				{
					m_game.user.wish = int.Parse(resultData["blessing"].ToString());
				}
				s_mysteriousCardInfo = resultData["totalMysteriousCards"].ToString();
				m_isAppraiseFinish = true;
				setPageElement();
				reward = null;
				rewardNum = 0;
				rewardContent = Localization.getString("TXT_APPRAISE_RESULT");
				boosts = 0;
				coins = 0;
				diamonds = 0;
				// The reward type follows a fixed priority: boots, then coins, then diamonds, and
				// a gear card overrides these, and a player card overrides all. Example: boots 3
				// with a playerCardVo gives reward "playerCard" and rewardNum 1.
				if (null != resultData["boots"])
				{
					boosts = int.Parse(resultData["boots"].ToString());
				}
				if (null != resultData["coins"])
				{
					coins = int.Parse(resultData["coins"].ToString());
				}
				if (null != resultData["diamonds"])
				{
					diamonds = int.Parse(resultData["diamonds"].ToString());
				}
				if (0 != boosts)
				{
					reward = "boots";
					rewardNum = boosts;
				}
				else if (0 != coins)
				{
					reward = "coins";
					rewardNum = coins;
				}
				else if (0 != diamonds)
				{
					reward = "diamonds";
					rewardNum = diamonds;
				}
				playerCard = new UserPlayerCard();
				gearCard = new UserGearCard();
				if (null != resultData["gearCardVo"])
				{
					reward = "gearCard";
					rewardNum = 1;
					gearCard.assignVo((Hashtable)(resultData["gearCardVo"]));
					((User)m_game.user).deck.addCard(resultData["gearCardVo"] as Hashtable);
				}
				if (null != resultData["playerCardVo"])
				{
					reward = "playerCard";
					rewardNum = 1;
					playerCard.assignVo((Hashtable)(resultData["playerCardVo"]));
					((User)m_game.user).deck.addCard(resultData["playerCardVo"] as Hashtable);
				}
				m_rewardNumLabel.text = "x" + rewardNum;
				// The localized template holds "Y" for the amount and "X" for the reward name;
				// with 500 coins "Y" becomes "x500" here and "X" is filled in the switch below.
				rewardContent = rewardContent.Replace("Y", "x" + rewardNum);
				m_game.handleMessage(0, GameState.GET_DECK);
				newCoin = wallet.igc;
				newDiamond = wallet.diamond;
				m_card.visible = false;
				resultContent = string.Empty;
				// If the reply names no reward, reward stays null, no case matches, and the screen
				// shows "x0" with the default image.
				switch(reward) {
					case "boots":
						m_rewardImage.image = "Store/Store_Icon_Boost_Medium";
						m_rewardImage.width = 184;
						m_rewardImage.height = 189;
						// Boots, coins and diamonds are added to the local user here rather than
						// reloaded; coins are summed again so that newCoin, read above, is older
						// than the final total and the counter ticks up.
						m_game.user.boosts = m_game.user.boosts + rewardNum;
						rewardContent = rewardContent.Replace("X", Localization.getString("TXT_LABEL_BOOSTS"));
						resultContent = Localization.getString("TXT_LABEL_BOOSTS");
						break;
					case "coins":
						m_rewardImage.image = "Store/V2/shop_icon_coin";
						m_rewardImage.width = 188;
						m_rewardImage.height = 141;
						wallet.addIGC(rewardNum);
						wallet.sumIGC();
						rewardContent = rewardContent.Replace("X", Localization.getString("TXT_LABEL_COINS"));
						resultContent = Localization.getString("TXT_LABEL_COINS");
						break;
					case "diamonds":
						m_rewardImage.image = "Store/V2/shop_icon_diamond";
						m_rewardImage.width = 188;
						m_rewardImage.height = 141;
						wallet.addDiamond(rewardNum);
						rewardContent = rewardContent.Replace("X", Localization.getString("TXT_BUTTON_DIAMOND"));
						resultContent = Localization.getString("TXT_BUTTON_DIAMOND");
						break;
					case "playerCard":
						m_rewardImage.visible = false;
						m_card.visible = true;
						m_card.assignCard(playerCard);
						rewardContent = rewardContent.Replace("X", Localization.getString("TXT_APPRAISE_PLAYERCARD"));
						resultContent = Localization.getString("TXT_APPRAISE_PLAYERCARD");
						break;
					case "gearCard":
						m_rewardImage.visible = false;
						m_card.visible = true;
						m_card.assignCard(gearCard);
						rewardContent = rewardContent.Replace("X", Localization.getString("TXT_APPRAISE_GEARCARD"));
						resultContent = Localization.getString("TXT_APPRAISE_GEARCARD");
						break;
				}
				refreshBottom(newCoin, newDiamond);
				m_rewardContent = resultContent + "x " + rewardNum;
				// The analytics event sits in a try block so that a failure there is only logged
				// and does not stop the result display.
				try
				{
					AeAgent._onEvent("identifycard", reward, Localization.getString("TXT_AE_AMOUNT"), rewardNum.ToString());
				}
				catch(Exception e)
				{
					UnityEngine.Debug.Log(e);
				}
			}
			ErrorPopup error = null;
			// These popups run even when the success branch did not; an existing "errorPopup"
			// over-screen is reused before a new one is made.
			if (ServiceLayer.SERVER_NO_COINS == statusCode)
			{
				error = (ErrorPopup)(m_game.getUI().findOverScreenByName("errorPopup"));
				if (null == error)
				{
					error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_ERROR_NOCOINS"), true);
				}
				error.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				error.showIcon(false);
				m_game.getUI().overLayer.addElement(error);
			}
			else if (ServiceLayer.NO_MYSTERIOUS_CARD == statusCode)
			{
				error = (ErrorPopup)(m_game.getUI().findOverScreenByName("errorPopup"));
				if (null == error)
				{
					error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NO_MYSTERIOUS_CARD"), true);
				}
				error.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				error.showIcon(false);
				m_game.getUI().overLayer.addElement(error);
			}
		}
		
		private void clickSure(UIButton p_button)
		{
			m_isAppraiseFinish = false;
			setPageElement();
		}
		
		private void clickWish(UIButton p_button)
		{
			// Turning the wish on needs at least one wish point; otherwise an info popup explains
			// why, and turning it off is always allowed.
			if (m_withWish)
			{
				m_withWish = false;
				m_checkBoxYes.visible = m_withWish;
			}
			else if (m_game.user.wish > 0)
			{
				m_withWish = true;
				m_checkBoxYes.visible = m_withWish;
			}
			else
			{
				InfoPopup warnPop = m_game.getUI().showScreenOver(41) as InfoPopup;
				warnPop.showIcon(false);
				warnPop.setContent(Localization.getString("TXT_CARD_NOWISH"));
			}
		}
		
		private void toCardContorl()
		{
			m_game.handleMessage(0, GameState.GOTO_CARDCONTROL);
			// The return action sends the game back to the card control panel and then disposes
			// this screen.
			dispose();
		}
		
		private void showLoadingSpinner()
		{
			UILayer ui = m_game.getUI();
			m_loadScreen = new LoadingScreen();
			ui.overLayer.addElement(m_loadScreen);
		}
		
		private void closeLoadingSpinner()
		{
			if (null != m_loadScreen)
			{
				m_loadScreen.dispose();
				m_loadScreen = null;
			}
		}
		
		public override void dispose()
		{
			base.dispose();
		}
		
		/// <summary>
		/// Sets the coin counter to the earlier total and ticks it to the wallet's current total
		/// only when they differ; the diamond slot ticks to the wish count.
		/// </summary>
		private void refreshBottom(int p_oldCoin, int p_oldDiamond)
		{
			Wallet userWallet = m_game.user.wallet;
			if (null != m_diamonds)
			{
				m_diamonds.tickToValue((int)(m_game.user.wish));
			}
			if (null != m_coins)
			{
				m_coins.value = (object)p_oldCoin;
				if (userWallet.igc != p_oldCoin)
				{
					m_coins.tickToValue(userWallet.igc);
				}
			}
		}
	}

}
