using Boo.Lang;
using UnityScript.Lang;
/// <summary>
/// Match hud. This class cannot be instanced and must be used as its base.
/// </summary>
[System.Serializable]
public class MatchHUD : UIWindow
{
	// Private attributes
	private bool m_hudHidden;
	
	// Constructor
	public MatchHUD (bool p_boolean)
	{
		
	}

	// Hides the hud
	public virtual void hide ()
	{
		// Only records the state; subclasses add the motion and call base to keep hudHidden
		// accurate.
		m_hudHidden = true;
	}

	// Unhides the hud
	public virtual void unhide ()
	{
		m_hudHidden = false;
	}
	
	// Returns the hudHidden attribute
	public virtual bool hudHidden
	{
		get
		{
			return m_hudHidden;
		}
	}
}
