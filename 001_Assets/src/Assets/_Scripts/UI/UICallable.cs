/*
 * Adapts typed delegates to Boo's ICallable, so UI widgets can invoke panel methods through an
 * untyped argument array.
 */
using System;

// Wraps a method so it can be handed to the UI callbacks as a callable.
internal sealed class UICallable : Boo.Lang.ICallable
{
	readonly Func<object[], object> m_body;

	UICallable(Func<object[], object> p_body)
	{
		m_body = p_body;
	}

	public object Call(object[] p_args)
	{
		return m_body(p_args);
	}

	public static UICallable of(Action p_action)
	{
		return new UICallable(delegate(object[] p_args) { p_action(); return null; });
	}

	/// <summary>
	/// Each overload casts the arguments by position, so a call with fewer arguments or other types
	/// throws, and every wrapped action returns null.
	/// </summary>
	public static UICallable of<T>(Action<T> p_action)
	{
		return new UICallable(delegate(object[] p_args) { p_action((T)p_args[0]); return null; });
	}

	public static UICallable of<T1, T2>(Action<T1, T2> p_action)
	{
		return new UICallable(delegate(object[] p_args) { p_action((T1)p_args[0], (T2)p_args[1]); return null; });
	}

	public static UICallable of<T1, T2, T3>(Action<T1, T2, T3> p_action)
	{
		return new UICallable(delegate(object[] p_args) { p_action((T1)p_args[0], (T2)p_args[1], (T3)p_args[2]); return null; });
	}
}
