/*
 * Shows a playoff bracket popup built from the playoffLeague entry of BaseService.apiData. The
 * constructor loads the layout and calls _setupLocal, which fills the league labels and the
 * own-team rank and then calls drawPlayoff. drawPlayoff turns each standings match into two team
 * rows, splitting them between a bottom table and a top table, and binds drawBottom and drawTop as
 * the row callbacks of the two UIPageTables. On return, the popup runs the caller's callback,
 * disposes itself and sets a world-map flag.
 */
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;

[Serializable]
public class PlayoffLeaguePopup : UIWindowWithBar
{
	private BaseLeagueInfoVo		    m_leagueInfoVo;
	
	/// <summary>
	/// Raw playoffLeague data, read by _setupLocal, getMyteamRank and drawPlayoff; it is set only
	/// in the constructor and nulled by dispose.
	/// </summary>
	private Hashtable		    		m_leagueData;
	
	private UIPageTable					m_teamTableTop;
	private UIPageTable					m_teamTableBottom;

	private int							m_totalRound;
	private int							m_round;
	/// <summary>
	/// Rows for the top table, two per match. When the league has three rounds it holds the matches
	/// after the first four, otherwise every match; it is padded to six rows.
	/// </summary>
	private Array						m_playoff4 = new	Array();	
	/// <summary>
	/// Rows for the bottom table, two per match for the first four matches; it is filled only when
	/// m_totalRound is 3.
	/// </summary>
	private Array						m_playoff8 = new Array();
	
	public PlayoffLeaguePopup(GameMain p_game) : base(p_game)
	{
		m_leagueData = BaseService.apiData["playoffLeague"] as Hashtable;
		m_leagueInfoVo = new BaseLeagueInfoVo();
        
		parseFile("UIData/PlayoffLeaguePopup");
		name = "PlayoffLeaguePopup";
		_setupLocal();
	}
	
	private void _setupLocal()
	{

		UIButton screenBg = getView("screenBackground") as UIButton;
		screenBg.alpha = 0.01f;
		
		Hashtable tempData = m_leagueData["leagueInfoVo"] as Hashtable;
		
		m_leagueInfoVo.assignVo(tempData);
		
		// m_totalRound later decides in drawPlayoff whether the bottom bracket is drawn; only the
		// value 3 enables it.
		m_totalRound = UnityScript.Lang.UnityBuiltins.parseInt(tempData["leagueTotalRound"].ToString());
		m_round = UnityScript.Lang.UnityBuiltins.parseInt(tempData["leagueRound"].ToString());
		(getView("leagueName") as UILabel).text = tempData["leagueName"].ToString();
		(getView("leagueDescription") as UILabel).text = Localization.getString("TXT_LABEL_LEAGUE_INFO_" + tempData["leagueId"].ToString());
		(getView("leagueStarLabel") as UILabel).text = "x " + m_leagueData["star"].ToString();
		(getView("leagueRankNumLabel") as UILabel).text = "" + getMyteamRank();
		
		// League ids below 7 swap the type logo; any other id keeps the layout's image.
		if( 7 > m_leagueInfoVo.leagueId)
			(getView("typeLogo") as UIImage).image = "League/logo_global-leage";
		
		drawPlayoff();
	}
	
	//自分のチームの順位を返す
	private int getMyteamRank()
	{
		object[] teams = (m_leagueData["leagueTeamVos"] as ArrayList).ToArray();
		Hashtable teamInfo;
		int rank = 0;
		for( int i = 0; i < teams.Length; i++)
		{
			teamInfo = teams[i] as Hashtable;
			if( UnityScript.Lang.UnityBuiltins.parseInt(teamInfo["teamId"].ToString()) == 0)
			{
				rank = UnityScript.Lang.UnityBuiltins.parseInt(teamInfo["rank"].ToString());
				break;
			}
		}
		return rank;
	}
	
