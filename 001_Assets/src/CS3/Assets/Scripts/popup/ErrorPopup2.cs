/*
 * A BasePopup whose setup changes only one thing: the content label image becomes the warning
 * icon.
 */
using System;
[Serializable]
public class ErrorPopup2 : BasePopup
{
    protected override void _setupLocal()
	{
		base._setupLocal();
		m_contentLabel.image = "Popup/warning";
	}

	public override void dispose()
	{
		base.dispose();
	}

	public ErrorPopup2(GameMain p_game) : base(p_game)
	{
	}
}
