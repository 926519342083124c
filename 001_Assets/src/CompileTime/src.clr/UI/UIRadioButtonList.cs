/*
 * Groups UIRadioButton children so that only one is selected at a time. fromJSON collects the
 * radio children, registers selectButton as their click callback and selects the first one. A
 * click then selects that button and deselects all the others.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang.Runtime;

using Object = System.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIRadioButtonList : UIContainer
{
	public UIRadioButtonList() : base(true)
	{
		m_buttonList = new Array();
	}
	
	public override void fromJSON(Hashtable p_object, bool p_isChild)
	{
		base.fromJSON(p_object, true);
		for (int i = 0; i < numChildren; i += 1)
		{
			UIRadioButton button = (UIRadioButton)(getChildAt(i) as UIRadioButton);
			if (null != button)
			{
				m_buttonList.push(button);
				button.addClickCallback(new ActionCallable<UIRadioButton>(this.selectButton));
				// The check uses the child index, so if child 0 is not a UIRadioButton, no button
				// starts selected.
				if ((i == 0))
				{
					button.selected = true;
				}
				else
				{
					button.selected = false;
				}
			}
		}
	}
	
	public override void render()
	{
		for (int i = 0; i < m_buttonList.length; i += 1)
		{
			object rawButton = m_buttonList[i];
			if (!(rawButton is UIRadioButton))
			{
				rawButton = RuntimeServices.Coerce(rawButton, typeof(UIRadioButton));
			}
			UIRadioButton button = (UIRadioButton)rawButton;
			button.render();
		}
		base.render();
	}
	
	private void selectButton(UIRadioButton p_button)
	{
		for (int i = 0; i < m_buttonList.length; i += 1)
		{
			object rawButton = m_buttonList[i];
			if (!(rawButton is UIRadioButton))
			{
				rawButton = RuntimeServices.Coerce(rawButton, typeof(UIRadioButton));
			}
			UIRadioButton button = (UIRadioButton)rawButton;
			// Compares by reference; every other button in the list is deselected.
			if ((button == p_button))
			{
				button.selected = true;
			}
			else
			{
				button.selected = false;
			}
		}
	}
	
	public override void dispose()
	{
		dispose(false);	
	}
	
	public override void dispose(bool p_deep)
	{
		// The list is emptied before base.dispose runs.
		m_buttonList.Clear();
		m_buttonList = null;
		base.dispose(p_deep);
	}
	
	private Array m_buttonList;
}
