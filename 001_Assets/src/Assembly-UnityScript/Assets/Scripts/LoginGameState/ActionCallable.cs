/// <summary>
/// Wraps an Action&lt;T&gt; as an ICallable, calling it with the first argument cast to T and
/// returning null.
/// </summary>
internal class ActionCallable<T> : Boo.Lang.ICallable {
private System.Action<T> m_action;

public ActionCallable(System.Action<T> p_action) {
m_action = p_action;
}

public object Call(object[] p_args) {
m_action((T)p_args[0]);
return null;
}
}
