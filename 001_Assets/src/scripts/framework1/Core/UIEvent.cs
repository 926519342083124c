/*
 * Plain event record holding a type string and the dispatcher it came from; UIEventDispatcher
 * passes the target to listeners.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UIEvent
{
	private string m_type;

	private UIEventDispatcher m_target;

	public UIEvent(string p_type, UIEventDispatcher p_target)
	{
		m_type = p_type;
		m_target = p_target;
	}

	public virtual string type
	{
		get
		{
			return m_type;
		}
	}

	public virtual UIEventDispatcher target
	{
		get
		{
			return m_target;
		}
	}
}
