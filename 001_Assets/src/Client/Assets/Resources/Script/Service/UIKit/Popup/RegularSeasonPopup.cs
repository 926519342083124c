/*
 * Regular-season league popup built from the table under apiData["regularLeague"], which must be
 * set before construction. The constructor fills the league vo and sorts the teams by ascending
 * rank. It then lays out one LeagueProgressItem row per team inside the swipe pane and fills the
 * league name, description, star count and logo. The team whose teamId is 0 is handled specially:
 * it gets the progress_list_user background, its rank is copied to the leagueRank label, and it
 * shows no stars and no progress text. Closing runs the caller's callback, disposes, and sets
 * WorldMapScreen.s_showLeagueInfo.
 */
using System;
using System.Collections;
using UnityEngine;         

[Serializable]
public class RegularSeasonPopup : UIWindowWithBar
{
	private BaseLeagueInfoVo m_leagueInfoVo;
	private Hashtable m_leagueData;
	
	private Hashtable m_uiTable;
	
	public RegularSeasonPopup( GameMain p_game ) : base( p_game ){
		
		m_leagueData = (Hashtable)BaseService.apiData["regularLeague"];		
		m_leagueInfoVo = new BaseLeagueInfoVo();
		
		parseFile("UIData/RegularSeasonPopup");
		name = "RegularSeasonPopup";
		
		_setupLocal();
	}
	
	private void _setupLocal(){
		
		var _background = getView( "screenBackground" ) as UIButton;
		_background.alpha = 0.01f;
		
		var _leagueInfo = m_leagueData["leagueInfoVo"] as Hashtable;
		m_leagueInfoVo.assignVo(_leagueInfo);
		
		var _leagueTeams = m_leagueData["leagueTeamVos"] as ArrayList;
		var _teams = (UnityScript.Lang.Array)_leagueTeams.ToArray();
		
		_teams.sort(new CallbackAdapter(p_args => sortByRank( p_args[0] as Hashtable, p_args[1] as Hashtable )));
		
		appendTeamList(_teams);
		
		var leagueName = getView("leagueName") as UILabel;
		leagueName.text = _leagueInfo["leagueName"].ToString();
		
		var leagueDescription = getView("leagueDescription") as UILabel;
		leagueDescription.text = Localization.getString("TXT_LABEL_LEAGUE_INFO_" +_leagueInfo["leagueId"].ToString() );
		
		var leagueStarLabel = getView("leagueStarLabel") as UILabel;
		leagueStarLabel.text = "x " + m_leagueData["star"].ToString();
		
		// League ids below 7 swap the type logo for the global-league image; other ids keep the
		// image from the layout file.
		if( 7 > m_leagueInfoVo.leagueId )
		{
			var itemTypeIcon = getView("typeLogo") as UIImage;
		    itemTypeIcon.image = "League/logo_global-leage";
		}
	}
	
