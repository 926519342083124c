using System;
using Array = UnityScript.Lang.Array;

// An section in the body that wears like you know... Hmm... Collar, or whatever
// This class allows multiple parts to be sort of stack and the top layer gets
// used and the rest in the stack are no-ops
[Serializable]
public class Bodysection {
	// The section ids, as Bodyitem's items name them (sectionId): hair and sweatrag share the head section.
	public const int SKIN = -1;
	public const int JERSEY = -2;
	public const int HAIR = 1;
	public const int HEADGEAR = 2;
	public const int ARMGEAR = 3;
	public const int FEETGEAR = 4;
	private int m_id;
	// The active item at anytime
	private Bodyitem m_item;

	// A reacter class that handle each piece worn
	private Bodyresponser m_responser;
	// The list of jersey items sorted depending on the order of Layering
	private Array m_items;

	public Bodysection(int p_id, Bodyresponser p_responser) {
		m_items = new Array();
		m_id = p_id;
		m_responser = p_responser;
	}

	public virtual void unload() {
		tearDown();
		m_responser = null;
	}
	
	/// <summary>
	/// A section holds at most one item per slot, and the lowest slot is worn. In the head section,
	/// sweatrag (slot 1) is worn over hair (slot 100).
	/// </summary>
	public void addBodyitem(Bodyitem p_item) {
		
		// Clean existing item if exists
		for (int index = 0; index < m_items.length; index++) {
			Bodyitem item = m_items[index] as Bodyitem;
			if (item.slot == p_item.slot) {
				m_items.splice(index, 1);
				break;
			}
		}
		
		// Add the item
		m_items.push(p_item);

		// On equal slots, the newest item wins.
		if (null == m_item || p_item.slot <= m_item.slot) {
			m_item = p_item;
			if (null != m_responser) {
				m_responser.update(m_item);
			}
		}
	}

	public void removeBodyitem(Bodyitem p_item) {
		// Search in the Array
		for (int index = 0; index < m_items.length; index++) {
			Bodyitem item = m_items[index] as Bodyitem;
			if (item.slot == p_item.slot) {
				m_items.splice(index, 1);
				break;
			}
		}

		// The responser is updated only when the worn item was removed. Other removals change the
		// stack silently.
		if (null != m_responser && m_item == p_item) {
			if (0 == m_items.length) {
				m_item = null;
				m_responser.update(null);
			} else {
				// Sorts ascending by slot so the lowest slot becomes worn. This comparator never
				// returns 0.
				m_items.sort((object p_a0, object p_a1) => (((p_a0 as Bodyitem).slot <= (p_a1 as Bodyitem).slot) ? (-1) : (1)));
				m_item = m_items[0] as Bodyitem;
				m_responser.update(m_item);
			}
		}
	}
	/// <summary>
	/// Same stacking as addBodyitem, but equips through updateJersey, which bypasses the changed()
	/// check.
	/// </summary>
	public void refreshBodyitem(Bodyitem p_item) {
		// Clean existing item if exists
		for (int index = 0; index < m_items.length; index++) {
			Bodyitem item = m_items[index] as Bodyitem;
			if (item.slot == p_item.slot) {
				m_items.splice(index, 1);
				break;
			}
		}
		
		// Add the item
		m_items.push(p_item);
		
		if (null == m_item || p_item.slot <= m_item.slot) {
			m_item = p_item;
			if (null != m_responser) {
				m_responser.updateJersey(m_item);
			}
		}
	}

	public virtual int id {
		get { return m_id; }
	}

	public Bodyitem getBodyitemBySlot(int p_slot) {
		foreach(Bodyitem item in m_items) {
			if (item.slot == p_slot) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Calls the responser, so it must run while m_responser is still set. unload() depends on this
	/// order.
	/// </summary>
	public void tearDown() {
		m_items.length = 0;
		m_item = null;
		m_responser.update(null);
	}
}
