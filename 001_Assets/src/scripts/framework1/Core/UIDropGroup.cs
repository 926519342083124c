/*
 * Holds a page of drop slots in m_data, offset by m_currIndex, and moves items between those slots
 * and a dragged item. handleMouse first updates the group hover state. It then tests each hit
 * target through onTouch, from the last target to the first, and the first non-null result wins.
 * Each result is a hash holding data, target, unslotted and container. handleMouse keeps that
 * result's slot in m_prevIndex, which reslotData later writes into. The setters store callbacks
 * and flags for these steps.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIDropGroup : UIPageTable
{
	private bool m_sort;

	private UIContainer m_prevTarget;

	/// <summary>
	/// Page-relative slot from the last handled touch, or -1 when the result held no target;
	/// reslotData writes to this slot.
	/// </summary>
	private int m_prevIndex;

	/// <summary>
	/// Keeps the group-over callback to one call per entry; it only turns true when that callback
	/// is set.
	/// </summary>
	private bool m_isGroupHover;

	private ICallable m_onGroupOver;

	private ICallable m_onGroupUnhover;

	private ICallable m_onPull;

	private ICallable m_onDrop;

	private ICallable m_onOver;

	private ICallable m_onUnhover;

	private ICallable m_onError;

	public UIDropGroup() 
	{
	}

	public override Array data
	{
		set
		{
			base.data = value;
			int i = 0;
			// Slots are filled from value, and any slot from value.length up to m_numElements is
			// cleared to null.
			while (i < value.length)
			{
				m_data[i] = value[i];
				i++;
			}
			while (i < m_numElements)
			{
				m_data[i] = null;
				i++;
			}
		}
	}

	public virtual object getDataByIndex(int p_index)
	{
		// p_index is relative to the current page. It returns null for a negative index, one past
		// the end of the data, or null data.
		return (m_data == null || m_currIndex + p_index >= m_data.length || p_index < 0) ? null : m_data[m_currIndex + p_index];
	}

	public virtual void addData(object value)
	{
		// Reuses the first empty slot; the list only grows when no slot is null.
		for (int i = 0; i < m_data.length; i++)
		{
			if (RuntimeServices.EqualityOperator(m_data[i], null))
			{
				m_data[i] = value;
				draw();
				return;
			}
		}

		m_data.push(value);
		draw();
	}

	public virtual object handleMouse(Event p_event, object p_data)
	{
		Hashtable hashtable = null;
		// Group hover needs the mouse inside the group's rect, the left button, and a truthy
		// p_data, meaning something is being dragged.
		bool flag = rect.Contains(p_event.mousePosition) && p_event.button == 0;
		if (flag && RuntimeServices.ToBool(p_data))
		{
			if (m_onGroupOver != null && !m_isGroupHover)
			{
				m_onGroupOver.Call(new object[1] { this });
				m_isGroupHover = true;
			}
		}
		else if (m_onGroupUnhover != null && m_isGroupHover)
		{
			m_onGroupUnhover.Call(new object[1] { this });
			m_isGroupHover = false;
		}

		// A result from a later target takes precedence, because the loop returns as soon as it
		// gets one.
		for (int num = m_hitTargets.length - 1; num >= 0; num--)
		{
			hashtable = onTouch(p_event, p_data, m_hitTargets[num] as UIContainer, num);
			if (hashtable != null)
			{
				m_prevTarget = m_hitTargets[num] as UIContainer;
				// For a pull, target is the pulled slot's index. For a drop it is the previous
				// m_prevIndex, so after a drop that value carries over.
				m_prevIndex = ((!RuntimeServices.EqualityOperator(null, hashtable["target"])) ? RuntimeServices.UnboxInt32(hashtable["target"]) : (-1));
				draw();
				return hashtable;
			}
		}

		return null;
	}

	/// <summary>
	/// Writes p_data back into the slot recorded by the last handled touch, for example to return a
	/// displaced item. It only redraws if that slot is negative or out of range.
	/// </summary>
	public virtual void reslotData(object p_data)
	{
		if (m_prevIndex >= 0 && m_currIndex + m_prevIndex < m_data.length)
		{
			m_data[m_currIndex + m_prevIndex] = p_data;
		}

		draw();
	}

	public virtual object onPull
	{
		set
		{
			m_onPull = (ICallable)value;
		}
	}

	public virtual object onDrop
	{
		set
		{
			m_onDrop = (ICallable)value;
		}
	}

	public virtual object onOver
	{
		set
		{
			m_onOver = (ICallable)value;
		}
	}

	public virtual object onUnhover
	{
		set
		{
			m_onUnhover = (ICallable)value;
		}
	}

	public virtual object onError
	{
		set
		{
			m_onError = (ICallable)value;
		}
	}

	public virtual object groupHover
	{
		set
		{
			m_onGroupOver = (ICallable)value;
		}
	}

	public virtual object groupUnhover
	{
		set
		{
			m_onGroupUnhover = (ICallable)value;
		}
	}

	public virtual object sorting
	{
		set
		{
			m_sort = RuntimeServices.UnboxBoolean(value);
		}
	}

	public virtual void sortList()
	{
		if (!m_sort)
		{
			return;
		}

		// Nulls are removed in place. The i-- makes the loop re-check the element that shifts into
		// the freed index.
		for (int i = 0; i < m_data.length; i++)
		{
			if (RuntimeServices.EqualityOperator(m_data[i], null))
			{
				m_data.RemoveAt(i--);
			}
		}

		// Pads the list back to the page size. For example, [a, null, b] with m_numElements 3
		// becomes [a, b] and then [a, b, null].
		if (m_data.length < m_numElements)
		{
			m_data.length = m_numElements;
		}

		draw();
	}

	/// <summary>
	/// With no dragged data, a left mouse-down on a filled slot pulls its item out. The slot
	/// becomes null and the hash returns the item as data. With dragged data, hovering fires
	/// onOver, and mouse-up swaps the dragged item into the slot and returns the old occupant as
	/// unslotted. For example, with m_currIndex 8 and p_index 2, slot 10 is used.
	/// </summary>
	private Hash onTouch(Event p_event, object p_data, UIContainer p_dropTarget, int p_index)
	{
		bool flag = p_dropTarget.rect.Contains(p_event.mousePosition) && p_event.button == 0;
		object obj = null;
		if (RuntimeServices.EqualityOperator(p_data, null))
		{
			if (flag && EventType.MouseDown == p_event.type)
			{
				// A slot past the end of m_data yields no result rather than growing the list.
				if (m_currIndex + p_index >= m_data.length)
				{
					return null;
				}

				obj = m_data[m_currIndex + p_index];
				if (RuntimeServices.EqualityOperator(obj, null))
				{
					return null;
				}

				m_data[m_currIndex + p_index] = null;
				if (m_onPull != null)
				{
					m_onPull.Call(new object[2] { p_data, p_dropTarget });
				}

				Hash hash = new Hash();
				hash.Add("data", obj);
				hash.Add("target", p_index);
				hash.Add("unslotted", null);
				hash.Add("container", p_dropTarget);
				return hash;
			}
		}
		else if (flag)
		{
			if (m_onOver != null)
			{
				m_onOver.Call(new object[2] { p_data, p_dropTarget });
			}

			if (EventType.MouseUp == p_event.type)
			{
				if (m_currIndex + p_index >= m_data.length)
				{
					return null;
				}

				obj = m_data[m_currIndex + p_index];
				m_data[m_currIndex + p_index] = p_data;
				if (m_onDrop != null)
				{
					m_onDrop.Call(new object[2] { p_data, p_dropTarget });
				}

				Hash hash2 = new Hash();
				hash2.Add("data", null);
				hash2.Add("target", m_prevIndex);
				hash2.Add("unslotted", obj);
				hash2.Add("container", p_dropTarget);
				return hash2;
			}
		}
		else if (m_onUnhover != null)
		{
			m_onUnhover.Call(new object[2] { p_data, p_dropTarget });
		}

		return null;
	}
}
