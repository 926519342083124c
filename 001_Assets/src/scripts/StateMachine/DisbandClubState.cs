/*
 * Asks the service to disband a club. On a successful reply it updates the user's club data and
 * shows an ErrorPopup2 whose callback sends GOTO_STADIUM. enter builds the request from the user
 * id and an optional clubId taken from BaseService.apiData. onCallFinish sets m_callFinished
 * before parsing, so update leaves for the state queued under DISBAND_CLUB whatever the reply
 * holds. The class derives from GameState directly, so no GameAPIState loading screen appears
 * while it waits.
 */
using System.Collections;
using UnityScript.Lang;
    
[System.Serializable]
public class DisbandClubState : GameState
{
    private Game m_game;
    private bool m_callFinished = false;

    public DisbandClubState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        this.m_game = p_gameController.game;
        System.Object tmp = BaseService.apiData["clubId"];
        System.Collections.Hashtable m_object = new System.Collections.Hashtable();
        // userId is sent as a string by concatenating it with an empty string.
        m_object["userId"] = m_game.user.userId + "";
        // clubId is optional. Without it the key is left out of the request. With it, the text is
        // parsed, so "12" becomes 12 and non-numeric text throws a FormatException.
        if (tmp != null)
            m_object["clubId"] = int.Parse(tmp.ToString());
        ServiceLayer.getService().disbandClub(m_object, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);

        if (m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.DISBAND_CLUB);

            if (null != nextState)
                p_gameController.changeState(nextState);

        }
    }
    private void onCallFinish(string p_string)
    {
        // Set before parsing so update can move on regardless of what the reply contains.
        m_callFinished = true;
        Hashtable jsonObj = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable tmpObj = jsonObj["jsonResponse"] as Hashtable;
        System.Object response = tmpObj["response"];
        int statusCode = UnityBuiltins.parseInt(tmpObj["statusCode"].ToString());
        // Any status other than SERVER_SUCCESS shows nothing, and the state still leaves through
        // the flag already set.
        if (statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            UserV2 user = this.m_game.user;
           
            // RuntimeServices.ToBool judges the untyped response value. A true response takes the
            // disband branch; other values show the failure text instead.
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(response))
            {
                user.hasInClub = false;
                // A new empty ClubVo replaces the old club, so later reads of user.club find no
                // leftover club data.
                user.club = new ClubVo();
                ErrorPopup2 popup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
                popup.setContent(Localization.getString("TXT_DISBAND_CLUB_SUCCESS"));
                popup.addCallback(new ActionCallback(delegate()
                {
                    m_game.handleMessage(0, GameState.GOTO_STADIUM);
                }));
            }
            else
            {
                ErrorPopup2 popup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
                popup.showIcon(false);
                popup.setContent(Localization.getString("TXT_DISBAND_CLUB_FAILD"));
                popup.addCallback(new ActionCallback(delegate()
                {
                    m_game.handleMessage(0, GameState.GOTO_STADIUM);
                }));
            }
        }

    }
    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        this.m_game = null;
    }
}
