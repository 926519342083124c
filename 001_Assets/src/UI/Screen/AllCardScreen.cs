/// <summary>
/// Shows the user's cards in a swipe list, filtered by a position tab and a tier button and sorted
/// in a chosen direction. The constructor loads the layout, and _setupLocal then wires the buttons,
/// reads every card from the user's deck and draws the first list. Each tab or tier click sets
/// m_currTab or m_currSort and rebuilds the list from m_sourceData with filterDataByTab.
/// populateData then sorts the filtered cards and hands them to the swipe list, which calls
/// drawCards for each cell. Going back posts a navigation message and disposes the screen.
/// </summary>
[System.Serializable]
public class AllCardScreen : UIEADBarWindow
{
	/// <summary>
	/// Sort direction passed to sortDeck: 0 shows the down arrow, 1 the up arrow.
	/// </summary>
	private int m_sortDirection = 0;
	/// <summary>
	/// Tab filter: 0 to 4 select a position, 5 selects type 3 cards, and 6 applies no type filter.
	/// It starts at 6 to match the highlighted all tab.
	/// </summary>
	private int m_currTab = 6;
	/// <summary>
	/// Tier filter: 0 accepts every tier, and 1 to 5 accept only that tier.
	/// </summary>
	private int m_currSort = 0;
	
	/// <summary>
	/// Full card list, loaded once in _setupLocal. Every filter is rebuilt from this list, so
	/// filters never narrow each other cumulatively.
	/// </summary>
	private UnityScript.Lang.Array m_sourceData = new UnityScript.Lang.Array();
	/// <summary>
	/// Cards that pass the current tab and tier filters. They are sorted only when populateData
	/// passes them to the list.
	/// </summary>
	private UnityScript.Lang.Array m_currData = new UnityScript.Lang.Array();
	
	private   Deck m_deck ;
	
	private   UIButton m_sgButton ;
	private   UIButton m_pgButton ;
	private   UIButton m_pfButton ;
	private   UIButton m_sfButton ;
	private   UIButton m_cButton ;
	private   UIButton m_equipButton ;
	private   UIButton m_allButton ;
	
	private   UIButton m_sortAllButton ;
	private   UIButton m_sortGreenButton ;
	private   UIButton m_sortPurpleButton ;
	private   UIButton m_sortRedButton ;
	private   UIButton m_sortOrangeButton ;
	private   UIButton m_sortDiamondButton ;
	
	private   UIButton m_sortArrowButton ;
	
	private   UISwipeList m_pageTable ;
	
	public AllCardScreen(GameMain p_game) : base(p_game)
	{
		// The layout must be parsed before _setupLocal, because every button and label is looked
		// up by name with getView.
		parseFile( "UIData/AllCardScreen" );
		name = ("AllCardScreen");
		_setupLocal();
	}
	
