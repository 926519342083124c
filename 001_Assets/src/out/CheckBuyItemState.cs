/*
 * Asks the server whether a store item may be bought and moves to the BUY_ITEM state when the
 * reply succeeds and its decoded result has status 1. enter builds the request from
 * BaseService.apiData and the current user. The asynchronous callback onCallFinish stores the
 * status code and the decoded result in fields. update polls those fields on each tick, disposing
 * the loading screen and switching state.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class CheckBuyItemState : GameAPIState
{
	private GameMain m_game;
	
	private int m_status;
	
	private CheckBuyItemVo m_unlock;
	
	public CheckBuyItemState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		// Reset before the request so update ignores any status left from an earlier entry until
		// onCallFinish writes the new server code.
		m_status = 999999;
		m_waitTime = 0;
		m_preventClick = true;
		Hashtable hashtable = new Hashtable 
		{
			{
				"userId",
				((BaseUser)m_game.user).userId
			},
			{
				"type",
				BaseService.apiData["type"].ToString()
			},
			{
				"storeItemId",
				UnityBuiltins.parseInt(BaseService.apiData["storeItemId"].ToString())
			}
		};
		if (null != BaseService.apiData["otoId"])
		{
			hashtable["otoId"] = BaseService.apiData["otoId"];
		}
		hashtable["unlock"] = 1;
		ServiceLayer.getService().checkBuyItem(hashtable, new StringCallback(onCallFinish));
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_status == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != m_loadScreen)
			{
				m_loadScreen.dispose();
			}
			if (null != m_unlock && m_unlock.status == 1)
			{
				p_gameController.changeState(GameState.BUY_ITEM);
			}
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		m_game = null;
		m_unlock = null;
	}

	private void onCallFinish(string p_string)
	{
		Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable hashtable2 = hashtable["jsonResponse"] as Hashtable;
		Hashtable hashtable3 = hashtable2["response"] as Hashtable;
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		m_status = num;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			Hashtable hashtable4 = null;
			// The result may be nested under checkBuyItemVo or be the response table itself; both
			// shapes are deserialized the same way.
			if (null != hashtable3["checkBuyItemVo"]) hashtable4 = (hashtable3["checkBuyItemVo"] as Hashtable);
			else hashtable4 = hashtable3;
			CheckBuyItemVo checkBuyItemVo = new CheckBuyItemVo();
			checkBuyItemVo.deserialize(hashtable4);
			m_unlock = checkBuyItemVo;
		}
	}
}
