/*
 * Reloads the deck's cards, requested with cardState 4, then opens the team screen. The callback
 * loads a successful reply into the deck and raises the flag. update then changes to the state
 * queued for REFRESH_DECK, or to SCREEN_MANAGETEAM when nothing is queued. exit disposes the
 * request handle.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RefreshDeckState : GameAPIState
{
    private Game m_game;

    private HttpRequest m_call;

    private bool m_callFinished;

    public RefreshDeckState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        hashtable[(object)"cardState"] = (object)4;
        m_call = ServiceLayer.getService().getCards(hashtable, new GetCardsCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.REFRESH_DECK);
            if (null != text)
            {
                p_gameController.changeState(text);
            }
            else
            {
                // Fallback used when no state is queued under REFRESH_DECK.
                p_gameController.changeState(GameState.SCREEN_MANAGETEAM, true);
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        if (null != m_call)
        {
            m_call.dispose();
        }
        base.exit(p_gameController);
    }

    private void onCallFinish(string p_string = null)
    {
        // With no game cached the reply is only logged. A failing status also leaves the flag
        // down, so update keeps polling without moving on.
        if (m_game != null)
        {
            Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
            Hashtable hashtable2 = hashtable[(object)"jsonResponse"] as Hashtable;
            Hashtable hashtable3 = hashtable2[(object)"response"] as Hashtable;
            int @int = UnityBuiltins.parseInt(hashtable2[(object)"statusCode"].ToString());
            if (@int == ServiceLayer.SERVER_SUCCESS)
            {
                // The same 4 sent as cardState in enter is passed to assignVo.
                m_game.user.deck.assignVo(hashtable3, 4);
                m_callFinished = true;
            }
        }
        else
        {
            Debug.Log((object)"dange sun");
        }
    }
}
