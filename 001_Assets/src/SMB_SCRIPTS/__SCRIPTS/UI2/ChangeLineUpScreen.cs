/// <summary>
/// Lets the player swap one lineup card, given in the static curPlayerCard before construction, for
/// another deck card of the same type and position. Construction parses the layout and fills the
/// left panel with that card's stats and the summed lineup rating. The swipe list then draws the
/// candidates through drawCards. Clicking one runs clickCard, which stores it in targetPlayerCard
/// and fills the right panel with colored stat comparisons and projected ratings. Submitting
/// through setLineup sends SET_LINEUP with the on/off card ids, and returning goes to the state
/// named by prevScreen.
/// </summary>
public class ChangeLineUpScreen : UIWindowWithBar {

	/// <summary>
	/// Card being replaced; set by the caller before construction and read throughout setup.
	/// dispose leaves it unchanged.
	/// </summary>
	static public UserPlayerCard        curPlayerCard;
	/// <summary>
	/// Candidate chosen in clickCard. It stays null until a card is clicked, and setLineup ignores
	/// submits while it is null.
	/// </summary>
	static public UserPlayerCard     targetPlayerCard;

	/// <summary>
	/// State name handed to handleMessage when leaving this screen, either by the back action or
	/// when no current card exists.
	/// </summary>
	static public string prevScreen = "";

	private UISwipeList         m_swipList;
	private UIContainer      m_playerWrapper;

	private UILabel       m_oldTeamRating;
	private UILabel       m_newTeamRating;
	private UILabel     m_oldPlayerRating;
	private UILabel     m_newPlayerRating;

	private UIImage      m_teamRatingArrow;
	private UIImage          m_teamRatingUp;
	private UIImage        m_teamRatingDown;

	private UIImage    m_playerRatingArrow;
	private UIImage        m_playerRatingUp;
	private UIImage      m_playerRatingDown;

	/// <summary>
	/// Deck cards matching the current card's type and position, sorted; backs the swipe list's
	/// data.
	/// </summary>
	private UnityScript.Lang.Array cardArray = new UnityScript.Lang.Array();
	/// <summary>
	/// Sum of lineup ratings at setup; clickCard projects the new team rating from this.
	/// </summary>
	private int ratingSum = 0;
	private int rating = 0;
	
	/// <summary>
	/// Id of the last clicked candidate, so drawCards can show the selected icon again whenever
	/// that card is drawn.
	/// </summary>
	private int selectedCardId = 0;

	/// <summary>
	/// Cleared after a lineup request is sent so repeated submit taps send only one request.
	/// </summary>
	private bool m_clickable = true;

	/// <summary>
	/// Each flag lets its tutorial step run once for this screen instance.
	/// </summary>
	private bool m_fte = false;
	private bool m_fteTrain = false;

	//-------------------------------------------------------------------------
	public ChangeLineUpScreen( GameMain p_game ):base( p_game ) {
		parseFile("UIData/ChangeLineUpScreen");
		name = "ChangeLineUpScreen";
		
		_setupLocals();
	}
	
