/*
 * Shows one reward card: fromJSON reads the shared UIData/UIRewardCard layout, then the caller's
 * data, and keeps the five views that assignCard later fills from a RewardCard, so assignCard
 * needs fromJSON first.
 */
using System;
using System.Collections;

[Serializable]
public class UIRewardCard : UIContainer
{
	private UIImage m_bg;
	private UIImage m_icon;
	private UILabel m_name;
	private UILabel m_rating;
	private UILabel m_position;

	public UIRewardCard() : base(true)
	{
	}

	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(UIContainer.loadFile("UIData/UIRewardCard"), false);
		base.fromJSON(p_obj, p_isChild);
		m_bg = this.getView("uiBg") as UIImage;
		m_icon = this.getView("uiicon") as UIImage;
		m_name = this.getView("uiname") as UILabel;
		m_rating = this.getView("uirating") as UILabel;
		m_position = this.getView("uiposition") as UILabel;
	}

	public virtual void assignCard(RewardCard p_card)
	{
		// Tiers 1 to 6 pick the background by index tier−1, so tier 3 gives BG_Purple; a tier of 0
		// or 7 throws IndexOutOfRangeException.
		m_bg.image = "Card Pieces/BG_" + new string[] { "Green", "Red", "Purple", "Orange", "Diamond", "Gold" }[p_card.tier - 1];
		m_name.text = p_card.name;
		m_rating.text = string.Empty + p_card.rating;
		if (p_card.cardType == 4)
		{
			m_icon.image = "Card Pieces/Player/Card" + p_card.potrait;
			m_position.text = p_card.positionAbbreviation;
		}
		else
		{
			m_icon.image = "Card Pieces/Gear/" + p_card.potrait;
			m_position.text = "装 备";
		}
	}
}
