/*
 * Match HUD control that lets the player spend a boost and shows when boosting is available. Each
 * update reads the match time bar: while the bar is full the button is disabled. Once the bar
 * drains, the button is activated, and urgently when home minus away points is two or less and the
 * clock's simulated minutes are five or fewer, which starts a star animation. A press spends a
 * boost locally and sends a server request. Any tracked request at status 2 pauses the match until
 * none is, and requests at status 1 are dropped.
 */
using Boo.Lang;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// BoostButton.
/// </summary>
[System.Serializable]
public class BoostButton : MatchHUD
{
	// Private attributes
	private GameMain m_game;
	private UIButton m_boostButton;
	private Match m_match;
	private bool m_bulletTime;
	private List<HttpRequest> m_calls;
	private bool m_pausedMatch;

	private UIPageTable m_stars;
	private Array m_visibleStars;
	private bool m_urgent;
	private bool m_active;

	private int m_lastBoosts;
	private bool progressing;
	
	// Constructor
	public BoostButton (GameMain p_game) : base(true)
	{
		m_game = p_game;
		m_match = m_game.getMatch();
		m_pausedMatch = false;
		this.parseFile( "UIData/BoostButton" );
		m_visibleStars = new Array();
		this.name = "boostButtonRoot";
		m_calls = new List<HttpRequest>();
		_init();
	}
	
	// Do init
	private void _init ()
	{
		m_boostButton = this.getView( "boostButton" ) as UIButton;
		m_stars = this.getView( "pageStars" ) as UIPageTable;
		// flashStars ignores each entry's value and uses only its index to find the matching star
		// view.
		m_stars.data = new int[]{1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1};
		m_stars.callback = new CallableAction(flashStars);

		m_lastBoosts = m_game.user.boosts;

		// A negative level hides the button, caption, stars and count label and adds no click
		// handler. update also returns early in that case.
		if( m_game.user.level < 0 )
		{
			m_boostButton.visible = false;
			( this.getView("captionBoost") as UILabel ).text = string.Empty;
			m_stars.visible = false;

			( this.getView("boostsLabel") as UIContainer ).visible = false;
		}
		else
		{
			m_boostButton.addClickCallback( new ButtonCallable(boostAll) );
			( this.getView("captionBoost") as UILabel ).text = "x " + m_game.user.boosts;
		}

		if( TutorialController.isStatus(Tutorial.FirstMatch) )
			m_boostButton.enabled = false;
	}
	
	// Updates
	public override void update ()
	{
		base.update();
		if( m_game.user.level < 0 )
			return;
		
		m_bulletTime = ( ( m_match.timeBar.fillPercent() < 1.0f ) || m_game.getMatch().isSingleTraining() );
		if( m_lastBoosts != m_game.user.boosts ) 
		{
			( this.getView("captionBoost") as UILabel ).text = "x " + m_game.user.boosts;
			m_lastBoosts = m_game.user.boosts;
		}

		// Calculate quarter remaining
		if( false == m_match.isSingleTraining() )
		{
			if( false == m_bulletTime )
			{
				// With a full bar both flags become false and the button is disabled, so the next
				// drain runs the activation choice again.
				m_active = m_urgent = m_bulletTime;
				m_boostButton.enabled = m_bulletTime;
			}
			else if( false == m_active && m_game.user.level >= 0 )
			{
				Clock clock = m_game.getMatch().gameClock;

				int m = clock.minutesSim;
				int diff = m_match.homeTeam.statistics.points - m_match.awayTeam.statistics.points;
				// The difference is home minus away, so trailing also qualifies. At 70–72 the diff
				// is -2, which with m at 4 picks urgent. At 80–72 the diff is 8, which picks plain
				// activate.
				if( diff <= 2 && m <= 5 )
					activateUrgent();
				else
					activate();
			}
		}
		else
			m_boostButton.enabled = true;

		// This check comes last so the tutorial's flag overrides any enabled state set above.
		if( TutorialController.isStatus( Tutorial.FirstMatch ) )
			m_boostButton.enabled = TutorialController.boostEnable;

		handleErrors();
	}
	
	// STARS


	// Performs some action with the given param
	private void flashStars ( object p_data, int p_index )
	{
		UIImage view = this.m_stars.getView( "star." + p_index ) as UIImage;
		view.alpha = 0;
		if( m_urgent )
		{
			// In urgent state the star goes back to its draw point and waits a random 0 to 1.5
			// seconds in a zero-length tween before tweenStar makes it rise. Otherwise it stays at
			// alpha 0.
			UnityEngine.Vector2 pos = (UnityEngine.Vector2) this.m_stars.drawPoints[p_index];
			view.x = pos.x;
			view.y = pos.y;
			view.wipeTweens();
			float time = UnityEngine.Random.value*1.5f;
			view.tweenTo( 0, time, new object[0], new ActionCallable<UIContainer>(this.tweenStar), TweenTypes.linear );
		}
	}

