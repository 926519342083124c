/*
 * Window base that, while its layout loads, appends a shared bottom bar and puts a shared
 * full-screen overlay first, then wires the return and close buttons. Static back-screen and
 * back-state values are handed once to the next instance that initialises and then cleared. A
 * caller therefore sets them just before creating the window. Return runs any return callback,
 * then goes to the saved screen or state, or to the stadium when neither is set and no callback
 * exists. Close runs its callback and then always goes to the stadium.
 */
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;
/// <summary>
/// Base class for a window that has a return/close button.
/// </summary>
[System.Serializable]
public class UIWindowWithBar : UIWindow
{
	// Static attributes
	public static int s_backScreenId;
	public static string s_backState;

	// Private attributes
	private float m_BGAlpha;
	private bool m_showPolish;

	/// <summary>
	/// When false, fromJSON does not add the shared bottom bar.
	/// </summary>
	protected bool m_doFromJson;
	protected bool m_clickScreenReturn;
	protected ICallable m_returnCallback;
	protected ICallable m_closeCallback;

    private int m_backScreenId;
    private string m_backState;
	private UIColorImage m_BGColor;
	private UIButton m_overLayer;
	private UIButton m_returnBtn;
	private UIButton m_closeBtn;
	protected GameMain m_game;

	// Constructor
	public UIWindowWithBar (GameMain p_game) : base()
	{
		m_BGAlpha = 0.4f;
		m_showPolish = true;
		m_doFromJson = true;
		m_game = p_game;
	}

	// Init
	protected virtual void _init ()
	{
		m_returnBtn = this.getView( "returnBtn" ) as UIButton;
		m_closeBtn = this.getView( "closeBtn" ) as UIButton;
		m_overLayer = this.getView( "screenBG" ) as UIButton;
		m_BGColor = this.getView( "BGColor" ) as UIColorImage;
		if( null != m_overLayer )
			m_overLayer.visible = m_showPolish;
		if( null != m_BGColor )
			m_BGColor.alpha = m_BGAlpha;
		if( null != m_overLayer )
			m_overLayer.addClickCallback( new ButtonCallable(doNothing) );

        // A screen id takes precedence over a state. Only the value that is used is cleared, so a
        // state set alongside a screen id waits for a later window.
        if (s_backScreenId != 0)
        {
            m_backScreenId = s_backScreenId;
            s_backScreenId = 0;
        }
        else if (s_backState != string.Empty && s_backState != null)
        {
            m_backState = s_backState;
            s_backState = string.Empty;
        }

		m_returnBtn.addClickCallback( new ButtonCallable(clickReturn) );
		m_closeBtn.addClickCallback( new ButtonCallable(clickClose) );
	}

	// Invoked when configuring the ui to be displayed.
	public override void fromJSON (Hashtable p_obj, bool p_isChild)
	{
		ArrayList children = p_obj[ "children" ] as ArrayList;
		if( m_doFromJson )
		{
			Hashtable bar = UIContainer.loadFile( "UIData/CommonBottomBar" );
			if( false == children.Contains( bar ) )
				children.Add( bar );
		}
		if( m_showPolish )
		{
			Hashtable overlay = UIContainer.loadFile( "UIData/CommonOverLayer" );
			if( false == children.Contains( overlay ) )
				children.Insert( 0, overlay );
		}

		base.fromJSON( p_obj, p_isChild );
		// _init runs after the base builds the views because it finds them by name. returnBtn and
		// closeBtn must exist in the layout.
		_init();
	}

	// Blocks the screen clicks
	public virtual void doNothing ( UIButton p_button )
	{
		// With clickScreenReturn set, tapping the overlay acts like the return button. Otherwise
		// the tap is swallowed.
		if( m_clickScreenReturn )
			clickReturn( p_button );
	}

	// Adds a return callback
	public virtual void addReturnCallback( ICallable p_function )
	{
		m_returnCallback = p_function;
	}

	// Adds a close callback
	public virtual void addCloseCallback( ICallable p_function )
	{
		m_closeCallback = p_function;
	}

	// Disposes the things
	public override void dispose ()
	{
		base.dispose( true, true );

		m_game = null;
		m_returnCallback = null;
		m_closeCallback = null;
		m_returnBtn = null;
		m_closeBtn = null;
		m_overLayer = null;
		m_BGColor = null;
	}

	// Invoked when clickReturn
	private void clickReturn ( UIButton p_button )
	{
		// The UI layer is fetched first because dispose clears m_game before showScreen runs.
		UILayer ui = m_game.getUI();
		ICallable callback = m_returnCallback;

		if( null != callback )
			callback.Call( new object[]{ p_button } );

        // With a return callback but no saved target, the window stays open and nothing else
        // happens.
        if (m_backScreenId != 0 )
        {
			this.dispose();
            ui.showScreen(m_backScreenId);
        }
        else if (m_backState != string.Empty && m_backState != null)
        {
			// The message goes out before dispose, which nulls m_game.
			m_game.handleMessage( 0, m_backState );
			this.dispose();
        }
        else if (callback == null)
            toLanding();
	}

	// Invoked when clickClose
	private void clickClose ( UIButton p_button )
	{
		if( null != m_closeCallback )
			m_closeCallback.Call( new object[]{ p_button } );
		toLanding();
	}

	// Invoked when returning to the stadium
	protected virtual void toLanding ()
	{
		m_game.handleMessage( 0, GameState.GOTO_STADIUM );
		this.dispose();
	}
	
	// Returns/Sets the show polishing state
	public virtual bool showPolish
	{
		get
		{
			return m_showPolish;
		}
		set
		{
			// Set before the layout loads, the flag decides in fromJSON whether the overlay is
			// added. Set afterwards, it only toggles the overlay's visibility.
			m_showPolish = value;
			m_overLayer = this.getView( "screenBG" ) as UIButton;
			m_BGColor = this.getView( "BGColor" ) as UIColorImage;
			if( null != m_overLayer )
				m_overLayer.visible = m_showPolish;
			if( null != m_BGColor )
				m_BGColor.alpha = m_BGAlpha;
		}
	}
	
	// Returns/Sets the bg alpha
	public virtual float BGAlpha
	{
		get
		{
			return m_BGAlpha;
		}
		set
		{
			m_BGAlpha = value;
			if( null != m_BGColor )
				m_BGColor.alpha = m_BGAlpha;
		}
	}
	
	// Shows the given message
	public virtual void showMessage ( string message )
	{
		( this.getView( "messageLabel" ) as UILabel ).text = message;
	}
	
	// Sets whether clicking the screen returns
	public virtual object clickScreenReturn
	{
		set
		{
			m_clickScreenReturn = (bool) value;
		}
	}
}
