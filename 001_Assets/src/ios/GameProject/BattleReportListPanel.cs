/*
 * Shows a vertical swipe list of battle reports, one row per report Hashtable. The constructor
 * loads the layout, setupLocal binds every view button to onView, and updateSwipeWithData hands
 * the reports to the list. The list then calls dataBack for each row to fill logos, names, result
 * flag, scores and the revenge button. dataBack also records the report type from
 * BaseService.apiData in m_type, which onView later passes to the match record popup. Revenge
 * clicks store the match id on the user and switch the game to PvP start.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BattleReportListPanel : UIContainer
{
	private GameMain m_game;

	private UISwipeListVertical m_swipeList;

	/// <summary>
	/// Report type last read in dataBack; it stays 0 until a row has been filled.
	/// </summary>
	private int m_type;

	public BattleReportListPanel(GameMain p_game, UnityScript.Lang.Array p_reports) : base(true)
	{
		BattleReportListPanel battleReportListPanel = this;
		this.m_game = p_game;
		this.parseFile("UIData/BattleReportListPanel");
		(this as UIElement).name = "battleReportListPanel";
		battleReportListPanel.setupLocal();
		battleReportListPanel.updateSwipeWithData(p_reports);
	}

	private void setupLocal()
	{
		this.m_swipeList = (this.getView("battleReportSwipeList") as UISwipeListVertical);
		// Row views are named 'name.set,index', e.g. 'viewBtn.1,2' for hit target 1, item 2;
		// dataBack builds the same suffix.
		for (int i = 0; i < this.m_swipeList.numHitTargets; i++)
		{
			for (int j = 0; j < this.m_swipeList.numItems; j++)
			{
				UIButton uibutton = this.m_swipeList.getView(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("viewBtn.", i), ","), j)) as UIButton;
				uibutton.addClickCallback(new ButtonCallable(this.onView));
			}
		}
	}

	private void updateSwipeWithData(UnityScript.Lang.Array p_reports)
	{
		// An empty report list leaves the swipe list untouched, so no rows are drawn and no
		// callback is set.
		if (p_reports.length > 0)
		{
			this.m_swipeList.reset();
			this.m_swipeList.data = p_reports;
			this.m_swipeList.callback = new CallableAdapter(this.dataBack);
			this.m_swipeList.draw();
		}
	}

	private void dataBack(Hashtable p_object, int p_set, int p_index)
	{
		// A suffix such as '.0,3' that selects this row's views, using the naming that setupLocal
		// relies on.
		string text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(".", p_set), ","), p_index);
		int num = UnityBuiltins.parseInt(p_object["offenseUserId"].ToString());
		int num2 = UnityBuiltins.parseInt(p_object["opponentLogoId"].ToString());
		UIImage uiimage = this.getView(RuntimeServices.op_Addition("adversaryLogo", text)) as UIImage;
		UIImage uiimage2 = this.getView(RuntimeServices.op_Addition("selfLogo", text)) as UIImage;
		string text2 = p_object["opponentTeamName"].ToString();
		UILabel uilabel = this.getView(RuntimeServices.op_Addition("adversaryTeamName", text)) as UILabel;
		UILabel uilabel2 = this.getView(RuntimeServices.op_Addition("selfTeamName", text)) as UILabel;
		// When the current user attacked, the adversary slots get the user's own logo and team
		// name and the self slots get the opponent's; otherwise it is the other way round.
		if (this.m_game.user.userId == num)
		{
			uiimage.image = "Logo/a" + this.m_game.user.teamVo.logoId;
			uiimage2.image = "Logo/a" + num2;
			uilabel.text = this.m_game.user.teamVo.teamName;
			uilabel2.text = text2;
		}
		else
		{
			uiimage.image = "Logo/a" + num2;
			uiimage2.image = "Logo/a" + this.m_game.user.teamVo.logoId;
			uilabel.text = text2;
			uilabel2.text = this.m_game.user.teamVo.teamName;
		}
		int num3 = UnityBuiltins.parseInt(p_object["isWin"].ToString());
		UIImage uiimage3 = this.getView(RuntimeServices.op_Addition("isWinIcon", text)) as UIImage;
		int num4 = UnityBuiltins.parseInt(BaseService.apiData["battleReportType"].ToString());
		this.m_type = num4;
		// For report type 1 the win flag is inverted: 1 becomes 0 and any other value becomes 1,
		// so isWin 1 shows the lose flag.
		if (num4 == 1)
		{
			num3 = ((num3 != 1) ? 1 : 0);
		}
		uiimage3.image = ((num3 != 1) ? "Message/lose_flag" : "Message/win_flag");
		string text3 = p_object["offenseScore"].ToString();
		string text4 = p_object["defenseScore"].ToString();
		UILabel uilabel3 = this.getView(RuntimeServices.op_Addition("adversaryScore", text)) as UILabel;
		UILabel uilabel4 = this.getView(RuntimeServices.op_Addition("selfScore", text)) as UILabel;
		// Both branches put offenseScore in adversaryScore and defenseScore in selfScore.
		if (this.m_game.user.userId == num)
		{
			uilabel4.text = text4;
			uilabel3.text = text3;
		}
		else
		{
			uilabel3.text = text3;
			uilabel4.text = text4;
		}
		int userId = this.m_game.user.userId;
		int num5 = UnityBuiltins.parseInt(p_object["defenseUserId"].ToString());
		int value = UnityBuiltins.parseInt(p_object["canRevenge"].ToString());
		UIButton revengeBtn = this.getView(RuntimeServices.op_Addition("revengeBtn", text)) as UIButton;
		// Clears handlers left by an earlier fill of this button, so a click runs only the handler
		// for the current report.
		revengeBtn.wipeCallbacks();
		// Only the defending user sees the button, and it is enabled only when canRevenge is 1.
		revengeBtn.visible = (userId == num5);
		revengeBtn.enabled = (value == 1);
		revengeBtn.addClickCallback(new ButtonCallable(p_button =>
		{
			// Disabled on the first click, before the PvP start message is sent.
			revengeBtn.enabled = false;
			this.onRevengeBtnClicked(p_object);
		}));
	}

	private void onView(UIButton p_button)
	{
		// The clicked button's parent row gives the list index, which maps back to the report
		// Hashtable.
		int index = this.m_swipeList.getIndex(p_button.parent);
		Hashtable hashtable = this.m_swipeList.getDataByIndex(index) as Hashtable;
		PvpMatchRecordPopup pvpMatchRecordPopup = new PvpMatchRecordPopup(this.m_game);
		pvpMatchRecordPopup.fixX();
		// Uses the report type from the most recent dataBack call, not a value stored per report.
		pvpMatchRecordPopup.initData(hashtable, this.m_type);
		this.m_game.getUI().currentLayer.addElement(pvpMatchRecordPopup);
	}

	private void onShare(UIButton p_button)
	{
		int index = this.m_swipeList.getIndex(p_button.parent);
		Hashtable hashtable = this.m_swipeList.getDataByIndex(index) as Hashtable;
		int num = 0;
		int num2 = 0;
		if (!RuntimeServices.EqualityOperator(null, BaseService.apiData["battleReportType"]))
		{
			num = UnityBuiltins.parseInt(BaseService.apiData["battleReportType"].ToString());
		}
		if (!RuntimeServices.EqualityOperator(null, hashtable["isWin"]))
		{
			num2 = UnityBuiltins.parseInt(hashtable["isWin"].ToString());
		}
		string text = this.m_game.user.teamVo.teamName;
		string text2 = string.Empty;
		if (!RuntimeServices.EqualityOperator(null, hashtable["opponentTeamName"]))
		{
			text2 = hashtable["opponentTeamName"].ToString();
		}
		string text3 = "10";
		string text4 = "0";
		string p_text = null;
		if (num == 1)
		{
			num2 = ((num2 != 1) ? 1 : 0);
			if (!RuntimeServices.EqualityOperator(null, hashtable["defenseScore"]))
			{
				text3 = hashtable["defenseScore"].ToString();
			}
			if (!RuntimeServices.EqualityOperator(null, hashtable["offenseScore"]))
			{
				text4 = hashtable["offenseScore"].ToString();
			}
		}
		else
		{
			if (!RuntimeServices.EqualityOperator(null, hashtable["offenseScore"]))
			{
				text3 = hashtable["offenseScore"].ToString();
			}
			if (!RuntimeServices.EqualityOperator(null, hashtable["defenseScore"]))
			{
				text4 = hashtable["defenseScore"].ToString();
			}
		}
		if (num2 == 1)
		{
			p_text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_SHARE_PVPSUCCESS1"), text), Localization.getString("TXT_SHARE_PVPSUCCESS2")), text3), " : "), text4), Localization.getString("TXT_SHARE_PVPSUCCESS3")), text2), Localization.getString("TXT_SHARE_PVPSUCCESS4")), Localization.getString("TXT_LABEL_COMMONSHARE"));
		}
		else
		{
			p_text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Localization.getString("TXT_SHARE_PVPSUCCESS1"), text), Localization.getString("TXT_SHARE_PVPSUCCESS2")), text3), " : "), text4), Localization.getString("TXT_SHARE_PVPFAILD3")), text2), Localization.getString("TXT_SHARE_PVPFAILD4")), Localization.getString("TXT_LABEL_COMMONSHARE"));
		}
		this.m_game.onShare(p_text, 4);
	}

	private void onRevengeBtnClicked(Hashtable p_entry)
	{
		// Stores the match id on the user before the state message, so it is already set when
		// GOTO_PVP_START is handled.
		this.m_game.user.revengeMatchId = p_entry["matchId"].ToString();
		this.m_game.handleMessage(0, GameState.GOTO_PVP_START);
	}

	public override void dispose()
	{
		// References are dropped after the base disposal, so the panel no longer holds the game or
		// the list.
		base.dispose();
		this.m_game = null;
		this.m_swipeList = null;
	}
}
