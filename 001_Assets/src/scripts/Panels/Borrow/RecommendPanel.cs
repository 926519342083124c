/*
 * Shows recommended gift packs in a swipe list, together with the player's spending progress.
 * Setup binds the list's draw callback and a store button, draws an empty list, and sends
 * GET_RECOMMEND. Each update then looks for recommendData in the shared BaseService.apiData table,
 * stores the spending figures, fills the list and clears the table. drawDeck styles each row by
 * its index_ value and writes the progress text on the row matching nextGiftId. Tapping a gift
 * puts its id in apiData and opens a popup screen.
 */
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class RecommendPanel : UIContainer
{
	/// <summary>
	/// These values come from the latest recommendData and are read by drawDeck for the progress
	/// label, which is why parseData sets them before it redraws the list.
	/// </summary>
	private int m_nextGiftId;
	private int m_nextExpense;
	private int m_expense;

	/// <summary>
	/// Stays null until data arrives; setListItems draws an empty Array in its place.
	/// </summary>
	private Array m_listData;

	private GameMain m_game;

	protected UIButton m_toStoreButton;
	protected UILabel m_currentLbl;
	protected UISwipeList m_pageTable;

	public RecommendPanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		this.parseFile( "UIData/RecommendPanel" );
		this.name = "recommendPanel";
		this._setupLocal();
	}

	public override void update()
	{
		base.update();

		Hashtable l_apiData		= BaseService.apiData["recommendData"] as Hashtable;

		if (null != l_apiData)
		{ 
			this.parseData(l_apiData);

			BaseService.apiData.Clear();
		}
	}

	private void _setupLocal()
	{
		m_pageTable							= this.getView("swipelist") as UISwipeList;
		m_currentLbl						= this.getView("currentLbl") as UILabel;
		m_toStoreButton						= this.getView("toStoreButton") as UIButton;

		// The swipe list calls drawDeck once for each row it draws, passing the row's data object
		// and its two position numbers.
		m_pageTable.callback 				= new CallableDelegate( new System.Action<object, int, int>( drawDeck ) );
		m_toStoreButton.addClickCallback( new CallableDelegate( new System.Action<UIButton>( toStore ) ) );

		this.setListItems( m_listData );

		var l_getRecommendState = GameState.GET_RECOMMEND;

		m_game.handleMessage(0, l_getRecommendState);
	}

	private void parseData( Hashtable p_data )
	{
		// Each value is parsed from its string form, so a non-integer string throws
		// FormatException, and an absent key keeps the previous value.
		if( null != p_data["userExpense"] )		m_expense			= int.Parse(p_data["userExpense"].ToString());

		if( null != p_data["nextExpense"] )		m_nextExpense		= int.Parse(p_data["nextExpense"].ToString());

		if( null != p_data["nextGiftId"] )		m_nextGiftId		= int.Parse(p_data["nextGiftId"].ToString());

		if( null != p_data["giftPackVos"] )		
		{ 
			m_listData								= p_data["giftPackVos"] as Array;

			this.setListItems( m_listData );
		}
	}

	public virtual void setListItems( Array p_items )
	{
		Array l_dataObj 		= null;
		if (null != p_items)	
			l_dataObj = p_items;
		else if (null == p_items || 0 == p_items.length)
			l_dataObj = new Array();

		m_pageTable.data			= l_dataObj;
		m_pageTable.redraw();
	}

	private void drawDeck(object p_data, int p_index, int p_draw)
	{
		Hashtable l_giftInfo		= p_data as Hashtable;

		// Row views are named with a ".index,draw" suffix; for example, p_index 2 and p_draw 0
		// give "flagBG.2,0" and "giftButton.2,0".
		string l_index 			= "." + p_index + "," + p_draw;

		int l_giftId 			= int.Parse(l_giftInfo["giftId"].ToString());
		int l_sequence 			= int.Parse(l_giftInfo["index_"].ToString());
		string l_giftName 		= l_giftInfo["giftName"].ToString();

		UIImage l_flagBG 		= m_pageTable.getView("flagBG" + l_index) as UIImage;
		UIImage l_tipsBG 		= m_pageTable.getView("tipsTextBG" + l_index) as UIImage;
		UIButton l_giftBtn 		= m_pageTable.getView("giftButton" + l_index) as UIButton;

		UILabel l_giftLbl 		= m_pageTable.getView("giftNameLbl" + l_index) as UILabel;
		l_giftLbl.text	   		= l_giftName;

		//赋于不同按钮不同touch事件
		l_giftBtn.wipeCallbacks();
		l_giftBtn.addClickCallback(new CallableDelegate( new System.Action<UIButton>( popupGiftInfo ) ));

		// index_ values 1 to 9 choose the tip image and the button colour for all three button
		// states; any other value leaves those images unchanged.
		switch(l_sequence)
		{
			case 1:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_first";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_diamond";
			l_giftBtn.overState			= "Strategy/Recommend/gift_diamond";
			l_giftBtn.downState			= "Strategy/Recommend/gift_diamond";
			break;
			
			case 2:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_38";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_green";
			l_giftBtn.overState			= "Strategy/Recommend/gift_green";
			l_giftBtn.downState			= "Strategy/Recommend/gift_green";
			break;
			
			case 3:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_88";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_green";
			l_giftBtn.overState			= "Strategy/Recommend/gift_green";
			l_giftBtn.downState			= "Strategy/Recommend/gift_green";
			break;
			
			case 4:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_108";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_blue";
			l_giftBtn.overState			= "Strategy/Recommend/gift_blue";
			l_giftBtn.downState			= "Strategy/Recommend/gift_blue";
			break;
			
			case 5:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_188";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_blue";
			l_giftBtn.overState			= "Strategy/Recommend/gift_blue";
			l_giftBtn.downState			= "Strategy/Recommend/gift_blue";
			break;
			
			case 6:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_588";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_purple";
			l_giftBtn.overState			= "Strategy/Recommend/gift_purple";
			l_giftBtn.downState			= "Strategy/Recommend/gift_purple";
			break;
			
			case 7:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_50";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_red";
			l_giftBtn.overState			= "Strategy/Recommend/gift_red";
			l_giftBtn.downState			= "Strategy/Recommend/gift_red";
			break;
			
			case 8:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_298";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_red";
			l_giftBtn.overState			= "Strategy/Recommend/gift_red";
			l_giftBtn.downState			= "Strategy/Recommend/gift_red";
			break;
			
			case 9:
			l_flagBG.image				= "Strategy/Recommend/flag";
			l_tipsBG.image 				= "Strategy/Recommend/prepaid_488";
			l_giftBtn.normalState		= "Strategy/Recommend/gift_red";
			l_giftBtn.overState			= "Strategy/Recommend/gift_red";
			l_giftBtn.downState			= "Strategy/Recommend/gift_red";
			break;
		
			default :
			break;
		}


		// Only the row whose giftId equals nextGiftId writes the progress label, replacing
		// {expense}, {nextExpense} and {nextGift} in the localized text one after another.
		if (l_giftId == m_nextGiftId) {
			string l_curUserGoal 		= Localization.getString("TXT_LABEL_RECOMMENDCURRENT").Replace("{expense}", m_expense+"");
			l_curUserGoal 				= l_curUserGoal.Replace("{nextExpense}", m_nextExpense+"");
			l_curUserGoal 				= l_curUserGoal.Replace("{nextGift}", l_giftName+"");

			m_currentLbl.text			= l_curUserGoal;
		}
	}

	private void popupGiftInfo( UIButton p_button )
	{
		// The button is disabled while the tap is handled and enabled again once the popup has
		// been requested.
		p_button.enabled				= false;

		// The last three characters of the button name are used as the row suffix; for example,
		// "giftButton.2,0" gives "2,0", which locates flagBG.2,0, its list index, and from that
		// the row's data.
		string l_button 				= p_button.name.Substring(p_button.name.Length - 3);
		UIImage l_imageObj 				= m_pageTable.getView("flagBG." + l_button) as UIImage;

		int l_index						= m_pageTable.getIndex(l_imageObj);
		Hashtable l_giftInfo			= m_pageTable.getDataByIndex(l_index) as Hashtable;

		int l_giftId 					= int.Parse(l_giftInfo["giftId"].ToString());
			
		Debug.Log("============= l_giftId " + l_giftId);
		
		//给弹窗apiData里设置giftpackId
		BaseService.apiData.Clear();	
		BaseService.apiData["giftPackId"] = l_giftId;

		//弹窗
		RecommendGiftInfoPopup l_giftInfoPopup = m_game.getUI().showScreenOver( 68 ) as RecommendGiftInfoPopup;

		p_button.enabled				= true;
	}

	private void toStore( UIButton p_button )
	{
		// Clearing first leaves storeCategory as the only key in the shared table when GOTO_STORE
		// is handled.
		BaseService.apiData.Clear();	
		BaseService.apiData["storeCategory"] = 10;	//推荐tabId
		m_game.handleMessage(0, GameState.GOTO_STORE);
	}
}
