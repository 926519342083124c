/// <summary>
/// A bar window that adds nothing to UIWindowWithBar.
/// </summary>
[System.Serializable]
public class UIHonorBarWindow : UIWindowWithBar
{
	// Constructor
	public UIHonorBarWindow (GameMain p_game) : base(p_game)
	{
	}
}
