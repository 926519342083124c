/// <summary>
/// The container of a user's card animation (layout type "usercardanimation").
/// </summary>
[System.Serializable]
public class UserCardAnimation : UIContainer
{
	public UserCardAnimation() : base(true)
	{
	}
}
