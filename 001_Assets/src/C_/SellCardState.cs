/*
 * Sells the user's pending cards through the service layer, and on a successful reply removes them
 * from the deck and credits the returned coins. enter builds the request from the deck's
 * "sellCards" list. parseResponse runs as the service callback and stores the reply status in
 * m_status, which update polls before leaving this state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SellCardState : GameAPIState
{

	private Array m_sellCards;
	private Game m_game;
	/// <summary>
	/// -1 means no reply status has been stored yet, so update keeps waiting.
	/// </summary>
	private int m_status = -1;

	public SellCardState()
	{
		m_status = -1;
	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_status = -1;
		m_game = p_gameController.game;
		Hashtable hash = (m_game.user as User).deck.apiData;

		Array ca = hash["sellCards"] as Array;
		string cardIds = string.Empty;
		if (null != ca)
		{
			m_sellCards = ca;
			for (int i = 0; i < ca.length; i++)
			{
				Card c = ca[i] as Card;
				cardIds += c.id;
				// A separator is added after every id but the last, so ids 4, 7 and 9 give
				// "4,7,9".
				if (i != ca.length - 1)
					cardIds += ",";
			}
		}

		Hashtable reqHash = new Hashtable();
		reqHash["userId"] = m_game.user.userId;
		reqHash["cardIds"] = cardIds;
		ServiceLayer.getService().sellCards(reqHash, new StringCallback(parseResponse));

	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// Replies that fail to decode, or that lack jsonResponse or statusCode, leave -1 here, so
		// the state keeps waiting.
		if (m_status != -1)
		{
			string state = p_gameController.takeState(GameState.SELL_CARD);
			if (null != state)
				p_gameController.changeState(state);
			else
				exit(p_gameController);
		}
	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);

	}


	private void parseResponse(string p_string)
	{
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		if (null == decoded)
			return;
		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;
		Hashtable response = null;
		int status = -1;


		UILayer ui = m_game.getUI();


		if (null != jsonResponse)
		{
			if (null != jsonResponse["statusCode"])
				status = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

			// Cards are removed and coins credited only when the status equals SERVER_SUCCESS.
			if (null != jsonResponse["response"] && status == ServiceLayer.SERVER_SUCCESS)
			{
				response = jsonResponse["response"] as Hashtable;


				Deck deck = (m_game.user as User).deck;
				for (int i = 0; i < m_sellCards.length; i++)
				{
					Card c = m_sellCards[i] as Card;
					deck.removeCard(c);
				}


				if (null != response["coins"])
				{

					int igc = UnityBuiltins.parseInt(response["coins"].ToString());
					Wallet wallet = (m_game.user as User).wallet;

					wallet.addIGC(igc);
					wallet.sumIGC();
					if (null != ui)
						m_game.handleMessage(0, GameState.GET_DECK);
				}

			}
		}

		// Failure codes are stored too, so update advances after a failed sale as well.
		m_status = status;
	}

}
