/*
 * Starts a club PvP match from a club message and advances only once the server accepts. enter
 * sends the user id and the "messageId" from BaseService.apiData to clubMatchStart. On success the
 * callback rejects a match whose opponent is the user. Otherwise it loads the opponent into the
 * away team, marks the match as club PvP rather than ordinary PvP, and starts it. m_status moves
 * from UNKNOWN to PROCEED on success, and update polls it before changing to the state queued for
 * GET_CLUBMATCHINFO.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class GetClubMatchInfoState : GameState
{
    private Game m_game;
    /// <summary>
    /// Stays UNKNOWN after any failure status or a self-match, so update does not leave in those
    /// cases.
    /// </summary>
    private int m_status;

    public GetClubMatchInfoState()
    {
        m_status = UNKNOWN;
        
    }

    [System.NonSerialized]
    private static int PROCEED = 1;
    [System.NonSerialized]
    private static int UNKNOWN = -1;
    [System.NonSerialized]
    private static int ERROR = 2;
    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        m_status = UNKNOWN;
        m_game = p_gameController.game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        parameters["messageId"] = BaseService.apiData["messageId"] + string.Empty;
        ServiceLayer.getService().clubMatchStart(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_status == PROCEED)
        {
            string _next = p_gameController.takeState(GameState.GET_CLUBMATCHINFO);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
        }
    }

    public override void exit (GameController p_gameController)
    {
        base.exit(p_gameController);
        m_game = null;
    }



    private void onCallFinish (string p_string)
    {
        // m_game is null after exit, so a reply that arrives after the state has left is ignored.
        if (null != m_game)
        {
            Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
            Hashtable json = o["jsonResponse"] as Hashtable;
            Hashtable response = json["response"] as Hashtable;
            int code = int.Parse(json["statusCode"].ToString());
            ErrorPopup2 errorPopup = null;
            if (code == ServiceLayer.SERVER_SUCCESS)
            {
                if (null != response)
                {
                    if (isStartMatchToSelf(response["matchInfo"] as Hashtable) == true)
                    {
                        errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
                        errorPopup.showIcon(false);
                        errorPopup.setContent(Localization.getString("TXT_CANNOT_FIGHT_SELF"));
                        // Returning here skips setting PROCEED, so the state stays where it is
                        // after the popup.
                        return ;
                    }

                    UserV2 user = m_game.user;
                    ((User)user).parseClubPvp(response["matchInfo"] as Hashtable);
                    ((User)m_game.user).usePvpOpponent(true);
                    m_game.getMatch().awayTeam.initOpponent();
                    m_game.getMatch().leagueInfoVo = response;
                    m_game.getMatch().isClubPvp = true;
                    m_game.getMatch().isPvp = false;
                    m_game.startMatch();
                }

                // A success reply with a null response still sets PROCEED, so update leaves
                // without starting a match.
                m_status = PROCEED;
            }
            else if (ServiceLayer.OUTOF_CLUB == code)
            {
                errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
                errorPopup.showIcon(false);
                errorPopup.setContent(Localization.getString("TXT_OUTOF_CLUB"));
                Game game = m_game;
                errorPopup.addCallback(new ActionCallback(() => game.handleMessage(0, GameState.GOTO_STADIUM)));
            }
            else
            {
                ErrorPopup2 error = m_game.getUI().showScreenOver(42) as ErrorPopup2;
                error.setContent(Localization.getString("TXT_CLUB_POPUP_AREADYDONE"));
            }
        }
    }

    /// <summary>
    /// Parses the opponentId field as an int and compares it with the user's id; for example,
    /// opponentId "1001" and userId 1001 return true.
    /// </summary>
    private bool isStartMatchToSelf (Hashtable p_matchInfo)
    {
        int opponentId = int.Parse(p_matchInfo["opponentId"].ToString());
        return (opponentId == m_game.user.userId) ? true : false;
    }
}
