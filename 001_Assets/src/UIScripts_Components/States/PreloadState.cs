/*
 * Preloads a fixed set of 42 UI assets through Resources.Load and spreads the work over updates
 * with a budget of about 20 ms per call; it never updates game.loading. Once the index reaches the
 * end, each update polls takeState(PRELOAD_ROSTER_STATE) and moves on when a successor comes back.
 * The list is built once in the constructor and never cleared, so the same instance can be entered
 * again, with enter resetting only the index.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class PreloadState : GameState
{
    private int m_index;

    /// <summary>
    /// Asset paths relative to UIElement.assetPath(). Their order matters, because returning users
    /// start partway through.
    /// </summary>
    private UnityScript.Lang.Array m_hudList;

    public PreloadState()
    {
        m_hudList = (UnityScript.Lang.Array)(new string[] {
            "Manage Team/ManageTeam_LineupBG_Court",
            "Manage Team/ManageTeam_Icon_CardShadows1",
            "Manage Team/ManageTeam_Icon_CardShadows2",
            "Manage Team/ManageTeam_Icon_CardShadows4",
            "Manage Team/ManageTeam_Icon_CardShadows5",
            "Manage Team/ManageTeam_Redglow",
            "Manage Team/ManageTeam_Window_Glass",
            "Card Pieces/BG_Green",
            "Card Pieces/BG_Orange",
            "Card Pieces/BG_Purple",
            "Card Pieces/BG_Red",
            "Card Pieces/BG_Diamond",
            "HUD/HUD_Btn_Blue_Down",
            "HUD/HUD_Btn_Green_Down",
            "HUD/HUD_Btn_Red_Down",
            "HUD/HUD_Btn_Blue_Normal",
            "HUD/HUD_Btn_Green_Normal",
            "HUD/HUD_Btn_Red_Normal",
            "HUD/HUD_Icon_Coin",
            "Sounds/button_click",
            "Sounds/cashregister1",
            "Sounds/coins",
            "Sounds/Drag_Drop3",
            "Sounds/SlideIn5",
            "Sounds/small bell",
            "Sounds/fight_the_beat",
            "Fonts/arial",
            "Fonts/COLLEGE",
            "Fonts/USCORERGH17",
            "Fonts/msyh",
            "Create Team/bg",
            "Card/Manage/bgd",
            "HUD/V2/Home_bgd",
            "HUD/V2/Home_notice_board",
            "HUD/V2/Window_back_bar",
            "League/Choise/bg_startgame",
            "League/Choise/Leage-choise_bgd",
            "League/Info/bg_league_2",
            "Mission/V2/Mission_bgd_tablet",
            "Mission/V2/woman",
            "PlayerInfo/V2/Player_info_bg",
            "Store/V2/shop_window"
        });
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
            // Returning users load only indices 28 to 41, which is 14 assets.
            m_index = 28;
        }
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_index != m_hudList.length)
        {
            DateTime now = DateTime.Now;
            // Elapsed time starts near zero, so every update that has entries left loads at least
            // one.
            TimeSpan timeSpan = DateTime.Now - now;
            while (timeSpan.Milliseconds < 20 && m_index < m_hudList.length)
            {
                // The loaded object is discarded here.
                Object obj = Resources.Load(UIElement.assetPath() + m_hudList[m_index]);
                m_index++;
                timeSpan = DateTime.Now - now;
            }
        }
        else
        {
            // After loading completes, this check repeats on every update until a successor has
            // been linked.
            string str = p_gameController.takeState(GameState.PRELOAD_ROSTER_STATE);
            if (null != str)
            {
                p_gameController.changeState(str);
            }
        }
    }
}
