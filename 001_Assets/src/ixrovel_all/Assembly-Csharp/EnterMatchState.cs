/*
 * Game state that shows the match UI and overlay 63, then loads one team's 3D scene. Once the
 * chunk loader finishes, it sends a start message chosen by match type instead of calling
 * changeState itself.
 */
using System;

[Serializable]
public class EnterMatchState : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		GameMain game = p_gameController.game;
		UILayer uI = game.getUI();
		uI.fadeInMatchUI();
		uI.showScreenOver(63);
		uI.resetAlpha();
		Match match = game.getMatch();
		PvpMatchStats matchStats = PvpProxy.matchStats;
		// PvP and club PvP both load the human team. A league match loads the human team at home
		// and the AI team away.
		if (match.isPvp)
		{
			Models team = match.humanTeam;
			game.getRoot3D().load3D(team);
		}
		else if (match.isClubPvp)
		{
			Models team2 = match.humanTeam;
			game.getRoot3D().load3D(team2);
		}
		else
		{
			Models team3 = (((User)game.user).currentLeagueInfo.homeMatch ? match.humanTeam : match.aiTeam);
			game.getRoot3D().load3D(team3);
		}
	}

	public override void update(GameController p_gameController, int p_time)
	{
		Chunk3D.loading();
		// Returning early keeps this state polling the loader on later updates.
		if (!Chunk3D.completed())
		{
			return;
		}
		
		string text = p_gameController.takeState(GameState.ENTER_MATCH_STATE);
		// A registered successor only acts as a gate here. The state never switches to it, and the
		// start message sent below decides what comes next.
		if (null != text)
		{
			GameMain game = p_gameController.game;
			UILayer uI = game.getUI();

			if (game.getMatch().isPvp)
			{
				game.handleMessage(0, GameState.START_PVP);
			}
			else if (game.getMatch().isClubPvp)
			{
				game.handleMessage(0, GameState.CLUB_STARTMATCH);
			}
			else
			{
				game.handleMessage(0, GameState.START_MATCH);
			}
		}
	}
}
