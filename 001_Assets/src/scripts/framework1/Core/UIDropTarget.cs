/*
 * Container element that also holds one arbitrary data object, set with setData and read back with
 * getData; JSON loading is left to its base class.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UIDropTarget : UIContainer
{
	private object m_data;

	public UIDropTarget() : base(true)
	{
	}

	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
	}

	public virtual void setData(object value)
	{
		m_data = value;
	}

	public virtual object getData()
	{
		return m_data;
	}
}
