/*
 * Keeps listener lists keyed by event type string. addEventListener creates a list on first use
 * and appends to it, so a listener added twice is called twice. dispatchEvent calls each listener
 * for the event's type in the order it was added, passing the event's target rather than the event
 * itself.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIEventDispatcher 
{

	private Hashtable m_eventMap;

	public UIEventDispatcher()
	{
		m_eventMap = new Hashtable();
	}

	public virtual void addEventListener(string p_type, ICallable p_listener)
	{
		if (RuntimeServices.EqualityOperator(null, m_eventMap[p_type]))
		{
			m_eventMap[p_type] = new Array();
		}

		Array array = (Array)m_eventMap[p_type];
		array.Push(p_listener);
	}

	public virtual void removeEventListener(string p_type, ICallable p_listener)
	{
		// It does nothing when no listener was ever added for that type.
		Array array = m_eventMap[p_type] as Array;
		if (array != null)
		{
			array.Remove(p_listener);
		}
	}

	public virtual void dispatchEvent(UIEvent p_event)
	{
		Array array = (Array)m_eventMap[p_event.type];
		// Listeners are copied into a builtin array, and the loop runs over that array rather than
		// the stored list.
		object[] listeners = (array != null) ? (object[])array.ToBuiltin(typeof(object)) : null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(listeners);
		while (enumerator.MoveNext())
		{
			ICallable callable = (ICallable)enumerator.Current;
			callable.Call(new object[1] { p_event.target });
			UnityRuntimeServices.Update(enumerator, callable);
		}
	}

	public virtual void removeAllListeners()
	{
		m_eventMap.Clear();
	}
}
