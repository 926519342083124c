/*
 * Shows the final results of a match and, on continue, sends the match outcome. The constructor
 * keeps only one such window open by checking for an existing screen with the same name, then sets
 * the title and wires the continue button to one of three senders chosen by match type. Each
 * sender builds a payload in BaseService.apiData and sends an end-state message, and a shared
 * click flag makes sure only the first click sends. The single-player sender also updates the
 * team's win and loss totals and chooses an MVP.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MatchResultsWindow : MatchHalfTimeWindow
{
    /// <summary>
    /// Secondary container, disposed along with the window only if it was assigned.
    /// </summary>
    private UIContainer m_ui;

    private DateTime m_nextClick;

    /// <summary>
    /// Shared by endMatch, sendPVPEnd and sendClubPVPEnd, so a second click on continue sends
    /// nothing.
    /// </summary>
    private bool m_clicked;

    /// <summary>
    /// Makes sure the tutorial runs at most once for this window.
    /// </summary>
    private bool m_fte;

    /// <summary>
    /// Time.timeScale is reset to 1 before anything else, so normal game speed is restored even
    /// when this instance disposes itself at once.
    /// </summary>
    public MatchResultsWindow(GameMain p_game)
        : base(p_game)
    {
        MatchResultsWindow matchResultsWindow;
        matchResultsWindow = this;
        Time.timeScale = 1f;
        // If a window named matchResultWindow is already open, this new one disposes itself and
        // returns before taking that name, so the first window stays the only one.
        MatchResultsWindow matchResultsWindow2 = m_game.getUI().findScreenByName("matchResultWindow") as MatchResultsWindow;
        if (matchResultsWindow2 != null)
        {
            dispose();
            return;
        }

        ((UIElement)this).name = "matchResultWindow";
        m_nextClick = DateTime.Now;
        UILabel uILabel = ((UIContainer)this).getView("continueLabel") as UILabel;
        uILabel.text = Localization.getString("TXT_BUTTON_BACK");
        matchResultsWindow._setupResults();
        addListener();

    }

    /// <summary>
    /// Clears any existing callbacks and then attaches exactly one handler. PvP is checked before
    /// club PvP, and endMatch is the fallback.
    /// </summary>
    public virtual void addListener()
    {
        UIButton uIButton = ((UIContainer)this).getView("continueButton") as UIButton;
        uIButton.wipeCallbacks();
        if (m_game.getMatch().isPvp)
        {
            uIButton.addClickCallback((Boo.Lang.ICallable)new ActionCallback(sendPVPEnd));
            return;
        }

        if (m_game.getMatch().isClubPvp)
        {
            uIButton.addClickCallback((Boo.Lang.ICallable)new ActionCallback(sendClubPVPEnd));
            return;
        }

        uIButton.addClickCallback((Boo.Lang.ICallable)new ActionCallback(endMatch));
    }

    private void _setupResults()
    {
        UIButton uIButton = ((UIContainer)this).getView("continueButton") as UIButton;
        uIButton.wipeCallbacks();
        // The end-game title is used for every non-PvP match, and for PvP matches only when the
        // period is 2 or higher.
        if (!m_game.getMatch().isPvp || m_game.getMatch().period >= 2)
        {
            ((object)((UIContainer)this).getView("title0") as UILabel).text = Localization.getString(Localization.TXT_LABEL_ENDGAME);
        }
    }

    /// <summary>
    /// Each player's card is found by matching its teamPosition among the first five lineup
    /// entries, so the lineup must hold at least five PlayerCard entries. When several entries
    /// match, the last one wins. Values are stored as integers, and succeeded counts are zeroed
    /// when their attempts are 0.
    /// </summary>
    private System.Collections.ArrayList collectStats(System.Collections.Generic.List<Player> p_players, UnityScript.Lang.Array p_lineup)
    {
        System.Collections.Generic.List<Player> val = p_players;
        System.Collections.ArrayList val2 = new System.Collections.ArrayList();
        UnityScript.Lang.Array val3 = p_lineup;
        for (int i = 0; i < val.Count; i++)
        {
            PlayerVo vo = ((Player)val[i]).vo;
            PlayerStatistics val4 = ((Player)val[i]).statistics;
            System.Collections.Hashtable val5 = new System.Collections.Hashtable();
            PlayerCard val6 = default(PlayerCard);
            for (int j = 0; j < 5; j++)
            {
                PlayerCard val7 = val3[j] as PlayerCard;
                if (val7.position == vo.teamPosition)
                {
                    val6 = val7;
                }
            }

            val5["userCardId"] = ((Card)val6).id;
            val5["assists"] = val4.assists;
            val5["dunksAttempted"] = val4.attemptedDunks;
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val5["dunksAttempted"], 0))
            {
                val5["dunksSucceeded"] = 0;
            }
            else
            {
                val5["dunksSucceeded"] = val4.successfulDunks;
            }

            val5["shoot2pAttempted"] = val4.attemptedFieldGoals - val4.attemptedThreePointers;
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val5["shoot2pAttempted"], 0))
            {
                val5["shoot2pSucceeded"] = 0;
            }
            else
            {
                val5["shoot2pSucceeded"] = val4.successfulFieldGoals - val4.successfulThreePointers;
            }

            val5["shoot3pAttempted"] = val4.attemptedThreePointers;
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val5["shoot3pAttempted"], 0))
            {
                val5["shoot3pSucceeded"] = 0;
            }
            else
            {
                val5["shoot3pSucceeded"] = val4.successfulThreePointers;
            }

            val5["rebounds"] = val4.offensiveRebounds + val4.defensiveRebounds;
            val5["offRebounds"] = val4.offensiveRebounds;
            val5["defRebounds"] = val4.defensiveRebounds;
            val5["steals"] = val4.steals;
            val5["blocks"] = val4.blocks;
            val2.Add(val5);
        }

        return val2;
    }

    /// <summary>
    /// Sends the single-player result, records a win or loss on the user's team, and picks an MVP
    /// from the human team's court players.
    /// </summary>
    private void endMatch()
    {
        if (m_clicked)
        {
            return;
        }

        m_clicked = true;
        System.Collections.Hashtable val = new System.Collections.Hashtable();
        System.Collections.Hashtable val2 = new System.Collections.Hashtable();
        global::Match match = m_game.getMatch();
        val2["userTeamScore"] = match.humanTeam.score;
        val2["npcTeamScore"] = match.aiTeam.score;
        User user = m_game.user;
        BaseTeamVo teamVo = user.teamVo;
        // A tie counts as a loss, because only a strictly higher score adds a win.
        if (match.humanTeam.score > match.aiTeam.score)
        {
            teamVo.win = teamVo.win + 1;
        }
        else
        {
            teamVo.loss = teamVo.loss + 1;
        }

        System.Collections.Generic.List<Player> val3 = match.humanTeam.courtPlayers;
        System.Collections.ArrayList val4 = new System.Collections.ArrayList();
        UnityScript.Lang.Array val5 = ((User)m_game.user).lineup;
        System.Collections.Hashtable val6 = null;
        int lastMvpScore = default(int);
        lastMvpScore = 0;
        int lastMvpFG = -1;
        System.Collections.Hashtable lastHashtableMVP = null;
        int num = 0;
        for (int i = 0; i < val3.Count; i++)
        {
            PlayerVo vo = ((Player)val3[i]).vo;
            PlayerStatistics val7 = ((Player)val3[i]).statistics;
            System.Collections.Hashtable val8 = new System.Collections.Hashtable();
            // Each stat gives 2 or 3 bonus points when it reaches a band: assists 5–9 or 10 and
            // more, rebounds 5–9 or 10 and more, points 10–15 or 16 and more, steals 3–5 or 6 and
            // more, blocks 5–9 or 10 and more.
            int num2 = 0;
            if (val7.assists >= 5 && val7.assists <= 9)
            {
                num2 += 2;
            }

            if (val7.assists >= 10)
            {
                num2 += 3;
            }

            int num3 = val7.offensiveRebounds + val7.defensiveRebounds;
            if (num3 >= 5 && num3 <= 9)
            {
                num2 += 2;
            }

            if (num3 >= 10)
            {
                num2 += 3;
            }

            // Points are made field goals times 2 plus made three-pointers times 3. For example, 4
            // and 1 give 11, which falls in the 10–15 band and adds 2.
            int num4 = val7.successfulFieldGoals * 2 + val7.successfulThreePointers * 3;
            if (num4 >= 10 && num4 <= 15)
            {
                num2 += 2;
            }

            if (num4 >= 16)
            {
                num2 += 3;
            }

            int num5 = val7.steals;
            if (num5 >= 3 && num5 <= 5)
            {
                num2 += 2;
            }

            if (num5 >= 6)
            {
                num2 += 3;
            }

            int num6 = val7.blocks;
            if (num6 >= 5 && num6 <= 9)
            {
                num2 += 2;
            }

            if (num6 >= 10)
            {
                num2 += 3;
            }

            // The card is matched by position across the whole lineup, with the last match
            // winning.
            PlayerCard val9 = null;
            for (int j = 0; j < val5.length; j++)
            {
                PlayerCard val10 = val5[j] as PlayerCard;
                if (val10.position == vo.teamPosition)
                {
                    val9 = val10;
                }
            }

            val8["userCardId"] = ((Card)val9).id;
            val8["assists"] = val7.assists;
            val8["dunksAttempted"] = val7.attemptedDunks;
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val8["dunksAttempted"], 0))
            {
                val8["dunksSucceeded"] = 0;
            }
            else
            {
                val8["dunksSucceeded"] = val7.successfulDunks;
            }

            val8["shoot2pAttempted"] = val7.attemptedFieldGoals - val7.attemptedThreePointers;
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val8["shoot2pAttempted"], 0))
            {
                val8["shoot2pSucceeded"] = 0;
            }
            else
            {
                val8["shoot2pSucceeded"] = val7.successfulFieldGoals - val7.successfulThreePointers;
            }

            val8["shoot3pAttempted"] = val7.attemptedThreePointers;
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val8["shoot3pAttempted"], 0))
            {
                val8["shoot3pSucceeded"] = 0;
            }
            else
            {
                val8["shoot3pSucceeded"] = val7.successfulThreePointers;
            }

            val8["rebounds"] = val7.offensiveRebounds + val7.defensiveRebounds;
            val8["offRebounds"] = val7.offensiveRebounds;
            val8["defRebounds"] = val7.defensiveRebounds;
            val8["steals"] = val7.steals;
            val8["blocks"] = val7.blocks;
            val4.Add(val8);
            // Keeps the first player with the strictly highest bonus score. Because the running
            // best starts at 0, a player scoring 0 is never picked here.
            if (num2 > lastMvpScore)
            {
                lastMvpScore = num2;
                val6 = val8;
            }

            // Also tracks the top scorer by points, along with that player's bonus score in num.
            // Since lastMvpFG starts at -1, the first player is always taken, so a top scorer
            // exists whenever the team has any court player.
            if (num4 > lastMvpFG)
            {
                lastMvpFG = num4;
                lastHashtableMVP = val8;
                num = num2;
            }
        }

        // The top scorer wins MVP if their bonus score is at most 1 below the best. For example,
        // with a best score of 5 and a top scorer's score of 4, 4 + 1 >= 5, so the top scorer is
        // chosen.
        if (num + 1 >= lastMvpScore)
        {
            val6 = lastHashtableMVP;
        }

        // The MVP is flagged in its stats table and stored on the match only when the human team
        // won.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object)null, (object)val6) && match.humanTeam.score > match.aiTeam.score)
        {
            val6["mvp"] = true;
            match.mvpUserCardId = UnityScript.Lang.UnityBuiltins.parseInt(val6["userCardId"].ToString());
        }

        val2["difficult"] = UnityScript.Lang.UnityBuiltins.parseInt((int)match.difficult);
        // quit=false tells this normal finish apart from the forfeit sent by the option window.
        val2["quit"] = false;
        val2["playerMatchStatsVos"] = val4;
        val["matchState"] = val2;
        val["userId"] = ((BaseUser)m_game.user).userId;
        BaseService.apiData.Clear();
        BaseService.apiData = val;
        m_game.handleMessage(0, GameState.END_MATCH);
    }

    /// <summary>
    /// Sends the PvP result using the real scores and both teams' statistics, and adds the revenge
    /// match id when one is set.
    /// </summary>
    private void sendPVPEnd()
    {
        MatchResultsWindow matchResultsWindow1;
        matchResultsWindow1 = this;
        if (m_clicked)
        {
            return;
        }

        m_clicked = true;
        System.Collections.Hashtable val = new System.Collections.Hashtable();
        global::Match match = m_game.getMatch();
        System.Collections.Generic.List<Player> val2 = match.humanTeam.courtPlayers;

        UnityScript.Lang.Array val3 = ((User)m_game.user).lineup;
        System.Collections.ArrayList val4 = matchResultsWindow1.collectStats(val2, val3);
        val2 = match.aiTeam.courtPlayers;

        val3 = ((User)m_game.user).nextOpponent.players;
        System.Collections.ArrayList val5 = matchResultsWindow1.collectStats(val2, val3);
        System.Collections.Hashtable val6 = new System.Collections.Hashtable();
        val6["offenseUserId"] = ((BaseUser)m_game.user).userId;
        val6["defenseUserId"] = match.aiTeam.vo.userId;
        val6["offenseScore"] = match.humanTeam.score;
        val6["defenseScore"] = match.aiTeam.score;
        val6["offensePlayerStatsVos"] = val4;
        val6["defensePlayerStatsVos"] = val5;
        if (m_game.user.revengeMatchId != null)
        {
            val6["revengeMatchId"] = UnityScript.Lang.UnityBuiltins.parseInt(((object)m_game.user.revengeMatchId).ToString());
        }

        val["userId"] = ((BaseUser)m_game.user).userId;
        val["matchState"] = val6;
        BaseService.apiData.Clear();
        BaseService.apiData = val;
        m_game.handleMessage(0, GameState.END_PVP);
    }

    /// <summary>
    /// Sends the club match result with the real scores and normalized ids, and adds the revenge
    /// match id when one is set.
    /// </summary>
    private void sendClubPVPEnd()
    {
        MatchResultsWindow matchResultsWindow1;
        matchResultsWindow1 = this;
        if (m_clicked)
        {
            return;
        }

        m_clicked = true;
        System.Collections.Hashtable val = new System.Collections.Hashtable();
        global::Match match = m_game.getMatch();
        System.Collections.Generic.List<Player> val2 = match.humanTeam.courtPlayers;
        UnityScript.Lang.Array val3 = ((User)m_game.user).lineup;
        System.Collections.ArrayList val4 = matchResultsWindow1.collectStats(val2, val3);
        val2 = match.aiTeam.courtPlayers;
        val3 = ((User)m_game.user).nextOpponent.players;
        System.Collections.ArrayList val5 = matchResultsWindow1.collectStats(val2, val3);
        // A blank user id becomes "0", and the same normalized value is used for both
        // offenseUserId and the outer userId.
        string text = Boo.Lang.Runtime.RuntimeServices.op_Addition(((BaseUser)m_game.user).userId, string.Empty);
        if (text.Trim() == string.Empty)
        {
            text = "0";
        }

        string text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(match.aiTeam.vo.userId, string.Empty);
        if (text2.Trim() == string.Empty)
        {
            text2 = "0";
        }

        System.Collections.Hashtable val6 = new System.Collections.Hashtable();
        val6["offenseUserId"] = text;
        val6["defenseUserId"] = text2;
        val6["offenseScore"] = match.humanTeam.score;
        val6["defenseScore"] = match.aiTeam.score;
        if (m_game.user.revengeMatchId != null)
        {
            val6["revengeMatchId"] = UnityScript.Lang.UnityBuiltins.parseInt(((object)m_game.user.revengeMatchId).ToString());
        }

        val["userId"] = text;
        val["matchState"] = val6;
        BaseService.apiData.Clear();
        BaseService.apiData = val;
        m_game.handleMessage(0, GameState.CLUB_ENDMATCH);
    }

    /// <summary>
    /// Clears the continue button's callbacks first so no further click can fire, then swipes the
    /// window out and disposes it when the animation ends.
    /// </summary>
    private void toMatchRewards(UIButton p_button)
    {
        UIButton uIButton = ((UIContainer)this).getView("continueButton") as UIButton;
        uIButton.wipeCallbacks();
        ((UIWindow)this).swipeOut((Boo.Lang.ICallable)new ActionCallback(((MatchResultsWindow)this).dispose));
    }

    public override void update()
    {
        base.update();
        // Once the tutorial status is SecondMatch, the tutorial runs on the first update that sees
        // it and never again for this window.
        if (!m_fte && TutorialController.isStatus(Tutorial.SecondMatch))
        {
            m_fte = true;
            TutorialController.run();
        }
    }

    public override void dispose()
    {
        ((UIContainer)this).dispose(true, true);
        // m_ui is set to null after disposal, so a second dispose call skips this step.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object)null, (object)m_ui))
        {
            m_ui.dispose(true);
            m_ui = null;
        }
    }
}