	//-------------------------------------------------------------------------
	void _setupLocals() {
		// Registered before the null check so the back action works even on the early-exit path.
		addReturnCallback(new ActionCallback(toLineUp));

		// Without a current card the screen leaves at once, and every view field stays null.
		if (curPlayerCard == null) {
			toLineUp();
			return;
		}
		
		m_playerWrapper = getView("playerWrapper") as UIContainer;
		m_playerWrapper.visible = false;

		int i = 0;
		User user = m_game.user;
		UnityScript.Lang.Array benchArray = user.deck.lineup;
		// For example, lineup ratings 70, 65, 80, 72 and 68 give ratingSum 355.
		for (i = 0; i < benchArray.length; i++)
			ratingSum += (benchArray[i] as PlayerCard).rating;

		m_oldTeamRating    = getView("oldTeamRating")    as UILabel;
		// rating keeps this baseline for the up/down comparison in clickCard.
		rating = ratingSum;
		m_oldTeamRating.text = rating.ToString();
		m_newTeamRating    = getView("newTeamRating")    as UILabel;
		m_newTeamRating.visible = false;

		m_oldPlayerRating   = getView("oldPlayerRating")    as UILabel;
		m_oldPlayerRating.text = curPlayerCard.totalRating.ToString();
		m_newPlayerRating   = getView("newPlayerRating")    as UILabel;
		m_newPlayerRating.visible = false;

		m_teamRatingArrow  = getView("teamRatingArrow")  as UIImage;
		m_teamRatingArrow.visible = false;
		m_teamRatingUp     = getView("teamRatingUp")     as UIImage;
		m_teamRatingUp.visible = false;
		m_teamRatingDown   = getView("teamRatingDown")   as UIImage;
		m_teamRatingDown.visible = false;

		m_playerRatingArrow = getView("playerRatingArrow") as UIImage;
		m_playerRatingArrow.visible = false;
		m_playerRatingUp    = getView("playerRatingUp")    as UIImage;
		m_playerRatingUp.visible = false;
		m_playerRatingDown  = getView("playerRatingDown")  as UIImage;
		m_playerRatingDown.visible = false;

		UICardV2 oldCard = getView( "oldCard" ) as UICardV2;
		// hasPowerup returns a code. Code 2 calls assignCard(card, false, true), code 1 calls
		// assignCard(card, true, false), and any other code uses the plain overload. drawCards
		// repeats the same mapping.
		int powerupType = user.deck.hasPowerup( curPlayerCard );
		if ( 2 == powerupType )
			oldCard.assignCard( curPlayerCard, false, true );
		else if ( 1 == powerupType )
			oldCard.assignCard( curPlayerCard, true, false );
		else
			oldCard.assignCard( curPlayerCard );

		UILabel positionLabel  = getView( "positionLabel"  ) as UILabel;
		positionLabel.text = getPositionString( curPlayerCard.position );
		
		UILabel playerBaseLabelLeft = getView("playerBaseLabelLeft") as UILabel;
		playerBaseLabelLeft.text = "Lv " + curPlayerCard.level.ToString() + " " + curPlayerCard.name.ToString();

		UILabel shootLeft  = getView( "shootLeft"  ) as UILabel;
		shootLeft.text      = curPlayerCard.totalShoot.ToString();
		UILabel dunkLeft   = getView( "dunkLeft"   ) as UILabel;
		dunkLeft.text      = curPlayerCard.totalDunk.ToString();
		UILabel passLeft   = getView( "passLeft"   ) as UILabel;
		passLeft.text       = curPlayerCard.totalPass.ToString();
		UILabel speedLeft  = getView( "speedLeft"  ) as UILabel;
		speedLeft.text      = curPlayerCard.totalSpeed.ToString();
		UILabel defenseLeft   = getView( "defenseLeft"   ) as UILabel;
		defenseLeft.text    = curPlayerCard.totalDefense.ToString();
		UILabel reboundLeft   = getView( "reboundLeft"   ) as UILabel;
		reboundLeft.text   = curPlayerCard.totalRebound.ToString();
		UILabel visionLeft = getView( "visionLeft" ) as UILabel;
		visionLeft.text     = curPlayerCard.totalAwareness.ToString();
		
		UnityScript.Lang.Array deckArray = user.deckCards;
		Card card = null;
		PlayerCard playerCard = null;
		// Collects candidates by matching both type and position against the current card.
		for (i = 0; i < deckArray.length; i++) {
			card = deckArray[i] as Card;
			if (card.type == curPlayerCard.type) {
				playerCard = card as PlayerCard;
				if (playerCard.position == curPlayerCard.position)
					cardArray.Add(playerCard);
			}
		}
		// Sorted with mode 0, and the returned array replaces the unsorted list.
		cardArray = user.deck.sortDeck(cardArray, 0);
		
		m_swipList = getView("swipelist") as UISwipeList;
		// The callback is set before data, reset and draw so the first draw can already call
		// drawCards.
		m_swipList.callback = new CallbackAdapter(drawCards);
		m_swipList.data = cardArray;
		m_swipList.reset();
		m_swipList.draw();

		m_clickable = true;
		(getView("submit") as UIButton).addClickCallback( new ActionCallback(setLineup) );
	}
	
	/// <summary>
	/// Maps a position value to its localized label. Unknown values return null.
	/// </summary>
	private string getPositionString( int pos ) {
		switch ( pos ) {
			case (int)eUserPlayerPosition.SF:
				return Localization.getString("TXT_POSITION_SF");
			case (int)eUserPlayerPosition.PF:
				return Localization.getString("TXT_POSITION_PF");
			case (int)eUserPlayerPosition.C:
				return Localization.getString("TXT_POSITION_C");
			case (int)eUserPlayerPosition.PG:
				return Localization.getString("TXT_POSITION_PG");
			case (int)eUserPlayerPosition.SG:
				return Localization.getString("TXT_POSITION_SG");
		}
		return null;
	}
	
	
	
