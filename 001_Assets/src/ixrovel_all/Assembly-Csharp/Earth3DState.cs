/*
 * Game state that loads the 3D scene for one team on entry. On each update it drives the chunk
 * loader until loading completes, then moves on.
 */
using System;

[Serializable]
public class Earth3DState : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		GameMain game = p_gameController.game;
		UILayer uI = game.getUI();
		Match match = game.getMatch();
		PvpMatchStats matchStats = PvpProxy.matchStats;
		if (match.isPvp)
		{
			Models team = match.humanTeam;
			game.getRoot3D().load3D(team);
		}
		else
		{
			// Outside PvP the team follows the league info: the human team for a home match, the
			// AI team otherwise.
			Models team2 = (((User)game.user).currentLeagueInfo.homeMatch ? match.humanTeam : match.aiTeam);
			game.getRoot3D().load3D(team2);
		}
	}
	public override void update(GameController p_gameController, int p_time)
	{
		Chunk3D.loading();
		if (Chunk3D.completed())
		{
			// The successor is looked up under ENTER_MATCH_STATE, not under a key of this state's
			// own.
			string text = p_gameController.takeState(GameState.ENTER_MATCH_STATE);
			if (null != text)
			{
				GameMain game = p_gameController.game;
				UILayer uI = game.getUI();
				p_gameController.changeState(text);
			}
		}
	}
}
