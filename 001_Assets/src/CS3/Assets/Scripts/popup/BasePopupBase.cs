/// <summary>
/// Declares that a popup accepts a callable to run on confirmation.
/// </summary>
public interface BasePopupBase
{
	void addCallback(Boo.Lang.ICallable p_confirm);
}
