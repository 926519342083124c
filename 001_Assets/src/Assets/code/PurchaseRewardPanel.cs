/*
 * Shows a paged list of purchase-reward gift packs together with the user's spending progress.
 * parseData reads the expense totals, the next gift id and the gift pack list, and then
 * setListItems hands the list to the swipe list and draws it. While drawing, the swipe list calls
 * drawDeck (wired in _setupLocal) for each row; drawDeck styles the row by its index_ value and
 * fills the progress label for the next gift. The gift button and the store button each write
 * their parameters into the shared BaseService.apiData before they open the gift info popup or
 * send the store message.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

using Array = UnityScript.Lang.Array;

[System.Serializable]
public class PurchaseRewardPanel : UIContainer
{
	private int m_nextGiftId;

	private int m_nextExpense;

	private int m_expense;

	private Array m_listData;

	private GameMain m_game;

	protected UIButton m_toStoreButton;

	protected UILabel m_currentLbl;

	protected UISwipeList m_pageTable;

	public PurchaseRewardPanel(GameMain p_game) : base(true)
	{
		this.m_game = p_game;
		this.parseFile("UIData/PurchaseRewardPanel");
		this.name = "purchaseRewardPanel";
		this._setupLocal();
	}

	private void _setupLocal()
	{
		this.m_pageTable = (this.getView("swipelist") as UISwipeList);
		this.m_currentLbl = (this.getView("currentLbl") as UILabel);
		this.m_toStoreButton = (this.getView("toStoreButton") as UIButton);
		this.m_pageTable.callback = new CallbackAdapter(this.drawDeck);
		this.m_toStoreButton.addClickCallback(new ButtonCallable(this.toStore));
	}

	/// <summary>
	/// Each scalar key is optional and keeps its previous value when missing. int.Parse throws on
	/// non-integer text. The scalars are read before the list is drawn, so drawDeck sees the
	/// current expense values.
	/// </summary>
	public virtual void parseData(Hashtable p_data)
	{
		if (null != p_data["userExpense"])
		{
			this.m_expense = int.Parse(p_data["userExpense"].ToString());
		}
		if (null != p_data["nextExpense"])
		{
			this.m_nextExpense = int.Parse(p_data["nextExpense"].ToString());
		}
		if (null != p_data["nextGiftId"])
		{
			this.m_nextGiftId = int.Parse(p_data["nextGiftId"].ToString());
		}
		if (null != p_data["giftPackVos"])
		{
			object obj = p_data["giftPackVos"];
			if (!(obj is Array))
			{
				// The value is converted to a UnityScript Array when it arrives as another
				// collection type.
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(Array));
			}
			this.m_listData = (Array)obj;
			this.setListItems(this.m_listData);
		}
	}

	public virtual void setListItems(Array p_items)
	{
		// A null list is replaced by an empty Array, so the swipe list still redraws, with no
		// rows.
		Array a = (null == p_items) ? new Array() : p_items;
		this.m_pageTable.data = a;
		this.m_pageTable.draw();
	}

	private void drawDeck(object p_data, int p_index, int p_draw)
	{
		Hashtable hashtable = p_data as Hashtable;
		// Row views are named with the suffix "." + index + "," + draw; index 2 and draw 0 give
		// "flagBG.2,0".
		string p_string = "." + p_index + "," + p_draw;
		int num = int.Parse(hashtable["giftId"].ToString());
		int num2 = int.Parse(hashtable["index_"].ToString());
		string text = hashtable["giftName"].ToString();
		UIImage uIImage = this.m_pageTable.getView("flagBG" + p_string) as UIImage;
		UIImage uIImage2 = this.m_pageTable.getView("tipsTextBG" + p_string) as UIImage;
		UIButton uIButton = this.m_pageTable.getView("giftButton" + p_string) as UIButton;
		UILabel uILabel = this.m_pageTable.getView("giftNameLbl" + p_string) as UILabel;
		uILabel.text = text;
		// Old callbacks are cleared first, so drawing a row again does not attach a second click
		// handler.
		uIButton.wipeCallbacks();
		uIButton.addClickCallback(new ButtonCallable(this.popupGiftInfo));
		// index_ values 1 to 9 each choose a tips image and a button colour. Any other value
		// leaves the row's images unchanged.
		switch (num2)
		{
		case 1:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_first";
			uIButton.normalState = "Strategy/Recommend/gift_diamond";
			uIButton.overState = "Strategy/Recommend/gift_diamond";
			uIButton.downState = "Strategy/Recommend/gift_diamond";
			break;
		case 2:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_38";
			uIButton.normalState = "Strategy/Recommend/gift_green";
			uIButton.overState = "Strategy/Recommend/gift_green";
			uIButton.downState = "Strategy/Recommend/gift_green";
			break;
		case 3:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_88";
			uIButton.normalState = "Strategy/Recommend/gift_green";
			uIButton.overState = "Strategy/Recommend/gift_green";
			uIButton.downState = "Strategy/Recommend/gift_green";
			break;
		case 4:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_108";
			uIButton.normalState = "Strategy/Recommend/gift_blue";
			uIButton.overState = "Strategy/Recommend/gift_blue";
			uIButton.downState = "Strategy/Recommend/gift_blue";
			break;
		case 5:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_188";
			uIButton.normalState = "Strategy/Recommend/gift_blue";
			uIButton.overState = "Strategy/Recommend/gift_blue";
			uIButton.downState = "Strategy/Recommend/gift_blue";
			break;
		case 6:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_588";
			uIButton.normalState = "Strategy/Recommend/gift_purple";
			uIButton.overState = "Strategy/Recommend/gift_purple";
			uIButton.downState = "Strategy/Recommend/gift_purple";
			break;
		case 7:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_50";
			uIButton.normalState = "Strategy/Recommend/gift_red";
			uIButton.overState = "Strategy/Recommend/gift_red";
			uIButton.downState = "Strategy/Recommend/gift_red";
			break;
		case 8:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_298";
			uIButton.normalState = "Strategy/Recommend/gift_red";
			uIButton.overState = "Strategy/Recommend/gift_red";
			uIButton.downState = "Strategy/Recommend/gift_red";
			break;
		case 9:
			uIImage.image = "Reward/flag";
			uIImage2.image = "Strategy/Recommend/prepaid_488";
			uIButton.normalState = "Strategy/Recommend/gift_red";
			uIButton.overState = "Strategy/Recommend/gift_red";
			uIButton.downState = "Strategy/Recommend/gift_red";
			break;
		}
		// The label is filled only for the row whose gift is next, by substituting expense,
		// nextExpense and the gift name into the localized template. If no row matches, the label
		// keeps its earlier text.
		if (num == this.m_nextGiftId)
		{
			string text2 = Localization.getString("TXT_LABEL_RECOMMENDCURRENT").Replace("{expense}", this.m_expense + string.Empty);
			text2 = text2.Replace("{nextExpense}", this.m_nextExpense + string.Empty);
			text2 = text2.Replace("{nextGift}", text + string.Empty);
			this.m_currentLbl.text = text2;
		}
	}

	private void popupGiftInfo(UIButton p_button)
	{
		p_button.enabled = false;
		// The last three characters of the button name are taken as the row suffix, e.g.
		// "giftButton.2,0" gives "2,0". This depends on index and draw each being a single digit.
		string text = p_button.name.Substring(p_button.name.Length - 3);
		UIImage uIImage = this.m_pageTable.getView("flagBG." + text) as UIImage;
		int index = this.m_pageTable.getIndex(uIImage);
		Hashtable hashtable = this.m_pageTable.getDataByIndex(index) as Hashtable;
		int i = int.Parse(hashtable["giftId"].ToString());
		Debug.Log("============= l_giftId " + i);
		// apiData is cleared first, so it holds only giftPackId when the popup screen opens.
		BaseService.apiData.Clear();
		BaseService.apiData["giftPackId"] = i;
		RecommendGiftInfoPopup recommendGiftInfoPopup = this.m_game.getUI().showScreenOver(68) as RecommendGiftInfoPopup;
		p_button.enabled = true;
	}

	private void toStore(UIButton p_button)
	{
		// apiData is cleared first, so only storeCategory is passed along with the GOTO_STORE
		// message.
		BaseService.apiData.Clear();
		BaseService.apiData["storeCategory"] = 10;
		this.m_game.handleMessage(0, GameState.GOTO_STORE);
	}
}
