/*
 * Adapts plain C# delegates to Boo's ICallable so service calls can invoke them. StringCallback
 * passes on the first argument's string form, or null when that argument is missing or null.
 * ActionCallback ignores its arguments. Both return null.
 */
using System;

public class StringCallback : Boo.Lang.ICallable
{
    private readonly Action<string> m_handler;

    public StringCallback(Action<string> p_handler)
    {
        m_handler = p_handler;
    }

    public object Call(object[] p_args)
    {
        string value = (null != p_args && p_args.Length > 0 && null != p_args[0]) ? p_args[0].ToString() : null;
        m_handler(value);
        return null;
    }
}

public class ActionCallback : Boo.Lang.ICallable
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
