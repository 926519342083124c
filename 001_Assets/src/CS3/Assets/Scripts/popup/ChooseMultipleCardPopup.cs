/*
 * Shows the user's cards in a swipe-list grid, lets the player pick up to a limit, and hands the
 * picks back through a callback. populateData loads the cards and any earlier picks and moves
 * picked cards to the front. drawDeck paints each cell using m_selected, and selectCard toggles
 * entries in m_selected. The tier tabs and the arrow button refilter m_sourceData with
 * filterDataByTab, resort it through the deck and repopulate. Submit passes m_selected to the
 * callback stored by addCloseCallback and then disposes the popup, which nulls its fields.
 */
using System;
[Serializable]
public class ChooseMultipleCardPopup : UIEADBarWindow
{
	/// <summary>
	/// Clears every tab first and then offsets this one by 15 in y, so only the clicked tab is
	/// selected. Button names map to tiers: green 1, red 2, purple 3, orange 4, diamond 5, and any
	/// other name 0, which means all tiers. For example, the red tab sets m_currSort to 2, and
	/// checkTier then keeps only tier-2 cards.
	/// </summary>
	private void  onSortClicked(UIButton p_button)
	{
		_setSortUnSelected();
		if (!p_button.selected)
		{
			((UIContainer)p_button).y = ((UIElement)p_button).y + 15;
			p_button.selected = true;
		}
		if (((UIElement)p_button).name == "sortGreenButton")
		{
			m_currSort = 1;
		}
		else
		{
			if (((UIElement)p_button).name == "sortPurpleButton")
			{
				m_currSort = 3;
			}
			else
			{
				if (((UIElement)p_button).name == "sortRedButton")
				{
					m_currSort = 2;
				}
				else
				{
					if (((UIElement)p_button).name == "sortOrangeButton")
					{
						m_currSort = 4;
					}
					else
					{
						if (((UIElement)p_button).name == "sortDiamondButton")
						{
							m_currSort = 5;
						}
						else
						{
							m_currSort = 0;
						}
					}
				}
			}
		}
		// Filtering always starts again from m_sourceData, so switching back to a wider tab brings
		// hidden cards back. Passing 6 here also sets the pick limit to 6.
		m_currData = filterDataByTab(m_sourceData);
		m_currData = ((User)m_game.user).deck.sortDeck(m_currData, m_sortDirection);
		populateData(m_currData, m_selected, 6, false);
	}

	/// <summary>
	/// Flips m_sortDirection between 0 and 1 and swaps the arrow image to match. It then refilters,
	/// resorts and redraws the same way a tab click does.
	/// </summary>
	private void  onChangeSortDirection()
	{
		UIImage arrow = this.getView("sortArrow") as UIImage;
		if (m_sortDirection == 0)
		{
			arrow.image = "Card/AllCards/arrow_up";
			m_sortDirection = 1;
		}
		else
		{
			arrow.image = "Card/AllCards/arrow_down";
			m_sortDirection = 0;
		}
		m_currData = filterDataByTab(m_sourceData);
		m_currData = ((User)m_game.user).deck.sortDeck(m_currData, m_sortDirection);
		populateData(m_currData, m_selected, 6, false);
	}

	/// <summary>
	/// Builds a new array of the cards checkTier accepts, in their original order. The scan stops
	/// at the first null entry, so anything after it is left out.
	/// </summary>
	private UnityScript.Lang.Array filterDataByTab(UnityScript.Lang.Array p_array)
	{
		UnityScript.Lang.Array displayArray = new UnityScript.Lang.Array();
		for (int i = 0; i < p_array.Count; i++)
		{
			if (p_array[i] != null)
			{
				Card card = p_array[i] as Card;
				if (!checkTier(card))
				{
					continue;
				}
				displayArray.push(card);
			}
			else
			{
				break;
			}
		}
		return displayArray;
	}

	/// <summary>
	/// Returns true when m_currSort is 0, or when m_currSort is 1 to 5 and equals the card's tier.
	/// Any other m_currSort value shows no cards.
	/// </summary>
	private bool checkTier(Card card)
	{
		bool showFlag = false;
		if (m_currSort == 1 && card.tier == 1)
		{
			showFlag = true;
		}
		else
		{
			if (m_currSort == 2 && card.tier == 2)
			{
				showFlag = true;
			}
			else
			{
				if (m_currSort == 3 && card.tier == 3)
				{
					showFlag = true;
				}
				else
				{
					if (m_currSort == 4 && card.tier == 4)
					{
						showFlag = true;
					}
					else
					{
						if (m_currSort == 5 && card.tier == 5)
						{
							showFlag = true;
						}
						else
						{
							if (m_currSort == 0)
							{
								showFlag = true;
							}
						}
					}
				}
			}
		}
		return showFlag;
	}

