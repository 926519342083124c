/*
 * Panel showing a group ranking view, built only through formatPanelWithResponse because the
 * constructor is private. The factory loads the layout and caches the swipe list and the two
 * widget containers. It adds a MyGroupWidget for the current group and its expiry time and an
 * AroundGroupWidget for the next and passed groups, then feeds the rankings to the swipe list. The
 * swipe list calls dataBack for each drawn cell with the row data plus a set and an index. Those
 * two numbers find the cell's views by a name suffix.
 */
using System;
using System.Collections;

[Serializable]
public class MyGroupPanel : UIContainer{

	private GameMain m_game;
	
	private UISwipeListVertical m_swipeList;
	
	private UIContainer m_myGroupContainer;
	private UIContainer m_aroundGroupContainer;
	
	
	private MyGroupPanel( GameMain p_game, int p_pvpGroup ) : base( true )
	{
		m_game 	= p_game;
		
		parseFile( "UIData/MyGroupPanel" );
		name = "myGroupPanel";
		
		m_swipeList 		= getView("myGroupTeamSwipeList") as UISwipeListVertical;
		m_aroundGroupContainer 	= getView("aroundGroupContainer") as UIContainer;
		m_myGroupContainer 		= getView("myGroupContainer") as UIContainer;
	}
	
	/// <summary>
	/// The local is typed UIContainer, so the setup calls below cast it back to MyGroupPanel; the
	/// caller gets it as UIContainer.
	/// </summary>
	public static UIContainer formatPanelWithResponse( GameMain p_game, MyGroup p_myGroup )
	{	
		UIContainer l_container = null;
		
		int pvpGroup 				= p_myGroup.pvpGroup;
		
		int expiredDays 			= p_myGroup.expiredDays;
		int expiredHours			= p_myGroup.expiredHours;
		
		Hashtable nextGroup 		= p_myGroup.nextGroup;

		Hashtable curGroup 			= p_myGroup.curGroup;
		
		UnityScript.Lang.Array passedGroup 			= p_myGroup.passedGroups;
		
		UnityScript.Lang.Array ranking 				= p_myGroup.rankings;
		
		l_container = new MyGroupPanel( p_game, pvpGroup );

		(l_container as MyGroupPanel).addMyGroupWidget(curGroup, expiredDays, expiredHours );
		(l_container as MyGroupPanel).addAroundGroupWidget( nextGroup, passedGroup  );
		(l_container as MyGroupPanel).updateSwipe( ranking );
		
		return l_container;
	}

	private void addMyGroupWidget( Hashtable p_curGroup, int p_expiredDays, int p_expiredHours )
	{
		var l_widget = new MyGroupWidget( p_curGroup, p_expiredDays, p_expiredHours );

		m_myGroupContainer.addElement( l_widget );
		l_widget.refreshPosition();
	}
	
	private void addAroundGroupWidget( Hashtable p_nextGroup, UnityScript.Lang.Array p_passedGroups )
	{
		var l_widget = new AroundGroupWidget( p_nextGroup, p_passedGroups );
		
		m_aroundGroupContainer.addElement( l_widget );
		l_widget.refreshPosition();
	}
	
	public virtual void updateSwipe( UnityScript.Lang.Array p_datas )
	{		
		// An empty ranking draws nothing and leaves the list as it was, without a reset.
		if( p_datas.length > 0 )
		{
			m_swipeList.reset();
			
			// Pads the ranking to five rows. i never changes, but each push grows length until it
			// reaches 5, so 3 teams get two placeholders with index 3 and 4. Lists of five or more
			// get no padding. The placeholders are pushed into the passed array itself.
			for( int i = 0; i < 5 - p_datas.length; )
			{
				Hashtable empty = new Hashtable();
	            empty["index"] = p_datas.length;
				p_datas.push( empty );
			}
			m_swipeList.data = p_datas;
			m_swipeList.callback = new CallbackAdapter(p_args => {
				dataBack( p_args[0] as Hashtable, Convert.ToInt32( p_args[1] ), Convert.ToInt32( p_args[2] ) );
				return null;
			}); 
			m_swipeList.draw();
		}
	}
	
