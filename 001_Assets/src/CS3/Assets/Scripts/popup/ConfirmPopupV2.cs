/*
 * A confirm dialog with two alternative confirm buttons, a plain one and a diamond-cost one, plus
 * a cancel button. isDiamondConfirm chooses which confirm button is visible. setButtonText and
 * addCallback read the same flag to decide which button and labels to configure, so the flag has
 * to be set before those calls. Each confirm button and the cancel button dispose the dialog after
 * any handler from the caller.
 */
using System;
[Serializable]
public class ConfirmPopupV2 : UIWindow
{
	/// <summary>
	/// Attached to screenBackground so that clicks on the backdrop reach a handler that does
	/// nothing.
	/// </summary>
	public virtual void  doNothing()
	{
	}

	private GameMain m_game;
	private bool m_isDiamondConfirm;
	private UIButton m_cancel;
	private UIButton m_confirm;
	private UIButton m_diamondConfirm;
	private UILabel m_content;
	
	public ConfirmPopupV2(GameMain p_game)
	{
		m_game = p_game;
		this.parseFile("UIData/ConfirmPopupV2");
		this.name = "confirmPopupV2";
		_setupLocal();
		(this.getView("screenBackground") as UIButton).addClickCallback(new CallbackAdapter(doNothing));
	}

	private void  _setupLocal()
	{
		m_cancel = this.getView("cancel") as UIButton;
		m_confirm = this.getView("confirm") as UIButton;
		m_diamondConfirm = this.getView("diamondConfirm") as UIButton;
		m_content = this.getView("content") as UILabel;
	}

	public virtual void  setContent(string p_message)
	{
		m_content.text = p_message;
	}

	public virtual void  setButtonText(string p_confirm, string p_cancel)
	{
		(this.getView("confirmLabel") as UILabel).text = p_confirm;
		(this.getView("cancelLanel") as UILabel).text = p_cancel;
	}

	public virtual void  setButtonText(string p_confirm, string p_cancel, string p_cost)
	{
		// With the diamond flag set, the cost goes to diamondCostLabel and the confirm text goes
		// to diamondConfirmLabel. Otherwise p_cost is not used and only confirmLabel changes.
		if (m_isDiamondConfirm)
		{
			(this.getView("diamondCostLabel") as UILabel).text = p_cost;
			(this.getView("diamondConfirmLabel") as UILabel).text = p_confirm;
		}
		else
		{
			(this.getView("confirmLabel") as UILabel).text = p_confirm;
		}
		(this.getView("cancelLanel") as UILabel).text = p_cancel;
	}

	public virtual void  addCallback(Boo.Lang.ICallable p_confirm)
	{
		// Only the confirm button chosen by the flag gets the handler, and the other one keeps
		// whatever callbacks it already had. Cancel is wiped and then only disposes the dialog.
		if (m_isDiamondConfirm)
		{
			m_diamondConfirm.wipeCallbacks();
			m_diamondConfirm.addClickCallback(p_confirm);
			m_diamondConfirm.addClickCallback(new CallbackAdapter(dispose));
		}
		else
		{
			m_confirm.wipeCallbacks();
			m_confirm.addClickCallback(p_confirm);
			m_confirm.addClickCallback(new CallbackAdapter(dispose));
		}
		m_cancel.wipeCallbacks();
		m_cancel.addClickCallback(new CallbackAdapter(dispose));
	}

	public virtual void  addCallback(Boo.Lang.ICallable p_confirm, Boo.Lang.ICallable p_cancel)
	{
		if (m_isDiamondConfirm)
		{
			m_diamondConfirm.wipeCallbacks();
			m_diamondConfirm.addClickCallback(p_confirm);
			m_diamondConfirm.addClickCallback(new CallbackAdapter(dispose));
		}
		else
		{
			m_confirm.wipeCallbacks();
			m_confirm.addClickCallback(p_confirm);
			m_confirm.addClickCallback(new CallbackAdapter(dispose));
		}
		m_cancel.wipeCallbacks();
		m_cancel.addClickCallback(p_cancel);
		m_cancel.addClickCallback(new CallbackAdapter(dispose));
	}

	public override void  dispose()
	{
		base.dispose(true, true);
		m_game = null;
		m_cancel = null;
		m_confirm = null;
		m_content = null;
		m_diamondConfirm = null;
	}

	/// <summary>
	/// Starts out false. Until the setter runs, the visibility of the two confirm buttons is
	/// whatever the layout file gave them.
	/// </summary>
	public virtual bool isDiamondConfirm
	{
		get
		{
			return m_isDiamondConfirm;
		}
		set
		{
			m_isDiamondConfirm = value;
			if (m_isDiamondConfirm)
			{
				((UIContainer)m_confirm).visible = false;
				((UIContainer)m_diamondConfirm).visible = true;
			}
			else
			{
				((UIContainer)m_confirm).visible = true;
				((UIContainer)m_diamondConfirm).visible = false;
			}
		}
	}
}
