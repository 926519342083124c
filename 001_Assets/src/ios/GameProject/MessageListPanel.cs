/*
 * Shows a vertical swipe list of messages and handles gift pickup from them. For each row, the
 * list calls dataBack to fill a truncated title and summary and to show the obtain or obtained
 * button based on the entry's giftRecordId. Viewing opens a detail popup over the hidden list.
 * Obtaining swaps the buttons at once, marks the entry with -1 and asks the service layer to pick
 * the item. The reply callback then applies the returned cards and balances to the user and shows
 * a reward popup.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MessageListPanel : UIContainer
{
	private GameMain m_game;

	private UISwipeListVertical m_swipeList;

	public MessageListPanel(GameMain p_game, UnityScript.Lang.Array p_messages) : base(true)
	{
		MessageListPanel messageListPanel = this;
		this.m_game = p_game;
		this.parseFile("UIData/MessageListPanel");
		(this as UIElement).name = "messageListPanel";
		messageListPanel.setupLocal();
		messageListPanel.updateSwipeWithData(p_messages);
	}

	private void setupLocal()
	{
		this.m_swipeList = (this.getView("messageSwipeList") as UISwipeListVertical);
	}

	private void updateSwipeWithData(UnityScript.Lang.Array p_messages)
	{
		// With no messages the list is neither reset nor given a callback, so nothing is drawn.
		if (p_messages.length > 0)
		{
			this.m_swipeList.reset();
			this.m_swipeList.data = p_messages;
			this.m_swipeList.callback = new CallableAdapter(this.dataBack);
			this.m_swipeList.draw();
		}
	}

	private void dataBack(Hashtable p_object, int p_set, int p_index)
	{
		// A row suffix such as '.0,3' that picks this row's views inside the swipe list.
		string text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(".", p_set), ","), p_index);
		// Title and summary are coerced to string when the entry holds another type.
		object obj = p_object["title"];
		if (!(obj is string))
		{
			obj = RuntimeServices.Coerce(obj, typeof(string));
		}
		string text2 = (string)obj;
		object obj2 = p_object["summary"];
		if (!(obj2 is string))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(string));
		}
		string text3 = (string)obj2;
		int num = 0;
		UILabel uilabel = this.m_swipeList.getView(RuntimeServices.op_Addition("messageTitle", text)) as UILabel;
		UILabel uilabel2 = this.m_swipeList.getView(RuntimeServices.op_Addition("messageSummary", text)) as UILabel;
		UIButton uibutton = this.m_swipeList.getView(RuntimeServices.op_Addition("viewBtn", text)) as UIButton;
		UIButton obtainBtn = this.m_swipeList.getView(RuntimeServices.op_Addition("obtainBtn", text)) as UIButton;
		UIButton obtainedBtn = this.m_swipeList.getView(RuntimeServices.op_Addition("obtainedBtn", text)) as UIButton;
		obtainBtn.visible = false;
		obtainedBtn.visible = false;
		if (!string.IsNullOrEmpty(text2) && text2.Trim() != string.Empty)
		{
			// Titles over 14 characters keep their first 14 plus '...', so a 20-character title
			// becomes 17 characters.
			uilabel.text = ((text2.Length <= 14) ? text2 : RuntimeServices.op_Addition(text2.Substring(0, 14), "..."));
		}
		else
		{
			// A fixed placeholder is shown for a missing or whitespace-only title; the summary
			// below uses its own placeholder the same way.
			uilabel.text = "暂无标题";
		}
		if (text3 != null && text3.Trim() != string.Empty)
		{
			// Summaries containing colour markup get a 100-character limit and plain ones 44; a
			// 60-character plain summary becomes its first 44 characters plus '...'.
			int num2 = (!text3.Contains("<color=#")) ? 44 : 100;
			text3 = ((text3.Length <= num2) ? text3 : RuntimeServices.op_Addition(text3.Substring(0, num2), "..."));
			uilabel2.text = text3;
		}
		else
		{
			uilabel2.text = "暂无摘要";
		}
		// A giftRecordId above 0 shows the obtain button and -1 shows the obtained button; any
		// other value, or a missing key, leaves both hidden.
		if (!RuntimeServices.EqualityOperator(p_object["giftRecordId"], null))
		{
			num = UnityBuiltins.parseInt(p_object["giftRecordId"].ToString());
			obtainBtn.visible = (num > 0);
			obtainedBtn.visible = (num == -1);
		}
		// Handlers from an earlier fill of these buttons are cleared, so each click acts on the
		// current entry only.
		uibutton.wipeCallbacks();
		uibutton.addClickCallback(new ButtonCallable(p_button => this.onViewMessageDetailClicked(p_object)));
		obtainBtn.wipeCallbacks();
		obtainBtn.addClickCallback(new ButtonCallable(p_button => this.onViewGiftObtainedClicked(p_object, obtainBtn, obtainedBtn)));
	}

	private void onViewMessageDetailClicked(Hashtable p_entry)
	{
		UIContainer currentLayer = this.m_game.getUI().currentLayer;
		MessageDetailPopup messageDetailPopup = null;
		MessageScreen messageScreen = currentLayer.getChildBy("messageScreen") as MessageScreen;
		if (messageScreen != null)
		{
			messageScreen.showContentPanel(false);
		}
		this.m_swipeList.visible = false;
		messageDetailPopup = (this.m_game.getUI().showScreenOver(21) as MessageDetailPopup);
		messageDetailPopup.updateMessage(p_entry);
	}

	private void onViewGiftObtainedClicked(Hashtable p_entry, UIButton p_obtainBtn, UIButton p_obtainedBtn)
	{
		// The UI switches to the obtained state before the server replies, and removing the
		// callbacks stops this button from sending a second request.
		p_obtainBtn.wipeCallbacks();
		p_obtainBtn.visible = false;
		p_obtainedBtn.visible = true;
		Hashtable hashtable = new Hashtable();
		// The id is read before the entry is overwritten with -1, which makes a later redraw of
		// this row show the obtained button.
		int num = UnityBuiltins.parseInt(p_entry["giftRecordId"].ToString());
		p_entry["giftRecordId"] = -1;
		hashtable["userId"] = this.m_game.user.userId;
		hashtable["giftRecordId"] = num;
		ServiceLayer.getService().pickItem(hashtable, new StringCallback(this._onGiftObtainedCallBack));
	}

	private void _onGiftObtainedCallBack(string p_data)
	{
		Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_data) as Hashtable;
		Hashtable hashtable2 = hashtable["jsonResponse"] as Hashtable;
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		Hashtable hashtable3 = hashtable2["response"] as Hashtable;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			MessageScreen messageScreen = this.m_game.getUI().findScreenByName("messageScreen") as MessageScreen;
			Hashtable hashtable4 = new Hashtable();
			Deck deck = this.m_game.user.deck;
			// Gear and player cards from the response are joined, and each one is added to the
			// deck and recorded in newCards under its id.
			UnityScript.Lang.Array array = new UnityScript.Lang.Array((hashtable3["gearCardVos"] as ArrayList).ToArray());
			UnityScript.Lang.Array array2 = new UnityScript.Lang.Array((hashtable3["playerCardVos"] as ArrayList).ToArray());
			UnityScript.Lang.Array array3 = array.Concat(array2, new object[0]);
			deck.size += UnityBuiltins.parseInt(hashtable3["totalDeckSpace"].ToString());
			UnityScript.Lang.Array array4 = new UnityScript.Lang.Array();
			Hashtable newCards = deck.newCards;
			for (int i = 0; i < array3.length; i++)
			{
				Hashtable p_param = array3[i] as Hashtable;
				Card card = deck.addCard(p_param);
				array4.push(card);
				newCards[card.id] = card.id;
			}
			hashtable4[RewardType.Cards] = array4;
			int num2 = UnityBuiltins.parseInt(hashtable3["coin"].ToString());
			// The server sends totals, so each reward is the difference from the local value: 500
			// local coins and a returned coin of 650 give a reward of 150, which addIGC adds.
			int value = num2 - this.m_game.user.wallet.igc;
			hashtable4[RewardType.RewardCoins] = value;
			this.m_game.user.wallet.addIGC(value);
			this.m_game.user.wallet.sumIGC();
			int num3 = UnityBuiltins.parseInt(hashtable3["diamond"].ToString());
			int value2 = num3 - this.m_game.user.wallet.diamond;
			this.m_game.user.wallet.addDiamond(value2);
			hashtable4[RewardType.RewardDiamond] = value2;
			int num4 = UnityBuiltins.parseInt(hashtable3["remainBoosts"].ToString());
			int value3 = num4 - this.m_game.user.boosts;
			// Boosts, loudspeakers, blessings and energy are set directly to the returned totals
			// after their differences are recorded.
			this.m_game.user.boosts = num4;
			hashtable4[RewardType.RewardBoosts] = value3;
			int num5 = UnityBuiltins.parseInt(hashtable3["loudspeaker"].ToString());
			int value4 = num5 - this.m_game.user.speaker;
			this.m_game.user.speaker = num5;
			hashtable4[RewardType.RewardLoudspeaker] = value4;
			int num6 = UnityBuiltins.parseInt(hashtable3["bless"].ToString());
			int value5 = num6 - this.m_game.user.wish;
			this.m_game.user.wish = num6;
			hashtable4[RewardType.RewardBless] = value5;
			int num7 = UnityBuiltins.parseInt(hashtable3["totalEnergy"].ToString());
			int value6 = num7 - this.m_game.user.currEnergy;
			this.m_game.user.currEnergy = num7;
			hashtable4[RewardType.RewardEnergy] = value6;
			hashtable4[RewardType.Contribution] = 0;
			// The popup's button callback triggers tab 0 on the message screen found above.
			AnimationUtil.showRewardPopup(this.m_game, false, new ButtonCallable(p_button => messageScreen.stimulateTabClicked(0)), hashtable4);
		}
		else
		{
			// Any status other than SERVER_SUCCESS shows screen 42 as an error popup with the gift
			// failure text.
			ErrorPopup2 errorPopup = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
			errorPopup.setContent(Localization.getString("TXT_GIFT_OBTAIN_FAIL"));
		}
	}

	public override void dispose()
	{
		base.dispose();
		this.m_game = null;
		this.m_swipeList = null;
	}
}
