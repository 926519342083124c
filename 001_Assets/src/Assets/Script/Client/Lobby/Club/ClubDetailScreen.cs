/*
 * Shows one club's details and member list and sends a request to join it. The constructor loads
 * the layout and draws an empty list; renderDetail fills the labels and decides how the join
 * button looks, and show replaces the rows that drawItem renders. joinIn sends the join request
 * through BaseService.apiData and m_game.handleMessage.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class ClubDetailScreen : UIContainer
{
	private  UISwipeListVertical m_pageTable;
	private  GameMain m_game;
	private  UnityScript.Lang.Array m_clubMember;
	private  Hashtable m_clubDetail;
	private  UIButton m_joinBtn;
	/// <summary>
	/// Set from the detail data or by setBtnApplying; while true joinIn sends nothing.
	/// </summary>
	private  bool m_hasRequest;
	public  ClubDetailScreen( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		parseFile( "UIData/ClubDetailScreen" );
		name = "clubDetailScreen";
		_setupLocal();
	}

	private  void _setupLocal()
	{
		m_pageTable = getView( "pageTable" ) as UISwipeListVertical;
		m_pageTable.callback = new ClubCallable( drawItem );
		show( new UnityScript.Lang.Array() );
		m_joinBtn = getView( "joinBtn" ) as UIButton;
		m_joinBtn.addClickCallback( new ClubCallable( joinIn ) );
		m_hasRequest = false;
	}

	public virtual  void show( UnityScript.Lang.Array p_data )
	{
		m_pageTable.data = p_data;
		m_pageTable.draw();
	}

	/// <summary>
	/// A null detail leaves every label as it was. The join button is hidden for the user's own
	/// club, compared by clubId parsed to int, and whenever the user is in a club, which also shows
	/// the notice label.
	/// </summary>
	public virtual  void renderDetail( Hashtable p_clubDetail )
	{
		m_clubDetail = p_clubDetail;
		if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_clubDetail ) )
		{
			var clubName = getView( "clubName" ) as UILabel;
			var level = getView( "level" ) as UILabel;
			var teamNum = getView( "teamNum" ) as UILabel;
			var leaderName = getView( "leaderName" ) as UILabel;
			var location = getView( "location" ) as UILabel;
			var popularity = getView( "popularity" ) as UILabel;
			var notice = getView( "notice" ) as UILabel;
			var iconImage = getView( "iconImage" ) as UIImage;
			var noticeLbl = getView( "noticeLbl" ) as UILabel;
			notice.visible = false;
			clubName.text = m_clubDetail["clubName"].ToString();
			level.text = "Lv " + m_clubDetail["clubLevel"];
			teamNum.text = Localization.getString( "TXT_LABEL_CLUB_TEAM" ) + "<color= #FFFFFF>" + m_clubDetail["clubCurrentTeamNum"] + "/" + m_clubDetail["clubMaxTeamNum"] + "</color>";
			leaderName.text = Localization.getString( "TXT_LABEL_LEADER_NAME" ) + "<color= #FFFFFF>" + m_clubDetail["clubPresidentName"] + "</color>";
			var admName = string.Empty;
			if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_clubDetail["userLocationVo"]) )
			{
				var uVo = m_clubDetail["userLocationVo"] as Hashtable;
				admName = admName + uVo["admName"];
			}
			// Keeps the text before the first full-width or ASCII comma, e.g. "A，B" gives "A";
			// empty pieces are dropped, so ",A" also gives "A".
			var splitStrs = new string[]{ "，", "," };
			if ( admName != string.Empty )
			{
				location.text = Localization.getString( "TXT_LABEL_CLUB_POS" ) + "<color= #FFFFFF>" + admName.Split( splitStrs, StringSplitOptions.RemoveEmptyEntries )[0] + "</color>";
			}
			else
			{
				location.text = Localization.getString( "TXT_LABEL_CLUB_POS" ) + "<color= #FFFFFF>" + string.Empty + "</color>";
			}
			popularity.text = Localization.getString( "TXT_LABEL_CLUB_POP" ) + "<color= #FFFFFF>" + m_clubDetail["popularity"] + "</color>";
			iconImage.image = "Club/Logo/logo-" + p_clubDetail["logoId"];
			if ( m_game.user.club.clubId == UnityScript.Lang.UnityBuiltins.parseInt( m_clubDetail["clubId"].ToString() ) )
			{
				m_joinBtn.visible = false;
			}
			if ( m_game.user.hasInClub )
			{
				m_joinBtn.visible = false;
				notice.visible = true;
			}
			var hasRequest = false;
			// A missing haveRequest keeps the previous m_hasRequest; bool.Parse accepts only true
			// or false text in any case.
			if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(m_clubDetail["haveRequest"], null) )
			{
				hasRequest = bool.Parse( m_clubDetail["haveRequest"].ToString() );
				m_hasRequest = hasRequest;
			}
			if ( hasRequest )
			{
				setBtnApplying();
			}
			var noticeStr = Localization.getString( "TXT_CLUB_NOTICE" );
			if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_clubDetail["notice"]) )
			{
				var tmpNotice = m_clubDetail["notice"].ToString();
				if ( tmpNotice.Trim() != string.Empty )
				{
					noticeStr = tmpNotice;
				}
			}
			noticeLbl.text = noticeStr;
		}
	}

	public virtual  void setBtnApplying()
	{
		m_joinBtn.normalState = "Club/Create/btn_applying";
		m_joinBtn.overState = "Club/Create/btn_applying";
		m_joinBtn.downState = "Club/Create/btn_applying";
		m_hasRequest = true;
	}

	/// <summary>
	/// Views use the same index and draw suffix as chat rows. userClubStatus 1 shows the extra
	/// icon; roles 1 to 3 pick a mark image, and other roles set none.
	/// </summary>
	private  void drawItem( object p_data, int p_index, int p_draw )
	{
		var draw = "." + p_index + "," + p_draw;
		var clubHash = p_data as Hashtable;
		var iconImage = m_pageTable.getView( "iconImage" + draw ) as UIImage;
		var roleImage = m_pageTable.getView( "roleImage" + draw ) as UIImage;
		var memberIcon = m_pageTable.getView( "iconMain" + draw ) as UIImage;
		var teamName = m_pageTable.getView( "teamName" + draw ) as UILabel;
		var rating = m_pageTable.getView( "rating" + draw ) as UILabel;
		var level = m_pageTable.getView( "level" + draw ) as UILabel;
		teamName.text = clubHash["teamName"].ToString();
		level.text = clubHash["teamLevel"].ToString();
		rating.text = Localization.getString( "TXT_LABEL_RATING" ) + clubHash["teamRating"].ToString();
		var statu = UnityScript.Lang.UnityBuiltins.parseInt( clubHash["userClubStatus"].ToString() );
		if ( statu == 1 )
		{
			memberIcon.visible = true;
		}
		else
		{
			memberIcon.visible = false;
		}
		iconImage.image = "Logo/a" + clubHash["teamLogoId"];
		var role = UnityScript.Lang.UnityBuiltins.parseInt( clubHash["userClubRole"].ToString() );
		var currentRole = role;
		if ( currentRole == 1 )
		{
			roleImage.image = "Club/Create/mark_chairman";
		}
		else
		{
			if ( currentRole == 2 )
			{
				roleImage.image = "Club/Create/mark_official";
			}
			else
			{
				if ( currentRole == 3 )
				{
					roleImage.image = "Club/Create/mark_member";
				}
			}
		}
	}

	/// <summary>
	/// type and p_index are read before Clear removes them and are sent again, type as "from";
	/// adding string.Empty turns a missing entry into an empty string.
	/// </summary>
	private  void joinIn( UIButton p_btn )
	{
		if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_clubDetail ) )
		{
			if ( m_hasRequest )
			{
				return;
			}
			var family = BaseService.apiData["type"] + string.Empty;
			var page = BaseService.apiData["p_index"] + string.Empty;
			BaseService.apiData.Clear();
			BaseService.apiData["clubId"] = UnityScript.Lang.UnityBuiltins.parseInt( m_clubDetail["clubId"].ToString() );
			BaseService.apiData["type"] = 4;
			BaseService.apiData["p_index"] = page;
			BaseService.apiData["from"] = family;
			m_game.handleMessage( 0, GameState.JOIN_CLUB );
		}
	}
}
