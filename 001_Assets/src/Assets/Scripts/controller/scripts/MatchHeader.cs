/*
 * Drives the match scoreboard HUD: team names and logos, two-digit home and away scores, the
 * period label, a mm:ss clock, a lead progress bar with a light marker, and up to three stars.
 * init loads the layout, and _setup then fetches views by name, so the layout must be parsed
 * first. Each update reads the match through m_game, rewrites the labels, plays a countdown sound
 * as the time bar fills, and retweens the bar only when the home-minus-away lead changes. Bar
 * width and star thresholds depend on whether the match is PvP, club PvP or neither.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

//##########################//
//--- Class Declaration ---//
//##########################//
[System.Serializable]
public class MatchHeader : MatchHUD
{


//=================================
//  PrivateVariables
//=================================
#pragma warning disable 0414, 0649, 0169

	protected	GameMain		m_game;

	/// <summary>
	/// Each score is split over two labels, tens digit in the first and units in the second, as
	/// filled by applyScore.
	/// </summary>
	protected	UILabel	m_homeScore1;
	protected	UILabel	m_awayScore1;
	protected	UILabel	m_homeScore2;
	protected	UILabel	m_awayScore2;
	protected	UIImage	m_bar;
	protected	UIImage	m_light;
	protected	UIImage	m_star1;
	protected	UIImage	m_star2;
	protected	UIImage	m_star3;
	/// <summary>
	/// Last seen home-minus-away lead; it starts at 0, matching the bar's initial width for a lead
	/// of 0, so scoreChanged runs only when the lead moves.
	/// </summary>
	protected	int		m_preDeltaScore;

	protected	UILabel	m_phase;
	protected	UILabel	m_timer;

	/// <summary>
	/// Wraps a C# delegate as a Boo ICallable so lambdas can serve as tween-completion callbacks;
	/// Call always returns null.
	/// </summary>
	private sealed class CallableAction : Boo.Lang.ICallable
	{
		private readonly Action<object[]> m_action;
		public CallableAction(Action<object[]> p_action) { m_action = p_action; }
		public object Call(object[] args) { m_action(args); return null; }
	}

	/// <summary>
	/// Builds one tween property entry as a Hash with "target" and "value" keys; tweenTo takes an
	/// array of these.
	/// </summary>
	private static Boo.Lang.Hash tweenTarget(TargetVar target, object value)
	{
		Boo.Lang.Hash hash = new Boo.Lang.Hash();
		hash.Add("target", target);
		hash.Add("value", value);
		return hash;
	}



//==============================
//  Constructor
//==============================
	public MatchHeader(GameMain p_game) : base(true) { m_game = p_game; return; }
	/// <summary>
	/// parseFile must create the named views before base.init and _setup look them up; the header
	/// is then shifted right by s_fixedX scaled by s_screenXFactor.
	/// </summary>
	public virtual void init(string p_file)
	{
		parseFile(p_file);
		base.init();
		_setup();
		x = x + UIElement.s_fixedX / UIElement.s_screenXFactor;
	}
	public override void init() {
		init("UIData/MatchHeader");
		name = "matchHead";
		return;
	}

	protected virtual void _setup()
	{
		var z = this;

		BaseTeamVo	homeVo = m_game.getMatch().homeTeam.vo;
		BaseTeamVo	awayVo = m_game.getMatch().awayTeam.vo;

		(this.getView("homeName") as UILabel).text = homeVo.teamName.ToUpper();
		(this.getView("awayName") as UILabel).text = awayVo.teamName.ToUpper();

		var homeLogo = RuntimeServices.op_Addition("Logo/a", homeVo.logoId.ToString());
		(getView("homeLogo") as UIImage).image = homeLogo;
		var awayLogo = RuntimeServices.op_Addition("Logo/a", awayVo.logoId.ToString());
		(getView("awayLogo") as UIImage).image = awayLogo;

		m_homeScore1 = this.getView("homeScore1") as UILabel;
		m_awayScore1 = getView("awayScore1") as UILabel;
		m_homeScore2 = getView("homeScore2") as UILabel;
		m_awayScore2 = getView("awayScore2") as UILabel;

		m_phase = getView("phase") as UILabel;
		m_timer = getView("timer") as UILabel;

		m_star1 = getView("star4") as UIImage;
		m_star2 = getView("star5") as UIImage;
		m_star3 = getView("star6") as UIImage;
		m_bar = getView("progress_bar") as UIImage;
		// For a lead of 0 this is width 0 in PvP and normal matches, but the full 150 in club PvP.
		m_bar.width = z.calculateProgressBarWidth(0);

		m_light = getView("light") as UIImage;
		m_light.x = m_bar.width - 5;

	}

	/// <summary>
	/// Maps a lead onto a 150-wide bar: PvP fills at a lead of 20, other matches at 15, and club
	/// PvP is always full. Example: normal match, lead 6 gives 6 / 15 * 150 = 60. Negative leads
	/// give negative widths, which scoreChanged clamps.
	/// </summary>
	private float calculateProgressBarWidth(int score)
	{
		float width = 0;
		if ( m_game.getMatch().isPvp ) {
			width = score / 20f * 150f;
		} else if ( m_game.getMatch().isClubPvp ) {
			width = 150f;
		} else {
			width = score / 15f * 150f;
		}
		return width;
	}

	public override void update()
	{
		var z = this;

		z.applyScore(m_homeScore1, m_homeScore2, m_game.getMatch().homeTeam.score);
		z.applyScore(m_awayScore1, m_awayScore2, m_game.getMatch().awayTeam.score);
		m_phase.text	= getPhase();
		m_timer.text	= getTimer();

		// Countdown beep: a sound plays when countTime drops below currSound, then currSound is
		// lowered by one so each step fires once. Example: fill 0.5 at timeScale 1 gives countTime
		// 2; with currSound 3 the sound plays and currSound becomes 2. A countTime of exactly 0
		// skips this, and with isPControl the step is counted without sound.
		var countTime = getCountTime();
		if ( 0 != countTime && !( countTime >= m_game.getMatch().timeBar.currSound ) ) {
			if( false == m_game.getMatch().isPControl ) {
				SoundManager.getInstance().play("timing");
			}
			m_game.getMatch().timeBar.currSound = m_game.getMatch().timeBar.currSound - 1;
		}

		int deltaScore =  m_game.getMatch().homeTeam.score - m_game.getMatch().awayTeam.score;
		if ( m_preDeltaScore != deltaScore ) {
			z.scoreChanged(deltaScore);
			m_preDeltaScore = deltaScore;
		}

		if(m_game.getMatch().isPvp){
			// PvP star thresholds are leads of 20, 10 and 1; normal matches below use 15, 8 and 1,
			// and a lead of 0 or less shows none.
			if ( deltaScore >= 20 )	{
				z.applyStars(3);
			} else if ( deltaScore >= 10 )	{
				z.applyStars(2);
			} else if ( deltaScore >= 1 )	{
				z.applyStars(1);
			} else {
				z.applyStars(0);
			}
		} else if ( m_game.getMatch().isClubPvp ) {
			m_star1.alpha = 1f;
			m_star2.alpha = 1f;
			m_star3.alpha = 1f;
		} else {
			if ( deltaScore >= 15 )			z.applyStars(3);
			else if ( deltaScore >= 8 )		z.applyStars(2);
			else if ( deltaScore >= 1 )		z.applyStars(1);
			else							z.applyStars(0);
		}
		base.update();
	}

	private void scoreChanged(int deltaScore)
	{
		var z = this;

		// Full bar: width clamped to 150 with the light at 132. Negative lead: width 0 with the
		// light at -5. Otherwise the light sits 10 left of the bar end.
		float bar_width = z.calculateProgressBarWidth(deltaScore);
		float light_x = bar_width - 10f;
		if ( bar_width >= 150 ) {
			bar_width = 150;
			light_x = 150 - 18;
		}
		if ( bar_width < 0 ) {
			bar_width = 0;
			light_x = -5;
		}

		m_bar.tweenTo(0.5f, 0, new UnityScript.Lang.Array(new object[] { tweenTarget(TargetVar.width, bar_width) }));
		// Both tweens last 0.5 s, and the light's completion starts the burst in onLightFinish.
		m_light.tweenTo(0.5f, 0, new UnityScript.Lang.Array(new object[] { tweenTarget(TargetVar.X, light_x) }), new CallableAction(args => onLightFinish()));
	}

	private void onLightFinish()
	{
		// Resets the burst image onto the light, then over 0.3 s scales it to 3 and fades it out.
		// It also shifts it up-left by its own width and height, read before the tween starts.
		var light_ani = getView("light_ani") as UIImage;
		light_ani.x = m_light.x;
		light_ani.y = m_light.y;
		light_ani.alpha = 1;
		light_ani.scale = 1;
		light_ani.tweenTo(0.3f, 0, new UnityScript.Lang.Array(new object[] {
			tweenTarget(TargetVar.scale, 3f),
			tweenTarget(TargetVar.X, (light_ani.x - light_ani.width)),
			tweenTarget(TargetVar.Y, (light_ani.y - light_ani.height)),
			tweenTarget(TargetVar.alpha, 0f)
			}));
	}

	private void applyStars(int stars)
	{
		// All stars are hidden first, so any value outside 1 to 3 leaves none shown.
		m_star1.alpha = 0;
		m_star2.alpha = 0;
		m_star3.alpha = 0;

		if ( stars == 0 )			return;
		else if ( stars == 1 )		m_star1.alpha = 1;
		else if ( stars == 2 )		{m_star1.alpha = 1; m_star2.alpha = 1;}
		else if ( stars == 3 )		{m_star1.alpha = 1; m_star2.alpha = 1; m_star3.alpha = 1;}
		return;
	}

	private void applyScore(UILabel lbl1, UILabel lbl2, int score)
	{
		// Example: 7 shows "0" and "7", 23 shows "2" and "3", 123 shows "12" and "3".
		if ( score < 10 )
		{
			lbl1.text = "0";
			lbl2.text = score.ToString();
		}
		else
		{
			lbl1.text = (score / 10).ToString();
			lbl2.text = (score % 10).ToString();
		}
		return;
	}

	protected virtual string getPhase()
	{
		// Period 1 and period 2 each have their own label, and every other value, 0 included, gets
		// the third.
		var period = m_game.getMatch().period;
		if ( 1 == period ) {
			return ("上半场");
		} else if ( 2 == period ) {
			return ("下半场");
		} else {
		    return ("加时赛");
		}
	}

	public override void hide()
	{
		base.hide();
		var z = this;
		// Slides the header up by one full simulated screen height; unhide tweens Y back to 0.
		z.tweenTo(0.5f, 0, new UnityScript.Lang.Array(new object[] { tweenTarget(TargetVar.Y, (UIElement.s_simulatedScreenHeight * -1)) }), null, 1);
	}
	public override void unhide()
	{
		base.unhide();
		var z = this;
		z.tweenTo(0.5f, 0, new UnityScript.Lang.Array(new object[] { tweenTarget(TargetVar.Y, 0) }), null, 2);
	}

	protected virtual string getTimer() {
		var t = m_game.getMatch().gameClock;
		// Zero-pads minutes and seconds below 10: 5 min 7 s gives "05:07".
		return RuntimeServices.op_Addition(
				RuntimeServices.op_Addition(
					RuntimeServices.op_Addition(
						RuntimeServices.op_Addition(
							RuntimeServices.op_Addition(string.Empty,
								t.minutesSim >= 10 ? string.Empty : "0"
								),
							(object)t.minutesSim),
						":"),
					t.secondsSim >= 10 ? string.Empty : "0"),
				(object)t.secondsSim);
	}


	protected virtual float getCountTime() {
		// Falls from 4 to 0 as the time bar fills, scaled by Time.timeScale; with timeScale above
		// 1 it can go negative.
		return (float)(4 - (m_game.getMatch().timeBar.fillPercent() * 4 * Time.timeScale));
	}

}
