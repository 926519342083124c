/*
 * Runs a screen where the user picks a main card and a feed card, sees a preview of the evolved
 * result, and then asks the game to evolve the two. Requests and replies pass through the shared
 * BaseService.apiData table. The screen writes request arguments into it and sends a GameState
 * message through m_game.handleMessage, and update polls the table each frame for "cards",
 * "isSuccess" or "choseCard" replies. A main-card choice rebuilds the feed list and auto-picks its
 * first entry, which builds the preview. A successful evolve shows the result and animates both
 * source cards into the result slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Boo.Lang;
using System;
[Serializable]
public class EvolvePlayerScreenV2 : UIEADBarWindow
{
	private delegate void Handler();
	private delegate void ButtonHandler(UIButton p_button);
	private delegate void SelectHandler(Hashtable p_selectCard);
	private delegate void ArgsHandler(object[] p_args);

	/// <summary>
	/// Wraps a typed handler so it can be passed wherever the UI expects an ICallable; the
	/// handler's result is discarded and Call returns null.
	/// </summary>
	private sealed class CallableAdapter : ICallable
	{
		private readonly ArgsHandler m_handler;
		public CallableAdapter(ArgsHandler p_handler)
		{
			m_handler = p_handler;
		}
		public object Call(object[] args)
		{
			m_handler(args);
			return null;
		}
	}

	/// <summary>
	/// Yields null for a null or empty argument array, so button and select handlers receive null
	/// rather than an index exception.
	/// </summary>
	private static object firstArg(object[] p_args)
	{
		return (null != p_args && p_args.Length > 0) ? p_args[0] : null;
	}
	private static ICallable toCallable(Handler p_handler)
	{
		return new CallableAdapter(delegate(object[] p_args){ p_handler(); });
	}
	private static ICallable toCallable(ButtonHandler p_handler)
	{
		return new CallableAdapter(delegate(object[] p_args){ p_handler(firstArg(p_args) as UIButton); });
	}
	private static ICallable toCallable(SelectHandler p_handler)
	{
		return new CallableAdapter(delegate(object[] p_args){ p_handler(firstArg(p_args) as Hashtable); });
	}
	/// <summary>
	/// Packs the target/value hashes into the array form that tweenTo takes as its tween list.
	/// </summary>
	private static UnityScript.Lang.Array tweenParams(params Hash[] p_params)
	{
		return new UnityScript.Lang.Array(p_params);
	}

	/// <summary>
	/// The three slot positions are captured at the end of _setupLocal; flySourceCard moves both
	/// source cards to the third slot, and the finish handlers snap them back to the first and
	/// second.
	/// </summary>
	private Vector2 m_orignalCard1Position;
	private Vector2 m_orignalCard2Position;
	private Vector2 m_orignalCard3Position;
	/// <summary>
	/// Resource path read by _load; its "GearCard" rows provide the stats for gear previews.
	/// </summary>
	private string m_previewDataPath = "MockData/gearCard";
	private UIImage m_previewCover;
	[NonSerialized]
	public static Card curPlayerCard;
	/// <summary>
	/// While true, opening the main-card chooser first requests GET_ALLCARD; update sets it false
	/// once a "cards" reply arrives, so later opens go straight to the popup.
	/// </summary>
	protected bool m_needRefresh = true;
	/// <summary>
	/// Set false by evolveCard and back to true by evolveFinished, so repeated presses cannot send
	/// a second evolve request while one is pending.
	/// </summary>
	private bool m_clickable = true;
	protected int m_moneyCost = 0;
	protected Card m_previewEvolvedCard;
	protected Card m_evolvedCard;
	/// <summary>
	/// Feed candidates for the second slot, rebuilt each time a main card is chosen and shrunk by
	/// clearSecondCard after a failed evolve.
	/// </summary>
	protected UnityScript.Lang.Array m_feedCards = new UnityScript.Lang.Array();
	protected Card m_selectSecondCard;
	protected Card m_selectCard = null;
	/// <summary>
	/// Blocks repeated main-card requests until popupChooseFirstCard runs and sets it back to true.
	/// </summary>
	protected bool m_canClickFirst = true;
	protected UIButton m_evolveBtn;
	protected UIButton m_firstCardBtn;
	protected UICardV2 m_firstCard;
	protected UIButton m_secondCardBtn;
	protected UICardV2 m_secondCard;
	protected UIImage m_thirdCardImg;
	protected UICardV2 m_thirdCard;
	protected UIButton m_wishBtn;
	protected bool m_withWish = false;
	protected UIImage m_checkBoxYes;
	protected UILabel m_moneyLabel;
	[NonSerialized]
	public static string prevScreen = string.Empty;
	private UnityScript.Lang.Array m_archeGearData = new UnityScript.Lang.Array();
	/// <summary>
	/// Each flag ensures that one call site (update, chooseFirstCardFinished, runFTE) starts the
	/// EvolvePlayer tutorial step at most once per screen.
	/// </summary>
	private bool m_fte = false;	
	private bool m_fte2 = false;	
	private bool m_fte3 = false;	
	/// <summary>
	/// The layout is parsed before _setupLocal, which looks views up by name; _load then fills
	/// m_archeGearData.
	/// </summary>
	public EvolvePlayerScreenV2(GameMain p_game) : base(p_game)
	{
		showPolish = false;
		parseFile("UIData/EvolvePlayerScreenV2");
		name = "EvolvePlayerScreenV2";
		_setupLocal();
		_load();
	}
	private void _setupLocal()
	{
		addCoinsAndDiamonds();
		m_moneyLabel = getView("moneyLabel") as UILabel;
		m_evolveBtn = getView("evolveBtn") as UIButton;
		m_firstCardBtn = getView("firstCardBtn") as  UIButton;
		m_secondCardBtn = getView("secondCardBtn") as UIButton;
		m_thirdCardImg = getView("thirdCardImg") as UIImage;
		m_firstCard = getView("firstCard") as  UICardV2;
		m_secondCard = getView("secondCard") as  UICardV2;
		m_thirdCard = getView("thirdCard") as  UICardV2;
		m_checkBoxYes = getView("checkBoxYes") as UIImage;
		m_wishBtn = getView("wishBtn") as UIButton;
		m_previewCover = getView("previewCover") as UIImage;
		// The diamond counter is reused for the user's wish count, with its icon swapped and
		// nudged down by 6.
		UIImage diamondIcon = m_barWrap.findChildBy("diamondIcon") as UIImage;
		diamondIcon.image = "Fans/blessIcon";
		diamondIcon.y+= 6;
		
		m_checkBoxYes.visible = m_withWish;
	
		m_evolveBtn.addClickCallback(toCallable(delegate(UIButton p_button){ onClickEvolve(p_button); }));
		m_firstCardBtn.addClickCallback(toCallable(delegate(UIButton p_button){ chooseFirstCard(p_button); }));
		m_secondCardBtn.addClickCallback(toCallable(delegate(UIButton p_button){ chooseSecondCard(p_button); }));
		// The placeholder button and the card view open the same chooser, so either can be tapped
		// whether or not a card is shown.
		m_firstCard.addClickCallback(toCallable(delegate(UIButton p_button){ chooseFirstCard(p_button); }));
		m_secondCard.addClickCallback(toCallable(delegate(UIButton p_button){ chooseSecondCard(p_button); }));
		
		m_wishBtn.addClickCallback(toCallable(delegate(UIButton p_button){ clickWish(p_button); }));
		m_moneyCost = 0;
		Wallet userWallet = m_game.user.wallet;
		if(null != m_diamonds){
			m_diamonds.value = m_game.user.wish;
			m_diamonds.tickToValue(m_game.user.wish);
		}
		if(null != m_coins)
			m_coins.value = userWallet.igc;
		m_clickable = true;
		
		// Returning navigates away and then disposes this screen, which also clears the static
		// preselection fields.
		addReturnCallback(toCallable(delegate(){
			toCardContorl();
		}));
		// The preselected card goes in as a Hashtable key, the same shape the chooser popup
		// returns, so it follows the normal selection path.
		if(null != curPlayerCard){
			Hashtable chooseCard = new Hashtable();
			chooseCard[curPlayerCard]= true;
			chooseFirstCardFinished(chooseCard);							
		}
		m_orignalCard1Position = new Vector2(m_firstCard.x,m_firstCard.y);
		m_orignalCard2Position = new Vector2(m_secondCard.x,m_secondCard.y);
		m_orignalCard3Position = new Vector2(m_thirdCard.x,m_thirdCard.y);
		
		
	}
	/// <summary>
	/// Checks run in order: pending request, main card, feed card, coins, then equipped gear. For
	/// example, with 500 coins and an evolveCost of 800, the no-coins popup shows and nothing is
	/// sent.
	/// </summary>
	private void onClickEvolve(UIButton p_button)
	{
		if(!m_clickable) return ;
		if(null == m_selectCard){
			InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
			tempPopup.showIcon(false);
			tempPopup.setContent(Localization.getString("TXT_CARD_CHOOSEMAINCARD"));
		}else if(null == m_selectSecondCard){
			InfoPopup tempPopup2 = (InfoPopup)(m_game.getUI().showScreenOver(41));
			tempPopup2.showIcon(false);
			tempPopup2.setContent(Localization.getString("TXT_CARD_CHOOSESECONDCARD"));
		}else {
			Wallet userWallet = m_game.user.wallet;
			if(userWallet.igc < m_moneyCost)
			{
				InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
				tempPopup.showIcon(false);
				tempPopup.setContent(Localization.getString("TXT_ERROR_NOCOINS"));
			}else if(m_selectCard.type == (int)CardType.Player || m_selectSecondCard.type == (int)CardType.Player){
				PlayerCard playerCard1 = m_selectCard as PlayerCard;		
				UserGearCard p_armsCard1 = (UserGearCard)playerCard1.armsCard;		
				UserGearCard p_headCard1 = (UserGearCard)playerCard1.headCard;		
				UserGearCard p_shoesCard1 = (UserGearCard)playerCard1.shoesCard;
				PlayerCard playerCard2 = m_selectSecondCard as PlayerCard;		
				// The feed card need not be a player, so its gear slots fall back to null.
				UserGearCard p_armsCard2 = null != playerCard2 ? (UserGearCard)playerCard2.armsCard : null;		
				UserGearCard p_headCard2 = null != playerCard2 ? (UserGearCard)playerCard2.headCard : null;		
				UserGearCard p_shoesCard2 = null != playerCard2 ? (UserGearCard)playerCard2.shoesCard : null;			
				// If either card has any equipped gear, the evolve waits for the user to confirm
				// the warning popup.
				if(null !=p_armsCard1||null !=p_headCard1||null !=p_shoesCard1||null !=p_armsCard2||null !=p_headCard2||null !=p_shoesCard2){
					ConfirmPopup popup = (ConfirmPopup)m_game.getUI().showScreenOver (8);
					popup.setText ( Localization.getString("TXT_EVOLVE_HAVEITEMS"));
					popup.addCallback(toCallable(delegate(){
						evolveCard();
					}));
				}else {
					evolveCard();
				}
			}else {
				evolveCard();
			}
		}
	}	
	private void evolveCard()
	{
		// apiData is shared with the service layer. It is cleared first so earlier keys don't leak
		// into the EVOLVE_CARDS request, and the reply comes back through update.
		Hashtable pTable =  BaseService.apiData;
		pTable.Clear ();	               
		pTable["cardOne"] = m_selectCard;
		pTable["cardTwo"] = m_selectSecondCard;
		pTable["withWish"] = m_withWish;
		m_game.handleMessage(0, GameState.EVOLVE_CARDS);
		m_clickable = false;	
	}
	/// <summary>
	/// With m_needRefresh still true, the popup opens only after update receives the "cards" reply;
	/// otherwise it opens at once.
	/// </summary>
	private void chooseFirstCard(UIButton p_button)
	{
		if(m_canClickFirst){
			m_canClickFirst = false;
			if(m_needRefresh)m_game.handleMessage(0, GameState.GET_ALLCARD);
			else popupChooseFirstCard();	
		}
	}		
	private void chooseSecondCard(UIButton p_button)
	{
		if(null == m_selectCard){
			InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
			tempPopup.showIcon(false);
			tempPopup.setContent(Localization.getString("TXT_CARD_CHOOSEMAINCARD"));
		}else popupChooseSecondCard();			
	}	
	/// <summary>
	/// Toggles the wish option. Turning it on needs a wish count above zero; turning it off always
	/// succeeds.
	/// </summary>
	private void clickWish(UIButton p_button)
	{
		if(m_withWish){
			m_withWish = false;	
			m_checkBoxYes.visible = m_withWish;
		}else{
			if(m_game.user.wish>0){
				m_withWish = true;	
				m_checkBoxYes.visible = m_withWish;
			}else{
				InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
				tempPopup.showIcon(false);
				tempPopup.setContent(Localization.getString("TXT_CARD_NOWISH"));
			}
		}		
	}	
	/// <summary>
	/// Collects main-card candidates from lineup and deck together, keeping the current main card
	/// marked as selected in the chooser.
	/// </summary>
	private void popupChooseFirstCard()
	{
		m_canClickFirst = true;
		Hashtable selectCard = new Hashtable();
		if(null !=m_selectCard)selectCard[m_selectCard] = true;
		Deck deck = m_game.user.deck;		
		UnityScript.Lang.Array lineup = deck.lineup;
		UnityScript.Lang.Array decks = deck.deck;
		UnityScript.Lang.Array cards = lineup.Concat(decks);
		UnityScript.Lang.Array canEvolveCards = new UnityScript.Lang.Array();
		for(int i=0; i<cards.Count ; i++)
		{
			Card card_i = cards[i] as Card;
			int cardsDeckNum = 0;
			Card playerGearCard = null;
			// Gear at generation 5 or more is skipped outright and never offered as a main card.
			if(card_i.type == (int)CardType.Gear && card_i.generation >=5){
				continue;
			}
			for(int j=0 ; j< cards.Count; j++)
			{
				Card card_j = (Card)cards[j];
				// Counts other card objects that share baseId and generation and whose own state
				// is not UnUsable. Two copies of a generation-2 gear count each other, so both are
				// offered.
				if(card_i != card_j && card_i.baseId == card_j.baseId && card_i.generation == card_j.generation && card_j.cardState != (int)CardState.UnUsable) cardsDeckNum++;	
				PlayerCard playerCard = null;
				GearCard gearCard = null;
				// For a player, each gear card that can power the player's equipped piece records
				// that slot's equipped card; a later match overwrites an earlier one.
				if(card_i.type == (int)CardType.Player && card_j.type == (int)CardType.Gear){
					playerCard = card_i as PlayerCard;
					gearCard = card_j as GearCard;
					if(canPowerPlayerGear(playerCard,gearCard)){
						int subType = card_j.subtype;
						if(subType ==(int) GearCardType.Head ) playerGearCard =playerCard.headCard;
						else if(subType ==(int) GearCardType.Arms )playerGearCard = playerCard.armsCard;
						else if(subType == (int)GearCardType.Shoes )playerGearCard = playerCard.shoesCard;			
					}		
				}					
			}
			// Players also need generation below 5 and level at or above maxLevel. A level 20 of
			// 30 player with a duplicate is left out.
			if(cardsDeckNum>0){
				bool pass = true;					
				if(card_i.type == (int)CardType.Player){
					PlayerCard tempCard1 = card_i as PlayerCard;	
					if(tempCard1.generation >= 5 || tempCard1.level<tempCard1.maxLevel)pass = false;	
				}
				if(pass)canEvolveCards.Add(card_i);
			}
			// The player's equipped gear is offered even when the player itself failed the checks
			// above.
			if(null != playerGearCard)canEvolveCards.Add(playerGearCard);
		}
		if(canEvolveCards.Count>0){
			ChooseCardPopup popup = (ChooseCardPopup)(m_game.getUI().showScreenOver(48));
			canEvolveCards = deck.sortDeck(canEvolveCards, 0);					
			popup.setTips(Localization.getString ("TXT_TRAIN_TIPS"));
			popup.populateData(canEvolveCards, selectCard,1);
			// The popup returns the chosen cards as Hashtable keys.
			popup.addCloseCallback(toCallable(delegate(Hashtable p_selectCard){
				chooseFirstCardFinished(p_selectCard);
			}));			
		}else {
			InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
			tempPopup.showIcon(false);
			tempPopup.setContent(Localization.getString("TXT_CARD_NOEVOLVECARD"));
		}
	}
	private void popupChooseSecondCard()
	{
		Hashtable selectCard = new Hashtable();
		if(null !=m_selectSecondCard)selectCard[m_selectSecondCard] = true;
		// An empty feed list stops here. A player or gear main card at generation 5 or more shows
		// the cannot-evolve message instead of the chooser.
		if ( null == m_feedCards || m_feedCards.Count == 0) {
			InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
			tempPopup.showIcon(false);
			tempPopup.setContent(Localization.getString("TXT_EVOLVE_NOFEEDCARD"));				
			return;
		}else if((m_selectCard.type == (int)CardType.Player&&m_selectCard.generation >= 5)|| 
				(m_selectCard.type == (int)CardType.Gear &&m_selectCard.generation >= 5) ){
			InfoPopup tempPopup = (InfoPopup)(m_game.getUI().showScreenOver(41));
			tempPopup.showIcon(false);
			tempPopup.setContent(Localization.getString("TXT_CARD_CANNOTEVOLVE"));	
		}else{	
			ChooseCardPopup popup = (ChooseCardPopup)m_game.getUI().showScreenOver(48);
			popup.addCloseCallback(toCallable(delegate(Hashtable p_selectCard){
				chooseSecondCardFinished(p_selectCard);
			}));
			Deck deck = m_game.user.deck;	
			// The feed list is re-sorted in place before display, so m_feedCards keeps the sorted
			// order afterwards.
			m_feedCards = deck.sortDeck(m_feedCards, 0);						
			popup.setTips(Localization.getString ("TXT_TRAIN_TIPS"));
			popup.populateData(m_feedCards, selectCard,1);
		}
	}
	private void toCardContorl()
	{
		if(EvolvePlayerScreenV2.prevScreen != string.Empty ){
			m_game.handleMessage(0,EvolvePlayerScreenV2.prevScreen);			
		}else {
			m_game.handleMessage(0,GameState.GOTO_CARDCONTROL);
		}
		dispose();
	}
	/// <summary>
	/// The main card is the last key enumerated. With the single-key tables built in this class,
	/// that is the only key.
	/// </summary>
	private void chooseFirstCardFinished(Hashtable p_selectCard)
	{
		if(p_selectCard.Count>0){
			foreach(object c in p_selectCard.Keys)
			{
				m_selectCard = c as Card;	
			}
			// hasPowerup results 2 and 1 choose the two flag forms of assignCard; any other value
			// uses the plain form.
			int hasPowerup1 = m_game.user.deck.hasPowerup(m_selectCard);
			if(hasPowerup1==2){
				m_firstCard.assignCard(m_selectCard,false,true);
			}else if(hasPowerup1==1){
				m_firstCard.assignCard(m_selectCard,true,false);							
			}else {
				m_firstCard.assignCard(m_selectCard);							
			}
			m_firstCardBtn.visible = false;
			m_moneyLabel.text = m_selectCard.evolveCost + "";
			m_moneyCost = m_selectCard.evolveCost;					
			m_feedCards.Clear();				
			Card ownCard = m_selectCard;
			Deck deck = m_game.user.deck;	
			// Feed candidates come from deck.deck only, unlike the main-card list, which also
			// includes the lineup.
			UnityScript.Lang.Array decks = deck.deck;
			foreach(Card card in decks)
			{
				// Another card with the same baseId and generation is a feed candidate. For a
				// player main card, gear that passes canPowerPlayerGear is added as well.
				if((ownCard != card&& ownCard.baseId == card.baseId && ownCard.generation == card.generation)){
					m_feedCards.Add(card);
				}

				PlayerCard playerCard = null;
				GearCard gearCard = null;
				if(ownCard.type == (int)CardType.Player && card.type == (int)CardType.Gear){
					playerCard = ownCard as PlayerCard;
					gearCard = card as GearCard;
					if(canPowerPlayerGear(playerCard,gearCard)){
						m_feedCards.Add(card);
					}					
				}					
			}
			
			// Auto-picking the first candidate fills the second slot and builds the preview
			// without a second tap.
			if(m_feedCards.Count > 0 && null != m_feedCards[0]){
				Hashtable selectCard = new Hashtable();
				selectCard[m_feedCards[0]] = true;
				chooseSecondCardFinished(selectCard);
			}
			m_firstCard.alpha = 1;
			m_secondCard.alpha = 1;
			if(m_fte2 == false && TutorialController.isStatus(Tutorial.EvolvePlayer)){
				m_fte2 = true;
				TutorialController.run();
			}		
		}		
	}
	/// <summary>
	/// Copies only the fields the card view shows, so raising generation on the preview leaves the
	/// owned card untouched.
	/// </summary>
	private PlayerCard copyPlayerCard(PlayerCard card)
	{
		PlayerCard pCard = new PlayerCard();
		pCard.name = card.name;
		pCard.baseId = card.baseId;
		pCard.tier = card.tier;
		pCard.type = card.type;
		pCard.generation = card.generation;
		pCard.icon = card.icon;
		pCard.level = card.level;
		pCard.maxLevel = card.maxLevel;
		pCard.positionAbbreviation = card.positionAbbreviation;
		return pCard;
	}	
	private GearCard copyGearCard(GearCard card)
	{
		GearCard pCard = new GearCard();
		pCard.name = card.name;
		pCard.baseId = card.baseId;
		pCard.tier = card.tier;
		pCard.type = card.type;
		pCard.generation = card.generation;
		pCard.icon = card.icon;	
		return pCard;
	}
	private void generatePreviewCard()
	{
		if(m_selectCard.type == (int)CardType.Player){
			PlayerCard card1 = m_selectCard as PlayerCard;
			PlayerCard previewCard = copyPlayerCard(card1);
			previewCard.generation++;
			previewCard.maxLevel += 1;
			PlayerCard card2 = m_selectSecondCard as PlayerCard;
			// Each equipped gear adds a third of one percent; 3 pieces on card1 gives 0.01.
			float armsLift = card1.getCardEquipNumbers() / 3.0f * 0.01f;
			float armsReduct = null != card2 ? card2.getCardEquipNumbers() / 3.0f * 0.01f : 0f;
			float levelLift = null != card2 ? card2.level * 1.0f / card2.maxLevel * 0.02f : 0f;
			// Example: card1 with 3 gear (0.01), card2 with none (0), and card2 at level 10 of 20
			// (0.01) gives 1 + 0.01 + 0 + 0.06 + 0.02 + 0.01 = 1.10.
			float totalLift = 1 + armsLift + armsReduct + 0.06f + 0.02f + levelLift;	
			// Each stat is scaled and rounded on its own before summing, so with a 1.10
			// multiplier, shoot 50 gives 55 and dunk 41 gives 45.1, rounded to 45.
			previewCard.previewRating = (int)(Math.Round (card1.totalShoot * totalLift)+
										Math.Round(card1.totalDunk * totalLift)+
										Math.Round(card1.totalPass * totalLift)+
										Math.Round(card1.totalDefense * totalLift)+
										Math.Round(card1.totalSpeed * totalLift)+
										Math.Round(card1.totalRebound * totalLift) + 
										Math.Round(card1.totalAwareness * totalLift));
			m_previewEvolvedCard = previewCard;
		}else {		
			GearCard card1 = m_selectCard as GearCard;
			GearCard previewCard = copyGearCard(card1);
			previewCard.generation++;
			// Looks for the row whose baseCardId and generation match the incremented preview. If
			// none matches, the preview keeps only the copied fields and no skills are set.
			for(int i=0;i<m_archeGearData.Count;i++){
				Hashtable hash =m_archeGearData[i] as Hashtable;
				int baseCardId = int.Parse(hash["baseCardId"].ToString());
				int generation = int.Parse(hash["generation"].ToString());
				if(baseCardId == previewCard.baseId && generation == previewCard.generation){
					int pShoot =int.Parse(hash["shoot"].ToString());
					int pDunk = int.Parse(hash["dunk"].ToString());
					int pDefense = int.Parse(hash["defense"].ToString());
					int pRebound = int.Parse(hash["rebound"].ToString());
					int pPassing = int.Parse(hash["passing"].ToString());
					int pVision = int.Parse(hash["vision"].ToString());
					int pSpeed = int.Parse(hash["speed"].ToString());
					previewCard.setSkills(pShoot, pDunk, pDefense, pRebound, pPassing, pVision, pSpeed);
					break;
				}
			}
			m_previewEvolvedCard = previewCard;
		}
		// Swaps the placeholder image for the preview card and dims it with the half-transparent
		// cover until the evolve completes.
		m_thirdCardImg.visible = false;
		m_thirdCard.assignCard(m_previewEvolvedCard);
		m_previewCover.alpha = 0.5f;	
	}		
	/// <summary>
	/// Same last-key pick as the main card; the preview is built once both cards are set.
	/// </summary>
	private void chooseSecondCardFinished(Hashtable p_selectCard)
	{
		if(p_selectCard.Count>0){
			foreach(object c in p_selectCard.Keys)
			{
				m_selectSecondCard = c as Card;	
			}
			int hasPowerup2 = m_game.user.deck.hasPowerup(m_selectSecondCard);
			if(hasPowerup2==2){
				m_secondCard.assignCard(m_selectSecondCard,false,true);
			}else if(hasPowerup2==1){
				m_secondCard.assignCard(m_selectSecondCard,true,false);							
			}else {
				m_secondCard.assignCard(m_selectSecondCard);							
			}
			m_secondCardBtn.visible = false;		
			if(null != m_selectSecondCard&&null != m_selectCard){
				generatePreviewCard();
			}		
			m_firstCard.alpha = 1;
			m_secondCard.alpha = 1;
		}
	}
	/// <summary>
	/// True only when the gear is below generation 5 and the player has gear in the same slot that
	/// is also below generation 5, with the same baseId and generation. For example, equipped arms
	/// 7 at gen 2 with offered arms 7 at gen 2 passes. Unknown subtypes leave oldGear null and give
	/// false.
	/// </summary>
	private bool canPowerPlayerGear(PlayerCard p_player, GearCard p_gear)
	{
		if(p_gear.generation >=5)return false;
		GearCard oldGear= null;
		int pSubtype = p_gear.subtype;
		if(pSubtype ==(int) GearCardType.Head ) oldGear =p_player.headCard;
		else if(pSubtype ==(int) GearCardType.Shoes )oldGear =p_player.shoesCard;
		else if(pSubtype == (int)GearCardType.Arms )oldGear =p_player.armsCard;
		if(null != oldGear){
			if(oldGear.generation >= 5)return false;
			if(oldGear.baseId == p_gear.baseId && oldGear.generation == p_gear.generation)return true;
		}
		return false;					
	}
	/// <summary>
	/// Called from update with the evolve reply. Success shows the evolved card and starts the
	/// fly-in animation. Failure shows an error, and its callback drops the feed card.
	/// </summary>
	public virtual void evolveFinished(bool p_isSuccess)
	{
		m_clickable = true;
		Deck deck = m_game.user.deck;	
		Wallet userWallet = m_game.user.wallet;
		m_diamonds.tickToValue(m_game.user.wish);
		if(p_isSuccess){
			m_firstCardBtn.visible = true;
			m_secondCardBtn.visible = true;
			if(null != m_evolvedCard){
				m_thirdCard.assignCard(m_evolvedCard);
				m_thirdCardImg.visible = false;
			}
			m_coins.tickToValue(userWallet.igc);
			flySourceCard();
			
		}else {
			m_coins.tickToValue(userWallet.igc);
			ErrorPopup2 errorPopup = (ErrorPopup2)(m_game.getUI().showScreenOver(42));
			errorPopup.setContent(Localization.getString("TXT_CARD_EVOLVEFAILD"));
			errorPopup.addCallback(toCallable(delegate(){
				clearSecondCard();
			}));
		}
	}	
	/// <summary>
	/// Removes the failed feed card from the candidate list so it is not offered again, and
	/// restores the empty preview slot.
	/// </summary>
	private void clearSecondCard()
	{
		m_secondCard.alpha = 0;
		m_secondCardBtn.visible = true;
		m_feedCards.Remove(m_selectSecondCard);
		m_selectSecondCard = null;
		m_thirdCardImg.visible = true;
		m_previewCover.alpha = 0;
	} 
	/// <summary>
	/// Fades the preview cover out over 0.8 seconds, then gives the tutorial its chance to advance.
	/// </summary>
	private void hideCover()
	{
		m_previewCover.tweenTo(.8f, 0, 
			tweenParams(
			new Hash{
				{"target",TargetVar.alpha},
				{"value",0f}
			}),toCallable(delegate(){
				runFTE ();
			}));
	}
	private void runFTE()
	{
		if(m_fte3 == false && TutorialController.isStatus(Tutorial.EvolvePlayer)){
			m_fte3 = true;
			TutorialController.run();
		}
	}
	/// <summary>
	/// Both source cards move to the third slot and fade out: the first over 0.4 seconds after a
	/// 0.1 delay, the second over 0.3 seconds.
	/// </summary>
	private void flySourceCard()
	{
		m_firstCard.tweenTo(.4f, 0.1f,
			tweenParams(
			new Hash{
				{"target",TargetVar.X},
				{"value",m_orignalCard3Position.x}
			},
			new Hash{
				{"target",TargetVar.Y},
				{"value",m_orignalCard3Position.y}
			},
			new Hash{
				{"target",TargetVar.alpha},
				{"value",0f}
			}),
			toCallable(delegate(){
				flySourceCard1Finish();
			}));
		
		m_secondCard.tweenTo(.3f, 0,
			tweenParams(
			new Hash{
				{"target",TargetVar.X},
				{"value",m_orignalCard3Position.x}
			},
			new Hash{
				{"target",TargetVar.Y},
				{"value",m_orignalCard3Position.y}
			},
			new Hash{
				{"target",TargetVar.alpha},
				{"value",0f}
			}),
			toCallable(delegate(){
				flySourceCard2Finish();
			}));
		
	}
	/// <summary>
	/// Clears the main selection and snaps the hidden card back with a zero-length tween. Its alpha
	/// stays 0 until the next selection sets it to 1.
	/// </summary>
	private void flySourceCard1Finish()
	{
		m_selectCard = null;
		m_firstCard.tweenTo(.0f,0,
			tweenParams(
			new Hash{
				{"target",TargetVar.X},
				{"value",m_orignalCard1Position.x}
			},
			new Hash{
				{"target",TargetVar.Y},
				{"value",m_orignalCard1Position.y}
			}), null);
		hideCover();	
	}
	private void flySourceCard2Finish()
	{
		m_selectSecondCard = null;
		m_secondCard.tweenTo(.0f,0,
			tweenParams(
			new Hash{
				{"target",TargetVar.X},
				{"value",m_orignalCard2Position.x}
			},
			new Hash{
				{"target",TargetVar.Y},
				{"value",m_orignalCard2Position.y}
			}), null);
	}
	/// <summary>
	/// Reads the mock gear JSON; the "GearCard" list becomes m_archeGearData for gear previews.
	/// </summary>
	private void _load()
	{
		TextAsset txt = Resources.Load(m_previewDataPath) as TextAsset;
		if ((null != txt)&&(null != txt.text))
		{
			Hashtable ht = MiniJSON.MiniJSON.jsonDecode(txt.text) as Hashtable;
			if(null != ht)m_archeGearData =  new UnityScript.Lang.Array((ht["GearCard"] as ArrayList).ToArray());
		}			
	}
	/// <summary>
	/// Polls apiData once per frame. Each handled reply clears the table, so it is not processed
	/// twice.
	/// </summary>
	public override void update ()
	{
		base.update ();
		Hashtable pTable =  BaseService.apiData;
		UnityScript.Lang.Array cards = pTable["cards"] as UnityScript.Lang.Array;
		if(null !=cards){
			m_needRefresh = false;
			popupChooseFirstCard();
			pTable.Clear();
		}
		if(null != pTable["isSuccess"]){
			bool isSuccess = (bool)pTable["isSuccess"] ;
			if(isSuccess){
				Card evolvedCard = pTable["evolvedCard"] as Card;
				// A success reply without an evolvedCard leaves the table uncleared, so it is
				// checked again next frame.
				if(null != evolvedCard){
					m_evolvedCard = evolvedCard;
					evolveFinished(isSuccess);
					pTable.Clear();		
				}				
			}else{
				evolveFinished(isSuccess);
				pTable.Clear();
			}
		}
		// A "choseCard" entry sets the main card the same way a popup choice does.
		Card pChoseCard = pTable["choseCard"] as Card;
		if(null!=pChoseCard){
			Hashtable chooseCard = new Hashtable();
			chooseCard[pChoseCard] = true;
			chooseFirstCardFinished(chooseCard);
			pTable.Clear();
		}
		if(m_fte == false && TutorialController.isStatus(Tutorial.EvolvePlayer)){
			m_fte = true;
			TutorialController.run();
		}
	}
	/// <summary>
	/// Resets both static fields so the next screen starts with no preselected card and the default
	/// return target.
	/// </summary>
	public override void dispose ()
	{
		EvolvePlayerScreenV2.prevScreen = string.Empty ;
		curPlayerCard = null ;
		base.dispose ();
	}					

}
