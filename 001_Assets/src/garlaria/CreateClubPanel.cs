/*
 * Drives the club-creation screen: it loads the layout, fills a paged table with six logo buttons,
 * and shows or hides the save button depending on the player's VIP and team levels against the
 * club's creation requirements. While setting up, it may fill in a fixed location and send it to
 * the server. Clicks on logos toggle a single selection, tracked both by table cell and by logo
 * value. The save button runs the requirement checks again, asks for confirmation, and then passes
 * the logo and name to the game as a create-club message. A small adapter wraps the panel's
 * methods so the UI and service callbacks can call them.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using MiniJSON;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class CreateClubPanel : UIContainer
{
	/// <summary>
	/// Adapts a delegate to ICallable. It fits the incoming argument array to the delegate's
	/// parameter count: extra arguments are dropped, and missing trailing slots are left null.
	/// </summary>
	private sealed class DelegateCallable : ICallable
	{
		private readonly Delegate m_target;

		public DelegateCallable(Delegate p_target)
		{
			m_target = p_target;
		}

		public object Call(object[] args)
		{
			// For example, an Action<UIButton> called with no arguments gets a one-slot array
			// holding null, and an Action<int,int> called with three arguments receives only the
			// first two.
			int count = m_target.Method.GetParameters().Length;
			object[] values = new object[count];
			if (args != null)
			{
				System.Array.Copy(args, values, Math.Min(count, args.Length));
			}
			return m_target.DynamicInvoke(values);
		}
	}

	private UITextInput m_clubNameInput;

	private UIPageTable m_pageTable;

	private int m_pageNum;

	private int m_logoId;

	private UIButton m_nextBtn;

	private UIButton m_prevBtn;

	private UIButton m_saveBtn;

	private GameMain m_game;

	private bool m_isSelected;

	private int m_checkedIndex;

	private int m_checkedBtn;

	public CreateClubPanel(GameMain p_game)
		: base(true)
	{
		m_game = p_game;
		// The layout must be parsed before _setupLocal, because getView looks up views created by
		// parseFile. _addListener comes after, because it uses the buttons that _setupLocal
		// fetches.
		parseFile("UIData/createClubPanel");
		base.name = "createClubPanel";
		_setupLocal();
		_addListener();
	}

	private void _setupLocal()
	{
		m_pageTable = getView("pageTable") as UIPageTable;
		m_pageTable.callback = new DelegateCallable(new Action<int, int>(drawItem));
		// Logo numbers 1 to 6. drawItem turns each one into its "Club/Logo/logo-N" sprite.
		show(new Array(new int[6]
		{
			1,
			2,
			3,
			4,
			5,
			6
		}));
		// A value of -1 in both means no logo is selected.
		m_checkedIndex = -1;
		m_checkedBtn = -1;
		m_isSelected = false;
		m_nextBtn = (getView("nextBtn") as UIButton);
		m_prevBtn = (getView("prevBtn") as UIButton);
		m_saveBtn = (getView("saveBtn") as UIButton);
		m_clubNameInput = (getView("clubNameInput") as UITextInput);
		m_clubNameInput.text = string.Empty;
		UIImage uIImage = getView("icon") as UIImage;
		UILabel uILabel = getView("locationInputLabel") as UILabel;
		// When GPS status is 1 or 2, a fixed street, region name and region code are filled in,
		// and from is set to FOME_PUSH so the location gets saved to the server below.
		switch (GPS.status)
		{
		case 2:
			GPS.street = "地球路";
			GPS.admName = "地球村";
			GPS.admCode = "110102";
			GPS.from = GPS.FOME_PUSH;
			break;
		case 1:
			GPS.street = "地球路";
			GPS.admName = "地球村";
			GPS.admCode = "110102";
			GPS.from = GPS.FOME_PUSH;
			break;
		}
		// Shows only the text of admName before its first ASCII or full-width comma.
		uILabel.text = GPS.admName.Split("，,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0];
		uILabel.resetDock();
		float num = uILabel.x;
		// Places the icon 10 units to the left of the label's left edge.
		uIImage.x = num - (uIImage.width + 10f);
		if (GPS.from == GPS.FOME_PUSH)
		{
			Hashtable hashtable = new Hashtable();
			Hashtable hashtable2 = new Hashtable();
			hashtable2["userId"] = m_game.user.userId;
			hashtable2["street"] = GPS.street;
			hashtable2["admCode"] = GPS.admCode;
			hashtable2["admName"] = GPS.admName;
			hashtable["userLocationVo"] = MiniJSON.MiniJSON.jsonEncode(hashtable2);
			ServiceLayer.getService().saveUserLocation(hashtable, new DelegateCallable(new Action<string>(onCallFinish)));
		}
		UILabel uILabel2 = getView("VipNotice") as UILabel;
		UILabel uILabel3 = getView("diamond") as UILabel;
		uILabel3.text = RuntimeServices.op_Addition(m_game.user.club.createNeedDiamond, string.Empty);
		string text = string.Empty;
		// Each unmet requirement shows its own notice and hides save. Only when both levels are
		// met and GPS status is 0 does the save button appear.
		if (m_game.user.vipLv < m_game.user.club.createNeedVipLv && m_game.user.teamVo.level < m_game.user.club.createNeedTeamLv)
		{
			text = RuntimeServices.op_Addition(text, Localization.getString("TXT_LABEL_CLUB_NO_TEAMLV_AND_VIPLV").Replace("{vipLv}", RuntimeServices.op_Addition(m_game.user.club.createNeedVipLv, string.Empty)).Replace("{teamLv}", RuntimeServices.op_Addition(m_game.user.club.createNeedTeamLv, string.Empty)));
			uILabel2.text = text;
			uILabel2.size = 16;
			// The combined notice uses a smaller font and is shifted up by 10.
			uILabel2.y -= 10f;
			m_saveBtn.visible = false;
			uILabel2.visible = true;
		}
		else if (m_game.user.vipLv < m_game.user.club.createNeedVipLv && m_game.user.teamVo.level >= m_game.user.club.createNeedTeamLv)
		{
			text = RuntimeServices.op_Addition(text, Localization.getString("TXT_LABEL_CLUB_NO_VIPLV").Replace("{vipLv}", RuntimeServices.op_Addition(m_game.user.club.createNeedVipLv, string.Empty)));
			uILabel2.text = text;
			m_saveBtn.visible = false;
			uILabel2.visible = true;
		}
		else if (m_game.user.vipLv >= m_game.user.club.createNeedVipLv && m_game.user.teamVo.level < m_game.user.club.createNeedTeamLv)
		{
			text = RuntimeServices.op_Addition(text, Localization.getString("TXT_LABEL_CLUB_NO_TEAMLV").Replace("{teamLv}", RuntimeServices.op_Addition(m_game.user.club.createNeedTeamLv, string.Empty)));
			uILabel2.text = text;
			m_saveBtn.visible = false;
			uILabel2.visible = true;
		}
		else if (GPS.status == 0)
		{
			m_saveBtn.visible = true;
			uILabel2.visible = false;
		}
		else
		{
			m_saveBtn.visible = false;
			uILabel2.visible = false;
		}
	}

	/// <summary>
	/// Reads the save-location reply. A missing response counts as false, and the result is only
	/// logged, and only when the status code equals SERVER_SUCCESS.
	/// </summary>
	private void onCallFinish(string p_string)
	{
		Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable hashtable2 = hashtable["jsonResponse"] as Hashtable;
		bool flag = false;
		if (!RuntimeServices.EqualityOperator(hashtable2["response"], null))
		{
			flag = bool.Parse(hashtable2["response"].ToString());
		}
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("l_response ", flag));
		}
	}

	private void _addListener()
	{
		m_nextBtn.addClickCallback(new DelegateCallable(new Action<UIButton>(next)));
		m_prevBtn.addClickCallback(new DelegateCallable(new Action<UIButton>(prev)));
		m_saveBtn.addClickCallback(new DelegateCallable(new Action<UIButton>(onSave)));
		// The table starts on page 0, so there is nothing to go back to.
		m_prevBtn.enabled = false;
		for (int i = 0; i < m_pageTable.numElements; i++)
		{
			UIButton uIButton = (UIButton)m_pageTable.getView(RuntimeServices.op_Addition("logoBtn.", i));
			uIButton.addClickCallback(new DelegateCallable(new Action<UIButton>(logoClick)));
		}
		UIButton p_btn = (UIButton)m_pageTable.getView("logoBtn.0");
		// Clicking cell 0 here preselects the first logo. Since nothing is selected yet, logoClick
		// takes its select branch.
		logoClick(p_btn);
	}

	public virtual void show(Array p_data)
	{
		m_pageTable.data = p_data;
		m_pageTable.draw();
	}

	/// <summary>
	/// The page table calls this for each visible cell, with p_data as the logo number and p_index
	/// as the cell index. The checkbox is shown only for the selected logo value, so the mark
	/// follows the logo across page changes.
	/// </summary>
	private void drawItem(int p_data, int p_index)
	{
		bool flag = true;
		UIButton uIButton = (UIButton)m_pageTable.getView(RuntimeServices.op_Addition("logoBtn.", p_index));
		UIImage uIImage = (UIImage)m_pageTable.getView(RuntimeServices.op_Addition("checkbox.", p_index));
		uIImage.visible = false;
		if (m_isSelected == flag && p_data == m_checkedIndex)
		{
			uIImage.visible = true;
		}
		uIButton.normalState = RuntimeServices.op_Addition("Club/Logo/logo-", p_data);
		uIButton.overState = RuntimeServices.op_Addition("Club/Logo/logo-", p_data);
		uIButton.downState = RuntimeServices.op_Addition("Club/Logo/logo-", p_data);
	}

	private void next(UIButton btn)
	{
		m_pageNum++;
		m_pageTable.changePageMT2(m_pageNum);
		// Integer division sets the last page. For example, 6 logos give 6/4 = 1, so moving to
		// page 1 disables next.
		if (m_pageNum == m_pageTable.data.length / 4)
		{
			btn.enabled = false;
		}
		m_prevBtn.enabled = true;
	}

	private void prev(UIButton btn)
	{
		m_pageNum--;
		m_pageTable.changePageMT2(m_pageNum);
		if (m_pageNum == 0)
		{
			btn.enabled = false;
		}
		m_nextBtn.enabled = true;
	}

	/// <summary>
	/// The cell index comes from the button name after UIPageTable.DELIMITER, and num is the logo
	/// value shown in that cell. The state keeps both because one cell shows different logos on
	/// different pages. Clicking the selected cell with the same logo clears the selection; any
	/// other click moves the selection to this cell and logo.
	/// </summary>
	private void logoClick(UIButton p_btn)
	{
		bool flag = true;
		string text = p_btn.name.Substring(p_btn.name.LastIndexOf(UIPageTable.DELIMITER) + 1);
		UIImage uIImage = (UIImage)m_pageTable.getView(RuntimeServices.op_Addition("checkbox.", text));
		int num = RuntimeServices.UnboxInt32(m_pageTable.getDataByHitIndexB2(UnityBuiltins.parseInt(text)));
		if (m_checkedBtn == UnityBuiltins.parseInt(text) && m_isSelected == flag && num == m_checkedIndex)
		{
			uIImage.visible = false;
			m_isSelected = false;
			m_checkedIndex = -1;
			m_checkedBtn = -1;
		}
		else if (!m_isSelected)
		{
			m_checkedIndex = num;
			m_checkedBtn = UnityBuiltins.parseInt(text);
			uIImage.visible = true;
			m_isSelected = true;
		}
		else if (m_checkedBtn != UnityBuiltins.parseInt(text) && m_isSelected == flag)
		{
			_clearCheckbox();
			m_checkedIndex = num;
			m_checkedBtn = UnityBuiltins.parseInt(text);
			uIImage.visible = true;
			m_isSelected = true;
		}
		else if (m_checkedBtn == UnityBuiltins.parseInt(text) && m_isSelected == flag && num != m_checkedIndex)
		{
			_clearCheckbox();
			m_checkedIndex = num;
			m_checkedBtn = UnityBuiltins.parseInt(text);
			uIImage.visible = true;
			m_isSelected = true;
		}
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("m_checkedIndex ", m_checkedIndex));
	}

	private void _clearCheckbox()
	{
		for (int i = 0; i < m_pageTable.numElements; i++)
		{
			UIImage uIImage = (UIImage)m_pageTable.getView(RuntimeServices.op_Addition("checkbox.", i));
			uIImage.visible = false;
		}
	}

	/// <summary>
	/// BaseService.apiData is shared, so it is cleared before the logo and name are written. The
	/// stored logo is the selected logo value, not the cell index.
	/// </summary>
	private void save(string p_clubName)
	{
		m_logoId = m_checkedIndex;
		BaseService.apiData.Clear();
		BaseService.apiData["logoId"] = m_logoId;
		BaseService.apiData["clubName"] = p_clubName;
		m_game.handleMessage(0, GameState.CREATE_CLUB);
	}

	private void onSave(UIButton p_btn)
	{
		if (!canCreate())
		{
			return;
		}
		InfoPopup infoPopup = null;
		string clubName = m_clubNameInput.text.Trim();
		if (clubName == string.Empty)
		{
			// Screen 41 is used as an info popup and screen 8 as a confirmation popup.
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			infoPopup.showIcon(false);
			infoPopup.setContent(Localization.getString("TXT_LABEL_INPUT_CLUB_NAME"));
		}
		else if (m_checkedIndex >= 0)
		{
			ConfirmPopup confirmPopup = m_game.getUI().showScreenOver(8) as ConfirmPopup;
			confirmPopup.setContent(Localization.getString("TXT_CONFIRM_CREATE_CLUB"));
			confirmPopup.addCallback(new DelegateCallable(new Action(delegate
			{
				// The confirm callback captures the trimmed name taken at click time.
				save(clubName);
			})));
		}
		else
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			infoPopup.showIcon(false);
			infoPopup.setContent(Localization.getString("TXT_LABEL_INPUT_CLUB_LOGO"));
		}
	}

	/// <summary>
	/// Checks the VIP level, diamond balance and team level in turn. Each failing check opens its
	/// own info popup, and the result is false if any check fails.
	/// </summary>
	private bool canCreate()
	{
		bool result = true;
		InfoPopup infoPopup = null;
		if (m_game.user.vipLv < m_game.user.club.createNeedVipLv)
		{
			result = false;
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			infoPopup.showIcon(false);
			infoPopup.setContent(Localization.getString("TXT_LABEL_LACK_VIP_LEVEL"));
		}
		if (m_game.user.wallet.diamond < m_game.user.club.createNeedDiamond)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			infoPopup.showIcon(false);
			infoPopup.setContent(Localization.getString("TXT_LABEL_LACKDIAMOND"));
			result = false;
		}
		if (m_game.user.teamVo.level < m_game.user.club.createNeedTeamLv)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			infoPopup.showIcon(false);
			infoPopup.setContent(Localization.getString("TXT_LABEL_CLUB_NO_TEAMLV").Replace("{teamLv}", RuntimeServices.op_Addition(m_game.user.club.createNeedTeamLv, string.Empty)));
			result = false;
		}
		return result;
	}
}
