/*
 * Lists announcements in a scrollable pane. Construction sends a GET_NOTICE message to the game.
 * Each update then checks the shared BaseService.apiData table for an announcementVos array,
 * builds one row per notice from the NoticeItem template, and clears the table so the list is
 * built once per reply. Rows are stacked top to bottom, and each row's height grows with its
 * notice's content text.
 */
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class NoticePanel : UIContainer
{ 
	private GameMain m_game;

	public NoticePanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		this.parseFile( "UIData/NoticePanel" );
		this.name = "NoticePanel";
		this.setupLocal();
	}

	private void setupLocal()
	{
		var l_getNoticeState = GameState.GET_NOTICE;

		m_game.handleMessage(0, l_getNoticeState);
	}

	/// <summary>
	/// Each entry of p_teamList is a Hashtable with optional startDate, endDate, title and content
	/// keys, and each becomes one row at the running y position.
	/// </summary>
	private void appendNotice( Array p_teamList )
	{
		UISwipePane l_swipePane		= this.getView("noticeSwipePane") as UISwipePane;
		UIContainer l_container		= this.getView("paneroot") as UIContainer;

		float l_yCoordinate			= 0;

		float l_titleX		 		= 75;
		float l_titleWidth			= 675;

		float l_dateX		 		= 75;	
		float l_dateWidth			= 675;

		float l_contentX		 	= 75;
		float l_contentWidth		= 675;

		float l_divideX		 		= 75;		
		float l_divideWidth			= 675;

		Color l_colorItem			= ColorUtility.HexToRGB("0x4C4C4C");
		Color l_strokeColorItem		= ColorUtility.HexToRGB("0x888888");

		foreach (object l_item in p_teamList)
		{
			Hashtable l_tableList	= l_item as Hashtable;	

			// A notice whose endDate is earlier than the server time is skipped entirely; a notice
			// with no endDate is always shown.
			if (null != l_tableList["endDate"] && TimeUtil.SERVERTIME > System.Convert.ToInt64(l_tableList["endDate"]))	continue;

			// This is the base row height, and contentLbl adds its shrunk height, so content 60
			// high gives a row 210 high.
			float l_height 			= 150;
			UIContainer l_child		= UIContainer.createUI(UIContainer.loadFile("UIData/NoticeItem"), true);
			
			l_child.y 				= l_yCoordinate;
			l_child.width 			= l_titleX;
			
			// Each child of the template is matched by name; children with other names keep their
			// template settings.
			foreach (object l_contain in l_child.children)
			{
				UIContainer l_element = l_contain as UIContainer;

				long l_startDate  	= 0;
				if (null != l_tableList["startDate"])
				{
					l_startDate = System.Convert.ToInt64(l_tableList["startDate"]);
				}

				long l_endDate 		= 0;
				if (null != l_tableList["endDate"])
				{
					l_endDate 	= System.Convert.ToInt64(l_tableList["endDate"]);

					if( TimeUtil.SERVERTIME > l_endDate )	break;
				} 

				string l_title		= null;
				if (null != l_tableList["title"])
				{
					l_title 	= l_tableList["title"] as string;
				}

				string l_content	= null;
				if (null != l_tableList["content"])
				{
					l_content 	= l_tableList["content"] as string;
				}

				string l_id 	= l_element.name;
				if( "titleLbl" == l_id )
				{
					UILabel l_titleLbl			= l_element as UILabel;
					l_titleLbl.text				= l_title; 		
					l_titleLbl.color			= l_colorItem;
					
					l_titleLbl.x				= l_titleX;
					l_titleLbl.width			= l_titleWidth;

					l_titleLbl.strokeColor		= l_strokeColorItem;
				}
				else if( "dateLbl" == l_id )
				{
					UILabel l_dateLbl 			= l_element as UILabel;
					// startDate falls back to 0 when missing, so the date label shows whatever
					// convertLong2DateTime makes of 0.
					l_dateLbl.text				= TimeUtil.convertLong2DateTime(l_startDate).ToString("yyyy.MM.dd HH:mm");
					l_dateLbl.color				= l_colorItem;
										
					l_dateLbl.x					= l_dateX;
					l_dateLbl.width				= l_dateWidth;
				}
				else if( "contentLbl" == l_id )
				{
					UILabel l_contentLbl 		= l_element as UILabel;
					l_contentLbl.text			= l_content;
					l_contentLbl.color			= l_colorItem;
					
					l_contentLbl.x				= l_contentX;
					l_contentLbl.width			= l_contentWidth;
					l_contentLbl.shrinkToSize();

					l_height					+= l_contentLbl.height;
				}
				else if( "divideLine" == l_id )
				{
					UIImage l_divideLine 		= l_element as UIImage;
					l_divideLine.image 			= "Message/Message_Divide_Line";

					l_divideLine.x				= l_divideX;
					l_divideLine.width			= l_divideWidth;
				}
			}

			l_container.addElement(l_child);
			l_yCoordinate += l_height;
		}

		// Total row height minus 410 plus 100: three rows 200 high give 600 - 410 + 100 = 290,
		// which is passed to autoFixMaxHeight, while a total below 310 leaves the pane's maximum
		// height unchanged.
		float l_autoFixHeight = l_yCoordinate - 410 + 100.0f;
		if (l_autoFixHeight >= 0 )	l_swipePane.autoFixMaxHeight(l_autoFixHeight);
	}

	public override void update()
	{
		base.update();
		
		Array l_apiData 		= BaseService.apiData["announcementVos"] as Array;
		
		if (null != l_apiData)
		{
			this.appendNotice(l_apiData);

			// Clearing the whole shared table stops the next update from appending the same
			// notices again, and it also drops any other keys stored there.
			BaseService.apiData.Clear();
		}	
	}

	public override void dispose(bool p_bool)
	{
		base.dispose(p_bool);
	}
}
