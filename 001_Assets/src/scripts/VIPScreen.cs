/*
 * Shows a VIP popup with the user's level, an experience bar, and progress text taken from the
 * assistant's vipVo table. A recharge button opens the store. Clicking the dimmed background, or
 * going to the store, disposes the popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class VIPScreen : UIContainer
{
	private int m_vipMaxLevel;

	private Game m_game;

	public VIPScreen(Game p_game)
		: base(true)
	{
		m_vipMaxLevel = 8;
		m_game = p_game;
		parseFile("UIData/VIPScreen");
		name = "VIPScreen";
		setupLocal();
	}

	private void setupLocal()
	{
		UIButton uIButton = getView("screenBG") as UIButton;
		UIImage uIImage = getView("BGColor") as UIImage;
		(getView("vipLabel") as UILabel).text = Localization.getString("TXT_LABEL_VIP") + m_game.user.vipLv + ":";
		Hashtable vipVo = m_game.user.assistant.vipVo;
		int num = 0;
		int num2 = 0;
		// With no vipVo, the bar is left as laid out and the text reads 0 / 0.
		if (!RuntimeServices.EqualityOperator(null, vipVo))
		{
			num = UnityBuiltins.parseInt(vipVo["experience"].ToString());
			num2 = UnityBuiltins.parseInt(vipVo["requiredExperience"].ToString());
			UIMeterFill uIMeterFill = getView("vipLevelFill") as UIMeterFill;
			float num3;
			// Fill is experience over required experience; for example, 150 of 300 gives 0.5.
			num3 = num * 1f / num2 * 1f;
			uIMeterFill.percent = num3;
		}
		string text = Localization.getString("TXT_ASSISTANT_VIP_INPROCESS") + num + " / " + num2;
		// At level 8 with experience equal to the requirement, the progress text is replaced by
		// the max-level message.
		if (m_game.user.vipLv == m_vipMaxLevel && num == num2)
		{
			text = Localization.getString("TXT_ASSISTANT_VIP_MAXLEVEL");
		}
		(getView("vipRateLabel") as UILabel).text = text;
		(getView("rechargeBtn") as UIButton).addClickCallback((ICallable)new ActionCallback(toStore));
		uIImage.alpha = (float)0.3;
		uIButton.addClickCallback((ICallable)new ActionCallback(dispose));
	}

	private void toStore()
	{
		m_game.handleMessage(0, GameState.GOTO_STORE);
		UILayer uI = m_game.getUI();
		// Clears overlays and this popup after asking for the store screen.
		uI.wipeOver();
		dispose();
	}

	public override void dispose()
	{
		base.dispose();
	}
}
