/*
 * Fetches the clubs near the player's GPS region and passes them to the pre-club screen. enter
 * resets the finished flag, caches the game and sends the request with the user id and
 * GPS.admCode. onGetNearbyClub parses the reply and raises the flag. update polls that flag every
 * tick, then moves to the state queued for NEARBY_CLUB and disposes the loading screen. exit
 * disposes the request handle before the base exit runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NearbyClubState : GameAPIState
{
    /// <summary>
    /// Set in enter and cleared in exit. The callback reads it, so it must still be set when the
    /// reply is handled.
    /// </summary>
    private Game m_game;

    private bool m_callFinished;

    private HttpRequest m_call;

    public NearbyClubState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        NearbyClubState nearbyClubState = this;
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        nearbyClubState.getNearbyClub();
    }

    private void getNearbyClub()
    {
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        hashtable[(object)"admCode"] = (object)GPS.admCode;
        // The handle is kept so exit can dispose it.
        m_call = ServiceLayer.getService().nearbyClub(hashtable, new GetNearbyClubListCallback(onGetNearbyClub));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.NEARBY_CLUB);
            if (null != text)
            {
                p_gameController.changeState(text);
            }
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        if (m_call != null)
        {
            m_call.dispose();
        }
        base.exit(p_gameController);
        m_game = null;
    }

    private void onGetNearbyClub(string p_string = null)
    {
        // The body must wrap everything in jsonResponse, which holds statusCode and an optional
        // response list.
        Hashtable obj = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable = obj[(object)"jsonResponse"] as Hashtable;
        Array array = null;
        if (null != hashtable[(object)"response"])
        {
            array = (Array)(System.Array)(hashtable[(object)"response"] as ArrayList).ToArray();
        }
        int @int = UnityBuiltins.parseInt(hashtable[(object)"statusCode"].ToString());
        BeforeInClubScreen beforeInClubScreen = (m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen);
        // The flag is raised only on success with a list present; any other reply leaves the state
        // waiting. The list is stored on the club only when the pre-club screen is found.
        if (@int == ServiceLayer.SERVER_SUCCESS && null != array)
        {
            if (beforeInClubScreen != null)
            {
                m_game.user.club.nearbyClub = array;
                beforeInClubScreen.showNearbyClub(array);
            }
            m_callFinished = true;
        }
    }
}
