/*
 * Shows the halftime scoreboard: score, team names and logos, plus a swipe list of statistics
 * pages that the left and right buttons step through. In the list data, -1 stands for the team
 * totals page and 0 for the per-player page, and drawDataPanel fills both. Filling the player page
 * also collects each side's on-court player names. moveOneFinished then shows those names as the
 * page changes, along with a position title and a moving dot. The continue button resumes the
 * match and disposes the window.
 */
using Array = UnityScript.Lang.Array;

public class MatchHalfTimeWindow : UIWindow {
	private string title = "";
	
	private UIButton m_leftBtn;
	private UIButton m_rightBtn;
	
	private Array m_homePlayers;
	private Array m_awayPlayers;
	
	protected UISwipeList m_pageTable;
	
	protected GameMain m_game;
	
	public MatchHalfTimeWindow (GameMain p_game) {
		m_game = p_game;
		
		parseFile("UIData/MatchHalftimeWindow");
		name = "MatchHalftimeWindow";
		
		_setup();	
		// When the player controls the match and it is still period 1, the window resumes play and
		// disposes itself at once, right after being built.
		if (m_game.getMatch().isPControl && m_game.getMatch().period == 1) {
			m_game.resumeMatch();
			dispose();
		}
	}
	
	private void _setup() {
		Team homeTeam = m_game.getMatch().homeTeam;
		Team awayTeam = m_game.getMatch().awayTeam;
		User user = m_game.user;
		BaseLeagueInfoVo info = user.currentLeagueInfo;

		m_homePlayers = new Array();
		m_awayPlayers = new Array();

		(getView("title0") as UILabel).rotation = -2;
		(getView("score") as UILabel).text = "" + homeTeam.score + " - " + awayTeam.score;
		(getView("homeName") as UILabel).text = homeTeam.vo.teamName.ToUpper();
		(getView("awayName") as UILabel).text = awayTeam.vo.teamName.ToUpper();
	
		m_leftBtn = getView("leftBtn") as UIButton;
		m_rightBtn = getView("rightBtn") as UIButton;
		
		m_leftBtn.addClickCallback(new ScriptCallback(leftBtnClick));
		m_rightBtn.addClickCallback(new ScriptCallback(rightBtnClick));
		
		(getView("continueButton") as UIButton).addClickCallback(new ScriptCallback(buttonClick));
		
		Match m = m_game.getMatch();
		string homeLogoStr = "Logo/a" + m.homeTeam.vo.logoId;
		UIImage homeLogoImage = getView("homeLogo") as UIImage;
		homeLogoImage.image = homeLogoStr;

		string awayLogoStr = "Logo/a" + m.awayTeam.vo.logoId;
		UIImage awayLogoImage = getView("awayLogo") as UIImage;
		awayLogoImage.image = awayLogoStr;

		m_pageTable = getView("dataList") as UISwipeList; 
		// The list passes callback arguments as an object array. Here the first is the page data,
		// and the next two are converted to ints for the set and point that address the cell
		// views.
		m_pageTable.callback = new ScriptCallback(p_args => { drawDataPanel(p_args[0], System.Convert.ToInt32(p_args[1]), System.Convert.ToInt32(p_args[2])); return null; });
		m_pageTable.moveOneCallback = new ScriptCallback(p_args => { moveOneFinished(System.Convert.ToInt32(p_args[0]), System.Convert.ToInt32(p_args[1])); return null; });
		// Only -1 and 0 have drawing branches in drawDataPanel, so the entries 1 to 4 draw nothing
		// there.
		m_pageTable.data = new int[] { -1, 0, 1, 2, 3, 4 };
		m_pageTable.draw();
	}
	
	private void leftBtnClick() {
		m_pageTable.moveLeft();
		
	}
	
	private void rightBtnClick() {
		m_pageTable.moveRight();
		
	}
	