	private void _setupLocal()
	{
		addCoinsAndDiamonds();
		addReturnCallback( actionCallback( toCardContorl ) );
		
		m_sgButton = getView( "sgButton" ) as UIButton;
		m_pgButton = getView( "pgButton" ) as UIButton;
		m_pfButton = getView( "pfButton" ) as UIButton;
		m_sfButton = getView( "sfButton" ) as UIButton;
		m_cButton = getView( "cButton" ) as UIButton;
		m_equipButton = getView( "equipButton" ) as UIButton;
		m_allButton = getView( "allButton" ) as UIButton;
		
		// All tabs share one handler, which tells them apart by button name.
		m_sgButton.addClickCallback( buttonCallback( onTabClicked ) );
		m_pgButton.addClickCallback( buttonCallback( onTabClicked ) );
		m_pfButton.addClickCallback( buttonCallback( onTabClicked ) );
		m_sfButton.addClickCallback( buttonCallback( onTabClicked ) );
		m_cButton.addClickCallback( buttonCallback( onTabClicked ) );
		m_equipButton.addClickCallback( buttonCallback( onTabClicked ) );
		m_allButton.addClickCallback( buttonCallback( onTabClicked ) );
		
		m_sortAllButton = getView("sortAllButton") as UIButton;
		m_sortGreenButton = getView( "sortGreenButton") as UIButton;
		m_sortRedButton = getView( "sortRedButton" ) as UIButton;
		m_sortPurpleButton = getView( "sortPurpleButton" ) as UIButton;
		m_sortOrangeButton = getView( "sortOrangeButton" ) as UIButton;
		m_sortDiamondButton = getView( "sortDiamondButton" ) as UIButton;
		
		m_sortAllButton.addClickCallback( buttonCallback( onSortClicked ) ) ;
		m_sortGreenButton.addClickCallback( buttonCallback( onSortClicked ) ) ;
		m_sortRedButton.addClickCallback( buttonCallback( onSortClicked ) ) ;
		m_sortPurpleButton.addClickCallback( buttonCallback( onSortClicked ) ) ;
		m_sortOrangeButton.addClickCallback( buttonCallback( onSortClicked ) ) ;
		m_sortDiamondButton.addClickCallback( buttonCallback( onSortClicked ) ) ;
		
		m_sortArrowButton = getView( "sortArrowButton" ) as UIButton;
		m_sortArrowButton.addClickCallback( actionCallback( onChangeSortDirection ) );
		
		m_pageTable = getView( "swipelist" ) as UISwipeList;
		// The list passes the data item, its index and a draw number. drawCards uses the two
		// numbers to build view names.
		m_pageTable.callback = new CallableAdapter( delegate( object[] p_args )
		{
			drawCards( p_args[0], (int)p_args[1], (int)p_args[2] );
			return null;
		} );
		
		// This visual default matches the starting values m_currTab 6 and m_currSort 0.
		selectDefaultSortTab();
		
		// m_deck must be assigned before populateData, which sorts through m_deck.sortDeck.
		m_deck = (m_game.user as User).deck;
		m_sourceData = m_deck.getAllCards();
		m_currData = filterDataByTab( m_sourceData );
		
		populateData();
	}
	
	private void selectDefaultSortTab()
	{
		m_allButton.normalState = "Strategy/Tab_Hover";
		m_allButton.overState = "Strategy/Tab_Hover";
		m_allButton.downState = "Strategy/Tab_Hover";
		
		UILabel txt = (m_allButton.children[0] as UILabel);
		txt.textColor = "0xFFFFFF";
		
		// A selected tier button is raised by 15. _setSortUnSelected lowers only selected buttons,
		// so each raise is undone exactly once.
		m_sortAllButton.y += 15;
		m_sortAllButton.selected = true;
	}
	
	/// <summary>
	/// Cell views are addressed by name plus an "index,draw" suffix. For example, index 3 and draw
	/// 0 give "cardBackground.3,0" and "lineup.3,0".
	/// </summary>
	protected virtual void drawCards( object p_data , int p_index , int p_draw )
	{
		Card card = p_data as Card;
		string suffix = "" + p_index + "," + p_draw;
		// Data that is not a Card leaves the cell untouched.
		if ( card == null )
			return;

		UICardV2 newcard = m_pageTable.getView( "cardBackground." + suffix ) as UICardV2;
		// Cells are reused, so old handlers are cleared first. Otherwise a cell showing a
		// non-type-4 card could keep openCard from a previous card.
		newcard.wipeCallbacks();
		if ( card.type == 4 )
			newcard.addClickCallback( buttonCallback( openCard ) ) ;
		
		// The hasPowerup result picks the assignCard flags: 2 gives (false, true), 1 gives (true,
		// false), and any other value gives (false, false).
		int deck = (m_game.user as User).deck.hasPowerup( card , true ) ;
		if ( deck == 2 )
			newcard.assignCard( card , false , true ) ;
		else if ( deck == 1 )
			newcard.assignCard( card , true , false ) ;
		else
			newcard.assignCard( card , false , false );
		
		UIImage lineupImage = m_pageTable.getView( "lineup." + suffix ) as UIImage;
		// The lineup badge is shown only when cardState is 1.
		if ( 1 == card.cardState )
			lineupImage.visible = true;
		else
			lineupImage.visible = false;
		
		Deck deck_local = (m_game.user as User).deck;
		bool isNew = deck_local.checkNewCard(card);
		// Inserting the prefix gives the same form as the other view names, for example "new.3,0".
		UIImage newIcon = m_pageTable.getView( suffix.Insert(0, "new.") ) as UIImage;
		newIcon.visible = isNew;
	}
	
