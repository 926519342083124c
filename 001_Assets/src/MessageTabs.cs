/*
 * Holds the message screen's tab buttons and the index of the active one. The tab list is the
 * container's own child array from the parsed layout, so tab indices follow layout order.
 * switchActive records the matched index and toggles each button's active and inactive images.
 * Both badge images start visible or hidden according to PromotionUtil's stored flags.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MessageTabs : UIContainer
{
	private Array m_tabs;

	private int m_currentIndex;

	private UIImage m_newMessage;

	private UIImage m_newDefense;

	public virtual UIImage newMessage => m_newMessage;

	public virtual UIImage newDefense => m_newDefense;

	public virtual Array tabs => m_tabs;

	public virtual int currentIndex => m_currentIndex;

	public MessageTabs(GameMain p_game)
		: base(p_game)
	{
		m_currentIndex = -1;
		parseFile("UIData/MessageTabs");
		name = "messageTabs";
		// Must follow parseFile so that the children exist.
		m_tabs = m_children;
		setupLocal();
	}

	public virtual void setupLocal()
	{
		m_newMessage = (getView("newMessage") as UIImage);
		m_newDefense = (getView("newDefense") as UIImage);
		m_newMessage.visible = PromotionUtil.getNewMessage();
		m_newDefense.visible = PromotionUtil.getNewDefense();
	}

	public virtual void activeFirstTab()
	{
		activeTabByIndex(0);
	}

	public virtual void activeTabByIndex(int p_index)
	{
		if (m_tabs != null && m_tabs.length > p_index)
		{
			UIButton p_tab = m_tabs[p_index] as UIButton;
			switchActive(p_tab);
		}
	}

	public virtual void switchActive(UIButton p_tab)
	{
		int length = m_tabs.length;
		for (int i = 0; i < length; i++)
		{
			UIButton uIButton = m_tabs[i] as UIButton;
			// If no button equals p_tab, every tab is shown inactive and currentIndex keeps its
			// old value.
			if (Equals(uIButton, p_tab))
			{
				m_currentIndex = i;
				displayTab(uIButton, p_isToShow: true);
			}
			else
			{
				displayTab(uIButton, p_isToShow: false);
			}
		}
	}

	public virtual void displayTab(UIButton p_tab, bool p_isToShow)
	{
		// Each tab button must hold its active image at child 0 and its inactive image at child 1;
		// the direct casts throw otherwise.
		UIImage activeImage = (UIImage)p_tab.getChildAt(0);
		UIImage inactiveImage = (UIImage)p_tab.getChildAt(1);
		activeImage.visible = p_isToShow;
		inactiveImage.visible = !p_isToShow;
	}

	public virtual void resetCurrentIndex()
	{
		m_currentIndex = -1;
	}
}
