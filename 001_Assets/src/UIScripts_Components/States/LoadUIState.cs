/*
 * Loading step that calls Resources.Load on textures, sounds and fonts under UIElement.assetPath()
 * and raises game.loading from 36 upward. Each update spends roughly 20 ms on loads, so a single
 * frame does not carry the whole list. When the list is exhausted, it chains GET_LINEUP to
 * GET_DECK and GET_DECK to GAME_LOADED, then starts that chain. enter rebuilds the 63-entry list
 * each time and exit releases it, so update only works between those two calls.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class LoadUIState : GameState
{
    private int m_index;

    private UnityScript.Lang.Array m_hudList;

    public LoadUIState()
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
            // Returning users skip the first 28 entries and begin at index 28 of 63.
            m_index = 28;
        }
        m_hudList = (UnityScript.Lang.Array)(new string[] { "Create Team/CreateTeam_Icon_Jersey_0", "Create Team/CreateTeam_Icon_Jersey_1", "Create Team/CreateTeam_Icon_Jersey_2", "Create Team/CreateTeam_Icon_Jersey_3", "Create Team/CreateTeam_Icon_Jersey_4", "Create Team/CreateTeam_Icon_Jersey_5", "Create Team/bg", "Create Team/indicator", "Create Team/indicatorLight", "Logo/a0", "Logo/a36", "Logo/a4", "Logo/a23", "Logo/a28", "Logo/a24", "Logo/a31", "Logo/a1", "Logo/a2", "Logo/a3", "Logo/a41", "Logo/a5", "Logo/a6", "Create Team/CreateTeam_Window_TextEntry", "Animations/LoadSpinner_Light_1", "Create Team/CreateTeam_Icon_Jersey", "Manage Team/ManageTeam_LineupBG_Court", "Manage Team/ManageTeam_Icon_CardShadows1", "Manage Team/ManageTeam_Icon_CardShadows2", "Manage Team/ManageTeam_Icon_CardShadows3", "Manage Team/ManageTeam_Icon_CardShadows4", "Manage Team/ManageTeam_Icon_CardShadows5", "Card Pieces/BG_Green", "Card Pieces/BG_Orange", "Card Pieces/BG_Purple", "Card Pieces/BG_Red", "Card Pieces/BG_Diamond", "HUD/HUD_Btn_Blue_Down", "HUD/HUD_Btn_Green_Down", "HUD/HUD_Btn_Red_Down", "HUD/HUD_Btn_Blue_Normal", "HUD/HUD_Btn_Green_Normal", "HUD/HUD_Btn_Red_Normal", "HUD/HUD_Icon_Coin", "Manage Team/ManageTeam_LineupBG_Court", "Sounds/button_click", "Sounds/cashregister1", "Sounds/coins", "Sounds/Drag_Drop3", "Sounds/shot_miss_rim_clank", "Sounds/shot_swish_01", "Sounds/SlideIn5", "Sounds/small bell", "Sounds/theme", "Sounds/win", "Fonts/arial", "Fonts/COLLEGE", "Fonts/USCORERGH17", "Sounds/crowdcheer_medium_loop", "Sounds/music_encouraging_crowd_01", "Sounds/shoe_squeaks_01", "Sounds/shoe_squeaks_02", "Sounds/shoe_squeaks_03", "Sounds/sound_bounce" });
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        // Progress reflects the index before this update's batch: at index 28 it is 36 + 69 / 63 *
        // 28 ≈ 66.7.
        p_gameController.game.loading = LOADING_START + LOADING_WEIGHT / (float)m_hudList.length * (float)m_index;
        if (m_index != m_hudList.length)
        {
            // Elapsed time starts near zero, so the loop condition holds on entry and every update
            // loads at least one asset.
            DateTime now = DateTime.Now;
            TimeSpan timeSpan = DateTime.Now - now;
            // The batch stops at the 20 ms budget or at the end of the list, whichever comes
            // first, which keeps m_index from passing the list length.
            while (timeSpan.Milliseconds < 20 && m_index < m_hudList.length)
            {
                // The returned asset is not kept; only the load call matters here.
                Object obj = Resources.Load(UIElement.assetPath() + m_hudList[m_index]);
                m_index++;
                timeSpan = DateTime.Now - now;

            }
        }
        else
        {
            // The successor links are registered before changeState, so GET_LINEUP and GET_DECK
            // find their next state when they call takeState.
            p_gameController.connectState(GameState.GET_LINEUP, GameState.GET_DECK);
            p_gameController.connectState(GameState.GET_DECK, GameState.GAME_LOADED);
            p_gameController.changeState(GameState.GET_LINEUP);
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        ((CollectionBase)m_hudList).Clear();
        m_hudList = null;
    }

    [NonSerialized]
    private static float LOADING_WEIGHT = (float)69;

    [NonSerialized]
    private static float LOADING_START = (float)36;
}
