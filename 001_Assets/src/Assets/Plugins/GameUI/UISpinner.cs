/*
 * A rotating container whose angle grows by the JSON rate, defaulting to 0, on every update; with
 * rate 2 it turns 120 degrees over 60 updates.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UISpinner : UIRotateContainer
{
	private float m_rate;

	public UISpinner ()
	{
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		
		m_rate = ((null == p_obj["rate"])? 0: UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["rate"].ToString()));
	}

	public override void update()
	{
		base.update();
		rotation = rotation + m_rate;
	}
}
