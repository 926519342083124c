/*
 * Starts a period with a jump ball. Entry prepares the match for the current period with the clock
 * stopped. Each tick waits until all players are idle and the accumulated alpha exceeds
 * LOADING_ALPHA, then picks the tip-off winner from the two centers' attributes and launches the
 * ball. It moves to FirstPeriod when the period is 1, or to Overtime otherwise; leaving restarts
 * the clock.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class MatchTipOff : MatchState
{
  [NonSerialized]
  private static double LOADING_ALPHA;
  private double m_loadingTimeBufferAlpha;
  [NonSerialized]
  private static MatchState s_instance = null;
  public MatchTipOff()
  {
  }

  static MatchTipOff()
  {
  }

  public virtual void TipOff()
  {
  }

  public override void enter(MatchStateMachine p_stateMachine)
  {
    p_stateMachine.model.setupForPeriod();
    p_stateMachine.model.gameClock.stop();
    p_stateMachine.model.timeBar.fill();
    p_stateMachine.model.ball.visible = true;
    p_stateMachine.model.clearActionBoosts();
    m_loadingTimeBufferAlpha = 0;
  }

  public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
    Match match = p_stateMachine.model;
    m_loadingTimeBufferAlpha += p_alpha;
    if (match.everyoneIdle() && !(m_loadingTimeBufferAlpha <= LOADING_ALPHA))
    {
      Team homeTeam = match.homeTeam;
      Team awayTeam = match.awayTeam;
      double homeScore = getTipOffScore(homeTeam);
      double awayScore = getTipOffScore(awayTeam);
      // The home win chance is the home share of the combined scores: 300 against 100 gives 0.75,
      // so a roll of 0.6 wins. If both scores are 0, the ratio is NaN, the comparison is false and
      // away wins.
      double homeChance = homeScore / (homeScore + awayScore);
      double roll = UnityEngine.Random.value;
      bool homeWins = roll < homeChance;
      // When the user's level is below 5, the home team wins regardless of the roll.
      if (((User)match.game.user).level < 5)
        homeWins = true;
      homeTeam.wonTipOff = homeWins;
      awayTeam.wonTipOff = !homeWins;
      float homeTipOffTime = (float)homeTeam.tipOff();
      float awayTipOffTime = (float)awayTeam.tipOff();
      // The ball receives the shorter of the two teams' tip-off times.
      match.ball.tipoff((double)Mathf.Min(homeTipOffTime, awayTipOffTime));
      if (match.period == 1)
        p_stateMachine.changeState(FirstPeriod.instance());
      else
        p_stateMachine.changeState(Overtime.instance());
    }
  }

  private double getTipOffScore(Team p_team)
  {
    PlayerAttributes attributes = p_team.courtPlayers[PlayerPositions.CENTER].attributes;
    double score = 0;
    score += attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_SPEED);
    score += attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_AWARENESS);
    score += attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_STEALING);
    score += attributes.getAdjustedAttribute(PlayerAttributes.ATTRIBUTE_HANDLING);
    return score;
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
    p_stateMachine.model.gameClock.start();
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new MatchTipOff();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }
}
