/*
 * Lists one user card at a club market slot, using values another screen left in the shared
 * BaseService.apiData table, and waits for the string callback. onCallFinish sets m_callFinished
 * and clears apiData. On success or the NO_CLUB_POSITION status it then refills apiData with a
 * sellCardFinish flag and, when the server sent one, a ClubCardItemVo for the caller to read.
 * update polls m_callFinished each tick, disposes the load screen and moves to whatever state
 * GameController.takeState returns for SELL_CARD_AT_CLUB.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SellCardAtClubState : GameAPIState
{
	private Game m_game;
	private Array m_cards;
	private bool m_callFinished;

	public SellCardAtClubState()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable hash = new Hashtable();
		hash["userId"] = m_game.user.userId;
		// clubMarketId must be present and numeric, since it is parsed to an int; the other fields
		// are forwarded as stored.
		int id = int.Parse(BaseService.apiData["clubMarketId"].ToString());

		hash["clubMarketId"] = id;
		hash["userCardId"] = BaseService.apiData["userCardId"];
		hash["seconds"] = BaseService.apiData["seconds"];

		hash["sellCoins"] = BaseService.apiData["sellCoins"];

		ServiceLayer.getService().sellCardAtClub(hash, new StringCallback(onCallFinish));

	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			if (null != m_loadScreen)
				m_loadScreen.dispose();
			// When takeState returns null, no transition happens here.
			string state = p_gameController.takeState(GameState.SELL_CARD_AT_CLUB);
			if (null != state)
				p_gameController.changeState(state);
		}

	}

	private void onCallFinish(string p_string)
	{
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = null != decoded ? decoded["jsonResponse"] as Hashtable : null;
		// A reply without jsonResponse or statusCode still counts as finished, so update can leave
		// the state, and apiData is cleared so request fields are not carried into the next call.
		if (null == jsonResponse || null == jsonResponse["statusCode"])
		{
			m_callFinished = true;
			BaseService.apiData.Clear();
			return;
		}
		Hashtable response = jsonResponse["response"] as Hashtable;
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

		m_callFinished = true;

		// apiData is cleared before the result keys are written, so afterwards it holds only the
		// keys set below, or nothing for other status codes.
		BaseService.apiData.Clear();
		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != response["coin"])
			{
				int coins = int.Parse(response["coin"].ToString());
				Wallet wallet = (m_game.user as User).wallet;
				// The server sends the absolute coin balance, so the wallet moves by the
				// difference: a server value of 500 with a local igc of 420 gives addIGC(80).
				int diff = coins - (m_game.user as User).wallet.igc;
				wallet.addIGC(diff);
				wallet.sumIGC();
			}
			if (null != response["userCardMarketVo"])
			{
				ClubCardItemVo vo = new ClubCardItemVo();
				vo.assignVo(response["userCardMarketVo"] as Hashtable);
				BaseService.apiData["cardItemVo"] = vo;
			}
			BaseService.apiData["sellCardFinish"] = true;

		}
		else if (ServiceLayer.NO_CLUB_POSITION == statusCode)
		{

			// On this status the card item is still passed back when the server included one, and
			// sellCardFinish is set so the caller treats the sale as ended.
			if (null != response && null != response["userCardMarketVo"])
			{
				ClubCardItemVo vo2 = new ClubCardItemVo();
				vo2.assignVo(response["userCardMarketVo"] as Hashtable);
				BaseService.apiData["cardItemVo"] = vo2;
			}
			BaseService.apiData["sellCardFinish"] = true;
			var p = m_game.getUI().showScreenOver(42);
			ErrorPopup2 ep = (object)p as ErrorPopup2;
			ep.showIcon(false);
			ep.setContent("该摊位已经被使用！");
		}

	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		if (m_callFinished)
			m_game = null;
		if (null != m_cards)
			m_cards.Clear();
		m_cards = null;
	}

}
