/*
 * Searches for clubs by the name left in BaseService.apiData under clubName and shows the results
 * on one of two screens. enter picks the path from user.hasInClub. Members use searchClub2 and
 * onCallFinish2, which feed the club screen and record the search key. Others use searchClub and
 * onCallFinish, which feed the pre-club screen and hide its recommendation panel. Both paths store
 * the results in user.club.searchResult. After a callback raises the flag, update leaves for the
 * state queued under SEARCH_CLUB and removes the loading screen; exit disposes the request.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SearchClubState : GameAPIState
{
    private Game m_game;

    private bool m_callFinished;

    private HttpRequest m_call;

    public SearchClubState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        SearchClubState searchClubState = this;
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        if (m_game.user.hasInClub)
        {
            searchClubState.searchClub2();
        }
        else
        {
            searchClubState.searchClub();
        }
    }

    private void searchClub()
    {
        // A non-string value is converted through the Boo runtime's Coerce before the cast below,
        // so a numeric clubName still reaches the request as a string.
        object clubName = BaseService.apiData[(object)"clubName"];
        if (!(clubName is string))
        {
            clubName = Boo.Lang.Runtime.RuntimeServices.Coerce(clubName, typeof(string));
        }
        string p_clubName = (string)clubName;
        BeforeInClubScreen beforeInClubScreen = null;
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        hashtable[(object)"clubName"] = (object)p_clubName;
        m_call = ServiceLayer.getService().searchClubByName(hashtable, new SearchClubByNameCallback(onCallFinish));
    }

    /// <summary>
    /// Sends the same request as searchClub; only the callback differs.
    /// </summary>
    private void searchClub2()
    {
        object clubName = BaseService.apiData[(object)"clubName"];
        if (!(clubName is string))
        {
            clubName = Boo.Lang.Runtime.RuntimeServices.Coerce(clubName, typeof(string));
        }
        string p_clubName = (string)clubName;
        BeforeInClubScreen beforeInClubScreen = null;
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        hashtable[(object)"clubName"] = (object)p_clubName;
        m_call = ServiceLayer.getService().searchClubByName(hashtable, new SearchClubByNameCallback(onCallFinish2));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.SEARCH_CLUB);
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

    private void onCallFinish(string p_string = null)
    {
        Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable2 = hashtable[(object)"jsonResponse"] as Hashtable;
        // Stays null when the reply has no response key. A success without a list leaves the flag
        // down, so the state keeps waiting.
        Array array = null;
        if (null != hashtable2[(object)"response"])
        {
            array = (Array)(System.Array)(hashtable2[(object)"response"] as ArrayList).ToArray();
        }
        int @int = UnityBuiltins.parseInt(hashtable2[(object)"statusCode"].ToString());
        BeforeInClubScreen beforeInClubScreen = (m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen);
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            if (null != array)
            {
                m_game.user.club.searchResult = array;
                // The results are stored on the club whether or not the screen is found; only the
                // display is skipped.
                if (beforeInClubScreen != null)
                {
                    beforeInClubScreen.showSearchResult(m_game.user.club.searchResult);
                    beforeInClubScreen.hideRecommendPanel();
                }
                m_callFinished = true;
            }
        }
        else if (ServiceLayer.ILLEAGAL_CHARACTER == @int)
        {
            // An illegal-character status shows a popup and ends the state. Any other failure
            // status leaves the flag down.
            ErrorPopup2 errorPopup = (m_game.getUI().showScreenOver(42) as ErrorPopup2);
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_CHAT_ILLEAGALCHARACTER"));
            m_callFinished = true;
        }
    }

    private void onCallFinish2(string p_string = null)
    {
        Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable2 = hashtable[(object)"jsonResponse"] as Hashtable;
        Array array = null;
        if (null != hashtable2[(object)"response"])
        {
            array = (Array)(System.Array)(hashtable2[(object)"response"] as ArrayList).ToArray();
        }
        int @int = UnityBuiltins.parseInt(hashtable2[(object)"statusCode"].ToString());
        ClubScreen clubScreen = (m_game.getUI().findScreenByName("clubScreen") as ClubScreen);
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            if (null != array)
            {
                if (clubScreen != null)
                {
                    clubScreen.showSearchResult(array);
                }
                ClubVo club = m_game.user.club;
                // clubName is read and coerced again when the reply arrives, so searchKey takes
                // whatever apiData holds at that moment. This can differ from what was sent if
                // apiData changed in between.
                object clubName = BaseService.apiData[(object)"clubName"];
                if (!(clubName is string))
                {
                    clubName = Boo.Lang.Runtime.RuntimeServices.Coerce(clubName, typeof(string));
                }
                club.searchKey = (string)clubName;
                m_game.user.club.searchResult = array;
                m_callFinished = true;
            }
        }
        else if (ServiceLayer.ILLEAGAL_CHARACTER == @int)
        {
            // Handled the same way as in onCallFinish.
            ErrorPopup2 errorPopup = (m_game.getUI().showScreenOver(42) as ErrorPopup2);
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_CHAT_ILLEAGALCHARACTER"));
            m_callFinished = true;
        }
    }
}
