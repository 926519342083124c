/*
 * Top-team leaderboard. The constructor is private, so formatPanelWithResponse is the only way to
 * build it. That method returns this panel filled from the array, or a PlacementPanel with a "no
 * data" message when the array is empty. updateSwipeWithData pads the data to six rows, and
 * dataBack fills each drawn row and computes the rank from the row's position. It then rebinds the
 * styling fields and restyles the top three rows.
 */
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class TopTeamListPanel : UIContainer
{
	/// <summary>
	/// Rebound for each row in dataBack just before setupSepcialBgAndDivide, which writes through
	/// them.
	/// </summary>
	private UIImage m_rankingItem;
	private UIImage m_itemDivide1;
	private UIImage m_itemDivide2;
	private UIImage m_itemDivide3;
	
	private Game m_game;
	private UISwipeListVertical m_swipeList;
	
	private TopTeamListPanel(Game p_game) : base(true){
		m_game = p_game;
		parseFile("UIData/TopTeamListPanel");
		name = "topTeamListPanel";
		m_swipeList = getView("topTeamSwipeList") as UISwipeListVertical;
	}
	
	public static UIContainer formatPanelWithResponse(Game p_game, Array p_datas)
	{
		UIContainer panel = null;
		// p_datas must not be null; its length is read directly.
		if(p_datas.length > 0){
			panel = new TopTeamListPanel(p_game);
			var msg = panel as TopTeamListPanel;
			msg.updateSwipeWithData(p_datas);
		} else {
			panel = new PlacementPanel(p_game); 
			var msg = panel as PlacementPanel;
			msg.setText(Localization.getString("TXT_NO_DATA_RIGHT_NOW"));
		}
		return panel;
	}
	
	public virtual void updateSwipeWithData(Array p_datas)
	{
		if(p_datas.length > 0){
			m_swipeList.reset();
			Hashtable empty = null;
			// i never changes; the loop ends because each push grows the length. With 2 teams,
			// placeholders with index 2 to 5 are pushed, giving 6 rows. The caller's array is
			// modified in place.
			for(var i = 0; i<6-p_datas.length; ){
				empty = new Hashtable();
				empty["index"] = p_datas.length;
				p_datas.push(empty);
			}
			m_swipeList.data = p_datas;
			m_swipeList.callback = new CallableDelegate(new System.Action<Hashtable, int, int>(dataBack));
			m_swipeList.draw();
		}
	}
	
	private void dataBack(Hashtable p_object, int p_set, int p_index)
	{
		// Index in the padded array; it drives both the rank number and the styling.
		var dataIndex = m_swipeList.getDataIndex(p_object);
		var id = "." + p_set +","+p_index;
		UILabel rankOrder = m_swipeList.getView("rankOrder"+id) as UILabel;
		UILabel teamLevel = m_swipeList.getView("teamLevel"+id) as UILabel;
		// The logo is looked up through the panel's getView, while the other labels are looked up
		// through the swipe list.
		UIImage teamLogo = getView("teamLogo"+id) as UIImage;
		UILabel teamName = m_swipeList.getView("teamName"+id) as UILabel;
		UILabel offenseWin = m_swipeList.getView("offenseWin"+id) as UILabel;
		UILabel defenseWin = m_swipeList.getView("defenseWin"+id) as UILabel;
		UILabel champions = m_swipeList.getView("champions"+id) as UILabel;
		UILabel cups = m_swipeList.getView("cups"+id) as UILabel;
		
		if(p_object["index"] == null){
			// The rank comes from position rather than from the data: position 0 shows "1".
			rankOrder.text = dataIndex + 1 +"";
			teamLevel.text = p_object["teamLevel"].ToString();
			teamLogo.image = "Logo/a"+ p_object["teamLogo"].ToString();
			teamName.text = p_object["teamName"].ToString();
			offenseWin.text = Localization.getString("TXT_RANKING_OFFENSE_WIN")+p_object["offenseWin"].ToString();
			defenseWin.text = Localization.getString("TXT_RANKING_DEFENSE_WIN")+p_object["defenseWin"].ToString();
			// Unlike the other labels, a space separates the caption from the count.
			champions.text = Localization.getString("TXT_RANKING_CHAMPION_COUNT")+" "+ p_object["champions"].ToString();
			cups.text = p_object["cups"].ToString();
		} else {
			(m_swipeList.getView("itemDivide_1"+id) as UIImage).visible = false;
			(m_swipeList.getView("levelStatic"+id) as UILabel).visible = false;
			(m_swipeList.getView("teamLogo"+id) as UIImage).visible = false;
			(m_swipeList.getView("itemDivide_2"+id) as UIImage).visible = false;
			(m_swipeList.getView("cupIcon"+id) as UIImage).visible = false;
		}
		
		// Looked up after the row is filled. Placeholders are styled too and get second-place or
		// lower artwork.
		m_rankingItem = getView("rankingItem"+id) as UIImage;
		m_itemDivide1 = getView("itemDivide_1"+id) as UIImage;
		m_itemDivide2 = getView("itemDivide_2"+id) as UIImage;
		m_itemDivide3 = getView("itemDivide_3"+id) as UIImage;
		setupSepcialBgAndDivide(dataIndex);
	}
	
	/// <summary>
	/// Positions 0 to 2 get first to third artwork, and every other position uses the fourth-place
	/// images for the background and all three dividers.
	/// </summary>
	private void setupSepcialBgAndDivide(int p_index)
	{
		string r_itemBg = "Ranking/Forth_Item_Bg";
		string r_itemDivide = "Ranking/Forth_Item_Divide";
		if(p_index == 0){
			r_itemBg = "Ranking/First_Item_Bg";
			r_itemDivide = "Ranking/First_Item_Divide";
		} else if(p_index == 1){
			r_itemBg = "Ranking/Second_Item_Bg";
			r_itemDivide = "Ranking/Second_Item_Divide";
		} else if(p_index == 2){
			r_itemBg = "Ranking/Third_Item_Bg";
			r_itemDivide = "Ranking/Third_Item_Divide";
		} 
		
		m_rankingItem.image = r_itemBg;
		m_itemDivide1.image = r_itemDivide;
		m_itemDivide2.image = r_itemDivide;
		m_itemDivide3.image = r_itemDivide;
	}
	
	/// <summary>
	/// Clears the game and list references after the base container is disposed.
	/// </summary>
	public override void dispose()
	{
		base.dispose();
		m_game = null;
		m_swipeList = null;
	}
}
