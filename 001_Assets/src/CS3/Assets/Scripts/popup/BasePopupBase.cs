// A popup whose confirm button takes a callback (ConfirmPopup).
public interface BasePopupBase
{
	void addCallback(Boo.Lang.ICallable p_confirm);
}
