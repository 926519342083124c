/*
 * Wraps a handler that takes one string as an ICallable. The handler gets the first argument as a
 * string, or null when there are no arguments or that argument is not a string.
 */
using Boo.Lang;

public class StringCallable : ICallable
{
	public delegate void StringHandler(string p_value);

	private readonly StringHandler m_handler;

	public StringCallable(StringHandler p_handler)
	{
		m_handler = p_handler;
	}

	public object Call(object[] args)
	{
		string value = (args != null && args.Length > 0) ? args[0] as string : null;
		m_handler(value);
		return null;
	}
}
