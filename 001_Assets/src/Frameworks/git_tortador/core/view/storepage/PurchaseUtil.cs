/*
 * Holds a game reference, an optional callback and a loading screen for store purchases.
 * closeLoadingSpinner disposes the screen, runs the callback with no arguments, then clears all
 * references through dispose.
 */
using System;
using UnityEngine;

[Serializable]
public class PurchaseUtil
{
	private Boo.Lang.ICallable  m_callback;

	private GameMain m_game;

	private LoadingScreen m_loadScreen;

	public PurchaseUtil(GameMain p_game)
	{
		m_game = p_game;
	}

	public PurchaseUtil(GameMain p_game, Boo.Lang.ICallable   p_callback)
	{
		m_game = p_game;
		m_callback = p_callback;
	}

	/// <summary>
	/// Only an item id of 0, after narrowing to int, sends the BUY_ENERGY message; other ids do
	/// nothing.
	/// </summary>
	public virtual  void  costDiamond(StoreItemVo p_storeItem)
	{
		long itemId = p_storeItem.storeItemId;
		if ((int)itemId == 0)
		{
			m_game.handleMessage(0, GameState.BUY_ENERGY);
		}
	}

	private void showLoadingSpinner()
	{
		UILayer ui = m_game.getUI();
		m_loadScreen = new LoadingScreen();
		ui.overLayer.addElement(m_loadScreen);
	}

	private void closeLoadingSpinner()
	{
		if (null != m_loadScreen)
		{
			m_loadScreen.dispose();
		}
		if (null != m_callback)
		{
			m_callback.Call(new object[0]);
		}
		dispose();
	}

	public virtual void dispose()
	{
		if (null != m_loadScreen)
		{
			m_loadScreen.dispose();
		}
		m_callback = null;
		m_game = null;
		m_loadScreen = null;
	}
}
