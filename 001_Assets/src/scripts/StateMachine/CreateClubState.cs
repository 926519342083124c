/*
 * Creates a club through the service layer unless the user already belongs to one, then moves on
 * to the next queued state. enter either marks the call as finished at once or sends userId,
 * logoId and clubName, the last two read from the shared BaseService.apiData. onCallFinish parses
 * the JSON reply. On success it debits diamonds and sets hasInClub; for some status codes it shows
 * an InfoPopup; in every case it sets m_callFinished. update polls that flag each tick, takes the
 * state queued under CREATE_CLUB and disposes any loading screen the base class showed. exit
 * disposes the pending request.
 */
using UnityEngine;
using MiniJSON;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class CreateClubState : GameAPIState
{

	private Game m_game;
    private bool m_callFinished = false;
    private HttpRequest m_call;

	public CreateClubState()
	{
	}
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
        // Without this reset, a flag left true by an earlier pass through this instance would make
        // update leave before the new call returns.
        m_callFinished = false;
		this.m_game = p_gameController.game;
        // A user already in a club skips the request. The flag is set straight away, so update
        // moves on at the next tick with no wallet or UI change.
        if (m_game.user.hasInClub)
            m_callFinished = true;
        else
            createClub();
	}

    private void createClub()
    {
        System.Collections.Hashtable hashData = new System.Collections.Hashtable();
        hashData["userId"] = m_game.user.userId;
        // logoId and clubName must already be in BaseService.apiData; ToString on a missing key
        // throws a NullReferenceException here.
        hashData["logoId"] = BaseService.apiData["logoId"].ToString();
        hashData["clubName"] = BaseService.apiData["clubName"].ToString();
        // The request is kept so exit can dispose it if the state is left before the reply
        // arrives.
        m_call = ServiceLayer.getService().createClub(hashData, new StringCallback(onCallFinish));
    }
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		if (m_callFinished)
		{
			// takeState gives the state queued for CREATE_CLUB or null. With null nothing changes,
			// and the same check runs again on the next tick.
			string nextState = p_gameController.takeState(GameState.CREATE_CLUB);
			
			if (null != nextState)
				p_gameController.changeState(nextState);
            // GameAPIState.update only creates m_loadScreen once the wait threshold passes, so a
            // fast reply leaves it null.
            if (null != m_loadScreen)
				m_loadScreen.dispose();

        }
	}
	
	public override void exit(GameController p_gameController)
	{
        if (m_call != null)
            m_call.dispose();

		base.exit(p_gameController);
		this.m_game = null;
	}
    private void onCallFinish(string p_string)
    {
        System.Collections.Hashtable result = MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable;
        System.Collections.Hashtable jsonResponse = result["jsonResponse"] as System.Collections.Hashtable;
        bool l_response = false;
        if (jsonResponse["response"] != null)
            l_response =  bool.Parse(jsonResponse["response"].ToString());
        // The status is compared with ServiceLayer.SERVER_SUCCESS and with several literal codes.
        // A code that matches none of them still ends the state through the final assignment
        // below.
        int l_statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
        InfoPopup errorPopup = null;
        if (l_statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            Debug.Log("l_response " + l_response);
            ((User)m_game.user).wallet.addDiamond(-m_game.user.club.createNeedDiamond);
            m_game.user.hasInClub = true;
            m_callFinished = true;
            m_game.handleMessage(0, GameState.GOTO_CLUB);

        }

        if (l_statusCode == 13000)
        {
            // Each of these status codes shows one InfoPopup over the current screen, with the
            // icon hidden and a localized text picked per code; 13031 and 13033 use the same text
            // key.
            errorPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_LABEL_HAS_CLUB_TEXT"));
            m_callFinished = true;
        }
        if (l_statusCode == 13031)
        {
            errorPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_LABEL_SAME_CLUB_NAME"));
            m_callFinished = true;
        }
        if (l_statusCode == 13032)
        {
            errorPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_LABEL_NOT_ENOUGH_VIP"));
            m_callFinished = true;
        }
        if (l_statusCode == 13033)
        {
            errorPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_LABEL_SAME_CLUB_NAME"));
            m_callFinished = true;
        }
        // Set unconditionally so that any reply, including one with an unlisted status code, lets
        // update leave this state.
        m_callFinished = true;

    }
	
}
