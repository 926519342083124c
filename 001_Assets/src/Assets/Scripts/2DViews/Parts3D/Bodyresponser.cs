using System;

// A reacter class processed by the delegate PlayerBody3D class for the 
// appropriate body item events.  Could be a lot more generic that is driven
// by Reflection, but could satisfy all the cases of responses in gear changes.
[Serializable]
public class Bodyresponser {
	protected Bodyitem m_item;

	//-------------------------
	public void updateJersey(Bodyitem p_item) {
		m_item = p_item;
		if (null != m_item) {
			equip();
		}			
	}
	public void update(Bodyitem p_item) {
		if (!changed(p_item)) {
			return;
		}
		// Unload runs before m_item is replaced, so unload() still sees the outgoing item.
		if (null != m_item) {
			unload();
		}
		m_item = p_item;
		if (null != m_item) {
			equip();
		}
	}

	protected virtual bool changed(Bodyitem p_item) {
		return m_item != p_item;
	}
	protected virtual void equip() {
	}
	protected virtual void unload() {
	}
}
