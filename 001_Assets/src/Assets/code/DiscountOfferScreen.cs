/*
 * Shows a discounted bundle offer: the constructor loads the layout from a UI data file, looks up
 * its views and wires the close and purchase buttons, and setData then fills the icon, banner,
 * prices, contents text and countdown from the offer's first added item. update recomputes the
 * countdown every frame from the stored expiration. A purchase runs as a chain of callbacks:
 * onRealItemPurchased calls purchaseItem, onPurchaseFinished sends the receipt to buyItem, and the
 * JSON reply moves through onCallFinishString, onCallFinish and onCallFinish1, which applies
 * coins, deck space, cards, boosts and clock resets to the user and opens a StoreRevealAnimation.
 * m_canCall and the overlay loading screen are shared by showLoadingSpinner and
 * closeLoadingSpinner, and they block repeat purchases while a call is running.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

using MiniJSON;

using Array = UnityScript.Lang.Array;

[System.Serializable]
public class DiscountOfferScreen : UIContainer
{
	/// <summary>
	/// Item ids that setData compares against the offer's first added item to pick the tier index:
	/// 19 sets nothing, 20 selects index 1 and 21 selects index 2.
	/// </summary>
	private int m_rookieId = 19;

	private int m_veteranId = 20;

	private int m_allstarId = 21;

	/// <summary>
	/// The arrays from here down to m_ys run in parallel and are indexed by tier 0..2, so every one
	/// of them needs three entries for setOto to work.
	/// </summary>
	private int[] m_cardsGiven = new int[]
	{
		3,
		4,
		5
	};

	private int[] m_boostsGiven = new int[]
	{
		10,
		30,
		100
	};

	private int[] m_clocksGiven = new int[]
	{
		3,
		10,
		40
	};

	private float[] m_oldPrices = new float[]
	{
		4.99f,
		9.99f,
		29.99f
	};

	private float[] m_newPrices = new float[]
	{
		1.99f,
		6.99f,
		23.99f
	};

	private string[] m_icons = new string[]
	{
		"Store_PopUp_RookieDuffle_Duffle",
		"Store_PopUp_VeteranDuffle_Duffle",
		"Store_PopUp_AllStarDuffle_Duffle"
	};

	private string[] m_banners = new string[]
	{
		"Store_PopUp_RookieDuffle_Text",
		"Store_PopUp_VeteranDuffle_Text",
		"Store_PopUp_AllStarDuffle_Text"
	};

	private int[] m_widths = new int[]
	{
		533,
		524,
		474
	};

	private int[] m_heights = new int[]
	{
		424,
		515,
		416
	};

	private int[] m_ys = new int[]
	{
		150,
		80,
		120
	};

	/// <summary>
	/// Store item id that onRealItemPurchased sends to purchaseItem and matches against the offer's
	/// added items.
	/// </summary>
	protected int m_storeItemId = 19;

	private bool m_canCall;

	private LoadingScreen m_loadScreen;

	private UILabel m_oldPrice;

	private UILabel m_newPrice;

	private UIImage m_icon;

	private UIImage m_splashTitle;

	private UIImage m_shine;

	private UILabel m_contents;

	/// <summary>
	/// Unity rich-text tags placed around each quantity in the contents label.
	/// </summary>
	private string m_greenColor = "<color=#00ff00ff>";

	private string m_endColor = "</color>";

	private UILabel m_expiration;

	private UILabel m_time;

	/// <summary>
	/// Expiration time of the current offer, set by setData and read on every frame by update.
	/// </summary>
	private TimeSpan m_timeSpan;

	private bool m_disposed;

	private DateTime m_lastDate;

	private OneTimeOfferVo m_oto;

	private Array m_cards;

	private StoreRevealAnimation m_rewardScreen;

	private GameMain m_game;

	public DiscountOfferScreen(GameMain p_game) : base(true)
	{
		this.m_game = p_game;
		this.parseFile("UIData/DiscountOfferScreen");
		this._setupLocal();
		this._addListener();
		this._spawnDummy();
		this.name = "discountOfferScreen";
	}

	private void _setupLocal()
	{
		this.m_oldPrice = (this.getView("oldPrice") as UILabel);
		this.m_newPrice = (this.getView("newPrice") as UILabel);
		this.m_canCall = true;
		this.m_icon = (this.getView("icon") as UIImage);
		this.m_contents = (this.getView("includes") as UILabel);
		this.m_splashTitle = (this.getView("header3") as UIImage);
		this.m_shine = (this.getView(string.Empty) as UIImage);
		this.m_expiration = (this.getView("offerExpirationTime") as UILabel);
	}

	private void _addListener()
	{
		UIButton uIButton = this.getView("button") as UIButton;
		uIButton.addClickCallback(new ActionCallback(this.dispose));
		UIButton uIButton2 = this.getView("purchaseButton") as UIButton;
		uIButton2.addClickCallback(new ButtonCallable(this.purchase));
	}

	/// <summary>
	/// Builds a hidden, fully transparent StoreRevealAnimation and adds it to this container before
	/// calling dispose(false) on it.
	/// </summary>
	private void _spawnDummy()
	{
		StoreRevealAnimation storeRevealAnimation = new StoreRevealAnimation(this.m_game);
		storeRevealAnimation.visible = false;
		storeRevealAnimation.alpha = 0f;
		this.addElement(storeRevealAnimation);
		storeRevealAnimation.dispose(false);
	}

	public virtual void setData(OneTimeOfferVo p_oto)
	{
		// Countdown text is built from the hours, minutes and seconds fields without padding, so 2
		// h 5 min 7 s shows as "2:5:7"; from then on update replaces it with the ticker format.
		DateTime expiration = default(DateTime);
		DateTime now = default(DateTime);
		TimeSpan timeSpan = default(TimeSpan);
		this.m_oto = p_oto;
		expiration = p_oto.expiration;
		this.m_lastDate = expiration;
		now = System.DateTime.Now;
		timeSpan = expiration - now;
		this.m_expiration.text = string.Empty + timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds;
		// Only the first added item decides the tier, and an empty addedItemList throws here. For
		// the rookie id setOto is never called, so the views keep their current values.
		int num = (int)(p_oto.addedItemList[0] as OtoAddedItemVo).itemId;
		int num2 = num;
		if (num2 == this.m_rookieId)
		{
			return;
		}
		if (num2 == this.m_veteranId)
		{
			this.setOto(1);
		}
		else if (num2 == this.m_allstarId)
		{
			this.setOto(2);
		}
	}

	/// <summary>
	/// p_int must be 0, 1 or 2 because it indexes the parallel tier arrays. Index 1, for example,
	/// uses a 524x515 icon placed at y 80.
	/// </summary>
	public virtual void setOto(int p_int)
	{
		this.m_icon.image = "Popup/" + this.m_icons[p_int];
		this.m_icon.width = (float)this.m_widths[p_int];
		this.m_icon.height = (float)this.m_heights[p_int];
		this.m_icon.dock = "CX";
		this.m_icon.y = (float)this.m_ys[p_int];
		this.m_oldPrice.text = string.Concat("¥", this.m_oldPrices[p_int], ".00");
		this.m_newPrice.text = string.Concat("¥", this.m_newPrices[p_int], ".00");
		this.m_splashTitle.image = "Popup/" + this.m_banners[p_int];
		// Player cards and gear cards both read m_cardsGiven, so the two lines always show the
		// same count.
		this.m_contents.text = string.Concat(new object[]
		{
			"INCLUDES\r\n",
			this.m_greenColor,
			this.m_cardsGiven[p_int],
			this.m_endColor,
			" PLAYER CARDS\n",
			this.m_greenColor,
			this.m_cardsGiven[p_int],
			this.m_endColor,
			" GEAR CARDS\n",
			this.m_greenColor,
			this.m_clocksGiven[p_int],
			this.m_endColor,
			" CLOCK RESETS\n",
			this.m_greenColor,
			this.m_boostsGiven[p_int],
			this.m_endColor,
			" BOOSTS"
		});
	}

	public override void update()
	{
		base.update();
		TimeSpan timeSpan = default(TimeSpan);
		// Recomputed every frame from m_lastDate rather than counted down, so the display stays in
		// step with the system clock.
		timeSpan = (this.m_lastDate - System.DateTime.Now);
		if (null != this.m_expiration)
		{
			this.m_expiration.text = DateConverter.instance().convertToTicker(timeSpan);
		}
	}

	/// <summary>
	/// Also closes the loading spinner, so its overlay and the disabled purchase state are not left
	/// behind after this screen is gone.
	/// </summary>
	public override void dispose()
	{
		base.dispose();
		this.m_disposed = true;
		this.closeLoadingSpinner();
	}

	private void purchase(UIButton p_button)
	{
		// m_canCall is false while a spinner is shown, so taps made while a call is running are
		// ignored until closeLoadingSpinner resets the flag.
		if (!this.m_canCall)
		{
			return;
		}
		this.showLoadingSpinner();
	}

	private void onRealItemPurchased()
	{
		string text = string.Empty + this.m_storeItemId;
		string text2 = ((BaseUser)this.m_game.user).userId.ToString();
		int i = 0;
		while (i < this.m_oto.addedItemList.length)
		{
			OtoAddedItemVo otoAddedItemVo = this.m_oto.addedItemList[i] as OtoAddedItemVo;
			if (otoAddedItemVo.itemId == this.m_storeItemId && otoAddedItemVo.unlimited)
			{
				if (otoAddedItemVo.limit < 0 && !otoAddedItemVo.unlimited)
				{
					(this.getView("purchaseButton") as UIButton).enabled = false;
					return;
				}
				otoAddedItemVo.limit--;
				if (otoAddedItemVo.limit <= 0 && !otoAddedItemVo.unlimited)
				{
					(this.getView("purchaseButton") as UIButton).enabled = false;
				}
			}
			i++;
		}
		// Sends the item id and user id as strings together with the offer id. The result comes
		// back through onPurchaseFinished.
		ServiceLayer.getService().purchaseItem(text, new CallableAdapter(this.onPurchaseFinished), text2, (int)this.m_oto.otoId);
	}

	private void onPurchaseFinished(string itemId, bool isSuccess, string receipt)
	{
		if (isSuccess)
		{
			Debug.Log(" ====================== Purchase finished ====================== ");
			// The receipt and the parsed numeric item id are sent to the game server through
			// buyItem, and the reply is handled by onCallFinishString.
			Hashtable hashtable = new Hashtable();
			hashtable["userId"] = ((BaseUser)this.m_game.user).userId;
			hashtable["storeItemId"] = UnityBuiltins.parseInt(itemId);
			hashtable["type"] = "server";
			hashtable["receipt"] = receipt;
			ServiceLayer.getService().buyItem(hashtable, new StringCallback(this.onCallFinishString));
		}
		else
		{
			Debug.Log(" ====================== Purchase failed ====================== ");
		}
		// Runs on success and on failure alike, which clears m_canCall and re-enables the purchase
		// view.
		this.closeLoadingSpinner();
	}

	protected virtual void onCallFinishString(string p_string)
	{
		Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		this.onCallFinish(hashtable);
	}

	/// <summary>
	/// Every path closes the spinner, but only a statusCode equal to SERVER_SUCCESS passes the
	/// whole hash on to onCallFinish1, which parses it again.
	/// </summary>
	protected virtual void onCallFinish(Hashtable p_hash)
	{
		Hashtable hashtable = p_hash;
		Hashtable hashtable2 = hashtable["jsonResponse"] as Hashtable;
		if (null == hashtable2)
		{
			this.closeLoadingSpinner();
			return;
		}
		Hashtable hashtable3 = hashtable2["response"] as Hashtable;
		if (null == hashtable3)
		{
			this.closeLoadingSpinner();
			return;
		}
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		this.closeLoadingSpinner();
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			this.onCallFinish1(p_hash);
		}
	}

	private void showLoadingSpinner()
	{
		UILayer uI = this.m_game.getUI();
		this.m_loadScreen = new LoadingScreen();
		uI.overLayer.addElement(this.m_loadScreen);
		UIButton uIButton = this.getView("purchase") as UIButton;
		if (null != uIButton)
		{
			uIButton.enabled = false;
		}
		this.m_canCall = false;
	}

	protected virtual void closeLoadingSpinner()
	{
		if (null != this.m_loadScreen)
		{
			this.m_loadScreen.dispose();
			this.m_loadScreen = null;
		}
		UIButton uIButton = this.getView("purchase") as UIButton;
		if (null != uIButton)
		{
			uIButton.enabled = true;
		}
		this.m_canCall = true;
	}

	private void onCallFinish1(Hashtable p_hash)
	{
		Hashtable hashtable = p_hash;
		Hashtable hashtable2 = hashtable["jsonResponse"] as Hashtable;
		if (null == hashtable2)
		{
			return;
		}
		Hashtable hashtable3 = hashtable2["response"] as Hashtable;
		if (null == hashtable3)
		{
			return;
		}
		// The rewards are read from jsonResponse.response.purchase.
		hashtable3 = (hashtable3["purchase"] as Hashtable);
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			SoundManager.getInstance().play("cashregister1");
			User user = this.m_game.user;
			Deck deck = user.deck;
			Wallet wallet = user.wallet;
			// The server sends the total coin balance, so only the difference is added: server 500
			// with wallet 300 gives addIGC(200).
			int num2 = UnityBuiltins.parseInt(hashtable3["coin"].ToString());
			int igc = num2 - wallet.igc;
			wallet.addIGC(igc);
			wallet.sumIGC();
			UILayer uI = this.m_game.getUI();
			// totalDeckSpace is added to the current size rather than assigned.
			deck.size += UnityBuiltins.parseInt(hashtable3["totalDeckSpace"].ToString());
			Array array = new Array();
			Array array2 = new Array();
			if (null != hashtable3["gearCardVos"])
			{
				array = (hashtable3["gearCardVos"] as ArrayList).ToArray();
			}
			if (null != hashtable3["playerCardVos"])
			{
				array2 = (hashtable3["playerCardVos"] as ArrayList).ToArray();
			}
			// Gear cards come first, then player cards. Each card is added to the deck and
			// recorded in newCards, keyed by its id.
			Array array3 = array.Concat(array2);
			Array array4 = new Array();
			Hashtable newCards = deck.newCards;
			for (int i = 0; i < array3.length; i++)
			{
				Hashtable hashtable4 = array3[i] as Hashtable;
				Card card = deck.addCard(hashtable4);
				array4.push(card);
				newCards[card.id] = card.id;
			}
			// Any key missing from the reply leaves its value at 0.
			int p_boosts = 0;
			int p_clocks = 0;
			int p_energy = 0;
			if (null != hashtable3["remainBoosts"])
			{
				p_boosts = UnityBuiltins.parseInt(hashtable3["remainBoosts"].ToString());
			}
			if (null != hashtable3["remainMatchCD"])
			{
				p_clocks = UnityBuiltins.parseInt(hashtable3["remainMatchCD"].ToString());
			}
			if (null != hashtable3["totalEnergy"])
			{
				p_energy = UnityBuiltins.parseInt(hashtable3["totalEnergy"].ToString());
			}
			// The flags and the energy delta compare the reply against the user's current values,
			// e.g. remainBoosts 40 against 10 held gives hasBoosts true. That is why clockResets
			// and parseBoosts are updated only after the popup call.
			bool p_hasEnergy = ((User)this.m_game.user).maxEnergy != p_energy;
			bool p_hasBoosts = p_boosts - ((User)this.m_game.user).boosts > 0;
			bool p_hasClocks = p_clocks - ((User)this.m_game.user).clockResets > 0;
			int p_energy2 = p_energy - ((User)this.m_game.user).maxEnergy;
			this.m_cards = array4;
			this.showRewardPopup(this.m_cards, p_boosts, p_clocks, p_energy2, p_hasBoosts, p_hasClocks, p_hasEnergy);
			user.clockResets = p_clocks;
			user.parseBoosts(hashtable3);
		}
		else if (num == ServiceLayer.SERVER_LEVEL_TOO_LOW)
		{
			EnhanceErrorPopup enhanceErrorPopup = this.m_game.getUI().showScreenOver(7) as EnhanceErrorPopup;
			enhanceErrorPopup.setMessage("level too low", new object[0]);
			if (null != this.m_loadScreen)
			{
				this.m_loadScreen.dispose();
			}
		}
	}

	/// <summary>
	/// Each call creates a new StoreRevealAnimation on the UI overlay layer and keeps the latest
	/// one in m_rewardScreen.
	/// </summary>
	private void showRewardPopup(Array p_cards, int p_boosts, int p_clocks, int p_energy, bool p_hasBoosts, bool p_hasClocks, bool p_hasEnergy)
	{
		this.m_rewardScreen = new StoreRevealAnimation(this.m_game);
		this.m_game.getUI().overLayer.addElement(this.m_rewardScreen);
		this.m_rewardScreen.startAnimation(p_cards, p_boosts, p_clocks, p_energy, p_hasBoosts, p_hasClocks, p_hasEnergy);
	}

	public virtual bool disposed
	{
		get
		{
			return this.m_disposed;
		}
	}
}
