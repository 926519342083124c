/*
 * Completes a store purchase as a game state. enter builds a request from BaseService.apiData,
 * adding payment-channel fields for server-side items, and sends it to buyItem; onCallFinish
 * applies the JSON reply. On success it updates VIP level, diamonds, coins, deck size, boosts,
 * energy and card states, adds the bought cards to the deck, shows them in a StoreRevealAnimation
 * and reports analytics. Handled failure codes show popups and drop the loading screen, and for
 * every reply the store screen's onFinishBuy is called at the end. update watches m_status and
 * closes the store spinner once the reveal has been disposed.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class BuyItemState : GameAPIState
{
	/// <summary>
	/// Store item id taken from apiData, kept for incrementItemList and the analytics item name
	/// after the reply.
	/// </summary>
	private int m_itemId;
	private UnityScript.Lang.Array m_cards;
	private StoreRevealAnimation m_rewardScreen;
	private GameMain m_game;
	private int m_status = 0;
	private bool m_callFinished;
	/// <summary>
	/// Set the first time popupWindow resumes the BuyCards tutorial and never reset, so the
	/// tutorial step runs at most once per state object.
	/// </summary>
	private bool m_fteBuyCard;
	public BuyItemState()
	{
	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		m_callFinished = false;
		// m_status is reset on every entry so that update does not act on a status left from an
		// earlier purchase.
		m_status = 999999;
		m_waitTime = 0;
		m_preventClick = true;
		// storeItemId and type must be present in apiData; calling ToString on a missing entry
		// throws before any request is sent.
		int num = ((int)UnityScript.Lang.UnityBuiltins.parseInt(BaseService.apiData["storeItemId"].ToString()));
		m_itemId = num;
		System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		hashtable["type"] = BaseService.apiData["type"].ToString();
		hashtable["storeItemId"] = num;
		// Only items of type "server" carry payment proof. AppStore sends the receipt, cps
		// channels send out_trade_no and trade_no, and lianyun sends orderId with a sign from
		// MD5Util.GetSign. Any missing value is sent as an empty string.
		if (RuntimeServices.EqualityOperator(hashtable["type"], "server"))
		{
            if (Environment.getChannel() == "AppStore")
            {
                if (RuntimeServices.EqualityOperator(null, BaseService.apiData["receipt"]) == false)
                {
                    hashtable["receipt"] = BaseService.apiData["receipt"].ToString();
                }
                else
                {
                    hashtable["receipt"] = string.Empty;
                }
            }
            else
            {
                if (Environment.getChannelType() == "cps")
                {
                    if (RuntimeServices.EqualityOperator(null, BaseService.apiData["out_trade_no"]) == false)
                    {
                        hashtable["out_trade_no"] = BaseService.apiData["out_trade_no"].ToString();
                    }
                    else
                    {
                        hashtable["out_trade_no"] = string.Empty;
                    }
                    if (RuntimeServices.EqualityOperator(null, BaseService.apiData["trade_no"]) == false)
                    {
                        hashtable["trade_no"] = BaseService.apiData["trade_no"].ToString();
                    }
                    else
                    {
                        hashtable["trade_no"] = string.Empty;
                    }
                    if (RuntimeServices.EqualityOperator(null, BaseService.apiData["out_trade_no"]) == false)
                    {
                        hashtable["out_trade_no"] = BaseService.apiData["out_trade_no"].ToString();
                    }
                    else
                    {
                        hashtable["out_trade_no"] = string.Empty;
                    }
                }
                else
                {
                    if (Environment.getChannelType() == "lianyun")
                    {
                        string text = string.Empty;
                        if (RuntimeServices.EqualityOperator(null, BaseService.apiData["orderId"]) == false)
                        {
                            text = BaseService.apiData["orderId"].ToString();
                        }
                        hashtable["orderId"] = text;
                        hashtable["sign"] = MD5Util.GetSign(text);
                        hashtable["channel"] = Environment.getChannel();
                    }
                }
            }
		}
		// otoId is copied as it is, without ToString, and only when present.
		if (RuntimeServices.EqualityOperator(null, BaseService.apiData["otoId"]) == false)
		{
			hashtable["otoId"] = BaseService.apiData["otoId"];
		}
		ServiceLayer.getService().buyItem(hashtable, new StringCallback(this.onCallFinish));
	}
	public override void update(GameController p_gameController, int p_time)
	{
		bool p_value = true;
		base.update(p_gameController, p_time);
		// Everything here waits for a success code; for handled failure codes, onCallFinish
		// disposes the loading screen itself.
		if (m_status == ServiceLayer.SERVER_SUCCESS)
		{
			if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
			{
				m_loadScreen.dispose();
			}
			// The spinner is closed only after a reveal screen has existed and been disposed, and
			// this check repeats on every update while the state is active.
			if (RuntimeServices.EqualityOperator(null, m_rewardScreen) == false && m_rewardScreen.disposed == p_value)
			{
				StoreScreen storeScreen = m_game.getUI().findScreenByName("storeScreen") as StoreScreen;
				if (RuntimeServices.EqualityOperator(null, storeScreen) == false)
				{
					storeScreen.closeLoadingSpinner();
				}
			}
		}
	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		// m_game is kept while the reply is still outstanding, because onCallFinish reads it when
		// the response arrives.
		if (m_callFinished)
		{
			m_game = null;
		}
		m_rewardScreen = null;
		if (RuntimeServices.EqualityOperator(null, m_cards) == false)
		{
			m_cards.Clear();
		}
		m_cards = null;
	}
	private void onCallFinish(string p_string)
	{
		BuyItemState buyItemState = this;
		System.Collections.Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable;
		System.Collections.Hashtable hashtable2 = hashtable["jsonResponse"] as System.Collections.Hashtable;
		System.Collections.Hashtable p_obj = hashtable2["response"] as System.Collections.Hashtable;
		int num = ((int)UnityScript.Lang.UnityBuiltins.parseInt(hashtable2["statusCode"].ToString()));
		this.m_status = num;
		User user = null;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			SoundManager.getInstance().play("cashregister1");
			user = m_game.user;
			Deck deck = ((User)user).deck;
			Wallet wallet = ((User)user).wallet;
			// Coins and diamonds are read before any change, so the wallet gets deltas and
			// refreshBottom gets the old totals; 50 diamonds held and 70 reported gives
			// addDiamond(20).
			int iGC = ((int)((Wallet)wallet).igc);
			int diamond = ((int)((Wallet)wallet).diamond);
			if (RuntimeServices.EqualityOperator(null, p_obj["vipLevel"]) == false)
			{
				this.m_game.user.vipLv = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["vipLevel"].ToString()));
			}
			((User)m_game.user).wallet.addDiamond(UnityScript.Lang.UnityBuiltins.parseInt(p_obj["diamond"].ToString()) - diamond);
			int num2 = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["coin"].ToString()));
			int p_amount = num2 - iGC;
			((Wallet)wallet).addIGC(p_amount);
			((Wallet)wallet).sumIGC();
			StoreScreen storeScreen = m_game.getUI().findScreenByName("storeScreen") as StoreScreen;
			if (RuntimeServices.EqualityOperator(null, storeScreen) == false)
			{
				storeScreen.refreshBottom(iGC, diamond);
			}
			// remainBoosts, totalDeckSpace, both card lists and totalEnergy are read without null
			// checks, so a success reply must include them. This comparison uses the boost count
			// before parseBoosts runs: 4 reported against 1 held sets the flag.
			bool flag = UnityScript.Lang.UnityBuiltins.parseInt(p_obj["remainBoosts"].ToString()) - ((User)m_game.user).boosts > 0;
			((Deck)deck).size = ((Deck)deck).size + UnityScript.Lang.UnityBuiltins.parseInt(p_obj["totalDeckSpace"].ToString());
			UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)(p_obj["gearCardVos"] as System.Collections.ArrayList).ToArray();
			UnityScript.Lang.Array range = (UnityScript.Lang.Array)(System.Array)(p_obj["playerCardVos"] as System.Collections.ArrayList).ToArray();
			// Gear cards come before player cards. Each card is added to the deck and its id
			// stored in newCards as both key and value, so a repeated id keeps one entry.
			UnityScript.Lang.Array list2 = list.Concat(range);
			UnityScript.Lang.Array list3 = new UnityScript.Lang.Array();
			System.Collections.Hashtable newCards = deck.newCards;
			for (int i = 0; i < list2.Count; i++)
			{
				System.Collections.Hashtable hashtable3 = list2[i] as System.Collections.Hashtable;
				Card vo = deck.addCard(hashtable3);
				list3.push(vo);
				newCards[((Card)vo).id] = ((Card)vo).id;
			}
			int p_boosts = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["remainBoosts"].ToString()));
			int num3 = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["totalEnergy"].ToString()));
			// Compared with currEnergy as it stands: 30 reported and 25 current gives energyUnlock
			// 5 and p_hasEnergyUnlock true, while equal values give 0 and false.
			bool p_hasEnergyUnlock = num3 != ((User)m_game.user).currEnergy;
			int energyUnlock = num3 - ((User)m_game.user).currEnergy;
			int p_clocks = 0;
			m_cards = list3;
			// The reveal starts before parseBoosts runs, with the boost flag already computed
			// above.
			buyItemState.showRewardPopup(m_cards, p_boosts, p_clocks, energyUnlock, flag, false, p_hasEnergyUnlock);
			((User)user).parseBoosts(p_obj);
			System.Collections.Hashtable hashtable4 = p_obj["exCardStates"] as System.Collections.Hashtable;
			if (RuntimeServices.EqualityOperator(null, hashtable4) == false)
			{
				((User)user).deck.refreshCardStates(hashtable4);
			}
			System.Collections.Hashtable hashtable5 = GetStoreState.s_itemTable[BaseService.apiData["storeItemId"].ToString()] as System.Collections.Hashtable;
			// Charge analytics are sent only when apiData has currencyType "2". The order id joins
			// the platform uid with the current UTC tick count, and the cost comes from
			// GetStoreState.s_itemTable.
			if (RuntimeServices.EqualityOperator(BaseService.apiData["currencyType"], null) == false && RuntimeServices.EqualityOperator(BaseService.apiData["currencyType"].ToString(), "2"))
			{
				byte num4 = 1;
				try
				{
					string text2 = RuntimeServices.op_Addition(m_game.platform.platformUser.uid, (object)DateTime.UtcNow.Ticks);
					AeAgent._onChargeRequest(text2, Localization.getString(RuntimeServices.op_Addition("TXT_STORE_NAME_", BaseService.apiData["storeItemId"].ToString())), UnityScript.Lang.UnityBuiltins.parseInt(hashtable5["cost"].ToString()), 0, 0, (int)num4);
					AeAgent._onChargeSuccess(text2);
					System.Collections.Hashtable hashtable6 = null;
					// The first-pay event fires when the config file is missing or has no
					// purchased key; purchased is written back only into a file that was read, so
					// no file is created here.
					if (System.IO.File.Exists(m_game.config_file_path))
					{
						object configData = MiniJSON.MiniJSON.jsonDecode(System.IO.File.ReadAllText(m_game.config_file_path));
						if ((configData is System.Collections.Hashtable) == false)
						{
							configData = RuntimeServices.Coerce(configData, typeof(Hashtable));
						}
						hashtable6 = (System.Collections.Hashtable)configData;
					}
					if (RuntimeServices.EqualityOperator(hashtable6, null) || RuntimeServices.EqualityOperator(hashtable6["purchased"], null))
					{
						AeAgent._onEvent("firstpay", m_game.user.teamVo.level.ToString(), Localization.getString("TXT_AE_COST"), hashtable5["cost"].ToString());
						if (RuntimeServices.EqualityOperator(hashtable6, null) == false)
						{
							hashtable6["purchased"] = true;
							System.IO.File.WriteAllText(m_game.config_file_path, MiniJSON.MiniJSON.jsonEncode(hashtable6));
						}
					}
				}
				catch (Exception value)
				{
                    Debug.Log(value);
				}
			}
			// addDeckSpaceMax and addEnergyMax are optional increments on top of the values
			// already set above.
			if (RuntimeServices.EqualityOperator(p_obj["addDeckSpaceMax"], null) == false)
			{
                ((User)m_game.user).deck.size = ((User)m_game.user).deck.size + UnityScript.Lang.UnityBuiltins.parseInt(p_obj["addDeckSpaceMax"].ToString());
			}
			if (RuntimeServices.EqualityOperator(p_obj["addEnergyMax"], null) == false)
			{
				((User)m_game.user).setMaxEnergy(((User)m_game.user).maxEnergy + UnityScript.Lang.UnityBuiltins.parseInt(p_obj["addEnergyMax"].ToString()));
			}
			StoreScreen storeScreen2 = m_game.getUI().findScreenByName("storeScreen") as StoreScreen;
			if (RuntimeServices.EqualityOperator(null, storeScreen2) == false)
			{
				storeScreen2.popupSuccess();
			}
			// Only a success reply sets m_callFinished, which exit checks before dropping m_game.
			m_callFinished = true;
			if (RuntimeServices.EqualityOperator(p_obj["loudSpeaker"], null) == false)
			{
				// Same rule as other speaker rewards: 5 reported against 3 held shows 2 in the
				// popup and sets speaker to 5.
				int num5 = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["loudSpeaker"].ToString()));
				if (num5 > this.m_game.user.speaker)
				{
					int x = num5 - ((UserV2)this.m_game.user).speaker;
					InfoPopup infoPopup = this.m_game.getUI().showScreenOver(41) as InfoPopup;
					((BasePopup)infoPopup).setContent(Localization.getString("TXT_STORE_SPEAKER").Replace("{number}", RuntimeServices.op_Addition((object)x, string.Empty)));
					((UserV2)this.m_game.user).speaker = num5;
				}
			}
			try
			{
				AeAgent._onEvent("buystoreitem", Localization.getString(RuntimeServices.op_Addition("TXT_STORE_NAME_", m_itemId.ToString())), Localization.getString("TXT_AE_TEAMLEVEL"), this.m_game.user.teamVo.level.ToString());
			}
			catch (Exception value)
			{
                Debug.Log(value);
			}
		}
		else
		{
			// Each handled failure code shows its own popup and disposes the loading screen; other
			// codes do neither.
			if (num == ServiceLayer.SERVER_LEVEL_TOO_LOW)
			{
				EnhanceErrorPopup enhanceErrorPopup = m_game.getUI().showScreenOver(7) as EnhanceErrorPopup;
				enhanceErrorPopup.setMessage("level too low", new UnityScript.Lang.Array());
				if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
				{
					m_loadScreen.dispose();
				}
			}
			else
			{
				if (num == ServiceLayer.SERVER_ERROR)
				{
					ErrorPopup errorPopup = new ErrorPopup(this.m_game, string.Empty, Localization.getString("TXT_LABEL_PURCHASEFAILED"), true);
					errorPopup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
					m_game.getUI().errorLayer.addElement(errorPopup);
					if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
					{
						m_loadScreen.dispose();
					}
				}
				else
				{
					if (num == ServiceLayer.NO_ENOUGH_CARD_SPACE)
					{
						InfoPopup obj = m_game.getUI().showScreenOver(41) as InfoPopup;
						((BasePopup)obj).showIcon(false);
						((BasePopup)obj).setContent(Localization.getString("TXT_NO_ENOUGH_CARD_SPACE"));
						if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
						{
							m_loadScreen.dispose();
						}
					}
					else
					{
						if (num == ServiceLayer.VIP_LEVEL_NOT_ENOUGH)
						{
							ErrorPopup errorPopup2 = null;
							// VIP level 8 or higher gets the fixed message below instead of the
							// localized VIP text.
							if (this.m_game.user.vipLv >= 8)
							{
								errorPopup2 = new ErrorPopup(this.m_game, "Error", "已达到可购买次数最大上限。", true);
							}
							else
							{
								errorPopup2 = new ErrorPopup(this.m_game, "Error", Localization.getString("TXT_VIP_LEVEL_NOT_ENOUGH"), true);
							}
							((BasePopup)errorPopup2).showIcon(false);
							((BasePopup)errorPopup2).setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
							m_game.getUI().errorLayer.addElement(errorPopup2);
							if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
							{
								m_loadScreen.dispose();
							}
						}
					}
				}
			}
		}
		// user is assigned only on success, so incrementItemList counts successful purchases only.
		if (RuntimeServices.EqualityOperator(user, null) == false)
		{
			((User)user).incrementItemList(m_itemId);
		}
		// onFinishBuy runs for every reply, whether it succeeded or failed.
		StoreScreen storeScreen3 = m_game.getUI().findScreenByName("storeScreen") as StoreScreen;
		if (RuntimeServices.EqualityOperator(null, storeScreen3) == false)
		{
			storeScreen3.onFinishBuy();
		}
	}
	private void toGift()
	{
	}
	private void popupWindow()
	{
		if (((User)m_game.user).deck.newCards.Count > 0)
		{
			m_game.handleMessage(0, GameState.GET_DECK);
		}
		// The BuyCards tutorial is resumed at most once per state object, after the deck check.
		if (!m_fteBuyCard && TutorialController.isStatus(Tutorial.BuyCards))
		{
			m_fteBuyCard = true;
			TutorialController.run();
		}
	}
	private void showRewardPopup(UnityScript.Lang.Array p_cards, int p_boosts, int p_clocks, int p_energyUnlock, bool p_hasBoosts, bool p_hasClocks, bool p_hasEnergyUnlock)
	{
		BuyItemState buyItemState = this;
		// With no cards there is nothing to reveal, so any current screen is disposed and
		// popupWindow runs directly. Otherwise a reveal is built only when none is held, with
		// popupWindow passed to addDisposeFunction.
		if (m_cards.Count == 0)
		{
			if (RuntimeServices.EqualityOperator(null, m_rewardScreen) == false)
			{
				m_rewardScreen.dispose();
			}
			buyItemState.popupWindow();
		}
		else
		{
			if (RuntimeServices.EqualityOperator(null, m_rewardScreen))
			{
				m_rewardScreen = new StoreRevealAnimation(m_game);
				m_game.getUI().overLayer.addElement(m_rewardScreen);
				m_rewardScreen.startAnimation(p_cards, p_boosts, p_clocks, p_energyUnlock, p_hasBoosts, p_hasClocks, p_hasEnergyUnlock);
				m_rewardScreen.addDisposeFunction(new ActionCallback(this.popupWindow));
			}
		}
	}
}
