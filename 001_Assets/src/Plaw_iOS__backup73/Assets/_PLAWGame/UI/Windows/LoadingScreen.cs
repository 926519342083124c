/*
 * Match footer HUD that loads its layout in init and, each update, shows the home team's current
 * play in lower case. For users at level 10 or above, it maps an aggression slider to the human
 * team's aggressiveness. hide and unhide slide it down to the simulated screen height or back to
 * zero.
 */
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// A match footer.
/// </summary>
[System.Serializable]
public class MatchFooter : MatchHUD
{
	// Private attributes
	private GameMain m_game;
	private UILabel m_playCaption;
	private UILabel m_playInfo;
	private bool m_isOffense;
	
	// Constructor
	public MatchFooter ( GameMain p_game ) : base(true)
	{
		m_game = p_game;
	}
	
	// Init
	public override void init()
	{
		this.parseFile( "UIData/MatchFooter" );
		
		base.init();
		_setup();

		// The fixed horizontal offset is added after setup, and refreshPosition then applies it.
		this.x += UIElement.s_fixedX/UIElement.s_screenXFactor;

		this.refreshPosition();
		this.name = "matchFoot";
	}
	
	// Setups the footer
	private void _setup ()
	{
		UIContainer bar = this.getView( "background" ) as UIContainer;
		UISliderBar metter = this.getView( "metterBackground" ) as UISliderBar;
		if( m_game.user.level >= 10 )
		{
			metter.addSnapCallback( new ActionCallable<UISliderBar>(changeAggression) );
			// The callback is added before the snap, so snapping to point 1 can already report
			// index 1, which maps to aggressiveness 3.
			metter.snapToDrawPoint( 1 );
		}
		else
			metter.visible = false;

		bar.resetDock();

		if( TutorialController.isStatus(Tutorial.FirstMatch) )
			bar.visible = false;
	}
	
	// Updates
	public override void update ()
	{
		base.update();

		if( null != m_playCaption )
			m_playCaption.text = getPlayInfo();
	}
	
	// Disposes
	public override void dispose ()
	{
		base.dispose();
		m_game = null;
		m_playCaption = null;
		m_playInfo = null;
	}
	
	// Returns the play info calling play maker
	private string getPlayInfo ()
	{
		string play = m_game.getMatch().homeTeam.currentPlay();
		// A play given as the literal text "null" is shown as empty.
		return ( "null" == play ) ? string.Empty : play.ToLower();
	}

	// Changes the aggression
	private void changeAggression ( UISliderBar p_slider )
	{
		Team team = m_game.getMatch().humanTeam;
		int val = 0;
		// Indexes 0, 1 and 2 give 1, 3 and 5; any other index leaves 0.
		switch( p_slider.currIndex )
		{
		case 0:
			val = 1;
			break;
		case 1:
			val = 3;
			break;
		case 2:
			val = 5;
			break;
		}

		team.aggressiveness = val;
	}

	// Hides the button
	public override void hide ()
	{
		base.hide ();
		
		this.tweenTo( 0.5f, 0,
		             new Hash[] {
			new Hash()
			{
				{ "target", TargetVar.Y },
				{ "value", UIElement.s_simulatedScreenHeight }
			}
		}, null );
	}

	// Unhides the button
	public override void unhide ()
	{
		base.unhide ();
		
		this.tweenTo( 0.5f, 0,
		             new Hash[] {
			new Hash()
			{
				{ "target", TargetVar.Y },
				{ "value", 0 }
			}
		}, null, TweenTypes.linear );
	}
}
