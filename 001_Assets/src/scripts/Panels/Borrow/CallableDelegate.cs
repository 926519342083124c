/// <summary>
/// Wraps a .NET delegate as a Boo ICallable; Call trims or null-pads the argument array to match
/// the delegate's parameter count, then invokes it.
/// </summary>
public class CallableDelegate : Boo.Lang.ICallable
{
	private readonly System.Delegate m_delegate;

	public CallableDelegate( System.Delegate p_delegate )
	{
		m_delegate = p_delegate;
	}

	public object Call( object[] args )
	{
		int l_count = m_delegate.Method.GetParameters().Length;
		object[] l_args = new object[ l_count ];

		if ( args != null )
			System.Array.Copy( args, l_args, System.Math.Min( l_count, args.Length ) );

		return m_delegate.DynamicInvoke( l_args );
	}
}
