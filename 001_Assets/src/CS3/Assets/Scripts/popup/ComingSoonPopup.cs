/*
 * A full-screen popup built from its layout file; callers fill its title and content labels with
 * setTitleAndContent, and update and dispose just call the base.
 */
using System;
[Serializable]
public class ComingSoonPopup : FullScreenPopup
{
	public ComingSoonPopup(GameMain p_game) : base(p_game)
	{
		this.parseFile("UIData/ComingSoonPopup");
	}

	public virtual void  setTitleAndContent(string p_title, string p_content)
	{
		(this.getView("titleLabel") as UILabel).text = p_title;
		(this.getView("contentLabel") as UILabel).text = p_content;
	}

	public override void  update()
	{
		base.update();
	}

	public override void  dispose()
	{
		base.dispose();
	}
}
