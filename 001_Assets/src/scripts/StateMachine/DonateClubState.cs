/*
 * Sends a club donation request and applies the result to the user's club locally. enter resets
 * the flag and calls donateClub, which sends userId and a numeric donateId from
 * BaseService.apiData. On success, onCallFinish adds contribution and coin amounts that come from
 * BaseService.apiData rather than from the reply, then refreshes the club screen if it is open.
 * update waits for m_callFinished, switches to the state queued under DONATE_CLUB and disposes any
 * loading screen. exit disposes the request.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class DonateClubState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished = false;
    private HttpRequest m_call;
    public DonateClubState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        this.m_game = p_gameController.game;
        donateClub();
    }

    private void donateClub()
    {
        Hashtable apiData = new Hashtable();
        apiData["userId"] = m_game.user.userId;
        // donateId must be in apiData as the text of an integer; UnityBuiltins.parseInt converts
        // it before it is sent.
        apiData["donateId"] = UnityBuiltins.parseInt(BaseService.apiData["donateId"].ToString());
        // The request is kept so exit can dispose it if the state is left early.
        m_call = ServiceLayer.getService().donateClub(apiData, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.DONATE_CLUB);
            if (null != nextState)
                p_gameController.changeState(nextState);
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
            l_response = bool.Parse(jsonResponse["response"].ToString());
        int l_statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
        ClubScreen screen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
        InfoPopup errorPopup = null;
        if (l_statusCode == ServiceLayer.SERVER_SUCCESS)
        {
             // The contribution added here comes from BaseService.apiData, not from the server
             // reply, so the caller must store it before this state runs; a missing key throws on
             // ToString.
             int  retCon = UnityBuiltins.parseInt(BaseService.apiData["contribution"].ToString());
            m_game.user.club.contribution += retCon;
            int tmpCoin = 0;
            int tmpOldCoin = 0;
            // coin and oldCoin are optional and default to 0. With coin 50 and no oldCoin,
            // club.coin grows by 50 and the screen is updated from an old value of 0.
            if(BaseService.apiData["coin"] != null)
                tmpCoin = UnityBuiltins.parseInt(BaseService.apiData["coin"].ToString());
            if (BaseService.apiData["oldCoin"] != null)
                tmpOldCoin = UnityBuiltins.parseInt(BaseService.apiData["oldCoin"].ToString());

            m_game.user.club.coin += tmpCoin;
            // The club screen is refreshed only when it is open under the name "clubScreen".
            if (screen != null)
            {
                screen.updateRemainDonateTimes();
                screen.updateCoins(tmpOldCoin);
            }
            // The popup text embeds retCon, the contribution just added to the club.
            InfoPopup screenPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            screenPopup.setContent("您获得" + retCon + "个贡献");
            m_callFinished = true;

        }
        

        // Status codes 13014 and 13019 each show an InfoPopup with the icon hidden. For 13019 a
        // literal string is passed as the localization key, and closing the popup sends
        // GOTO_STADIUM.
        if (l_statusCode == 13014)
        {
            errorPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_LABEL_MAX_DONTE"));
            m_callFinished = true;
        }

        if (l_statusCode == 13019)
        {
            errorPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("您已被踢出球会"));
            errorPopup.addCallback(new ActionCallback(delegate(){
                 m_game.handleMessage(0, GameState.GOTO_STADIUM);
            }));
            m_callFinished = true;
        
        }

    }

}
