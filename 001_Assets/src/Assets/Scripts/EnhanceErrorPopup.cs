/*
 * Shows an error window from the UIData/EnhanceErrorPopup layout: button1 sends the game to the
 * store and button2 just closes the window. The store category starts at 11 and can be changed
 * through storeCategory before a click. It is written to BaseService.apiData before the GOTO_STORE
 * message is sent.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class EnhanceErrorPopup : UIWindow
{
	private int m_storeCategory;

	private GameMain m_game;

	private UILabel m_mainText;

	public virtual void setOneButtonText(string p_text)
{
	(((UIContainer)this).getView("button2label") as UILabel).text = p_text;
}

	public virtual void setMessage(string p_message, UnityScript.Lang.Array p_replaces)
{
	// Looks up p_message through Localization with the given replacement values, rather than
	// showing it as literal text.
	m_mainText.text = Localization.getString(p_message, p_replaces);
}

	public virtual void setTitle(string p_title)
{
	(((UIContainer)this).getView("title") as UILabel).text = p_title;
}

	private void _setupLocals()
{
	m_mainText = (((UIContainer)this).getView("mainText") as UILabel);
}

	private void _addListener()
{
	(((UIContainer)this).getView("button1") as UIButton).addClickCallback(new ButtonCallable(_clickToStore));
	(((UIContainer)this).getView("button2") as UIButton).addClickCallback(new ButtonCallable(_clickToContinue));
}

	private void _clickToStore(UIButton p_button)
{
	((UIContainer)this).dispose();
	// After closing itself and switching to the store, the popup also disposes any open overlay
	// named "cardView", which is the name CardView gives itself.
	BaseService.apiData[(object)"storeCategory"] = m_storeCategory;
	m_game.handleMessage(0, GameState.GOTO_STORE);
	CardView cardView = null;
	cardView = (m_game.getUI().findOverScreenByName("cardView") as CardView);
	if (!RuntimeServices.EqualityOperator(null, cardView))
	{
		cardView.dispose();
	}
}

	private void _clickToContinue(UIButton p_button)
{
	((UIContainer)this).dispose();
}

	public virtual void showOneButton()
{
	((UIContainer)(((UIContainer)this).getView("button1") as UIButton)).visible = false;
	((UIContainer)(((UIContainer)this).getView("button2") as UIButton)).dock = "CX";
}

	public virtual object storeCategory
	{
		set
		{
			m_storeCategory = RuntimeServices.UnboxInt32(value);
		}
	}

	public EnhanceErrorPopup(GameMain p_game)
{
	EnhanceErrorPopup enhanceErrorPopup = this;
	m_storeCategory = 11;
	m_game = p_game;
	((UIContainer)this).parseFile("UIData/EnhanceErrorPopup");
	((UIElement)this).name = "enhanceErrorPopup";
	enhanceErrorPopup._setupLocals();
	enhanceErrorPopup._addListener();
	((UIWindow)this).fadeIn();
}
}
