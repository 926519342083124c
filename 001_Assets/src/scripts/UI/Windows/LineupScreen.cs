/*
 * Shows the user's sorted lineup in a page table. Each cell is drawn by drawLineup with the card's
 * power-up state, a glow when the deck holds a better player card, and a position label. Tapping a
 * card opens a detail overlay and hides the share button, which showShareButton shows again. The
 * share button posts a localized message containing the team name. update starts two tutorial
 * steps, each at most once per screen.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class LineupScreen : UIWindowWithBar  {
	private float m_originalY;
	private UIPageTable m_pageTable;
	private Card m_currViewedCard;
	private UIButton m_shareButton;
	
	private bool m_fte = false;
	private bool m_fteTrain = false;
	
	public LineupScreen (GameMain p_game) : base(p_game) {
		LineupScreen t = this;

		((UIContainer)t).parseFile ("UIData/LineupScreen");
		((UIElement)t).name = "LineupScreen";
		
		// _setupLocal assigns m_pageTable, which _addListener then iterates, so the order matters.
		t._setupLocal ();
		t._addListener ();
	}
	
	private void _setupLocal() {
		((UIWindowWithBar)this).addReturnCallback (new ButtonCallable(onReturnClick));
		
		((User)m_game.user).deck.collectDoubles (false);
		m_pageTable = ((((UIContainer)this).getView("pageTable")) as UIPageTable);
		m_pageTable.data = ((User)m_game.user).deck.sortedLineup;
		m_pageTable.callback = new CallableAction(drawLineup);
		m_pageTable.draw();
		
		// Add share button to the bottom
		UIContainer barC = (((UIContainer)this).getView ("barContainer")) as UIContainer;
		// The share button is created only when the layout contains "barContainer".
		if (null != barC) {
			Hashtable btnData = UIContainer.loadFile ("UIData/BottomShareButton");
			m_shareButton = UIContainer.createUI(btnData, true, false) as UIButton;
			barC.addElement(m_shareButton);
			((UIContainer)m_shareButton).refreshPosition();
			
			m_shareButton.addClickCallback(new ButtonCallable(onShare));
		}
	}
	
	private void _addListener()	{
		// Each of the numElements reusable cells, "cardBackground.i", opens the card detail
		// overlay.
		for (int i = 0; i < m_pageTable.numElements; i++) {
			UIButton card = (((UIContainer)m_pageTable).getView ("cardBackground." + i)) as UIButton;
			card.addClickCallback (new ButtonCallable(viewCard));
		}		
	}
	
	private void onReturnClick(UIButton p_button)
	{
		m_game.handleMessage(0, GameState.GOTO_CARDCONTROL);
	}
	
	virtual public void viewCard(UIButton p_button) {
		// A card already held in CardDetailPopup.curPlayerCard blocks opening a second detail
		// view. The hit index is the text after the last UIPageTable.DELIMITER in the button name.
		if (null == CardDetailPopup.curPlayerCard) {
			string index = p_button.name.Substring(p_button.name.LastIndexOf((UIPageTable.DELIMITER)) + 1);
			CardDetailPopup.curPlayerCard = m_pageTable.getDataByHitIndex(UnityBuiltins.parseInt(index)) as UserPlayerCard; 
			CardDetailPopup.prevScreen = GameState.GOTO_LINEUP;
			((UIContainer)m_shareButton).visible = false;
			m_game.getUI().showScreenOver(54);
		}
	}
	
	virtual public void showShareButton() {
		((UIContainer)m_shareButton).visible = true;
	}

	void onShare(UIButton p_button) {
		// The two localized strings are joined before the "{teamName}" placeholder is replaced, so
		// the placeholder may appear in either string.
		string template = Localization.getString("TXT_SHARE_MYTEAM");
		template += Localization.getString("TXT_LABEL_COMMONSHARE");
		template = template.Replace("{teamName}", m_game.user.teamVo.teamName);
		
		m_game.onShare(template);
	}
	
	virtual public void toEvolve(UIButton p_button) {
		string index = p_button.name.Substring(p_button.name.LastIndexOf(UIPageTable.DELIMITER) + 1);
		Card choseCard = m_pageTable.getDataByHitIndex(UnityBuiltins.parseInt(index)) as Card;
		
		// apiData is cleared first, so only "choseCard" reaches the evolve screen.
		BaseService.apiData.Clear ();
		BaseService.apiData["choseCard"] = choseCard;
		
		m_game.handleMessage (0, GameState.SCREEN_EVOLVEPLAYER);
	}

	override public void dispose() {
		base.dispose();
		m_pageTable = null;
		m_currViewedCard = null;
	}
	
	private void drawLineup (object p_data, int p_index)
	{
		PlayerCard cardData = p_data as PlayerCard;
		
		UIImage glow = ((((UIContainer)this).getView ("cardGlow." + p_index) as UIImage));
		// The glow is shown only when the deck reports a better player card than this one.
		if (((User)m_game.user).deck.hasBetterPlayerCard(cardData)) {
			((UIContainer)glow).visible = true;
		} else {
			((UIContainer)glow).visible = false;
		}
		bool evolveButtonVisible = ((User)m_game.user).deck.canEvolve(cardData as Card);
		
		UICardV2 card = (((UIContainer)this).getView ("cardBackground." + p_index) as UICardV2);
		// hasPowerup is 2 → assignCard(card, false, true), 1 → (true, false), any other value →
		// the plain overload.
		int hastPowerUp = ((User)m_game.user).deck.hasPowerup(cardData);
		if (hastPowerUp == 2) {
			card.assignCard (cardData, false, true);
		} else if (hastPowerUp == 1) {
			card.assignCard (cardData, true, false);
		} else {
			card.assignCard (cardData);
		}

		UILabel positionLabel = ((((UIContainer)this).getView ("positionLabel." + p_index)) as UILabel);
		int position = cardData.position;
		// Positions 1–5 each get a fixed label; any other value leaves the label's previous text
		// in place.
		if (position == 1) {
			positionLabel.text = "控 球 后 卫";
		} else if (position == 3) {
			positionLabel.text = "小 前 锋";	
		} else if (position == 5) {
			positionLabel.text = "中  锋";
		} else if (position == 4) {
			positionLabel.text = "大 前 锋";
		} else if (position == 2) {
			positionLabel.text = "得 分 后 卫";
		}
	}
	
	override public void update() {
		base.update();
		// The flags make each tutorial step start at most once per screen instance, even though
		// update runs repeatedly.
		if(!m_fte && TutorialController.isStatus(Tutorial.ViewLineup)) {
			m_fte = true;
			TutorialController.run();
		}
		
		if(!m_fteTrain && TutorialController.isStatus(Tutorial.TrainPlayer)) {
			m_fteTrain = true;
			TutorialController.run();
		}
	}
}
