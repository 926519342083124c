/*
 * On entry, shows an error popup whose text begins with the game's stored error, followed by a
 * note that assets could not be downloaded and a request to restart. Updating and leaving only
 * defer to the base state.
 */
using UnityEngine;

[System.Serializable]
public class ErrorState : GameState
{
	public ErrorState()
	{
		
	}
	
	public override void enter (GameController p_gameController)
  {
  	base.enter(p_gameController);
  	
  	Game game = null;
  	UILayer ui = null;
  	string title = null;
  	string info = null;
  	
  	game = p_gameController.game;
  	ui = game.getUI();
  	title = "An Error Has Occurred";
  	info = game.error + "\n" + "Unable to download assets. \n" + "Please restart and try again.";
  	ui.addErrorPopup(title, info);
  }
  
  public override void update(GameController p_gameController, int p_time)
  {
  	base.update(p_gameController, p_time);
  }
  
  public override void exit(GameController p_gameController)
  {
  	base.exit(p_gameController);
  }
}
