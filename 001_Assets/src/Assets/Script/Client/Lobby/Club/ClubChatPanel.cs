/*
 * Keeps club chat messages in a static list of at most fifty, shows them in a swipe list, and lets
 * the user answer other members' messages or edit the club notice. Each request works the same
 * way: BaseService.apiData is cleared and filled, m_game.handleMessage is called with a GameState,
 * and a matching method ending in Finish later gets the result. update drives fetching: one fetch
 * about half a second after setup, then one whenever server time has moved m_updateFrequence past
 * s_lastUpdateTime. ClubCallable wraps the handlers so UI widgets can call them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
[System.Serializable]
public class ClubChatPanel : UIContainer
{
	/// <summary>
	/// Cap on s_messageList; the addMessage overloads trim entries from the end to stay within it.
	/// </summary>
	[System.NonSerializedAttribute()]
	private static int s_maxLength = 50;
	/// <summary>
	/// Static, so messages outlive any one panel and a new panel draws what earlier fetches stored;
	/// later-added messages sit at index 0.
	/// </summary>
	[System.NonSerializedAttribute()]
	private static System.Collections.ArrayList s_messageList = new System.Collections.ArrayList();
	[System.NonSerializedAttribute()]
	public static  long s_matchMessageId;
	/// <summary>
	/// Stamped by getMessage just before each fetch; zero means no fetch yet, so lastDate is not
	/// sent and update does no timed polling.
	/// </summary>
	[System.NonSerializedAttribute()]
	public static  long s_lastUpdateTime;
	private  string m_notice;
	private  bool m_isInputting;
	/// <summary>
	/// Milliseconds counted after setup until 500, then set to -1 to mark the first fetch as done.
	/// </summary>
	private  long m_delayCall;
	/// <summary>
	/// Set by the reply handlers so responseFinish can choose its popup text from this message.
	/// </summary>
	private  ChatMessageVo m_clickedRequestVo;
	private  bool m_agree;
	private  long m_updateFrequence = 30000L;
	protected  GameMain m_game;
	private  UISwipeListVertical m_pageTable;
	private  UIContainer m_noItemWrap;
	private  UITextInputV2 m_noticeInput;
	private  UIButton m_noticeBtn;
	private  UILabel m_noticeLbl;
	public  ClubChatPanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		parseFile( "UIData/ClubChatPanel" );
		name = "clubChatPanel";
		_setupLocal();
	}

	private  void _setupLocal()
	{
		m_noItemWrap = getView( "noItemWrap" ) as UIContainer;
		m_pageTable = getView( "pageTable" ) as UISwipeListVertical;
		m_noticeInput = getView( "noticeInput" ) as UITextInputV2;
		m_noticeBtn = getView( "noticeBtn" ) as UIButton;
		m_noticeLbl = getView( "noticeLbl" ) as UILabel;
		m_notice = m_game.user.club.notice;
		m_pageTable.data = s_messageList.ToArray();
		m_pageTable.callback = new ClubCallable( drawMessageItem );
		m_pageTable.draw();
		var noticeStr = m_notice;
		// A blank notice shows localized default text, with a second text appended for role 1;
		// m_notice keeps the raw value, so the keyboard opens with that rather than the default.
		if ( null == noticeStr || string.Empty == noticeStr.Trim() )
		{
			noticeStr = Localization.getString( "TXT_CLUB_NOTICE" );
			if ( 1 == m_game.user.club.userClubRole )
			{
				noticeStr = noticeStr + Localization.getString( "TXT_CLUB_NOTICE2" );
			}
		}
		if ( 1 == m_game.user.club.userClubRole )
		{
			m_noticeBtn.addClickCallback( new ClubCallable( popupKeyboard ) );
		}
		m_noticeLbl.text = noticeStr;
		m_delayCall = 0L;
		m_isInputting = false;
	}

	/// <summary>
	/// Row renderer called by m_pageTable with the index and draw numbers that suffix every view
	/// name in the row, e.g. 2 and 0 give "namelbl.2,0". Both buttons are reset first (visibility,
	/// enabled state, label, callbacks), so nothing from an earlier drawing of these views carries
	/// over.
	/// </summary>
	private  void drawMessageItem( object p_data, int p_index, int p_draw )
	{
		var messageVo = p_data as ChatMessageVo;
		var draw = "." + p_index + "," + p_draw;
		var itemWrap = m_pageTable.getView( "itemWrap" + draw ) as UIContainer;
		var nameLbl = m_pageTable.getView( "namelbl" + draw ) as UILabel;
		var messageLbl = m_pageTable.getView( "messagelbl" + draw ) as UILabel;
		var button1 = m_pageTable.getView( "button1" + draw ) as UIButton;
		var button2 = m_pageTable.getView( "button2" + draw ) as UIButton;
		var button2Lbl = (button2.children[(0)] as UILabel);
		button1.visible = false;
		button2.visible = false;
		button1.enabled = true;
		button2.enabled = true;
		button2Lbl.text = "拒 绝";
		button1.wipeCallbacks();
		button2.wipeCallbacks();
		nameLbl.text = messageVo.teamName;
		messageLbl.text = messageVo.content;
		messageLbl.width = 380;
		// Reply buttons appear only on other users' messages: type 3 gets both buttons and a
		// narrower label, type 4 gets one button whose label and handler follow interactionType,
		// with 1 and 3 both going to sendClubResponse.
		if ( m_game.user.userId != messageVo.userId )
		{
			if ( 3 == messageVo.messageType )
			{
				button1.visible = true;
				button2.visible = true;
				messageLbl.width = 200;
				button1.addClickCallback( new ClubCallable( agreeApply ) );
				button2.addClickCallback( new ClubCallable( disagreeApply ) );
			}
			else
			{
				if ( 4 == messageVo.messageType )
				{
					button2.visible = true;
					if ( 1 == messageVo.interactionType )
					{
						button2Lbl.text = "送体力";
						button2.addClickCallback( new ClubCallable( sendClubResponse ) );
					}
					else
					{
						if ( 2 == messageVo.interactionType )
						{
							button2Lbl.text = "赛一场";
							button2.addClickCallback( new ClubCallable( sendMatchResponse ) );
						}
						else
						{
							if ( 3 == messageVo.interactionType )
							{
								button2Lbl.text = "送祝福";
								button2.addClickCallback( new ClubCallable( sendClubResponse ) );
							}
						}
					}
				}
			}
		}
		// Tested outside the user check, so type 7 shows its button on the user's own messages
		// too.
		if ( 7 == messageVo.messageType )
		{
			button2.visible = true;
			button2Lbl.text = "抢红包";
			messageLbl.width = 300;
			button2.addClickCallback( new ClubCallable( sendClubGiftResponse ) );
		}
	}

	private  void disagreeApply( UIButton p_button )
	{
		sendApplay( p_button, false );
	}

	private  void agreeApply( UIButton p_button )
	{
		sendApplay( p_button, true );
	}

	/// <summary>
	/// The row is recovered from the button name: its last three characters, e.g. "2,0" from
	/// "button1.2,0", name the row's itemWrap, whose table index gives the message. This needs
	/// one-digit index and draw numbers.
	/// </summary>
	private  void sendApplay( UIButton p_button, bool p_agree )
	{
		p_button.enabled = false;
		var index = p_button.name.Substring( p_button.name.Length - 3 );
		var itemWrap = m_pageTable.getView( "itemWrap." + index ) as UIContainer;
		var p_index = m_pageTable.getIndex( itemWrap );
		var messageVo = m_pageTable.getDataByIndex( p_index ) as ChatMessageVo;
		refreshMessage();
		// apiData is shared by all requests, so it is cleared first, and handleMessage must come
		// after the entries are set.
		BaseService.apiData.Clear();
		BaseService.apiData["messageId"] = messageVo.messageId;
		BaseService.apiData["agreement"] = p_agree;
		m_agree = p_agree;
		m_game.handleMessage( 0, GameState.CLUB_JOINRESPONSE );
	}

	private  void sendClubResponse( UIButton p_button )
	{
		p_button.enabled = false;
		var index = p_button.name.Substring( p_button.name.Length - 3 );
		var itemWrap = m_pageTable.getView( "itemWrap." + index ) as UIContainer;
		var p_index = m_pageTable.getIndex( itemWrap );
		var messageVo = m_pageTable.getDataByIndex( p_index ) as ChatMessageVo;
		m_clickedRequestVo = messageVo;
		refreshMessage();
		BaseService.apiData.Clear();
		BaseService.apiData["messageId"] = messageVo.messageId;
		m_game.handleMessage( 0, GameState.SEND_CLUB_RESPONSE );
	}

	private  void sendClubGiftResponse( UIButton p_button )
	{
		p_button.enabled = false;
		var index = p_button.name.Substring( p_button.name.Length - 3 );
		var itemWrap = m_pageTable.getView( "itemWrap." + index ) as UIContainer;
		var p_index = m_pageTable.getIndex( itemWrap );
		var messageVo = m_pageTable.getDataByIndex( p_index ) as ChatMessageVo;
		m_clickedRequestVo = messageVo;
		BaseService.apiData.Clear();
		BaseService.apiData["messageId"] = messageVo.messageId;
		m_game.handleMessage( 0, GameState.GET_CLUBGIFT );
	}

	private  void sendMatchResponse( UIButton p_button )
	{
		p_button.enabled = false;
		var index = p_button.name.Substring( p_button.name.Length - 3 );
		var itemWrap = m_pageTable.getView( "itemWrap." + index ) as UIContainer;
		var p_index = m_pageTable.getIndex( itemWrap );
		var messageVo = m_pageTable.getDataByIndex( p_index ) as ChatMessageVo;
		m_clickedRequestVo = messageVo;
		refreshMessage();
		BaseService.apiData.Clear();
		BaseService.apiData["messageId"] = messageVo.messageId;
		s_matchMessageId = messageVo.messageId;
		m_game.handleMessage( 0, GameState.GET_CLUBMATCHINFO );
	}

	/// <summary>
	/// Sends lastDate only after a first fetch. The stamp is taken before the request goes out, so
	/// the polling interval counts from the request, not its answer.
	/// </summary>
	private  void getMessage()
	{
		BaseService.apiData.Clear();
		if ( 0 != s_lastUpdateTime )
		{
			BaseService.apiData["lastDate"] = s_lastUpdateTime;
		}
		s_lastUpdateTime = TimeUtil.SERVERTIME;
		m_game.handleMessage( 0, GameState.GET_CLUB_MESSAGE );
	}

	/// <summary>
	/// Sets m_isInputting so update copies typed text into the label each frame until done or
	/// cancel.
	/// </summary>
	private  void popupKeyboard()
	{
		m_noticeInput.addDoneCallback( new ClubCallable( inputDoneCallback ) );
		m_noticeInput.addCancelCallback( new ClubCallable( inputCancelCallback ) );
		m_noticeInput.openKeyBoard( null, m_notice );
		m_isInputting = true;
	}

	/// <summary>
	/// updateNoticeFinish later either commits this text to the club data or restores the old
	/// notice.
	/// </summary>
	private  void inputDoneCallback()
	{
		m_isInputting = false;
		m_notice = m_noticeInput.text;
		BaseService.apiData.Clear();
		BaseService.apiData["noticeContent"] = m_notice;
		m_game.handleMessage( 0, GameState.CLUB_UPDATENOTICE );
	}

	private  void inputCancelCallback()
	{
		m_isInputting = false;
		m_noticeLbl.text = (string)m_notice;
	}

	public override void update()
	{
		base.update();
		// At 60 frames per second each frame adds (int)(0.0167*1000) = 16, so the first fetch
		// fires on about the 32nd frame (512).
		if ( -1 != m_delayCall )
		{
			m_delayCall += (int)(Time.deltaTime*1000);
			if ( m_delayCall >= 500L )
			{
				m_delayCall = -1L;
				getMessage();
			}
		}
		else
		{
			if ( 0 != s_lastUpdateTime )
			{
				var f0 = TimeUtil.SERVERTIME;
				var f1 = f0 - s_lastUpdateTime;
				if ( f1 >= m_updateFrequence )
				{
					getMessage();
				}
			}
		}
		if ( m_isInputting )
		{
			m_noticeLbl.text = (string)m_noticeInput.text;
		}
	}

	public virtual  void refreshMessage()
	{
		// Shows the empty placeholder only when the list has no entries.
		m_pageTable.data = (UnityScript.Lang.Array)s_messageList.ToArray();
		m_pageTable.draw();
		if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, s_messageList) && s_messageList.Count == 0 )
		{
			m_noItemWrap.visible = true;
		}
		else
		{
			m_noItemWrap.visible = false;
		}
	}

	/// <summary>
	/// ArrayList.Remove matches with Equals, not by messageId; null is ignored.
	/// </summary>
	public static  void removeMessage( ChatMessageVo p_message )
	{
		if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, p_message) )
		{
			return;
		}
		s_messageList.Remove( p_message );
	}

	/// <summary>
	/// Drops any stored entry with the same messageId, then inserts at the front. With 50 stored
	/// and no match the insert makes 51 and the last entry goes; if a match was removed first, 49
	/// plus one needs no trim.
	/// </summary>
	public static  void addMessage( ChatMessageVo p_message )
	{
		if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, p_message) )
		{
			return;
		}
		for ( var i = s_messageList.Count - 1; i >= 0; i-- )
		{
			var messageVo = s_messageList[(i)] as ChatMessageVo;
			if ( messageVo.messageId == p_message.messageId )
			{
				s_messageList.Remove( messageVo );
			}
		}
		if ( s_messageList.Count >= s_maxLength )
		{
			s_messageList.Insert( 0, p_message );
			s_messageList.RemoveAt( s_messageList.Count - 1 );
		}
		else
		{
			s_messageList.Insert( 0, p_message );
		}
	}

	/// <summary>
	/// Removes every stored entry whose messageId is in the batch, inserts the batch at the front
	/// in its order, then trims the end. Example: 45 stored, 10 incoming with 2 already stored
	/// gives 43, newLength 53, so 3 are removed, leaving 50.
	/// </summary>
	public static  void addMessage( ArrayList p_messageList )
	{
		if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, p_messageList) || p_messageList.Count == 0 )
		{
			return;
		}
		var i = 0;
		for ( i = p_messageList.Count - 1; i >= 0; i-- )
		{
			var messageVo1 = p_messageList[(i)] as ChatMessageVo;
			for ( var j = s_messageList.Count - 1; j >= 0; j-- )
			{
				var messageVo0 = s_messageList[(j)] as ChatMessageVo;
				if ( messageVo0.messageId == messageVo1.messageId )
				{
					s_messageList.Remove( messageVo0 );
				}
			}
		}
		var newLength = s_messageList.Count + p_messageList.Count;
		if ( newLength > s_maxLength )
		{
			s_messageList.InsertRange( 0, p_messageList );
			var rm = newLength - s_maxLength;
			s_messageList.RemoveRange( s_messageList.Count - rm, rm );
		}
		else
		{
			s_messageList.InsertRange( 0, p_messageList );
		}
	}

	public static  void addMessage( UnityScript.Lang.Array p_messageArray )
	{
		if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, p_messageArray) || p_messageArray.length == 0 )
		{
			return;
		}
		var i = 0;
		for ( i = (int)p_messageArray.length - 1; i >= 0; i-- )
		{
			var messageVo1 = p_messageArray[(i)] as ChatMessageVo;
			for ( var j = s_messageList.Count - 1; j >= 0; j-- )
			{
				var messageVo0 = s_messageList[(j)] as ChatMessageVo;
				if ( messageVo0.messageId == messageVo1.messageId )
				{
					s_messageList.Remove( messageVo0 );
				}
			}
		}
		var newLength = s_messageList.Count + p_messageArray.length;
		if ( newLength > s_maxLength )
		{
			s_messageList.InsertRange( 0, p_messageArray );
			var rm = newLength - s_maxLength;
			s_messageList.RemoveRange( s_messageList.Count - rm, rm );
		}
		else
		{
			s_messageList.InsertRange( 0, p_messageArray );
		}
	}

	/// <summary>
	/// A null result changes nothing; an empty one redraws without calling reset on the table.
	/// </summary>
	public virtual  void getMessageFinish( ArrayList p_messageList )
	{
		if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, p_messageList ) )
		{
			addMessage( p_messageList );
			refreshMessage();
			if ( p_messageList.Count > 0 )
			{
				m_pageTable.reset();
			}
		}
	}
	
	/// <summary>
	/// Message types other than 4 leave the popup text empty; a fetch follows whatever the result.
	/// </summary>
	public virtual  void responseFinish( bool p_result )
	{
		if ( p_result )
		{
			var infoPopup = m_game.getUI().showScreenOver( 41 ) as InfoPopup;
			var str = string.Empty;
			if ( 4 == m_clickedRequestVo.messageType )
			{
				if ( 1 == m_clickedRequestVo.interactionType )
				{
					str = "您已成功送出体力！";
				}
				else
				{
					if ( 2 == m_clickedRequestVo.interactionType )
					{
						str = "您已成功开始比赛";
					}
					else
					{
						if ( 3 == m_clickedRequestVo.interactionType )
						{
							str = "您已成功送出一点祝福";
						}
					}
				}
			}
			infoPopup.setContent( str );
		}
		getMessage();
	}

	/// <summary>
	/// The static message list and timestamps are kept after disposal.
	/// </summary>
	public override void dispose()
	{
		base.dispose( true, true );
		m_clickedRequestVo = null;
		m_game = null;
		m_pageTable = null;
		m_noticeInput = null;
		m_noticeBtn = null;
	}

	/// <summary>
	/// Success text follows m_agree as stored by sendApplay; failure also hides the popup icon. A
	/// fetch follows in every case.
	/// </summary>
	public virtual  void responseApplayFinish( bool p_result )
	{
		InfoPopup infoPopup = null;
		if ( p_result )
		{
			if ( m_agree )
			{
				infoPopup = m_game.getUI().showScreenOver( 41 ) as InfoPopup;
				infoPopup.setContent( Localization.getString( "TXT_CLUB_JOINSUCEES" ) );
			}
			else
			{
				infoPopup = m_game.getUI().showScreenOver( 41 ) as InfoPopup;
				infoPopup.setContent( Localization.getString( "TXT_CLUB_JOINREFUSE" ) );
			}
		}
		else
		{
			infoPopup = m_game.getUI().showScreenOver( 41 ) as InfoPopup;
			infoPopup.showIcon( false );
			infoPopup.setContent( Localization.getString( "TXT_CLUB_JOINFAILD" ) );
		}
		getMessage();
	}

	/// <summary>
	/// On failure m_notice is reset from the club data, so the label shows whichever value
	/// survived.
	/// </summary>
	public virtual  void updateNoticeFinish( bool p_result )
	{
		if ( p_result )
		{
			m_game.user.club.notice = (string)m_notice;
		}
		else
		{
			m_notice = (string)m_game.user.club.notice;
		}
		m_noticeLbl.text = (string)m_notice;
	}

	public virtual  void getClubGiftFinish( bool p_result )
	{
		getMessage();
	}
}

/// <summary>
/// Adapts one C# delegate to Boo's ICallable. Each constructor sets one delegate; Call runs the
/// first non-null one, hands button handlers the first argument as a UIButton or null, gives draw
/// handlers the last two of at least three arguments through Convert.ToInt32, and always returns
/// null.
/// </summary>
internal class ClubCallable : Boo.Lang.ICallable
{
	private  System.Action m_action;
	private  System.Action<UIButton> m_buttonAction;
	private  System.Action<object, int, int> m_drawAction;
	public  ClubCallable( System.Action p_action )
	{
		m_action = p_action;
	}

	public  ClubCallable( System.Action<UIButton> p_action )
	{
		m_buttonAction = p_action;
	}

	public  ClubCallable( System.Action<object, int, int> p_action )
	{
		m_drawAction = p_action;
	}

	public  object Call( object[] p_args )
	{
		if ( null != m_action )
		{
			m_action();
		}
		else if ( null != m_buttonAction )
		{
			m_buttonAction( ( null != p_args && p_args.Length > 0 ) ? p_args[0] as UIButton : null );
		}
		else if ( null != m_drawAction && null != p_args && p_args.Length >= 3 )
		{
			m_drawAction( p_args[0], System.Convert.ToInt32( p_args[1] ), System.Convert.ToInt32( p_args[2] ) );
		}
		return null;
	}
}
