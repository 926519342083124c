/*
 * Lets the player name a team and pick its logo and jersey. The choices are held in the EditUser
 * object, filled from the user's team, so the team itself changes only after the server accepts
 * them. save puts the fields into BaseService.apiData, wires CREATE_TEAM to its next state and
 * sends that message. onFinish then either copies the choices into the team or takes the wiring
 * back and shows an error.
 */
using System.Collections;
[System.Serializable]
public class CreateTeamScreen : UIWindow
{
	/// <summary>
	/// Jerseys are numbered from 0 to JERSEY_COUNT - 1. With 6, the views jersey0 to jersey5 and
	/// jerseyLight0 to jerseyLight5 are looked up.
	/// </summary>
	[System.NonSerialized]
	public static int JERSEY_COUNT = 6;

	private GameMain m_game;
	private UITextInput m_nameInput;
	private UIImage m_logoImage;
	private UIImage m_jerseyImage;
	private EditUser m_editUser;

	public CreateTeamScreen(GameMain p_game)
	{
		m_game = p_game;
		this.parseFile("UIData/CreateTeamScreen");
		this.name = "createTeamScreen";
		_setupLocal();
	}

	private void _setupLocal()
	{
		BaseTeamVo2 teamVo = m_game.user.teamVo;
		// Every field that save sends is set from the current team, so editing starts from the
		// team as it is.
		m_editUser = EditUser.getInstance();
		m_editUser.userId = m_game.user.userId;
		m_editUser.teamName = teamVo.teamName;
		m_editUser.logoId = teamVo.logoId;
		m_editUser.jerseyId = teamVo.jerseyId;
		m_editUser.primaryColorId = teamVo.primaryColorId;
		m_editUser.secondaryColorId = teamVo.secondaryColorId;

		m_nameInput = this.getView("nameInput") as UITextInput;
		m_nameInput.text = teamVo.teamName;
		m_logoImage = this.getView("logoImage") as UIImage;
		m_jerseyImage = this.getView("jerseyImage") as UIImage;
		(this.getView("logoButton") as UIButton).addClickCallback(new Callback1(chooseLogo));
		for (int i = 0; i < JERSEY_COUNT; i++)
			(this.getView("jersey" + i) as UIButton).addClickCallback(new Callback1(chooseJersey));
		(this.getView("saveButton") as UIButton).addClickCallback(new Callback1(save));
		// Showing the current logo and jersey also writes them into m_editUser, which already
		// holds them.
		showLogo(m_editUser.logoId);
		showJersey(m_editUser.jerseyId);
	}

	private void chooseLogo(UIButton p_button)
	{
		// The popup opens with the current logo selected, and on close calls showLogo with the id
		// it closes with.
		ChooseTeamLogoPopup.m_selectedLogo = m_editUser.logoId;
		ChooseTeamLogoPopup popup = m_game.getUI().showScreenOver((int)UIScreen.ChooseTeamLogoPopup) as ChooseTeamLogoPopup;
		popup.addCloseCallback(new Call<int>(showLogo));
	}

	private void showLogo(int p_logoId)
	{
		m_editUser.logoId = p_logoId;
		// Example: logo 12 shows the image Logo/a12.
		m_logoImage.image = "Logo/a" + p_logoId;
	}

	private void chooseJersey(UIButton p_button)
	{
		// Example: the button jersey4 gives jersey 4.
		showJersey(int.Parse(p_button.name.Substring("jersey".Length)));
	}

	private void showJersey(int p_jerseyId)
	{
		m_editUser.jerseyId = p_jerseyId;
		m_jerseyImage.image = "Create Team/CreateTeam_Icon_Jersey_" + p_jerseyId;
		// Only the chosen jersey's light is visible; an id outside 0 to 5 leaves every light
		// hidden.
		for (int i = 0; i < JERSEY_COUNT; i++)
			(this.getView("jerseyLight" + i) as UIImage).visible = i == p_jerseyId;
	}

	private void save(UIButton p_button)
	{
		string teamName = m_nameInput.text.Trim();
		// Because of the Trim, a name of only spaces counts as empty: a popup asks for a name and
		// nothing is sent.
		if (teamName == string.Empty)
		{
			InfoPopup infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
			infoPopup.showIcon(false);
			infoPopup.setContent(Localization.getString(Localization.TXT_LABEL_TEAM_NAME));
			return;
		}
		m_editUser.teamName = teamName;
		Hashtable apiData = BaseService.apiData;
		// Clearing first means only these six fields go with the request.
		apiData.Clear();
		apiData["userId"] = m_editUser.userId;
		apiData["teamName"] = m_editUser.teamName;
		apiData["logoId"] = m_editUser.logoId;
		apiData["jerseyId"] = m_editUser.jerseyId;
		apiData["primaryColorId"] = m_editUser.primaryColorId;
		apiData["secondaryColorId"] = m_editUser.secondaryColorId;

		// the first team goes on to the stadium and its tutorial; an edited one back to the team
		if (m_game.user.isFirstLogin() && !m_game.user.createTeamWhenFirstLogin)
			m_game.gameController.connectState(GameState.CREATE_TEAM, GameState.GOTO_STADIUM);
		else
			m_game.gameController.connectState(GameState.CREATE_TEAM, GameState.GOTO_CARDCONTROL);
		// The next state is wired before CREATE_TEAM is sent; on a server error, onFinish takes
		// that wiring back.
		m_game.handleMessage(0, GameState.CREATE_TEAM);
	}

	// Invoked by the CREATE_TEAM state with the server's answer
	public virtual void onFinish(string p_string)
	{
		// The answer is JSON whose jsonResponse object carries the statusCode that decides
		// success.
		Hashtable jsonResponse = (MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable)["jsonResponse"] as Hashtable;
		int statusCode = int.Parse(jsonResponse["statusCode"].ToString());
		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			BaseTeamVo2 teamVo = m_game.user.teamVo;
			// The edited values reach the team only on success.
			teamVo.teamName = m_editUser.teamName;
			teamVo.logoId = m_editUser.logoId;
			teamVo.jerseyId = m_editUser.jerseyId;
			teamVo.primaryColorId = m_editUser.primaryColorId;
			teamVo.secondaryColorId = m_editUser.secondaryColorId;
			// a new team's tutorial begins here
			if (m_game.user.isFirstLogin() && !m_game.user.createTeamWhenFirstLogin)
				TutorialController.runFTE(Tutorial.CreateTeam);
			// This is set after the check above, so the tutorial starts only on the first
			// successful save at first login. Later saves are wired to GOTO_CARDCONTROL.
			m_game.user.createTeamWhenFirstLogin = true;
		}
		else
		{
			// stay here: take back the way on
			m_game.gameController.takeState(GameState.CREATE_TEAM);
			ErrorPopup2 errorPopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorPopup.showIcon(false);
			errorPopup.setContent(Localization.getString("TXT_LABEL_SERVERERROR"));
		}
	}

	public override void dispose()
	{
		// After the base disposal, the screen drops its references to the game, its views and the
		// edit data.
		base.dispose(true, true);
		m_game = null;
		m_nameInput = null;
		m_logoImage = null;
		m_jerseyImage = null;
		m_editUser = null;
	}
}
