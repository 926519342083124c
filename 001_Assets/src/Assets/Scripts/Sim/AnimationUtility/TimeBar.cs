using UnityEngine;
using System;

[System.Serializable]
public class TimeBar {
	public TimeBar( double p_maxTime ) {
		m_maxTime = p_maxTime;
		m_time = m_maxTime;
		m_skip = false;
		m_freeze = false;
		m_advanced = false;
	}

	public virtual int currSound {
		get { return m_currSound; } 
		set { m_currSound = value; }
	}
	
	public virtual double fillPercent() {
		double result;
		
		// Skipping results in percentages of 1 always
		if ( m_skip ) {
			result = 1;
			return result;
		}
		
		// Read from alpha times for a new sound time, should be non-zero
		if ( 0 == m_maxTime ) {
			m_maxTime = (GameSettings.instance()).alphaForAnimation( "TimeBar" );
			if ( m_advanced ) {
				m_maxTime -= 1000;
			}
		}
		double percentage = m_time / m_maxTime;
		// Ternary Operator checking of values under 1, or returning 1.
		result = ( percentage <= 1 ) ? percentage : 1;
		return result;
	}
	
	public virtual double time {
		// Remaining time. It goes negative once the elapsed time passes the maximum.
		get { return m_maxTime - m_time; } 
	}
	
	// Reset and fill
	public virtual void reset( bool p_advancedClock ) {
		// While skipping, reset keeps the elapsed time and freeze state so the bar stays full.
		if ( !m_skip ) {
			m_time = 0;
			m_freeze = false;
		}
		m_maxTime = 0;
		m_advanced = p_advancedClock;
	}
	
	// Update of time and other related behaviors
	public virtual void update( double p_alpha ) {
		if ( !m_freeze ) {
			m_time += p_alpha;
		}
	}
	
	// Get save time count on skipping to ending
	public virtual void skip() {
		m_time = m_maxTime;
		m_skip = true;
	}
	// Unlock the pause button from skip signature
	public virtual void pause() {
		m_skip = false;
	}
	
	// Set arbitrarily high for hook interaction
	public virtual void fill() {
		// 1000000 is above any expected maximum, so fillPercent caps at 1.
		m_time =  1000000;
	}
	
	public virtual void freeze() {
		m_freeze = true;
	}
	
	// Is the the animation frozen or unfrozen
	public virtual bool isFrozen() {
		return m_freeze;
	}
	
	// Get and Set statuses
	public virtual object enabled {
		set { 
			// fill runs before skip, so m_time ends equal to m_maxTime, not 1000000. value must be
			// a bool or the cast throws.
			if ( !(bool) value ) {
				this.fill();
				this.skip();
			}
			else this.pause();
		}
	}
	
	// Member Variables
	private double m_time;
	private bool m_skip;
	private double m_maxTime;
	private bool m_freeze;
	private bool m_advanced;
	private int m_currSound;
}
