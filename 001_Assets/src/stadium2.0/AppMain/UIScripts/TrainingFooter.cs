/*
 * Loads the footer layout and makes its "startButton" start a match through the game object.
 */
using System;

using UnityEngine;

[System.Serializable]
public class TrainingFooter : UIContainer {
	GameMain m_game;
	
	public TrainingFooter (GameMain p_game): base(true){
		m_game = p_game;
		
		this.parseFile("UIData/TrainingFooter");

		_setup ();
	}
	
	/**
	 * local code preparation
	 */
	private void _setup () {
		UIButton playButton = this.getView("startButton") as UIButton;
		playButton.addClickCallback(new CallableAction(playButtonClick));
	}
	
	/// <summary>
	/// Left empty, so the base init never runs for this footer.
	/// </summary>
	public override void init(){}
	
	/**
	 * override methods
	 */	 	
	private void playButtonClick(UIButton p_button) {
		 m_game.startMatch ();
	}

	public override void dispose() {		
		base.dispose (true, true);
	}	
}
