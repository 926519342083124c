/*
 * Shows a window of system messages. The messages are kept in a static list shared across
 * instances, newest first, with at most 50. When the opening fade-in ends, getMessage asks
 * GameMain for messages. update() then repeats the request whenever server time has moved
 * m_updateFrequence past the last request. Batches passed to getMessageFinish are merged into the
 * static list, and older copies with the same id are dropped. The view is then redrawn from a
 * copy. Closing fades the content out and disposes the window when the fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class SystemMessageScreen : UIWindowWithBar
{
	/// <summary>
	/// Minimum gap between automatic fetches in update(), in TimeUtil.SERVERTIME units.
	/// </summary>
	private long m_updateFrequence = 30000;
	
	private UISwipeListVertical m_pageTable;
	private UIContainer m_contentWrap;

	[NonSerialized]
	public static long s_lastUpdateTime;
	[NonSerialized]
	private static int s_maxLength = 50;
	[NonSerialized]
	private static ArrayList s_messageList = new ArrayList(s_maxLength);

	public SystemMessageScreen(GameMain p_game) : base(p_game)
	{
		BGAlpha = 0.6f;
		parseFile("UIData/SystemMessageScreen");
		name = "systemMessageScreen";
		_setupLocal();
	}

	public override void update()
	{
		base.update();
		// Polling waits until the first fetch, started by the fade-in callback, has set the
		// timestamp.
		if(s_lastUpdateTime != 0)
		{
			long duration = TimeUtil.SERVERTIME - s_lastUpdateTime;
			if(duration >= m_updateFrequence)
			{
				getMessage();
			}
		}
		
	}

	private void _setupLocal()
	{
		// Title Button
		UIButton tab1Btn = getView("tab1") as UIButton;
		m_pageTable = getView("pageTable") as UISwipeListVertical;
		m_contentWrap = getView("contentWrap") as UIContainer;
		// Starts nearly transparent so the tween at the end of setup can fade it in.
		m_contentWrap.alpha = 0.001f;

		// Messages stored by an earlier window show at once, before any fetch returns.
		m_pageTable.data = s_messageList.ToArray();
		m_pageTable.callback = new CallbackAdapter(new Action<System.Object, int, int>(drawMessageItem));
		m_pageTable.draw();

		// Title button call back
		tab1Btn.addClickCallback(new ButtonCallable(toChatRoom));
		// Return and close buttons
		addReturnCallback(new ActionCallback(close));
		addCloseCallback(new ActionCallback(toLanding));

		clickScreenReturn = true;
		showPolish = false;
		// getMessage runs as the callback of the fade to alpha 1, which starts the first fetch.
		m_contentWrap.tweenTo(0.04f, 0.04f, new Boo.Lang.Hash[]{new Boo.Lang.Hash{{"target", TargetVar.alpha}, {"value", 1f}}}, new ActionCallback(getMessage));
	}
	
	private void drawMessageItem(System.Object p_data, int p_index, int p_draw)
	{
		System.Collections.Hashtable messageData = p_data as System.Collections.Hashtable;
		string realIndex 					= "."+p_index+","+p_draw;

		UIContainer itemWrap				=	m_pageTable.getView("itemWrap"+realIndex) as UIContainer;
		UILabel message						=	m_pageTable.getView("messagelbl"+realIndex) as UILabel;
		UIImage messageBG					=	m_pageTable.getView("contentBG"+realIndex) as UIImage;

		message.text						= (string)messageData["message"];
		
		// Odd rows get the chat background and even rows get none, which gives alternating
		// stripes.
		if(p_index%2 != 0)
		{
			messageBG.visible				= true;
			messageBG.image					= "ChatRoom/Chat_BG";
		}
		else
		{
			messageBG.visible				= false;
		}
	}

	private void toClubChatRoom(UIButton p_button)
	{
		UILayer ui = m_game.getUI();
		close();		
	}
	private void toChatRoom (UIButton p_button)
	{
		UILayer ui = m_game.getUI();
		close();
		ChatRoomScreen cr = ui.showScreenOver(67) as ChatRoomScreen;
	}

	private void getMessage()
	{
		if(!showPolish)	showPolish = true;
		BaseService.apiData.Clear();
		// The first request sends no lastDate; each later one sends the time of the previous
		// request.
		if(s_lastUpdateTime != 0)
			BaseService.apiData["lastDate"] = s_lastUpdateTime;
		// The time is taken when the request is sent, not when it returns, so update() waits a
		// full period from now before it asks again.
		s_lastUpdateTime = TimeUtil.SERVERTIME;
		m_game.handleMessage(0, GameState.GET_SYSTEM_MESSAGE);
	}

	public virtual void refreshMessage()
	{	
		// The list view gets an array copy of the static list.
		m_pageTable.data = s_messageList.ToArray();
		m_pageTable.draw();
	}

	public virtual void getMessageFinish(ArrayList p_messageList)
	{
		if(null != p_messageList)
		{
			addMessage(p_messageList);
			refreshMessage();
		}
	}

	public static void addMessage(ArrayList p_messageList)
	{
		// A null or empty batch changes nothing.
		if(null == p_messageList || p_messageList.Count == 0)
			return;
		
		// Any stored message whose id equals an incoming one is removed, so the incoming copy
		// replaces it. object.Equals on boxed ids needs matching types; int 5 and long 5 are not
		// equal.
		for(int i=p_messageList.Count-1; i>=0; --i)
		{
			Hashtable message = p_messageList[i] as Hashtable;
			for(int j=s_messageList.Count-1; j>=0; --j)
			{
				Hashtable oldMessage = s_messageList[j] as Hashtable;
				if(object.Equals(oldMessage["id"], message["id"]))
					s_messageList.Remove(oldMessage);
			}
		}

		// The total is counted after duplicates are gone. With 45 stored and 10 incoming, 2 of
		// them repeats, 43 remain and the total is 53. The 10 are inserted at the front, then the
		// last 3 are cut to leave 50.
		int count = s_messageList.Count + p_messageList.Count;
		if(count > s_maxLength)
		{			
			s_messageList.InsertRange(0, p_messageList);
			int removeTimes = count - s_maxLength;			
			s_messageList.RemoveRange(s_messageList.Count - removeTimes, removeTimes);
		}
		else
			s_messageList.InsertRange(0, p_messageList);
	}

	/// <summary>
	/// Same merge as the ArrayList overload, for a UnityScript Array batch.
	/// </summary>
	public static void addMessage(UnityScript.Lang.Array p_messageArray)
	{
		if(null == p_messageArray || p_messageArray.length == 0)
			return;

		for(int i=p_messageArray.length-1; i>=0; --i)
		{
			Hashtable message = p_messageArray[i] as Hashtable;
			for(int j=s_messageList.Count-1; j>=0; --j)
			{
				Hashtable oldMessage = s_messageList[j] as Hashtable;
				if(object.Equals(oldMessage["id"], message["id"]))
					s_messageList.Remove(oldMessage);
			}
		}

		int count = s_messageList.Count + p_messageArray.length;
		if(count > s_maxLength)
		{			
			s_messageList.InsertRange(0, p_messageArray);
			int removeTimes = count - s_maxLength;			
			s_messageList.RemoveRange(s_messageList.Count - removeTimes, removeTimes);
		}
		else
			s_messageList.InsertRange(0, p_messageArray);
	}

	public virtual void close()
	{
		// The content is hidden at once, and dispose runs as the callback when the alpha tween
		// ends.
		m_contentWrap.visible = false;
		m_contentWrap.tweenTo(0.04f, 0.04f, new Boo.Lang.Hash[]{new Boo.Lang.Hash{{"target", TargetVar.alpha}, {"value", 0.001f}}}, new ActionCallback(dispose));
	}

	protected override void toLanding()
	{
		// The bar's close button goes through the same fade-out as return.
		close();
	}

	public override void dispose()
	{
		// Fields are nulled after the base dispose, while the static message list is kept for the
		// next window.
		base.dispose(true, true);
		m_pageTable = null;
		m_contentWrap = null;
	}
}