	/// <summary>
	/// Pages 1 to 5 read player names at index pageNum - 1, so they rely on the "0" page having
	/// filled both name arrays first.
	/// </summary>
	private void moveOneFinished(int pageNum, int direction) {
		UILabel title = getView("title0") as UILabel;
		UIImage dot = getView("dotImg") as UIImage;
	 	UILabel leftNameLabel = getView("nameLeftLbl") as UILabel;
		UILabel rightNameLabe = getView("nameRightLbl") as UILabel;
		UIContainer left = getView("nameLeft") as UIContainer;
		UIContainer right = getView("nameRight") as UIContainer;

		if(pageNum == 0) {
			title.text = this.title;
			m_leftBtn.enabled = false;

			left.visible = right.visible = false;
		}
		else if(pageNum == 1) {
			// Moving forward from page 0 to page 1 saves the current title, which a return to page
			// 0 restores.
			if(direction == 1) 
				this.title = title.text;
				
			m_leftBtn.enabled = true;
			left.visible = right.visible = true;
			leftNameLabel.text = (string)m_homePlayers[0];
			rightNameLabe.text = (string)m_awayPlayers[0];
			title.text = Localization.getString("TXT_POSITION_PG");
		}
		else if(pageNum == 2) {
			leftNameLabel.text = (string)m_homePlayers[1];
			rightNameLabe.text = (string)m_awayPlayers[1];
			title.text = Localization.getString("TXT_POSITION_SG");
		}
		else if(pageNum == 3) {
			leftNameLabel.text = (string)m_homePlayers[2];
			rightNameLabe.text = (string)m_awayPlayers[2];
			title.text = Localization.getString("TXT_POSITION_SF");
		}
		else if(pageNum == 4) {
			m_rightBtn.enabled = true;
			leftNameLabel.text = (string)m_homePlayers[3];
			rightNameLabe.text = (string)m_awayPlayers[3];
			title.text = Localization.getString("TXT_POSITION_PF");
		}
		else if(pageNum == 5) {
			m_rightBtn.enabled = false;
			leftNameLabel.text = (string)m_homePlayers[4];
			rightNameLabe.text = (string)m_awayPlayers[4];
			title.text = Localization.getString("TXT_POSITION_C");
		}
		
		// The dot moves 15 units per step: right when direction is 1 and left for any other value.
		// A forward step from page 2 to page 3 adds 15 to its x.
		if(direction == 1)
			dot.x += 15;
		else
			dot.x -= 15;
	}
	
	public virtual void drawDataPanel(object p_data, int p_set, int p_point) {
		// Set and point form the suffix of every cell view name. For example, set 2 and point 0
		// give "shots.2,0".
		string stringEnd = "" + p_set + "," + p_point;
		
		Team homeTeam = m_game.getMatch().homeTeam;
		Team awayTeam = m_game.getMatch().awayTeam;
		
		if(p_data.ToString() == "-1") {
			// In each stat container, child 0 holds the home value and child 1 the away value.
			UIContainer shotsContainer = m_pageTable.getView("shots." + stringEnd) as UIContainer;
			(shotsContainer.children[0] as UILabel).text = "" + getHomeTeamShotPercentage();
			(shotsContainer.children[1] as UILabel).text = "" + getAwayTeamShotPercentage();
			
			UIContainer goalsContainer = m_pageTable.getView("goals." + stringEnd) as UIContainer;
			(goalsContainer.children[0] as UILabel).text = "" + homeTeam.statistics.successfulFieldGoals;
			(goalsContainer.children[1] as UILabel).text = "" + awayTeam.statistics.successfulFieldGoals;
			
			UIContainer assistsContainer = m_pageTable.getView("assists." + stringEnd) as UIContainer;
			(assistsContainer.children[0] as UILabel).text = "" + homeTeam.statistics.assists;
			(assistsContainer.children[1] as UILabel).text = "" + awayTeam.statistics.assists;
			
			UIContainer threePointersContainer = m_pageTable.getView("3pointers." + stringEnd) as UIContainer;
			(threePointersContainer.children[0] as UILabel).text = "" + homeTeam.statistics.successfulThreePointers;
			(threePointersContainer.children[1] as UILabel).text = "" + awayTeam.statistics.successfulThreePointers;
			
			// Rebounds are offensive plus defensive, so 4 and 11 show as 15.
			UIContainer reboundsContainer = m_pageTable.getView("rebounds." + stringEnd) as UIContainer;
			(reboundsContainer.children[0] as UILabel).text = "" + (homeTeam.statistics.offensiveRebounds + homeTeam.statistics.defensiveRebounds);
			(reboundsContainer.children[1] as UILabel).text = "" + (awayTeam.statistics.offensiveRebounds + awayTeam.statistics.defensiveRebounds);
			
			UIContainer blocksContainer = m_pageTable.getView("blocks." + stringEnd) as UIContainer;
			(blocksContainer.children[0] as UILabel).text = "" + homeTeam.statistics.blocks;
			(blocksContainer.children[1] as UILabel).text = "" + awayTeam.statistics.blocks;
			
			UIContainer stealsContainer = m_pageTable.getView("steals." + stringEnd) as UIContainer;
			(stealsContainer.children[0] as UILabel).text = "" + homeTeam.statistics.steals;
			(stealsContainer.children[1] as UILabel).text = "" + awayTeam.statistics.steals;
		}
		else if(p_data.ToString() == "0") {
			Player homePlayer;
			Player awayPlayer;
			
			// Both name lists are rebuilt on each draw of this page, so a redraw does not append
			// duplicates.
			m_homePlayers.Clear();
			m_awayPlayers.Clear();

			for (int i=0; i<m_game.getMatch().homeTeam.courtPlayers.Count; i++) {
				homePlayer = m_game.getMatch().homeTeam.courtPlayers[i];
				// Player cells are addressed by position + 1 with point 0, not by the page's own
				// set and point. A player at position 0 writes to "shots.1,0". Names are pushed in
				// courtPlayers order.
				int homePosition = homePlayer.position + 1;
				
				assignPlayerData("" + homePosition + "," + 0, 0, homePlayer);
				m_homePlayers.push(homePlayer.playerName);
			}
			
			for (int i=0; i<m_game.getMatch().awayTeam.courtPlayers.Count; i++) {
				awayPlayer = m_game.getMatch().awayTeam.courtPlayers[i];
				int awayPosition = awayPlayer.position + 1;
				
				// controlIndex 1 writes away values into the second child of each container,
				// beside the home value at index 0.
				assignPlayerData("" + awayPosition + "," + 0, 1, awayPlayer);
				m_awayPlayers.push(awayPlayer.playerName);
			}
		}
	}