	private void appendTeamList( UnityScript.Lang.Array p_teamList ){
		
		var _swipePane 		= getView( "swipepane" ) as UISwipePane;
		var _listWrap 		= getView( "listWrap" ) as UIContainer;
		
		// Rows start at y 50 and step by 65, so the first three sit at 50, 115 and 180.
		var _itemSpace 		= 50.0f;  
		var _itemHeight 	= 65.0f;
		
		var _totalRound = int.Parse( ( m_leagueData["leagueInfoVo"] as Hashtable )["leagueTotalRound"].ToString() );
		
		foreach( Hashtable _team in p_teamList )
		{
			var _itemWrap = UIContainer.createUI( UIContainer.loadFile( "UIData/LeagueProgressItem" ), true );
			_itemWrap.y = _itemSpace;
			
			var uis = _itemWrap.children;
			foreach( UIContainer _ui in uis )
			{
				// Despite its name this is a flag, true only for the entry whose teamId is 0.
				var teamId 		= int.Parse( _team["teamId"].ToString() ) == 0;
				var teamStar 	= int.Parse( _team["star"].ToString() );
				var winTimes	= int.Parse( _team["win"].ToString() );
				var loseTimes	= int.Parse( _team["lose"].ToString() );
				
				var _itemName = _ui.name;
				if( _itemName == "itemBg" )
				{
					if( teamId )
					{
						( _ui as UIImage ).image = "League/Progress/progress_list_user";
					}
				}
				else if( _itemName == "iconImage" )
				{
					( _ui as UIImage ).image = "Logo/a" + _team["logoId"].ToString();
				}
				else if( _itemName == "rank" )
				{
					( _ui as UILabel ).text = _team["rank"].ToString();
					
					if( teamId )
					{
						(getView( "leagueRank" ) as UILabel).text = _team["rank"].ToString();
					}
				}
				else if( _itemName == "teamName" )
				{
					( _ui as UILabel ).text = _team["teamName"].ToString();
				}
				else if( _itemName == "star1" )
				{
					// Star n shows only when the team has at least n stars, so 2 stars shows star1
					// and star2 and hides star3. The teamId 0 row hides all three.
					if( teamId || teamStar < 1 )
					{
						_ui.visible = false;
					}
				}
				else if( _itemName == "star2" )
				{
					if( teamId || teamStar < 2 )
					{
						_ui.visible = false;
					}
				}
				else if( _itemName == "star3" )
				{
					if( teamId || teamStar < 3 )
					{
						_ui.visible = false;
					}
				}
				else if( _itemName == "progress" )
				{
					if( !teamId )
					{
						( _ui as UILabel ).text = _team["vsTimes"].ToString() + "/2";
					}
				}
				else if( _itemName == "winLose" )
				{
					( _ui as UILabel ).text = (winTimes.ToString() + "/") + loseTimes.ToString();
				}
				else if( _itemName == "percent" )
				{
					// Integer win percentage: 3 wins and 2 losses give 300/5 = 60%. A team with no
					// games shows 0% instead of dividing by zero.
					var vsTimes = winTimes+loseTimes != 0 ? winTimes*100/(winTimes+loseTimes) : 0;
					( _ui as UILabel ).text = ( vsTimes.ToString() + "%" );
				}
			}
			_listWrap.addElement( _itemWrap );
			
			_itemSpace += _itemHeight;
		}
		
		// The pane's max height is raised only past eight rows, by 65 per extra row plus 30; 10
		// teams give 65*2+30 = 160.
		if (p_teamList.Count > 8) {
	        float _swipHeight = _itemHeight * (p_teamList.Count - 8) + 30;
	        _swipePane.autoFixMaxHeight(_swipHeight);
    	}
	}
	
	/// <summary>
	/// Returns rank a minus rank b, which gives ascending order with rank 1 first.
	/// </summary>
	private int sortByRank( Hashtable p_a, Hashtable p_b ) {
      int ax = Convert.ToInt32( p_a["rank"] );
      int bx = Convert.ToInt32( p_b["rank"] );
      return ax - bx;
	}
	
	/// <summary>
	/// Replaces only the stored data and vo; the rows and labels built in the constructor are not
	/// redrawn.
	/// </summary>
	public virtual void setData( Hashtable p_leagueData )
	{
		m_leagueData = p_leagueData;
		var _leagueInfo = m_leagueData["leagueInfoVo"] as Hashtable;
		m_leagueInfoVo.assignVo(_leagueInfo);
	}
	
	public override void addReturnCallback( Boo.Lang.ICallable p_closeCallback ){
        // The passed callback runs first and is skipped when null. The popup then disposes, and
        // the world map flag is set last.
        base.addReturnCallback(new CallbackAdapter(p_args => {
            if (null != p_closeCallback) { p_closeCallback.Call(new object[0]); }
            dispose();
           	WorldMapScreen.s_showLeagueInfo = true;
            return null;
        }));
    }
	
	/////////////////////////////////////////////////////
	//	dispose
	////////////////////////////////////////////////////
	public override void dispose(){
		base.dispose();
		
		m_leagueData = null; 
		m_leagueInfoVo = null;
	}
}
