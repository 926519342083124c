/*
 * Swaps a lineup player with a player from the deck once the server accepts, passing
 * BaseService.apiData unchanged as the request. The two cards come from static fields on
 * ChangeLineUpScreen, which must be set before the reply arrives. On SERVER_SUCCESS the callback
 * exchanges them between deck.lineup and deck.deck, refreshes the rating and sends
 * GOTO_CHANGELINEUP; other statuses change nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetLineupState : GameAPIState
{
	private Game m_game;
	public SetLineupState()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		Hashtable apiData = BaseService.apiData;
		ServiceLayer.getService().setLineup(apiData, new StringCallback(onCallFinish));

	}

	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
	}

	private void onCallFinish(string p_string)
	{
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;

		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;

		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			Deck deck = (m_game.user as User).deck;
			UserPlayerCard pc = null;

			// The outgoing card gets cardState 2 and the incoming one gets 1 before they change
			// places.
			ChangeLineUpScreen.curPlayerCard.cardState = 2;
			ChangeLineUpScreen.targetPlayerCard.cardState = 1;
			int i;
			// Only the first lineup entry whose id matches the current card is replaced.
			for (i = 0; i < deck.lineup.length; i++)
			{
				pc = deck.lineup[i] as UserPlayerCard;
				if (pc.id == ChangeLineUpScreen.curPlayerCard.id)
				{
					deck.lineup[i] = ChangeLineUpScreen.targetPlayerCard;
					break;
				}
			}
			for (i = 0; i < deck.deck.length; i++)
			{
				pc = deck.deck[i] as UserPlayerCard;
				// Deck entries that are not UserPlayerCard are skipped by the null check.
				if (pc != null && pc.id == ChangeLineUpScreen.targetPlayerCard.id)
				{
					deck.deck[i] = ChangeLineUpScreen.curPlayerCard;
					break;
				}
			}
			m_game.user.refreshRating();
			// The incoming card becomes the current one and the target is cleared, so the screen
			// starts the next swap from the new lineup member.
			ChangeLineUpScreen.curPlayerCard = ChangeLineUpScreen.targetPlayerCard;
			ChangeLineUpScreen.targetPlayerCard = null;
			m_game.handleMessage(0, GameState.GOTO_CHANGELINEUP);

		}

	}
}
