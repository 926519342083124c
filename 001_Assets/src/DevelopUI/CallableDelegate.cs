/*
 * Wraps a delegate as an ICallable; Call forwards the argument array through DynamicInvoke.
 */
using System;

internal sealed class CallableDelegate : Boo.Lang.ICallable
{
	private readonly Delegate m_target;

	public CallableDelegate(Delegate p_target)
	{
		m_target = p_target;
	}

	public object Call(object[] args)
	{
		return m_target.DynamicInvoke(args);
	}
}
