/*
 * Detail popup for the static curPlayerCard. It holds a swipe list of three pages, whose data
 * panels are created lazily and reused. Change, evolve, train and equip buttons copy the card and
 * prevScreen into static fields on the target screen, then send a GameState message to navigate.
 * The popup also hosts the skill info panel, which CardDataPanel3 shows on hold and a page swipe
 * hides. The statics must be set before construction, and dispose resets them.
 */
using System;
using UnityEngine;
using Assets.Scripts.Com.Talverel.Fanta.Card.UI;

[Serializable]
public class CardDetailPopup : UIWindow
{
	[NonSerialized]
	public static UserPlayerCard curPlayerCard;
	[NonSerialized]
	public static string prevScreen = string.Empty;
	
	[NonSerialized]
	public static int screenBGHeight;
	
	protected UIColorImage m_BGColor;
	protected UIButton m_screenBG;
	protected UIButton m_screenBG1;
	protected UISwipeList m_pageTable;
	protected CardDataPanel1 m_cardData1;
	protected CardDataPanel2 m_cardData2;
	protected CardDataPanel3 m_cardData3;
	
	private UIButton m_changeButton;
	private UIButton m_evolveButton;
	private UIButton m_trainButton;
	private UIButton m_equipButton;
	private UIContainer m_infoPanel;
	
	protected GameMain m_game;
	
	/// <summary>
	/// Each flag makes its tutorial step run at most once per popup.
	/// </summary>
	private bool m_fte = false;
	private bool m_fteTrain = false;
	
	/*----------------------------------------------
						Init Method
	----------------------------------------------*/
	
	public CardDetailPopup( GameMain p_game )
	{
		m_game = p_game;
		parseFile( "UIData/CardDetailPopup" );
		name = "cardDetailPopup";
		_setupLocal();
	}
	
	private void _setupLocal()
	{
		// With no card it navigates to the lineup, but setup still continues.
		if( curPlayerCard == null ) toLineUp();
		
		m_screenBG = getView( "screenBG" ) as UIButton;
		m_screenBG1 = getView( "screenBG1" ) as UIButton;
		m_BGColor = getView( "BGColor" ) as UIColorImage;
		m_BGColor.alpha = .7f;
		m_pageTable = getView( "dataList" ) as UISwipeList;
		m_pageTable.callback = new CallableAdapter( new Action<object, int, int>( drawDataPanel ) );
		m_pageTable.startMoveOneCallback = new CallableAdapter( new Action( onStartToMove ) );
		// Page ids are matched as strings in drawDataPanel to choose panels 1, 2 and 3.
		m_pageTable.data = new int[] { 1 , 2 , 3 };
		m_pageTable.draw();
		
		// Tapping either background closes the popup and shows the lineup share button.
		m_screenBG.addClickCallback( new CallableAdapter( new Action( showShareBtn ) ) );
		m_screenBG1.addClickCallback( new CallableAdapter( new Action( showShareBtn ) ) );
		
		// When zero, screenBG1 takes half the height left around root2; e.g. a screen 1136 high
		// with root2 800 high gives 168.
		if( screenBGHeight == 0 ){
			UIContainer root2 = getView("root2") as UIContainer;
			m_screenBG1.height = (Screen.height - root2.m_size.y) * 0.5f;
		}else{
			m_screenBG.height = screenBGHeight;
			m_screenBG.y = 0;
		}
		
		m_changeButton = getView( "changeButton" ) as UIButton;
		m_changeButton.addClickCallback( new CallableAdapter( new Action<UIButton>( toChange ) ) );
		
		m_evolveButton = getView( "evolveButton" ) as UIButton;
		m_evolveButton.addClickCallback( new CallableAdapter( new Action<UIButton>( toEvolve ) ) );
		
		m_trainButton = getView( "trainButton" ) as UIButton;
		m_trainButton.addClickCallback( new CallableAdapter( new Action<UIButton>( toTrain ) ) );
		
		m_equipButton = getView( "equipButton" ) as UIButton;
		m_equipButton.addClickCallback( new CallableAdapter( new Action<UIButton>( toEquip ) ) );
		
		m_infoPanel = getView( "infoPanel" ) as UIContainer;
	}
	
	
	/*----------------------------------------------
							Other
	----------------------------------------------*/
	