	// Tweens the star
	private void tweenStar ( UIContainer p_container )
	{
		p_container.alpha = 1;
		p_container.tweenTo( 0.65f, 0,
		                    new Hash[] {
			new Hash()
			{
				{ "target", TargetVar.alpha },
				{ "value", 0.0f }
			},
			new Hash()
			{
				{ "target", TargetVar.Y },
				{ "value", p_container.y - p_container.height*2.5f }
			}
		}, new ActionCallable<UIContainer>(this.removeFromVisible), TweenTypes.linear );
		// The star is tracked until its fade ends so removeFromVisible knows when the last one has
		// finished.
		m_visibleStars.push( p_container );
	}

	// Removes from visibility
	private void removeFromVisible ( UIContainer p_container )
	{
		m_visibleStars.Remove( p_container );
		// When the last star finishes and urgent is still set, the table is drawn again. The stars
		// keep cycling until activate or a full bar clears urgent.
		if( m_visibleStars.length == 0 && m_urgent )
			m_stars.draw();
	}

	// Handles pending errors after a time
	private void handleErrors ()
	{
		int no;
		HttpRequest call = null;
		bool ok = false;
		for( no = 0; no < m_calls.Count; no++)
		{
			call = m_calls[no] as HttpRequest;
			// Any call at status 2 pauses the match each update. The flag lets the resume below
			// fire once no call is at status 2.
			if( call.status == 2 )
			{
				m_game.handleMessage( 0, GameState.PAUSE_MATCH_STATE );
				m_pausedMatch = true;
				ok = true;
				break;
			}
		}

		if( m_pausedMatch && false == ok )
		{
			m_game.handleMessage( 0, GameState.IN_MATCH_STATE );
			m_pausedMatch = false;
		}

		// The index steps back after RemoveAt so the element that moved into this slot is still
		// checked.
		for( no = 0; no < m_calls.Count; no++)
		{
			call = m_calls[no] as HttpRequest;
			if( call.status == 1 )
			{
				m_calls.RemoveAt( no );
				no--;
			}
		}
	}

	public virtual void boostAll( UIButton p_button )
	{
		// progressing blocks a second press while a request is pending. Each branch that sends
		// nothing clears it at once, and confirmUseBoost clears it otherwise.
		if(progressing)
			return;
		progressing = true;
		Match match = m_game.getMatch();
		bool isBoostMaxed = match.isBoostMaxed();

		if( isBoostMaxed )
		{

			p_button.enabled = false;
			progressing = false;
		}
		else if( m_game.user.boosts <= 0 && m_game.user.level >= 0 && TutorialController.isStatus( Tutorial.None ) )
		{
			m_game.handleMessage( 0, GameState.MATCH_BUY_BOOSTS );
			progressing = false;
		}
		else if( m_game.user.boosts > 0 && !isBoostMaxed )
		{
			
			if( TutorialController.isStatus(Tutorial.FirstMatch) && TutorialController.shoot )
				m_game.handleMessage( 0, GameState.IN_MATCH_STATE );

			if(false == match.isSingleTraining())
				match.timeBar.reset( true );
			match.useBoost();

			// The count and caption drop before the server replies. confirmUseBoost may replace
			// the count later through parseBoosts.
			m_game.user.boosts--;
			( this.getView("captionBoost") as UILabel ).text = "x " + m_game.user.boosts;

			Hashtable parameters = new Hashtable();
			parameters[ "userId" ] = m_game.user.userId;
			parameters[ "boosts" ] = 1;
			m_calls.Add( ServiceLayer.getService().useBoost( parameters, new StringCallback(confirmUseBoost) ) );
		}
		else
			progressing = false;
	}

	// ServerCallBack
	private void confirmUseBoost( string jsonCode )
	{
		Hashtable results = MiniJSON.MiniJSON.jsonDecode( jsonCode ) as Hashtable;
		Hashtable jsonObj = results[ "jsonResponse" ] as Hashtable;
		Hashtable response = jsonObj[ "response" ] as Hashtable;
		// Boosts are read again from the response only on success. The tutorial step and the
		// progressing reset run whatever the status.
		int status = UnityBuiltins.parseInt( jsonObj[ "statusCode" ].ToString() );
		if( status == ServiceLayer.SERVER_SUCCESS )
		{
			User user = m_game.user;
			user.parseBoosts( response );
		}

		if( TutorialController.isStatus(Tutorial.FirstMatch) && TutorialController.shoot )
		{
			m_game.handleMessage( 0, GameState.PAUSE_MATCH_STATE );
			if( m_game.user.boosts == 0 )
				( (FirstMatchTutorialScene) TutorialController.getScene() ).boostCallback();
		}
		progressing = false;
	}
	
	// Sets the active state
	public virtual void activate()
	{
		m_boostButton.enabled = true;
		m_active = true;
		m_urgent = false;
	}
	
	// Sets the urgent state
	public virtual void activateUrgent()
	{
		m_boostButton.enabled = true;
		m_active = true;
		m_urgent = true;
		m_stars.draw();
	}

	// Hides the button
	public override void hide ()
	{
		base.hide();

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

	// Disposes
	public override void dispose ()
	{
		base.dispose( true, true );
	}
	
	// Returns the button
	public virtual UIButton button
	{
		get
		{
			return m_boostButton;
		}
	}
}
