/*
 * Shows the PVP hub: the player's group badge, group level, honor and search price, plus entries
 * to league, championship and time-limited modes. Players whose pvpGroup is 0 or less see a
 * waiting panel and verify button instead of the group controls. The group action button checks
 * coins and energy before asking the game to move to the PVP start screen, and update starts the
 * PVP tutorial step once per screen.
 */
using UnityEngine;

[System.Serializable]
public class PVPScreen : UIHonorBarWindow
{
	/// <summary>
	/// Search cost per PVP group, indexed by pvpGroup - 1: group 1 costs 100 and group 3 costs 200.
	/// The 12 entries cover groups 1 to 12.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array SEARCH_EXPENSE = new int[]{ 100, 180, 200, 280, 300, 320, 380, 400, 420, 480, 500, 520 };
	/// <summary>
	/// Set once the tutorial has been run, so update calls TutorialController.run only once per
	/// screen instance.
	/// </summary>
	private bool m_fte = false;
	public PVPScreen(GameMain p_game) : base( p_game )	{
		this.parseFile( "UIData/PVPScreen" );
		this.name = "pvpScreen";
		_setupLocal();
	}
	
	public override void  update()  {
		base.update();
		
		if(!m_fte && TutorialController.isStatus(Tutorial.EnterPvpGroup))
		{
			m_fte = true;
			TutorialController.run();
		}
	}
	
	private void  _setupLocal()  {
		UIImage groupBg = getView("groupBg") as UIImage;
		UIContainer comingWrap = getView( "comingWrap" ) as UIContainer;
		UIButton pvpBtn = getView("pvpBtn") as UIButton;
		UIButton verifyBtn = getView( "match1" ) as UIButton;
		
		if ( m_game.user.pvpGroup > 0 ) {
			comingWrap.visible = false;
			pvpBtn.visible = true;
			groupBg.visible = true;
			verifyBtn.visible = false;
			
			string group = m_game.user.getPvpGroup( ) + string.Empty;	
			
			groupBg.image = "PVP/group"+group;
			
			UILabel price = getView( "priceLabel" ) as UILabel;
			price.text = PVPScreen.SEARCH_EXPENSE[ m_game.user.pvpGroup - 1 ] + string.Empty;
			
			int groupLv =m_game.user.getPvpGroupLvl( );
			UILabel tempGroupLevel = getView( "groupLvl" ) as UILabel;
			// Group level 3 shows I, 2 shows II, and any other value shows III.
			if ( groupLv == 3 ) {
				tempGroupLevel.text = "I";
			} else if ( groupLv == 2 ) {
				tempGroupLevel.text = "II";
			} else {
				tempGroupLevel.text = "III";
			}
			
			UILabel honor = getView( "honorCount" ) as UILabel;
			honor.text = m_game.user.honor + string.Empty;
			
			UIButton actionButton = getView( "actionButton" ) as UIButton;
			actionButton.normalState = "PVP/btn_group"+group;
			actionButton.overState = "PVP/btn_group"+group;
			actionButton.downState = "PVP/btn_group"+group;
			
			// Callbacks are wiped before toPVP is added, so the button ends with one handler.
			// During the PVP tutorial step it also keeps shaking.
			actionButton.wipeCallbacks();
			actionButton.addClickCallback( new Callback0( toPVP ) );
			if(TutorialController.isStatus(Tutorial.EnterPvpGroup)) actionButton.setAlwayShake(true);
		} else {
			comingWrap.visible = true;
			pvpBtn.visible = false;
			groupBg.visible = false;
			verifyBtn.visible = true;
		}
		
		// 冠軍賽
		UIButton match2 = getView("match2") as UIButton;
		
		match2.wipeCallbacks();
		match2.addClickCallback( new Callback0( toLeague ) );
		
		// 季後賽
		UIButton match3 = getView( "match3" ) as UIButton;
		match3.addClickCallback( new Callback0( toChampionship ) );
		
		// time limit
		UIButton match4 = getView( "match4" ) as UIButton;
		match4.addClickCallback( new Callback0( toTimeLimit ) );
		
	}
	private void toChampionship( ) {
		
		m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.SCREEN_CHAMPIONSHIP );
		
	}
	
	private void toTimeLimit()
	{
		m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.SCREEN_TIMELIMIT );
		return;
	}
	
	
	private void toLeague( ) {
		m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.GOTO_WORLDMAP );
		
		
	}
	
	private void toPVP()
	{
		int currIgc = m_game.user.wallet.igc;
		int idx = m_game.user.pvpGroup -1;
		int needIgc = (int)PVPScreen.SEARCH_EXPENSE[ idx ];

		// Coins are checked before energy, so a player short of both sees only the coin error.
		// With pvpGroup 2 the cost is 180, and energy must be at least
		// PVPScreenStart.pvpEnergySpend. The energy popup's confirm action opens the energy
		// purchase screen through buyEnergy.
		if ( needIgc > currIgc ) {
			EnhanceErrorPopup popup = m_game.getUI().showScreenOver( 7 ) as EnhanceErrorPopup;
			popup.setMessage( "TXT_ERROR_NOCOINS", new string[]{ string.Empty } );
			popup.setTitle( Localization.getString( "TXT_TITLE_ERRORNOCOINS" ) );
			popup.storeCategory = 11;
		} else if ( PVPScreenStart.pvpEnergySpend > m_game.user.currEnergy ) {
			ConfirmPopup popup = m_game.getUI().showScreenOver( 8 ) as ConfirmPopup;
			string text = Localization.getString( "TXT_LABEL_BUYENERGY" );
			popup.setText( Localization.getString( "TXT_LABEL_TIPS" ), text );
			popup.setButtonText( Localization.getString( "TXT_LABEL_STOREBUY1" ), Localization.getString( "TXT_BUTTON_CANCEL" ) );
			popup.addCallback( new Callback0( buyEnergy) );
		} else {
			m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.GOTO_PVP_START );
		}
	}
	
	private void  buyEnergy()  {
		BuyEnergyPopup popup = m_game.getUI().showScreenOver( 33 ) as BuyEnergyPopup;
	}
	
	
	
	public override void  dispose()  {
		base.dispose();

	}
}
