/*
 * Mouse event for UIEvent dispatch; CLICK holds the event type string that button clicks use.
 */
using System;

using UnityEngine;

using Boo.Lang.Runtime;

using Object = System.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIMouseEvent : UIEvent
{
	public UIMouseEvent(string p_type, UIEventDispatcher p_target) : base(p_type, p_target)
	{
	}
	
	[NonSerialized]
	static public string CLICK = "button.click";
}