	/// <summary>
	/// Undoes the 15-unit y offset and clears the selected flag on each tab that has it. The offset
	/// and the flag change together, so the offsets don't build up over repeated clicks.
	/// </summary>
	private void  _setSortUnSelected()
	{
		if (m_sortAllButton.selected)
		{
			((UIContainer)m_sortAllButton).y = ((UIElement)m_sortAllButton).y - 15;
			m_sortAllButton.selected = false;
		}
		if (m_sortGreenButton.selected)
		{
			((UIContainer)m_sortGreenButton).y = ((UIElement)m_sortGreenButton).y - 15;
			m_sortGreenButton.selected = false;
		}
		if (m_sortRedButton.selected)
		{
			((UIContainer)m_sortRedButton).y = ((UIElement)m_sortRedButton).y - 15;
			m_sortRedButton.selected = false;
		}
		if (m_sortPurpleButton.selected)
		{
			((UIContainer)m_sortPurpleButton).y = ((UIElement)m_sortPurpleButton).y - 15;
			m_sortPurpleButton.selected = false;
		}
		if (m_sortOrangeButton.selected)
		{
			((UIContainer)m_sortOrangeButton).y = ((UIElement)m_sortOrangeButton).y - 15;
			m_sortOrangeButton.selected = false;
		}
		if (m_sortDiamondButton.selected)
		{
			((UIContainer)m_sortDiamondButton).y = ((UIElement)m_sortDiamondButton).y - 15;
			m_sortDiamondButton.selected = false;
		}
	}

	/// <summary>
	/// Picked cards are the keys, each with the value true. This table can be the same object the
	/// caller passed to populateData, so clearing it in unselectAll also empties the caller's
	/// table.
	/// </summary>
	public System.Collections.Hashtable m_selected;
	/// <summary>
	/// Holds 0 or 1 and is passed to deck.sortDeck as the sort order.
	/// </summary>
	private int m_sortDirection;
	private bool m_isDeck;
	protected UISwipeList m_pageTable;
	protected UIButton m_submitBtn;
	private Boo.Lang.ICallable m_chooseCallback;
	protected int m_maxChooseNum;
	/// <summary>
	/// The full card list, recorded by the populateData call made with isInit set; tab filtering
	/// always reads from it.
	/// </summary>
	private UnityScript.Lang.Array m_sourceData;
	private UnityScript.Lang.Array m_currData;
	/// <summary>
	/// Holds 0 for all tiers, or the tier from 1 to 5 of the active tab.
	/// </summary>
	private int m_currSort;
	private UIButton m_sortAllButton;
	private UIButton m_sortGreenButton;
	private UIButton m_sortPurpleButton;
	private UIButton m_sortRedButton;
	private UIButton m_sortOrangeButton;
	private UIButton m_sortDiamondButton;
	private UIButton m_sortArrowButton;
	
	public ChooseMultipleCardPopup(GameMain p_game) : base(p_game)
	{
		m_selected = new System.Collections.Hashtable();
		m_sortDirection = 1;
		m_maxChooseNum = 1;
		this.m_sourceData = new UnityScript.Lang.Array();
		this.m_currData = new UnityScript.Lang.Array();
		this.m_currSort = 0;
		// _setupLocal and _addListener look views up by name, so the layout is parsed before
		// either runs.
		this.parseFile("UIData/ChooseMultipleCardPopup");
		this.name = "ChooseMultipleCardPopup";
		_setupLocal();
		_addListener();
	}

