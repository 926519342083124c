/*
 * Runs the scout search screen, where the user pays coins or diamonds to search for players,
 * reveals three face-down player cards, then signs or drops the result before a countdown runs
 * out. onSearch sends the request, and onCallSearchFinish charges the wallet, stores the response
 * on m_game.user.assistant and starts the countdown and card slide. update then counts down,
 * slides the cards in, hooks the flip callbacks and auto-flips after 30 seconds. flipMain,
 * showStats, endFlip, showStats2 and endFlip2 reveal the chosen card and then the other two.
 * onSigning or onDropSigning and their callbacks clear the assistant state and redraw through
 * drawScoutSearch. The assistant fields searchVo, scoutsSearchVo, sec and flipCardName hold the
 * shared state, and elapsed countdown seconds are kept in a file between screen instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class SearchPlayerScreen : UIEADBarWindow
{
	/// <summary>
	/// main view
	/// </summary>
	private UIContainer	m_scoutSearchRoot = null;

	/// <summary>
	/// loading screen for on screen popups
	/// </summary>
	private LoadingScreen m_loadScreen = null;
	private UILabel m_scoutSearchLabel; // 球探发掘标签
	private UILabel m_achievementLabel; // 成就标签
	private UILabel m_activityLabel; // 活动标签
	private UILabel m_vipLabel; // VIP标签
	private int m_clickIndex = -1; // 当前点击是哪个标签 -1 无 0 球探发掘 1 成就 2 活动 3 VIP
	private int m_taskId = -1;  //收到的任务ID
	private int m_receiveRewardType = 1; // 1 活动  2 成就
	/// <summary>
	/// Set by onSigning from whether signCostVo carries signCoin. onCallSignFinish reads it to
	/// decide which wallet balance to overwrite with the server's remainder.
	/// </summary>
	private int m_searchType = 1; // 1 游戏币 2钻石
	/// <summary>
	/// While true, update moves cardImageRoot down each frame and hooks the card click and flip
	/// callbacks once the slide ends. onCallSearchFinish sets it only when the search returned
	/// players.
	/// </summary>
	private bool m_isCardSlide = false;
	private Array m_playerVos = new Array();
	/// <summary>
	/// True once there is a result to act on: after endFlip2, when a pending search is redrawn, or
	/// when a search came back empty. onSigning, onDropSigning and toLanding refuse to proceed
	/// while it is false.
	/// </summary>
	private bool m_isSlideCard = false;
	/// <summary>
	/// Cleared by a successful search and set again by a successful sign or drop. Together with
	/// m_isSlideCard it lets toLanding keep the user on the screen after a search whose cards are
	/// still hidden.
	/// </summary>
	private bool m_isNeedSearch = true;
	private bool m_isDouble = false;
	/// <summary>
	/// Seconds added from Time.deltaTime in update while m_isAutoFlip is true. When it reaches 30,
	/// the first card is flipped automatically and the counter resets.
	/// </summary>
	private float m_autoFlipCount = 0;
	private bool m_isAutoFlip = true;
	/// <summary>
	/// Filled on a successful signing, from the new card's tier and name. onSignShare substitutes
	/// them into the share text.
	/// </summary>
	private string m_cardTier = null;
	private string m_cardName = null;
	/// <summary>
	/// Time of the last countdown step. update subtracts the real time elapsed since this value
	/// from m_leftTime, so the countdown follows the wall clock rather than the frame count.
	/// </summary>
	private DateTime m_now;
	/// <summary>
	/// Remaining countdown time. m_leftTimeOrg keeps the full span from initCountDown, so the time
	/// already used is their difference.
	/// </summary>
	private TimeSpan m_leftTime;
	private TimeSpan m_leftTimeOrg;
	/// <summary>
	/// When true, update advances the countdown and writes the remaining time to assistant.sec.
	/// </summary>
	private bool m_start = false;
	private int m_pass = 0;   //cd减少时间
	/// <summary>
	/// While true, update keeps recomputing m_pass. endFlip2 turns it off after saving, so later
	/// frames do not change the value that was written.
	/// </summary>
	private bool m_needPass = true; //是否计数
	/// <summary>
	/// Set in _setupLocal to scoutTime.txt under Application.persistentDataPath. The file holds
	/// m_pass as plain text.
	/// </summary>
	private string PATH;
	/// <summary>
	/// Makes the viewplayer analytics event fire only once per screen instance, even though
	/// endFlip2 runs for each of the two side cards.
	/// </summary>
	private bool m_AE_select = true;//AE增加选择

	/// <summary>
	/// m_fte guards the first TutorialController.run from update, and m_fte2 guards the second from
	/// endFlip2, so each tutorial step is advanced at most once per screen instance.
	/// </summary>
	private bool m_fte = false;
	private bool m_fte2 = false;

	/// <summary>
	/// class constructor
	/// </summary>
	public SearchPlayerScreen(GameMain p_game) : base(p_game)
	{
		// The layout is parsed before _setupLocal runs, because _setupLocal and drawScoutSearch
		// look up every widget by name with getView.
		this.parseFile("UIData/SearchPlayerCard");
		this.name = "searchPlayerCard";

		_setupLocal();
		_addListener();
	}


	/// <summary>
	/// Prepares the wallet counters, then seeds m_leftTime for a search already in progress from
	/// signCostVo and the saved pass seconds. It finishes by drawing whichever state
	/// drawScoutSearch chooses.
	/// </summary>
	private void _setupLocal()
	{
		PATH = Application.persistentDataPath + "/scoutTime.txt";


		// addCoinsAndDiamonds may leave m_diamonds or m_coins null, so both are checked before
		// they are seeded with the wallet's diamond and igc values.
		this.addCoinsAndDiamonds();

		Wallet wallet = ((User)m_game.user).wallet;
		if(null != m_diamonds)
			m_diamonds.value = wallet.diamond;
		if(null != m_coins)
			m_coins.value = wallet.igc;

		m_scoutSearchRoot = getView("scoutSearchRoot") as UIContainer;

		// The countdown starts stopped and without pass counting. m_now is the baseline that
		// update's first countdown step measures from.
		m_start = false;
		m_needPass = false;
		m_now = DateTime.Now;
		if(null != m_game.user.assistant.searchVo)
		{
			Hashtable searchCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
			if(null != searchCostVo)
			{
				//pass time
				int l_passTiem = 0;
				// The file is written by endFlip2 with the seconds used while the cards were
				// revealed. A missing file leaves l_passTiem at 0.
				if(File.Exists(PATH))
				{
					l_passTiem = UnityBuiltins.parseInt(File.ReadAllText(PATH));
					Debug.Log("l_passTiem " + l_passTiem);
				}

				//remainTimes 有可能为null 不存
				if(null != searchCostVo["remainTimes"])
				{
					//直接获取 remainTimes
					m_leftTime = DateConverter.instance().convertToTimeSpanInterval(long.Parse(searchCostVo["remainTimes"].ToString()) / 1000 + l_passTiem);
				}
				else
				{
					//根据 c#时间进行计算
					long nextUpdateTimestamp = long.Parse(searchCostVo["nextUpdateTimestamp"].ToString());
					// This branch runs only when remainTimes is null and measures
					// nextUpdateTimestamp against the local clock. Otherwise the span is
					// remainTimes divided by 1000 (integer division) plus the saved seconds:
					// remainTimes 120000 and a saved 15 give 135 seconds.
					DateTime nextUpdateTime = DateConverter.instance().convertToDateTime(nextUpdateTimestamp);
					m_leftTime = nextUpdateTime - DateTime.Now;
				}



				// One hour is folded into the minute count: a span of 1:05:30 gives 65 minutes and
				// 30 seconds. Here the values are only logged; update formats the label the same
				// way.
				int l_hours = m_leftTime.Hours;
				int l_minutes = l_hours <= 0 ? m_leftTime.Minutes : m_leftTime.Minutes + 60;
				int l_seconds = m_leftTime.Seconds;
				Debug.Log("l_minutes " + l_minutes + "l_seconds " + l_seconds);
			}
		}

		// Runs after m_leftTime is set, since the pending-result branch of drawScoutSearch
		// restarts the countdown with m_start = true.
		drawScoutSearch();

		m_scoutSearchRoot.visible = true;
	}

	/// <summary>
	/// Draws one of two states, chosen by assistant.sec. At 0 or below the screen shows the search
	/// button and its cost; otherwise there is a pending result, and the first player in searchVo's
	/// playerVos is shown on the card named by flipCardName, with the sign and drop buttons and
	/// their costs.
	/// </summary>
	private void drawScoutSearch()
	{
		UIImage l_cardImageRoot = getView("cardImageRoot") as UIImage;
		Hashtable l_searchVo = m_game.user.assistant.scoutsSearchVo;
		// Search costs come from scoutsSearchVo, while sign and drop costs come from searchVo's
		// signCostVo. The two tables are kept apart.
		Hashtable l_searchCostVo = l_searchVo["searchCostVo"] as Hashtable;
		string l_description = null;


		(getView("cardImageSelect1") as UIImage).visible = false;
		(getView("cardImageSelect2") as UIImage).visible = false;
		(getView("cardImageSelect3") as UIImage).visible = false;

		UICardV2 lc_cardImageOne = getView("cardImage1") as UICardV2;
		UICardV2 lc_cardImageTwo = getView("cardImage2") as UICardV2;
		UICardV2 lc_cardImageThree = getView("cardImage3") as UICardV2;

		if(m_game.user.assistant.sec <= 0)
		{
			// Outside a pending result, the header switches to the scout activity image while the
			// FLAG_SCOUT timed activity is running.
			if(((User)m_game.user).isInActivity(TimedActivityType.FLAG_SCOUT))
			{
				(getView("topImage") as UIImage).visible = false;
				(getView("scoutActivityImage") as UIImage).visible = true;
			}
			else
			{
				(getView("topImage") as UIImage).visible = true;
				(getView("scoutActivityImage") as UIImage).visible = false;
			}

			// Resetting the auto-flip timer here lets a fresh search flip automatically 30 seconds
			// after its cards arrive. update only counts while m_isAutoFlip is true.
			m_isAutoFlip = true;
			m_autoFlipCount = 0;
			//有次数 可以搜索
			l_cardImageRoot.y = -150;

			// The card root is moved to y = -150 so the update slide can bring it in: at 3 per
			// frame it reaches 0 after 50 frames, takes one more step to 3, and the callbacks are
			// hooked on the next frame.
			lc_cardImageOne.setUpInPlayerSearch(false);
			lc_cardImageTwo.setUpInPlayerSearch(false);
			lc_cardImageThree.setUpInPlayerSearch(false);

			(getView("searchButton") as UIButton).visible = true;
			(getView("signingImage") as UIImage).visible = true;
			(getView("dropButton") as UIButton).visible = false;
			(getView("signingButton") as UIButton).visible = false;

			(getView("searchButton") as UIButton).wipeCallbacks();
			(getView("searchButton") as UIButton).addClickCallback(new ButtonCallable(onSearch));


			(getView("cardShadowImageRoot") as UIImage).visible = false;

			//是否已经搜索了
			(getView("countDownBar") as UIImage).visible = false;
			// Stops the countdown, because without a pending result there is nothing to time.
			m_start = false;

			resetPlayerInfo();

			//搜索图片
			UILabel l_searchCostLabel = getView("searchCostLabel") as UILabel;
			UIImage l_searchCostImage = getView("searchCostImage") as UIImage;
			// A present coinNeed means the search is paid in coins; otherwise diamondNeed and the
			// diamond icon are used. onSearch and the analytics code apply the same rule.
			if(null != l_searchCostVo["coinNeed"])
			{
				l_searchCostLabel.text = l_searchCostVo["coinNeed"].ToString();
				l_searchCostImage.image = "HUD/V2/Money";
				l_searchCostImage.height = 26;
			}
			else
			{
				l_searchCostLabel.text = l_searchCostVo["diamondNeed"].ToString();
				l_searchCostImage.image = "HUD/V2/Diamond";
				l_searchCostImage.height = 28;
			}
			// In the description below, a diamondSearchNum of -1 is shown with the
			// TXT_SEARCH_COUNTLESS string instead of a number.
			l_searchCostImage.dock = "CY";

			//说明文字
			if(int.Parse(l_searchCostVo["diamondSearchNum"].ToString()) == -1)
				l_description = Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_PRE") + l_searchCostVo["coinSearchNum"] + Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_TAIL") +
					"\n" + Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_PRE") + Localization.getString("TXT_SEARCH_COUNTLESS") + Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_TAIL") +
						"\n" + Localization.getString("TXT_ASSISTANT_SEARCH_DESC3");
			else
				l_description = Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_PRE") + l_searchCostVo["coinSearchNum"] + Localization.getString("TXT_ASSISTANT_SEARCH_DESC1_TAIL") +
					"\n" + Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_PRE") + l_searchCostVo["diamondSearchNum"] + Localization.getString("TXT_ASSISTANT_SEARCH_DESC2_TAIL") +
						"\n" + Localization.getString("TXT_ASSISTANT_SEARCH_DESC3");

		}
		else
		{
			//没有次数
			m_isAutoFlip = false;
			// Existing results can be signed or dropped at once, without flipping again.
			m_isSlideCard = true;

			(getView("searchButton") as UIButton).visible = false;
			(getView("signingImage") as UIImage).visible = false;
			(getView("dropButton") as UIButton).visible = true;
			(getView("signingButton") as UIButton).visible = true;

			(getView("countDownBar") as UIImage).visible = true;
			// Resumes the countdown from the m_leftTime that _setupLocal computed.
			m_start = true;

			Hashtable lc_searchVo = m_game.user.assistant.searchVo;
			if(lc_searchVo.ContainsKey("playerVos"))
			{
				Array lc_playerVos = lc_searchVo["playerVos"] as ArrayList != null ? (Array)((ArrayList)lc_searchVo["playerVos"]).ToArray() : null;
				if(lc_playerVos.length != 0)
				{
					int index = 0;
					// Entry 0 is always the chosen player. The same index is used by showStats,
					// onCallSignFinish and the analytics events.
					Hashtable lc_playerVo = lc_playerVos[index] as Hashtable;
					UICardV2 l_flipCardObj = getView(m_game.user.assistant.flipCardName) as UICardV2;
					UserPlayerCard l_userPlayerCard = new UserPlayerCard();
					l_userPlayerCard.assignVo(lc_playerVo["playerVo"] as Hashtable);

					drawPlayerInfo(l_userPlayerCard);
					l_flipCardObj.assignCard(l_userPlayerCard);
					l_flipCardObj.setUpInPlayerSearch(true);
					(l_flipCardObj.getChildBy("uipowerup")).visible = false;

					lc_cardImageTwo.setUpInPlayerSearch(false);
					lc_cardImageThree.setUpInPlayerSearch(false);


					(getView("cardImageSelect1") as UIImage).visible = true;

					// Places the cards at their resting position, because no slide-in happens for
					// a redrawn result.
					l_cardImageRoot.y = 0;


					Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;

					UILabel l_dropCostLabel = getView("dropCostLabel") as UILabel;
					l_dropCostLabel.text = signCostVo["dropDiamond"].ToString();

					UILabel l_signCostLabel = getView("signCostLabel") as UILabel;
					UIImage l_signCostImage = getView("signCostImage") as UIImage;
					if(null != signCostVo["signCoin"])
					{
						l_signCostLabel.text = signCostVo["signCoin"].ToString();
						l_signCostImage.image = "HUD/V2/Money";
						l_signCostImage.height = 26;
					}
					else
					{
						l_signCostLabel.text = signCostVo["signDiamond"].ToString();
						l_signCostImage.image = "HUD/V2/Diamond";
						l_signCostImage.height = 28;
					}
					// Each button's callbacks are wiped before a new one is added, so redrawing
					// the screen does not stack a second onSigning or onDropSigning handler.
					l_signCostImage.dock = "CY";

					(getView("signingButton") as UIButton).wipeCallbacks();
					(getView("signingButton") as UIButton).addClickCallback(new ButtonCallable(onSigning));
					(getView("dropButton") as UIButton).wipeCallbacks();
					(getView("dropButton") as UIButton).addClickCallback(new ButtonCallable(onDropSigning));


				}
			}


			//重新搜索
			l_description = Localization.getString("TXT_SCOUT_SEARCH_EXPLAIN_1");
		}

		(getView("descriptionLabel") as UILabel).text = l_description;

	}

	/// <summary>
	/// The spinner goes onto the UI over-layer and is kept in m_loadScreen, so the matching service
	/// callback can dispose it.
	/// </summary>
	private void showLoadingSpinner()
	{
		UILayer lc_layer = m_game.getUI();

		m_loadScreen = new LoadingScreen();
		lc_layer.overLayer.addElement(m_loadScreen);
	}

	/// <summary>
	/// The null check makes a second close call do nothing.
	/// </summary>
	private void closeLoadingSpinner()
	{
		if(null != m_loadScreen)
		{
			m_loadScreen.dispose();
			m_loadScreen = null;
		}
	}



	/// <summary>
	/// drawPlayerInfo
	/// </summary>
	private void drawPlayerInfo(PlayerCard p_player)
	{
		(getView("playerNameLabel") as UILabel).text = "球员的名字 " + p_player.name;
		(getView("shootLabel") as UILabel).text = "投篮  " + p_player.shoot;
		(getView("defenseLabel") as UILabel).text = "防守  " + p_player.defense;
		(getView("duckLabel") as UILabel).text = "灌篮  " + p_player.dunk;
		(getView("boradLabel") as UILabel).text = "篮板  " + p_player.rebound;
		(getView("passLabel") as UILabel).text = "运球  " + p_player.pass;
		(getView("visionLabel") as UILabel).text = "视野  " + p_player.awareness;
		(getView("speedLabel") as UILabel).text = "速度  " + p_player.speed;
	}

	/// <summary>
	/// resetPlayerInfo
	/// </summary>
	private void resetPlayerInfo()
	{
		(getView("playerNameLabel") as UILabel).text = "球员的名字 ------";
		(getView("shootLabel") as UILabel).text = "投篮  --";
		(getView("defenseLabel") as UILabel).text = "防守  --";
		(getView("duckLabel") as UILabel).text = "灌篮  --";
		(getView("boradLabel") as UILabel).text = "篮板  --";
		(getView("passLabel") as UILabel).text = "运球  --";
		(getView("visionLabel") as UILabel).text = "视野  --";
		(getView("speedLabel") as UILabel).text = "速度  --";
	}

	/// <summary>
	/// onSearch
	/// </summary>
	private void onSearch(UIButton p_button)
	{
		// Checks run in this order: no searches left, then not enough coins or not enough diamonds
		// (depending on which cost key exists), and only then the request is sent. Each failure
		// shows an error popup and returns without calling the service.
		Hashtable arguments = new Hashtable();
		Hashtable lc_searchVo = m_game.user.assistant.scoutsSearchVo;
		Hashtable lc_searchCostVo = lc_searchVo["searchCostVo"] as Hashtable;


		ErrorPopup l_popup = null;

		UserV2 lc_user = m_game.user;
		//没有钻石金币搜索
		if(int.Parse(lc_searchCostVo["coinSearchNum"].ToString()) == 0 &&
		  int.Parse(lc_searchCostVo["diamondSearchNum"].ToString()) == 0)
		{
			// An errorPopup already on the over-layer is reused and only gets new button text. A
			// new popup is built only when none is found.
			l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_popup)
				l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_HAVE_NO_CHANCE_SEARCH"), true);
			l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_popup.showIcon(false);
			m_game.getUI().overLayer.addElement(l_popup);
			return;
		}

		if(null != lc_searchCostVo["coinNeed"])
		{
			//金币不足
			int l_coin = ((User)m_game.user).wallet.igc;
			if(int.Parse(lc_searchCostVo["coinNeed"].ToString()) > l_coin)
			{
				l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
				if(null == l_popup)
					l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SEARCH"), true);
				l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				l_popup.showIcon(false);
				m_game.getUI().overLayer.addElement(l_popup);
				return;
			}
		}
		else
		{
			//钻石不足
			int l_diamond = ((User)m_game.user).wallet.diamond;
			if(int.Parse(lc_searchCostVo["diamondNeed"].ToString()) > l_diamond)
			{
				l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
				if(null == l_popup)
					l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SEARCH"), true);
				l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				l_popup.showIcon(false);
				m_game.getUI().overLayer.addElement(l_popup);
				return;
			}

		}

		// The user id is the only argument. The server decides the cost, and the local check above
		// only blocks requests that would clearly fail.
		arguments["userId"] = ((BaseUser)m_game.user).userId;

		// Closed first thing in onCallSearchFinish.
		showLoadingSpinner();

		// During the scout tutorial the request goes to MockService instead of the real service
		// layer. Both report back through the same callback.
		if(TutorialController.isStatus(Tutorial.Scout))
			MockService.getInstance().scoutSearch(arguments, new StringCallback(onCallSearchFinish));
		else
			ServiceLayer.getService().scoutSearch(arguments, new StringCallback(onCallSearchFinish));
	}

	/// <summary>
	/// onCallSearchFinish
	/// </summary>
	private void onCallSearchFinish(string p_string)
	{

		// Closed before any parsing, so the spinner is removed whatever the status code turns out
		// to be.
		closeLoadingSpinner();

		Hashtable l_ht = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable l_jsonResponse = l_ht["jsonResponse"] as Hashtable;
		Hashtable l_response = l_jsonResponse["response"] as Hashtable;

		int l_code = UnityBuiltins.parseInt(l_jsonResponse["statusCode"].ToString());

		// On success, the wallet is charged using the searchCostVo cached before this response.
		// The cached cost is replaced with the response's searchCostVo only at the end of this
		// block, so the new price applies to the next search.
		if(l_code == ServiceLayer.SERVER_SUCCESS)
		{
			m_isNeedSearch = false;
			//搜好了
			if(l_response.ContainsKey("playerVos"))
			{
				Array lc_playerVos = l_response["playerVos"] as ArrayList != null ? (Array)((ArrayList)l_response["playerVos"]).ToArray() : null;
				// A non-empty list starts the slide and the auto-flip timer. An empty list shows a
				// popup and redraws instead.
				if(lc_playerVos.length != 0)
				{
					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					m_isCardSlide = true;

					//同步本地用户信息
					Hashtable searchVo = m_game.user.assistant.scoutsSearchVo;
					Hashtable searchCostVo = searchVo["searchCostVo"] as Hashtable;

					UserV2 lc_user = m_game.user;
					Wallet wallet = ((User)lc_user).wallet;

					// The old balances are kept so _refreshBottom can show these values and then
					// tick down to the charged ones.
					int l_diomond_old = wallet.diamond;
					int l_coin_old = wallet.igc;

					// Example: with 500 coins and coinNeed 200, addIGC(-200) leaves 300, and the
					// counter ticks from 500 to 300.
					if(null != searchCostVo["coinNeed"])
					{
						int l_coinNeed = UnityBuiltins.parseInt(searchCostVo["coinNeed"].ToString());
						wallet.addIGC(0 - l_coinNeed);
						wallet.sumIGC();
					}
					else
					{
						int l_diamondNeed = UnityBuiltins.parseInt(searchCostVo["diamondNeed"].ToString());
						wallet.addDiamond(0 - l_diamondNeed);
					}

					_refreshBottom(l_coin_old, l_diomond_old);


					(getView("searchButton") as UIButton).visible = false;
					(getView("signingImage") as UIImage).visible = false;
					(getView("dropButton") as UIButton).visible = false;
					(getView("signingButton") as UIButton).visible = false;
					resetPlayerInfo();
					// The response is handed to the assistant before signCostVo is read back from
					// assistant.searchVo below. Later steps also read playerVos and taskId from
					// there.
					m_game.user.assistant.setSearchVo(l_response);

					Hashtable l_signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;

					UILabel l_dropCostLabel = getView("dropCostLabel") as UILabel;
					l_dropCostLabel.text = l_signCostVo["dropDiamond"].ToString();

					UILabel l_signCostLabel = getView("signCostLabel") as UILabel;
					UIImage l_signCostImage = getView("signCostImage") as UIImage;
					if(null != l_signCostVo["signCoin"])
					{
						l_signCostLabel.text = l_signCostVo["signCoin"].ToString();
						l_signCostImage.image = "HUD/V2/Money";
						l_signCostImage.height = 26;
					}
					else
					{
						l_signCostLabel.text = l_signCostVo["signDiamond"].ToString();
						l_signCostImage.image = "HUD/V2/Diamond";
						l_signCostImage.height = 28;
					}
					l_signCostImage.dock = "CY";

					(getView("signingButton") as UIButton).wipeCallbacks();
					(getView("signingButton") as UIButton).addClickCallback(new ButtonCallable(onSigning));
					(getView("dropButton") as UIButton).wipeCallbacks();
					(getView("dropButton") as UIButton).addClickCallback(new ButtonCallable(onDropSigning));

					// Starts the timer from the server's timestamps. update then counts it down
					// and redraws the idle state when it reaches zero.
					initCountDown();

					(getView("descriptionLabel") as UILabel).text = Localization.getString("TXT_SCOUT_SEARCH_EXPLAIN");

				}
				else
				{
					// No cards slide in. m_isSlideCard is set so toLanding does not trap the user
					// on a search that found nobody.
					m_isCardSlide = false;
					m_isSlideCard = true;
					//您的球队没有发掘到球员，请再发掘一次

					ErrorPopup2 l_popup = (ErrorPopup2)m_game.getUI().showScreenOver(42);
					l_popup.showIcon(false);
					l_popup.setContent(Localization.getString("TXT_SCOUT_NOT_SEARCH"));


					m_game.user.assistant.setSearchVo(l_response);
					drawScoutSearch();

				}

			}

			//search success ae 统计
			try
			{
				// The analytics event is wrapped so missing keys or an agent failure are only
				// logged and do not interrupt the search flow.
				Dictionary<string, string> map = new Dictionary<string, string>();
				map.Add(Localization.getString("TXT_AE_TEAMLEVEL"), m_game.user.teamVo.level.ToString());
				map.Add(Localization.getString("TXT_AE_VIPLEVEL"), m_game.user.vipLv.ToString());

				Hashtable lc_searchVo = m_game.user.assistant.scoutsSearchVo;
				Hashtable lc_searchCostVo = lc_searchVo["searchCostVo"] as Hashtable;
				string cost = lc_searchCostVo["coinNeed"] == null ? lc_searchCostVo["diamondNeed"].ToString() : lc_searchCostVo["coinNeed"].ToString();
				AeAgent._onEventWithDictionary("searchplayer", cost, map);

			}
			catch(Exception e)
			{
				Debug.Log(e);
			}


			// Runs for every successful response, including one without playerVos.
			Hashtable l_scoutsSearchVo = (m_game.user.assistant.scoutsSearchVo as Hashtable);
			l_scoutsSearchVo["searchCostVo"] = l_response["searchCostVo"] as Hashtable;

		}

		// Checked after the success block. Code 10001 reports missing diamonds and 10002 missing
		// coins; any other failing code shows nothing.
		ErrorPopup l_error = null;
		if(l_code == 10001)
		{
			//钻石不足
			l_error = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_error)
				l_error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SEARCH"), true);
			l_error.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_error.showIcon(false);
			m_game.getUI().overLayer.addElement(l_error);
		}
		else if(l_code == 10002)
		{
			//金币不足
			l_error = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_error)
				l_error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SEARCH"), true);
			l_error.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_error.showIcon(false);
			m_game.getUI().overLayer.addElement(l_error);
		}
	}

	/// <summary>
	/// The span is measured between the server's updateTimestamp and nextUpdateTimestamp, not from
	/// the local clock. assistant.sec is set first, so update's expiry check sees a positive value
	/// on the next frame.
	/// </summary>
	private void initCountDown()
	{
		Hashtable signCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
		long updateTimestamp = long.Parse(signCostVo["updateTimestamp"].ToString());
		long nextUpdateTimestamp = long.Parse(signCostVo["nextUpdateTimestamp"].ToString());

		DateTime updateTime = DateConverter.instance().convertToDateTime(updateTimestamp);
		DateTime nextUpdateTime = DateConverter.instance().convertToDateTime(nextUpdateTimestamp);

		TimeSpan span = nextUpdateTime - updateTime;

		m_game.user.assistant.sec = span.TotalSeconds;

		// Example: a span of 0:04:07 gives 04 in countDownLabel and :07 in secLabel. One full hour
		// would give 64 minutes.
		int l_hours = span.Hours;
		int l_minutes = l_hours <= 0 ? span.Minutes : span.Minutes + 60;
		int l_seconds = span.Seconds;

		(getView("countDownLabel") as UILabel).text = string.Empty + (l_minutes >= 10 ? l_minutes.ToString() : "0" + l_minutes);
		(getView("secLabel") as UILabel).text = ":" + (l_seconds >= 10 ? l_seconds.ToString() : "0" + l_seconds);

		// Both copies start equal. update lowers m_leftTime, and m_pass is their difference in
		// whole seconds.
		m_leftTime = span;
		m_leftTimeOrg = span;

		m_start = true;
		m_needPass = true;
	}



	/// <summary>
	/// Runs every frame. It advances the countdown when one is running, expires the pending result,
	/// drives the 30-second auto-flip, slides the cards in and starts the first tutorial step.
	/// </summary>
	public override void update()
	{
		base.update();
		UIImage l_cardImageRoot = (getView("cardImageRoot") as UIImage);
		UICardV2 l_imageOne = getView("cardImage1") as UICardV2;
		CardFlip l_cardObjOne = l_imageOne as CardFlip;

		UICardV2 l_imageTwo = getView("cardImage2") as UICardV2;
		CardFlip l_cardObjTwo = l_imageTwo as CardFlip;

		UICardV2 l_imageThree = getView("cardImage3") as UICardV2;
		CardFlip l_cardObjThree = l_imageThree as CardFlip;

		int l_minutes = 0;
		int l_seconds = 0;

		// Nothing is timed unless a search result with signCostVo is stored. Clearing searchVo on
		// expiry therefore stops this block on later frames.
		if(null != m_game.user.assistant.searchVo)
		{
			Hashtable searchCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;
			if(null != searchCostVo)
			{
				//倒计时
				if(m_start)
				{
					DateTime now = DateTime.Now; //after user's time - now time
					TimeSpan span = new TimeSpan();
					if(now != m_now)
					{
						// The real elapsed time is subtracted, so a long frame still counts fully:
						// 59.5 seconds left and a 0.5-second frame give 59 seconds.
						span = now - m_now;
						m_leftTime = m_leftTime - span;

						m_now = now;

						//passTime
						if(m_needPass)
						{
							// Seconds used since initCountDown: an original span of 3600 and 3540
							// left give 60.
							m_pass = (int)(m_leftTimeOrg.TotalSeconds - m_leftTime.TotalSeconds);
							Debug.Log("m_pass " + m_pass);
						}



					}


					m_game.user.assistant.sec = m_leftTime.TotalSeconds;

					int l_hours = m_leftTime.Hours;
					l_minutes = l_hours <= 0 ? m_leftTime.Minutes : m_leftTime.Minutes + 60;
					l_seconds = m_leftTime.Seconds;
				}

				// During the scout tutorial the result never expires and the countdown labels and
				// auto-flip are not updated here.
				if(!TutorialController.isStatus(Tutorial.Scout))
				{
					// On expiry, sec is set to -1 and searchVo is dropped, so drawScoutSearch
					// takes its idle branch and shows the search button again.
					if(m_game.user.assistant.sec <= 0)
					{
						//无次数
						m_game.user.assistant.sec = -1;
						m_game.user.assistant.searchVo = null;
						m_isAutoFlip = true;
						m_autoFlipCount = 0;
						drawScoutSearch();
					}
					else
					{
						(getView("countDownLabel") as UILabel).text = string.Empty + (l_minutes >= 10 ? l_minutes.ToString() : "0" + l_minutes);
						(getView("secLabel") as UILabel).text = ":" + (l_seconds >= 10 ? l_seconds.ToString() : "0" + l_seconds);

						if(TutorialController.isStatus(Tutorial.Scout) && !TutorialController.autoFlipCard)
						{

						}
						else
						{
							if(m_isAutoFlip)
							{
								m_autoFlipCount += Time.deltaTime;
							}
						}

						// Flips the first card for the user after 30 seconds. Clearing
						// m_isAutoFlip keeps this from firing again until something resets the
						// timer.
						if(m_autoFlipCount >= 30)
						{
							flipMain(l_cardObjOne);
							m_autoFlipCount = 0;
							m_isAutoFlip = false;
						}
					}
				}

			}
		}




		// Cards cannot be clicked until the slide ends, because the click, midFlip and endFlip
		// callbacks are hooked only in the else branch below.
		if(m_isCardSlide)
		{

			//卡片首先拉进来
			l_imageOne.setUpInPlayerSearch(false);
			l_imageTwo.setUpInPlayerSearch(false);
			l_imageThree.setUpInPlayerSearch(false);

			if(l_cardImageRoot.y <= 0)
			{
				l_cardImageRoot.y += 3;
			}
			else
			{
				//第三张图片的时候播放了出现说明文字
				(getView("cardShadowImageRoot") as UIImage).visible = true;


				//自动点击
				l_cardObjOne.addClickCallback(new ButtonCallable(flipMain));
				// Each card gets the same handlers: a click calls flipMain, the middle of the flip
				// calls showStats and the end calls endFlip. Which card was picked is read from
				// flipCardName.
				l_cardObjOne.midFlip = new ButtonCallable(showStats);
				l_cardObjOne.endFlip = new ButtonCallable(endFlip);
				l_cardObjTwo.addClickCallback(new ButtonCallable(flipMain));
				l_cardObjTwo.midFlip = new ButtonCallable(showStats);
				l_cardObjTwo.endFlip = new ButtonCallable(endFlip);
				l_cardObjThree.addClickCallback(new ButtonCallable(flipMain));
				l_cardObjThree.midFlip = new ButtonCallable(showStats);
				l_cardObjThree.endFlip = new ButtonCallable(endFlip);

				m_isCardSlide = false;
			}
		}

		//fte flip main card
		if(!m_fte && TutorialController.isStatus(Tutorial.Scout))
		{
			// The tutorial is advanced once, on the first frame the scout tutorial is active.
			m_fte = true;
			TutorialController.run();
		}
	}

	/// <summary>
	/// Called by a card click or by the auto-flip in update. The picked card's name is recorded,
	/// the other two cards lose their callbacks so only one can be chosen, and the picked card is
	/// flipped.
	/// </summary>
	private void flipMain(UIButton p_card)
	{
		m_isAutoFlip = false;

		(getView("cardShadowImageRoot") as UIImage).visible = false;

		//防止guide
		p_card.wipeCallbacks();


		// showStats and endFlip read this name to know which card holds the main player and which
		// two cards to flip afterwards.
		m_game.user.assistant.flipCardName = p_card.name;

		//另外两张卡失效
		switch(m_game.user.assistant.flipCardName)
		{
			case "cardImage1":
			{
				(getView("cardImage2") as UICardV2).wipeCallbacks();
				(getView("cardImage3") as UICardV2).wipeCallbacks();
				break;
			}
			case "cardImage2":
			{
				(getView("cardImage1") as UICardV2).wipeCallbacks();
				(getView("cardImage3") as UICardV2).wipeCallbacks();
				break;
			}
			case "cardImage3":
			{
				(getView("cardImage1") as UICardV2).wipeCallbacks();
				(getView("cardImage2") as UICardV2).wipeCallbacks();
				break;
			}
		}



		// The flip runs the midFlip and endFlip callbacks hooked in update, which fill in the card
		// and then reveal the others.
		CardFlip l_flipCardObj = p_card as CardFlip;
		l_flipCardObj.flip();
	}

	/// <summary>
	/// After the chosen card finishes flipping, the other two cards flip with showStats2 and
	/// endFlip2, and the select marker matching the chosen card is shown. Each of the two flips
	/// later ends in endFlip2, so that handler runs twice per reveal.
	/// </summary>
	private void endFlip(UIButton p_card)
	{
		UICardV2 lc_imageOne = null;
		CardFlip l_cardObjOne = null;
		UICardV2 lc_imageTwo = null;
		CardFlip l_cardObjTwo = null;
		UICardV2 lc_imageThree = null;
		CardFlip l_cardObjThree = null;

		switch(m_game.user.assistant.flipCardName)
		{
			case "cardImage1":
			{
				//底牌翻开
				lc_imageTwo = getView("cardImage2") as UICardV2;
				l_cardObjTwo = lc_imageTwo as CardFlip;
				l_cardObjTwo.midFlip = new ButtonCallable(showStats2);
				l_cardObjTwo.endFlip = new ButtonCallable(endFlip2);
				l_cardObjTwo.flip();
				lc_imageThree = getView("cardImage3") as UICardV2;
				l_cardObjThree = lc_imageThree as CardFlip;
				l_cardObjThree.midFlip = new ButtonCallable(showStats2);
				l_cardObjThree.endFlip = new ButtonCallable(endFlip2);
				l_cardObjThree.flip();


				(getView("cardImageSelect1") as UIImage).visible = true;

				break;
			}
			case "cardImage2":
			{
				//底牌翻开
				lc_imageOne = getView("cardImage1") as UICardV2;
				l_cardObjOne = lc_imageOne as CardFlip;
				l_cardObjOne.midFlip = new ButtonCallable(showStats2);
				l_cardObjOne.endFlip = new ButtonCallable(endFlip2);
				l_cardObjOne.flip();
				lc_imageThree = getView("cardImage3") as UICardV2;
				l_cardObjThree = lc_imageThree as CardFlip;
				l_cardObjThree.midFlip = new ButtonCallable(showStats2);
				l_cardObjThree.endFlip = new ButtonCallable(endFlip2);
				l_cardObjThree.flip();


				(getView("cardImageSelect2") as UIImage).visible = true;

				break;
			}
			case "cardImage3":
			{
				//底牌翻开
				lc_imageOne = getView("cardImage1") as UICardV2;
				l_cardObjOne = lc_imageOne as CardFlip;
				l_cardObjOne.midFlip = new ButtonCallable(showStats2);
				l_cardObjOne.endFlip = new ButtonCallable(endFlip2);
				l_cardObjOne.flip();
				lc_imageTwo = getView("cardImage2") as UICardV2;
				l_cardObjTwo = lc_imageTwo as CardFlip;
				l_cardObjTwo.midFlip = new ButtonCallable(showStats2);
				l_cardObjTwo.endFlip = new ButtonCallable(endFlip2);
				l_cardObjTwo.flip();


				(getView("cardImageSelect3") as UIImage).visible = true;

				break;
			}
		}

	}

	/// <summary>
	/// Shows the sign and drop controls and saves the seconds used so far to the file. The
	/// countdown restarts from the full original span measured from now, and flipCardName is reset
	/// to cardImage1. Setting m_isSlideCard enables signing and dropping.
	/// </summary>
	private void endFlip2(UIButton p_card)
	{
		//说明文字文字  2015-3-31
		(getView("cardShadowImageRoot") as UIImage).visible = true;
		(getView("descriptionLabel") as UILabel).text = Localization.getString("TXT_SCOUT_SEARCH_EXPLAIN_1");
		(getView("dropButton") as UIButton).visible = true;
		(getView("signingButton") as UIButton).visible = true;

		(getView("countDownBar") as UIImage).visible = true;
		m_start = false;

		Debug.Log("scoutTime " + m_pass);
		// Saved before m_needPass is cleared, so the file holds the seconds counted up to this
		// point. _setupLocal adds them to remainTimes the next time the screen opens.
		File.WriteAllText(PATH, m_pass + string.Empty);
		m_needPass = false;
		m_now = DateTime.Now;
		m_leftTime = m_leftTimeOrg;
		m_start = true;

		// Matches the card that the pending-result branch of drawScoutSearch draws the main player
		// on.
		m_game.user.assistant.flipCardName = "cardImage1";
		m_isSlideCard = true;

		//fte 2
		if(!m_fte2 && TutorialController.isStatus(Tutorial.Scout))
		{
			m_fte2 = true;
			TutorialController.run();
		}


		//AE - 查看球员 cost top table
		if(m_AE_select)
		{
			(m_AE_select) = false;
			// Reads the tier of entry 0. Any missing key or wrong type is caught and logged.
			try
			{
				Hashtable lc_searchVo = m_game.user.assistant.searchVo;
				Array lc_playerVos = (Array)((ArrayList)lc_searchVo["playerVos"]).ToArray();
				Hashtable lc_playerVoH = lc_playerVos[0] as Hashtable;
				Hashtable lc_playerVo = lc_playerVoH["playerVo"] as Hashtable;

				string tier = lc_playerVo["tier"].ToString();
				AeAgent._onEvent("viewplayer", tier, Localization.getString("TXT_AE_DIAMONDREMAIN"), ((User)m_game.user).wallet.diamond.ToString());
			}
			catch(Exception e)
			{
				Debug.Log(e);
			}


		}



	}

	/// <summary>
	/// Used for the two side cards. It scans playerVos for the first entry whose isSelected parses
	/// as 0, marks it 1, and puts that player on the card being flipped. Only one entry is assigned
	/// per call, and nothing is assigned if every entry is already marked.
	/// </summary>
	private void showStats2(UIButton p_card)
	{
		m_playerVos = new Array();
		m_playerVos = (Array)((ArrayList)m_game.user.assistant.searchVo["playerVos"]).ToArray();
		for(int i = 0; i < m_playerVos.length; i++)
		{
			Hashtable lc_playerVo = m_playerVos[i] as Hashtable;
			if(UnityBuiltins.parseInt(lc_playerVo["isSelected"].ToString()) == 0)
			{
				lc_playerVo["isSelected"] = 1;

				UICardV2  l_flipCardObj = getView(p_card.name) as UICardV2;
				UserPlayerCard l_userPlayerCard = new UserPlayerCard();
				l_userPlayerCard.assignVo(lc_playerVo["playerVo"] as Hashtable);

				l_flipCardObj.assignCard(l_userPlayerCard);
				l_flipCardObj.setUpInPlayerSearch(true);
				(l_flipCardObj.getChildBy("uipowerup")).visible = false;

				break;
			}
		}
	}

	/// <summary>
	/// Puts entry 0 on the chosen card and also fills the stat labels. The side cards from
	/// showStats2 never change the labels, so they always describe the player that can be signed.
	/// </summary>
	private void showStats(UIButton p_card)
	{
		Array lc_playerVos = (Array)((ArrayList)m_game.user.assistant.searchVo["playerVos"]).ToArray();
		Hashtable lc_playerVo = lc_playerVos[0] as Hashtable;

		UICardV2  l_flipCardObj = getView(m_game.user.assistant.flipCardName) as UICardV2;
		UserPlayerCard l_userPlayerCard = new UserPlayerCard();
		l_userPlayerCard.assignVo(lc_playerVo["playerVo"] as Hashtable);

		drawPlayerInfo(l_userPlayerCard);
		l_flipCardObj.assignCard(l_userPlayerCard);
		l_flipCardObj.setUpInPlayerSearch(true);
		(l_flipCardObj.getChildBy("uipowerup")).visible = false;

	}

	//签约
	private void onSigning(UIButton p_button)
	{
		// Needs a revealed result (m_isSlideCard) and enough of the currency that signCostVo
		// names: signCoin when present, otherwise signDiamond. It then sends the user id and the
		// search's taskId.
		Hashtable arguments = new Hashtable();
		ErrorPopup l_popup = null;

		Hashtable lc_searchCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;

		//没搜索结果 就不能秘密
		//如果是翻牌翻到一张的情况
		UserV2 lc_user = m_game.user;

		//没翻牌
		if(!m_isSlideCard)
		{
			l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_popup)
				l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_popup.showIcon(false);
			m_game.getUI().overLayer.addElement(l_popup);
			return;
		}

		if(null != lc_searchCostVo["signCoin"])
		{
			// The choice is recorded for onCallSignFinish, which syncs only that currency from the
			// server's remainder.
			m_searchType = 1;

			int l_coin = ((User)m_game.user).wallet.igc;
			if(int.Parse(lc_searchCostVo["signCoin"].ToString()) > l_coin)
			{
				l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
				if(null == l_popup)
					l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SINGN"), true);
				l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				l_popup.showIcon(false);
				m_game.getUI().overLayer.addElement(l_popup);
				return;
			}

			arguments["userId"] = ((BaseUser)m_game.user).userId;
			arguments["taskId"] = m_game.user.assistant.searchVo["taskId"].ToString();

			showLoadingSpinner();

			// As in onSearch, the tutorial routes signing through MockService.
			if(TutorialController.isStatus(Tutorial.Scout))
				MockService.getInstance().signingCard(arguments, new StringCallback(onCallSignFinish));
			else
				ServiceLayer.getService().signingCard(arguments, new StringCallback(onCallSignFinish));

		}
		else
		{
			m_searchType = 2;

			int l_diamond = ((User)m_game.user).wallet.diamond;
			if(int.Parse(lc_searchCostVo["signDiamond"].ToString()) > l_diamond)
			{
				l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
				if(null == l_popup)
					l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SINGN"), true);
				l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
				l_popup.showIcon(false);
				m_game.getUI().overLayer.addElement(l_popup);
				return;
			}

			arguments["userId"] = ((BaseUser)m_game.user).userId;
			arguments["taskId"] = m_game.user.assistant.searchVo["taskId"].ToString();

			showLoadingSpinner();

			if(TutorialController.isStatus(Tutorial.Scout))
				MockService.getInstance().signingCard(arguments, new StringCallback(onCallSignFinish));
			else
				ServiceLayer.getService().signingCard(arguments, new StringCallback(onCallSignFinish));
		}



	}

	/// <summary>
	/// onCallSignFinish
	/// </summary>
	private void onCallSignFinish(string p_string)
	{
		// The body runs only when the call succeeded and the response has a status. Status 1 is
		// success, 2 and 3 show the coin and diamond popups, and any other status does nothing.
		closeLoadingSpinner();

		Hashtable l_ht = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable l_jsonResponse = l_ht["jsonResponse"] as Hashtable;
		Hashtable l_response = l_jsonResponse["response"] as Hashtable;

		int l_code = UnityBuiltins.parseInt(l_jsonResponse["statusCode"].ToString());
		if(l_code == ServiceLayer.SERVER_SUCCESS && l_response.ContainsKey("status"))
		{
			int l_status = UnityBuiltins.parseInt(l_response["status"].ToString());

			ErrorPopup l_popup = null;

			switch(l_status)
			{
				case 1:
				{
					m_game.user.assistant.flipCardName = "cardImage1";

					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					m_isNeedSearch = true;

					// Entry 0, the player shown on the chosen card, is the one added to the deck.
					Array lc_playerVos = (Array)((ArrayList)m_game.user.assistant.searchVo["playerVos"]).ToArray();
					Hashtable lc_playerVo = lc_playerVos[0] as Hashtable;

					//user 发牌给的牌缺少id
					Card lc_card = ((User)m_game.user).deck.addCard(lc_playerVo["playerVo"] as Hashtable);

					// Tiers 1 to 5 map to the share text's tier names. Any other tier keeps the
					// previous m_cardTier, which is null on a new screen.
					int l_tier = lc_card.tier;
					if(l_tier == 1)
					{
						m_cardTier = "绿卡";
					}
					else if(l_tier == 2)
					{
						m_cardTier = "蓝卡";
					}
					else if(l_tier == 3)
					{
						m_cardTier = "红卡";
					}
					else if(l_tier == 4)
					{
						m_cardTier = "橙卡";
					}
					else if(l_tier == 5)
					{
						m_cardTier = "钻卡";
					}

					m_cardName = lc_card.name + string.Empty;


					// Sent after the card is added locally, together with a GET_DECK message.
					m_game.handleMessage(0, GameState.GET_DECK);


					Hashtable lc_scoutCostVo = l_response["scoutCostVo"] as Hashtable;

					//save note
					Wallet l_wallet = ((User)m_game.user).wallet;
					int l_diomond_old = l_wallet.diamond;
					int l_coin_old = l_wallet.igc;

					// The wallet is set to the server's remainder by adding the difference: 500
					// coins and remCoin 300 give addIGC(-200), leaving 300.
					if(m_searchType == 1)
					{
						l_wallet.addIGC(int.Parse(lc_scoutCostVo["remCoin"].ToString()) - l_wallet.igc);
						l_wallet.sumIGC();
					}

					if(m_searchType == 2)
					{
						l_wallet.addDiamond(int.Parse(lc_scoutCostVo["remDiamond"].ToString()) - l_wallet.diamond);
					}


					_refreshBottom(l_coin_old, l_diomond_old);

					// The success popup's first button shares through onSignShare, and its second
					// callback advances the tutorial through progressFTE.
					ConfirmPopup l_popupSuccess = (ConfirmPopup)m_game.getUI().showScreenOver(8);
					l_popupSuccess.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_SIGN_SUCCESS"));
					l_popupSuccess.setButtonText(Localization.getString("TXT_BUTTON_SHARE"), Localization.getString("TXT_BUTTON_RESUME"));
					l_popupSuccess.setIcon("Popup/ok");
					l_popupSuccess.addCallback(new ButtonCallable(onSignShare), new ActionCallback(progressFTE));

					// Clearing sec and searchVo before redrawing makes drawScoutSearch take its
					// idle branch, ready for a new search.
					m_game.user.assistant.sec = -1;
					m_game.user.assistant.searchVo = null;
					m_isSlideCard = false;

					//开始重新搜索
					drawScoutSearch();

					//AE - 签到 stats
					try
					{
						AeAgent._onEvent("signplayer", lc_card.tier.ToString(), Localization.getString("TXT_AE_DIAMONDREMAIN"), ((User)m_game.user).wallet.diamond.ToString());
					}
					catch(Exception e)
					{
						Debug.Log(e);
					}




					break;
				}
				case 2:
				{
					l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
					if(null == l_popup)
						l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_SINGN"), true);
					l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					l_popup.showIcon(false);
					m_game.getUI().overLayer.addElement(l_popup);
					break;
				}
				case 3:
				{
					//钻石不足
					l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
					if(null == l_popup)
						l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_SINGN"), true);
					l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					l_popup.showIcon(false);
					m_game.getUI().overLayer.addElement(l_popup);
					break;
				}

			}

		}
	}

	/// <summary>
	/// Does nothing outside the scout tutorial.
	/// </summary>
	private void progressFTE()
	{
		if(TutorialController.isStatus(Tutorial.Scout))
			TutorialController.run();

	}


	//签到分享
	private void onSignShare(UIButton p_button)
	{
		// The localized text contains {teamName}, {tier} and {playerName} placeholders, filled
		// from the team and the card saved on signing.
		string l_inviteText = Localization.getString("TXT_SHARE_SIGN") + Localization.getString("TXT_LABEL_COMMONSHARE");

		l_inviteText = l_inviteText.Replace("{teamName}", m_game.user.teamVo.teamName);
		l_inviteText = l_inviteText.Replace("{tier}", m_cardTier);
		l_inviteText = l_inviteText.Replace("{playerName}", m_cardName);

		m_game.onShare(l_inviteText);
	}

	//驱逐
	private void onDropSigning(UIButton p_button)
	{
		// Dropping has the same reveal check as signing but is always paid in dropDiamond. Unlike
		// search and sign, it always goes to ServiceLayer, even during the tutorial.
		Hashtable arguments = new Hashtable();
		ErrorPopup l_popup = null;

		Hashtable lc_searchCostVo = m_game.user.assistant.searchVo["signCostVo"] as Hashtable;

		UserV2 lc_user = m_game.user;

		//没翻牌
		if(!m_isSlideCard)
		{
			l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_popup)
				l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_popup.showIcon(false);
			m_game.getUI().overLayer.addElement(l_popup);
			return;
		}

		int l_diamond = ((User)m_game.user).wallet.diamond;
		if(int.Parse(lc_searchCostVo["dropDiamond"].ToString()) > l_diamond)
		{
			l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_popup)
				l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_DROP"), true);
			l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_popup.showIcon(false);
			m_game.getUI().overLayer.addElement(l_popup);
			return;
		}

		arguments["userId"] = ((BaseUser)m_game.user).userId;
		arguments["taskId"] = m_game.user.assistant.searchVo["taskId"].ToString();

		showLoadingSpinner();

		ServiceLayer.getService().dropCard(arguments, new StringCallback(onCallDropFinish));

	}

	/// <summary>
	/// onCallDropFinish
	/// </summary>
	private void onCallDropFinish(string p_string)
	{
		// The same gate and status values as onCallSignFinish: 1 clears the result, and 2 and 3
		// show popups.
		closeLoadingSpinner();

		Hashtable l_ht = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable l_jsonResponse = l_ht["jsonResponse"] as Hashtable;
		Hashtable l_response = l_jsonResponse["response"] as Hashtable;

		int l_code = UnityBuiltins.parseInt(l_jsonResponse["statusCode"].ToString());
		if(l_code == ServiceLayer.SERVER_SUCCESS && l_response.ContainsKey("status"))
		{
			int l_status = UnityBuiltins.parseInt(l_response["status"].ToString());

			ErrorPopup l_popup = null;

			switch(l_status)
			{
				case 1:
				{
					m_game.user.assistant.flipCardName = "cardImage1";

					m_isAutoFlip = true;
					m_autoFlipCount = 0;
					m_isNeedSearch = true;


					//save note
					Hashtable l_scoutCostVo = l_response["scoutCostVo"] as Hashtable;
					// Example: with 100 diamonds and remDiamond 80, l_diomond_used is -20 and the
					// wallet drops to 80. That value is what the denyplayer event reports.
					int l_diomond_old = ((User)m_game.user).wallet.diamond;
					int l_diomond_used = int.Parse(l_scoutCostVo["remDiamond"].ToString()) - ((User)m_game.user).wallet.diamond;
					((User)m_game.user).wallet.addDiamond(int.Parse(l_scoutCostVo["remDiamond"].ToString()) - ((User)m_game.user).wallet.diamond);


					// Kept before searchVo is cleared, so the analytics below can still read the
					// dropped player's tier.
					Hashtable lc_droppedSearchVo = m_game.user.assistant.searchVo;

					m_game.user.assistant.sec = -1;
					m_game.user.assistant.searchVo = null;
					m_isSlideCard = false;

					//开始重新搜索
					drawScoutSearch();

					// The current coin balance is passed as the old one, so the coin counter does
					// not tick. Only the diamond counter animates from the saved value.
					_refreshBottom(((User)m_game.user).wallet.igc, l_diomond_old);

					//ae - 驱赶成功
					try
					{
						Array lc_searchVo = lc_droppedSearchVo["playerVos"] as ArrayList != null ? (Array)((ArrayList)lc_droppedSearchVo["playerVos"]).ToArray() : null;
						Hashtable lc_playerVoH = lc_searchVo[0] as Hashtable;
						Hashtable lc_playerVo = lc_playerVoH["playerVo"] as Hashtable;


						string tier = lc_playerVo["tier"].ToString();
						AeAgent._onEvent("denyplayer", tier, Localization.getString("TXT_AE_DIAMONDCOST"), l_diomond_used.ToString());
					}
					catch(Exception e)
					{
						Debug.Log(e);
					}
					break;
				}
				case 2:
				{
					l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
					if(null == l_popup)
						l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NOCOIN_DROP"), true);
					l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					l_popup.showIcon(false);
					m_game.getUI().overLayer.addElement(l_popup);
					break;
				}
				case 3:
				{
					//钻石不足
					l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
					if(null == l_popup)
						l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_NODIAMON_DROP"), true);
					l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					l_popup.showIcon(false);
					m_game.getUI().overLayer.addElement(l_popup);
					break;
				}

			}

		}
	}




	/// <summary>
	/// _addListener
	/// </summary>
	private void _addListener()
	{

	}


	//toStore
	private void toStore()
	{
		// The origin is set before the state change so the store knows which screen it was opened
		// from.
		StoreScreen.s_fromScreen = FromScreen.AssistantScreen;
		m_game.handleMessage(0, GameState.GOTO_STORE);
	}

	/// <summary>
	/// Blocks leaving after a successful search while its cards are still hidden. Otherwise it
	/// switches to the stadium and disposes this screen.
	/// </summary>
	protected override void toLanding()
	{
		//剩余次数为零
		if(!m_isSlideCard && !m_isNeedSearch)
		{
			ErrorPopup l_popup = (ErrorPopup)m_game.getUI().findOverScreenByName("errorPopup");
			if(null == l_popup)
				l_popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_SCOUT_SEARCH_SLIDE_CARD"), true);
			l_popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			l_popup.showIcon(false);
			m_game.getUI().overLayer.addElement(l_popup);
			return;
		}

		m_game.handleMessage(0, GameState.GOTO_STADIUM);

		this.dispose();
	}

	/// <summary>
	/// Each counter is reset to the old value and then ticks to the wallet's current one. Coins
	/// tick only when the balance changed, while diamonds tick even when old and new are equal.
	/// </summary>
	public virtual void _refreshBottom(int p_oldCoin, int p_oldDiamond)
	{
		Wallet l_wallet = ((User)m_game.user).wallet;

		if(null != m_diamonds)
		{
			m_diamonds.value = p_oldDiamond;
			m_diamonds.tickToValue(l_wallet.diamond);
		}

		if(null != m_coins)
		{
			m_coins.value = p_oldCoin;
			if(l_wallet.igc != p_oldCoin)
				m_coins.tickToValue(l_wallet.igc);
		}
	}

}
