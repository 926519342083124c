/*
 * Runs a post-match reward pop-up with a row of five face-down league cards and, when the champion
 * flag is set, a second champion row. The first click on a row reveals the main reward that the
 * caller picked through setMainCard or setMainChampionVo, credits it at once and offers a
 * diamond-priced second pick. The second click reveals the reward picked by the second index, asks
 * the server through matchReward, credits the reply in onGetNextIndex and flips the rest of the
 * row from the vo list in fetch order. The back button goes through the same steps, forcing any
 * missing first pick, then reveals everything and disposes after a delay before calling the end
 * callback. Per-slot clicked arrays, show and second-click flags, and firstDone flags set by tween
 * callbacks decide which clicks take effect, so the vo lists and main cards must be set before the
 * first click.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using ScriptArray = UnityScript.Lang.Array;

[Serializable]
public class CardRewardPopUp : UIContainer
{
	private GameMain m_game;

	/// <summary>
	/// Slots per row, named with suffixes 0 to MAX_COUNT-1. Click handlers read the slot back from
	/// the last character of the button name, so this mapping holds only while slot numbers are
	/// single digits.
	/// </summary>
	private int MAX_COUNT = 5;
		
	/// <summary>
	/// The game and champion flag are stored before _setupLocal runs, because it reads the diamond
	/// prices and builds the champion row. parseFile must come first so that getView can find the
	/// layout's views.
	/// </summary>
	public CardRewardPopUp(GameMain p_game, bool p_isChampion) : base(true)
	{
		m_game = p_game;
		m_isChampion = p_isChampion;
		parseFile("UIData/CardReward");
		name = "CardRewardPopUp";
		
		this._setupLocal();
		this._addListener();
	}
	
	/// <summary>
	/// The league container's layout Y, saved before it is centred. After the first league pick it
	/// is tweened back here to make room for the champion row.
	/// </summary>
	private float m_orgCardContaniner1Y;
	private bool m_isChampion;
	
	private UIButton m_backBtn;
	
	private void _setupLocal()
	{
		int i = 0;
		UIButton f;
		
		m_cardList = new ScriptArray();
		// Each league slot starts with its background, price bar and mystery image hidden. The
		// price label shows the league cost; for example, a leagueDiamond of 3 gives "x3".
		for (i = 0; i < MAX_COUNT; i++)
		{
			f = getView("cardBack_" + i) as UIButton;
			m_cardList.Add(f);
			(getView("cardBG_" + i) as UIImage).visible = false;
			(getView("diamondBar_" + i) as UIImage).visible = false;
			(getView("diamondNum_" + i) as UILabel).text = "x" + m_game.user.currentLeagueInfo.leagueDiamond;
			(getView("mysteriousCard_" + i) as UIImage).visible = false;
		}
					
		// showAllLeague reads the league vo list starting at this position.
		m_leagueCardVoFetch = 0;
		// A new int array is zero-filled, which marks every slot as not clicked. showLocking reads
		// it on the next line, so it must be allocated first.
		m_leagueClicked = new int[MAX_COUNT];
		m_cardContainer1 = getView("cardRewardContainer1") as UIImage;
		this.showLocking(false, false);
		
		if (m_isChampion == true)
		{
			m_cardList2 = new ScriptArray();
			for (i = 0; i < MAX_COUNT; i++)
			{
				f = getView("cardBack2_" + i) as UIButton;
				m_cardList2.Add(f);
				(getView("cardBG2_" + i) as UIImage).visible = false;
				(getView("diamondBar2_" + i) as UIImage).visible = false;
				(getView("diamondNum2_" + i) as UILabel).text = "x" + m_game.user.currentLeagueInfo.championDiamond;
			}
			m_championCardVoFetch = 0;
			m_championClicked = new int[MAX_COUNT];
			// The champion row stays hidden until the first league reveal tweens the league
			// container back to its layout position.
			m_cardContainer2 = getView("cardRewardContainer2") as UIImage;
			m_cardContainer2.visible = false;
			this.showLocking(false, true);
		}
		
		UIImage container1 = getView("cardRewardContainer1") as UIImage;
		UIImage container2 = getView("cardRewardContainer2") as UIImage;
		container2.visible = false;
		m_orgCardContaniner1Y = container1.y;
		// Centres the league container vertically. For example, a screen height of 960 and a
		// container height of 400 give y = 280.
		container1.y = (UIElement.simulatedScreenHeight - container1.height) * 0.5f;
		m_mainShow = false;
		m_secondClick = false;
		
		m_mainChampionShow = false;
		m_secondChampionClick = false;
		
		//find our cancel button
		m_backBtn = getView("cancelButton") as UIButton;
		
		m_canClick = true;
		
		m_spinHolder = getView("spinHolder") as UIContainer;
		m_spinHolder.visible = false;
		
		// The explosion sprite is stopped, set not to loop and hidden; playSprite shows it and
		// plays it again for each shine.
		UISprite s = getView("explosion") as UISprite;
		s.stop();
		s.loop = false;
		s.visible = false;
		
		m_sprite = s;
		m_spinner = getView("spinner") as UISpinner;
		
		// Only the reveal tween callbacks set these flags, so a second click does nothing until
		// the first card's animation has finished.
		m_LeaguefirstDone = false;
		m_championfirstDone = false;
	}
	
	private void _addListener()
	{
		UIButton f;
		int i = 0;
		// League backs route to doShow and champion backs route to doShow2. Both read the slot
		// from the button name, so each button's name must end in its slot digit.
		for (i = 0; i < m_cardList.length; i++)
		{
			f = m_cardList[i] as UIButton;
			f.addClickCallback(new CallableAction((Action<UIButton>)doShow));
		}

		if (m_isChampion == true)
		{
			for (i = 0; i < m_cardList.length; i++)
			{
				f = m_cardList2[i] as UIButton;
				f.addClickCallback(new CallableAction((Action<UIButton>)doShow2));
			}
		}
		m_backBtn.addClickCallback(new CallableAction((Action<UIButton>)doBack));
	}
	
	/// <summary>
	/// Stores the callback that doBack runs after disposing, and that the server-error popups in
	/// show run when they close.
	/// </summary>
	public virtual void addDoEnd(ICallable p_fun)
	{
		m_doEnd = p_fun;
	}
	
	public virtual void setLeagueCardVos(ScriptArray p_cardVoList)
	{
		m_leagueCardVoList = p_cardVoList;	
	}
	
	public virtual void setChampionCardVos(ScriptArray p_cardVoList)
	{
		m_championCardVoList = p_cardVoList;	
	}
	
	/// <summary>
	/// Finds the vo whose "index" field matches and removes it from the league list. This keeps it
	/// out of the vos that getNextLeagueCard later hands to unopened slots.
	/// </summary>
	public virtual void setMainCard(int p_index)
	{
		m_mainVo = this.getRewardVoByIndex(m_leagueCardVoList, p_index);
	}
	
	public virtual void setMainChampionVo(int p_index)
	{
		m_mainChampionVo = this.getRewardVoByIndex(m_championCardVoList, p_index);	
	}
	
	/// <summary>
	/// Write-only property. The value is unboxed to int and later passed to setMainCard when the
	/// second league card is clicked.
	/// </summary>
	public virtual object leagueSecondIndex
	{
		set { m_leagueSecondIndex = RuntimeServices.UnboxInt32(value); }	
	}
	
	public virtual object championSecondIndex
	{
		set { m_championSecondIndex = RuntimeServices.UnboxInt32(value); }	
	}
	
	/// <summary>
	/// Coerced to a Hashtable and passed to deck.refreshCardStates when champion rewards are added.
	/// </summary>
	public virtual object exCardStates
	{
		set { m_exCardStates = (Hashtable)RuntimeServices.Coerce(value, typeof(Hashtable)); }
	}
	
	private ScriptArray m_leagueCardVoList;
	private int m_leagueCardVoFetch;

	private ScriptArray m_cardList;
	private Hashtable m_mainVo;
	
	//league
	private bool m_mainShow;
	
	//second click
	private bool m_secondClick;
	
	private int m_leagueSecondIndex;
	
	//0:not clicked yet, 1:clicked 
	private int[] m_leagueClicked;
	
	/// <summary>
	/// These values are sent to the server as the rewardType in matchReward. onGetNextIndex treats
	/// a matchRewardType of 1 as champion and any other value as league.
	/// </summary>
	private int LEAGUE_TYPE = 2;
	private int CHAMPION_TYPE = 1;
	
	//champion
	private Hashtable m_mainChampionVo;
	
	private bool m_mainChampionShow;
	
	private ScriptArray m_championCardVoList;
	private int m_championCardVoFetch;
	
	private ScriptArray m_cardList2;
	
	//second click
	private bool m_secondChampionClick;
	
	private int m_championSecondIndex;
	
	//0:not clicked yet, 1:clicked 
	private int[] m_championClicked;
	
	private Hashtable m_exCardStates;
	
	private UIImage m_cardContainer1;
	private UIImage m_cardContainer2;
	
	private bool m_canClick;
	
	private bool m_LeaguefirstDone;
	private bool m_championfirstDone;
	
	private ICallable m_doEnd;
	
	/// <summary>
	/// Scans from the end and stops at the first vo whose parsed "index" equals p_cardIndex. For
	/// example, with indices [0,3,7] and a request for 3, it matches at position 1 and leaves
	/// [0,7]. With no match, the loop ends holding element 0, which is removed and returned. An
	/// empty list removes and returns null.
	/// </summary>
	private Hashtable getRewardVoByIndex(ScriptArray p_array, int p_cardIndex)
	{
		int i = p_array.length - 1;
		Hashtable f = null;
		for (; i > -1; i--)
		{
			f = p_array[i] as Hashtable;
			if (UnityBuiltins.parseInt(f["index"].ToString()) == p_cardIndex)
			{
				break;
			}
		}
		//remove the used card
		p_array.Remove(f);
		return f;
	}
	
	/// <summary>
	/// Reads the list strictly in order with no wrap. After the main vos are removed, the list must
	/// still hold one entry for each slot that is still face down.
	/// </summary>
	private Hashtable getNextLeagueCard()
	{
		Hashtable result = m_leagueCardVoList[m_leagueCardVoFetch] as Hashtable;
		m_leagueCardVoFetch++;
		return result;
	}
	
	private Hashtable getNextChampionCard()
	{
		Hashtable result = m_championCardVoList[m_championCardVoFetch] as Hashtable;
		m_championCardVoFetch++;
		return result;
	}
	
	private void doShow(UIButton p_cardBack)
	{
		// Reads the slot from the button name, so "cardBack_3" gives 3.
		int clickedIndex = UnityBuiltins.parseInt(p_cardBack.name.Substring(p_cardBack.name.Length - 1));
		if (m_mainShow != true)//if the mainVo is not initialize 
		{
			doLeagueFirst(p_cardBack);
		}
		else
		{
			//second click
			if (m_secondClick == true && m_LeaguefirstDone == true)
			{
				// m_mainVo now becomes the second pick. onGetNextIndex reads m_mainVo, so this
				// swap must happen before getNextIndex is sent.
				setMainCard(m_leagueSecondIndex);
				m_secondClick = false;
				
				Hashtable rewardVoSecond = m_mainVo;
				
				m_leagueClicked[clickedIndex] = 1;
	
				UIImage c_tweenImage = getView("card_" + clickedIndex) as UIImage;
				// Card coordinates are relative to their container, so the container's Y is added
				// to place the shine over the card.
				setSpinHolderPos(c_tweenImage.x, c_tweenImage.y + m_cardContainer1.y);
				float time = startShine();

				// At 85% of the shine estimate (0.68 of 0.8), the clicked back is hidden and the
				// rest of the row is flipped.
				tweenTo(0.01f, time * 0.85f, new ScriptArray(), new CallableAction((Action)(() => {
					p_cardBack.visible = false;
					showAllLeague();
					})), 0);
				// show returns false after it has shown an error and disposed the pop-up, so
				// nothing else may run here.
				if (!show(rewardVoSecond, clickedIndex, false)) return;
				
				// The second pick is not credited here. It is credited in onGetNextIndex once the
				// server replies.
				getNextIndex(LEAGUE_TYPE);
				(getView("cardBG_" + clickedIndex) as UIImage).visible = true;
			}
		}
	}
	
	private void doLeagueFirst(UIButton p_cardBack)
	{
		//first click
		int clickedIndex = UnityBuiltins.parseInt(p_cardBack.name.Substring(p_cardBack.name.Length - 1));
		Hashtable rewardVo = m_mainVo;	
		m_mainShow = true;
		
		// Enables a second pick for this row; the diamond check below can turn it off again.
		if (m_secondClick != true)
			m_secondClick = true;
		
		m_leagueClicked[clickedIndex] = 1;
		
		//check if have enough diamond
		if (m_game.user.wallet.diamond < m_game.user.currentLeagueInfo.leagueDiamond)
		{
			this.showLocking(true, false);
			m_secondClick = false; 
		}

		// Shows price bars on the unopened slots only.
		this.showDiamond(false);
		
		UIImage tweenImage = getView("card_" + clickedIndex) as UIImage;
		setSpinHolderPos(tweenImage.x, tweenImage.y + m_cardContainer1.y);
		float time = startShine();
		
		// When the tween ends, the clicked back is hidden. In champion mode the league container
		// slides back to its layout Y and reveals the champion row after the slide. The flag that
		// allows a second click is then set.
		tweenTo(0.01f, time * 0.85f, new ScriptArray(), new CallableAction((Action)(() => {
			p_cardBack.visible = false;
			if (m_isChampion)
			{
				m_cardContainer1.tweenTo(0.3f, 0.1f,
					new ScriptArray(new object[] { new Hash { { "target", TargetVar.Y }, { "value", m_orgCardContaniner1Y } } }),
					new CallableAction((Action)(() => { m_cardContainer2.visible = true; })), 0);
			}
			m_LeaguefirstDone = true;
		})), 0);
		
		if (!show(rewardVo, clickedIndex, false)) return;
		// The first pick is credited locally with no server call. League rewards pass no card
		// states.
		this.addCardAndCoin(rewardVo, null);	
		(getView("cardBG_" + clickedIndex) as UIImage).visible = true;
	}
	
	/// <summary>
	/// Works like doShow for the champion row, using champion views, the champion container's Y,
	/// the champion second index and CHAMPION_TYPE.
	/// </summary>
	private void doShow2(UIButton p_cardBack)
	{
		int clickedIndex;
		
		UIImage tweenImage = null;
		float time;

		if (m_mainChampionShow != true)
		{
			doChampionFirst(p_cardBack);
		}
		else
		{
			//show second
			if (m_secondChampionClick == true && m_championfirstDone == true)
			{
				clickedIndex = UnityBuiltins.parseInt(p_cardBack.name.Substring(p_cardBack.name.Length - 1));
				
				setMainChampionVo(m_championSecondIndex);
				m_secondChampionClick = false;
				
				Hashtable rewardVoSecond = m_mainChampionVo;
								
				m_championClicked[clickedIndex] = 1;
				
				tweenImage = getView("card2_" + clickedIndex) as UIImage;
				this.setSpinHolderPos(tweenImage.x, tweenImage.y + m_cardContainer2.y);
				time = startShine();
				
				tweenTo(0.01f, time * 0.85f, new ScriptArray(), new CallableAction((Action)(() => {
					p_cardBack.visible = false;
					showAllChampion();
					})), 0);
				
				if (!show(rewardVoSecond, clickedIndex, true)) return;
				getNextIndex(CHAMPION_TYPE);
				(getView("cardBG2_" + clickedIndex) as UIImage).visible = true;
			}
		}
	}
	
	/// <summary>
	/// Works like doLeagueFirst but checks the champion price, has no container slide, and passes
	/// m_exCardStates when adding the reward.
	/// </summary>
	private void doChampionFirst(UIButton p_cardBack)
	{
		int clickedIndex = UnityBuiltins.parseInt(p_cardBack.name.Substring(p_cardBack.name.Length - 1));
		Hashtable rewardVo = m_mainChampionVo;
		m_mainChampionShow = true;
		
		if (m_secondChampionClick != true)
			m_secondChampionClick = true;
		m_championClicked[clickedIndex] = 1;
		
		//check if have enough diamond
		if (m_game.user.wallet.diamond < m_game.user.currentLeagueInfo.championDiamond)
		{
			this.showLocking(true, true);
			m_secondChampionClick = false; 
		}
		
		this.showDiamond(true);
		
		UIImage tweenImage = getView("card2_" + clickedIndex) as UIImage;
		setSpinHolderPos(tweenImage.x, tweenImage.y + m_cardContainer2.y);
		float time = startShine();
		
		tweenTo(0.01f, time * 0.85f, new ScriptArray(), new CallableAction((Action)(() => {
			p_cardBack.visible = false;
			m_championfirstDone = true;
		})), 0);
		
		if (!show(rewardVo, clickedIndex, true)) return;
		this.addCardAndCoin(rewardVo, m_exCardStates);
		
		(getView("cardBG2_" + clickedIndex) as UIImage).visible = true;
	}
	
	/// <summary>
	/// Fills a slot's views by reward type: 1 and 2 build a deck card, 3 shows the coin amount and
	/// 5 shows the mystery image. The mystery image exists only in the league row, so squerm stays
	/// null for champion and every use of it is guarded. Any other type leaves the views unchanged
	/// and returns true.
	/// </summary>
	private bool show(Hashtable p_rewardVo, int p_index, bool p_isChampion)
	{
		int rewardType = UnityBuiltins.parseInt(p_rewardVo["rewardType"].ToString());
		
		UICardV2 card;
		UIImage coinRewardObject;
		UILabel coinRewardText;
		UIImage squerm = null;
		
		if (p_isChampion)
		{
			card = getView("rewardCard2_" + p_index) as UICardV2;
			coinRewardObject = getView("rewardCoin2_" + p_index) as UIImage;
			coinRewardText = getView("rewardCoinNum2_" + p_index) as UILabel;
		}
		else
		{
			card = getView("rewardCard_" + p_index) as UICardV2;
			coinRewardObject = getView("rewardCoin_" + p_index) as UIImage;
			coinRewardText = getView("rewardCoinNum_" + p_index) as UILabel;
			squerm = getView("mysteriousCard_" + p_index) as UIImage;
		}
		switch (rewardType)
		{
			case 1://car
				// A missing card vo opens an error popup whose close runs the end callback. The
				// pop-up is then disposed and false tells callers to stop.
				if (p_rewardVo["playerCardVo"] == null)
				{
					ErrorPopup epo1 = new ErrorPopup(m_game, Localization.getString("TXT_TITLE_ERROR"), Localization.getString("TXT_LABEL_SERVERERROR"));
					m_game.getUI().errorLayer.addElement(epo1);
					epo1.addCloseFunction(new CallableAction((Action)(() => { if (null != m_doEnd) m_doEnd.Call(new object[0]); })));
					this.dispose();
					return false;
				}
				Card rewardCard = m_game.user.deck.createCard(p_rewardVo["playerCardVo"] as Hashtable);
				card.assignCard(rewardCard);
				card.visible = true;
				coinRewardObject.visible = false;
				if (!p_isChampion) squerm.visible = false;
				break;
			case 2://gear
				if (p_rewardVo["gearCardVo"] == null)
				{
					ErrorPopup epo2 = new ErrorPopup(m_game, Localization.getString("TXT_TITLE_ERROR"), Localization.getString("TXT_LABEL_SERVERERROR"));
					m_game.getUI().errorLayer.addElement(epo2);
					epo2.addCloseFunction(new CallableAction((Action)(() => { if (null != m_doEnd) m_doEnd.Call(new object[0]); })));
					this.dispose();
					return false;
				}
				Card rewardGearCard = m_game.user.deck.createCard(p_rewardVo["gearCardVo"] as Hashtable);
				card.assignCard(rewardGearCard);
				card.visible = true;
				coinRewardObject.visible = false;
				if (!p_isChampion) squerm.visible = false;
				break;
			case 3://coin
				int coinVal = UnityBuiltins.parseInt(p_rewardVo["coin"].ToString());
				// For example, a coin value of 250 shows the localized prefix followed by "x250".
				coinRewardText.text = Localization.getString("TXT_LABEL_GET_COIN") + "x" + coinVal;
				card.visible = false;
				coinRewardObject.visible = true;
				if (!p_isChampion) squerm.visible = false;
				break;
			case 5://mysterious card
				card.visible = false;
				coinRewardObject.visible = false;
				if (!p_isChampion) squerm.visible = true;
				break;
		}
		return true;
	}
	
	public virtual void fixPos()
	{
		x += s_fixedX / s_screenXFactor;	
	}
	
	/// <summary>
	/// Only slots not yet clicked are changed, so revealed cards never get a lock overlay.
	/// </summary>
	private void showLocking(bool p_show, bool p_isChampion)
	{
		if (p_isChampion)
		{
			for (int i = 0; i < MAX_COUNT; i++)
				if (m_championClicked[i] != 1)
					(getView("locking2_" + i) as UIImage).visible = p_show;
		}
		else
		{
			for (int i2 = 0; i2 < MAX_COUNT; i2++)
				if (m_leagueClicked[i2] != 1)
					(getView("locking_" + i2) as UIImage).visible = p_show;
		}
	}
	
	/// <summary>
	/// Only shows price bars, on unopened slots; nothing in this method hides them again.
	/// </summary>
	private void showDiamond(bool p_isChampion)
	{
		if (p_isChampion)
		{
			for (int i = 0; i < MAX_COUNT; i++)
				if (m_championClicked[i] != 1)
					(getView("diamondBar2_" + i) as UIImage).visible = true;
		}
		else
		{
			for (int i2 = 0; i2 < MAX_COUNT; i2++)
				if (m_leagueClicked[i2] != 1)
					(getView("diamondBar_" + i2) as UIImage).visible = true;
		}
	}
	
	/// <summary>
	/// Reveals unopened slots in ascending order, giving each the next vo in fetch order. Marking
	/// each slot clicked makes a repeat call skip it. The loop stops at the first failure, because
	/// the pop-up has already been disposed.
	/// </summary>
	private void showAllLeague()
	{
		Hashtable rewardVo = null;

		for (int i = 0; i < MAX_COUNT; i++)
		{
			if (m_leagueClicked[i] != 1)
			{
				rewardVo = getNextLeagueCard();
				if (!show(rewardVo, i, false)) return;
				(getView("cardBack_" + i) as UIButton).visible = false;
				m_leagueClicked[i] = 1;
			}
		}	
	}
	
	private void showAllChampion()
	{
		Hashtable rewardVo = null;
		
		for (int i = 0; i < MAX_COUNT; i++)
		{
			if (m_championClicked[i] != 1)
			{
				rewardVo = getNextChampionCard();
				if (!show(rewardVo, i, true)) return;
				(getView("cardBack2_" + i) as UIButton).visible = false;
				m_championClicked[i] = 1;
			}
		}	
	}
	
	/// <summary>
	/// Each press moves one step forward. With nothing open, it makes slot 0 the league first pick.
	/// In champion mode with the champion row unopened, it does the same for champion slot 0.
	/// Otherwise it hides itself, reveals every remaining card and disposes.
	/// </summary>
	private void doBack(UIButton p_btn)
	{
		bool doChampion = true;
		
		if (m_canClick == false)
			return;
		if (m_mainShow != true)
			doLeagueFirst(getView("cardBack_" + 0) as UIButton);
		else
			if (m_isChampion == doChampion && m_mainChampionShow != true)
			{
				doChampionFirst(getView("cardBack2_" + 0) as UIButton);
			}
			else
			{
				p_btn.visible = false;
				showAllLeague();
				if (m_isChampion)
					showAllChampion();
				// A tween with an empty target list works as a timer, running dispose and then the
				// end callback.
				tweenTo(2f, 0f, new ScriptArray(), new CallableAction((Action)(() => {
					dispose();
					if (m_doEnd != null)
						m_doEnd.Call(new object[0]);})), 0);
			}
	}
	
	/// <summary>
	/// Asks the server to settle the second pick. Both fields are sent as strings.
	/// </summary>
	private void getNextIndex(int p_rewardType)
	{
		Hashtable hash = new Hashtable();
		hash["userId"] = "" + m_game.user.userId;
		hash["rewardType"] = "" + p_rewardType;
		ServiceLayer.getService().matchReward(hash, new CallableAction((Action<string>)onGetNextIndex));
	}
	
	private void onGetNextIndex(string jsonCode)
	{
		Hashtable jsonData = MiniJSON.MiniJSON.jsonDecode(jsonCode) as Hashtable;
		Hashtable jsonResponse = jsonData["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"] as Hashtable;
		// Nothing is done unless the status code equals SERVER_SUCCESS.
		int serverCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		if (serverCode == ServiceLayer.SERVER_SUCCESS)
		{
			// The wallet is synced by difference. For example, a local 10 and a server 7 give
			// addDiamond(-3).
			int prevDiamond = m_game.user.wallet.diamond;
			int newDiamond = UnityBuiltins.parseInt(response["diamond"].ToString());
			int diamondDiff = newDiamond - prevDiamond;
			m_game.user.wallet.addDiamond(diamondDiff);
			if (response["userCardId"] != null)//if there is card
			{
				long userCardId = long.Parse(response["userCardId"].ToString());
				long userId = long.Parse(response["userId"].ToString());
				int matchRewardType = UnityBuiltins.parseInt(response["matchRewardType"].ToString());
				// At this point m_mainVo or m_mainChampionVo already holds the second pick set by
				// doShow or doShow2.
				Hashtable rewardVo = matchRewardType != 1 ? m_mainVo : m_mainChampionVo;
				int rewardVoType = UnityBuiltins.parseInt(rewardVo["rewardType"].ToString());
				Hashtable rewardCard = null;
				switch (rewardVoType)
				{
				case 1://car
					rewardCard = rewardVo["playerCardVo"] as Hashtable;
					break;
				case 2://gear
					rewardCard = rewardVo["gearCardVo"] as Hashtable;
					break;
				}
				// Server-issued ids are copied onto the card vo before it is added to the deck.
				// Coin and mystery vos have no card vo, so they are skipped here.
				if (rewardCard != null)
				{
					rewardCard["userCardId"] = "" + userCardId;
					rewardCard["userId"] = "" + userId;
				}
				if (matchRewardType == 0)
				{
					addCardAndCoin(rewardVo, null);
				}
				else
				{
					addCardAndCoin(rewardVo, m_exCardStates);
				}
			}
			else
			{
				// When there is no card id, only a coin vo (type 3) is credited. A mystery vo gets
				// nothing.
				Hashtable coinVo = UnityBuiltins.parseInt(response["matchRewardType"].ToString()) != 1 ? m_mainVo : m_mainChampionVo;
				if (UnityBuiltins.parseInt(coinVo["rewardType"].ToString()) == 3)
					addCardAndCoin(coinVo, null);
			}
		}
	}
	
	/// <summary>
	/// Coins are added to IGC and then totalled with sumIGC. Type 5 and unknown types change
	/// nothing.
	/// </summary>
	private void addCardAndCoin(Hashtable p_rewardVo, Hashtable p_exCardStates)
	{
		int rewardType = UnityBuiltins.parseInt(p_rewardVo["rewardType"].ToString());
		int coinVal;
		switch (rewardType)
		{
		case 1://car
			addCard(p_rewardVo["playerCardVo"] as Hashtable, p_exCardStates);
			break;
		case 2://gear
			addCard(p_rewardVo["gearCardVo"] as Hashtable, p_exCardStates);
			break;
		case 3://coin
			coinVal = UnityBuiltins.parseInt(p_rewardVo["coin"].ToString());
			m_game.user.wallet.addIGC(coinVal);
			m_game.user.wallet.sumIGC();
			break;
		case 5://mysterious card
			//nothing to be done
			break;
		}
	}
	
	/// <summary>
	/// Adds the card vo to the deck and, when states are given, refreshes the deck's card states.
	/// </summary>
	private Card addCard(Hashtable card, Hashtable p_exCardStates)
	{
		User user = m_game.user;
		Card result = user.deck.addCard(card);
		if (p_exCardStates != null) user.deck.refreshCardStates(p_exCardStates);
		return result;
	}
	
	private void setSpinHolderPos(float p_x, float p_y)
	{
		m_spinHolder.x = p_x + 10;
		m_spinHolder.y = p_y - 70;
	}

	/// <summary>
	/// One-shot guards, so each tutorial hook fires at most once per pop-up.
	/// </summary>
	private bool m_fteFristMatch = false;
	private bool m_fteSecondMatch = false;

	private bool m_fteFristMatch2 = false;
	private bool m_fteSecondMatch2 = false;
	private bool m_fteSecondMatch3 = false;

	private UIContainer m_spinHolder;
	private UISprite m_sprite;
	private UISpinner m_spinner;
	
	//return the estimation of total time for the shining
	private float startShine()
	{
		UIContainer t_spinHolder = m_spinHolder;
		t_spinHolder.visible = true;
		
		float t_startScale = 0.01f;
		float t_startAlpha = 0.01f;
		
		float t_forthDuration = 0.05f;
		
		float t_endScale = 2f;
		float t_endAlpha = 2.25f;
		
		float t_thirdDuration = 0.75f;
		
		float t_secondDuration = 0.25f;
		
		float t_thirdStartScale = 0.01f;
		float t_thirdStartAlpha = 0.01f;
		
		float t_glitDelay = 0.25f;
		
		float t_secondEndScale = 1.75f;
		float t_secondEndAlpha = 13.5f;
		
		float t_secondGlitDelay = 0.5f;
		
		float t_secondFortEndScale = 0.35f;
		
		UISpinner t_spinner = m_spinner;
		t_spinner.wipeTweens();
		t_spinner.scale = t_startScale;
		t_spinner.alpha = t_startAlpha;
		
		t_spinner.tweenTo(t_thirdDuration, t_forthDuration, new ScriptArray(new object[] { new Hash { { "target", TargetVar.scale }, { "value", t_endScale } }, new Hash { { "target", TargetVar.alpha }, { "value", t_endAlpha } } }), null, 0);
		t_spinner.scale = t_endScale;
		t_spinner.alpha = t_endAlpha;
		t_spinner.tweenTo(t_secondDuration, t_forthDuration + t_thirdDuration, new ScriptArray(new object[] { new Hash { { "target", TargetVar.scale }, { "value", 0.05f } }, new Hash { { "target", TargetVar.alpha }, { "value", 0.01f } } }), null, 2);
		t_spinner.scale = t_startScale;
		t_spinner.alpha = t_startAlpha;
		
		UIRotateContainer t_glitContainer = getView("burstRotator") as UIRotateContainer;
		t_glitContainer.wipeTweens();
		t_glitContainer.alpha = t_thirdStartAlpha;
		t_glitContainer.scale = t_thirdStartScale;
		
		t_glitContainer.tweenTo(t_secondGlitDelay, t_glitDelay, new ScriptArray(new object[] { new Hash { { "target", TargetVar.scale }, { "value", t_secondEndScale } }, new Hash { { "target", TargetVar.alpha }, { "value", t_secondEndAlpha } } }), null, 0);
		t_glitContainer.scale = t_secondEndScale;
		t_glitContainer.alpha = t_secondEndAlpha;
		t_glitContainer.tweenTo(t_secondFortEndScale, t_glitDelay + t_secondGlitDelay, new ScriptArray(new object[] { new Hash { { "target", TargetVar.scale }, { "value", 0.05f } }, new Hash { { "target", TargetVar.alpha }, { "value", 0.01f } } }), null, 2);
		t_glitContainer.scale = t_thirdStartScale;
		t_glitContainer.alpha = t_thirdStartAlpha;

		// A tween with an empty property list schedules playSprite after 0.25 + 0.5 = 0.75.
		tweenTo(0f, t_glitDelay + t_secondGlitDelay, new ScriptArray(), new CallableAction((Action)playSprite), 0);
		
		return t_forthDuration + t_thirdDuration;
	}
	
	private void playSprite()
	{
		m_sprite.visible = true;
		m_sprite.play();
		m_sprite.loop = false;
		
		// Notifies the active tutorial scene of the reveal at most once per flag. The FirstMatch
		// check comes first.
		if (!m_fteFristMatch2 && TutorialController.isStatus(Tutorial.FirstMatch))
		{
			m_fteFristMatch2 = true;
			(TutorialController.getScene() as FirstMatchTutorialScene).cardRewardCallback();
		}
		else if (!m_fteSecondMatch2 && TutorialController.isStatus(Tutorial.SecondMatch))
		{
			m_fteSecondMatch2 = true;
			(TutorialController.getScene() as SecondMatchTutorialScene).cardRewardCallback();
		}		
		else if (!m_fteSecondMatch3 && TutorialController.isStatus(Tutorial.SecondMatch))
		{
			m_fteSecondMatch3 = true;
			(TutorialController.getScene() as SecondMatchTutorialScene).cardRewardCallback();
		}
	} 

	/// <summary>
	/// Starts the tutorial for the current match status once, the first time update sees that
	/// status.
	/// </summary>
	public override void update()
	{
		base.update();
		
		if (!m_fteFristMatch && TutorialController.isStatus(Tutorial.FirstMatch))
		{
			m_fteFristMatch = true;
			TutorialController.run();
		}
		
		if (!m_fteSecondMatch && TutorialController.isStatus(Tutorial.SecondMatch))
		{
			m_fteSecondMatch = true;
			TutorialController.run();
		}
	}
		
	/// <summary>
	/// Disposes the base views and then drops the game, vo lists and card lists, and resets the
	/// fetch counters.
	/// </summary>
	public override void dispose()
	{
		base.dispose(true, true);
		
		m_game = null;

		m_leagueCardVoList = null;
		m_leagueCardVoFetch = 0;

		m_cardList = null;
		m_mainVo = null;
		
		m_mainChampionVo = null;
		
		m_cardList2 = null;
		
		m_championCardVoList = null;
		m_championCardVoFetch = 0;
	}
	
	/// <summary>
	/// Wraps a delegate as an ICallable. A delegate with no parameters is invoked with an empty
	/// array whatever Call receives; any other delegate gets args unchanged, as when
	/// Action&lt;UIButton&gt; receives the clicked button.
	/// </summary>
	private class CallableAction : ICallable
	{
		private readonly Delegate m_target;
		
		public CallableAction(Delegate p_target)
		{
			m_target = p_target;
		}
		
		public object Call(object[] args)
		{
			return m_target.DynamicInvoke(m_target.Method.GetParameters().Length == 0 ? new object[0] : args);
		}
	}
}
