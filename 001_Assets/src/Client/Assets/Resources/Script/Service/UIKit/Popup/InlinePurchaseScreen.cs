/*
 * Base for popups that sell one store item in place. The purchaseItem result is forwarded to the
 * server through buyItem, together with the user id and receipt. The JSON reply is decoded and
 * unwrapped down to jsonResponse.response.purchase. On the success status that inner table goes to
 * the subclass's parseResponse and the window disposes. showLoadingSpinner and closeLoadingSpinner
 * toggle m_canCall and the "purchase" button together, which blocks repeat calls while a request
 * is pending.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class InlinePurchaseScreen : UIWindow
{
	protected int m_storeItemId;
	protected GameMain m_game;
	protected bool m_canCall;
	protected LoadingScreen m_loadScreen;
	protected bool m_disposed;
	
	public InlinePurchaseScreen( GameMain p_game )
	{
		m_game = p_game;
		m_canCall = true;
	}
	
	protected virtual void purchase( UIButton p_button )
	{
		if( !m_canCall ) return;
	}
	
	private void onRealItemPurchased(){
		string l_itemId = "" + m_storeItemId;
		string l_userId = m_game.user.userId.ToString();
		
		ServiceLayer.getService().purchaseItem( l_itemId, new CallbackAdapter(p_args => {
			// Callback arguments are read by position: item id, success flag, receipt.
			onPurchaseFinished( p_args[0] as string, Convert.ToBoolean( p_args[1] ), p_args[2] as string );
			return null;
		}), l_userId );	
	}
	
	private void onPurchaseFinished( string itemId, bool isSuccess, string receipt ) {
		if(isSuccess == true) {
			Debug.Log(" ====================== Purchase finished ====================== ");	
			
			Hashtable @params = new Hashtable();
			@params["userId"] = m_game.user.userId.ToString();
			@params["storeItemId"] = itemId;
			@params["type"] = "server";
			@params["receipt"] = receipt;
			
			ServiceLayer.getService().buyItem( @params, new CallbackAdapter(p_args => { onCallFinishString( p_args[0] as string ); return null; }) );
			
		} else {
			Debug.Log(" ====================== Purchase failed ====================== ");
		}
		// Runs on success and failure alike, so purchasing is enabled again either way.
		closeLoadingSpinner();
	}
	
	protected virtual void onCallFinishString( string p_string )
	{
		Hashtable _hash = MiniJSON.MiniJSON.jsonDecode( p_string ) as Hashtable;
		onCallFinish( _hash );
	}
	
	private void onCallFinish( Hashtable p_hash )
	{
		//parse pocket
		Hashtable _jsonResponse = p_hash["jsonResponse"] as Hashtable;
		// If any level of the reply is missing, handling stops silently, with no parseResponse and
		// no dispose.
		if( _jsonResponse == null )return;
		
		Hashtable _hash = _jsonResponse["response"] as Hashtable;
		if( _hash == null )return;
		
		_hash = _hash["purchase" ] as Hashtable;
		if( _hash == null )return;
		
		//END parse pocket
		
		int _statusCode = int.Parse( _jsonResponse["statusCode"].ToString() ); 
		
		closeLoadingSpinner();
		// Any other status code only closes the spinner; the window stays open.
		if( _statusCode == ServiceLayer.SERVER_SUCCESS ) 
		{
			User _user = m_game.user;
			parseResponse( _hash );
			dispose();
		}
	}
	
	/// <summary>
	/// Hook for subclasses; it receives the inner purchase table, not the whole reply.
	/// </summary>
	protected virtual void parseResponse( Hashtable p_hash )
	{
	}
	
	protected virtual void showLoadingSpinner()
	{
		UILayer l_ui = m_game.getUI();
		m_loadScreen = new LoadingScreen();
		l_ui.overLayer.addElement( m_loadScreen );
	
		UIButton _purchaseButton = getView( "purchase" ) as UIButton;
		if( _purchaseButton != null  ) _purchaseButton.enabled = false;
		m_canCall = false;
	}
	
	protected virtual void closeLoadingSpinner()
	{
		if( m_loadScreen != null )
		{
			m_loadScreen.dispose();
			m_loadScreen = null;
		}
		
		UIButton _purchaseButton = getView( "purchase" ) as UIButton;
		if( _purchaseButton != null  ) _purchaseButton.enabled = true;
		m_canCall = true;
	}
	
	public override void dispose(){
		base.dispose();
		m_disposed = true;
		closeLoadingSpinner();
	}
}
