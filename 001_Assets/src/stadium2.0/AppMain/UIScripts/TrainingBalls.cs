/*
 * Shows one ball icon per drill shot in a page table, which calls drawBall for each cell index.
 * Once the drill tracker's shot count is at or below a ball's index, that ball's sprite is moved
 * into this container, plays once, and hides when it finishes. The ball icon then switches to its
 * inactive image. m_activeList makes sure each ball animates only once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class TrainingBalls : UIContainer {
	UISprite m_lastAnimation;
	GameMain m_game;
	int m_ballTotal;
	UIPageTable m_table;
	List<bool> m_activeList;
	
	public TrainingBalls (GameMain p_game): base(true){
		m_game = p_game;
		this.parseFile("UIData/TrainingBalls");

		_setup ();
	}
	
	public override void render () {
		// The table is drawn before the container's own render.
		m_table.draw();
		base.render ();
	}
	
	/**
	 * local code preparation
	 */
	private void _setup () {
		m_activeList = new List<bool> ();
		m_ballTotal = m_game.getMatch ().drillTracker.shots ();
		// Only the array's length matters; it sets how many cells the table creates.
		UnityScript.Lang.Array bb = new UnityScript.Lang.Array[ m_ballTotal ];
		m_table = this.getView("pageTable") as UIPageTable;
		m_table.callback=new CallableAction(this.drawBall);
		m_table.data=bb;
	}
	
	private void drawBall(object p_data,int p_index){
		UISprite newAnimation = null;
		UIImage uiball=(m_table.getView("ball."+p_index))as UIImage;
		
		// Grows the list so it covers p_index, and stops and hides the current ball's sprite
		// whenever an entry is added.
		while(p_index >= m_activeList.Count) {	
			m_activeList.Add(true);
			newAnimation = uiball.getChildAt(0) as UISprite;	
			newAnimation.stop ();
			newAnimation.visible = false;
		}	
		
		if (p_index >= m_ballTotal) { 
			return;	
		} else if (p_index >= m_game.getMatch().drillTracker.shots() && m_activeList[p_index]) {
			newAnimation = uiball.getChildAt(0) as UISprite;
			uiball.removeElement(newAnimation);
			this.addElement(newAnimation);

			// add card position, pos_X from the board, pos_Y from the table model
			newAnimation.x = uiball.x + newAnimation.x + uiball.parent.parent.x;
			newAnimation.y = uiball.y + newAnimation.y + uiball.parent.y;				
			newAnimation.play ();
			newAnimation.loop = false;
			newAnimation.visible = true;
			newAnimation.onFinish = new CallableAction(setInvisibile);
			m_activeList[p_index] = false;
			m_lastAnimation = newAnimation;			
			uiball.image="Training/Training_Icon_BallCount_Inactive";
		}
	}
	
	/// <summary>
	/// Hides only the most recently started animation.
	/// </summary>
	public virtual void setInvisibile () {
		m_lastAnimation.visible = false;
	}

	/**
	 * override methods
	 */	
	public override void dispose() {			
		base.dispose (true, true);
	}
}
