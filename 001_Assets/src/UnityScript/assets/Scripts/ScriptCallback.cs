/*
 * Wraps a delegate of one of three shapes as an ICallable, and Call hands the argument array to
 * it. The UIButton form receives the first argument as a UIButton, or null when it is absent or is
 * not a button.
 */
using System;
using Boo.Lang;

public sealed class ScriptCallback : ICallable {
    private readonly Func<object[], object> m_function;

    public ScriptCallback(Func<object[], object> p_function) {
        m_function = p_function;
    }

    public ScriptCallback(Action p_action) : this(p_args => { p_action(); return null; }) {
    }

    public ScriptCallback(Action<UIButton> p_action) : this(p_args => { p_action(p_args != null && p_args.Length > 0 ? p_args[0] as UIButton : null); return null; }) {
    }

    public object Call(object[] p_args) {
        return m_function(p_args);
    }
}
