/*
 * Shows one ranked list of player statistics in a vertical swipe list that is filled from an array
 * of hashtables. The constructor loads the layout and stores the statistic type. It then hands the
 * data to updateSwipeWithData, which pads the array to six rows and registers dataBack as the
 * per-row callback. For each drawn row, dataBack points the shared m_ view fields at that row
 * through setupLocal and fills real rows with the common fields plus the labels chosen by m_type.
 * It then styles the background and dividers by position. The view fields are reassigned for every
 * row, so they refer to a given row only during its callback.
 */
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class PlayerAttrListPanel : UIContainer
{
	private Game m_game;
	
	private UISwipeListVertical m_swipeList;

	/// <summary>
	/// Statistic type, set once in the constructor and compared against the PlayerAttrConst values
	/// in setupDesperatValues.
	/// </summary>
	private int m_type;
	
	/// <summary>
	/// These row views are rebound by setupLocal on each dataBack call; between callbacks they
	/// refer to the last row drawn.
	/// </summary>
	private UIImage m_rankingItem;
	private UIImage m_itemDivide1;
	private UIImage m_itemDivide2;
	private UIImage m_itemDivide3;
	private UILabel m_rankOrder;
	private UILabel m_teamLevel;
	private UIImage m_teamLogo;
	private UILabel m_playerName;
	private UILabel m_teamName;
	private UILabel m_points;
	private UILabel m_rate;
	private UILabel m_assists;
	private UILabel m_rebounds;
	private UILabel m_steals;
	private UILabel m_blocks;
	private UILabel m_success3p;
	private UILabel m_rate3p;
	private UILabel m_rating;
	
	public PlayerAttrListPanel (Game p_game, Array p_datas, int p_type) : base (true)
	{
		m_game = p_game;
		parseFile("UIData/PlayerAttrListPanel");
		name = "playerAttrListPanel";
		m_type = p_type;
		// Must follow parseFile, because the swipe list view comes from the parsed layout.
		m_swipeList = getView("playerAttrSwipeList") as UISwipeListVertical;
		updateSwipeWithData(p_datas);
	}
	
	private void updateSwipeWithData(Array p_datas)
	{
		// An empty array draws nothing and does not reset the list.
		if(p_datas.length > 0){
			m_swipeList.reset();
			Hashtable empty = null;
			// i never changes; the loop ends because each push grows p_datas.length. With 4 rows,
			// placeholders with index 4 and 5 are pushed, giving 6. An array of 6 or more is left
			// as is. The caller's array is changed in place.
			for(var i = 0; i<6-p_datas.length; ){
				empty = new Hashtable();
				// The "index" key marks a placeholder, so real rows must not carry that key;
				// dataBack tests it for null.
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
		// The suffix ".set,index" selects this row's views in the layout, e.g. set 0 and index 3
		// give ".0,3".
		string id = "." + p_set +","+p_index;
		// Position in the padded array, which drives the top-three styling below.
		int dataIndex = m_swipeList.getDataIndex(p_object);
		
		setupLocal(id);
		// Real rows have no "index" key. Placeholders keep empty values and hide their dividers
		// and level caption instead.
		if(p_object["index"] == null){
			setupCommonValues(p_object);
			setupDesperatValues(p_object);
		} else {
			(getView("itemDivide_1"+id) as UIImage).visible = false;
			(getView("itemDivide_2"+id) as UIImage).visible = false;
			(getView("itemDivide_3"+id) as UIImage).visible = false;
			(getView("levelStatic"+id) as UILabel).visible = false;
		}
		
		// Runs for placeholders too, which always sit at position 1 or later and so never get
		// first-place artwork.
		setupSepcialBgAndDivide(dataIndex);
	}
	
	/// <summary>
	/// Must run before the other setup methods, which write through the fields assigned here. It
	/// hides every statistic label, so only those that setupDesperatValues re-enables are shown.
	/// </summary>
	private void setupLocal(string l_suffix)
	{
		m_rankingItem = getView("rankingItem"+l_suffix) as UIImage;
		m_itemDivide1 = getView("itemDivide_1"+l_suffix) as UIImage;
		m_itemDivide2 = getView("itemDivide_2"+l_suffix) as UIImage;
		m_itemDivide3 = getView("itemDivide_3"+l_suffix) as UIImage;
		m_rankOrder = getView("rankOrder"+l_suffix) as UILabel;
		m_teamLevel = getView("teamLevel"+l_suffix) as UILabel;
		m_teamLogo = getView("teamLogo"+l_suffix) as UIImage;
		m_playerName = getView("playerName"+l_suffix) as UILabel;
		m_teamName = getView("teamName"+l_suffix) as UILabel;
		m_points = getView("points"+l_suffix) as UILabel;
		m_points.visible = false;
		m_rate = getView("rate"+l_suffix) as UILabel;
		m_rate.visible = false;
		m_assists = getView("assists"+l_suffix) as UILabel;
		m_assists.visible = false;
		m_blocks = getView("blocks"+l_suffix) as UILabel;
		m_blocks.visible = false;
		m_rebounds = getView("rebounds"+l_suffix) as UILabel;
		m_rebounds.visible = false;
		m_steals = getView("steals"+l_suffix) as UILabel;
		m_steals.visible = false;
		m_success3p = getView("success3p"+l_suffix) as UILabel;
		m_success3p.visible = false;
		m_rate3p = getView("rate3p"+l_suffix) as UILabel;
		m_rate3p.visible = false;
		m_rating = getView("rating"+l_suffix) as UILabel;
		m_rating.visible = false;
	}
	
	/// <summary>
	/// Each key must be present: a missing key yields null from the Hashtable, and ToString then
	/// throws.
	/// </summary>
	private void setupCommonValues(Hashtable p_object)
	{
		m_rankOrder.text = p_object["rankOrder"].ToString();
		m_teamLevel.text = p_object["teamLevel"].ToString();
		// The logo image path is "Logo/a" followed by the row's logo value.
		m_teamLogo.image = "Logo/a"+ p_object["teamLogo"].ToString();
		m_playerName.text = p_object["playerName"].ToString();
		m_teamName.text = p_object["teamName"].ToString();
	}
	
	/// <summary>
	/// Positions 0, 1 and 2 get first, second and third artwork. Any other position keeps the
	/// fourth-place background and divider, and all three dividers share one image.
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
	/// Only the labels for m_type are filled and shown. Points and three-pointers show two labels
	/// each, and the other types show one. Rates get a "%" suffix. A type matching no branch leaves
	/// every statistic label hidden.
	/// </summary>
	public virtual void setupDesperatValues(Hashtable p_object)
	{
		string init = string.Empty;
		int type = m_type;
		if(type == PlayerAttrConst.RANKING_POINTS){
			init = Localization.getString("TXT_RANKING_POINTS")+p_object["points"].ToString();
			setText(m_points, init);
			init = Localization.getString("TXT_RANKING_RATE")+p_object["rate"].ToString()+"%";
			setText(m_rate, init);
		} else if(type == PlayerAttrConst.RANKING_REBOUNDS){
			init = Localization.getString("TXT_RANKING_REBOUNDS")+p_object["rebounds"].ToString();
			setText(m_rebounds, init);
		} else if(type == PlayerAttrConst.RANKING_ASSISTS){
			init = Localization.getString("TXT_RANKING_ASSISTS")+p_object["assists"].ToString();
			setText(m_assists, init);
		} else if(type == PlayerAttrConst.RANKING_STEALS){
			init = Localization.getString("TXT_RANKING_STEALS")+p_object["steals"].ToString();
			setText(m_steals, init);
		} else if(type == PlayerAttrConst.RANKING_BLOCKS){
			init = Localization.getString("TXT_RANKING_BLOCKS")+p_object["blocks"].ToString();
			setText(m_blocks, init);
		} else if(type == PlayerAttrConst.RANKING_SHOOT3P){
			init = Localization.getString("TXT_RANKING_SUCCESS3P")+p_object["success3p"].ToString();
			setText(m_success3p, init);
			init = Localization.getString("TXT_RANKING_RATE3P")+p_object["rate3p"].ToString()+"%";
			setText(m_rate3p, init);
		} else if(type == PlayerAttrConst.RANKING_RATING){
			init = Localization.getString("TXT_RANKING_RATING")+p_object["rating"].ToString();
			setText(m_rating, init);
		}
	}
	
	/// <summary>
	/// Also makes the label visible, undoing the hiding done in setupLocal.
	/// </summary>
	private void setText(UILabel p_element, string p_content)
	{
		p_element.text = p_content;
		p_element.visible = true;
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
