/*
 * Wraps a plain delegate as an ICallable so that service and popup code can invoke it with an
 * argument array and get null back.
 */
using System;
using Boo.Lang;

public class StringCallback : ICallable
{
	private readonly Action<string> m_handler;

	public StringCallback(Action<string> p_handler)
	{
		m_handler = p_handler;
	}

	public object Call(object[] p_args)
	{
		// Only the first argument is read, and a value that is not a string reaches the handler as
		// null through the as cast.
		m_handler(p_args[0] as string);
		return null;
	}
}

public class ActionCallback : ICallable
{
	private readonly Action m_handler;

	public ActionCallback(Action p_handler)
	{
		m_handler = p_handler;
	}

	public object Call(object[] p_args)
	{
		m_handler();
		return null;
	}
}
