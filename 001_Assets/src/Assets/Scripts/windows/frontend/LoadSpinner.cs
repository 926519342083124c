/*
 * Bare window that only loads the LoadSpinner layout and names itself.
 */
using System;

[Serializable]
public class LoadSpinner : UIWindow
{
	public LoadSpinner(GameMain p_game)
	{
		parseFile("UIData/LoadSpinner");
		name = "LoadSpinner";
	}
}
