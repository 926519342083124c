/*
 * Wraps a delegate as a Boo callable: Call pads with nulls or truncates the argument array to the
 * delegate's parameter count, then invokes it dynamically.
 */
using System;

public sealed class CallableAdapter : Boo.Lang.ICallable
{
	private readonly Delegate m_handler;
	
	public CallableAdapter( Delegate p_handler )
	{
		m_handler = p_handler;
	}
	
	public object Call( object[] args )
	{
		int count = m_handler.Method.GetParameters().Length;
		object[] callArgs = new object[count];
		if( args != null ) System.Array.Copy( args, callArgs, Math.Min( count, args.Length ) );
		return m_handler.DynamicInvoke( callArgs );
	}
}