	private void  _setupLocal()
	{
		this.addCoinsAndDiamonds();
		m_pageTable = this.getView("swipelist") as UISwipeList;
		m_submitBtn = this.getView("submitBtn") as UIButton;
		// The swipe list calls drawDeck with (data, index, draw) for each cell, which matches the
		// three-argument CallbackAdapter constructor.
		m_pageTable.callback = new CallbackAdapter(drawDeck);
		Wallet wallet = ((User)m_game.user).wallet;
		// The coin and diamond counters are filled from the wallet only when they exist.
		if (null != m_diamonds)
		{
			m_diamonds.value = wallet.diamond;
			m_diamonds.tickToValue(wallet.diamond);
		}
		if (null != m_coins)
		{
			m_coins.value = wallet.igc;
		}
		this.BGAlpha = 0.8f;
		this.addReturnCallback(new CallbackAdapter(dispose));
		m_sortAllButton = this.getView("sortAllButton") as UIButton;
		m_sortGreenButton = this.getView("sortGreenButton") as UIButton;
		m_sortRedButton = this.getView("sortRedButton") as UIButton;
		m_sortPurpleButton = this.getView("sortPurpleButton") as UIButton;
		m_sortOrangeButton = this.getView("sortOrangeButton") as UIButton;
		m_sortDiamondButton = this.getView("sortDiamondButton") as UIButton;
		m_sortAllButton.addClickCallback(new CallbackAdapter(onSortClicked));
		m_sortGreenButton.addClickCallback(new CallbackAdapter(onSortClicked));
		m_sortRedButton.addClickCallback(new CallbackAdapter(onSortClicked));
		m_sortPurpleButton.addClickCallback(new CallbackAdapter(onSortClicked));
		m_sortOrangeButton.addClickCallback(new CallbackAdapter(onSortClicked));
		m_sortDiamondButton.addClickCallback(new CallbackAdapter(onSortClicked));
		m_sortArrowButton = this.getView("sortArrowButton") as UIButton;
		m_sortArrowButton.addClickCallback(new CallbackAdapter(onChangeSortDirection));
		// The All tab starts out selected, which matches m_currSort being 0 from the constructor.
		selectDefaultSortTab();
	}

	private void  selectDefaultSortTab()
	{
		((UIContainer)m_sortAllButton).y = ((UIElement)m_sortAllButton).y + 15;
		m_sortAllButton.selected = true;
	}

	/// <summary>
	/// Connects every cell of the numHitTargets by numItems grid, named like cardBackground.1,2, to
	/// selectCard. Because this method is virtual and called from the constructor, a subclass
	/// override runs before that subclass's constructor body.
	/// </summary>
	protected virtual void  _addListener()
	{
		m_submitBtn.addClickCallback(new CallbackAdapter(onClickSubmit));
		for (int i = 0; i < m_pageTable.numHitTargets; i++)
		{
			for (int j = 0; j < m_pageTable.numItems; j++)
			{
				CardFlip itemView = m_pageTable.getView("cardBackground." + i + "," + j) as CardFlip;
				itemView.addClickCallback(new CallbackAdapter(selectCard));
			}
		}
	}

	/// <summary>
	/// The last three characters of the button name give the cell key, which relies on one-digit
	/// indices: for example, cardBackground.2,3 yields 2,3 and the tag chose.2,3. Removing a pick
	/// is always allowed, but a new pick is ignored once m_maxChooseNum cards are already held.
	/// </summary>
	protected virtual void  selectCard(UIButton p_button)
	{
		int counting = m_selected.Count;
		int p_index = m_pageTable.getIndex(((UIElement)p_button).parent);
		Card p_card = m_pageTable.getDataByIndex(p_index) as Card;
		string last3Chara = ((UIElement)p_button).name.Substring(UnityScript.Lang.Extensions.get_length(((UIElement)p_button).name) - 3);
		UIImage chose = m_pageTable.getView("chose." + last3Chara) as UIImage;
		// Indexing a Hashtable yields null for a missing key, so a non-null value means the card
		// is already picked.
		if (null != m_selected[p_card])
		{
			m_selected.Remove(p_card);
			((UIContainer)chose).visible = false;
		}
		else
		{
			if (counting >= m_maxChooseNum)
			{
				return ;
			}
			m_selected[p_card] = true;
			((UIContainer)chose).visible = true;
		}
	}

