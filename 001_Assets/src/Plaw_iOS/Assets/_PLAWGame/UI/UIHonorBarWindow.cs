/// <summary>
/// Base class for a window with the honor bar (the PVP screens).
/// </summary>
[System.Serializable]
public class UIHonorBarWindow : UIWindowWithBar
{
	// Constructor
	public UIHonorBarWindow (c p_game) : base(p_game)
	{
	}
}
