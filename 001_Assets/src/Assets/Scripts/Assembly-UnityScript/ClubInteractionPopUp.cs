/*
 * Shows a club interaction popup with three rewarded request buttons, a remaining-uses count for
 * each, and a cooldown timer that the player can clear by spending diamonds. The constructor loads
 * the layout, reads club data into the counts and labels, and wires the buttons. Each request or
 * reset sends its parameters through the shared BaseService.apiData table and then signals
 * GameState.CLUB_INTERACTION to the game. While the cooldown runs, update() counts it down by
 * wall-clock time, writes the remaining seconds back to the club, and calls endTime() when it
 * reaches zero, which re-enables the buttons.
 */
using System;
using System.Collections;
using UnityEngine;
using MiniJSON;
using UnityScript.Lang;

[Serializable]
public class ClubInteractionPopUp : UIContainer
{
	private GameMain m_game;

	private UIButton m_resetBtn;

	private UIButton m_reqHapplyBtn;

	private UIButton m_reqProwerBtn;

	private UIButton m_reqSMBtn;

	private UILabel m_remainTimesLabel_1;

	private UILabel m_remainTimesLabel_2;

	private UILabel m_remainTimesLabel_3;

	/// <summary>
	/// Remaining uses for the happiness, power and coin requests, in that order. Each one is also
	/// the label index and the button it controls.
	/// </summary>
	private int m_remainTimes_1;

	private int m_remainTimes_2;

	private int m_remainTimes_3;

	/// <summary>
	/// The wall-clock time of the last countdown step. update() subtracts the time elapsed since
	/// this value, so it must be reset whenever the countdown restarts.
	/// </summary>
	private DateTime m_now;

	private TimeSpan m_nextInteractionTimeleft;

	private UILabel m_timeNum;

	private UILabel m_timeLabel;

	private UIMeterFill m_retimeFill;

	/// <summary>
	/// True while the cooldown is counting down. update() only advances the timer while this is
	/// set.
	/// </summary>
	private bool m_start;

	/// <summary>
	/// Full cooldown length in seconds. It is the denominator of the fill fraction and the value
	/// startTime() restarts from.
	/// </summary>
	private long m_totalTime;

	public ClubInteractionPopUp(GameMain p_game)
		: base(true)
	{
		ClubInteractionPopUp clubInteractionPopUp = this;
		m_game = p_game;
		((UIContainer)this).parseFile("UIData/ClubInteractionPopUp");
		((UIElement)this).name = "clubInteractionPopUp";
		// _setupLocal must run before _addListener, because it assigns the button fields that
		// _addListener attaches callbacks to.
		clubInteractionPopUp._setupLocal();
		clubInteractionPopUp._addListener();
	}

	private void _setupLocal()
	{
		m_resetBtn = ((UIContainer)this).getView("resetBtn") as UIButton;
		m_reqHapplyBtn = ((UIContainer)this).getView("reqHapplyBtn") as UIButton;
		m_reqProwerBtn = ((UIContainer)this).getView("reqProwerBtn") as UIButton;
		m_reqSMBtn = ((UIContainer)this).getView("reqSMBtn") as UIButton;
		m_remainTimesLabel_1 = ((UIContainer)this).getView("remainTimesLabel_1") as UILabel;
		m_remainTimesLabel_2 = ((UIContainer)this).getView("remainTimesLabel_2") as UILabel;
		m_remainTimesLabel_3 = ((UIContainer)this).getView("remainTimesLabel_3") as UILabel;
		(((UIContainer)this).getView("background") as UIButton).addClickCallback((Boo.Lang.ICallable)new ActionCallback(onBackgroundClick));
		// initData reads the remaining counts before the cooldown branch below, because enabledBtn
		// checks those counts.
		initData(m_game.user.club.clubRecourseVos);
		m_now = DateTime.Now;
		m_retimeFill = ((UIContainer)this).getView("timeFill") as UIMeterFill;
		m_retimeFill.percent = (float)0;
		m_timeNum = ((UIContainer)this).getView("timeNum") as UILabel;
		m_timeLabel = ((UIContainer)this).getView("timeLebal") as UILabel;
		long intRepairSeconds = m_game.user.club.intRepairSeconds;
		m_totalTime = m_game.user.club.intCoolDownSeconds;
		// A positive repair time means a cooldown is already running. The request buttons stay
		// off, and the timer and the paid reset button are shown.
		if (intRepairSeconds > 0L)
		{
			enabledBtn(true);
			m_start = true;
			((UIContainer)m_timeNum).visible = true;
			((UIContainer)m_timeLabel).visible = true;
			((UIContainer)m_resetBtn).enabled = true;
		}
		else
		{
			enabledBtn(false);
			m_start = false;
			((UIContainer)m_timeNum).visible = false;
			((UIContainer)m_timeLabel).visible = false;
			((UIContainer)m_resetBtn).enabled = false;
		}
		m_nextInteractionTimeleft = DateConverter.instance().convertToTimeSpanInterval(intRepairSeconds);
		UIColorImage uIColorImage = ((UIContainer)this).getView("BGColor") as UIColorImage;
		((UIContainer)uIColorImage).alpha = 0.6f;
	}