	private void openCard( UIButton p_button )
	{
		// Nothing happens while a card is already set for the detail popup.
		if ( CardDetailPopup.curPlayerCard == null )
		{
			// The tapped cell's index is mapped back to its data item in the list.
			int id = m_pageTable.getIndex( p_button );
			
			CardDetailPopup.screenBGHeight = 640;
			CardDetailPopup.prevScreen = GameState.GOTO_ALLCARDS;
			CardDetailPopup.curPlayerCard = (UserPlayerCard)(m_pageTable.getDataByIndex(id) as PlayerCard) ;
			// The popup's static fields are filled before the overlay screen is shown.
			m_game.getUI().showScreenOver(54);
		}
	}
	
	protected virtual void populateData()
	{
		// The sorted result, not m_currData, is what the list displays.
		UnityScript.Lang.Array sortedData = m_deck.sortDeck( m_currData , m_sortDirection );
		
		UIImage warning_notice_icon = getView( "basketball" ) as UIImage;
		UILabel content_lbl = getView( "contentLbl" ) as UILabel;
		// The empty-state icon and label appear only for a non-null, empty result. A null result
		// hides them.
		if ( null != sortedData && sortedData.length == 0 )
		{
			warning_notice_icon.visible = true;
			content_lbl.visible = true;
		}
		else
		{
			warning_notice_icon.visible = false;
			content_lbl.visible = false;
		}
		
		// The data is assigned before reset and draw, so the list redraws from the new cards.
		m_pageTable.data = sortedData;
		m_pageTable.reset();
		m_pageTable.draw();
	}
	
	private UnityScript.Lang.Array filterDataByTab( UnityScript.Lang.Array p_array )
	{
		UnityScript.Lang.Array result = new UnityScript.Lang.Array();
		// Scanning stops at the first null entry, so any cards after it are dropped.
		for ( int i = 0; i < p_array.length; i++ )
		{
			if ( p_array[i] != null )
			{
				Card card = p_array[i] as Card;
				// Tab 6 keeps every card that passes the tier check.
				if ( m_currTab == 6 && checkTier( card ) )
					result.push( card );
				else
				{
					PlayerCard p_card = null;
					// Tab 5 keeps type 3 cards. Tabs 0 to 4 keep type 4 cards whose position
					// equals the tab plus one, so tab 2 keeps position 3.
					if ( m_currTab == 5 && card.type == 3 && checkTier( card ) )//skill card
						result.push( card );
					else if ( m_currTab == 0 && card.type == 4 && checkTier( card ) )//basketball card
					{
						p_card = p_array[i] as PlayerCard;
						if ( p_card.position == 1 )
							result.push( card );
					}
					else if ( m_currTab == 1 && card.type == 4 && checkTier( card ) )
					{
						p_card = p_array[i] as PlayerCard;
						if ( p_card.position == 2 )
							result.push( card );
					}
					else if ( m_currTab == 2 && card.type == 4 && checkTier( card ) )
					{
						p_card = p_array[i] as PlayerCard;
						if ( p_card.position == 3 )
							result.push( card );
					}
					else if ( m_currTab == 3 && card.type == 4 && checkTier( card ) )
					{
						p_card = p_array[i] as PlayerCard;
						if ( p_card.position == 4 )
							result.push( card );
					}
					else if ( m_currTab == 4 && card.type == 4 && checkTier( card ) )
					{
						p_card = p_array[i] as PlayerCard;
						if ( p_card.position == 5 )
							result.push( card );
					}
				}
			}
			else
				break;
		}
		return result;
	}
	
	/// <summary>
	/// Returns true when m_currSort is 0, or when it equals the card's tier. For example,
	/// m_currSort 3 accepts tier 3 and rejects tier 2.
	/// </summary>
	private bool checkTier( Card card )
	{
		bool check = false;
		if ( m_currSort == 1 && card.tier == 1 )
			check = true;
		else if ( m_currSort == 2 && card.tier == 2 )
			check = true;
		else if ( m_currSort == 3 && card.tier == 3 )
			check = true;
		else if ( m_currSort == 4 && card.tier == 4 )
			check = true;
		else if ( m_currSort == 5 && card.tier == 5 )
			check = true;
		else if ( m_currSort == 0 )
			check = true;
		return check;
	}
	
