/*
 * Shows the league map. One button per league in the API's leagueList opens that league's info, a
 * quick-start button in the bottom bar starts a season match, and a nav button goes to PvP.
 * Buttons only put data into BaseService.apiData and send a state message. Answers left in apiData
 * are picked up by update, one per call, turned into a popup and removed. Other code can set the
 * static flag to have the chosen league's info fetched again on the next update.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class WorldMapScreen : UIWindowWithBar
{
	[System.NonSerialized]
	public static int s_selectLeagueId;
	[System.NonSerialized]
	public static bool s_showLeagueInfo;

	private ArrayList m_leagueList;
	private UIContainer m_seasonContainer;
	private bool m_fte;

	public WorldMapScreen(GameMain p_game) : base(p_game)
	{
		// The list is kept at construction because showLeagueInfo clears apiData, which removes it
		// from there.
		m_leagueList = BaseService.apiData["leagueList"] as ArrayList;
		showPolish = false;
		parseFile("UIData/WorldMapScreen");
		name = "WorldMapScreen";
		_setupLocal();
	}

	private void _setupLocal()
	{
		m_seasonContainer = getView("seasonContianer");
		foreach (BaseLeagueInfoVo leagueInfoVo in m_leagueList)
		{
			UIButton seasonButton = m_seasonContainer.getChildBy("season_" + leagueInfoVo.leagueId) as UIButton;
			// Every league button gets the same handler, which reads the league id back from the
			// button's name.
			seasonButton.addClickCallback(new Callback1(selectLeague));
		}

		// quick start sits in the window's bottom bar (the layout's bar is shadowed by it under the name "barContainer")
		UIButton quickStartButton = getView("quickStart") as UIButton;
		quickStartButton.parent.removeElement(quickStartButton);
		getView("barContainer").addElement(quickStartButton);
		quickStartButton.addClickCallback(new Callback1(quickStart));
		UIContainer navContainer = getView("matchNavContainer");
		(navContainer.getChildBy("pvpBtn") as UIButton).addClickCallback(new Callback1(toPVP));
	}

	public override void update()
	{
		base.update();
		UILayer ui = m_game.getUI();
		Hashtable apiData = BaseService.apiData;
		// Only one pending item is handled per update, in this order: league info, regular season,
		// playoff, then a re-request of the chosen league. The rest wait for later updates.
		if (null != apiData["leagueInfo"])
		{
			BaseLeagueInfoVo leagueInfoVo = new BaseLeagueInfoVo();
			// The answer's leagueInfoVo decides the popup: status Handing opens the start popup,
			// and any other status opens the info popup.
			leagueInfoVo.assignVo((apiData["leagueInfo"] as Hashtable)["leagueInfoVo"] as Hashtable);
			// the popups' return closes them, back to the map
			if (leagueInfoVo.leagueStatus != (int)LeagueStatus.Handing)
				(ui.showScreenOver((int)UIScreen.LeagueInfoPopup) as UIWindowWithBar).addReturnCallback(new ActionCallable(delegate() { }));
			else
				(ui.showScreenOver((int)UIScreen.LeagueInfoStartPopup) as UIWindowWithBar).addReturnCallback(new ActionCallable(delegate() { }));
			// Removing each key after its popup is shown makes every answer open its popup once.
			apiData.Remove("leagueInfo");
		}
		else if (null != apiData["regularLeague"])
		{
			(ui.showScreenOver((int)UIScreen.RegularSeasonPopup) as UIWindowWithBar).addReturnCallback(null);
			apiData.Remove("regularLeague");
		}
		else if (null != apiData["playoffLeague"])
		{
			(ui.showScreenOver((int)UIScreen.PlayoffLeaguePopup) as UIWindowWithBar).addReturnCallback(null);
			apiData.Remove("playoffLeague");
		}
		else if (s_showLeagueInfo)
		{
			// The flag is cleared first, so the request is sent once per setting.
			s_showLeagueInfo = false;
			showLeagueInfo(s_selectLeagueId);
		}

		// m_fte makes this screen run the tutorial at most once, and only during the first match,
		// second match or PvP group steps.
		if (!m_fte && (TutorialController.isStatus(Tutorial.FirstMatch) || TutorialController.isStatus(Tutorial.SecondMatch) || TutorialController.isStatus(Tutorial.EnterPvpGroup)))
		{
			m_fte = true;
			TutorialController.run();
		}
	}

	private void selectLeague(UIButton p_button)
	{
		// Example: a button named season_3 gives league id 3. The id is also kept in the static
		// field for later re-requests.
		s_selectLeagueId = int.Parse(p_button.name.Substring("season_".Length));
		showLeagueInfo(s_selectLeagueId);
	}

	private void showLeagueInfo(int p_leagueId)
	{
		// apiData is shared, so clearing it drops any other pending keys before leagueId is set
		// and GET_LEAGUEINFO is sent.
		BaseService.apiData.Clear();
		BaseService.apiData["leagueId"] = p_leagueId;
		m_game.handleMessage(0, GameState.GET_LEAGUEINFO);
	}

	private void quickStart(UIButton p_button)
	{
		// quick start plays the league in hand: none after the player quit a league or its season ended
		bool inLeague = false;
		// The player counts as in a league when any listed league has status Handing. An empty
		// list means no league, and the error popup shows.
		foreach (BaseLeagueInfoVo leagueInfoVo in m_leagueList)
			inLeague = inLeague || leagueInfoVo.leagueStatus == (int)LeagueStatus.Handing;
		if (!inLeague)
		{
			ErrorPopup2 screen = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			screen.setContent(Localization.getString("TXT_NOT_JOIN_LEAGUE"));
			screen.showIcon(false);
		}
		else if (m_game.user.currEnergy >= m_game.user.energySpend)
		{
			// Energy equal to energySpend is enough. startMatchState is set before GOTO_SEASON is
			// sent.
			m_game.user.startMatchState = GameState.GOTO_WORLDMAP;
			m_game.handleMessage(0, GameState.GOTO_SEASON);
		}
		else
		{
			// With too little energy, a confirm popup offers to buy more; its callback opens the
			// buy-energy popup over this screen.
			ConfirmPopup confirmPopup = m_game.getUI().showScreenOver((int)UIScreen.ConfirmPopup) as ConfirmPopup;
			confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_LABEL_BUYENERGY"));
			confirmPopup.setButtonText(Localization.getString("TXT_LABEL_STOREBUY1"), Localization.getString("TXT_BUTTON_CANCEL"));
			confirmPopup.addCallback(new Callback0(buyEnergy));
		}
	}

	private void buyEnergy()
	{
		m_game.getUI().showScreenOver((int)UIScreen.BuyEnergyPopup);
	}

	private void toPVP(UIButton p_button)
	{
		m_game.handleMessage(0, GameState.GOTO_PVP_SEARCH);
	}

	public override void dispose()
	{
		base.dispose();
		// Only instance references are dropped; the static league id and flag keep their values.
		m_leagueList = null;
		m_seasonContainer = null;
	}
}
