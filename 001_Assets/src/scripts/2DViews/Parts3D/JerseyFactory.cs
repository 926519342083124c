/*
 * Keeps the body sections keyed by section id and routes each add, remove or refresh of a body
 * item to the section named by the item's sectionId. Items whose section is not registered are
 * ignored. unload tears down every section and drops the table, so the Body cannot be used
 * afterwards.
 */
using System;
using System.Collections;

// The listener of body items change
// builds jersey meshes correspondingly
[Serializable]
public class Body {
	private Hashtable m_sections;

	//--------------------------
	public Body() {
		m_sections = new Hashtable();
	}

	public virtual void unload() {
		foreach (DictionaryEntry entry in m_sections) {
			Bodysection section = entry.Value as Bodysection;
			section.unload();
		}
		m_sections = null;
	}

	public virtual void regSection(Bodysection p_section) {
		m_sections[p_section.id] = p_section;
	}

	public virtual void addBodyitem(Bodyitem p_item) {
		// A slot may be held in only one section. Adding the headband, slot 1 in section 2, first
		// removes a sweatrag, slot 1 in section 1.
		removeOtherSectionItemBySlot(p_item);
		Bodysection section = m_sections[p_item.sectionId] as Bodysection;
		if (null != section) {
			section.addBodyitem(p_item);
		}
	}

	public virtual void removeBodyitem(Bodyitem p_item) {
		Bodysection section = m_sections[p_item.sectionId] as Bodysection;
		if (null != section) {
			section.removeBodyitem(p_item);
		}
	}
	public virtual void refreshBodyitem(Bodyitem p_item) {
		Bodysection section = m_sections[p_item.sectionId] as Bodysection;
		if (null != section) {
			section.refreshBodyitem(p_item);
		}
	}
	public virtual void tearDown() {
		foreach (DictionaryEntry entry in m_sections) {
			Bodysection section = entry.Value as Bodysection;
			section.tearDown();
		}
	}

	//------------------------------------
	private void removeOtherSectionItemBySlot(Bodyitem p_item) {
		foreach (DictionaryEntry entry in m_sections) {
			Bodysection section = entry.Value as Bodysection;
			if (section.id != p_item.sectionId) {
				Bodyitem item = section.getBodyitemBySlot(p_item.slot);
				if (null != item) {
					section.removeBodyitem(item);
				}
			}
		}
	}
}
