/*
 * Removes gear cards from a player card. enter reads playerCard and unequipCards from the deck's
 * apiData and sends their ids to takeoffGearCards. On SERVER_SUCCESS the callback puts the gear
 * cards back into the deck, empties the list and refreshes the rating; other statuses are only
 * logged. Either way, the enhance and equipment screens are told the request finished if they are
 * open, and the enhance screen also gets the status. update makes no transition of its own and
 * only disposes the load screen.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class TakeoffGearCardStateV2 : GameAPIState
{
	private GameController m_gameController;
	private Card m_card1;///droped card

	private Array m_equipCards;
	private Game m_game;
	private int m_status;
	private bool m_needRefresh;
	private Hashtable m_newCard;
	public TakeoffGearCardStateV2()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		m_gameController = p_gameController;

		// 999999 stays in place until onCallFinish overwrites it with the server status.
		m_status = 999999;
		UILayer ui = m_game.getUI();

		Hashtable s3 = (m_game.user as User).deck.apiData;

		Hashtable hash = new Hashtable();
		m_card1 = s3["playerCard"] as Card;

		m_equipCards = s3["unequipCards"] as Array;

		string tmpIds = string.Empty;
		// Null entries are skipped, and each id gets a trailing comma that is trimmed after the
		// loop, so ids 4 and 8 give "4,8"; with no usable cards the string stays empty.
		for (int i = 0; i < m_equipCards.length; i++)
		{
			Card c = m_equipCards[i] as Card;
			if (c != null)
				tmpIds = tmpIds + c.id + ",";
		}
		if (tmpIds.Length > 0)
			tmpIds = tmpIds.Substring(0, tmpIds.Length - 1);

		hash["playerCardId"] = m_card1.id;
		hash["gearCardIds"] = tmpIds;

		hash["userId"] = m_game.user.userId;

		ServiceLayer.getService().takeoffGearCards(hash, new StringCallback(onCallFinish));


	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);

		if (null != m_loadScreen)
			m_loadScreen.dispose();

	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);

	}

	private void onCallFinish(string p_string)
	{
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"] as Hashtable;
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

		m_status = statusCode;

		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{

			//glue all the gear cards in to deck

			(m_game.user as User).deck.addCardsToDeck(m_equipCards);
			// The list read in enter is cleared once its cards are added to the deck.
			m_equipCards.Clear();

			//refresh the rating and associated value.
			m_game.user.refreshRating();
		}
		else
		{
			Debug.Log("Takeoff gear card exception:" + decoded["jsonResponse"]);
		}

		// Both screens are notified after success or failure, each only if it is open.
		EnhancePlayerScreenV2 epc = (object)m_game.getUI().findScreenByName("enhancePlayerScreenV2") as EnhancePlayerScreenV2;
		if (epc != null)
			epc.onTakeoffFinished(statusCode);

		EquipmentScreenV2 es2 = (object)m_game.getUI().findScreenByName("EquipmentScreenV2") as EquipmentScreenV2;
		if (es2 != null)
			es2.onFinishRapidEquip();
	}

}
