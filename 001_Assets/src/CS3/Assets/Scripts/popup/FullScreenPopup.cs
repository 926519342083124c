/*
 * The base class for window-with-bar popups; toLanding disposes the popup, and the other overrides
 * just call the base.
 */
using System;
[Serializable]
public class FullScreenPopup : UIWindowWithBar
{
	protected override void  toLanding()
	{
		dispose();
	}

	public override void  update()
	{
		base.update();
	}

	public override void  dispose()
	{
		base.dispose();
	}

	public FullScreenPopup(GameMain p_game) : base(p_game)
	{
	}
}
