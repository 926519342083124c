/// <summary>
/// A UIContainer that passes its init flag straight to the base.
/// </summary>
[System.Serializable]
public class VisualButton : UIContainer
{
	public VisualButton(bool p_init) : base(p_init)
	{
	}
}
