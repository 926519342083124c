/*
 * Runs one club store purchase as a game state. enter sends the user id, plus the club market id
 * from BaseService.apiData when there is one, to buyClubItem, and onCallFinish handles the JSON
 * reply. On success, the returned gear and player cards go into the user's deck, the club store
 * panel gets the remaining stock, and a StoreRevealAnimation shows the rewards. Failure codes open
 * error popups instead. update polls m_callFinished, which the callback sets, then drops the
 * loading screen and moves to the state that takeState yields.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class BuyClubItemState : GameAPIState
{
	private GameMain m_game;
	/// <summary>
	/// Cards added by the last successful reply, gear cards before player cards; showRewardPopup
	/// reads this list and exit clears it.
	/// </summary>
	private UnityScript.Lang.Array m_cards;
	/// <summary>
	/// Set by onCallFinish and polled by update; enter resets it so each purchase waits for its own
	/// reply.
	/// </summary>
	private bool m_callFinished;
	/// <summary>
	/// Reward animation for this purchase; while one is held, showRewardPopup starts no second one.
	/// </summary>
	private StoreRevealAnimation m_rewardScreen;
	public BuyClubItemState()
	{
	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		// clubMarketId is optional: without it the request carries only userId, and when present
		// its text must parse as an int or int.Parse throws.
		object p_value = BaseService.apiData["clubMarketId"];
		System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		if (RuntimeServices.EqualityOperator(null, p_value) == false)
		{
			hashtable["clubMarketId"] = int.Parse(p_value.ToString());
		}
		ServiceLayer.getService().buyClubItem(hashtable, new StringCallback(this.onCallFinish));
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			// m_loadScreen is inherited, not declared here; it is disposed only once the reply has
			// been handled.
			if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
			{
				m_loadScreen.dispose();
			}
			// The state is left only when takeState returns a name for BUY_CLUB_ITEM; on null the
			// state stays and this check repeats on the next update.
			string text = p_gameController.takeState(GameState.BUY_CLUB_ITEM);
			if (null != text)
			{
				p_gameController.changeState(text);
			}
		}
	}
	private void onCallFinish(string p_string)
	{
		BuyClubItemState buyClubItemState = this;
		System.Collections.Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable;
		System.Collections.Hashtable hashtable2 = hashtable["jsonResponse"] as System.Collections.Hashtable;
		System.Collections.Hashtable p_obj = hashtable2["response"] as System.Collections.Hashtable;
		int num = ((int)UnityScript.Lang.UnityBuiltins.parseInt(hashtable2["statusCode"].ToString()));
		// Raised before the reply is examined, so update leaves the state after failure codes as
		// well as after success.
		this.m_callFinished = true;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			UserV2 user = this.m_game.user;
			Deck deck = ((User)user).deck;
			int num2 = 0;
			// remainNum defaults to 0 when the reply omits it, and that value is what the store
			// panel receives below.
			if (RuntimeServices.EqualityOperator(null, p_obj["remainNum"]) == false)
			{
				num2 = int.Parse(p_obj["remainNum"].ToString());
			}
			if (RuntimeServices.EqualityOperator(null, p_obj["userContribution"]) == false)
			{
				user.club.contribution = int.Parse(p_obj["userContribution"].ToString());
			}
			UnityScript.Lang.Array list = new UnityScript.Lang.Array();
			if (RuntimeServices.EqualityOperator(null, p_obj["gearCardVos"]) == false)
			{
				// Both card lists are optional; with 2 gear cards and 1 player card the list
				// becomes [gear, gear, player].
				UnityScript.Lang.Array range = (UnityScript.Lang.Array)(System.Array)(p_obj["gearCardVos"] as System.Collections.ArrayList).ToArray();
				list = list.Concat(range);
			}
			if (RuntimeServices.EqualityOperator(null, p_obj["playerCardVos"]) == false)
			{
				UnityScript.Lang.Array range2 = (UnityScript.Lang.Array)(System.Array)(p_obj["playerCardVos"] as System.Collections.ArrayList).ToArray();
				list = list.Concat(range2);
			}
			UnityScript.Lang.Array list2 = new UnityScript.Lang.Array();
			System.Collections.Hashtable newCards = deck.newCards;
			for (int i = 0; i < list.Count; i++)
			{
				System.Collections.Hashtable hashtable3 = list[i] as System.Collections.Hashtable;
				Card vo = deck.addCard(hashtable3);
				list2.push(vo);
				// newCards maps each id to itself, so a repeated id keeps one entry; popupWindow
				// checks its count to decide on GET_DECK.
				newCards[((Card)vo).id] = ((Card)vo).id;
			}
			this.m_cards = list2;
			int p_boosts = 0;
			bool p_hasBoosts = false;
			bool p_hasClocks = false;
			int p_energyUnlock = 0;
			UILayer uI = this.m_game.getUI();
			// The club screen may not be open; when it is, its store panel gets the new stock
			// count and finishBuyItem is called.
			ClubScreen clubScreen = uI.findScreenByName("clubScreen") as ClubScreen;
			if (RuntimeServices.EqualityOperator(null, clubScreen) == false)
			{
				((ClubStorePanel)clubScreen.clubStorePanel).selectItemVo.remainNum = num2;
				((ClubStorePanel)clubScreen.clubStorePanel).finishBuyItem();
			}
			if (m_cards.Count > 0)
			{
                // The first reveal passes zero boosts, because the boosts are only read further
                // down.
                buyClubItemState.showRewardPopup(m_cards, p_boosts, 0, p_energyUnlock, p_hasBoosts, false, p_hasClocks);
			}
			if (RuntimeServices.EqualityOperator(p_obj["loudSpeaker"], null) == false)
			{
				int num3 = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["loudSpeaker"].ToString()));
				// The speaker count only rises: a reply of 5 against 3 held gives x = 2, the popup
				// text has {number} replaced by 2, and speaker becomes 5.
				if (num3 > this.m_game.user.speaker)
				{
					int x = num3 - ((UserV2)this.m_game.user).speaker;
					InfoPopup infoPopup = this.m_game.getUI().showScreenOver(41) as InfoPopup;
					((BasePopup)infoPopup).setContent(Localization.getString("TXT_STORE_SPEAKER").Replace("{number}", RuntimeServices.op_Addition((object)x, string.Empty)));
					((UserV2)this.m_game.user).speaker = num3;
				}
			}
			if (RuntimeServices.EqualityOperator(p_obj["boosts"], null) == false)
			{
				p_boosts = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["boosts"].ToString()));
				// Compared with the boost count before parseBoosts updates it, so a reply of 4
				// against 1 held sets p_hasBoosts. If a reveal is already held from the cards,
				// this second call starts no new one.
				if (p_boosts - ((User)this.m_game.user).boosts > 0)
				{
					p_hasBoosts = true;
					buyClubItemState.showRewardPopup(m_cards, p_boosts, 0, p_energyUnlock, p_hasBoosts, false, p_hasClocks);
					((User)user).parseBoosts(p_obj);
				}
			}
		}
		else
		{
			if (num == ServiceLayer.NO_CLUB_ITEM)
			{
				ErrorPopup2 noItemPopup = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
				((BasePopup)noItemPopup).showIcon(false);
				((BasePopup)noItemPopup).setContent(Localization.getString("TXT_LABEL_PURCHASEFAILED"));
				UILayer uI2 = this.m_game.getUI();
				ClubScreen clubScreen2 = uI2.findScreenByName("clubScreen") as ClubScreen;
				// Out of stock: the panel's remainNum is forced to 0 and the panel finishes the
				// purchase.
				if (RuntimeServices.EqualityOperator(null, clubScreen2) == false)
				{
					((ClubStorePanel)clubScreen2.clubStorePanel).selectItemVo.remainNum = 0;
					((ClubStorePanel)clubScreen2.clubStorePanel).finishBuyItem();
				}
			}
			else
			{
				if (num == ServiceLayer.NO_CLUB_CONTRIBUTE)
				{
					ErrorPopup2 noContributePopup = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
					((BasePopup)noContributePopup).showIcon(false);
					((BasePopup)noContributePopup).setContent(Localization.getString("TXT_LABEL_CLUB_NOCONTIRBUTE"));
				}
				else
				{
					// Shows the same localized text as NO_CLUB_CONTRIBUTE.
					if (num == ServiceLayer.CLUB_NOTENOUGHCONTRIBUTION)
					{
						ErrorPopup2 lowContributionPopup = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
						((BasePopup)lowContributionPopup).showIcon(false);
						((BasePopup)lowContributionPopup).setContent(Localization.getString("TXT_LABEL_CLUB_NOCONTIRBUTE"));
					}
					else
					{
						// Any other code shows the raw number, for example "Error Code :500".
						ErrorPopup2 errorPopup = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
						((BasePopup)errorPopup).showIcon(false);
						((BasePopup)errorPopup).setContent(RuntimeServices.op_Addition("Error Code :", (object)num));
					}
				}
			}
		}
	}
	private void popupWindow()
	{
		// Asks for GET_DECK only when purchases left ids in deck.newCards.
		if (((User)this.m_game.user).deck.newCards.Count > 0)
		{
			this.m_game.handleMessage(0, GameState.GET_DECK);
		}
	}
	private void showRewardPopup(UnityScript.Lang.Array p_cards, int p_boosts, int p_clocks, int p_energyUnlock, bool p_hasBoosts, bool p_hasClocks, bool p_hasEnergyUnlock)
	{
		BuyClubItemState buyClubItemState = this;
		// With no cards, any current reveal is disposed and popupWindow runs at once. There is no
		// else, so the check below still runs and builds a screen only when none is held.
		if (m_cards.Count == 0)
		{
			if (RuntimeServices.EqualityOperator(null, m_rewardScreen) == false)
			{
				m_rewardScreen.dispose();
			}
			buyClubItemState.popupWindow();
		}
		if (RuntimeServices.EqualityOperator(null, m_rewardScreen))
		{
			m_rewardScreen = new StoreRevealAnimation(m_game);
			m_game.getUI().overLayer.addElement(m_rewardScreen);
			m_rewardScreen.startAnimation(p_cards, p_boosts, p_clocks, p_energyUnlock, p_hasBoosts, p_hasClocks, p_hasEnergyUnlock);
			// popupWindow is registered with addDisposeFunction on the reveal screen.
			m_rewardScreen.addDisposeFunction(new ActionCallback(this.popupWindow));
		}
	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		// The reward screen reference is dropped only once the reply has come in; m_cards is
		// always cleared and released so the next entry builds a fresh list.
		if (m_callFinished)
		{
			m_rewardScreen = null;
		}
		if (RuntimeServices.EqualityOperator(null, m_cards) == false)
		{
			m_cards.Clear();
		}
		m_cards = null;
	}
}
