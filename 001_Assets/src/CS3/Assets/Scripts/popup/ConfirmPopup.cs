/*
 * A modal confirm dialog built from its layout, with a title, a content label that can show an
 * icon, and confirm and cancel buttons. Callers set the text and icon and then register handlers
 * through addCallback, and each button disposes the dialog after the caller's handler. On its
 * first update, it runs the tutorial if the Scout step is active.
 */
using System;
[Serializable]
public class ConfirmPopup : UIWindow, BasePopupBase
{
	/// <summary>
	/// Registered on screenBackground so that the backdrop has a click handler that takes no
	/// action.
	/// </summary>
	public virtual void  doNothing()
	{
	}

	private GameMain m_game;
	private UILabel m_title;
	private UIImageLabel m_content;
	private UIButton m_cancel;
	private UIButton m_confirm;
	private UIImage m_image;
	private bool m_fteReturn;

	public ConfirmPopup(GameMain p_game)
	{
		m_game = p_game;
		this.parseFile("UIData/ConfirmPopup");
		this.name = "ConfirmPopup";
		_setupLocal();
		(this.getView("screenBackground") as UIButton).addClickCallback(new CallbackAdapter(doNothing));
	}

	private void  _setupLocal()
	{
		m_title = this.getView("title") as UILabel;
		m_content = this.getView("content") as UIImageLabel;
		m_cancel = this.getView("cancel") as UIButton;
		m_confirm = this.getView("confirm") as UIButton;
		m_image = this.getView("renaming") as UIImage;
		m_title.text = string.Empty;
		showIcon(false);
	}

	public virtual void  setText(string p_message)
	{
		m_content.text = p_message;
	}

	public virtual void  setContent(string p_message)
	{
		m_content.text = p_message;
	}

	public virtual void  setText(string p_title, string p_message)
	{
		m_content.text = p_message;
	}

	public virtual void  setButtonText(string p_confirm, string p_cancel)
	{
		(this.getView("confirmLabel") as UILabel).text = p_confirm;
		(this.getView("cancelLanel") as UILabel).text = p_cancel;
	}

	public virtual void  addCallback(Boo.Lang.ICallable p_confirm)
	{
		// Both buttons are wiped first, so repeated calls replace handlers instead of stacking
		// them. The caller's handler is added before dispose, and cancel only closes the dialog.
		m_confirm.wipeCallbacks();
		m_confirm.addClickCallback(p_confirm);
		m_confirm.addClickCallback(new CallbackAdapter(dispose));
		m_cancel.wipeCallbacks();
		m_cancel.addClickCallback(new CallbackAdapter(dispose));
	}

	public virtual void  addCallback(Boo.Lang.ICallable p_confirm, Boo.Lang.ICallable p_cancel)
	{
		m_confirm.wipeCallbacks();
		m_confirm.addClickCallback(p_confirm);
		m_confirm.addClickCallback(new CallbackAdapter(dispose));
		m_cancel.wipeCallbacks();
		m_cancel.addClickCallback(p_cancel);
		m_cancel.addClickCallback(new CallbackAdapter(dispose));
	}

	public virtual void  setIcon(string p_path)
	{
		showIcon(true);
		m_content.image = p_path;
	}

	public virtual void  showIcon(bool p_showIcon)
	{
		m_content.showIcon(p_showIcon);
	}

	public override void  update()
	{
		base.update();
		// m_fteReturn makes the tutorial check run only on the first update after the dialog is
		// created.
		if (!m_fteReturn)
		{
			m_fteReturn = true;
			if (TutorialController.isStatus(Tutorial.Scout))
			{
				TutorialController.run();
			}
		}
	}

	public override void  dispose()
	{
		base.dispose(true, true);
		m_game = null;
		m_title = null;
		m_content = null;
		m_cancel = null;
		m_confirm = null;
		m_image = null;
	}

	/// <summary>
	/// Exposes the renaming view found in _setupLocal; the setter only replaces the stored
	/// reference.
	/// </summary>
	public virtual UIImage image
	{
		get
		{
			return m_image;
		}
		set
		{
			m_image = value;
		}
	}
}
