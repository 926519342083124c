/*
 * Game state that hides the match UI, shows screen 28, starts unloading the 3D scene and stops the
 * music. It then polls the chunk unloader until it completes.
 */
using System;

[Serializable]
public class Unload3DState : GameState
{
	public override void enter( GameController p_gameController )
	{
		base.enter( p_gameController );
		GameMain game = p_gameController.game;
		UILayer uI = game.getUI();
		uI.fadeOutMatchUI();
		uI.showScreen( 28 );
		game.getRoot3D().unload3D();
		SoundManager.getInstance().stopMusic();
		return;
	}

	public override void update( GameController p_gameController, int p_time )
	{
		// The unloader is driven on every update, and the state changes only after completion and
		// a non-null successor.
		Chunk3D.unloading();
		if ( Chunk3D.completed() )
		{
			string state = p_gameController.takeState( GameState.UNLOAD3D_STATE );
			if ( null != state )
			{
				p_gameController.changeState( state );
			}
		}
		return;
	}
}
