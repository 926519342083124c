/*
 * Wires a match-selection screen. The first slot sends the player to PvP search, through either
 * pvpBtn or match1 depending on the user's pvpGroup. The second slot goes to the world map and the
 * third to the championship screen.
 */
using System;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class TimeLimitScreen : UIWindowWithBar
{
	public TimeLimitScreen(Game p_game)
		: base(p_game)
	{
		parseFile("UIData/TimeLimitScreen");
		name = "timeLimitScreen";
		_setupLocal();
	}

	private void _setupLocal()
	{
		UIButton matchButton = getView("match1") as UIButton;
		UIButton uIButton = getView("pvpBtn") as UIButton;
		// With a PvP group above 0, the dedicated PvP button replaces match1; its callbacks are
		// wiped first so toPvp is its only click handler.
		if (m_game.user.pvpGroup > 0)
		{
			((UIContainer)matchButton).visible = false;
			((UIContainer)uIButton).visible = true;
			uIButton.wipeCallbacks();
			uIButton.addClickCallback(new ActionCallback(toPvp));
		}
		else
		{
			((UIContainer)matchButton).visible = true;
			matchButton.addClickCallback(new ActionCallback(toPvp));
			((UIContainer)uIButton).visible = false;
		}
		UIButton uIButton2 = getView("match2") as UIButton;
		uIButton2.addClickCallback(new ActionCallback(toLeague));
		UIButton uIButton3 = getView("match3") as UIButton;
		uIButton3.addClickCallback(new ActionCallback(toChampionship));
	}

	private void toChampionship()
	{
		m_game.handleMessage(0, GameState.SCREEN_CHAMPIONSHIP);
	}

	private void toPvp()
	{
		m_game.handleMessage(0, GameState.GOTO_PVP_SEARCH);
	}

	private void toLeague()
	{
		m_game.handleMessage(0, GameState.GOTO_WORLDMAP);
	}
}