	/// <summary>
	/// Picks one entry per interactionType and fills in the counts, reward texts and diamond price.
	/// If an entry appears more than once, the last one wins. If a type is missing, its table stays
	/// null and the reads below throw.
	/// </summary>
	public virtual void initData(UnityScript.Lang.Array p_data)
	{
		Hashtable hashtable = null;
		Hashtable hashtable2 = null;
		Hashtable hashtable3 = null;
		for (int i = 0; i < p_data.length; i++)
		{
			Hashtable hashtable4 = p_data[i] as Hashtable;
			int num = UnityBuiltins.parseInt(hashtable4["interactionType"].ToString());
			// The types map out of order: 3 goes to slot 1 (happiness), 1 goes to slot 2 (power),
			// and 2 goes to slot 3 (coin). The request handlers send the same type numbers.
			switch (num)
			{
			case 1:
				hashtable2 = hashtable4;
				break;
			case 2:
				hashtable3 = hashtable4;
				break;
			case 3:
				hashtable = hashtable4;
				break;
			}
		}
		m_remainTimes_1 = UnityBuiltins.parseInt(hashtable["remainTimes"].ToString());
		m_remainTimes_2 = UnityBuiltins.parseInt(hashtable2["remainTimes"].ToString());
		m_remainTimes_3 = UnityBuiltins.parseInt(hashtable3["remainTimes"].ToString());
		m_remainTimesLabel_1.text = Localization.getString("TXT_LABEL_CLUB_REMANTMIES").Replace("{remainNum}", Boo.Lang.Runtime.RuntimeServices.op_Addition((object)m_remainTimes_1, string.Empty));
		m_remainTimesLabel_2.text = Localization.getString("TXT_LABEL_CLUB_REMANTMIES").Replace("{remainNum}", Boo.Lang.Runtime.RuntimeServices.op_Addition((object)m_remainTimes_2, string.Empty));
		m_remainTimesLabel_3.text = Localization.getString("TXT_LABEL_CLUB_REMANTMIES").Replace("{remainNum}", Boo.Lang.Runtime.RuntimeServices.op_Addition((object)m_remainTimes_3, string.Empty));
		UILabel uILabel = ((UIContainer)this).getView("rewardLabel_1") as UILabel;
		UILabel uILabel2 = ((UIContainer)this).getView("rewardLabel_2") as UILabel;
		UILabel uILabel3 = ((UIContainer)this).getView("rewardLabel_3") as UILabel;
		uILabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_RINTERACTION_REWARD"), "<color=#D59519>"), Localization.getString("TXT_LABEL_GET_HAPPLYNESS")), "x"), hashtable[(object)"rewardValue"]), "</color>");
		uILabel2.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_RINTERACTION_REWARD"), "<color=#D59519>"), Localization.getString("TXT_LABEL_GET_POWER")), "x"), hashtable2[(object)"rewardValue"]), "</color>");
		uILabel3.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_RINTERACTION_REWARD"), "<color=#D59519>"), Localization.getString("TXT_LABEL_GET_COIN")), "x"), hashtable3[(object)"rewardValue"]), "</color>");
		int intRepairDiamond = m_game.user.club.intRepairDiamond;
		(((UIContainer)this).getView("diamondLabel") as UILabel).text = Boo.Lang.Runtime.RuntimeServices.op_Addition((object)intRepairDiamond, string.Empty);
		// A type with no uses left keeps its button disabled whatever the cooldown state is.
		if (m_remainTimes_1 == 0)
		{
			((UIContainer)m_reqHapplyBtn).enabled = false;
		}
		if (m_remainTimes_2 == 0)
		{
			((UIContainer)m_reqProwerBtn).enabled = false;
		}
		if (m_remainTimes_3 == 0)
		{
			((UIContainer)m_reqSMBtn).enabled = false;
		}
	}