	private void assignPlayerData(string p_stringEnd, int controlIndex, Player player) {
		UIContainer shotsContainer = m_pageTable.getView("shots." + p_stringEnd) as UIContainer;
		(shotsContainer.children[controlIndex] as UILabel).text = "" + getPlayerShotPercentage(player.statistics);
		
		UIContainer goalsContainer = m_pageTable.getView("goals." + p_stringEnd) as UIContainer;
		(goalsContainer.children[controlIndex] as UILabel).text = "" + player.statistics.successfulFieldGoals;
		
		UIContainer assistsContainer = m_pageTable.getView("assists." + p_stringEnd) as UIContainer;
		(assistsContainer.children[controlIndex] as UILabel).text = "" + player.statistics.assists;
		
		UIContainer threePointersContainer = m_pageTable.getView("3pointers." + p_stringEnd) as UIContainer;
		(threePointersContainer.children[controlIndex] as UILabel).text = "" + player.statistics.successfulThreePointers;
		
		UIContainer reboundsContainer = m_pageTable.getView("rebounds." + p_stringEnd) as UIContainer;
		(reboundsContainer.children[controlIndex] as UILabel).text = "" + (player.statistics.offensiveRebounds + player.statistics.defensiveRebounds);
		
		UIContainer blocksContainer = m_pageTable.getView("blocks." + p_stringEnd) as UIContainer;
		(blocksContainer.children[controlIndex] as UILabel).text = "" + player.statistics.blocks;
		
		UIContainer stealsContainer = m_pageTable.getView("steals." + p_stringEnd) as UIContainer;
		(stealsContainer.children[controlIndex] as UILabel).text = "" + player.statistics.steals;
	}
	
	private void buttonClick(UIButton p_button) {
		// The match is resumed before dispose clears m_game.
		m_game.resumeMatch();
		dispose();
	}

	private int getPlayerShotPercentage(PlayerStatistics p_statistics) {
		int attempts = p_statistics.attemptedFieldGoals;
		
		// Integer math truncates: 7 made of 15 attempts gives 700 / 15 = 46. Zero attempts returns
		// 0 and skips the division.
		return attempts != 0? (p_statistics.successfulFieldGoals * 100 / attempts): 0;
	}
	
	private int getHomeTeamShotPercentage() {
		// Same truncating percentage as the player version, taken from the home team's totals.
		TeamStatistics statistics = m_game.getMatch().homeTeam.statistics;
		int attempts = statistics.attemptedFieldGoals;
		
		return attempts != 0? (statistics.successfulFieldGoals * 100 / attempts): 0;
	}
	
	private int getAwayTeamShotPercentage() {
		TeamStatistics statistics = m_game.getMatch().awayTeam.statistics;
		int attempts = statistics.attemptedFieldGoals;
		
		return attempts != 0? (statistics.successfulFieldGoals * 100 / attempts): 0;
	}
	
	public override void dispose() {
		m_game = null;
		m_pageTable = null;
		if(null != m_homePlayers)
			m_homePlayers.Clear();
		if(null != m_awayPlayers)
			m_awayPlayers.Clear();
		dispose(true,true);

	}
}
