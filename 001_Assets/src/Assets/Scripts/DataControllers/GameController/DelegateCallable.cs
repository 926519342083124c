/*
 * Wraps a delegate as a Boo ICallable; Call passes its argument array to DynamicInvoke and returns
 * the result.
 */
using System;

internal class DelegateCallable : Boo.Lang.ICallable
{
	private readonly Delegate m_target;

	public DelegateCallable(Delegate p_target)
	{
		m_target = p_target;
	}

	public object Call(object[] p_args)
	{
		return m_target.DynamicInvoke(p_args);
	}
}
