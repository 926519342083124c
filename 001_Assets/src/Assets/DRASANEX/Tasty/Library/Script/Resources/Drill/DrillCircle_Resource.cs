/*
 * Holds one training-drill circle's state code and court location, and answers display and
 * selection questions from that state together with the tracker's current circle.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class DrillCircle {

	[NonSerialized]public static int CIRCLE_NOTSTART = 0;
	[NonSerialized]public static int CIRCLE_INVALID = -1;
	[NonSerialized]public static int CIRCLE_START = 1;
	[NonSerialized]public static int CIRCLE_PROGRESS = 2;
	[NonSerialized]public static int CIRCLE_COMPLETE = 3;

	private DrillTracker m_tracker;
	private int m_state;
	private Vector2D m_location;

	public DrillCircle( DrillTracker p_tracker)
	{
		// Circles start invalid, which hides them (showCircle) until the tracker's start moves
		// them to not started.
		m_state = CIRCLE_INVALID;
		m_location = new Vector2D();
		m_tracker = p_tracker;
	}

	virtual public	void  reset (){
		m_state = CIRCLE_INVALID;
	}
	
	virtual public	void  start (){
		m_state = CIRCLE_NOTSTART;
	}
	
	virtual public	bool  showAction (){
		return CIRCLE_NOTSTART == m_state && CIRCLE_START != m_tracker.current.state && CIRCLE_PROGRESS != m_tracker.current.state;
	}
	
	virtual public	bool  showCircle (){
		return CIRCLE_INVALID != m_state;
	}
	
	virtual public	bool  inProgress (){
		return CIRCLE_PROGRESS == m_state;
	}
	
	virtual public	bool  isSelectable (){
		DrillCircle circle = null;
		circle = m_tracker.current;
		// True when no circle is current yet or the current one has completed, so a new circle can
		// be picked only between attempts.
		return RuntimeServices.EqualityOperator(circle, null) || circle.state == CIRCLE_COMPLETE;
	}
	
	virtual public	bool  isActive (){
		return m_tracker.isActive();
	}
	
	virtual public	int state {
		get {
			return m_state;
		}
		set {
			m_state = value;
			// Setting start makes this the tracker's current circle and resumes the drill there;
			// other values are only stored.
			if (CIRCLE_START == m_state) {
				m_tracker.current = this;
				m_tracker.resume();
			}
		}
	}
	
	virtual public	void  setLocation ( double p_x ,   double p_y  ){
		m_location.x = ((float)(p_x));
		m_location.y = ((float)(p_y));
	}
	
	virtual public	Vector2D location {
		get {
			return m_location;
		}
	}
}
