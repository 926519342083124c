/*
 * Fetches the user's cards from the server and turns them into card objects for the next state.
 * enter sends a getCards request with the user id and a fixed card-state value. On success the
 * callback builds the cards and stores them in the shared BaseService.apiData table under "cards".
 * update checks the callback's flag on each call, then moves to the state queued for GET_ALLCARD,
 * or exits if none is queued.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class GetAllCardState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished;

    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        // Reset on each entry so a flag from an earlier visit cannot make update leave before the
        // new reply arrives.
        m_callFinished = false;
        m_game = p_gameController.game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        parameters["cardState"] = 8;
        ServiceLayer.getService().getCards(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string _next = p_gameController.takeState(GameState.GET_ALLCARD);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
            else
            {
                exit(p_gameController);
            }
        }

    }

    public override void exit (GameController p_gameController)
    {
        base.exit(p_gameController);
    }

    private void onCallFinish (string p_string)
    {
        Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable json = o["jsonResponse"] as Hashtable;
        Hashtable response = json["response"] as Hashtable;
        int code = int.Parse(json["statusCode"].ToString());
        // On any other status code the flag stays false, so update keeps polling and never moves
        // on.
        if (code == ServiceLayer.SERVER_SUCCESS)
        {
            m_callFinished = true;
            Deck deck = ((User)m_game.user).deck;
            UnityScript.Lang.Array playerCardVos = (response["playerCardVos"] as ArrayList).ToArray();
            UnityScript.Lang.Array gearCardVos = (response["gearCardVos"] as ArrayList).ToArray();
            UnityScript.Lang.Array cardList = playerCardVos.Concat(gearCardVos);
            UnityScript.Lang.Array cards = new UnityScript.Lang.Array();
            deck.assignVo(response, 4);
            for (int i = 0; i < cardList.length; i++)
            {
                cards.Add(deck.createCard(cardList[i] as Hashtable));
            }

            // The clear removes every other apiData key, so only "cards" is left for the next
            // state.
            BaseService.apiData.Clear();
            BaseService.apiData["cards"] = cards;
        }
    }
}
