/*
 * Lists the skills a selected player card can unlock, in a paged table with one row per unlock
 * level from 0 to 44 that matches the card's position. Each row is colored by lock state: the team
 * level is too low, the card's attributes meet the skill's requirements, or they fall short.
 * Holding a row asks the parent CardDetailPopup to show details, and releasing it hides them.
 * setPlayerCardData must run before the constructor, and setParent before any row is held.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CardDataPanel3 : UIWindow //球员数据
{
	/*----------------------------------------------
							Instance
	----------------------------------------------*/
	
	protected UIPageTable m_dataTable;
	
	[NonSerialized]
	public static PlayerCard s_selectedPlayerCard;
	
	/// <summary>
	/// Position-filtered requirements in level order; this is the data source for m_dataTable.
	/// </summary>
	protected UnityScript.Lang.Array m_actionReqs;
	
	protected GameMain m_game;
	
	protected CardDetailPopup m_detailPopup;
	
	/*----------------------------------------------
						Init Method
	----------------------------------------------*/
	public CardDataPanel3( GameMain p_game )
	{
		m_game = p_game;
		parseFile( "UIData/CardDataPanel3" );
		name = "cardDataPanel3";
		
		
		_setupLocal();
	}
	
	private void _setupLocal()
	{
		m_actionReqs = new UnityScript.Lang.Array();
		ActionRequirement tempReq = null;
		// Levels without an unlock return null and are skipped.
		int len = 45;
		for( int i = 0; i < len; i++ )
		{
			tempReq = ActionReqUtil.instance().getUnlockForLevel( i );
			if( null != tempReq && tempReq.checkPosition( s_selectedPlayerCard as PlayerCard ) ) m_actionReqs.push( tempReq );
		}
		m_dataTable = getView( "dataList" ) as UIPageTable;
		// The table calls drawSkillTable once per visible row with that row's requirement and row
		// index.
		m_dataTable.callback = new CallableAdapter( new Action<object, int>( drawSkillTable ) );
		m_dataTable.data = m_actionReqs;
		m_dataTable.draw();
	}
	
	private void itemHold( UIButton p_button )
	{
		// The release callback is attached only once the hold starts; itemHoldup removes it again.
		p_button.addHoldupCallback( new CallableAdapter( new Action<UIButton>( itemHoldup ) ) );
		
		// The text after the last DELIMITER in the button name is the hit index used to look up
		// that row's requirement.
		string hitIndex = p_button.name.Substring( p_button.name.LastIndexOf( UIPageTable.DELIMITER ) + 1 );
		ActionRequirement req = ( m_dataTable.getDataByHitIndex( UnityBuiltins.parseInt( hitIndex ) ) as ActionRequirement );
		
		m_detailPopup.showSkillPanel( req );
	}
	
	private void itemHoldup( UIButton p_button )
	{
		p_button.addHoldupCallback( null );
		
		m_detailPopup.hideSkillPanel();
	}
	
	
	/*----------------------------------------------
							Other
	----------------------------------------------*/
	
	private void drawSkillTable( object p_data, int p_index ) //data panel init func
	{
		// Rows are filled only for cards of type 4; for other cards the rows are left as laid out.
		if( s_selectedPlayerCard == null || (s_selectedPlayerCard as Card).type != 4 ) return;
		
		ActionRequirement req = p_data as ActionRequirement;
		
		UILabel name = m_dataTable.getView( "skillLabel." + p_index ) as UILabel;
		UILabel level = m_dataTable.getView( "levelLabel." + p_index ) as UILabel;
		UIButton button = m_dataTable.getView( "containerBtn." + p_index ) as UIButton;
		
		// Rows are redrawn repeatedly, so old callbacks are wiped to stop hold handlers from
		// stacking.
		button.wipeCallbacks();
		button.addHoldCallback( new CallableAdapter( new Action<UIButton>( itemHold ) ) );
		
		name.text = req.name;
		level.text = "Lv " + req.userLevel;
		// Team level is checked first, so a skill the team is too low for shows locked even if its
		// attributes are met.
		if( m_game.user.teamVo.level < req.userLevel )
		{
			name.textColor = "0x767676";
			level.textColor = "0xA00000";
			
			button.normalState = "Card/Data/skill-frame_lock";
			button.overState = "Card/Data/skill-frame_lock";
			button.downState = "Card/Data/skill-frame_lock";
		}
		else if( checkSubReq( req ) )
		{
			name.textColor = "0xFFFFFF";
			level.textColor = "0x77FF41";
			
			button.normalState = "Card/Data/skill-frame";
			button.overState = "Card/Data/skill-frame";
			button.downState = "Card/Data/skill-frame";
		}
		else
		{
			name.textColor = "0x767676";
			level.textColor = "0x428F23";
			
			button.normalState = "Card/Data/skill-frame_lock";
			button.overState = "Card/Data/skill-frame_lock";
			button.downState = "Card/Data/skill-frame_lock";
		}
	}
	
	private bool checkSubReq( ActionRequirement p_req )
	{
		// The first attribute must reach req1. The second is checked only when a second
		// requirement name exists. E.g. req1 60 with a value of 55 gives false.
		bool ok = true;
		
		string reqName1 = p_req.getSkillReqName(1);
		string reqName2 = p_req.getSkillReqName(2);
		int reqData1 = p_req.getAttributeValue( p_req.skill1, s_selectedPlayerCard as PlayerCard );
		int reqData2 = p_req.getAttributeValue( p_req.skill2, s_selectedPlayerCard as PlayerCard );
		
		if( reqData1 < p_req.req1 ) ok = false;
		else if( null != reqName2 && reqData2 < p_req.req2 ) ok = false;
		
		return ok;
	}
	
	public override void dispose()
	{
		m_dataTable = null;
		// Clears the static card so the next panel needs setPlayerCardData again.
		s_selectedPlayerCard = null;
		m_actionReqs = null;
		
		base.dispose();
	}
	
	public static void setPlayerCardData( PlayerCard p_playerCard )
	{
		s_selectedPlayerCard = p_playerCard;
	}
	
	public virtual void setParent( CardDetailPopup p_detailPopup )
	{
		m_detailPopup = p_detailPopup;
	}
}
