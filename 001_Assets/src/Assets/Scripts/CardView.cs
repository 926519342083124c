/*
 * Builds a card-reveal window from the UIData/CardView layout and lays out one or two cards and
 * one or two buttons around x 480 on a 960-wide screen. animate fades out the buttons and texts,
 * slides both cards to the centre and fades in the flashes and spinner. When the second card's
 * slide ends, startAnimation shows the glow and starts a 0.75-second hold that sets m_canFlash. A
 * queued unflash is then run by update, which swaps the shown card and plays the glow. When the
 * glow finishes, delayFlip scales the card up and flips it.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class CardView : UIWindow
{
	private UIButton m_button1;

	private UIButton m_button2;

	private UILabel m_button1Name;

	private UILabel m_button2Name;

	private bool m_showing2Buttons;

	private bool m_showing2Cards;

	private UIRotateContainer m_cardScaler;

	private UIButton m_cardback;

	private UIButton m_cardButton;

	private Card m_card;

	/// <summary>
	/// Only stored by unflash; nothing in this class reads it back.
	/// </summary>
	private Card m_oldCard;

	/// <summary>
	/// When non-null, update shows this card at the reveal instead of m_card, while m_card keeps
	/// its earlier value.
	/// </summary>
	private Card m_newCard;

	private UILabel m_mainText;

	private UILabel m_coinCost;

	private UIButton m_cardback2;

	private UIButton m_cardButton2;

	private Card m_card2;

	/// <summary>
	/// Set by finishFlashIn once the hold ends; update needs it together with m_queueFlash before
	/// running a reveal.
	/// </summary>
	private bool m_canFlash;

	/// <summary>
	/// Set by unflash, so a reveal can be queued either before or after the hold finishes and still
	/// runs only after it.
	/// </summary>
	private bool m_queueFlash;

	private bool m_showStats;

	private UISprite m_glow;

	private UIImage m_flash;

	private UIImage m_flash2;

	private UISpinner m_spinner;

	private bool m_disposed;

	private void _setupLocal()
{
m_glow = (((UIContainer)this).getView("glow") as UISprite);
m_glow.visible = false;
// When the glow sprite finishes, delayFlip starts the scale-up and flip, so the flip waits for the
// glow played in update.
m_glow.onFinish = new ActionCallable(delayFlip);
m_cardScaler = (((UIContainer)this).getView("rotator") as UIRotateContainer);
m_cardback = (((UIContainer)this).getView("cardBack1") as UIButton);
(m_cardback as CardFlip).midFlip = new ActionCallable(showAttributes);
m_cardback2 = (((UIContainer)this).getView("cardBack2") as UIButton);
(m_cardback2 as CardFlip).midFlip = new ButtonCallable(showAttributes2);
m_cardback2.visible = false;
(((UIContainer)this).getView("cardViewBackground") as UIContainer).alpha = 0.75f;
m_button1 = (((UIContainer)this).getView("button1") as UIButton);
m_button2 = (((UIContainer)this).getView("button2") as UIButton);
m_button1Name = (((UIContainer)this).getView("buttonLabel1") as UILabel);
m_button2Name = (((UIContainer)this).getView("buttonLabel2") as UILabel);
// Moves the buttons 125 apart from their layout positions; showTwoButtons later replaces these
// with absolute x values.
m_button1.x -= 125f;
m_button2.x += 125f;
((UIContainer)this).refreshPosition();
m_mainText = (((UIContainer)this).getView("mainText") as UILabel);
m_coinCost = (((UIContainer)this).getView("coinCost") as UILabel);
m_flash = (((UIContainer)this).getView("flash") as UIImage);
m_flash.visible = false;
m_flash2 = (((UIContainer)this).getView("flash2") as UIImage);
m_flash2.visible = false;
m_spinner = (((UIContainer)this).getView("spinner") as UISpinner);
m_spinner.visible = false;
((UIElement)this).name = "cardView";
}

	private void _addListener()
{
	UIButton uIButton = ((UIContainer)this).getView("cardViewBackground") as UIButton;
	// Clicking the dimmed background hides the view, and the background button's click sound is
	// cleared.
	uIButton.addClickCallback(new ButtonCallable(hide));
	uIButton.sound = null;
}

	public virtual object autoHide
	{
		set
		{
			// True puts a hide callback at the front of the background's list. False removes the
			// first entry only if it equals a hide wrapper, which works because ButtonCallable
			// compares its wrapped delegates.
			UnityScript.Lang.Array items = (((UIContainer)this).getView("cardViewBackground") as UIButton).getCallbacks();
			if (RuntimeServices.ToBool(value))
			{
				items.Unshift(new ButtonCallable(hide));
			}
			else if (RuntimeServices.EqualityOperator(items[0], new ButtonCallable(hide)))
			{
				items.Shift();
			}
		}
	}

	/// <summary>
	/// Adds to the background's click callbacks, so the callback runs alongside hide rather than
	/// replacing it.
	/// </summary>
	public virtual void addBackCallback(Boo.Lang.ICallable p_function)
{
	(((UIContainer)this).getView("cardViewBackground") as UIButton).addClickCallback(p_function);
}

	public virtual void changeCard(Card p_card)
{
	m_card = p_card;
	(((UIContainer)this).getView("cardBack1") as UICardV2).assignCard(p_card);
}

	public virtual void changeCard2(Card p_card)
{
	m_card2 = p_card;
	// A null card hides the second card and centres the first.
	if (!RuntimeServices.EqualityOperator(null, m_card2))
	{
		showTwoCards(true);
		(((UIContainer)this).getView("cardBack2") as UICardV2).assignCard(m_card2);
	}
	else
	{
		showTwoCards(false);
	}
}

	public virtual void setButton1(string p_label, UnityScript.Lang.Array p_callbacks)
{
	m_button1Name.text = p_label;
	// Replaces all existing callbacks with those in p_callbacks, in order.
	m_button1.wipeCallbacks();
	for (int i = 0; i < p_callbacks.length; i++)
	{
		m_button1.addClickCallback(p_callbacks[i] as Boo.Lang.ICallable);
	}
}

	public virtual void setButton2(string p_label, UnityScript.Lang.Array p_callbacks)
{
	m_button2Name.text = p_label;
	m_button2.wipeCallbacks();
	for (int i = 0; i < p_callbacks.length; i++)
	{
		m_button2.addClickCallback(p_callbacks[i] as Boo.Lang.ICallable);
	}
}

	public virtual void disableButton(int p_button, bool p_enable)
{
	int num = p_button;
	// p_enable is assigned directly, so true enables the button; numbers other than 1 and 2 change
	// nothing.
	if (num == 1)
	{
		m_button1.enabled = p_enable;
	}
	else if (num == 2)
	{
		m_button2.enabled = p_enable;
	}
}

	public virtual void showTwoButtons(bool p_value)
{
	m_button2.visible = p_value;
	m_showing2Buttons = p_value;
	if (p_value)
	{
		// Places the buttons 25 either side of the centre; a 200-wide button1 spans 255 to 455,
		// and button2 starts at 505.
		m_button1.x = 480f - m_button1.width - 25f;
		m_button2.x = 480f + 25f;
	}
	else
	{
		// Centres button1, e.g. width 200 gives x 380; button2 is hidden here and only parked at
		// 480.
		m_button1.x = (float)(960 - m_button1.width) * 0.5f;
		m_button2.x = 480f;
	}
	((UIContainer)this).refreshPosition();
}

	public virtual void showTwoCards(bool p_value)
{
	m_showing2Cards = p_value;
	// Two cards show only when a second card is assigned; otherwise m_showing2Cards is reset to
	// false even if true was asked for.
	if (p_value && !RuntimeServices.EqualityOperator(null, m_card2))
	{
		m_cardback2.visible = true;
		// With both widths 200, the first card sits at 180 to 380 and the second at 580 to 780,
		// leaving a 200 gap around the centre.
		m_cardScaler.x = 480f - m_cardScaler.width * 1.5f;
		m_cardback2.x = 480f + m_cardback.width * 0.5f;
	}
	else
	{
		m_cardback2.visible = false;
		m_cardScaler.x = (float)(960 - m_cardScaler.width) * 0.5f;
		m_showing2Cards = false;
	}
	((UIContainer)this).refreshPosition();
}

	public virtual void showButtons(int p_num)
{
	if (p_num == 1)
	{
		showTwoButtons(false);
	}
	else if (p_num == 2)
	{
		showTwoButtons(true);
	}
	else if (p_num == 0)
	{
		// showTwoButtons never sets button1.visible, so after 0 the first button stays hidden
		// until resetPosition shows it again.
		m_button1.visible = false;
		m_button2.visible = false;
	}
}

	public virtual Card card
	{
		get
		{
			return m_card;
		}
	}

	private void showAttributes()
{
}

	private void showAttributes2(UIButton p_button)
{
}

	private void hide(UIButton p_button)
{
	((UIContainer)this).visible = false;
}

	public override bool visible
	{
		
		set
		{
			if (value)
			{
				// Showing the window also starts a fade-in; hiding applies at once.
				base.visible = value;
				((UIWindow)this).fadeIn(null);
			}
			else
			{
				base.visible = value;
			}
		}
	}

	public virtual void setMainText(string p_text)
{
	m_mainText.text = p_text;
}

	public virtual void setCost(int p_cost)
{
	// Concatenating with an empty string turns the number into its text.
	m_coinCost.text = RuntimeServices.op_Addition(string.Empty, p_cost);
}

	public virtual void resetPosition()
{
	// Restores what animate changed: full alpha and visibility for the buttons and texts, the
	// two-card positions, and hidden effects. The second card is shown whether or not one is
	// assigned.
	UnityScript.Lang.Array array = new UnityScript.Lang.Array(new UIContainer[4] { m_button1, m_button2, m_mainText, m_coinCost });
	for (int i = 0; i < array.length; i++)
	{
		UIContainer uIContainer = array[i] as UIContainer;
		uIContainer.alpha = 1f;
		uIContainer.visible = true;
	}
	m_cardScaler.x = 480f - m_cardback.width * 1.5f;
	m_cardback2.x = 480f + m_cardback.width * 0.5f;
	m_cardback2.visible = true;
	m_glow.visible = false;
	m_flash.visible = false;
	m_flash2.visible = false;
	m_spinner.visible = false;
}

	public virtual void animate()
{
	UnityScript.Lang.Array array = new UnityScript.Lang.Array(new UIContainer[4] { m_button1, m_button2, m_mainText, m_coinCost });
	for (int i = 0; i < array.length; i++)
	{
		UIContainer uIContainer = array[i] as UIContainer;
		// Each element fades to 0 over 0.25 seconds and then calls hideDuringAnimation, which
		// hides all four each time.
		uIContainer.tweenTo(0.25f, 0f, new UnityScript.Lang.Array(new Hash[1]
		{
			new Hash
			{
				{ "target", TargetVar.alpha },
				{ "value", 0f }
			}
		}), new ActionCallable(hideDuringAnimation), TweenMethod.linear);
	}
	float num = 1f;
	m_cardScaler.tweenTo(num, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.X },
			{
				"value",
				(float)(960 - m_cardback.width) * 0.5f
			}
		}
	}), null, TweenMethod.easeInOutQuad);
	// Both slides last 1 second from the same start, and only this one carries a callback, so
	// startAnimation runs once, when the cards meet at the centre.
	m_cardback2.tweenTo(num, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.X },
			{
				"value",
				(float)(960 - m_cardback.width) * 0.5f
			}
		}
	}), new ActionCallable(startAnimation), TweenMethod.easeInOutQuad);
	m_flash.alpha = 0f;
	m_flash.visible = true;
	m_flash2.alpha = 0f;
	m_flash2.visible = true;
	m_flash.tweenTo(num * 0.5f, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.alpha },
			{ "value", 1f }
		}
	}), null, TweenMethod.easeInOutQuad);
	m_flash2.tweenTo(num * 0.5f, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.alpha },
			{ "value", 1f }
		}
	}), null, TweenMethod.easeInOutQuad);
	m_spinner.visible = true;
	m_spinner.alpha = 0f;
	m_spinner.tweenTo(num * 0.5f, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.alpha },
			{ "value", 1f }
		}
	}), null, TweenMethod.easeInOutQuad);
}

	private void hideDuringAnimation()
{
	UnityScript.Lang.Array array = new UnityScript.Lang.Array(new UIContainer[4] { m_button1, m_button2, m_mainText, m_coinCost });
	for (int i = 0; i < array.length; i++)
	{
		UIContainer uIContainer = array[i] as UIContainer;
		uIContainer.visible = false;
	}
}

	private void startAnimation()
{
	CardView cardView = this;
	m_cardback2.visible = false;
	// Centres the glow on the card; a 300-wide glow over a 200-wide card sits 50 left of it.
	float num = (m_glow.width - m_cardback.width) * 0.5f;
	float num2 = (m_glow.height - m_cardback.height) * 0.5f;
	m_glow.x = m_cardScaler.x - num;
	m_glow.y = m_cardScaler.y - num2;
	m_glow.visible = true;
	m_glow.alpha = 0f;
	m_glow.gotoAndStop(0);
	m_glow.tweenTo(0.5f, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.alpha },
			{ "value", 1f }
		}
	}), null, TweenMethod.easeInOutQuad);
	cardView.flashCard();
}

	private void flashCard()
{
	m_canFlash = false;
	((UIContainer)this).tweenTo(0.75f, 0f, new UnityScript.Lang.Array(), new ActionCallable(finishFlashIn), TweenMethod.linear);
}

	private void finishFlashIn()
{
	m_canFlash = true;
}

	public virtual void unflash(Card p_card, Card p_card2)
{
	unflash(p_card, p_card2, false);
}

	public virtual void unflash(Card p_card, Card p_card2, bool p_showStatBark)
{
	// Only queues the reveal; update shows m_card because m_newCard is cleared.
	m_queueFlash = true;
	m_card = p_card;
	m_newCard = null;
	m_oldCard = p_card2;
	m_showStats = p_showStatBark;
}

	public virtual void unflash(Card p_oldCard, Card p_newCard, bool p_showStatBark, bool p_evolve)
{
	// The reveal shows p_newCard, while card and card1 keep returning p_oldCard.
	m_queueFlash = true;
	m_card = p_oldCard;
	m_oldCard = null;
	m_newCard = p_newCard;
	m_showStats = p_showStatBark;
}

	public override void update()
{
	base.update();
	// Both flags are cleared at the end, so another reveal needs a new unflash and another hold
	// from flashCard.
	if (m_canFlash && m_queueFlash)
	{
		Card card = m_card;
		Card c = ((!RuntimeServices.EqualityOperator(null, m_newCard)) ? m_newCard : m_card);
		changeCard(c);
		// changeCard overwrote m_card, so the earlier value is put back.
		m_card = card;
		m_flash.alpha = 0f;
		m_flash2.alpha = 0f;
		m_glow.alpha = 1f;
		// Restarting the glow from frame 0 without looping lets it finish once and fire delayFlip.
		m_glow.gotoAndStop(0);
		m_glow.play();
		m_glow.loop = false;
		m_spinner.tweenTo(0.5f, 0f, new UnityScript.Lang.Array(new Hash[1]
		{
			new Hash
			{
				{ "target", TargetVar.alpha },
				{ "value", 0f }
			}
		}), null, TweenMethod.easeInOutQuad);
		m_queueFlash = false;
		m_canFlash = false;
	}
}

	private void delayFlip()
{
	// Scales the first card up to 1.25 over 1 second, then calls flip.
	m_cardScaler.tweenTo(1f, 0f, new UnityScript.Lang.Array(new Hash[1]
	{
		new Hash
		{
			{ "target", TargetVar.scale },
			{ "value", 1.25f }
		}
	}), new ActionCallable(flip), TweenMethod.easeInOutQuad);
}

	private void flip()
{
	// Only cards of type 4 are turned over; other cards stay as they are after the scale-up.
	if (m_card.type == 4)
	{
		(m_cardback as CardFlip).flip();
	}
}

	private void flip2()
{
	if (m_card2.type == 4)
	{
		(m_cardback2 as CardFlip).flip();
	}
}

	public virtual void wipeButtonCallbacks()
{
	m_button1.wipeCallbacks();
	m_button2.wipeCallbacks();
}

	public override void dispose()
{
	base.dispose();
	// Sets the flag that the disposed property reports and drops references to views and cards.
	m_disposed = true;
	m_button1 = null;
	m_button2 = null;
	m_button1Name = null;
	m_button2Name = null;
	m_cardback = null;
	m_cardButton = null;
	m_card = null;
	m_mainText = null;
	m_coinCost = null;
	m_cardback2 = null;
	m_cardButton2 = null;
	m_card2 = null;
	m_glow = null;
	m_flash = null;
	m_flash2 = null;
}

	public virtual bool disposed
	{
		get
		{
			return m_disposed;
		}
	}

	public virtual Card card1
	{
		get
		{
			return m_card;
		}
	}

	public virtual Card card2
	{
		get
		{
			return m_card2;
		}
	}

	public CardView(GameMain p_game)
{
	// The layout must be parsed before _setupLocal looks up child views; showTwoCards(false) then
	// starts with the single card centred.
	CardView cardView = this;
	((UIContainer)this).parseFile("UIData/CardView");
	cardView._setupLocal();
	cardView._addListener();
	showTwoCards(false);
	((UIWindow)this).fadeIn();
}

	public override void render()
{
	base.render();
}
}