	public virtual void drawDataPanel( object p_data, int p_set, int p_point )
	{
		// Container key is "set,point", e.g. "container.0,2".
		string key = p_set+","+p_point;
		UIContainer container = m_pageTable.getView( "container."+key ) as UIContainer;
		if( p_data.ToString() == "1" ){
			// The static card is set before construction because each panel's constructor reads
			// it.
			if( m_cardData1 == null ){
				CardDataPanel1.setPlayerCardData( curPlayerCard );
				m_cardData1 = new CardDataPanel1( m_game );
			}
			container.addElement( m_cardData1 );
		}else if( p_data.ToString() == "2" ){
			if( m_cardData2 == null ){
				CardDataPanel2.setPlayerCardData( curPlayerCard );
				m_cardData2 = new CardDataPanel2( m_game );
			}
			container.addElement( m_cardData2 );
		}else{
			if( m_cardData3 == null ){
				CardDataPanel3.setPlayerCardData( curPlayerCard );
				m_cardData3 = new CardDataPanel3( m_game );
				// Lets the skill panel's hold handlers call showSkillPanel and hideSkillPanel
				// here.
				m_cardData3.setParent( this );
			}
			container.addElement( m_cardData3 );
		}
	}
	
	private void toChange( UIButton p_button )
	{
		// Only cards with cardState 1 may change position; any other state shows an error popup.
		if( 1 == curPlayerCard.cardState ){
			ChangeLineUpScreen.curPlayerCard = curPlayerCard;
			ChangeLineUpScreen.prevScreen = prevScreen;
			m_game.handleMessage( 0, GameState.GOTO_CHANGELINEUP );
		}else{
			ErrorPopup errorPopup = new ErrorPopup( m_game, "Error", "非主力球员不得更换位置!", true, "CX" );
			errorPopup.showIcon( false );
			errorPopup.setButtonText( Localization.getString("TXT_BUTTON_CONFIRM") );
			m_game.getUI().errorLayer.addElement( errorPopup );
		}
	}
	
	private void toEvolve( UIButton p_button )
	{
		// 0 shows an error, 1 evolves this card, and 2 evolves its first gear card in head, arms,
		// shoes order. Other values do nothing.
		int enableType = m_game.user.deck.hasPowerup( curPlayerCard );
		if( enableType == 0 ){
			ErrorPopup errorPopup = new ErrorPopup( m_game, "Error", "暂无可用相同品质的球员卡加强！", true, "CX" );
			errorPopup.showIcon( false );
			errorPopup.setButtonText( Localization.getString("TXT_BUTTON_CONFIRM") );
			m_game.getUI().errorLayer.addElement( errorPopup );
		}else if( enableType == 1 ){
			EvolvePlayerScreenV2.curPlayerCard = curPlayerCard;
			EvolvePlayerScreenV2.prevScreen = prevScreen;
			m_game.handleMessage( 0, GameState.GOTO_EVOLVEPLAYER );
		}else if( enableType == 2 ){
			GearCard gearCard = curPlayerCard.headCard as GearCard;
			if( gearCard == null ) gearCard = curPlayerCard.armsCard as GearCard;
			if( gearCard == null ) gearCard = curPlayerCard.shoesCard as GearCard;
			EvolvePlayerScreenV2.curPlayerCard = gearCard;
			EvolvePlayerScreenV2.prevScreen = prevScreen;
			m_game.handleMessage( 0, GameState.GOTO_EVOLVEPLAYER );
		}
	}
	
	private void toTrain( UIButton p_button )
	{
		TrainPlayerScreenV2.prevScreen = prevScreen;
		TrainPlayerScreenV2.curPlayerCard = curPlayerCard;
		m_game.handleMessage( 0, GameState.GOTO_TRAINPLAYER );
	}
	
	private void toEquip( UIButton p_button )
	{
		// Always three entries in head, arms, shoes order, with null where a slot is empty or
		// there is no card.
		UnityScript.Lang.Array gearCards = new UnityScript.Lang.Array();
		
		if( curPlayerCard != null ){
			gearCards.push( curPlayerCard.headCard as GearCard );
			gearCards.push( curPlayerCard.armsCard as GearCard );
			gearCards.push( curPlayerCard.shoesCard as GearCard );
		}else{
			gearCards.push( null );
			gearCards.push( null );
			gearCards.push( null );
		}
		
		EquipmentScreenV2.prevScreen = prevScreen;
		EquipmentScreenV2.setPlayerCardData( curPlayerCard , gearCards );
		m_game.handleMessage( 0, GameState.GOTO_EQUIPMENT );
	}
	
	private void showShareBtn()
	{
		// The popup disposes itself before looking up the lineup screen to show its share button.
		this.dispose();
		LineupScreen lineUp = m_game.getUI().findScreenByName( "LineupScreen" ) as LineupScreen;
		if( lineUp != null ) lineUp.showShareButton();
	}
	
	public override void update()
	{
		base.update();
		
		if( !m_fte && TutorialController.isStatus( Tutorial.ViewLineup ) )
		{
			m_fte = true;
			TutorialController.run();
		}
		
		if( !m_fteTrain && TutorialController.isStatus( Tutorial.TrainPlayer ) )
		{
			m_fteTrain = true;
			TutorialController.run();
		}
	}
	
