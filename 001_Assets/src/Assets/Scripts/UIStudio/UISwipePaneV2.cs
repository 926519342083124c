/*
 * Placeholder pane container whose JSON loading defers entirely to UIContainer.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class UISwipePaneV2 : UIContainer
{
	public UISwipePaneV2() : base(true)
	{
	}

	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
	}
}
