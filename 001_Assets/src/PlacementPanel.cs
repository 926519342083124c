/*
 * Placeholder panel with three labels from its layout. MessageScreen shows it when a list has
 * nothing to display.
 */
using System;

[Serializable]
public class PlacementPanel : UIContainer
{
	private GameMain m_game;

	private UILabel m_contentLbl;

	private UILabel m_contentLbl2;

	private UILabel m_contentLbl3;

	public PlacementPanel(GameMain p_game)
		: base(true)
	{
		m_game = p_game;
		parseFile("UIData/PlacementPanel");
		name = "placementPanel";
		m_contentLbl = (UILabel)getView("contentLbl");
		m_contentLbl2 = (UILabel)getView("contentLbl2");
		m_contentLbl3 = (UILabel)getView("contentLbl3");
	}

	/// <summary>
	/// Shows only the main text and blanks both other labels.
	/// </summary>
	public virtual void setText(string p_text)
	{
		m_contentLbl.text = p_text;
		m_contentLbl2.text = string.Empty;
		m_contentLbl3.text = string.Empty;
	}

	/// <summary>
	/// Sets the main and third labels; the second keeps whatever it held. setSize, setAlignment and
	/// setX likewise touch only the main label.
	/// </summary>
	public virtual void setText(string p_text, string p_tipsText)
	{
		m_contentLbl.text = p_text;
		m_contentLbl3.text = p_tipsText;
	}

	public virtual void setSize(int p_size)
	{
		m_contentLbl.size = p_size;
	}

	public virtual void setAlignment(int p_alignment)
	{
		m_contentLbl.alignment = p_alignment;
	}

	public virtual void setX(float p_x)
	{
		m_contentLbl.x = p_x;
	}

	public virtual float getX()
	{
		return m_contentLbl.x;
	}
}