	private void drawPlayoff()
	{
		object[] data = (m_leagueData["playoffStandingsVos"] as ArrayList).ToArray();
		Hashtable home;
		Hashtable playoffSet;
		int homeScore;
		int awayScore;
		// i is shared by both loops. After the three-round pass it is 4, so the next loop starts
		// at the fifth match; otherwise it stays 0 and every match feeds the top table.
		int i = 0;
		bool noScore;
		if( m_totalRound == 3)
		{
			for( i = 0; i < 4; i++)
			{
				//決勝スタンバイ
				home = data[i] as Hashtable;
				homeScore = UnityScript.Lang.UnityBuiltins.parseInt(home["homeTeamScore"].ToString());
				awayScore = UnityScript.Lang.UnityBuiltins.parseInt(home["awayTeamScore"].ToString());
				// A 0-0 score counts as not yet played: both teams keep winner true, so no loser
				// image is shown, and neither gets a bracket line.
				noScore = homeScore == 0 && awayScore == 0;
				
				playoffSet = new Hashtable();
				playoffSet["teamId"] = home["homeTeamId"];
				playoffSet["teamLogo"] = home["homeTeamLogoId"];
				playoffSet["teamName"] = home["homeTeamName"];
				// For example, home 3 and away 1 give the home row winner and line true and the
				// away row both false, so the away row shows its loser image.
				playoffSet["winner"] = noScore || homeScore > awayScore;
				playoffSet["line"] = homeScore > awayScore;
				m_playoff8.Add(playoffSet);
				
				playoffSet = new Hashtable();
				playoffSet["teamId"] = home["awayTeamId"];
				playoffSet["teamLogo"] = home["awayTeamLogoId"];
				playoffSet["teamName"] = home["awayTeamName"];
				playoffSet["winner"] = noScore || homeScore < awayScore;
				playoffSet["line"] = homeScore < awayScore;
				m_playoff8.Add(playoffSet);
				
			}
		}
		else
		{
			//三回戦まではごまかす
			(getView("playoffExternal") as UIImage).visible = false;
		}
		//準決勝
		for( ; i < data.Length; i++)
		{
			
			home = data[i] as Hashtable;
			homeScore = UnityScript.Lang.UnityBuiltins.parseInt(home["homeTeamScore"].ToString());
			awayScore = UnityScript.Lang.UnityBuiltins.parseInt(home["awayTeamScore"].ToString());
			noScore = homeScore == 0 && awayScore == 0;
			
			playoffSet = new Hashtable();
			playoffSet["teamId"] = home["homeTeamId"];
			playoffSet["teamLogo"] = home["homeTeamLogoId"];
			playoffSet["teamName"] = home["homeTeamName"];
			playoffSet["winner"] = noScore || homeScore > awayScore;
			playoffSet["line"] = homeScore > awayScore;
			m_playoff4.Add(playoffSet);
			
			playoffSet = new Hashtable();
			playoffSet["teamId"] = home["awayTeamId"];
			playoffSet["teamLogo"] = home["awayTeamLogoId"];
			playoffSet["teamName"] = home["awayTeamName"];
			playoffSet["winner"] = noScore || homeScore < awayScore;
			playoffSet["line"] = homeScore < awayScore;
			m_playoff4.Add(playoffSet);
			
		}
		
		// Pads the top table to six rows with empty hashtables; with two matches, four rows become
		// six. Their teamId is null, so drawTop leaves the logo, name and unknown image as laid
		// out.
		if( m_playoff4.Count < 6)
		{
			i = m_playoff4.Count;
			for( ; i < 6; i++)
			{
				playoffSet = new Hashtable();
				m_playoff4.Add(playoffSet);
			}
		}
		
		
		if( m_totalRound == 3) 
		{
			m_teamTableBottom = getView("teamTableBottom") as UIPageTable;
			m_teamTableBottom.data = m_playoff8;
			m_teamTableBottom.callback = new CallableDelegate(new Action<Hashtable, int>(drawBottom));
			m_teamTableBottom.draw();
			
		}
		else{
			// Without the three-round bracket, the eight bottom connector images are hidden and
			// the bottom table is never drawn.
			i = 0;
			for( ; i < 8; i++)
				(getView("playoff_e_"+ i) as UIImage).visible = false;
		}
		
		m_teamTableTop = getView("teamTableTop") as UIPageTable;
		m_teamTableTop.data = m_playoff4;
		// drawTop takes a row hashtable and its index; wrapping the typed Action in
		// CallableDelegate lets it be assigned as the table's ICallable callback.
		m_teamTableTop.callback = new CallableDelegate(new Action<Hashtable, int>(drawTop));
		m_teamTableTop.draw();
		
		
		
	}


	

	
	/// <summary>
	/// Styles one top-table row. It shows the loser image when winner is false and the playoff_i_
	/// connector for the first four rows, highlights the own team when teamId is 0, and sets the
	/// logo and name only when teamId is present.
	/// </summary>
	private void drawTop(Hashtable p_data, int p_index)
	{
		(m_teamTableTop.getView("loser."+p_index) as UIImage).visible = object.Equals(p_data["winner"], false);
		if( p_index < 4)
			(getView("playoff_i_"+p_index) as UIImage).visible = object.Equals(p_data["line"], true);
		
		// The boxed teamId is compared through the Boo runtime equality operator; padding rows
		// carry a null teamId.
		if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_data["teamId"], 0))
		{
			(m_teamTableTop.getView("self."+p_index) as UIImage).visible = true;
			(m_teamTableTop.getView("otherteam."+p_index) as UIImage).visible = false;
			(m_teamTableTop.getView("teamName."+p_index) as UILabel).textColor = "0xFFFFFF";
			(m_teamTableTop.getView("teamName."+p_index) as UILabel).strokeColor = ColorUtility.HexToRGB("0xFFFFFF");
		}
		else
			(m_teamTableTop.getView("self."+p_index) as UIImage).visible = false;
		
		// Padding rows have no teamId, so they keep the unknown placeholder visible.
		if( p_data["teamId"] != null)
		{
			(m_teamTableTop.getView("teamLogo."+p_index) as UIImage).image = "Logo/a" +p_data["teamLogo"];
			(m_teamTableTop.getView("teamName."+p_index) as UILabel).text = p_data["teamName"] as string;
			(m_teamTableTop.getView("unknown."+p_index) as UIImage).visible = false;
		}		
	}
	/// <summary>
	/// Styles a bottom-table row in the same way as drawTop, using the playoff_e_ connector images
	/// for indexes below 8.
	/// </summary>
	private void drawBottom(Hashtable p_data, int p_index)
	{
		(m_teamTableBottom.getView("loser."+p_index) as UIImage).visible = object.Equals(p_data["winner"], false);
		if( p_index < 8)
			(getView("playoff_e_"+p_index) as UIImage).visible = object.Equals(p_data["line"], true);
		
		if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_data["teamId"], 0))
		{
			(m_teamTableBottom.getView("self."+p_index) as UIImage).visible = true;
			(m_teamTableBottom.getView("otherteam."+p_index) as UIImage).visible = false;
			(m_teamTableBottom.getView("teamName."+p_index) as UILabel).textColor = "0xFFFFFF";
			(m_teamTableBottom.getView("teamName."+p_index) as UILabel).strokeColor = ColorUtility.HexToRGB("0xFFFFFF");
		}
		else
			(m_teamTableBottom.getView("self."+p_index) as UIImage).visible = false;
		
		if( p_data["teamId"] != null)
		{
			(m_teamTableBottom.getView("teamLogo."+p_index) as UIImage).image = "Logo/a" +p_data["teamLogo"];
			(m_teamTableBottom.getView("teamName."+p_index) as UILabel).text = p_data["teamName"] as string;
			(m_teamTableBottom.getView("unknown."+p_index) as UIImage).visible = false;
		}		
	}
	
	
	/**
	 * 帰ってきたときに実行するコールバックの追加
	 */
	public override void addReturnCallback( Boo.Lang.ICallable p_closeCallback)
	{
		base.addReturnCallback( new CallableDelegate(new Action(() => {
			if( p_closeCallback != null) 
				p_closeCallback.Call(new object[0]);
			dispose();
			WorldMapScreen.s_showLeagueInfo = true;
		})) );
	}

	
	/// <summary>
	/// After base cleanup it drops the league references; they are set only in the constructor, so
	/// nothing fills them again.
	/// </summary>
	public override void dispose()
	{
		base.dispose();
		m_leagueData = null;
		m_leagueInfoVo = null;
	}
}
