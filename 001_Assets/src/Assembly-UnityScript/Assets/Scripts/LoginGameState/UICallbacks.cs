using System;

public class Callback0 : ActionCallback
{
	public Callback0(Action p_action) : base(p_action)
	{
	}
}

public class BasePopupCallback : ActionCallback
{
	public BasePopupCallback(Action p_action) : base(p_action)
	{
	}
}

// A method taking the clicked button.
internal class Callback1 : ActionCallable<UIButton>
{
	public Callback1(Action<UIButton> p_action) : base(p_action)
	{
	}
}

internal class ButtonCallback : ActionCallable<UIButton>
{
	public ButtonCallback(Action<UIButton> p_action) : base(p_action)
	{
	}
}

internal class AbstractClickCallback : ActionCallable<UIButton>
{
	public AbstractClickCallback(Action<UIButton> p_action) : base(p_action)
	{
	}

	public static explicit operator AbstractClickCallback(Action<UIButton> p_action)
	{
		return new AbstractClickCallback(p_action);
	}
}

// A method taking the server's answer.
public class Callback2 : StringCallback
{
	public Callback2(Action<string> p_handler) : base(p_handler)
	{
	}
}

internal class Call<T> : ActionCallable<T>
{
	public Call(Action<T> p_action) : base(p_action)
	{
	}
}

// A list's draw method: (data, set, index).
internal class ListDrawCallback : DelegateCallable
{
	public ListDrawCallback(Action<object, int, int> p_draw) : base(p_draw)
	{
	}
}

// A tab widget's click method: returns what the tab's handler returns.
internal class TabClickCallback : DelegateCallable
{
	public TabClickCallback(Func<UIButton, object> p_click) : base(p_click)
	{
	}
}
