/*
 * Displays a card as a flippable button whose layout comes from a shared UIData/UICardV2 file and
 * whose child views are filled from a Card. fromJSON loads the shared layout, applies it and then
 * the instance data, and caches the named child views in _setupLocal. assignCard shows the frame
 * and background, rescales the child views if the size changed since the last layout, and passes
 * drawing to CardConstants, with one routine for type 4 cards and another for all other types. The
 * width and height setters only mark the layout dirty; the rescale happens on the next assignCard
 * or resizeCard while a card is set.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UICardV2 : CardFlip
{
	/// <summary>
	/// True from construction and after any width or height change, until resizeFrame runs.
	/// </summary>
	private bool m_isDirty;

	/// <summary>
	/// Scale of the last layout relative to a 245 x 349 base card, so resizeFrame can apply only
	/// the change since then.
	/// </summary>
	private float m_scaleX = 1f;

	private float m_scaleY = 1f;

	private Card m_card;

	private UILabel m_name;

	private UIImage m_powerup;

	private UIImage m_gearup;

	private UIPageTable m_pips;

	private UILabelBMF m_rating;

	private UIImage m_icon;

	private UILabel m_position;

	private UIImage m_frame;

	private UIImage m_bg;

	private UIImage m_lvMax;

	private UIImage m_board;

	private UILabel m_skill;

	public override float width
	{
		set
		{
			base.width = value;
			this.m_isDirty = true;
		}
	}

	public override float height
	{
		set
		{
			base.height = value;
			this.m_isDirty = true;
		}
	}

	public UICardV2()
	{
		this.m_isDirty = true;
	}

	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		UICardV2 uICardV = this;
		Hashtable hashtable = UIContainer.loadFile("UIData/UICardV2");
		// The caller's state images are overwritten with the shared ones, so the instance keeps
		// the shared card look after its own data is applied.
		p_obj["normalState"] = hashtable["normalState"] as Hashtable;
		p_obj["overState"] = hashtable["overState"] as Hashtable;
		p_obj["downState"] = hashtable["downState"] as Hashtable;
		// The shared file is applied first as a top-level object, then the instance data overrides
		// it.
		base.fromJSON(hashtable, p_isChild: false);
		base.fromJSON(p_obj, p_isChild);
		if (!RuntimeServices.EqualityOperator(null, this.m_subViews))
		{
			// Registers the card in its own sub-view map under its name.
			this.m_subViews[base.name] = this;
		}
		uICardV._setupLocal();
	}

	private void _setupLocal()
	{
		UIPageTable uIPageTable = this.getView("uipips") as UIPageTable;
		// The pips table has its generation pips drawn before it is cached.
		CardConstants.drawGenerationPipsV2(uIPageTable);
		this.m_pips = uIPageTable;
		this.m_name = (this.getView("uiname") as UILabel);
		this.m_powerup = (this.getView("uipowerup") as UIImage);
		this.m_gearup = (this.getView("uigearup") as UIImage);
		this.m_rating = (this.getView("uirating") as UILabelBMF);
		this.m_icon = (this.getView("uiicon") as UIImage);
		this.m_position = (this.getView("uiposition") as UILabel);
		this.m_lvMax = (this.getView("uimax") as UIImage);
		this.m_frame = (this.getView("uiframe") as UIImage);
		this.m_bg = (this.getView("uiBg") as UIImage);
		this.m_board = (this.getView("uiboard") as UIImage);
		this.m_skill = (this.getView("uiskill") as UILabel);
		// Powerup, frame and background start hidden until assignCard shows the frame and
		// background.
		this.m_powerup.visible = false;
		this.m_frame.visible = false;
		this.m_bg.visible = false;
	}

	public virtual void assignCard(Card p_card)
	{
		this.assignCard(p_card, p_powerup: false, p_gearup: false);
	}

	public virtual void assignCard(Card p_card, bool p_powerup, bool p_gearup)
	{
		if (!RuntimeServices.EqualityOperator(null, p_card) && !RuntimeServices.EqualityOperator(null, this.m_card) && p_card.type != this.m_card.type)
		{
			// The board visibility is toggled when the new card's type differs from the previous
			// card's type.
			this.m_board.visible = !this.m_board.visible;
		}
		this.m_card = p_card;
		this.m_frame.visible = true;
		this.m_bg.visible = true;
		this.m_gearup.visible = p_gearup;
		// Rescaling happens before drawing; p_card must not be null, because its type is read
		// next.
		this.resizeCard();
		if (this.m_card.type == 4)
		{
			this.m_skill.visible = false;
			CardConstants.instance().drawPlayerCardV2((PlayerCard)this.m_card, this.m_bg, this.m_name, this.m_powerup, p_powerup, this.m_pips, this.m_lvMax, this.m_rating, this.m_icon, this.m_position);
		}
		else
		{
			this.m_skill.visible = true;
			this.m_lvMax.visible = false;
			CardConstants.instance().drawOtherCardV2(this.m_card, this.m_bg, this.m_name, this.m_powerup, p_powerup, this.m_pips, this.m_rating, this.m_icon, this.m_position, this.m_skill);
		}
	}

	public virtual void resizeCard()
	{
		UICardV2 uICardV = this;
		if (this.m_isDirty && !RuntimeServices.EqualityOperator(null, this.m_card))
		{
			uICardV.resizeFrame();
			this.m_isDirty = false;
		}
	}

	private void resizeFrame()
	{
		// Ratio of the new scale to the previous one: laid out at width 245 and resized to 490,
		// num = 490/245/1 = 2; going back to 245 later gives 245/245/2 = 0.5.
		float num = base.width / 245f / this.m_scaleX;
		float num2 = base.height / 349f / this.m_scaleY;
		this.m_scaleX = base.width / 245f;
		this.m_scaleY = base.height / 349f;
		// The frame is set to the absolute size, while every other child is multiplied by the
		// ratio.
		this.m_frame.width = base.width;
		this.m_frame.height = base.height;
		this.m_bg.width = this.m_bg.width * num;
		this.m_bg.height = this.m_bg.height * num2;
		this.m_icon.x = this.m_icon.x * num;
		this.m_icon.y = this.m_icon.y * num2;
		this.m_icon.width = this.m_icon.width * num;
		this.m_icon.height = this.m_icon.height * num2;
		this.m_board.x = this.m_board.x * num;
		this.m_board.y = this.m_board.y * num2;
		this.m_board.width = this.m_board.width * num;
		this.m_board.height = this.m_board.height * num2;
		this.m_skill.x = this.m_skill.x * num;
		this.m_skill.y = this.m_skill.y * num2;
		this.m_skill.width = this.m_skill.width * num;
		this.m_skill.height = this.m_skill.height * num2;
		// Font sizes are truncated to whole numbers on every rescale.
		this.m_skill.size = (int)((float)this.m_skill.size * num);
		this.m_rating.width = this.m_rating.width * num;
		this.m_rating.height = this.m_rating.height * num2;
		this.m_rating.x = this.m_rating.x * num;
		this.m_rating.y = this.m_rating.y * num2;
		this.m_rating.fontWidth = this.m_rating.fontWidth * num;
		this.m_position.width = this.m_position.width * num;
		this.m_position.height = this.m_position.height * num2;
		this.m_position.x = this.m_position.x * num;
		this.m_position.y = this.m_position.y * num2;
		this.m_position.size = (int)((float)this.m_position.size * num);
		this.m_name.width = this.m_name.width * num;
		this.m_name.height = this.m_name.height * num2;
		this.m_name.x = this.m_name.x * num;
		this.m_name.y = this.m_name.y * num2;
		this.m_name.size = (int)((float)this.m_name.size * num);
		// Type 4 cards hide the board and show the max-level badge, which is only rescaled for
		// them; other types do the reverse.
		if (this.m_card.type == 4)
		{
			this.m_board.visible = false;
			this.m_lvMax.visible = true;
			this.m_lvMax.width = this.m_lvMax.width * num;
			this.m_lvMax.height = this.m_lvMax.height * num2;
			this.m_lvMax.x = this.m_lvMax.x * num;
			this.m_lvMax.y = this.m_lvMax.y * num2;
		}
		else
		{
			this.m_board.visible = true;
			this.m_lvMax.visible = false;
		}
		this.m_powerup.x = this.m_powerup.x * num;
		this.m_powerup.y = this.m_powerup.y * num2;
		this.m_powerup.width = this.m_powerup.width * num;
		this.m_powerup.height = this.m_powerup.height * num2;
		this.m_gearup.x = this.m_gearup.x * num;
		this.m_gearup.y = this.m_gearup.y * num2;
		this.m_gearup.width = this.m_gearup.width * num;
		this.m_gearup.height = this.m_gearup.height * num2;
		this.m_pips.x = this.m_pips.x * num;
		this.m_pips.y = this.m_pips.y * num2;
		// Every pip child must be a UIContainer; each one is scaled by the same ratios.
		for (int i = 0; i < this.m_pips.numChildren; i++)
		{
			UIContainer uIContainer = this.m_pips.getChildAt(i) as UIContainer;
			uIContainer.x = uIContainer.x * num;
			uIContainer.y = uIContainer.y * num2;
			uIContainer.width = uIContainer.width * num;
			uIContainer.height = uIContainer.height * num2;
		}
	}

	/// <summary>
	/// When false, hides the card's content and shows the card back image in all three button
	/// states; when true, passes empty names to the state setters. The board, gear-up, level-max
	/// and skill views are left as they are.
	/// </summary>
	public virtual void setUpInPlayerSearch(bool p_visible)
	{
		this.m_name.visible = p_visible;
		this.m_bg.visible = p_visible;
		this.m_frame.visible = p_visible;
		this.m_powerup.visible = p_visible;
		this.m_rating.visible = p_visible;
		this.m_icon.visible = p_visible;
		this.m_position.visible = p_visible;
		(this.getView("uipips") as UIPageTable).visible = p_visible;
		if (!p_visible)
		{
			base.normalState = "Card Pieces/Card_Back_LG";
			base.overState = "Card Pieces/Card_Back_LG";
			base.downState = "Card Pieces/Card_Back_LG";
		}
		else
		{
			base.normalState = string.Empty;
			base.overState = string.Empty;
			base.downState = string.Empty;
		}
	}
}
