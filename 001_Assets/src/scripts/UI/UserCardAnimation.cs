/// <summary>
/// A UIContainer built with init true that adds nothing more.
/// </summary>
[System.Serializable]
public class UserCardAnimation : UIContainer
{
	public UserCardAnimation() : base(true)
	{
	}
}
