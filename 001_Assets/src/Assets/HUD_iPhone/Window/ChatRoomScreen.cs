/*
 * Drives a chat-room window that polls the server for chat messages, keeps them in three static
 * lists (pinned messages of type 1, at most two speaker messages of type 6, and ordinary ones),
 * and draws them into a swipe list. Setup fades the content in and only then makes the first
 * fetch, which starts the periodic polling in update. Sends go through the on-screen keyboard, are
 * throttled and checked for repeats, and are handed to the game as requests filled into the shared
 * BaseService.apiData table. The results return through sendFinish and getMessageFinish, which
 * merge messages into the static lists and redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Diagnostics;


[Serializable]
public class ChatRoomScreen : UIWindowWithBar
{
	/// <summary>
	/// Static, so the poll time survives closing and reopening the screen; zero means no fetch has
	/// started yet, and update does not poll until then.
	/// </summary>
	[NonSerialized]
	public static long s_lastUpdateTime;
	private bool m_withSpeaker;
	/// <summary>
	/// Poll interval, in the same units as TimeUtil.SERVERTIME.
	/// </summary>
	private long m_updateFrequence = 30000;
	/// <summary>
	/// Only plain sends refresh this tag, so a speaker send carries whatever tag the last plain
	/// send set.
	/// </summary>
	private string m_lastSendTag;
	[NonSerialized]
	private static int s_maxLength = 50;
	[NonSerialized]
	private static int s_maxSpeakerLength = 2;
	[NonSerialized]
	private static System.Collections.ArrayList s_topMessageList = new System.Collections.ArrayList();
	[NonSerialized]
	private static System.Collections.ArrayList s_speakerMessageList = new System.Collections.ArrayList(s_maxSpeakerLength);
	[NonSerialized]
	private static System.Collections.ArrayList s_messageList = new System.Collections.ArrayList(s_maxLength);
	/// <summary>
	/// Last plain message sent; inputDoneCallback compares new text against its content to reject
	/// repeats.
	/// </summary>
	private ChatMessageVo m_newMessageVo;
	private ChatMessageVo m_newSpeakMessageVo;
	private long m_lastSendTime;
	/// <summary>
	/// Minimum gap between sends, measured against TimeUtil.SERVERTIME differences.
	/// </summary>
	private float m_sendTimeLimit = 1000;
	private CoinCount m_diamonds;
	private UITextInputV2 m_messageInput;
	private UIImage m_speakerFill;
	private UIButton m_sendMessageButton;
	private UIButton m_sendSpeakerMessageButton;
	private UISwipeListVertical m_pageTable;
	private UIContainer m_contentWrap;

	public ChatRoomScreen(GameMain p_game) : base(p_game)
	{
		BGAlpha = 0.6f;
		parseFile("UIData/ChatRoomScreen");
		name = "chatRoomScreen";
		_setupLocal();
	}

	public override void update()
	{
		base.update();
		// Example: with s_lastUpdateTime at T, the fetch fires once SERVERTIME reaches T+30000;
		// getMessage then sets it to the current time, so the next fetch waits another full
		// interval.
		if (s_lastUpdateTime != 0)
		{
			long elapse = TimeUtil.SERVERTIME - s_lastUpdateTime;
			if (elapse >= m_updateFrequence)
			{
				UnityEngine.Debug.Log("============ s_lastUpdateTime " + TimeUtil.showLongTime(s_lastUpdateTime, "yyyy-MM-dd HH:mm:ss") + " SERVERTIME " + TimeUtil.showLongTime(TimeUtil.SERVERTIME, "yyyy-MM-dd HH:mm:ss"));
				getMessage();
			}
		}
	}

	private void _setupLocal()
	{
		UIButton tab3Button = getView("tab3") as UIButton;
		m_sendMessageButton = getView("sendMessageButton") as UIButton;
		m_sendSpeakerMessageButton = getView("sendSpeakerMessageButton") as UIButton;
		m_messageInput = getView("messageInput") as UITextInputV2;
		m_pageTable = getView("pageTable") as UISwipeListVertical;
		m_contentWrap = getView("contentWrap") as UIContainer;
		// Starts almost transparent so the fade-in tween at the end of setup has something to
		// animate.
		m_contentWrap.alpha = 0.001f;

		UIContainer barPanel = getView("barContainer") as UIContainer;
		// m_speakerFill and m_diamonds are created only here, but refreshSpeaker and the next line
		// use them, so the layout must contain barContainer.
		if (null != barPanel) {
			Hashtable barInfo = UIContainer.loadFile("UIData/SpeakerFill");
			m_speakerFill = UIContainer.createUI(barInfo, true, false) as UIImage;
			barPanel.addElement(m_speakerFill);
			m_speakerFill.refreshPosition();
			m_speakerFill.resetDock();

			UILabel speakerLbl = m_speakerFill.getChildBy("speakers") as UILabel;
			m_diamonds = new CoinCount(speakerLbl);
			barPanel.addElement(m_diamonds);
		}
		m_diamonds.value = ((User)m_game.user).wallet.diamond;
		refreshSpeaker();

		// Only the ordinary list is drawn at first; pinned and speaker messages appear once
		// refreshMessage runs after a fetch.
		m_pageTable.data = s_messageList.ToArray();
		m_pageTable.callback = new CallbackAdapter(drawMessageItem);
		m_pageTable.draw();

		m_sendMessageButton.addClickCallback(new ButtonCallable(sendMessage));
		m_sendSpeakerMessageButton.addClickCallback(new ButtonCallable(sendSpeakerMessage));
		tab3Button.addClickCallback(new ButtonCallable(toSystemMessage));

		addReturnCallback(new ActionCallback(close));
		// toLanding is overridden to call close, so both return and close go through the same
		// fade-out.
		addCloseCallback(new ActionCallback(toLanding));
		clickScreenReturn = true;
		showPolish = false;
		// The first fetch runs only after the fade-in completes, which is what sets
		// s_lastUpdateTime and enables polling.
		m_contentWrap.tweenTo(0.04f, 0.04f, new Hashtable[] {
			new Hashtable() {
				{"target",TargetVar.alpha},
				{"value",1f}
			}
		}, new ActionCallback(getMessage));
	}

	private void drawMessageItem(object p_data, int p_index, int p_draw)
	{
		ChatMessageVo msgVO = p_data as ChatMessageVo;
		// Row views are named "<view>.<index>,<draw>", so each visible row finds its own labels
		// and images.
		string itemTag = "." + p_index + "," + p_draw;
		UILabel nameLbl = m_pageTable.getView("namelbl" + itemTag) as UILabel;
		UILabel vipLbl = m_pageTable.getView("viplbl" + itemTag) as UILabel;
		UILabel positionLbl = m_pageTable.getView("positionlbl" + itemTag) as UILabel;
		UILabel messageLbl = m_pageTable.getView("messagelbl" + itemTag) as UILabel;
		UILabel timeLbl = m_pageTable.getView("timelbl" + itemTag) as UILabel;
		UIImage contentBG = m_pageTable.getView("contentBG" + itemTag) as UIImage;
		UIImage speakerPre = m_pageTable.getView("speakerPre" + itemTag) as UIImage;

		nameLbl.text = msgVO.teamName;
		vipLbl.text = "VIP" + msgVO.vipLevel;
		// A level-zero VIP tag is greyed with rich-text colour tags.
		if (0 == msgVO.vipLevel)
			vipLbl.text = "<color=#5c5c5c>VIP" + msgVO.vipLevel + "</color>";
		messageLbl.text = msgVO.content;
		timeLbl.text = msgVO.createdDate;
		// Type 1 rows are pinned system rows: fixed name and time text and no VIP tag.
		if (1 == msgVO.messageType)
		{
			nameLbl.text = "系统消息";
			timeLbl.text = "置顶";
			vipLbl.text = string.Empty;
		}

		// Type 6 rows get the speaker icon, so the message label is shifted right (245 instead of
		// 210) and recoloured.
		if (6 == msgVO.messageType)
		{
			speakerPre.visible = true;
			speakerPre.image = "ChatRoom/speaker";
			messageLbl.x = 245;
			messageLbl.textColor = "0xa0750e";
		} else
		{
			speakerPre.visible = false;
			messageLbl.x = 210;
			messageLbl.textColor = "0x5c5c5c";
		}
		//add bg
		if (p_index % 2 != 0)
		{
			contentBG.visible = true;
			contentBG.image = "ChatRoom/Chat_BG";
		} else
			contentBG.visible = false;
	}

	private void sendSpeakerMessage(UIButton p_button)
	{
		// A speaker send is allowed when the user owns at least one speaker or has enough diamonds
		// to pay the speaker cost; otherwise an error popup is shown.
		if(m_game.user.speaker>0)
			sendChatMessage(p_button, true);
		else if(m_game.user.wallet.diamond >= m_game.user.speakCostDiamond)
			sendChatMessage(p_button, true);
		else
		{
			var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent("钻石不足！");
		}
		
	}

	private void sendMessage(UIButton p_button)
	{
		sendChatMessage(p_button, false);
	}

	private void sendChatMessage(UIButton p_button, bool p_withSpeaker)
	{
		m_withSpeaker = p_withSpeaker;
		// The flag is stored before the keyboard opens because the done callback reads it later.
		m_messageInput.addDoneCallback(new ActionCallback(inputDoneCallback));
		m_messageInput.openKeyBoard(p_button);
	}

	private void inputDoneCallback()
	{
		bool send = true;
		string message = m_messageInput.text + string.Empty;
		UnityEngine.Debug.Log("=========== input Text " + message);
		// Blank or whitespace-only input is dropped silently; otherwise the trimmed text is what
		// gets sent and checked.
		if (string.Empty.Equals(message.Trim()))
			return;
		else
			message = message.Trim();
		long sendTime = TimeUtil.SERVERTIME - m_lastSendTime;
		// Example: with the last send at 5000 and SERVERTIME at 5600 the gap is 600, under the
		// 1000 limit, so the send is refused; the very first send is never throttled because
		// m_lastSendTime is zero.
		if (m_lastSendTime != 0 && sendTime < m_sendTimeLimit)
		{
			send = false;
			var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent("打字不累吗，喝口茶了再发吧！");
		} else if (send && null != m_newMessageVo && message.Equals(m_newMessageVo.content))
		{
			send = false;
			var popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.showIcon(false);
			popup.setContent("内容重复!");
		}
		if (send)
		{
			ChatMessageVo tmpVO = new ChatMessageVo();
			tmpVO = new ChatMessageVo();
			tmpVO.userId = m_game.user.userId;
			tmpVO.teamLogo = m_game.user.teamVo.logoId;
			tmpVO.teamName = m_game.user.teamVo.teamName;
			// Outgoing messages are built locally as type 2 with an hour:minute time.
			tmpVO.messageType = 2;
			tmpVO.content = message;
			tmpVO.createdDate = TimeUtil.showLongTime(TimeUtil.SERVERTIME, "HH:mm");
			tmpVO.vipLevel = m_game.user.vipLv;
			if (m_withSpeaker)
				m_newSpeakMessageVo = tmpVO;
			else
			{
				m_newMessageVo = tmpVO;
				m_lastSendTag = TimeUtil.SERVERTIME + string.Empty;
			}
			m_lastSendTime = TimeUtil.SERVERTIME;
			// apiData is a shared table, so it is cleared before the fields for this request are
			// written and handleMessage is called.
			BaseService.apiData.Clear();
			BaseService.apiData["messageContent"] = message;
			BaseService.apiData["withSpeaker"] = m_withSpeaker;
			BaseService.apiData["sendTime"] = m_lastSendTag;
			m_game.handleMessage(0, GameState.SEND_CHATROOMMESSAGE);
		}
	}

	private void getMessage()
	{
		if (!showPolish)
			showPolish = true;

		BaseService.apiData.Clear();
		// The first fetch sends no lastDate; later fetches send the previous poll time.
		if (s_lastUpdateTime != 0)
			BaseService.apiData["lastDate"] = s_lastUpdateTime;
		// The time is stamped before the request goes out, so update waits a full interval even if
		// the reply is slow.
		s_lastUpdateTime = TimeUtil.SERVERTIME;
		m_game.handleMessage(0, GameState.GET_CHATROOMMESSAGE);
	}

	private void toClubChatRoom(UIButton p_button)
	{
		UILayer ui = m_game.getUI();
		close();
	}
	private void toSystemMessage(UIButton p_button)
	{
		UILayer ui = m_game.getUI();
		close();
		var msgScreen = ui.showScreenOver(69) as SystemMessageScreen;
	}

	/// <summary>
	/// Pinned messages come first, then speaker messages, then ordinary ones, and the swipe list is
	/// redrawn from that combined array.
	/// </summary>
	public virtual void refreshMessage()
	{
		System.Collections.ArrayList messageArray = new System.Collections.ArrayList();
		if(null!=s_topMessageList && s_topMessageList.Count>0)
			messageArray.AddRange(s_topMessageList.ToArray());
		if (null != s_speakerMessageList && s_speakerMessageList.Count > 0)
			messageArray.AddRange(s_speakerMessageList.ToArray());
		if (null != s_messageList && s_messageList.Count > 0)
			messageArray.AddRange(s_messageList.ToArray());
		m_pageTable.data = messageArray.ToArray();
		m_pageTable.draw();
	}
	public virtual void refreshSpeaker()
	{
		UIImage sSpeakerImg =  m_speakerFill.getChildBy("speakerIcon2") as UIImage;
		UILabel sSpeakerLbl = m_speakerFill.getChildBy("speakers") as UILabel;
		UILabel cSpeakerLbl = getView("speakerCostLbl") as UILabel;

		UIImage cSpeakerImg = getView("speakerIcon") as UIImage;
			
		UserV2 user = m_game.user;
		sSpeakerLbl.text = user.speaker + string.Empty;
		
		// With no speakers owned, the cost label shows the diamond price, both icons switch to the
		// diamond image, and the diamond counter ticks to the current balance.
		if(user.speaker>0)
			cSpeakerLbl.text = "1";
		else
		{
			cSpeakerLbl.text = user.speakCostDiamond + string.Empty;
			cSpeakerImg.image ="HUD/V2/Diamond";
			cSpeakerImg.height = 32;
			sSpeakerImg.image = "HUD/V2/Diamond";
			sSpeakerImg.width = 44;
			sSpeakerImg.height = 36;
			m_diamonds.tickToValue(user.wallet.diamond);
		}
	}

	/// <summary>
	/// The content is hidden at once, and the window is disposed when the alpha tween ends.
	/// </summary>
	public virtual void close()
	{
		m_contentWrap.visible = false;
		m_contentWrap.tweenTo(0.04f, 0.04f, new Hashtable[] {
			new Hashtable() {
				{"target",TargetVar.alpha},
				{"value",0.001f}
			}
		}, new ActionCallback(dispose));
	}

	protected override void toLanding() { close(); }

	/// <summary>
	/// The result flag is not read; both outcomes re-fetch messages and refresh the speaker
	/// display.
	/// </summary>
	public virtual void sendFinish(bool p_result)
	{
		getMessage();
		refreshSpeaker();
	}

	public virtual void getMessageFinish(System.Collections.ArrayList p_messageList)
	{
		// A null reply changes nothing; an empty list still redraws, but the list is reset only
		// when something new arrived.
		if (null != p_messageList)
		{
			addMessage(p_messageList);
			refreshMessage();
			if(p_messageList.Count>0)
				m_pageTable.reset();
		}
	}

	/// <summary>
	/// Fields are nulled after the base dispose, so none of the refresh methods may run on this
	/// instance afterwards.
	/// </summary>
	public override void dispose()
	{
		base.dispose(true, true);
		m_newMessageVo = null;
		m_newSpeakMessageVo = null;
		m_messageInput = null;
		m_speakerFill = null;
		m_sendSpeakerMessageButton = null;
		m_sendMessageButton = null;
		m_pageTable = null;
		m_contentWrap = null;
	}

	public static void addMessage(ChatMessageVo p_message)
	{
		if (null == p_message)
			return;
		// Any stored ordinary message with the same id is removed first, so a resent message
		// replaces its older copy.
		for (int i = s_messageList.Count - 1; i >= 0; i--)
		{
			ChatMessageVo oldMsg = s_messageList[i] as ChatMessageVo;
			if (oldMsg.messageId == p_message.messageId)
				s_messageList.Remove(oldMsg);
		}
		// When the lists are full, an ordinary message pushes out the oldest ordinary one, while
		// pinned messages are still added without any limit.
		int curSize = s_topMessageList.Count + s_speakerMessageList.Count + s_messageList.Count;
		if (curSize >= s_maxLength)
		{
			if (1 == p_message.messageType)
				s_topMessageList.Insert(0, p_message);
			else if (6 == p_message.messageType)
			{
				if (s_speakerMessageList.Count < s_maxSpeakerLength)
					s_speakerMessageList.Insert(0, p_message);
				else
				{
					// Index 0 is the newest speaker message; with the list [A, B] full, adding C
					// gives [C, A] and B is dropped.
					object secondOne = s_speakerMessageList[0];
					s_speakerMessageList.Clear();
					s_speakerMessageList.Add(p_message);
					s_speakerMessageList.Add(secondOne);
				}
			}else
			{
				s_messageList.Insert(0, p_message);
				s_messageList.RemoveAt(s_messageList.Count - 1);
			}
		} else
		{
			if (1 == p_message.messageType)
				s_topMessageList.Insert(0, p_message);
			else if (6 == p_message.messageType)
			{
				if (s_speakerMessageList.Count < s_maxSpeakerLength)
					s_speakerMessageList.Insert(0, p_message);
				else
				{
					object secondOne = s_speakerMessageList[0];
					s_speakerMessageList.Clear();
					s_speakerMessageList.Add(p_message);
					s_speakerMessageList.Add(secondOne);
				}
			}else
				s_messageList.Insert(0, p_message);
		}
	}

	public static void addMessage(System.Collections.ArrayList p_messageList)
	{
		if (null == p_messageList || p_messageList.Count == 0)
			return;
		int j = 0;
		// The loop walks backwards so RemoveAt(j) does not shift entries not yet visited; pinned
		// and speaker messages are moved out of the caller's list, leaving only ordinary ones in
		// it.
		for (j = p_messageList.Count - 1; j >= 0; j--)
		{
			ChatMessageVo newMsg = p_messageList[j] as ChatMessageVo;
			if (1 == newMsg.messageType)
			{
				s_topMessageList.Insert(0, newMsg);
				p_messageList.RemoveAt(j);
			} else if (6 == newMsg.messageType)
			{
				
				if (s_speakerMessageList.Count < s_maxSpeakerLength)
					s_speakerMessageList.Insert(0, newMsg);
				else
				{
					object secondOne = s_speakerMessageList[0];
					s_speakerMessageList.Clear();
					s_speakerMessageList.Add(newMsg);
					s_speakerMessageList.Add(secondOne);
				}
				p_messageList.RemoveAt(j);
			}
			// Every incoming id, of any type, evicts a stored ordinary message with the same id.
			for (int i = s_messageList.Count - 1; i >= 0; i--)
			{
				ChatMessageVo oldMsg = s_messageList[i] as ChatMessageVo;
				if (oldMsg.messageId == newMsg.messageId)
					s_messageList.Remove(oldMsg);
			}
			
		}
		int curSize = s_topMessageList.Count + s_speakerMessageList.Count + s_messageList.Count;
		int totalSize = curSize + p_messageList.Count;
		// Example: 1 pinned, 2 speaker and 45 stored, plus 4 incoming, gives 52 against 50; after
		// the insert the ordinary list holds 49, the overflow is min(2, 49) = 2, and the 2 oldest
		// are removed, leaving 47.
		if (totalSize > s_maxLength)
		{
			s_messageList.InsertRange(0, p_messageList);
			int overflow = Math.Min(totalSize - s_maxLength, s_messageList.Count);
			s_messageList.RemoveRange(s_messageList.Count - overflow, overflow);
		} else
			s_messageList.InsertRange(0, p_messageList);

	}

	public static void addMessage(UnityScript.Lang.Array p_messageArray)
	{
		if (null == p_messageArray || p_messageArray.length == 0)
			return;
		int j = 0;
		for (j = p_messageArray.length - 1; j >= 0; j--)
		{
			// Same merge as the ArrayList overload, but for a UnityScript array, which is also
			// changed in place.
			ChatMessageVo newMsg = p_messageArray[j] as ChatMessageVo;
			if (1 == newMsg.messageType)
			{
				s_topMessageList.Insert(0, newMsg);
				p_messageArray.RemoveAt(j);
			}else if (6 == newMsg.messageType)
			{
				
				if (s_speakerMessageList.Count < s_maxSpeakerLength)
					s_speakerMessageList.Insert(0, newMsg);
				else
				{
					object secondOne = s_speakerMessageList[0];
					s_speakerMessageList.Clear();
					s_speakerMessageList.Add(newMsg);
					s_speakerMessageList.Add(secondOne);
				}
				p_messageArray.RemoveAt(j);
			}
			for (int i = s_messageList.Count - 1; i >= 0; i--)
			{
				ChatMessageVo oldMsg = s_messageList[i] as ChatMessageVo;
				if (oldMsg.messageId == newMsg.messageId)
					s_messageList.Remove(oldMsg);
			}
		}
		// This total counts pinned and ordinary messages only; speaker messages are left out here.
		int curSize =  s_topMessageList.Count + s_messageList.Count;
		int totalSize = curSize + p_messageArray.length;
		if (totalSize > s_maxLength)
		{
			s_messageList.InsertRange(0, p_messageArray);
			int overflow = Math.Min(totalSize - s_maxLength, s_messageList.Count);
			s_messageList.RemoveRange(s_messageList.Count - overflow, overflow);
		} else
			s_messageList.InsertRange(0, p_messageArray);
	}
}
