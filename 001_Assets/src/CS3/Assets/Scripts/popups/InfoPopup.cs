/*
 * A BasePopup whose setup changes only one thing: the content label image becomes the ok icon.
 */
using System;
[Serializable]
public class InfoPopup : BasePopup
{
    protected override void _setupLocal()
	{
		base._setupLocal();
		m_contentLabel.image = "Popup/ok";
	}

	public override void dispose()
	{
		base.dispose();
	}

	public InfoPopup(GameMain p_game) : base(p_game)
	{
	}
}
