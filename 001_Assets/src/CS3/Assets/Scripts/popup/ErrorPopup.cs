/*
 * A BasePopup with a warning icon for error messages. Its constructors add options in layers:
 * first the message text, then whether the background keeps its click handlers. isRemoved lets
 * callers check whether dispose has run.
 */
using System;
[Serializable]
public class ErrorPopup : BasePopup
{
	protected virtual void _removeListener()
	{
		(this.getView("background") as UIButton).wipeCallbacks();
	}

	public virtual void  setButtonDock(string p_dock)
	{
	}

	public virtual void  setText(string p_title, string p_message)
	{
		setContent(p_message);
	}

	public virtual void  addCloseFunction(Boo.Lang.ICallable p_function)
	{
		addCallback(p_function);
	}

	public virtual void  addCloseFunction(Boo.Lang.ICallable p_function, bool p_autoclose)
	{
		// Replaces every close-button callback with p_function. dispose is added only when
		// p_autoclose is true, so without it the button leaves the popup open.
		m_closeButton.wipeCallbacks();
		m_closeButton.addClickCallback(p_function);
		if (p_autoclose)
		{
			m_closeButton.addClickCallback(new CallbackAdapter(dispose));
		}
	}

    protected override void _setupLocal()
	{
		base._setupLocal();
		m_contentLabel.image = "Popup/warning";
		this.x = this.x + s_fixedX / s_screenXFactor;
	}

	public virtual bool isRemoved()
	{
		return m_isRemoved;
	}

	public override void dispose()
	{
		base.dispose();
		// Set after the base cleanup so that isRemoved reports true only once dispose has
		// finished.
		m_isRemoved = true;
	}

	private bool m_isRemoved;
	
	public ErrorPopup(GameMain p_game) : base(p_game)
	{
		this.name = "errorPopup";
	}

	public ErrorPopup(GameMain p_game, string p_errorTitle, string p_errorMessage) : this(p_game)
	{
		setContent(p_errorMessage);
	}

	public ErrorPopup(GameMain p_game, string p_errorTitle, string p_errorMessage, bool p_canRemove) : this(p_game, p_errorTitle, p_errorMessage)
	{
		// When the popup must not be removable, the background button's callbacks are wiped, so
		// tapping it does nothing.
		if (!p_canRemove)
		{
			_removeListener();
		}
	}

	public ErrorPopup(GameMain p_game, string p_errorTitle, string p_errorMessage, bool p_canRemove, string p_btnDock) : this(p_game, p_errorTitle, p_errorMessage, p_canRemove)
	{
	}
}
