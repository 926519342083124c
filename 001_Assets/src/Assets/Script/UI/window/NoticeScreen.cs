/*
 * Shows a scrolling list of announcements. Building the window sends a notice request. update then
 * polls BaseService.apiData for an announcementVos list, lays out each unexpired notice and clears
 * the shared data so the list is not added again.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Notice screen.
/// </summary>
[System.Serializable]
public class NoticeScreen : UIWindow
{
	private GameMain m_game;
	
	public NoticeScreen( GameMain p_game ) : base() {
		m_game = p_game;
		this.parseFile( "UIData/NoticeScreen" );
		this.name = "NoticeScreen";
		_setupLocal();
	}
	
	/// <summary>
	/// Static, so it is shared by all instances. It turns false the first time a NoticeScreen is
	/// built whose layout has a noticeBG view, and stays false afterwards.
	/// </summary>
	[System.NonSerialized]
	public static bool s_isFirstShow = true;
	
	private void  _setupLocal()  {
		UIButton alphaBG = getView("alphaBG") as UIButton;
		alphaBG.addClickCallback( new Callback0( dispose ) );
		
		UIImage noticeBG = this.getView("noticeBG") as UIImage;
		if(s_isFirstShow && noticeBG != null)	s_isFirstShow = false;
		
		
		
		m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.GET_NOTICE );
		
	}
	
	private void  appendNotice( UnityScript.Lang.Array p_teamList )  {
		UISwipePane notice_list = getView( "noticeSwipePane" ) as UISwipePane;
		UIContainer notice_items_root = getView( "paneroot" ) as UIContainer;
		
		// Items stack top to bottom, each 150 high plus its content label height. With two items
		// whose content is 60 and 40 high, the total is 400, so overFlowHeight is 400 - 410 + 100
		// = 90 and the pane's max height is adjusted by 90.
		float pane_height = 410;
		float curr_total_height = 0;
		
		foreach (System.Object noticeItem in p_teamList) {
			Hashtable noticeData = (Hashtable)noticeItem;
			float curr_item_height = 150;
			// Notices whose endDate is before the server time are skipped and take no space.
			if (noticeData["endDate"] != null && TimeUtil.SERVERTIME > System.Convert.ToInt64( noticeData["endDate"] )) continue;
			
			UIContainer tempContainer = UIContainer.createUI( UIContainer.loadFile( "UIData/NoticeItem" ), true );
			tempContainer.y = curr_total_height;
			
			UnityScript.Lang.Array noticeDataContainerList = tempContainer.children;
			foreach (System.Object tempData in noticeDataContainerList) {
				UIContainer tempDataContainer = (UIContainer)tempData;
				//{{ read start date & end date
				long startDate =0;
				long endDate = 0;
				string title = null;
				string content = null;
				
				// A missing startDate stays 0, and the date label then shows the time converted
				// from 0.
				if (noticeData["startDate"] != null) {
					startDate = System.Convert.ToInt64( noticeData["startDate"] );
				}
				
				if (noticeData["endDate"] != null) {
					endDate = System.Convert.ToInt64( noticeData["endDate"] );
					if(TimeUtil.SERVERTIME > endDate )
					{
						break;
					}
				}
				
				if (noticeData["title"] != null) {
					title = (string) noticeData["title"];
				}
				
				if (noticeData["content"] != null) {
					content = (string) noticeData["content"];
				}
				
				// Children are matched by name; any other child is left as loaded.
				if (tempDataContainer.name == "titleLbl") {
					
					(tempDataContainer as UILabel).text = title;
				} else if (tempDataContainer.name ==  "dateLbl") {
					(tempDataContainer as UILabel).text = TimeUtil.convertLong2DateTime( startDate ).ToString( "yyyy.MM.dd HH:mm" );
					
					
				} else if (tempDataContainer.name ==  "contentLbl")	{
					UILabel temp = tempDataContainer as UILabel;
					
					temp.text = content;
					// shrinkToSize runs before the height is read, so the item grows with the
					// length of its text.
					temp.shrinkToSize();
					curr_item_height += temp.height;
					
				}
				//}}
			}
			
			notice_items_root.addElement(tempContainer );
			curr_total_height += curr_item_height;
		}
		
		float overFlowHeight = curr_total_height - pane_height + 100;
		if( overFlowHeight >= 0 )
			notice_list.autoFixMaxHeight(overFlowHeight);
		
	}
	
	public override void  update()  {
		base.update();
		// घोषणा
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(BaseService.apiData["announcementVos"] as ArrayList);
		
		if ( list != null ) {
			
			if (list.Count > 0) {
				appendNotice(list);
			}
			
			// Clearing all of apiData marks the data as consumed. A list that is present but empty
			// is also cleared, without adding items.
			BaseService.apiData.Clear();
		}
		
	}
	
	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void  dispose()  {
		base.dispose();
		m_game = null;
	}
}
