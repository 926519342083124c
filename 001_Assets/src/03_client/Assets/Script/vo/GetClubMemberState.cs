/*
 * Fetches the member list of the user's club and shows it on the club screen. enter calls
 * getClubMember with the club id and keeps the returned request so exit can dispose it. The
 * callback stores the response array on the user's club and asks an open club screen to show the
 * members. If the user is no longer in the club, it shows a popup whose callback sends the game to
 * the stadium. update waits for the finished flag, changes to the state queued for GET_CLUB_MEMBER
 * and disposes the loading screen.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class GetClubMemberState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished;
    private HttpRequest m_call;

    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        getClubMember();
    }

    private void getClubMember ()
    {
        Hashtable parameters = new Hashtable();
        parameters["clubId"] = m_game.user.club.clubId;
        m_call = ServiceLayer.getService().getClubMember(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string _next = p_gameController.takeState(GameState.GET_CLUB_MEMBER);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }

            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    public override void exit (GameController p_gameController)
    {
        if (m_call != null)
        {
            // The request is disposed before the base exit runs, so a call still in flight is
            // released together with the state.
            m_call.dispose();
        }

        base.exit(p_gameController);
        m_game = null;
    }

    private void onCallFinish (string p_string)
    {
        Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable json = o["jsonResponse"] as Hashtable;
        UnityScript.Lang.Array response = null;
        // A missing response leaves the array null, so even on success the club's member list
        // stays as it was.
        if (json["response"] != null)
        {
            response = (json["response"] as ArrayList).ToArray();
        }

        int code = int.Parse(json["statusCode"].ToString());
        ClubScreen clubScreen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
        m_callFinished = true;
        if (code == ServiceLayer.SERVER_SUCCESS)
        {
            if (null != response)
            {
                m_game.user.club.clubMember = response;
                if (clubScreen != null)
                {
                    clubScreen.showClubMember();
                }
            }
        }
        else if (ServiceLayer.OUTOF_CLUB == code)
        {
            ErrorPopup2 errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_OUTOF_CLUB"));
            Game game = m_game;
            errorPopup.addCallback(new ActionCallback(() => game.handleMessage(0, GameState.GOTO_STADIUM)));
        }
        else
        {
            // On other error codes the club screen is still told to show members, with no new data
            // stored.
            if (clubScreen != null)
            {
                clubScreen.showClubMember();
            }

            m_callFinished = true;
        }
    }
}