	/// <summary>
	/// Empty slots with null data are skipped. Otherwise the new tag comes from deck.checkNewCard
	/// and the chose tag from m_selected. hasPowerup 2 selects assignCard(card, false, true), 1
	/// selects assignCard(card, true, false), and any other value selects the one-argument form.
	/// </summary>
	protected virtual void  drawDeck(object p_data, int p_index, int p_draw)
	{
		Card card = p_data as Card;
		string itemName = p_index + "," + p_draw;
		if (null == card)
		{
			return ;
		}
		UICardV2 itemView = m_pageTable.getView("cardBackground." + itemName) as UICardV2;
		Deck deck = ((User)m_game.user).deck;
		bool checkNewCard = deck.checkNewCard(card);
		UIImage newTag = m_pageTable.getView(itemName.Insert(0, "new.")) as UIImage;
		((UIContainer)newTag).visible = checkNewCard;
		UIImage choseTag = m_pageTable.getView(itemName.Insert(0, "chose.")) as UIImage;
		((UIContainer)choseTag).visible = null != m_selected[card];
		int hasPowerup = ((User)m_game.user).deck.hasPowerup(card);
		if (hasPowerup == 2)
		{
			itemView.assignCard(card, false, true);
		}
		else
		{
			if (hasPowerup == 1)
			{
				itemView.assignCard(card, true, false);
			}
			else
			{
				itemView.assignCard(card);
			}
		}
	}

	/// <summary>
	/// Does nothing when p_data is null. Otherwise p_data is reordered in place and becomes the
	/// swipe list's data.
	/// </summary>
	public virtual void  populateData(UnityScript.Lang.Array p_data, System.Collections.Hashtable p_selected, int p_maxChooseNum, bool isInit)
	{
		if (null != p_data)
		{
			// Each picked card that passes the current tier filter is removed and then unshifted
			// onto p_data. For example, if picks A and then B are enumerated, B ends up at index
			// 0.
			if (null != p_selected && p_selected.Count > 0)
			{
				System.Collections.IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(p_selected.Keys);
				while (iterator.MoveNext())
				{
					object car = iterator.Current;
					Card card = car as Card;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, car);
					if (checkTier(card))
					{
						p_data.Remove(card);
						p_data.Unshift(card);
					}
				}
			}
			// Only the initial load records the master list; later refreshes from tab or direction
			// changes leave m_sourceData unchanged.
			if (isInit)
			{
				m_sourceData = p_data;
			}
			UIImage basketballImg = this.getView("basketball") as UIImage;
			UILabel contentLbl = this.getView("contentLbl") as UILabel;
			// An empty list shows the basketball image and content label; a list with any cards
			// hides both.
			if (null != p_data && p_data.length == 0)
			{
				((UIContainer)basketballImg).visible = true;
				((UIContainer)contentLbl).visible = true;
			}
			else
			{
				((UIContainer)basketballImg).visible = false;
				((UIContainer)contentLbl).visible = false;
			}
			m_pageTable.data = p_data;
			if (null != p_selected)
			{
				m_selected = p_selected;
			}
			// A limit of 0 or less keeps the current m_maxChooseNum, which starts at 1.
			if (p_maxChooseNum > 0)
			{
				m_maxChooseNum = p_maxChooseNum;
			}
			m_pageTable.reset();
			m_pageTable.draw();
		}
	}

	/// <summary>
	/// Hides every chose tag in the grid and then empties m_selected.
	/// </summary>
	protected virtual void  unselectAll()
	{
		for (int i = 0; i < m_pageTable.numHitTargets; i++)
		{
			for (int j = 0; j < m_pageTable.numItems; j++)
			{
				string itemName = i + "," + j;
				UIImage choseTag = m_pageTable.getView("chose." + itemName) as UIImage;
				((UIContainer)choseTag).visible = false;
			}
		}
		m_selected.Clear();
	}

	/// <summary>
	/// Passes the m_selected hashtable itself to the callback before disposing. dispose only nulls
	/// the field, so the callback's reference still holds the picks.
	/// </summary>
	protected virtual void  onClickSubmit(UIButton p_button)
	{
		if (null != m_chooseCallback)
		{
			m_chooseCallback.Call(new object[] { m_selected });
		}
		this.dispose();
	}

	/// <summary>
	/// Stores only the most recent callback; onClickSubmit is the only place that calls it.
	/// </summary>
	public override void addCloseCallback(Boo.Lang.ICallable p_function)
	{
		m_chooseCallback = p_function;
	}

	public override void dispose()
	{
		base.dispose();
		m_selected = null;
		m_chooseCallback = null;
		m_pageTable = null;
		m_submitBtn = null;
		m_sourceData = null;
	}
}
