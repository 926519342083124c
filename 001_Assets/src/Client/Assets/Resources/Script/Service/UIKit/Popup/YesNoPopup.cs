/*
 * Message popup that shows the given text in ErrorMessage, fades in, and by default disposes
 * itself when the background is clicked.
 */
using System;
using UnityEngine;
					
[Serializable]
public class YesNoPopup : UIWindow 
{

	private GameMain m_game;
	private string m_errorMessage;
	
	public YesNoPopup( GameMain p_game, string p_errorMessage )
	{
		parseFile("UIData/YesNoPopup");
		
		m_game		= p_game;
		m_errorMessage 	= p_errorMessage;
		
		_setupLocal();
		
		fadeIn();
	}
	
	public override void update()
	{
		base.update();
	}
	
	///////////////////////////////////////////////////////////
	//	local
	///////////////////////////////////////////////////////////
	
	private void _setupLocal(){
		// Shifts the window by the fixed screen offset divided by the screen scale factor.
		x += s_fixedX / s_screenXFactor;
		
		( getView( "ErrorMessage" ) as UILabel ).text 	= m_errorMessage;

		
		(getView( "screenBackground" ) as UIButton).addClickCallback(new CallbackAdapter(p_args => { dispose(); return null; }));
	}
	
	
	/// <summary>
	/// The default dispose callback is wiped first, so only the passed function runs on background
	/// clicks, and it must close the popup itself if that is wanted.
	/// </summary>
	public virtual void addCloseFunction( Boo.Lang.ICallable p_function ){
		UIButton _background = getView( "screenBackground" ) as UIButton;
		_background.wipeCallbacks();
		_background.addClickCallback(p_function);
	}
	
	/////////////////////////////////////////////////////
	//	dispose
	////////////////////////////////////////////////////
	public override void dispose(){
		base.dispose(true,true);
		m_game 			= null;
		m_errorMessage 	= null;
	}
}
