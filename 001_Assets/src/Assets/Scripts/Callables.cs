/*
 * Wraps either a parameterless action or an action that takes a UIButton as an ICallable, so UI
 * callbacks can be stored and invoked the same way. Call does nothing when the delegate is null
 * and always returns null. Equality compares the wrapped delegates, so two wrappers around the
 * same method on the same target compare equal.
 */
using System;
using Boo.Lang;

[Serializable]
public sealed class ActionCallable : ICallable
{
	private readonly Action m_action;

	public ActionCallable(Action p_action)
	{
		m_action = p_action;
	}

	public object Call(object[] p_args)
	{
		if (m_action != null)
		{
			m_action();
		}
		return null;
	}

	public override bool Equals(object p_other)
	{
		ActionCallable other = p_other as ActionCallable;
		return other != null && object.Equals(m_action, other.m_action);
	}

	public override int GetHashCode()
	{
		return m_action != null ? m_action.GetHashCode() : 0;
	}
}

[Serializable]
public sealed class ButtonCallable : ICallable
{
	private readonly Action<UIButton> m_action;

	public ButtonCallable(Action<UIButton> p_action)
	{
		m_action = p_action;
	}

	public object Call(object[] p_args)
	{
		if (m_action != null)
		{
			// A missing, empty or non-button argument list reaches the action as a null button
			// instead of throwing.
			UIButton button = (p_args != null && p_args.Length > 0) ? p_args[0] as UIButton : null;
			m_action(button);
		}
		return null;
	}

	public override bool Equals(object p_other)
	{
		ButtonCallable other = p_other as ButtonCallable;
		return other != null && object.Equals(m_action, other.m_action);
	}

	public override int GetHashCode()
	{
		return m_action != null ? m_action.GetHashCode() : 0;
	}
}
