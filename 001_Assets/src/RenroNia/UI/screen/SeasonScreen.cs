/*
 * Builds the pre-match screen for a league game from three sources: the current match, the user,
 * and the match's league info table. It shows both teams' logos, names, ratings, plays and
 * win-loss records, plus the coin and exp reward and an optional reward card. The game button
 * starts the match only when current energy covers the energy cost; otherwise it opens an energy
 * error popup. Starting the match and going back both dispose the screen, and update runs each
 * tutorial step at most once per screen.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class SeasonScreen:UIEADBarWindow
{
	private UIButton m_gameButton;
	private Match m_match=null;
	/// <summary>
	/// Each flag is set when its tutorial step has been run from update, so later frames do not run
	/// it again.
	/// </summary>
	private bool m_fteFristMatch =false;
	private bool m_fteSecondMatch =false;
	
	public SeasonScreen(Game p_game) : base(p_game)
	{
		parseFile("UIData/SeasonScreen");
		name="SeasonScreen";
		
		// Runs after parseFile because every view below is looked up by name in the parsed
		// container.
		_setupLocals();
	}
	
	private void _setupLocals()
	{
		addReturnCallback(new ActionCallback(toPrev));
		m_game.user.usePvpOpponent(false);

		m_match = m_game.getMatch();
		Team tUser = m_match.homeTeam;
		Team tAway = m_match.awayTeam;
		// The away name and logo come from user.nextOpponent. The away plays come from
		// m_match.awayTeam and the away rating from the league info table.
		BaseTeamVo oppVo = m_game.user.nextOpponent;

		string userTName = tUser.vo.teamName;
		string awayTName = oppVo.teamName;

		m_gameButton = m_container.getView("gameButton")as UIButton;
		m_gameButton.addClickCallback(new ButtonCallable(toGame));

		string userLogo = "Logo/a"+tUser.vo.logoId.ToString();
		(m_container.getView("userLogo")as UIImage).image = userLogo;
		string awayLogo = "Logo/a"+oppVo.logoId.ToString();
		(m_container.getView("awayLogo")as UIImage).image = awayLogo;
		((UILabel)(m_container.getView("userName")as UILabel)).text=userTName.ToUpper();
		((UILabel)(m_container.getView("awayName")as UILabel)).text=awayTName.ToUpper();

		
		
		var user = m_game.user;
		// The home rating is overwritten with the deck's lineup rating only when a lineup exists;
		// otherwise the team keeps its stored rating, which is what the home rating label shows.
		if(user.deck.lineup!=null){
			var rating=user.deck.lineupRating;
			tUser.vo.rating=rating;
		}
		var currenLeagueInfoVo = user.currentLeagueInfo;
		
		UILabel energyLabel = m_container.getView("energyLabel")as UILabel;
		energyLabel.text = ""+m_game.user.energySpend;

		(m_container.getView("compareButton1")as UIButton).addClickCallback(new ButtonCallable(compareTeam));
		(m_container.getView("compareButton2")as UIButton).addClickCallback(new ButtonCallable(compareTeam));
		
		// Difficulty is reset to Normal each time this screen is built.
		m_match.difficult = MatchDifficult.Normal;
		
		Hashtable info = m_game.getMatch().leagueInfoVo;
		
		UILabel coinsValue = (m_container.getView("coinsLabel")as UILabel);
		UILabel expValue = (m_container.getView("expLabel")as UILabel);
		
		// A missing key gives null here, so ToString throws; matchCoins and matchExp must be
		// present.
		coinsValue.text = (string)info["matchCoins"].ToString();
		expValue.text = (string)info["matchExp"].ToString();
		
		// A player card takes priority over a gear card; with neither, the rewardCard view is left
		// untouched.
		if (info["playerCard"] != null) {
			Hashtable playerInfo = info["playerCard"] as Hashtable;
			PlayerCard playerCard = new PlayerCard();
			playerCard.assignVo(playerInfo);
			(m_container.getView("rewardCard") as UICardV2).assignCard(playerCard);
		}
		else if (info["gearCard"] != null) {
			Hashtable gearInfo = info["gearCard"] as Hashtable;
			GearCard gearCard = new GearCard();
			gearCard.assignVo(gearInfo);
			(m_container.getView("rewardCard") as UICardV2).assignCard(gearCard);
		}

		// Values are parsed through ToString, so they work whether stored as numbers or as
		// strings.
		int leagueType = int.Parse(info["leagueType"].ToString());
		int leagueRound = int.Parse(info["leagueRound"].ToString());
		int totalRound = int.Parse(info["totalRound"].ToString());

		string msg = string.Empty;
		// Type 100 shows regular-season progress, for example round 3 of 10 fills {1} with 3 and
		// {2} with 10. Type 200 names the playoff stage, and any other type leaves the message
		// empty.
		if (leagueType == 100)
		{
			msg = Localization.getString("TXT_LABEL_REGULARSEASON");
			string msg2 = Localization.getString("TXT_LABEL_LEAGUEPROCESS");
			msg2 = msg2.Replace("{1}", leagueRound.ToString());
			msg2 = msg2.Replace("{2}", totalRound.ToString());
			msg = msg + "   " + msg2;
		}
		else if (leagueType == 200)
		{
			msg = getleagueRoundString(leagueRound,totalRound);
		}

		showMessage(msg);
		
		((UILabel)(m_container.getView("homeRatingLabel")as UILabel)).text= ""+m_match.homeTeam.vo.rating;

		((UILabel)(m_container.getView("homeOffenseLabel")as UILabel)).text= m_match.homeTeam.offensivePlayName.ToLower();
		((UILabel)(m_container.getView("homeDefenseLabel")as UILabel)).text= m_match.homeTeam.defensivePlayName.ToLower();
		Hashtable leagueTeamData = m_match.leagueInfoVo["leagueTeam"] as Hashtable;
		((UILabel)(m_container.getView("awayRatingLabel")as UILabel)).text= ""+leagueTeamData["rating"].ToString();


		((UILabel)(m_container.getView("awayOffenseLabel")as UILabel)).text= m_match.awayTeam.offensivePlayName.ToLower();
		((UILabel)(m_container.getView("awayDefenseLabel")as UILabel)).text= m_match.awayTeam.defensivePlayName.ToLower();


		
		string standingStr = Localization.getString("TXT_LABEL_STANDING");
		
		
		int homeWin = int.Parse(info["homeWin"].ToString());
		// Losses are derived as played minus wins, for example 7 played with 5 wins gives 5 for
		// {1} and 2 for {2} in the standing text.
		int homeLose = int.Parse(info["homePlayed"].ToString()) - homeWin;
		
		int awayWin = int.Parse(info["awayWin"].ToString());
		int awayLose = int.Parse(info["awayPlayed"].ToString()) - awayWin;
		
		((UILabel)(m_container.getView("userStanding")as UILabel)).text = standingStr.Replace("{1}",homeWin.ToString()).Replace("{2}",homeLose.ToString());
		((UILabel)(m_container.getView("awayStanding")as UILabel)).text = standingStr.Replace("{1}",awayWin.ToString()).Replace("{2}",awayLose.ToString());
		
	}

	/// <summary>
	/// Maps rounds remaining to a stage name: total 4 and current 2 gives diff 2, a quarter-final;
	/// diff 1 gives a semi-final and diff 0 the final. Any other difference returns null, which is
	/// then passed to showMessage.
	/// </summary>
	private string getleagueRoundString(int current, int total)
	{
		int diff = total - current;
		if (diff == 2)
		{
			return Localization.getString("TXT_SEASON_GAMEQUART");
		}
		else if (diff == 1)
		{
			return Localization.getString("TXT_SEASON_GAMESEMI");
		}
		else if (diff == 0) {
			return Localization.getString("TXT_SEASON_GAMEFINAL");
		}
		
		return null;
	}
	
	
	
	
	private void toPrev()
	{
		// Sends the user back to the stage stored in startMatchState before this screen is
		// disposed.
		m_game.handleMessage(Message.CHANGE_STAGE,m_game.user.startMatchState);
		
		dispose();
	}
	
	private void compareTeam(UIButton p_button)
	{
		CompareTeamScreen screen = m_game.getUI().showScreenOver((int)UIScreens.CompareTeamScreen) as CompareTeamScreen;
		// Both compare buttons share this handler; the comparison screen opens over this one.
		screen.initForLeagueMatch();
	}
	public override void update()
	{
		base.update();
		// The else-if means at most one tutorial step runs per update call.
		if(!m_fteFristMatch && TutorialController.isStatus(Tutorial.FirstMatch)){
			m_fteFristMatch =  true;
			TutorialController.run();
		}
		else if( !m_fteSecondMatch && TutorialController.isStatus(Tutorial.SecondMatch)){
			m_fteSecondMatch = true;
			TutorialController.run();
		}
		
	}
	public override void dispose()
	{
		base.dispose();
	}
	
	
	private void toGame(UIButton p_button)
	{
		var user = m_game.user;
		// Equal values are enough, for example 5 energy against a cost of 5 starts the match. The
		// match is marked as neither PvP nor club PvP before startMatch.
		if (user.currEnergy >= user.energySpend) {
			m_match.isPvp = false;
			m_match.isClubPvp = false;
			m_game.startMatch();
			dispose();
		} else {
			ErrorPopup2 screen = m_game.getUI().showScreenOver((int)UIScreens.ErrorPopup2) as ErrorPopup2;
			screen.setContent(Localization.getString("TXT_LABEL_NOMOREENERGY"));
			screen.showIcon(false);
			screen.setButton(Localization.getString("TXT_BUTTON_BACK"));
		}
	}

	protected override void toLanding()
	{
		// The selected league id is static, so clearing it here affects every WorldMapScreen.
		WorldMapScreen.s_selectLeagueId = 0;
		base.toLanding();
	}
}
