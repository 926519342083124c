/*
 * Panel with two buttons that open the strategy page and the help page, whose addresses come from
 * GameServerPath, through Application.OpenURL. Listeners are attached in the constructor after
 * setupLocal has looked up the buttons. _addListener and both handlers are virtual, so subclasses
 * can replace them.
 */
using UnityEngine;

[System.Serializable]
public class StrategyPanel : UIContainer
{
	private UIButton m_strategyBtn;
	private UIButton m_helpBtn;
	private GameMain m_game;

	public StrategyPanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		this.parseFile( "UIData/StrategyPanel" );
		this.name = "StrategyPanel";
		this.setupLocal();
		_addListener();
	}

	private void setupLocal()
	{
		m_strategyBtn = this.getView( "strategyBtn" ) as UIButton;
		m_helpBtn = this.getView( "helpBtn" ) as UIButton;
	}

	protected virtual void _addListener()
	{
		m_strategyBtn.addClickCallback( new CallableDelegate( new System.Action<UIButton>( openStrategy ) ) );
		m_helpBtn.addClickCallback( new CallableDelegate( new System.Action<UIButton>( openHelp ) ) );
	}

	protected virtual void openStrategy( UIButton p_button )
	{
		Application.OpenURL(GameServerPath.STRATEGY);
	}

	protected virtual void openHelp( UIButton p_button )
	{
		Application.OpenURL(GameServerPath.HELP);	
	}

	public override void dispose( bool p_bool )
	{
		base.dispose( p_bool );
	}
}
