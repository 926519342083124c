/*
 * Loading window built from the "UIData/LoadingScreen" layout and shifted right by the fixed
 * horizontal offset in layout units. preventClick lets its background button take taps silently.
 */
using Boo.Lang;
using UnityScript.Lang;
using UnityEngine;
/// <summary>
/// Loading window.
/// </summary>
[System.Serializable]
public class LoadingScreen : UIWindow
{
	// Attributes
	private float m_time;

	// Constructor
	public LoadingScreen ()
	{
		this.parseFile( "UIData/LoadingScreen" );
		this.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
	}

	// Constructor
	public LoadingScreen ( GameMain p_game ) : this()
	{
		
	}

	// Updates 
	public override void update ()
	{
		base.update();
	}
	
	// Disposes 
	public override void dispose ()
	{
		base.dispose( false );
	}

	public virtual void preventClick( bool p_bool )
	{
		// Clearing the sound and adding a no-op callback make taps on the background do nothing
		// audible.
		UIButton back = this.getView( "background" ) as UIButton;
		back.sound = null;
		back.addClickCallback( new ButtonCallable(doNothing) );
	}

	private void doNothing( UIButton p_button )
	{
	}
}
