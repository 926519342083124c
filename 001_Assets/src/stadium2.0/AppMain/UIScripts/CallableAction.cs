/*
 * Wraps one of four delegate shapes as a Boo.Lang.ICallable so the UI layer can call it back with
 * an untyped argument array. Each constructor fills a single field, and Call invokes whichever
 * field is set.
 */
using System;

/**
 * wraps a method so it can be handed to the UI layer as a Boo callable
 */
public class CallableAction : Boo.Lang.ICallable {
	private Action m_action;
	private Action<string> m_stringAction;
	private Action<UIButton> m_buttonAction;
	private Action<object, int> m_itemAction;

	public CallableAction (Action p_action) {
		m_action = p_action;
	}

	public CallableAction (Action<string> p_action) {
		m_stringAction = p_action;
	}

	public CallableAction (Action<UIButton> p_action) {
		m_buttonAction = p_action;
	}

	public CallableAction (Action<object, int> p_action) {
		m_itemAction = p_action;
	}

	/// <summary>
	/// Checks in the order no-arg, string, button, then item, and runs the first one that is set.
	/// The string and button forms read p_args[0] through "as", so an argument of the wrong type
	/// arrives as null. The item form needs two arguments and converts the second to an int. The
	/// result is always null.
	/// </summary>
	public object Call (object[] p_args) {
		if (m_action != null) {
			m_action ();
		} else if (m_stringAction != null) {
			m_stringAction (p_args[0] as string);
		} else if (m_buttonAction != null) {
			m_buttonAction (p_args[0] as UIButton);
		} else if (m_itemAction != null) {
			m_itemAction (p_args[0], Convert.ToInt32 (p_args[1]));
		}
		return null;
	}
}
