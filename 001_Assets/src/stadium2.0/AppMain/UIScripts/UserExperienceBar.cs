/*
 * Drives an experience meter. A level-up count makes the bar fill to full once per level gained,
 * each time showing the total exp for that level. It then fills to the current/max ratio, capped
 * at 1, and may start the training tutorial. A second meter shows expected exp.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UserExperienceBar : UIContainer {	
	int m_startLevel = 0;
	int m_animateTime = 0;
	int m_preExp;
	int m_preExpectExp;
	int m_maxExp;
	int m_expectExp;
	int m_currentExp;
	
	bool m_tweening = false;
	GameMain m_game;
	UIMeterFill m_expectMeter;
	UIImage m_meterOut;
	UIMeterFill m_meter;
	UILabel m_levelMax;
	bool m_fteTrain = false;
		
	public UserExperienceBar (UIMeterFill p_expectMeter, UIImage p_levelOut , UIMeterFill p_levelBar, GameMain p_game, UILabel p_levelMax): base(true){
		m_expectMeter = p_expectMeter;
		m_meterOut = p_levelOut;
		m_meter = p_levelBar;
		m_game = p_game;
		m_levelMax = p_levelMax;
		m_tweening = false;
		_setupLocal ();
	}

	private void _setupLocal () {	
		m_animateTime = 0;
	}	

	/// <summary>
	/// With p_levelUp 0, the bar is set at once. Otherwise the first full fill takes 0.5 seconds
	/// and runAnimate chains the rest. For example, p_levelUp 2 leaves m_animateTime at 1.
	/// runAnimate then lowers it to 0 and fills to full again, and the next runAnimate does the
	/// final fill.
	/// </summary>
	public virtual void setExp (int p_currentExp, int p_maxExp,int p_startLevel,int p_levelUp) {	
		m_startLevel = p_startLevel;
		m_animateTime = p_levelUp;
		if (p_levelUp == 0) {	
			m_meter.wipeAllCallBack();
			setExp ( p_currentExp,  p_maxExp);
		} else {
			m_currentExp = p_currentExp;
			m_maxExp = p_maxExp;
			m_animateTime--;

			m_expectMeter.percent = 0;
			m_meter.wipeAllCallBack();
			m_meter.tweenFillTo (1, 0.5f, new CallableAction(runAnimate));
			m_startLevel += 1;
			// The label shows the total exp needed to reach the level now being filled.
			int m_levelMax_num =  CardConstants.instance().getPlayerTotalExpToReach(m_startLevel);
			m_levelMax.text = m_levelMax_num+ " / " +m_maxExp;
		}
	
	} 

	private void runAnimate () {	
		m_expectMeter.percent = 0;
		m_meter.percent = 0;
		if (m_animateTime == 0) { // last animation
			// The ratio is capped, so 150 of 100 exp shows a full bar.
			float per = m_currentExp * 1.0f / (m_maxExp * 1.0f);			
			float newPer = (per < 1.0f) ? per : 1;
			m_meter.tweenFillTo(newPer, 1, new CallableAction(runFTE));
			m_levelMax.text = m_currentExp + " / " +m_maxExp;
		} else { 	// replay animation
			m_animateTime--;
			m_meter.wipeAllCallBack();
			m_meter.tweenFillTo (1, 1, new CallableAction(runAnimate));
			m_startLevel += 1;
			int m_levelMax_num =  CardConstants.instance().getPlayerTotalExpToReach(m_startLevel);
			m_levelMax.text = m_levelMax_num+ " / " +m_maxExp;
		}

	}

	public virtual void setExp (int p_currentExp, int p_maxExp) {
		m_currentExp = p_currentExp;
		m_maxExp = p_maxExp;
		float per = m_currentExp * 1.0f / (m_maxExp * 1.0f);		
		m_meter.percent = ((per < 1.0f) ? per : 1);
		m_levelMax.text = m_currentExp + " / " +m_maxExp;
	}
	
	public virtual System.Object expectExp {
		set{
			// The value must be a boxed int; the expected-exp meter and label show it against
			// m_maxExp.
			m_expectExp = (int)value;
			float per = m_expectExp * 1.0f / (m_maxExp * 1.0f);
			m_expectMeter.percent = ((per < 1.0f) ? per : 1);
			m_levelMax.text = m_expectExp + " / " +m_maxExp;
		}
	}
	
	public override void update() {
		base.update ();		
	}

	/// <summary>
	/// m_fteTrain makes sure this bar starts the training tutorial at most once.
	/// </summary>
	private void runFTE () {
		//call FTE
		if(!m_fteTrain &&TutorialController.isStatus(Tutorial.TrainPlayer)){
			m_fteTrain=true;
			TutorialController.run();
		}
	}
}
