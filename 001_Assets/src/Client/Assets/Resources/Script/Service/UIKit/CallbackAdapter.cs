/*
 * Wraps a Func delegate as a Boo ICallable; Call passes the argument array straight to it and
 * returns its result.
 */
using System;

public partial class CallbackAdapter : Boo.Lang.ICallable
{
	private readonly Func<object[], object> m_function;
	
	public CallbackAdapter( Func<object[], object> p_function )
	{
		m_function = p_function;
	}
	
	public object Call( object[] p_args )
	{
		return m_function( p_args );
	}
}
