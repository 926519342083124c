/*
 * Reports the end of a league match to the server and moves on to the match reward state. enter
 * clears the deck's newCards list and signs the match time into the matchState table inside
 * BaseService.apiData. It then sends that whole table through endLeagueMatch and clears the
 * welcome and box rewards. An exception in these steps jumps straight to GOTO_MATCHREWARD.
 * confirmEnd either stores the response as the match's endMatchVo or shows an ErrorPopup2 whose
 * button sends GOTO_PREV_FROM_MATCH.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class EndMatchState : GameAPIState
{
    private Game m_game;

    public EndMatchState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        try
        {
            base.enter(p_gameController);
            m_game = p_gameController.game;
            (m_game.user as User).deck.newCards.Clear();
            Hashtable hashData = BaseService.apiData;
            Hashtable matchState = hashData["matchState"] as Hashtable;
            Match l_match = m_game.getMatch();
            // matchState is a table inside apiData, so this write changes the data sent below.
            // apiData must already hold a matchState entry, or the indexer assignment throws.
            matchState["matchTime"] = MD5Util.GetSign(l_match.matchTime);
            ServiceLayer.getService().endLeagueMatch(hashData, new StringCallback(confirmEnd));
            // Setting m_waitTime to 0 makes GameAPIState.update show the loading screen on the
            // first tick that adds any time, instead of after the 500 default.
            m_waitTime = 0;
            ((User)m_game.user).welcomeRewards = null;
            ((User)m_game.user).boxRewards     = null;
            
        }
        catch (System.Exception e2)
        {
            // This fallback goes to the reward state without the server call having completed, so
            // no endMatchVo is stored by this state.
            m_game.handleMessage(0, GameState.GOTO_MATCHREWARD);
        }
    }

    override public void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
    }
		
	override public void exit(GameController p_gameController)
	{
        base.exit(p_gameController);
    }
		
    // Support function
    private void confirmEnd(string jsonCode)
    {
        Hashtable result = MiniJSON.MiniJSON.jsonDecode(jsonCode) as Hashtable;
        Hashtable jsonResponse = result["jsonResponse"] as Hashtable;
        Hashtable response = jsonResponse["response"] as Hashtable;
        int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
        if( statusCode == ServiceLayer.SERVER_SUCCESS ){
            // The decoded response table is stored on the current match before the reward state is
            // requested.
            m_game.getMatch().endMatchVo = response;
            m_game.handleMessage(0,GameState.GOTO_MATCHREWARD);
        }else{
            ErrorPopup2 errorPopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
            errorPopup.setContent(Localization.getString("TXT_LABEL_ENDMATCHERROR"));
            errorPopup.addCallback(new ButtonCallable(gotoPrev));
        }
    }

    void gotoPrev(UIButton p_button)
    {
        m_game.handleMessage(0,GameState.GOTO_PREV_FROM_MATCH);
    }
}