	//-------------------------------------------------------------------------	
	void hideSelectedIcons() {
		// Walks the full grid of hit targets by items and hides each selected icon before a new
		// one is shown.
		for (int k = 0, tar = m_swipList.numHitTargets; k < tar; k++) {
			for (int i = 0, r = m_swipList.numItems; i < r; i++) {
				UIImage clickIcon = m_swipList.getView( "selectedIcon." + k + "," + i ) as UIImage;
				clickIcon.visible = false;
			}
		}
	}
	
	/// <summary>
	/// p_index and p_draw together name the card and icon views for this slot, as in "card.3,0".
	/// </summary>
	void drawCards( object p_data, int p_index, int p_draw ) {
		UserPlayerCard playerCard = p_data as UserPlayerCard;

		UICardV2 cardView = m_swipList.getView( "card." + p_index + "," + p_draw ) as UICardV2;
		int powerupType = ( m_game.user as User ).deck.hasPowerup( playerCard );
		if ( 2 == powerupType )
			cardView.assignCard( playerCard, false, true );
		else if ( 1 == powerupType )
			cardView.assignCard( playerCard, true, false );
		else
			cardView.assignCard( playerCard );
		cardView.addClickCallback( new ButtonCallable(clickCard) );
		
		UIImage clickIcon = m_swipList.getView( "selectedIcon." + p_index + "," + p_draw ) as UIImage;
		// Only the card whose id matches selectedCardId keeps its icon visible.
		if (playerCard.id == selectedCardId)
			clickIcon.visible = true;
		else
			clickIcon.visible = false;
	}
	
	void clickCard( UIButton p_button ) {
		m_playerWrapper.visible = true;
		// Converts the clicked button into a data index, then reads the card stored at that index.
		int index = m_swipList.getIndex(p_button as UIContainer);
		UserPlayerCard playerCard = m_swipList.getDataByIndex(index) as UserPlayerCard;
		targetPlayerCard = playerCard;
		
		hideSelectedIcons();
		
		selectedCardId = playerCard.id;
		
		// The button's last child decides the icon. If it is not a visible "attrPannel…"
		// container, the icon at column 0, row index % numHitTargets is shown. For example, index
		// 7 with 5 hit targets shows "selectedIcon.2,0".
		object btnObject = p_button.children[p_button.children.Count - 1];
		UIContainer card = (UIContainer)btnObject;
		
		if (!card.name.ToString().StartsWith("attrPannel") || !card.visible) {
			UIImage selectedIcon = m_swipList.getView("selectedIcon." + (index % m_swipList.numHitTargets) + "," + 0) as UIImage;
			selectedIcon.visible = true;
		}
		
		UILabel playerBaseLabelRight = getView("playerBaseLabelRight") as UILabel;
		playerBaseLabelRight.text = "Lv " + playerCard.level.ToString() + " " + playerCard.name.ToString();
		
		UILabel shootRight  = getView( "shootRight"  ) as UILabel;
		// Each right-hand stat is compared against the current card's matching total.
		setAttrLabel(shootRight, playerCard.totalShoot, curPlayerCard.totalShoot);
		
		UILabel dunkRight   = getView( "dunkRight"   ) as UILabel;
		setAttrLabel(dunkRight, playerCard.totalDunk, curPlayerCard.totalDunk);
		
		UILabel passRight   = getView( "passRight"   ) as UILabel;
		setAttrLabel(passRight, playerCard.totalPass, curPlayerCard.totalPass);
		
		UILabel speedRight  = getView( "speedRight"  ) as UILabel;
		setAttrLabel(speedRight, playerCard.totalSpeed, curPlayerCard.totalSpeed);
		
		UILabel defenseRight   = getView( "defenseRight"   ) as UILabel;
		setAttrLabel(defenseRight, playerCard.totalDefense, curPlayerCard.totalDefense);
		
		UILabel reboundRight   = getView( "reboundRight"   ) as UILabel;
		setAttrLabel(reboundRight, playerCard.totalRebound, curPlayerCard.totalRebound);

		UILabel visionRight = getView( "visionRight" ) as UILabel;
		setAttrLabel(visionRight, playerCard.totalAwareness, curPlayerCard.totalAwareness);

		m_teamRatingArrow.visible = true;
		m_playerRatingArrow.visible = true;
		// Swaps the outgoing rating for the incoming one. For example, 355 − 70 + 78 gives 363,
		// which is above the baseline 355, so the up icon shows.
		int newRating = ratingSum - curPlayerCard.rating + playerCard.rating;
		
		m_newTeamRating.text = newRating.ToString();
		m_newTeamRating.visible = true;
		m_newPlayerRating.text = playerCard.rating.ToString();
		m_newPlayerRating.visible = true;

		// Both icons are hidden first so an earlier click's arrow does not linger. Equal ratings
		// show neither icon.
		m_teamRatingUp.visible = false;
		m_teamRatingDown.visible = false;
		if (newRating > rating) {
			m_teamRatingUp.visible = true;
		} else if (newRating < rating) {
			m_teamRatingDown.visible = true;
		}
		
		m_playerRatingUp.visible = false;
		m_playerRatingDown.visible = false;
		// Uses rating for the comparison, while the left label shows totalRating.
		if (playerCard.rating > curPlayerCard.rating) {
			m_playerRatingUp.visible = true;
		} else if (playerCard.rating < curPlayerCard.rating) {
			m_playerRatingDown.visible = true;
		}
	}
	
