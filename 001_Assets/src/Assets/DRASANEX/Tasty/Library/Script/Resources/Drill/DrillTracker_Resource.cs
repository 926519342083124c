/*
 * Runs a single-player training drill over five circles. An init method places them for one drill
 * type and sets the shot count, start arms them and makes the first one current, next completes
 * the current one and resets both teams' controllers, and end clears it all. It also rolls whether
 * an action succeeds, from a base rate per training type plus the player's matching button boost.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class DrillTracker {

	private DrillCircle[] m_circles;
	private DrillCircle m_current;
	private Match m_match ;
	private int m_shots ;

	public DrillTracker ()
	{
		m_circles = new DrillCircle [5] ;
		for( int i=0 ; i<5 ; i++ )
			m_circles[i] = new DrillCircle(this) ;
	}
	
	virtual public	void  init2PShootCircles (){
		m_shots = 10;
		// Positions are fractions of the court's width and height; for example, 0.26 of the width
		// and 0.5 of the height puts circle 0 halfway up the court.
		m_circles[0].setLocation(Court.COURT_WIDTH * 0.26f, Court.COURT_HEIGHT * 0.5f);
		m_circles[1].setLocation(Court.COURT_WIDTH * 0.2f, Court.COURT_HEIGHT * 0.65f);
		m_circles[2].setLocation(Court.COURT_WIDTH * 0.2f, Court.COURT_HEIGHT * 0.35f);
		m_circles[3].setLocation(Court.COURT_WIDTH * 0.1f, Court.COURT_HEIGHT * 0.8f);
		m_circles[4].setLocation(Court.COURT_WIDTH * 0.1f, Court.COURT_HEIGHT * 0.2f);
	}

	virtual public	void  initDriveCircles (){
		m_shots = 10;
		m_circles[0].setLocation(Court.COURT_WIDTH * 0.35f, Court.COURT_HEIGHT * 0.5f);
		m_circles[1].setLocation(Court.COURT_WIDTH * 0.32f, Court.COURT_HEIGHT * 0.7f);
		m_circles[2].setLocation(Court.COURT_WIDTH * 0.32f, Court.COURT_HEIGHT * 0.3f);
		m_circles[3].setLocation(Court.COURT_WIDTH * 0.2f, Court.COURT_HEIGHT * 0.95f);
		m_circles[4].setLocation(Court.COURT_WIDTH * 0.2f, Court.COURT_HEIGHT * 0.05f);
	}
	
	virtual public	void  init3PShootCircles (){
		m_shots = 8;
		m_circles[0].setLocation(Court.COURT_WIDTH * 0.35f, Court.COURT_HEIGHT * 0.5f);
		m_circles[1].setLocation(Court.COURT_WIDTH * 0.23f, Court.COURT_HEIGHT * 0.92f);
		m_circles[2].setLocation(Court.COURT_WIDTH * 0.23f, Court.COURT_HEIGHT * 0.08f);
		m_circles[3].setLocation(Court.COURT_WIDTH * 0.05f, Court.COURT_HEIGHT * 1);
		m_circles[4].setLocation(Court.COURT_WIDTH * 0.05f, Court.COURT_HEIGHT * 0);
	}

	virtual public	void  useShot (){
		m_shots--;
	}
	
	virtual public	int shots (){
		return m_shots;
	}
	
	virtual public	void  start ( Match p_match  ){
		m_match = p_match;
		for (int i = 0; i < 5; i++) {
			m_circles[i].start();
		}
		// m_match is assigned above before this, because setting the start state calls resume,
		// which reads m_match.
		m_current = m_circles[0];
		m_current.state = DrillCircle.CIRCLE_START;
		m_match.awayTeam.controller.changeState(SingleDrillBackHome.instance());
	}
	
	virtual public	void  end (){
		m_match = null;
		m_current = null;
		for (int i = 0; i < 5; i++) {
			m_circles[i].reset();
		}
	}
	
	virtual public	void  resume (){
		m_match.homeTeam.controller.changeState(SingleDrillInbound.instance());
	}
	
	virtual public	void  next (){
		if (false == RuntimeServices.EqualityOperator(m_current, null)) {
			m_current.state = DrillCircle.CIRCLE_COMPLETE;
		}
		m_match.homeTeam.controller.changeState(SingleDrillIdle.instance());
		m_match.awayTeam.controller.changeState(SingleDrillBackHome.instance());
	}
	
	virtual public	DrillCircle current {
		get {
			return m_current;
		}
		set {
			m_current = value;
		}
	}
	
	virtual public	DrillCircle[] circles {
		get {
			return m_circles;
		}
	}
	
	virtual public	double actionProbability ( Player p_player  ){
		DrillTracker g = this ;
		double rate = 0.9f;
		int trainingType = m_match.trainingType;
		// Base rates are 0.8 for two-point shooting, 0.6 for drive-dunk, 0.4 for three-point and
		// 0.9 for any other type; a three-point drill with a SHOOT boost of 25 gives 0.4 + 0.25 =
		// 0.65.
		if (Match.TRAINING_2PSHOOT == trainingType) rate = g.applyBoost(0.8f, p_player, Button.SHOOT); else if (Match.TRAINING_DRIVEDUNK == trainingType) rate = g.applyBoost(0.6f, p_player, Button.DRIVE); else if (Match.TRAINING_3PSHOOT == trainingType) rate = g.applyBoost(0.4f, p_player, Button.SHOOT);
		return rate;
	}
	
	virtual public	bool actionSuccess ( Player p_player ){
		// Random.value lies between 0 and 1, so a boosted probability above 1 makes every roll
		// succeed.
		return UnityEngine.Random.value < actionProbability(p_player);
	}
	
	virtual public	bool  isActive (){
		return m_match.isSingleTraining();
	}
	
	/// <summary>
	/// Adds the boost of the first button whose text matches, as a fraction (boostPercent 25 adds
	/// 0.25); with no match the rate is returned unchanged.
	/// </summary>
	private double applyBoost ( double p_rate ,   Player p_player ,   string p_buttonText  ){
		Button[] buttons = p_player.buttons;
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].text == p_buttonText) {
				p_rate += buttons[i].boostPercent / 100f ;
				break;
			}
		}
		return p_rate ;
	}
}
