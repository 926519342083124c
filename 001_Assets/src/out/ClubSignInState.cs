/*
 * Signs the user in to the club, or makes up a sign-in, and applies the reward. enter chooses
 * signIn (type 1) when apiData's signIn value equals "true" and reSignIn (type 2) otherwise. Both
 * send the same clubSignInId to clubSignIn, with onSingInFinish as the callback. On success
 * onSingInFinish passes the response to parseReward and updates the club data, the open
 * clubSignInPopUp and clubScreen. For listed error codes it shows an info popup. update then
 * switches to the state queued under CLUB_SIGNIN.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ClubSignInState : GameAPIState
{
	private GameMain m_game;
	
	private bool m_callFinished;
	
	private HttpRequest m_call;
	
	public ClubSignInState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		if (RuntimeServices.EqualityOperator(BaseService.apiData["signIn"], "true"))
		{
			signIn();
		}
		else
		{
			reSignIn();
		}
	}

	private void signIn()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		hashtable["type"] = 1;
		hashtable["clubSignInId"] = RuntimeServices.op_Addition(string.Empty, BaseService.apiData["clubSignInId"]);
		m_call = ServiceLayer.getService().clubSignIn(hashtable, new StringCallback(onSingInFinish));
	}

	private void reSignIn()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		hashtable["type"] = 2;
		hashtable["clubSignInId"] = RuntimeServices.op_Addition(string.Empty, BaseService.apiData["clubSignInId"]);
		m_call = ServiceLayer.getService().clubSignIn(hashtable, new StringCallback(onSingInFinish));
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string text = p_gameController.takeState(GameState.CLUB_SIGNIN);
			if (null != text)
			{
				p_gameController.changeState(text);
			}
			if (null != m_loadScreen)
			{
				m_loadScreen.dispose();
			}
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		if (null != m_call)
		{
			m_call.dispose();
		}
		base.exit(p_gameController);
		m_game = null;
	}

	private void onSingInFinish(string p_string)
	{
		Hashtable hashtable = (Hashtable)MiniJSON.MiniJSON.jsonDecode(p_string);
		Hashtable hashtable2 = (Hashtable)hashtable["jsonResponse"];
		Hashtable hashtable3 = (Hashtable)hashtable2["response"];
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		ClubSignInPopUp obj = m_game.getUI().findScreenByName("clubSignInPopUp") as ClubSignInPopUp;
		ClubScreen obj2 = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
		InfoPopup infoPopup = null;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != hashtable3)
			{
				parseReward(hashtable3);
				// nextDiamond from the reply is stored in club.repairSignInDiamond and shown on
				// the popup's button.
				int num2 = UnityBuiltins.parseInt(hashtable3["nextDiamond"].ToString());
				m_game.user.club.repairSignInDiamond = num2;
				if (null != obj)
				{
					// The index from apiData is parsed each time it is used; it marks the matching
					// entry both in the popup and in the club's sign-in list.
					obj.markup(UnityBuiltins.parseInt(BaseService.apiData["index"].ToString()));
					obj.updateBtnDiamond(num2);
				}
				m_game.user.club.isSignIn = true;
				m_game.user.club.updateSignInVos(UnityBuiltins.parseInt(BaseService.apiData["index"].ToString()));
				// The popup's sign button is re-enabled only after a type 1 sign-in, not after a
				// type 2 one.
				if (RuntimeServices.EqualityOperator(BaseService.apiData["signIn"], "true") && null != obj)
				{
					obj.enableSignBtn();
				}
				if (null != obj2)
				{
					// Popularity goes up by one locally, and only when clubScreen is open to show
					// it.
					m_game.user.club.popularity = m_game.user.club.popularity + 1;
					obj2.updateClubInfo();
				}
			}
			m_callFinished = true;
		}
		// Each code is tested separately. Codes not listed here leave m_callFinished false, so
		// update keeps waiting.
		if (num == 13002)
		{
			if (null != obj)
			{
				obj.enableSignBtn();
			}
			m_callFinished = true;
		}
		if (num == 13034)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("不可重复签到"));
			m_callFinished = true;
		}
		if (num == 1020)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("TXT_LABEL_LACKDIAMOND"));
			m_callFinished = true;
		}
		if (num == 13030)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("本月签到次数已满"));
			m_callFinished = true;
		}
		if (num == 13035)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("超过最大补签次数"));
			m_callFinished = true;
		}
		if (num == 13019)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("您已被踢出球会"));
			m_callFinished = true;
		}
		if (num == 13038)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("本月签到次数已满"));
			m_callFinished = true;
		}
	}

	/// <summary>
	/// The reply holds new totals, not increments. Coins and diamonds are compared with the wallet:
	/// for example, userCoin 1500 against an igc of 1200 credits 300. A difference of zero or less
	/// credits nothing, but the raw difference still goes into the reward table passed to
	/// showRewardPopup.
	/// </summary>
	private void parseReward(Hashtable p_reward)
	{
		ClubScreen obj = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
		int num = UnityBuiltins.parseInt(p_reward["userCoin"].ToString());
		int num2 = UnityBuiltins.parseInt(p_reward["diamond"].ToString());
		int diamond = ((User)m_game.user).wallet.diamond;
		int iGC = ((User)m_game.user).wallet.igc;
		Hashtable hashtable = new Hashtable();
		Deck deck = ((User)m_game.user).deck;
		int num3 = num - iGC;
		if (num3 > 0)
		{
			((User)m_game.user).wallet.addIGC(num3);
			((User)m_game.user).wallet.sumIGC();
			if (null != obj)
			{
				// The screen is given the coin count from before the credit.
				obj.updateCoins(iGC);
			}
		}
		hashtable[RewardType.RewardCoins] = num3;
		int num4 = num2 - diamond;
		if (num4 > 0)
		{
			((User)m_game.user).wallet.addDiamond(num4);
			if (null != obj)
			{
				obj.updateDiamond(diamond);
			}
		}
		hashtable[RewardType.RewardDiamond] = num4;
		Array array = new Array();
		if (null != p_reward["playerCardVos"])
		{
			array = new Array(((ArrayList)p_reward["playerCardVos"]).ToArray());
		}
		Array array2 = new Array();
		if (null != p_reward["gearCardVos"])
		{
			array2 = new Array(((ArrayList)p_reward["gearCardVos"]).ToArray());
		}
		// Gear cards come first, then player cards. Each card is added to the deck and its id is
		// recorded in newCards.
		Array array3 = array2.Concat(array);
		Array array4 = new Array();
		if (array2.length > 0 || array.length > 0)
		{
			Hashtable newCards = deck.newCards;
			for (int i = 0; i < array3.length; i++)
			{
				Hashtable hashtable2 = (Hashtable)array3[i];
				Card card = deck.addCard(hashtable2);
				array4.push(card);
				newCards[card.id] = card.id;
			}
		}
		hashtable[RewardType.Cards] = array4;
		// Contribution is also a total. A rise is stored, but a drop is only reported in the
		// reward table and never written back.
		int num5 = UnityBuiltins.parseInt(p_reward["userContribution"].ToString());
		int num6 = num5 - m_game.user.club.contribution;
		if (num6 > 0)
		{
			m_game.user.club.contribution = num5;
		}
		hashtable[RewardType.Contribution] = num6;
		// These reward types are set to zero explicitly.
		hashtable[RewardType.RewardBoosts] = 0;
		hashtable[RewardType.RewardLoudspeaker] = 0;
		hashtable[RewardType.RewardBless] = 0;
		hashtable[RewardType.RewardEnergy] = 0;
		AnimationUtil.showRewardPopup(m_game, false, null, hashtable);
	}

	/// <summary>
	/// Adds each card table in p_cards to the user's deck, without recording new-card ids.
	/// </summary>
	private void addCard(Array p_cards)
	{
		for (int i = 0; i < p_cards.length; i++)
		{
			((User)m_game.user).deck.addCard((Hashtable)p_cards[i]);
		}
	}
}
