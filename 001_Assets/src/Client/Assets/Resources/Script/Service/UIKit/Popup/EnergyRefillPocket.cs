/*
 * Energy-refill popup that shows how many clocks the user holds and uses one to add energy when
 * the result stays under the cap; with no clocks it falls back to the inherited purchase flow, and
 * it can also send the player to the store. Button callbacks wired in the constructor lead to
 * refillEnergy, toStore and onDone. A completed purchase returns through parseResponse, which
 * reloads the clock count and refreshes the label and the refill button.
 */
using System;
using System.Collections;

[Serializable]
public class EnergyRefillPopup : InlinePurchaseScreen
{
	
	public EnergyRefillPopup( GameMain p_game ) : base( p_game )
	{
		parseFile("UIData/EnergyRefillPopup");
		name = "energyRefillRoot";
		
		_setupLocal();
		_addListener();
		fadeIn();
		
		// Store item id read by the inherited purchase flow; it is set after the UI is built.
		m_storeItemId = 8;
	}
	
	private void _setupLocal()
	{
		( getView( "clocksNum"  ) as UILabel 	).text = "x"+ m_game.user.clockResets;
	}
	
	private void _addListener()
	{
		UIButton _background = getView( "background" ) as UIButton;
		// Backdrop clicks go to an empty handler with the sound cleared, so tapping outside the
		// panel does nothing.
		_background.addClickCallback(new CallbackAdapter(p_args => { doNothing( p_args[0] as UIButton ); return null; }));
		_background.sound = null;
			
		UIButton _storeButton	= getView( "storeButton"  	) as UIButton; 
		UIButton _refillButton	= getView( "refillButton"  	) as UIButton; 
		UIButton _closeButton	= getView( "doneButton"   	) as UIButton;
		
		_storeButton.addClickCallback(new CallbackAdapter(p_args => { toStore( p_args[0] as UIButton ); return null; }));
		_refillButton.addClickCallback(new CallbackAdapter(p_args => { refillEnergy( p_args[0] as UIButton ); return null; }));
		_closeButton.addClickCallback(new CallbackAdapter(p_args => { onDone( p_args[0] as UIButton ); return null; }));
	}
	
	private void toStore( UIButton p_button )
	{
		// Category 11 is left in the shared apiData before the state change to the store.
		BaseService.apiData["storeCategory"] = 11;
		m_game.handleMessage(0,GameState.GOTO_STORE);//goto storeScreen
		onDone( p_button );//dispose self
	}
	
	private void refillEnergy( UIButton p_button )
	{
		int clocksAvailable = m_game.user.clockResets;
		if ( 0 < clocksAvailable  ){//have temp clocks left
			// Refill is refused when it would overshoot the cap: with 8 current, 5 recovered and a
			// max of 10, 13 > 10 disables the button. Landing exactly on the cap is allowed.
			if((m_game.user.currEnergy + GameSettings.RECOVER_ENERGY) > m_game.user.maxEnergy )
			{//can not refill
				( getView("refillButton") as UIButton).enabled = false;// block button
			}
			else
			{
				m_game.handleMessage(0,GameState.ADD_ENERGY);//no purchase needed
			}
		}
		else{//no temp clocks
			buyClocks( p_button );//clicking means purchase clocks
		}
	}
	
	private void buyClocks( UIButton p_button )
	{
		purchase( p_button );
	}
	
	private void onDone( UIButton p_button )
	{
		fadeOut(new CallbackAdapter(p_args => { dispose(); return null; }));
	}
	
	protected override void parseResponse( Hashtable p_hash ){
		base.parseResponse(p_hash);
		m_game.user.parseClockResets(p_hash);
		
		refreshNumbers();
	}
	
	public virtual void refreshNumbers()
	{
		( getView( "clocksNum"  ) as UILabel 	).text = "x"+ m_game.user.clockResets;
		
		// This only disables the button; nothing here enables it again once energy drops.
		if((m_game.user.currEnergy + GameSettings.RECOVER_ENERGY) > m_game.user.maxEnergy )
		{//can not refill
			( getView("refillButton") as UIButton).enabled = false;
		}
	}
	
	private void doNothing( UIButton p_button )
	{
	}
	
	public override void dispose(){
		base.dispose();
	}
}