	private void dataBack( Hashtable p_object, int p_set, int p_index )
	{
		// The row's position in the list data; it drives both the rank number and the top-three
		// styling.
		int l_index = m_swipeList.getDataIndex( p_object );
		
		// Cell views are named with a ".set,index" suffix, so index 2 of set 0 gives ".0,2".
		string str = "." + p_set + "," + p_index;
		
		var l_rankOrder 			= m_swipeList.getView( "rankOrder" + str ) 		as UILabel;
		var l_levelStaticImage 		= m_swipeList.getView( "teamLevel" + str ) 		as UILabel;
		var l_teamNameLabel 		= m_swipeList.getView( "teamName" + str ) 		as UILabel;
		var l_teamLogoImage 		= m_swipeList.getView( "teamLogo" + str ) 		as UIImage;

		var l_offenseWinLabel 		= m_swipeList.getView( "offenseWin" + str ) 	as UILabel;
		var l_defenseWinLabel 		= m_swipeList.getView( "defenseWin" + str ) 	as UILabel;
		var l_cupLabel 				= m_swipeList.getView( "cups" + str ) 			as UILabel;
		
		var l_rankingItemImage 		= getView( "rankingItem" + str	) as UIImage;
		
		var l_itemDivide_1Image 	= getView( "itemDivide_1" + str	) as UIImage;
		var l_itemDivide_2Image 	= getView( "itemDivide_2" + str	) as UIImage;
		
		// Only placeholder rows carry an "index" key, so a missing key marks a real team entry.
		if( p_object["index"] == null )
		{
			// The rank shown is one-based: position 0 displays 1.
			l_rankOrder.text 			= ( l_index + 1 ) + "";
		
			l_levelStaticImage.text 	= p_object["teamLevel"].ToString();
			l_teamNameLabel.text 		= p_object["teamName"].ToString();
			
			l_teamLogoImage.image 		= "Logo/a" + p_object["teamLogo"].ToString();
			
			l_offenseWinLabel.text 		= Localization.getString("TXT_RANKING_OFFENSE_WIN") +" "+ p_object["offenseWin"].ToString();
			l_defenseWinLabel.text 		= Localization.getString("TXT_RANKING_DEFENSE_WIN") +" "+ p_object["defenseWin"].ToString();
				
			l_cupLabel.text 			= p_object["cups"].ToString();
		}
		else
		{
			( ( m_swipeList.getView( "itemDivide_1" + str	) as UIImage ) as UIContainer ).visible = false;
			
			( ( m_swipeList.getView( "levelStatic" + str	) as UILabel ) as UIContainer ).visible = false;
			( ( m_swipeList.getView( "teamLogo" + str	) as UIImage ) as UIContainer ).visible = false;
			
			( ( m_swipeList.getView( "itemDivide_2" + str	) as UIImage ) as UIContainer ).visible = false;
			
			( ( m_swipeList.getView( "cupIcon" + str	) as UIImage ) as UIContainer ).visible = false;
		}
		
		string l_rankingBGStr = "Ranking/My_Group_Forth_Item_Bg";
		string l_rankingDivideStr = "Ranking/My_Group_Forth_Item_Divide";
		
		// Positions 0, 1 and 2 get the first, second and third styles; every later row,
		// placeholders included, keeps the fourth style.
		if( l_index == 0 )
		{
			l_rankingBGStr = "Ranking/My_Group_First_Item_Bg";
			l_rankingDivideStr = "Ranking/My_Group_First_Item_Divide";
		}
		else if( l_index == 1 )
		{
			l_rankingBGStr = "Ranking/My_Group_Second_Item_Bg";
			l_rankingDivideStr = "Ranking/My_Group_Second_Item_Divide";
		}
		else if( l_index == 2 )
		{
			l_rankingBGStr = "Ranking/My_Group_Third_Item_Bg";
			l_rankingDivideStr = "Ranking/My_Group_Third_Item_Divide";
		}
		
		l_rankingItemImage.image 	= l_rankingBGStr;
		l_itemDivide_1Image.image 	= l_rankingDivideStr;
		l_itemDivide_2Image.image 	= l_rankingDivideStr;
	}

	public override void dispose()
	{
		base.dispose();

		m_game = null;
		m_swipeList = null;
	}
}
