/*
 * Passes straight through to the state queued for PREVIEW_TRIAN without sending a request. enter
 * raises the finished flag itself, so the first update already moves on, or calls exit when
 * nothing is queued.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PreviewTrainState : GameAPIState
{
    private Game m_game;

    private bool m_callFinished;

    public PreviewTrainState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = true;
        m_game = p_gameController.game;
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.PREVIEW_TRIAN);
            if (null != text)
            {
                p_gameController.changeState(text);
            }
            else
            {
                exit(p_gameController);
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }

    /// <summary>
    /// Parses a reply in the same shape as the evolve preview. It raises the flag only for a
    /// SERVER_SUCCESS status, and any other status leaves the flag as it was.
    /// </summary>
    private void onCallFinish(string p_string = null)
    {
        Hashtable obj = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable = obj[(object)"jsonResponse"] as Hashtable;
        Hashtable hashtable2 = hashtable[(object)"response"] as Hashtable;
        int @int = UnityBuiltins.parseInt(hashtable[(object)"statusCode"].ToString());
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            m_callFinished = true;
        }
    }
}