	/// <summary>
	/// Writes the value and colors it by comparison: TIER_COLOR[1] when higher, [3] when lower and
	/// [0] when equal. For example, shoot 82 against 75 uses [1].
	/// </summary>
	private void setAttrLabel(UILabel p_label, int p_attr, int p_oldAttr) {
		p_label.text = p_attr.ToString();
		if (p_attr > p_oldAttr) {
			p_label.textColor = ColorUtility.TIER_COLOR[1];
		} else if (p_attr < p_oldAttr) {
			p_label.textColor = ColorUtility.TIER_COLOR[3];
		} else {
			p_label.textColor = ColorUtility.TIER_COLOR[0];
		}
	}
	
	//-------------------------------------------------------------------------
	void setLineup() {
		if (!m_clickable)
			return;
		if (targetPlayerCard == null)
			return;
		// Cleared first so keys left by other requests are not sent with this one.
		BaseService.apiData.Clear();
		BaseService.apiData["userId"] = m_game.user.userId;
		BaseService.apiData["on"] = targetPlayerCard.id;
		BaseService.apiData["off"] = curPlayerCard.id;
		// The request reads the ids staged in apiData just above.
		m_game.handleMessage(0, GameState.SET_LINEUP);
		// Only _setupLocals sets this back to true, so one screen instance sends one request.
		m_clickable = false;
	}
	
	//-------------------------------------------------------------------------
	void toLineUp() {
		m_game.handleMessage( 0, prevScreen );
	}

	//-------------------------------------------------------------------------
	void flipCard( UIButton p_button ) {
		// Acts only when the button is a CardFlip. Any other button is ignored.
		CardFlip c = p_button as CardFlip;
		if ( null == c )
			return;
		c.flip();
	}
	
	//-------------------------------------------------------------------------
	override public void update() {
		base.update();
		// Tutorial status is polled every update. The flags make run() fire once per status for
		// this screen.
		if (!m_fte && TutorialController.isStatus(Tutorial.ViewLineup)) {
			m_fte = true;
			TutorialController.run();
		}
		if (!m_fteTrain && TutorialController.isStatus(Tutorial.TrainPlayer)) {
			m_fteTrain = true;
			TutorialController.run();
		}
	}
	
	//-------------------------------------------------------------------------
	override public void dispose() {
		base.dispose();
		// Static, so it is cleared here and the next instance starts with no candidate selected.
		targetPlayerCard      = null;
		
		m_swipList            = null;
		m_playerWrapper       = null;
		
		m_oldTeamRating       = null;
		m_newTeamRating       = null;
		m_oldPlayerRating     = null;
		m_newPlayerRating     = null;
		
		m_teamRatingArrow     = null;
		m_teamRatingUp        = null;
		m_teamRatingDown      = null;
		
		m_playerRatingArrow   = null;
		m_playerRatingUp      = null;
		m_playerRatingDown    = null;
		
		targetPlayerCard      = null;
	}
}
