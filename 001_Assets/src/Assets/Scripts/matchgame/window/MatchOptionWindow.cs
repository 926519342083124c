/*
 * Shows the in-match pause menu and turns a forfeit into an end-of-match request. The constructor
 * loads the layout, wires the forfeit and resume buttons, then fills in both team names, logos and
 * the score and sends the pause message; the same fill-in runs again when the fade-in finishes.
 * Forfeiting writes a payload into the shared BaseService.apiData and sends one of three end-state
 * messages, chosen by the match's PvP and club-PvP flags. Resuming either resumes the game or only
 * brings back the match UI, depending on doNotUnpause, and then fades the window out and disposes
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class MatchOptionWindow : UIWindow
{
    /// <summary>
    /// When true, resume does not call onGameResume and only unhides the match UI. It is set only
    /// through the doNotUnpause property.
    /// </summary>
    private bool m_doNotUnpause;

    private GameMain m_game;

    /// <summary>
    /// The layout must be parsed before _addListener and pause run, because both look up views by
    /// name in it.
    /// </summary>
    public MatchOptionWindow(GameMain p_game) : base()
    {
        MatchOptionWindow matchOptionWindow;
        matchOptionWindow = this;
        m_game = p_game;
        ((UIContainer)this).parseFile("UIData/MatchOptionWindow");
        ((UIElement)this).name = "MatchOptionWindow";
        matchOptionWindow._addListener();
        matchOptionWindow.pause();
        ((UIWindow)this).fadeIn((Boo.Lang.ICallable)new ActionCallback(pause));
    }

    /// <summary>
    /// The views found here are cast with "as", so each view must exist in the layout and be a
    /// UIButton, or the call on the result fails.
    /// </summary>
    private void _addListener()
    {
        ((object)((UIContainer)this).getView("forfeitButton") as UIButton).addClickCallback((Boo.Lang.ICallable)new ButtonCallable(forfeitButtonClick));
        ((object)((UIContainer)this).getView("resumeButton") as UIButton).addClickCallback((Boo.Lang.ICallable)new ButtonCallable(resumeButtonClick));
    }

    /// <summary>
    /// Refreshes the header from the current match and then asks the game to enter the paused
    /// state. It runs once from the constructor and again as the fade-in callback.
    /// </summary>
    private void pause()
    {
        BaseTeamVo val = m_game.getMatch().homeTeam.vo;
        BaseTeamVo val2 = m_game.getMatch().awayTeam.vo;
        ((object)((UIContainer)this).getView("homeName") as UILabel).text = val.teamName.ToUpper();
        ((object)((UIContainer)this).getView("awayName") as UILabel).text = val2.teamName.ToUpper();
        // The logo view gets the path "Logo/a" followed by the team's logoId, so a logoId of 3
        // gives "Logo/a3".
        string text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Logo/a", val.logoId.ToString());
        ((object)((UIContainer)this).getView("homeLogo") as UIImage).image = text;
        string text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition("Logo/a", val2.logoId.ToString());
        ((object)((UIContainer)this).getView("awayLogo") as UIImage).image = text2;
        ((object)((UIContainer)this).getView("score") as UILabel).text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(m_game.getMatch().homeTeam.score, " - "), m_game.getMatch().awayTeam.score);
        // Sending this message after the labels are filled means the pause happens only once the
        // header shows the current score.
        m_game.handleMessage(0, GameState.PAUSE_MATCH_STATE);
    }

    /// <summary>
    /// Records the forfeit as a loss by 0 to 20 and sends the end message that matches the match
    /// type. The payload has an outer table holding userId and matchState, and it replaces
    /// BaseService.apiData before the message is sent.
    /// </summary>
    private void forfeitButtonClick(UIButton p_button)
    {
        MatchOptionWindow matchOptionWindow1;
        matchOptionWindow1 = this;
        Match val = m_game.getMatch();
        m_game.startMatchIdle();
        Hashtable val2 = new Hashtable();
        Hashtable val3 = new Hashtable();
        List<Player> val5 = default(List<Player>);
        ArrayList val6 = default(ArrayList);
        PlayerStatistics val7 = default(PlayerStatistics);
        Hashtable val8 = default(Hashtable);
        Array val9 = default(Array);
        UnityEngine.Debug.Log((object)"Forfeit are Not Tournament match!");
        // Club match branch: it sends only the two user ids and the fixed scores, with no player
        // statistics, and ends with CLUB_ENDMATCH.
        if (!val.isPvp && m_game.getMatch().isClubPvp)
        {
            val5 = val.humanTeam.courtPlayers;
            val9 = ((User)m_game.user).lineup;
            ArrayList val10 = matchOptionWindow1.collectStats(val5, val9);
            val5 = val.aiTeam.courtPlayers;
            val9 = ((User)m_game.user).nextOpponent.players;
            ArrayList val12 = matchOptionWindow1.collectStats(val5, val9);
            // The id is turned into a string, and a blank or whitespace-only result is replaced by
            // "0", so the payload always holds a non-empty id.
            string text4 = Boo.Lang.Runtime.RuntimeServices.op_Addition(((BaseUser)m_game.user).userId, string.Empty);
            if (text4.Trim() == string.Empty)
            {
                text4 = "0";
            }

            string text5 = Boo.Lang.Runtime.RuntimeServices.op_Addition(val.aiTeam.vo.userId, string.Empty);
            if (text5.Trim() == string.Empty)
            {
                text5 = "0";
            }

            val3 = new Hashtable();
            val3["offenseUserId"] = text4;
            val3["defenseUserId"] = text5;
            // The forfeiting side always gets 0 and the other side 20, whatever the real score
            // was.
            val3["offenseScore"] = 0;
            val3["defenseScore"] = 20;
            val2["userId"] = text4;
            val2["matchState"] = val3;
            // Clearing the old table empties it for any code still holding that reference, and
            // then the new payload is assigned in its place.
            BaseService.apiData.Clear();
            BaseService.apiData = val2;
            m_game.handleMessage(0, GameState.CLUB_ENDMATCH);
        }
        else if (!val.isPvp)
        {
            // Single-player branch: it uses the val3 table created at the top, with userTeamScore
            // and npcTeamScore instead of offense and defense keys.
            val3["userTeamScore"] = 0;
            val3["npcTeamScore"] = 20;
            val5 = val.humanTeam.courtPlayers;
            val6 = new ArrayList();
            val9 = ((User)m_game.user).lineup;

            // The court player at index i is paired with lineup card i, so the lineup must have at
            // least as many entries as there are court players.
            for (int i = 0; i < val5.Count; i++)
            {
                val7 = ((Player)val5[i]).statistics;
                val8 = new Hashtable();
                val8["userCardId"] = ((Card)val9[i]).id;
                val8["assists"] = val7.assists;
                val8["dunksAttempted"] = val7.attemptedDunks;
                // Succeeded counts are forced to 0 whenever the matching attempted count is 0, and
                // the same rule is applied to two-point and three-point shots below.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(val8["dunksAttempted"], 0))
                {
                    val8["dunksSucceeded"] = 0;
                }
                else
                {
                    val8["dunksSucceeded"] = val7.successfulDunks;
                }

                // Two-point figures are field goals minus three-pointers. For example, 9 field
                // goals attempted with 3 three-pointers attempted gives 6 two-point attempts.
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
                val6.Add(val8);
            }

            // The match difficulty is sent as an integer, and quit=true marks this as a forfeit,
            // where the normal results path sends false.
            val3["difficult"] = UnityScript.Lang.UnityBuiltins.parseInt((int)val.difficult);
            val3["quit"] = true;
            val3["playerMatchStatsVos"] = val6;
            val2["matchState"] = val3;
            val2["userId"] = ((BaseUser)m_game.user).userId;
            BaseService.apiData.Clear();
            BaseService.apiData = val2;
            m_game.handleMessage(0, GameState.END_MATCH);
        }
        else
        {
            // PvP branch: it gathers the statistics of both teams with collectStats, pairing the
            // user's lineup with the human team and the next opponent's players with the AI team,
            // and sends END_PVP.
            val5 = val.humanTeam.courtPlayers;
            val9 = ((User)m_game.user).lineup;
            ArrayList val11 = matchOptionWindow1.collectStats(val5, val9);
            val5 = val.aiTeam.courtPlayers;
            val9 = ((User)m_game.user).nextOpponent.players;
            ArrayList val13 = matchOptionWindow1.collectStats(val5, val9);
            val3 = new Hashtable();
            val3["offenseUserId"] = ((BaseUser)m_game.user).userId;
            val3["defenseUserId"] = val.aiTeam.vo.userId;
            val3["offenseScore"] = 0;
            val3["defenseScore"] = 20;
            val3["offensePlayerStatsVos"] = val11;
            val3["defensePlayerStatsVos"] = val13;
            // The revenge match id is added only when it is set, parsed to an integer from its
            // string form.
            if (m_game.user.revengeMatchId != null)
            {
                val3["revengeMatchId"] = UnityScript.Lang.UnityBuiltins.parseInt(((object)m_game.user.revengeMatchId).ToString());
            }

            val2["userId"] = ((BaseUser)m_game.user).userId;
            val2["matchState"] = val3;
            BaseService.apiData.Clear();
            BaseService.apiData = val2;
            m_game.handleMessage(0, GameState.END_PVP);
        }
    }

    /// <summary>
    /// Builds one table per player, pairing players and cards by index. Every value is turned into
    /// a string by concatenating it with an empty string, and there is no dunksSucceeded key or
    /// zero-attempt guard, unlike the single-player branch.
    /// </summary>
    private ArrayList collectStats(List<Player> p_players, Array p_lineup)
    {
        List<Player> val = p_players;
        ArrayList val2 = new ArrayList();
        Array val3 = p_lineup;
        for (int i = 0; i < val.Count; i++)
        {
            PlayerStatistics val4 = ((Player)val[i]).statistics;
            Hashtable val5 = new Hashtable();
            int id = ((Card)val3[i]).id;
            val5["userCardId"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, id);
            val5["assists"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.assists);
            val5["dunksAttempted"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.attemptedDunks);
            // For example, 7 field goals made including 2 three-pointers gives shoot2pSucceeded
            // "5".
            val5["shoot2pSucceeded"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.successfulFieldGoals - val4.successfulThreePointers);
            val5["shoot2pAttempted"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.attemptedFieldGoals - val4.attemptedThreePointers);
            val5["shoot3pSucceeded"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.successfulThreePointers);
            val5["shoot3pAttempted"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.attemptedThreePointers);
            val5["rebounds"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.offensiveRebounds + val4.defensiveRebounds);
            val5["offRebounds"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.offensiveRebounds);
            val5["defRebounds"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.defensiveRebounds);
            val5["steals"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.steals);
            val5["blocks"] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, val4.blocks);
            val2.Add(val5);
        }

        return val2;
    }

    /// <summary>
    /// The window fades out first and disposes itself only in the fade-out callback.
    /// </summary>
    private void resumeButtonClick(UIButton p_button)
    {
        if (!m_doNotUnpause)
        {
            m_game.onGameResume();
        }
        else
        {
            m_game.getUI().unhideMatchUI();
        }

        ((UIWindow)this).fadeOut((Boo.Lang.ICallable)new ActionCallback(((MatchOptionWindow)this).dispose));
    }

    public override void dispose()
    {
        ((UIContainer)this).dispose(true, true);
    }

    /// <summary>
    /// The property is write-only, and the value passed in is unboxed as a boolean.
    /// </summary>
    public virtual object doNotUnpause
    {
        set { m_doNotUnpause = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(value); }
    }
}
