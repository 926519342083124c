/// <summary>
/// A container that shows a button's art without being one (layout type "visualbutton").
/// </summary>
[System.Serializable]
public class VisualButton : UIContainer
{
	public VisualButton(bool p_init) : base(p_init)
	{
	}
}