	/*-- Panel 3 ---------------------------------*/
	public virtual void showSkillPanel( ActionRequirement p_req )
	{
		// Fills three lines: team level, the first attribute, and the second attribute or a
		// placeholder. Red (#A00000) marks unmet, green (#77FF41) met, and gray (#767676) a title
		// whose attributes fall short.
		string reqName1 = p_req.getSkillReqName(1);
		string reqName2 = p_req.getSkillReqName(2);
		int reqData1 = p_req.getAttributeValue( p_req.skill1, curPlayerCard as PlayerCard );
		int reqData2 = p_req.getAttributeValue( p_req.skill2, curPlayerCard as PlayerCard );
		
		if( m_game.user.teamVo.level < p_req.userLevel )
		{
			( getView( "skillLabel" ) as UILabel ).text = p_req.name + "<color=#A00000>（未开启）</color>";
			
			( getView( "reqName1" ) as UILabel ).text = "<color=#A00000>球队等级</color>";
			( getView( "reqData1" ) as UILabel ).text = "<color=#A00000>Lv " + m_game.user.teamVo.level + "</color> / Lv " + p_req.userLevel ;
		}
		else
		{
			// The title needs both attribute values when a second requirement exists, and only the
			// first otherwise.
			if( null != reqName2 )
				if( reqData1 < p_req.req1 || reqData2 < p_req.req2 ) ( getView( "skillLabel" ) as UILabel ).text = p_req.name + "<color=#767676>（未满足条件）</color>";
				else ( getView( "skillLabel" ) as UILabel ).text = p_req.name + "<color=#77FF41>（已开启）</color>";
			else
				if( reqData1 < p_req.req1 ) ( getView( "skillLabel" ) as UILabel ).text = p_req.name + "<color=#767676>（未满足条件）</color>";
				else ( getView( "skillLabel" ) as UILabel ).text = p_req.name + "<color=#77FF41>（已开启）</color>";
				
			
			( getView( "reqName1" ) as UILabel ).text = "<color=#77FF41>球队等级</color>";
			( getView( "reqData1" ) as UILabel ).text = "<color=#77FF41>Lv " + m_game.user.teamVo.level + "</color> / Lv " + p_req.userLevel ;
		}
		
		if( reqData1 < p_req.req1 )
		{
			( getView( "reqName2" ) as UILabel ).text = "<color=#A00000>" + reqName1 + "</color>";
			( getView( "reqData2" ) as UILabel ).text = "<color=#A00000>" + reqData1 + "</color> / " + p_req.req1;
		}
		else 
		{
			( getView( "reqName2" ) as UILabel ).text = "<color=#77FF41>" + reqName1 + "</color>";
			( getView( "reqData2" ) as UILabel ).text = "<color=#77FF41>" + reqData1 + "</color> / " + p_req.req1;
		}
		
		// Without a second requirement the third line shows a green placeholder.
		if( null != reqName2 )
			if( reqData2 < p_req.req2 )
			{
				( getView( "reqName3" ) as UILabel ).text = "<color=#A00000>" + reqName2 + "</color>";
				( getView( "reqData3" ) as UILabel ).text = "<color=#A00000>" + reqData2 + "</color> / " + p_req.req2;
			}
			else
			{
				( getView( "reqName3" ) as UILabel ).text = "<color=#77FF41>" + reqName2 + "</color>";
				( getView( "reqData3" ) as UILabel ).text = "<color=#77FF41>" + reqData2 + "</color> / " + p_req.req2;
			}
		else
		{
			( getView( "reqName3" ) as UILabel ).text = "<color=#77FF41>无</color>";
			( getView( "reqData3" ) as UILabel ).text = "<color=#77FF41>-</color> / -";
		}
		
		m_infoPanel.visible = true;
	}
	
	public virtual void hideSkillPanel()
	{
		m_infoPanel.visible = false;
	}
	
	/// <summary>
	/// Starting a swipe hides the skill panel so it does not stay over another page.
	/// </summary>
	public virtual void onStartToMove()
	{
		hideSkillPanel();
	}
	
	public override void dispose()
	{
		// Resets the statics so the next popup starts from fresh values.
		curPlayerCard = null;
		prevScreen = String.Empty;
		screenBGHeight = 0;
		
		m_cardData1.dispose();
		m_cardData2.dispose();
		m_cardData3.dispose();
		
		base.dispose();
	}
	
	private void toLineUp()
	{
		m_game.handleMessage( 0, GameState.GOTO_LINEUP );
	}
}
