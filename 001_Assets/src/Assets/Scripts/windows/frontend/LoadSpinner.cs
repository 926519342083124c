using System;

[Serializable]
public class LoadSpinner : UIWindow
{
	public LoadSpinner(c p_game)
	{
		parseFile("UIData/LoadSpinner");
		name = "LoadSpinner";
	}
}
