/*
 * Base for tutorial scenes. It holds the game, a step counter that run advances, and a popup taken
 * from UI screen 61 and kept hidden until needed. toNextStep hands control back to
 * TutorialController, and sendAE reports the given step under the category in m_cata.
 */
using System;
using UnityEngine;

[Serializable()]
public class BaseTutorialScene
{
	protected GameMain m_game;
	protected Tutorial m_tutorial;
	protected int m_step;
	protected FTEPopup m_dialog;
	protected string m_cata;

	public BaseTutorialScene(GameMain p_game)
	{
		m_cata = "C0";
		m_game = p_game;
	}

	public virtual void run()
	{
		m_step++;
	}

	protected virtual void initPopup()
	{
        m_dialog = m_game.getUI().showScreenOver(61) as FTEPopup;
		m_dialog.visible = false;
	}

	protected virtual void hideFTEPopup()
	{
		// Guards against hiding before initPopup has created the dialog.
		if (!object.ReferenceEquals(m_dialog, null))
		{
			m_dialog.hideFocus();
			m_dialog.visible = false;
		}
	}

	protected virtual void toNextStep(UIButton p_button)
	{
		TutorialController.run();
	}

	public virtual void sendAE(string p_step)
	{
		try
		{
			AeAgent._onEvent("FTE1.5.2", m_cata, "step", p_step);
		}
		catch (System.Exception v_exception)
		{
			Debug.Log("AE Exception in FTE:" + v_exception);			
		}
	}

	// A step method taking nothing, handed to the popup as a click callback.
	public class ButtonCallback : ActionCallback
	{
		public ButtonCallback(Action p_action) : base(p_action)
		{
		}
	}
}
