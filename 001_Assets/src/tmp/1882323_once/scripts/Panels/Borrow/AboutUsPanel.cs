[System.Serializable]
public class AboutUsPanel : UIContainer
{
	private c m_game;

	public AboutUsPanel( c p_game ) : base( true )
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