	private void onTabClicked( UIButton p_button )
	{
		// Every tab is reset first, and then only the clicked one is highlighted. Only normalState
		// needs changing, because the reset already sets the over and down states to hover.
		_setTabUnSelected();
		
		p_button.normalState = "Strategy/Tab_Hover";
		UILabel txt = p_button.children[0] as UILabel;
		txt.textColor = "0xFFFFFF";
		
		// Mapping: pg 0, sg 1, sf 2, pf 3, c 4, equip 5, and any other name (the all button) 6.
		if ( p_button.name == "pgButton" )
			m_currTab = 0;
		else if ( p_button.name == "sgButton" )
			m_currTab = 1;
		else if ( p_button.name == "sfButton" )
			m_currTab = 2;
		else if ( p_button.name == "pfButton" )
			m_currTab = 3;
		else if ( p_button.name == "cButton" )
			m_currTab = 4;
		else if ( p_button.name == "equipButton" )
			m_currTab = 5;
		else
			m_currTab = 6;
		
		// The current tier filter is kept when the tab changes, because m_currSort is untouched.
		m_currData = filterDataByTab( m_sourceData );
		populateData();
	}
	
	private void onSortClicked( UIButton p_button )
	{
		// This lowers whichever button was selected, including the clicked one. The check below
		// then always raises the clicked button, so it ends up raised exactly once.
		_setSortUnSelected();
		if ( !p_button.selected )
		{
			p_button.y += 15;
			p_button.selected = true;
		}
		
		// Mapping: green 1, red 2, purple 3, orange 4, diamond 5, and any other name (the all
		// button) 0.
		if ( p_button.name == "sortGreenButton" )
			m_currSort = 1;
		else if ( p_button.name == "sortPurpleButton" )
			m_currSort = 3;
		else if ( p_button.name == "sortRedButton" )
			m_currSort = 2;
		else if ( p_button.name == "sortOrangeButton" )
			m_currSort = 4;
		else if ( p_button.name == "sortDiamondButton" )
			m_currSort = 5;
		else
			m_currSort = 0;
		
		m_currData = filterDataByTab( m_sourceData );
		populateData();
	}
	
	private void onChangeSortDirection()
	{
		UIImage sortArrow = getView( "sortArrow" ) as UIImage;
		// The direction toggles between 0 and 1. Only the sort changes, so the filtered data is
		// reused without refiltering.
		if ( m_sortDirection == 0 )
		{
			sortArrow.image = "Card/AllCards/arrow_up";
			m_sortDirection = 1;
		}
		else
		{
			sortArrow.image = "Card/AllCards/arrow_down";
			m_sortDirection = 0;
		}
		
		populateData();
	}
	
	/// <summary>
	/// Every tab gets the unhover normal state with grey text, and hover for its over and down
	/// states.
	/// </summary>
	private void _setTabUnSelected()
	{
		m_sgButton.normalState = "Strategy/Tab_Unhover";
		m_sgButton.overState = "Strategy/Tab_Hover";
		m_sgButton.downState = "Strategy/Tab_Hover";
		
		UILabel txt = (m_sgButton.children[0] as UILabel);
		txt.textColor = "0x555555";
		
		m_pgButton.normalState = "Strategy/Tab_Unhover";
		m_pgButton.overState = "Strategy/Tab_Hover";
		m_pgButton.downState = "Strategy/Tab_Hover";
		
		txt= (m_pgButton.children[0] as UILabel);
		txt.textColor = "0x555555";
		
		m_pfButton.normalState = "Strategy/Tab_Unhover";
		m_pfButton.overState = "Strategy/Tab_Hover";
		m_pfButton.downState = "Strategy/Tab_Hover";
		
		txt = (m_pfButton.children[0] as UILabel);
		txt.textColor = "0x555555";
		
		m_sfButton.normalState = "Strategy/Tab_Unhover";
		m_sfButton.overState = "Strategy/Tab_Hover";
		m_sfButton.downState = "Strategy/Tab_Hover";
		
		txt = (m_sfButton.children[0] as UILabel);
		txt.textColor = "0x555555";
		
		m_cButton.normalState = "Strategy/Tab_Unhover";
		m_cButton.overState = "Strategy/Tab_Hover";
		m_cButton.downState = "Strategy/Tab_Hover";
		
		txt = (m_cButton.children[0] as UILabel);
		txt.textColor = "0x555555";
		
		m_equipButton.normalState = "Strategy/Tab_Unhover";
		m_equipButton.overState = "Strategy/Tab_Hover";
		m_equipButton.downState = "Strategy/Tab_Hover";
		
		txt = (m_equipButton.children[0] as UILabel);
		txt.textColor = "0x555555";
		
		m_allButton.normalState = "Strategy/Tab_Unhover";
		m_allButton.overState = "Strategy/Tab_Hover";
		m_allButton.downState = "Strategy/Tab_Hover";
		
		txt = (m_allButton.children[0] as UILabel);
		txt.textColor = "0x555555";
	}
	
