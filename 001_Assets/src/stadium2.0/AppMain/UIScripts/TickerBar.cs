/*
 * Scrolls strings across the bar one at a time. Each label slides from off-screen right to the
 * center over 4.5 seconds, waits 4.5 seconds, then slides out left over 4.5 seconds. The next
 * string starts as the slide-out begins, so a new string enters every 9 seconds. Labels that have
 * left the screen go back into a pool and are reused. Strings marked through addOnceString are
 * removed from the list after being shown once.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class TickerBar : UIContainer {
	bool m_started = false;
	[System.NonSerialized]
	public static int NEW_MESSAGE = 1;
	int m_currIndex = 0;  // note that this is not always < m_strings.length
	UIFontStyle m_style = null;
	UnityScript.Lang.Array m_labels = new UnityScript.Lang.Array();
	UnityScript.Lang.Array m_strings = new UnityScript.Lang.Array();
	/// <summary>
	/// Keys are strings to show only once; the value is just a marker.
	/// </summary>
	System.Collections.Hashtable m_onceStringMap = new System.Collections.Hashtable();

	public TickerBar() : base (true) {
		m_style = new UIFontStyle();
		m_style.font = "Fonts/msyh";
		m_style.fontSize = 16;		
		m_style.color = ColorUtility.HexToRGB("0xC0C7CD");
		m_style.alignment = "center";
		
		m_currIndex = 0;
		             
		this.name = "ticker";
	}
	
	public override void dispose () {
		base.dispose();		
		m_style = null;
	} 
	
	public override void update() {
		base.update();
		// Covers strings assigned through the strings property, which does not start the ticker
		// itself.
		if (!m_started && m_strings.length > 0) {
			m_started = true;
			showString();		
		}
	}
	
	public virtual UnityScript.Lang.Array strings {
		get {
			return m_strings;
		}
		set {
			m_strings = value;
		}
	}
	
	public virtual System.Collections.Hashtable onceStringMap {
		get {
			return m_onceStringMap;
		}
		set {
			m_onceStringMap = value;
		}
	}

	public virtual void addString (string p_string) {
		bool needStart = false;	
		// A new chain starts only when the list was empty; otherwise the running chain of tweens
		// will reach the new string.
		if (m_strings.length == 0)
			needStart = true;
		
		m_strings.push(p_string);
		
		if(needStart) {
			m_started = true;
			showString();	
		}
	} 

	public virtual void addOnceString (string p_string) {
		// Only marks the string; it is shown only if it is also in the list. Equal strings share
		// one mark.
		m_onceStringMap[p_string] = NEW_MESSAGE;
	}

	private void showString() {
		UILabel newLabel = null;
		if (m_strings.length == 0) {
			return;
		}
		// The index wraps around the list; for example, with 3 strings and m_currIndex 7, string 1
		// is shown.
		int realIndex = m_currIndex % m_strings.length;	
		
		if (m_labels.length > 0) {
			newLabel = m_labels.pop() as UILabel;
			// A pooled label may still carry tweens from its last pass, so they are cleared first.
			newLabel.wipeTweens();		
		} else {		
			newLabel = new UILabel(true);
			newLabel.style = m_style;
			newLabel.font = "Fonts/msyh";
			newLabel.strokeWeight=(.4f);
			newLabel.strokeColor=(ColorUtility.HexToRGB("0xC0C7CD"));
			addElement(newLabel);
		}			

		if (m_strings.length < realIndex) {
			return;	
		}
		
		newLabel.text = m_strings[realIndex].ToString().ToUpper();		
		// Starts off-screen to the right before sliding in.
		newLabel.x = UIElement.simulatedScreenWidth + newLabel.width;
		newLabel.height = this.height;
		
		this.refreshPosition();

		labelSwipeIn (newLabel);
		
		// Ordinary strings advance the index. A once-string is removed in place, so the same index
		// then points at the next string. For example, in [A, B, C] with B marked, showing B
		// leaves [A, C] with index 1, and C comes next.
		if(m_onceStringMap[m_strings[realIndex]] == null) {
			m_currIndex += 1;
		} else {
			m_onceStringMap.Remove (m_strings[realIndex]);
			m_strings.RemoveAt(realIndex);
		}
	}

	private void labelSwipeIn (UILabel p_label) {
		// Centers the label: (screen width - label width) / 2, truncated to an int.
		int position = (int)((UIElement.simulatedScreenWidth - p_label.width) * .5f);	
		p_label.tweenTo(
			4.5f, 0,
			new Hash[] { new Hash { { "target", TargetVar.X }, { "value", position } } },
			labelWait(p_label),
			0
		);
	}
		
	private Boo.Lang.ICallable labelWait (UILabel p_label) {
		return new CallableAction(() => {
			p_label.tweenTo(
				4.5f, 0,
				new object[0], // stay here
				labelSwipeOut(p_label),
				0);
		});
	}
	
	private Boo.Lang.ICallable labelSwipeOut (UILabel p_label) {
		return new CallableAction(() => {
			p_label.tweenTo(
				4.5f, 0,
				new Hash[] { new Hash { { "target", TargetVar.X }, { "value", 0 - p_label.width } } }, // swipe out left side	
				markForReuse(p_label),
				0);
			// Called as the slide-out begins, so the next label enters while this one leaves.
			showString ();
		});
	}
	
	private Boo.Lang.ICallable markForReuse(UILabel p_label) {
		 return new CallableAction(() => { 
		 	// The label returns to the pool only after it has fully left the screen.
		 	m_labels.push(p_label);	
		 });		
	}
}
