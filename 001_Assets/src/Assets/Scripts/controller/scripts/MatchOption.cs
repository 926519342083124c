/*
 * Shows an option button that opens the match options screen through m_game.handleMessage. The
 * button starts disabled and is enabled only after a 0.75 s tween, and only while no tutorial is
 * running. hide disables it before sliding down, and unhide re-enables it when the slide back
 * finishes.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

//##########################//
//--- Class Declaration ---//
//##########################//
[System.Serializable]
public class MatchOption : MatchHUD
{


//=================================
//  PrivateVariables
//=================================
#pragma warning disable 0414, 0649, 0169

	private		UIButton	m_optionButton;
	private		GameMain			m_game;

	private sealed class CallableAction : Boo.Lang.ICallable
	{
		private readonly Action<object[]> m_action;
		public CallableAction(Action<object[]> p_action) { m_action = p_action; }
		public object Call(object[] args) { m_action(args); return null; }
	}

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
	public MatchOption(GameMain p_game) : base(true) { m_game = p_game; return; }
	public override void init()
	{
		var z = this;
		parseFile("UIData/MatchOption");
		base.init();
		name = "matchOption";
		z._setup();
	}

	private void _setup()
	{
		var optionButton = getView("optionButton") as UIButton;

		// The click handler takes the first callback argument as the button, or null if there is
		// none; _optionButtonClick does not read it.
		optionButton.addClickCallback(new CallableAction(args => _optionButtonClick(args != null && args.Length > 0 ? args[0] as UIButton : null)));
		m_optionButton = optionButton;
		m_optionButton.enabled = false;

		// An empty tween acts as a 0.75 s delay, and its completion enables the button.
		tweenTo(0.75f, 0, new UnityScript.Lang.Array(), new CallableAction(args => enableButton()), 2);
	}

	private void _optionButtonClick(UIButton p_button)
	{
		m_game.handleMessage(0, GameState.SCREEN_MATCHOPTION);
	}

	private void enableButton()
	{
		// Enabling is refused during any tutorial state other than None.
		if(RuntimeServices.EqualityOperator(null, m_optionButton)==false && TutorialController.isStatus(Tutorial.None))
		{m_optionButton.enabled = true;}
		
	}

	private void disableButton()
	{
		if(RuntimeServices.EqualityOperator(null, m_optionButton)==false)
		{m_optionButton.enabled = false;}
	}
	
	public override void hide()
	{
		var z = this;
		base.hide();
		z.disableButton();

		// Slides down by one simulated screen height, the opposite direction to MatchHeader.
		tweenTo(0.5f, 0, new UnityScript.Lang.Array(new object[] { tweenTarget(TargetVar.Y, UIElement.s_simulatedScreenHeight) }), null, 1);
	}
	public override void unhide()
	{
		base.unhide();
		tweenTo(0.5f, 0, new UnityScript.Lang.Array(new object[] { tweenTarget(TargetVar.Y, 0) }), new CallableAction(args => enableButton()), 2);
	}
}