	private void _setSortUnSelected()
	{
		// Only selected buttons are lowered, so a button that was never raised is not moved.
		if ( m_sortAllButton.selected )
		{
			m_sortAllButton.y -= 15;
			m_sortAllButton.selected = false;
		}
		
		if ( m_sortGreenButton.selected )
		{
			m_sortGreenButton.y -= 15;
			m_sortGreenButton.selected = false;
		}
		
		if ( m_sortRedButton.selected )
		{
			m_sortRedButton.y -= 15;
			m_sortRedButton.selected = false;
		}
		
		if ( m_sortPurpleButton.selected )
		{
			m_sortPurpleButton.y -= 15;
			m_sortPurpleButton.selected = false;
		}
		
		if ( m_sortOrangeButton.selected )
		{
			m_sortOrangeButton.y -= 15;
			m_sortOrangeButton.selected = false;
		}
		
		if ( m_sortDiamondButton.selected )
		{
			m_sortDiamondButton.y -= 15;
			m_sortDiamondButton.selected = false;
		}	
	}
	
	private void toCardContorl()
	{
		// The navigation message is sent before this screen releases its views.
		m_game.handleMessage( 0, GameState.GOTO_CARDCONTROL );
		
		dispose();
	}
	
	public override void dispose()
	{
		// Handlers on the tab and tier buttons are cleared before the base class disposes the
		// window.
		m_sgButton.wipeCallbacks();
		m_pgButton.wipeCallbacks();
		m_pfButton.wipeCallbacks();
		m_sfButton.wipeCallbacks();
		m_cButton.wipeCallbacks();
		m_equipButton.wipeCallbacks();
		m_allButton.wipeCallbacks();
		
		m_sortAllButton.wipeCallbacks();
		m_sortGreenButton.wipeCallbacks();
		m_sortRedButton.wipeCallbacks();
		m_sortPurpleButton.wipeCallbacks();
		m_sortOrangeButton.wipeCallbacks();
		m_sortDiamondButton.wipeCallbacks();
		
		base.dispose();
	}
	
	/// <summary>
	/// Adapts a button handler to an ICallable. It passes the first argument as a UIButton, or null
	/// when there are no arguments.
	/// </summary>
	private static Boo.Lang.ICallable buttonCallback( System.Action<UIButton> p_action )
	{
		return new CallableAdapter( delegate( object[] p_args )
		{
			p_action( p_args != null && p_args.Length > 0 ? p_args[0] as UIButton : null );
			return null;
		} );
	}
	
	/// <summary>
	/// Adapts a parameterless action to an ICallable and ignores any arguments it receives.
	/// </summary>
	private static Boo.Lang.ICallable actionCallback( System.Action p_action )
	{
		return new CallableAdapter( delegate( object[] p_args )
		{
			p_action();
			return null;
		} );
	}
	
	/// <summary>
	/// Wraps a delegate so it can be registered wherever an ICallable is expected.
	/// </summary>
	private sealed class CallableAdapter : Boo.Lang.ICallable
	{
		private readonly System.Func<object[], object> m_handler;
		
		public CallableAdapter( System.Func<object[], object> p_handler )
		{
			m_handler = p_handler;
		}
		
		/// <summary>
		/// Forwards the arguments unchanged and returns the handler's result. Every handler in this
		/// class returns null.
		/// </summary>
		public object Call( object[] args )
		{
			return m_handler( args );
		}
	}
}
