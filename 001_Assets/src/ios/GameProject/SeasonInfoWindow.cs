/*
 * Shows a season status message chosen by the matchStatus value in BaseService.apiData, and
 * returns to the landing UI when continue is pressed.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SeasonInfoWindow : UIContainer
{
	private GameMain m_game;

	public SeasonInfoWindow(GameMain p_game) : base(true)
	{
		SeasonInfoWindow seasonInfoWindow = this;
		this.m_game = p_game;
		this.parseFile("UIData/SeasonInfoWindow");
		seasonInfoWindow._setupLocal();
		seasonInfoWindow._addListener();
	}

	private void _setupLocal()
	{
		int num = RuntimeServices.UnboxInt32(BaseService.apiData["matchStatus"]);
		// SEASONINFO_MAP holds status values and localization keys in alternating entries, so the
		// loop visits four pairs; e.g. status 3 matches the second pair and shows TXT_ERS_4. With
		// no match the label keeps its layout text.
		for (int i = 0; i < SeasonInfoWindow.SEASONINFO_MAP.length * 0.5f; i++)
		{
			if (RuntimeServices.EqualityOperator(SeasonInfoWindow.SEASONINFO_MAP[i * 2], num))
			{
				object key = SeasonInfoWindow.SEASONINFO_MAP[i * 2 + 1];
				if (!(key is string))
				{
					key = RuntimeServices.Coerce(key, typeof(string));
				}
				(this.getView("seasonMessage") as UILabel).text = Localization.getString((string)key);
				return;
			}
		}
	}

	private void _addListener()
	{
		(this.getView("continueButton") as UIButton).addClickCallback(new ButtonCallable(this._continueButtonClick));
	}

	private void _continueButtonClick(UIButton p_button)
	{
		this.m_game.startMatchIdle();
		this.m_game.showLandingUI();
	}

	public override void dispose()
	{
		this.m_game = null;
		base.dispose(true, true);
	}

	[NonSerialized]
	private static int PLAYOFF_START = 2;

	[NonSerialized]
	private static int NEWSEASON_START = 3;

	[NonSerialized]
	private static int SEASON_RESTART = 4;

	[NonSerialized]
	private static int PLAYOFF_LOOSE = 6;

	/// <summary>
	/// Declared after the status constants because static initializers run in textual order; if it
	/// were placed earlier, the array would read those constants as 0.
	/// </summary>
	[NonSerialized]
	private static UnityScript.Lang.Array SEASONINFO_MAP = new UnityScript.Lang.Array(new object[]
	{
		SeasonInfoWindow.PLAYOFF_START,
		Localization.TXT_ERS_1,
		SeasonInfoWindow.NEWSEASON_START,
		Localization.TXT_ERS_4,
		SeasonInfoWindow.SEASON_RESTART,
		Localization.TXT_ERS_2,
		SeasonInfoWindow.PLAYOFF_LOOSE,
		Localization.TXT_ERS_3
	});
}
