/*
 * Shows the user's level and exp progress. On each update it compares the last seen exp and level
 * with the user's current values. A level increase plays a full-fill tween, and m_tweening blocks
 * further updates until toZero. Otherwise the meter tweens to the share of the current level's
 * exp. A full meter, or exp past the next threshold, raises user.level and reapplies the exp
 * setter. At level 101 or above, the bar shows the maximum label instead.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UserLevelBar : UIContainer {
	GameMain m_game;		
	UILabel m_label;
	UIImage m_meterOut;
	UIMeterFill m_meter;
	UILabel m_levelMax;
	
	bool m_checkLevel = false;
	
	bool m_tweening = false;
	
	int m_prevLvl;
	int m_prevExp;
	
	UserV2 m_user;	

	public UserLevelBar (UILabel p_levelCount, UIImage p_levelOut , UIMeterFill p_levelBar, UserV2 p_user, GameMain p_game, UILabel p_levelMax): base(true){		
		m_label = p_levelCount;
		m_meterOut = p_levelOut;
		m_meter = p_levelBar;
		m_user = p_user;
		m_game = p_game;	
		m_levelMax = p_levelMax;
		
		m_tweening = false;

		_setup ();
	}

	private void _setup () {
		m_prevLvl = m_user.level;
	}
	
	public virtual System.Object exp {
		set{
			// Stores the value, then sets the meter at once from the user's own data and forces a
			// recheck. For example, a threshold of 1000, user.exp of 1300 and a level size of 600
			// give 300, so the meter is at 0.5 and the label reads "300 / 600".
			m_prevExp = (int)value; 
			
			UserV2 user = m_user as UserV2;
			
			int prevLevelNeedExp = CardConstants.instance().getUserTotalExpToLevel( user.teamVo.level);
			int levelNeedExp = CardConstants.instance().getUserTotalExpToLevel( user.teamVo.level + 1);
			int currLevelExp = CardConstants.instance().getUserExpToLevel(user.level + 1);
			int exp = (user.exp - prevLevelNeedExp);
			
			float percent = exp * 1.0f / (currLevelExp * 1.0f);
			
			m_meter.percent = percent;
			m_levelMax.text = exp + " / " +currLevelExp;
			
			m_checkLevel = true;
		} 
	}
	
	public override void update() {
		base.update ();
		
		// Nothing is rechecked while the level-up tween plays.
		if (m_tweening) {
			return;
		}
		
		checkMaxed();
		
		User user = m_user;
		if (m_prevExp != user.exp || m_prevLvl != user.level || m_checkLevel) {
			float prevLevelNeedExp = CardConstants.instance().getUserTotalExpToLevel(user.teamVo.level);
			float levelNeedExp = CardConstants.instance().getUserTotalExpToLevel(user.teamVo.level + 1);
			if (m_user.level > m_prevLvl) {
				this.levelUp();
			} else {
				float currLevelExp = CardConstants.instance().getUserExpToLevel(user.level + 1);
				float exp = (user.exp - prevLevelNeedExp);
				
				float percent = exp / currLevelExp;
				
				m_prevExp = user.exp;
				m_prevLvl = user.level;
				
				m_meter.tweenFillTo(percent);
				if (percent >= 1f || user.exp > levelNeedExp) { // level up
					// Writes the user's level directly; the next update sees it above m_prevLvl
					// and plays levelUp.
					user.level = user.level +1;  
					this.exp = user.exp;
				}
				m_checkLevel = false;
			}
		}
	}

	/**
	 * hard set level up to display level and fill up bar
 	 */ 
	private void levelUp () {
		m_tweening = true;
		// Fills to full over 1.5 seconds, while an empty tween of the same length calls toZero at
		// the end.
		m_meter.tweenFillTo(1f, 1.5f);
		this.tweenTo(1.5f, 0, new object[0], new CallableAction(toZero), 0);		
	}
	
	private void checkMaxed () {
		// Runs on every update that is not tweening, overriding the meter and labels.
		if (m_game.user.level >= 101) {
			m_meter.visible = false;	
			m_meterOut.visible = true;
			m_label.visible = true;
			m_label.text = "101";
			m_levelMax.text = "最高等级";
		}
	}

	private void toZero() {
		m_meter.percent = 0f;
		m_tweening = false;	
		m_label.text = string.Empty + m_user.level;
		m_prevLvl = m_user.level;	
			
		float levelNeedExp = CardConstants.instance().getUserTotalExpToLevel( m_user.teamVo.level + 1);
		
		// If exp still passes the next threshold, another level-up is chained through the exp
		// setter.
		if (m_user.exp > levelNeedExp) { // level up
			m_user.level = m_user.level +1;  
			exp = m_user.exp;
		}
	}
}
