/*
 * Shows the pre-match comparison for a PVP fight: both teams' logos, names, ratings and plays, the
 * league rewards, the energy cost and a button to search for another opponent. Setup marks the PVP
 * opponent as in use, reads the current match and the user's next opponent, and overwrites that
 * opponent's userId from the league info. toGame later sends this id as opponentId when starting
 * the match. Leaving goes back to the search screen, or to the defense reports when the fight was
 * a revenge match.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// PVP start screen.
/// </summary>
[System.Serializable]
public class PVPScreenStart : UIWindowWithBar
{
	private UIButton m_gameButton;
	private Match m_match;
	private bool m_fte  = false;
	
	public PVPScreenStart( GameMain p_game )
		: base( p_game )
	{
		this.parseFile( "UIData/ScreenPVPStart" );
		this.name = "PVPScreenStart";
		_setupLocals();
	}
	
	/// <summary>
	/// The pvp energy spend.
	/// </summary>
	[System.NonSerialized]
	public static int pvpEnergySpend = 3;
	
	/// <summary>
	/// Setups the locals.
	/// </summary>
	private void  _setupLocals()  {
		addReturnCallback( new Callback0( toPrev ) );
		
		// Called before the match and the next opponent are read below, which the rest of setup
		// uses.
		m_game.user.usePvpOpponent( true );
		m_match = m_game.getMatch();
		Team homeTeam = m_match.homeTeam;
		Team awayTeam = m_match.awayTeam;
		BaseTeamVo2 awayUser = m_game.user.nextOpponent;
		string userTeamName = homeTeam.vo.teamName;
		string awayUserTeamName = awayUser.teamName;
		
		UIButton gameButton = this.getView( "gameButton" ) as UIButton;
		m_gameButton = gameButton;
		gameButton.addClickCallback( new Callback1( toGame ) );
		
		UIImage homeLogo = this.getView( "userLogo" ) as UIImage;
		string _homeLogo = "Logo/a" + homeTeam.vo.logoId;
		homeLogo.image = _homeLogo;
		
		UIImage awayLogo = this.getView( "awayLogo" ) as UIImage;
		string _awayLogo = "Logo/a" + awayUser.logoId;
		awayLogo.image = _awayLogo;
		
		(this.getView( "userName" ) as UILabel).text = userTeamName.ToUpper();
		(this.getView( "awayName" ) as UILabel).text = awayUserTeamName.ToUpper();
		
		var user = m_game.user;
		var lineupVo = user.deck.lineup;
		// When a lineup exists, its rating replaces the home team rating. This happens before
		// homeRatingLabel is filled, so the label shows the lineup rating.
		if(lineupVo != null){
			var rating = user.deck.lineupRating;
			homeTeam.vo.rating = rating;
		}
		
		(getView("energyLabel") as UILabel).text = string.Empty + PVPScreenStart.pvpEnergySpend;
		
		(this.getView( "compareButton1" ) as UIButton).addClickCallback( new Callback1( compareTeam ) );
		(this.getView( "compareButton2" ) as UIButton).addClickCallback( new Callback1( compareTeam ) );
		
		m_match.difficult = MatchDifficult.Normal;
		
		// leagueInfoVo must contain coins, cups, fans and opponentId, since ToString is called on
		// each value directly.
		Hashtable leagueInfo = m_game.getMatch().leagueInfoVo;
		UILabel curCoins = getView( "coinsLabel" ) as UILabel;
		curCoins.text = leagueInfo[ "coins" ].ToString();
		
		UILabel curCups = getView( "cupsLabel" ) as UILabel;
		curCups.text = leagueInfo[ "cups" ].ToString();
		
		UILabel curFans = getView( "fansLabel" ) as UILabel;
		curFans.text = leagueInfo[ "fans" ].ToString();
		
		awayUser.userId = leagueInfo[ "opponentId" ].ToString();
		// update data
		(getView( "homeRatingLabel" ) as UILabel).text = string.Empty + m_match.homeTeam.vo.rating;
		(getView( "homeOffenseLabel" ) as UILabel).text = m_match.homeTeam.offensivePlayName.ToLower();
		(getView( "homeDefenseLabel" ) as UILabel).text = m_match.homeTeam.defensivePlayName.ToLower();
		
		(getView( "awayRatingLabel" ) as UILabel).text = string.Empty + awayUser.rating;
		(getView( "awayOffenseLabel" ) as UILabel).text = m_match.awayTeam.offensivePlayName.ToLower();
		(getView( "awayDefenseLabel" ) as UILabel).text = m_match.awayTeam.defensivePlayName.ToLower();
		
		
		// The extra bar button is added only when the layout has a barContainer. Its second child
		// shows the search price for the current group (group 1 shows 100), and its third shows
		// the search label.
		UIContainer barContainer = getView( "barContainer" ) as UIContainer;
		if ( barContainer != null ) {
			var tempBtnData = UIContainer.loadFile("UIData/BottomBarButton");
			UIButton secondOptionBtn = UIContainer.createUI(tempBtnData, true, false) as UIButton;
			barContainer.addElement( secondOptionBtn );
			secondOptionBtn.refreshPosition();
			( secondOptionBtn.children[ 1 ] as UILabel ).text = PVPScreen.SEARCH_EXPENSE[ m_game.user.pvpGroup - 1 ].ToString();
			( secondOptionBtn.children[ 2 ] as UILabel ).text = Localization.getString( "TXT_KEEP_SEARCH" );
			secondOptionBtn.addClickCallback( new Callback0( searchAgain ) );
		}
		
	}
	
	/// <summary>
	/// Same coin check as PVPScreen.toPVP, but with no energy check. On success the revenge id is
	/// cleared, so toPrev afterwards returns to the search screen.
	/// </summary>
	private void  searchAgain()  {
		int currIgc = m_game.user.wallet.igc;
		int needIgc = (int)PVPScreen.SEARCH_EXPENSE[ m_game.user.pvpGroup - 1 ];
		if ( needIgc > currIgc ) {
			EnhanceErrorPopup popup = m_game.getUI().showScreenOver( 7 ) as EnhanceErrorPopup;
			popup.setMessage( "TXT_ERROR_NOCOINS", new string[]{ string.Empty } );
			popup.setTitle( Localization.getString( "TXT_TITLE_ERRORNOCOINS" ) );
			popup.storeCategory = 11;
		} else {
			m_game.user.revengeMatchId = null;
			m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.GOTO_PVP_START );
		}
	}
	
	private void  toPrev()  {
		
		// A null revengeMatchId means the opponent came from search. Otherwise the shared apiData
		// is reset to request defense battle reports, the message screen is set to open at its
		// defense index, the revenge id is cleared, and the window disposes itself after the state
		// change.
		if(m_game.user.revengeMatchId == null)
		{
			m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.SCREEN_PVP_SEARCH );
		}
		else
		{
			BaseService.apiData.Clear();
			BaseService.apiData["battleReportType"] = MessageScreen.BATTLE_TYPE_DEFENSE;
			MessageScreen.s_defaultIndex = MessageScreen.DEFENSE_INDEX;
			m_game.user.revengeMatchId = null;
			m_game.gameController.changeState( GameState.GOTO_DEFENSE );
			dispose();
		}
	}
	
	/// <summary>
	/// Compares the team.
	/// </summary>
	/// <param name='p_button'>
	/// Button.
	/// </param>
	private void  compareTeam( UIButton p_button )	{
		CompareTeamScreen ct = ( CompareTeamScreen )m_game.getUI().showScreenOver( 38 );
		ct.initForPVPMatch();
	}
	
	public override void update()  {
		
		base.update();
		
		if( !m_fte && TutorialController.isStatus(Tutorial.EnterPvpGroup))
		{
			m_fte = true;
			TutorialController.run();
		}
	}
	
	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void  dispose()  {
		base.dispose();
	}
	
	
	
	/// <summary>
	/// Toes the game.
	/// </summary>
	/// <param name='p_button'>
	/// Button.
	/// </param>
	private void  toGame( UIButton p_button )	{
		
		// Energy equal to the cost is enough, so with 3 energy and a cost of 3 the match starts.
		// apiData is cleared before opponentId is set so no earlier request data goes along, and
		// the window is disposed after startMatch.
		if ( PVPScreenStart.pvpEnergySpend <= m_game.user.currEnergy ) {
			m_match.isPvp = true;
			m_match.isClubPvp = false;
			BaseService.apiData.Clear();
			BaseService.apiData[ "opponentId" ] = m_game.user.nextOpponent.userId;
			
			m_game.startMatch();
			dispose();
			
		} else {
			ConfirmPopup popup = m_game.getUI().showScreenOver( 8 ) as ConfirmPopup;
			string text = Localization.getString( "TXT_LABEL_BUYENERGY" );
			popup.setText( Localization.getString( "TXT_LABEL_TIPS" ), text );
			popup.setButtonText( Localization.getString( "TXT_LABEL_STOREBUY1" ), Localization.getString( "TXT_BUTTON_CANCEL" ) );
			popup.addCallback( new Callback0( buyEnergy ));
		}
	}
	
	private void buyEnergy()
	{
		BuyEnergyPopup popup = m_game.getUI().showScreenOver( 33 ) as BuyEnergyPopup;
		// Flags the purchase popup with isToLanding, unlike the PVPScreen version, which leaves it
		// unset.
		popup.isToLanding = true;
	}
	
	protected override void toLanding()
	{
		base.toLanding();
	}
}
