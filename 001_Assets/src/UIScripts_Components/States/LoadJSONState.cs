/*
 * Loading step that passes one UI data file per update to UIContainer.loadFile and moves the
 * shared game.loading value from 8 toward 33. When the list runs out, it switches to
 * LOAD_UI_STATE. update depends on enter, because enter builds the list that update indexes and
 * exit clears it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LoadJSONState : GameState
{
    private int m_index;

    private UnityScript.Lang.Array m_strings;

    public LoadJSONState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        if (p_gameController.game.user.isFirstLogin())
        {
            m_index = 0;
        }
        else
        {
            // Returning users start at index 2, so the first two files are skipped.
            m_index = 2;
        }
        m_strings = (UnityScript.Lang.Array)(new string[] { "UIData/CreateTeamScreen", "UIData/LineupScreen", "UIData/LoadingScreen", "UIData/StoreMain", "UIData/StadiumScreen", "UIData/NavigationBarBottom", "UIData/ProfileViewV2", "UIData/NavBackground", "UIData/UICardV2" });
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        // Progress uses the index before this update's load, so with nine files index 2 reports 8
        // + 25 / 9 * 2 ≈ 13.6.
        p_gameController.game.loading = LOADING_START + LOADING_WEIGHT / (float)m_strings.length * (float)m_index;
        if (m_index != m_strings.length)
        {
            object obj = m_strings[m_index];
            // Every entry here is a string, so the direct cast is used rather than Coerce.
            UIContainer.loadFile((string)((!(obj is string) ? RuntimeServices.Coerce(obj, typeof(string)) : obj)));
            m_index++;
        }
        else
        {
            p_gameController.changeState(GameState.LOAD_UI_STATE);
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        ((CollectionBase)m_strings).Clear();
        m_strings = null;
    }

    [NonSerialized]
    private static float LOADING_WEIGHT = (float)25;

    [NonSerialized]
    private static float LOADING_START = (float)8;
}
