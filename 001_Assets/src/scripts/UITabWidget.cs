/*
 * Treats every direct child of a parsed layout as a tab button and attaches one shared click
 * callback to all of them. The owner decides what a click does; switchActive then records the
 * chosen index and flips each tab between its two looks. stimulateTabClicked triggers that same
 * callback from code as if a tab had been clicked. It clears the current index first, so the owner
 * does not treat the tab as already selected.
 */
using System;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class UITabWidget : UIContainer
{
	private UnityScript.Lang.Array m_tabs;

	private int m_currentIndex;

	private ICallable m_callback;

	public UITabWidget(Game p_game, string p_name, string p_path, ICallable p_callback)
		: base((bool)p_game)
	{
		m_currentIndex = -1;
		parseFile(p_path);
		name = p_name;
		m_callback = p_callback;
		setupLocal();
		setTabCallback();
	}

	private void setupLocal()
	{
		// All direct children become tabs, so each must be a UIButton with at least two children
		// for displayTab.
		m_tabs = m_children;
	}

	private void setTabCallback()
	{
		if (m_tabs != null && m_tabs.length > 0)
		{
			int length = m_tabs.length;
			UIButton uIButton = null;
			for (int i = length - 1; i >= 0; i--)
			{
				uIButton = (m_tabs[i] as UIButton);
				uIButton.addClickCallback(m_callback);
			}
		}
	}

	public virtual void stimulateTabClicked(int p_index)
	{
		UIButton uIButton = null;
		// An index past the end does nothing; otherwise the callback receives the tab button as
		// its single argument.
		if (m_tabs != null && m_tabs.length > p_index)
		{
			resetCurrentIndex();
			uIButton = (m_tabs[p_index] as UIButton);
			m_callback.Call(new object[1]
			{
				uIButton
			});
		}
	}

	public virtual int getTabIndex(UIButton p_tab)
	{
		UIButton uIButton;
		for (int i = 0; i < m_tabs.length; i++)
		{
			uIButton = (m_tabs[i] as UIButton);
			// Matching is by name, so with duplicate names the first tab wins; a tab that is not
			// found returns -1.
			if (p_tab.name == uIButton.name)
			{
				return i;
			}
		}
		return -1;
	}

	public virtual UIContainer getTabByIndex(int index)
	{
		return (index >= 0 && index < m_tabs.length) ? ((UIContainer)m_tabs[index]) : null;
	}

	public virtual void activeFirstTab()
	{
		if (m_tabs != null && m_tabs.length > 0)
		{
			UIButton p_tab = m_tabs[0] as UIButton;
			switchActive(p_tab);
		}
	}

	public virtual void switchActive(UIButton p_tab)
	{
		int i;
		i = 0;
		UIButton uIButton = null;
		int length = m_tabs.length;
		for (; i < length; i++)
		{
			uIButton = (m_tabs[i] as UIButton);
			// If p_tab is not among the tabs, every tab shows its inactive look and m_currentIndex
			// keeps its previous value.
			if (RuntimeServices.EqualityOperator(uIButton, p_tab))
			{
				m_currentIndex = i;
				displayTab(uIButton, true);
			}
			else
			{
				displayTab(uIButton, false);
			}
		}
	}

	public virtual void displayTab(UIButton p_tab, bool p_isToShow)
	{
		// Child 0 is shown for the active state and child 1 for the inactive one.
		UIContainer uIContainer = (UIContainer)p_tab.getChildAt(0);
		UIContainer uIContainer2 = (UIContainer)p_tab.getChildAt(1);
		((UIContainer)uIContainer).visible = p_isToShow;
		((UIContainer)uIContainer2).visible = !p_isToShow;
	}

	public virtual void resetCurrentIndex()
	{
		m_currentIndex = -1;
	}

	public virtual UnityScript.Lang.Array tabs
	{
		get
		{
			return m_tabs;
		}
	}

	public virtual int currentIndex
	{
		get
		{
			return m_currentIndex;
		}
	}
}
