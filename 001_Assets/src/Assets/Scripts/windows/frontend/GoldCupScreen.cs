/*
 * Window that loads the gold cup layout with showPolish off; its local setup does nothing further.
 */
using System;

[Serializable]
public class GoldCupScreen : UIWindowWithBar
{
	public GoldCupScreen(GameMain p_game) : base( p_game )
	{
		showPolish = false;

		parseFile( "UIData/GoldCupScreen" );
		name = "GoldCupScreen";

		_setupLocal();
	}

	private void _setupLocal()
	{

	}
}
