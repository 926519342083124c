/// <summary>
/// Loads the AboutUsPanel layout and names the container, adding no behaviour of its own.
/// </summary>
[System.Serializable]
public class AboutUsPanel : UIContainer
{
	private GameMain m_game;

	public AboutUsPanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		this.parseFile( "UIData/AboutUsPanel" );
		this.name = "aboutUsPanel";
		this.setupLocal();
	}

	private void setupLocal()
	{
	}
}
