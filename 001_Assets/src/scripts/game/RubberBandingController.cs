/*
 * Each update picks the team to help, which exists only when exactly one of the match's two teams
 * is human and is then the non-human one, measures how far that team trails, and applies a banding
 * level to all of its court players. The level is half the deficit, truncated and never below
 * zero, so a team that leads or is level still gets level 0 on every update.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RubberBandingController
{
    /// <summary>
    /// Read fresh on every update, so changes to human flags or scores take effect on the next
    /// call.
    /// </summary>
    private Match m_match;

    public RubberBandingController(Match p_match)
    {
        this.m_match = p_match;
    }

    public virtual void update()
    {
        var t = this;
        Team modifiedTeam = null;
        int scoreDifference = 0;
        modifiedTeam = t.getModifiedTeam();
        scoreDifference = t.getScoreDifference(modifiedTeam);
        t.setRubberBanding(modifiedTeam, scoreDifference);
    }

    /// <summary>
    /// Returns early when no team qualifies; otherwise every court player gets the same level,
    /// including 0.
    /// </summary>
    private void setRubberBanding(Team p_modifiedTeam, int p_scoreDifference)
    {
        RubberBandingController t = this;
        if (null == p_modifiedTeam)
        {
            return;
        }
        int bandingLevel = 0;
        Player player = null;
        bandingLevel = t.calculateBandingLevel(p_scoreDifference);
        System.Collections.Generic.List<Player> players = p_modifiedTeam.courtPlayers;
        foreach(object obj in players)
        {
            player = obj as Player;
            player.attributes.applyBanding(bandingLevel);
        }
    }

    /// <summary>
    /// Example: a deficit of 7 gives 3.5, which the cast truncates to 3; a lead gives a negative
    /// value, which Max clamps to 0.
    /// </summary>
    private int calculateBandingLevel(int p_scoredifference)
    {
        int bandingLevel = 0;
        bandingLevel = (int)(p_scoredifference * 0.5f);
        bandingLevel = Mathf.Max(bandingLevel, 0);
        return bandingLevel;
    }

    /// <summary>
    /// Positive when the team trails, e.g. opponent 10 and team 3 gives 7; zero when no team is
    /// given.
    /// </summary>
    private int getScoreDifference(Team p_modifiedTeam)
    {
        int score = 0;
        int opposingScore = 0;
        int scoreDifference = 0;
        if (null == p_modifiedTeam)
        {
            return scoreDifference;
        }
        score = p_modifiedTeam.score;
        opposingScore = p_modifiedTeam.opposingTeam.score;
        scoreDifference = opposingScore - score;
        return scoreDifference;
    }

    /// <summary>
    /// Both human or both AI leaves the result null, which turns banding off for that update.
    /// </summary>
    private Team getModifiedTeam()
    {
        bool homeTeamisHuman = false;
        bool awayTeamisHuman = false;
        Team modifiedTeam = null;
        homeTeamisHuman = m_match.homeTeam.isHuman;
        awayTeamisHuman = m_match.awayTeam.isHuman;
        modifiedTeam = null;
        if (homeTeamisHuman != awayTeamisHuman)
        {
            if (homeTeamisHuman)
            {
                modifiedTeam = m_match.awayTeam;
            }
            else
            {
                modifiedTeam = m_match.homeTeam;
            }
        }
        return modifiedTeam;
    }
}
