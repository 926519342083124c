/*
 * Wraps an Action taking no arguments, a UIButton, or an object and two ints as a Boo ICallable,
 * and calls it through reflection with the arguments it receives.
 */
using System;
public partial class CallbackAdapter : Boo.Lang.ICallable
{
	private Delegate m_target;

	public CallbackAdapter(Action p_target)
	{
		m_target = p_target;
		m_function = callTarget;
	}

	public CallbackAdapter(Action<UIButton> p_target)
	{
		m_target = p_target;
		m_function = callTarget;
	}

	public CallbackAdapter(Action<object, int, int> p_target)
	{
		m_target = p_target;
		m_function = callTarget;
	}

	private object callTarget(object[] args)
	{
		// Arguments beyond the target's parameter count are dropped, and slots with no matching
		// argument stay null.
		int count = m_target.Method.GetParameters().Length;
		object[] passed = new object[count];
		for (int i = 0; i < count && args != null && i < args.Length; i++)
		{
			passed[i] = args[i];
		}
		return m_target.DynamicInvoke(passed);
	}
}
