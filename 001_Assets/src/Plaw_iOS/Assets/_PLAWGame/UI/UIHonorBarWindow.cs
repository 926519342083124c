[System.Serializable]
public class UIHonorBarWindow : UIWindowWithBar
{
	// Constructor
	public UIHonorBarWindow (c p_game) : base(p_game)
	{
	}
}
