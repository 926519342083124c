/*
 * Drives one feedback label through four timed stages (in transition, idle, out transition, wait)
 * and then removes it from its match. The constructor localizes the text when it is a key and
 * flags score and clear messages from substrings. The owner calls update with elapsed time, which
 * advances a stage whenever its duration is exceeded.
 */
using UnityEngine;
using System;

[Serializable]
public class ActionFeedbackModel {
	[NonSerialized] public static String IN_TRANSITION = "IN_TRANSITION";
	[NonSerialized] public static String OUT_TRANSITION = "OUT_TRANSITION";
	[NonSerialized] public static String IDLE_ANIMATION = "IDLE_ANIMATION";
	[NonSerialized] public static String WAIT_ANIMATION = "WAIT_ANIMATION";
	
	/// <summary>
	/// Stage durations follow ANIMATION_NAMES order: 20, 8, 12 and 10, or 50 in all. EXP feedback
	/// uses 40 per stage, or 160 in all.
	/// </summary>
	[NonSerialized] private static int[] ANIMATION_TIMES = new int[]{20, 8, 12, 10};
	[NonSerialized] private static int[] ANIMATION_TIMES_NEGATIVE = new int[]{10, 0, 50};
	[NonSerialized] private static int[] ANIMATION_TIMES_EXP = new int[]{40, 40, 40, 40};
	[NonSerialized] private static String[] ANIMATION_NAMES = new String[]{IN_TRANSITION, IDLE_ANIMATION, OUT_TRANSITION, WAIT_ANIMATION};
	
	[NonSerialized] private static Color POSITIVE_COLOR = new Color(10/255f, 200/255f, 78/255f, 1);
	[NonSerialized] private static Color NEGATIVE_COLOR = new Color(211/255f, 25/255f, 83/255f, 1);
	
	
	String m_text;
	String m_sourceString;
	bool m_positive;
	String m_animationName;
	double m_animationPercentage;
	double m_animationTime;
	double m_maxAnimationTime;
	bool m_finished;
	Match m_match;
	Player m_player;
	bool m_isScoreFeedback;
	int m_stackIndex = 0;
	double m_stackOffsetPercentage = 0;
	bool m_isClearText;
	bool m_isExp = true;
	
	public ActionFeedbackModel(String p_text, bool p_positive, Match p_match, Player p_player){
		setAnimationByIndex(0);
		m_sourceString = p_text;
		m_text = Localization.isKey(p_text) ? Localization.getString(p_text) : p_text;
		m_positive = p_positive;
		m_finished = false;
		m_match = p_match;
		m_player = p_player;
		// IndexOf is case-sensitive here, so only an uppercase DUNK or POINT in the source text,
		// not the localized text, marks score feedback.
		m_isScoreFeedback = (p_text.IndexOf("DUNK") != -1 || p_text.IndexOf("POINT") != -1);
		m_stackIndex = 0;
		m_stackOffsetPercentage = 0;
		m_isClearText = p_text.IndexOf("CLEAR") != -1;
	}	
	
	/// <summary>
	/// The chained constructor runs first with m_isExp still true. So the first stage's duration
	/// has already been taken from the EXP table as 40 before this assignment.
	/// </summary>
	public ActionFeedbackModel(String p_text, bool p_positive, Match p_match, Player p_player, bool p_isExp):this(p_text, p_positive, p_match, p_player){
		m_isExp = p_isExp;
	}
			
	public virtual void update(double p_time){
		m_animationTime += p_time;
		m_animationPercentage = m_animationTime/m_maxAnimationTime;
		
		// Only one stage advances per update and the overshoot is dropped. With 8 allowed and 7
		// elapsed, a step of 3 starts the next stage at 0, not 2.
		if(m_animationTime > m_maxAnimationTime){
			nextAnimation();
		}
	}
	
	void setAnimationByIndex(int p_index){
		m_animationTime = 0;
		m_animationName = (String) ANIMATION_NAMES[p_index];
		m_animationPercentage = 0;
		m_maxAnimationTime = (m_isExp) ? ANIMATION_TIMES_EXP[p_index] : ANIMATION_TIMES[p_index];
	}
	
	public virtual void nextAnimation(){
		// Stages run IN_TRANSITION, IDLE_ANIMATION, OUT_TRANSITION, WAIT_ANIMATION by table index
		// 0, 1, 2, 3. Any other name also ends the feedback.
		if(m_animationName == IN_TRANSITION){
			setAnimationByIndex(1);
		}else if(m_animationName == IDLE_ANIMATION){
			setAnimationByIndex(2);
		}else if(m_animationName == WAIT_ANIMATION){
			release();
		}else if(m_animationName == OUT_TRANSITION){
			setAnimationByIndex(3);
		}else{
			release();
		}
	}
	
	public virtual void release(){
		m_finished = true;
		m_match.removeFeedback(this);
	}
	
	
	public virtual int stackIndex{
		set{	m_stackIndex = value;}
		get{	return m_stackIndex;}
	}
	
	public virtual double animationPercentage{
		get{	return m_animationPercentage;}
	}
	
	public virtual string animationName{
		get{	return m_animationName;}
	}
	
	public virtual Color color{
		get{	return (m_positive) ? POSITIVE_COLOR : NEGATIVE_COLOR;}
	}

	public virtual string text{
		get{	return m_text;}
	}

	public virtual string sourceString{
		get{	return m_sourceString;}
	}

	public virtual bool finished{
		get{	return m_finished;}
	}
	
	public virtual bool isScoreFeedback{
		get{ return m_isScoreFeedback;}
	}
	
	public virtual double stackOffsetPercentage{
		get{ return m_stackOffsetPercentage;}
	}
	
	public virtual bool isPositive{
		get{	return m_positive;}
	}
	
	public virtual Player player{
		get{return m_player;}
	}
	
	public virtual Match match{
		get{return m_match;}
	}
	
	public virtual bool isExp{
		get{return m_isExp;}
	}
}
