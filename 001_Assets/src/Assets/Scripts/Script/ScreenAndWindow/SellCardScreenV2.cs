/*
 * Shows the user's deck in a swipe list, lets the user mark cards for sale with a running count
 * and coin total, and sends the marked cards as a sell query. The constructor parses the layout,
 * binds the views, wires a click handler to every cell and fills the list with the sorted deck.
 * The list calls drawDeck for each visible cell, and clicks go to selectCard, which updates
 * m_selected. The sell button may ask for confirmation before sellCards issues the query.
 * sellFinished then resets the screen, but only after a sell from this screen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class SellCardScreenV2 : UIEADBarWindow
{
	/// <summary>
	/// Wraps a C# delegate as a Boo ICallable, so UI widgets can invoke it with an object[] of
	/// arguments.
	/// </summary>
	private sealed class Callback : Boo.Lang.ICallable
	{
		private readonly Func<object[], object> m_body;
		
		public Callback(Func<object[], object> p_body)
		{
			m_body = p_body;
		}
		
		public object Call(object[] p_args)
		{
			return m_body(p_args);
		}
	}
	
	private bool m_isDeck;
	/// <summary>
	/// Set by sellCards and checked by sellFinished, so a finish notice with no preceding sell is
	/// ignored.
	/// </summary>
	private bool m_afterSell;
	
	protected UISwipeList m_pageTable;
	protected UILabel m_deckSpace;
	protected UILabel m_cardNumber;
	protected UILabel m_moneyCount;
	protected UIButton m_sellButton;
	protected Hashtable m_flipped;
	/// <summary>
	/// Keys are the selected Card objects; a card counts as selected when it is present as a key.
	/// </summary>
	protected Hashtable m_selected;
	
	/// <summary>
	/// The cards to sell, rebuilt from m_selected on each sell-button click and handed to the sell
	/// query.
	/// </summary>
	private Array m_cards;
	/// <summary>
	/// Chooses which success message sellFinished shows.
	/// </summary>
	private bool exsistPlayerCard;
	
	public SellCardScreenV2(GameMain p_game) : base(p_game)
	{
		m_flipped = new Hashtable();
		m_selected = new Hashtable();
		m_cards = new Array();
		showPolish = false;
		parseFile("UIData/SellCardScreenV2");
		name="SellCardScreenV2";
		// The views must be bound first, because _addListener and populateData both use
		// m_pageTable.
		_setupLocal();
		_addListener();
		populateData();
	}
	
	private void _setupLocal()
	{
		addCoinsAndDiamonds();
		m_pageTable = getView("swipelist") as UISwipeList;
		m_deckSpace = getView("deckSpace") as UILabel;
		m_cardNumber = getView("cardNumber") as UILabel;
		m_moneyCount = getView("moneyCount") as UILabel;
		m_sellButton = getView("sellButton") as UIButton;

		// The list passes the cell data, hit-target index and item index; the two indices form the
		// "i,j" suffix of the cell's view names.
		m_pageTable.callback = new Callback(args => { drawDeck(args[0], (int)args[1], (int)args[2]); return null; });
		
		Deck d = m_game.user.deck;
		int cnt = d.deck.length;
		int max = d.size;
		// For example, 12 cards in a 40-slot deck shows the label followed by "12/40".
		string dString = Localization.getString("TXT_LABEL_DESKSPACE")+cnt+"/"+max;
		m_deckSpace.text = dString;
		
		Wallet w = m_game.user.wallet;
		if(null!=m_diamonds)
		{
			m_diamonds.value = w.diamond;
			m_diamonds.tickToValue(w.diamond);
		}
		if(null!=m_coins)
			m_coins.value = w.igc;
		m_afterSell = false;
		
		// Returning goes to the card control state and disposes this screen.
		addReturnCallback(new Callback(args => { toCardContorl(); return null; }));
	}
	
	protected virtual void _addListener()
	{
		for(int i=0;i<m_pageTable.numHitTargets;i++)
		{
			for(int j=0;j<m_pageTable.numItems;j++)
			{
				CardFlip btn = m_pageTable.getView("cardBackground."+i+","+j) as CardFlip;
				// The button passes itself as args[0], so selectCard can work out which cell was
				// clicked.
				btn.addClickCallback(new Callback(args => { selectCard(args[0] as UIButton); return null; }));
			}
		}
	}
	
	protected virtual void onClickSellButton(UIButton p_button)
	{
		Card card=null;
		m_cards  = new Array();
		bool sellTier=false;
		foreach(Card key in m_selected.Keys)
		{
			card = key as Card;
			m_cards.push(card);
			// A card of tier 3 or higher means the sale must be confirmed; the sale then runs only
			// from the popup's callback.
			if(card.tier>=3)
				sellTier=true;
		}
		
		if(sellTier) {
			ConfirmPopup popup = m_game.getUI().showScreenOver((int)UIScreen.ConfirmPopup) as ConfirmPopup;
			popup.setText(Localization.getString ("TXT_LABEL_HASHIGHTIER"));
			popup.addCallback(new Callback(args => { sellCards(); return null; }));
			return ;
		}
		
		sellCards();
		
	}
	
	private void sellCards()
	{
		m_afterSell=true;
		// Stays disabled until sellFinished turns it back on.
		m_sellButton.enabled = false;
		Hashtable h = m_game.user.deck.apiData;
		// Cleared so the query carries only the sellCards entry.
		h.Clear();
		h["sellCards"] = m_cards;
		
		// Stops at the first type-4 card, leaving the flag true; with an empty list the flag keeps
		// its previous value.
		for(int i=0;i<m_cards.length;i++) {
			Card card=m_cards[i] as Card;
			if(card.type==4) {
				exsistPlayerCard=true;
				break;
			}
			exsistPlayerCard=false;
		}
		
		m_game.handleMessage((int)Message.QUERY,GameState.SELL_CARD);
	}
	
	
	
	protected virtual void flipCard(UIButton p_button)
	{
		int cellId = m_pageTable.getIndex(p_button);
		Card card = m_pageTable.getDataByIndex(cellId) as Card;
		// Only type-4 cards flip.
		if(card.type!=4)
			return ;
		CardFlip btn = p_button as CardFlip;
		if(null!=btn) btn.flip();
	}
	
	protected virtual void showStatDeck(UIButton p_button)
	{

	}
	
	protected virtual void selectCard(UIButton p_button)
	{
		int currNumCards = 0;
		int cellId = m_pageTable.getIndex(p_button);
		Card card = m_pageTable.getDataByIndex(cellId) as Card;
		// Takes the last three characters of the name, so "cardBackground.2,5" gives "2,5"; this
		// holds only while both indices are single digits.
		string strIndex = p_button.name.Substring(p_button.name.Length-3);
		UIImage border = m_pageTable.getView("chose."+strIndex) as UIImage;
		UICardV2 cardBG = m_pageTable.getView("cardBackground."+strIndex) as UICardV2;
		
		if(null!=m_selected[card])
		{
			m_selected.Remove(card);
			border.visible = false;
		}
		else
		{
			m_selected[card] = true;
			border.visible = true;
		}
		// A hidden card background keeps its border hidden even when selected.
		if(null!=cardBG && !cardBG.visible)
			border.visible = false;
		
		Card c;
		int totalSellValue=0;
		// The count and total are recomputed from the whole selection, not adjusted step by step.
		foreach(object key in m_selected.Keys)
		{
			c = key as Card;
			totalSellValue += CardConstants.instance().getSellValue(c);
			currNumCards++;
		}
		int coin = m_game.user.wallet.igc;
		int maxCoins = m_game.user.wallet.maxCoins;
		// For example, with 900 coins, a cap of 1000 and a selection worth 150, 1050 exceeds the
		// cap. The clicked card is dropped and its value taken back off the total.
		if(coin +totalSellValue >maxCoins) {
			ErrorPopup2 popup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent(Localization.getString ("TXT_POPUP_MAXGOLD"));
			if(null!=m_selected[card])
			{
				m_selected.Remove(card);
				border.visible = false;
			}
			currNumCards--;
			totalSellValue -= CardConstants.instance().getSellValue(card);
		}
		
		
		m_cardNumber.text = currNumCards +"";
		m_moneyCount.text = totalSellValue +"";
		
		// wipeCallbacks runs before any new handler is added, so repeated clicks never stack sell
		// handlers.
		if(currNumCards>0)
		{
			m_sellButton.normalState = "Match/start_btn";
			m_sellButton.overState = "Match/start_btn_hover";
			m_sellButton.downState = "Match/start_btn_hover";
			m_sellButton.wipeCallbacks();
			m_sellButton.addClickCallback(new Callback(args => { onClickSellButton(args[0] as UIButton); return null; }));
		}
		else
		{
			m_sellButton.normalState = "Mission/V2/btn_gray";
			m_sellButton.overState = "Mission/V2/btn_gray";
			m_sellButton.downState = "Mission/V2/btn_gray";
			m_sellButton.wipeCallbacks();
		}
	}
	
	
	private void toCardContorl()
	{
		m_game.handleMessage((int)Message.QUERY,GameState.GOTO_CARDCONTROL);
		dispose();
	}
	
	protected virtual void populateData()
	{
		Deck d = m_game.user.deck;
		Array cards = d.deck;
		Array deck = d.sortDeck(cards,1);
		m_pageTable.data = deck;
		m_selected.Clear();
		m_flipped.Clear();
		m_pageTable.reset();
		m_pageTable.draw();
	}
	
	protected virtual void drawDeck(object p_data, int p_index, int p_draw)
	{
		Card card = p_data as Card;
		string cardIndex = "" + p_index + "," + p_draw;
		if(null==card)
			return;
		UICardV2 cardBG = m_pageTable.getView("cardBackground."+cardIndex) as UICardV2;
		Deck d = m_game.user.deck;
		bool newCard = d.checkNewCard(card);
		
		UIImage border = m_pageTable.getView("chose."+cardIndex) as UIImage;
		// Border state comes from m_selected, so selections survive swiping and redrawing.
		border.visible = null!=m_selected[card];
		
		// Results 2 and 1 pass different flags to assignCard; any other result uses the default
		// call.
		int hasP = m_game.user.deck.hasPowerup(card,true);
		if(hasP==2)
			cardBG.assignCard(card,false,true);
		else if(hasP==1)
			cardBG.assignCard(card,true,false);
		else
			cardBG.assignCard(card);
	}
	
	protected virtual void updateDeckSize()
	{
		Deck d = m_game.user.deck;
		int cnt = d.deck.length;
		int max = d.size;
		string dString = Localization.getString("TXT_LABEL_DESKSPACE")+cnt+"/"+max;
		m_deckSpace.text = dString;
	}
	
	protected virtual void unselectAll()
	{
		for(int i=0;i<m_pageTable.numHitTargets;i++)
		{
			for(int j=0;j<m_pageTable.numItems;j++)
			{
				string strIndex = ""+i+","+j;
				UIImage border = m_pageTable.getView("chose."+strIndex) as UIImage;
				border.visible = false;
			}
		}
		m_selected.Clear();
		updateDeckSize();
	}
	
	public virtual void sellFinished()
	{
		if(!m_afterSell) return ;
		m_afterSell=false;
		
		InfoPopup ip = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
		string message ="";
		if(exsistPlayerCard)
			message = Localization.getString("TXT_LABEL_SELLSUCCESS");
		else
			message = Localization.getString("TXT_LABEL_SELLSUCCESS_GEAR");
			
		ip.setContent(message);
		m_sellButton.enabled = true;
		m_sellButton.normalState = "Mission/V2/btn_gray";
		m_sellButton.overState = "Mission/V2/btn_gray";
		m_sellButton.downState = "Mission/V2/btn_gray";
		m_sellButton.wipeCallbacks();
		// The coin counter animates up to the new balance.
		m_coins.tickToValue(m_game.user.wallet.igc);
		
		m_cardNumber.text = 0+"";
		m_moneyCount.text = 0+"";
		// Clears every border and m_selected and refreshes the deck size label.
		unselectAll();
		
		Deck d = m_game.user.deck;
		Array cards = d.deck;
		// The deck is read again so the sold cards disappear from the list.
		Array deck = d.sortDeck(cards,1);
		m_pageTable.data = deck;
		m_pageTable.reset();
		m_pageTable.draw();
	}
	
	public override void dispose()
	{
		base.dispose();
		// References are dropped after the base class has disposed its views.
		m_pageTable = null;
		m_deckSpace = null;
		m_cardNumber = null;
		m_moneyCount = null;
		m_sellButton = null;
		m_flipped = null;
		m_selected = null;
		m_cards = null;
	}
}