	private void _addListener()
	{
		m_resetBtn.addClickCallback((Boo.Lang.ICallable)new ButtonCallable(reset));
		m_reqHapplyBtn.addClickCallback((Boo.Lang.ICallable)new ButtonCallable(reqHapply));
		m_reqProwerBtn.addClickCallback((Boo.Lang.ICallable)new ButtonCallable(reqPrower));
		m_reqSMBtn.addClickCallback((Boo.Lang.ICallable)new ButtonCallable(reqSM));
	}

	/// <summary>
	/// With true, all three request buttons are disabled. With false, only those with uses left are
	/// enabled, so a count of 0 always wins.
	/// </summary>
	public virtual void enabledBtn(bool p_need)
	{
		((UIContainer)m_reqHapplyBtn).enabled = !p_need;
		((UIContainer)m_reqProwerBtn).enabled = !p_need;
		((UIContainer)m_reqSMBtn).enabled = !p_need;
		if (m_remainTimes_1 == 0)
		{
			((UIContainer)m_reqHapplyBtn).enabled = false;
		}
		if (m_remainTimes_2 == 0)
		{
			((UIContainer)m_reqProwerBtn).enabled = false;
		}
		if (m_remainTimes_3 == 0)
		{
			((UIContainer)m_reqSMBtn).enabled = false;
		}
	}

	/// <summary>
	/// Restarts the full cooldown, but only while at least one request type has uses left. For
	/// example, with counts 0, 2 and 0 the sum is 2, so the timer starts.
	/// </summary>
	public virtual void startTime()
	{
		int num = m_remainTimes_1 + m_remainTimes_2 + m_remainTimes_3;
		if (num > 0)
		{
			m_nextInteractionTimeleft = DateConverter.instance().convertToTimeSpanInterval(m_totalTime);
			m_now = DateTime.Now;
			m_start = true;
			((UIContainer)m_timeNum).visible = true;
			((UIContainer)m_timeLabel).visible = true;
			((UIContainer)m_resetBtn).enabled = true;
			m_retimeFill.percent = (float)0;
		}
	}

	/// <summary>
	/// Zeroes and hides the timer, turns off the paid reset, animates the fill back to empty, and
	/// re-enables every request button that still has uses.
	/// </summary>
	public virtual void endTime()
	{
		m_start = false;
		m_nextInteractionTimeleft = DateConverter.instance().convertToTimeSpanInterval(0L);
		m_timeNum.text = DateConverter.instance().convertToTickerWithoutHour(m_nextInteractionTimeleft);
		((UIContainer)m_timeNum).visible = false;
		((UIContainer)m_timeLabel).visible = false;
		((UIContainer)m_resetBtn).enabled = false;
		m_retimeFill.tweenFillTo((float)0, 1f, null);
		enabledBtn(false);
	}

	/// <summary>
	/// Checks the diamond balance against the price. If the balance is short, it shows only a
	/// message. Otherwise it deducts the price locally, refreshes the club screen's totals, and
	/// sends a request with reset set to "true".
	/// </summary>
	private void reset(UIButton btn)
	{
		InfoPopup infoPopup = null;
		int diamond = ((User)m_game.user).wallet.diamond;
		if (m_game.user.club.intRepairDiamond > diamond)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("TXT_LABEL_LACKDIAMOND"));
			return;
		}
		((User)m_game.user).wallet.addDiamond(-m_game.user.club.intRepairDiamond);
		updateDiamondAndCoins();
		// apiData is shared by every request, so it is cleared first so that no keys from the
		// previous request are left over.
		BaseService.apiData.Clear();
		BaseService.apiData["reset"] = "true";
		m_game.handleMessage(0, GameState.CLUB_INTERACTION);
	}

	/// <summary>
	/// Refreshes the coin and diamond display only when the club screen is open; it does nothing
	/// otherwise.
	/// </summary>
	public virtual void updateDiamondAndCoins()
	{
		ClubScreen clubScreen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
		if (clubScreen != null)
		{
			((UIEADBarWindow)clubScreen).updateCoinsAndDiamonds();
		}
	}

	/// <summary>
	/// The happiness request, slot 1, is sent as interactionType 3. The count is decremented and
	/// stored on the club before the message, and a count of 0 makes the click do nothing.
	/// </summary>
	private void reqHapply(UIButton btn)
	{
		if (m_remainTimes_1 > 0)
		{
			m_remainTimes_1 += -1;
			m_remainTimesLabel_1.text = Localization.getString("TXT_LABEL_CLUB_REMANTMIES").Replace("{remainNum}", Boo.Lang.Runtime.RuntimeServices.op_Addition((object)m_remainTimes_1, string.Empty));
			m_game.user.club.updateRecourseVos(m_remainTimes_1, 3);
			BaseService.apiData.Clear();
			// Only this request sets reset to "false" explicitly. The power and coin requests send
			// interactionType alone.
			BaseService.apiData["reset"] = "false";
			BaseService.apiData["interactionType"] = 3;
			m_game.handleMessage(0, GameState.CLUB_INTERACTION);
		}
	}

	private void reqPrower(UIButton btn)
	{
		if (m_remainTimes_2 > 0)
		{
			m_remainTimes_2 += -1;
			m_remainTimesLabel_2.text = Localization.getString("TXT_LABEL_CLUB_REMANTMIES").Replace("{remainNum}", Boo.Lang.Runtime.RuntimeServices.op_Addition((object)m_remainTimes_2, string.Empty));
			m_game.user.club.updateRecourseVos(m_remainTimes_2, 1);
			BaseService.apiData.Clear();
			BaseService.apiData["interactionType"] = 1;
			m_game.handleMessage(0, GameState.CLUB_INTERACTION);
		}
	}

	private void reqSM(UIButton btn)
	{
		if (m_remainTimes_3 > 0)
		{
			m_remainTimes_3 += -1;
			m_remainTimesLabel_3.text = Localization.getString("TXT_LABEL_CLUB_REMANTMIES").Replace("{remainNum}", Boo.Lang.Runtime.RuntimeServices.op_Addition((object)m_remainTimes_3, string.Empty));
			m_game.user.club.updateRecourseVos(m_remainTimes_3, 2);
			BaseService.apiData.Clear();
			BaseService.apiData["interactionType"] = 2;
			m_game.handleMessage(0, GameState.CLUB_INTERACTION);
		}
	}

	/// <summary>
	/// Each frame, it subtracts the real time elapsed since m_now from the remaining time and
	/// mirrors that remaining time into the club's repair seconds.
	/// </summary>
	public override void update()
	{
		base.update();
		if (m_start)
		{
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = default(TimeSpan);
			float num = default(float);
			if (now != m_now)
			{
				timeSpan = now - m_now;
				m_nextInteractionTimeleft -= timeSpan;
				m_game.user.club.intRepairSeconds = (long)m_nextInteractionTimeleft.TotalSeconds;
				m_now = now;
				// The fill fraction is the elapsed share of the cooldown. For example, with 600
				// total and 150 left, (600-150)/600 gives 0.75.
				num = (float)((((double)m_totalTime - m_nextInteractionTimeleft.TotalSeconds) / m_totalTime) * 1f);
				m_retimeFill.tweenFillTo(num, 1f, null);
			}
			m_timeNum.text = DateConverter.instance().convertToTickerWithoutHour(m_nextInteractionTimeleft);
			// The cooldown ends once the fraction reaches 1, meaning nothing is left. If the clock
			// has not changed this frame, num stays 0 and the check waits until a later frame.
			if (!(num < (float)1))
			{
				endTime();
			}
		}
	}

	/// <summary>
	/// Clicking the dimmed background disposes the popup without sending any request.
	/// </summary>
	private void onBackgroundClick()
	{
		((UIContainer)this).dispose();
	}
}
