/*
 * A window that draws its children scaled by m_scale and rotated by m_rotation around its own
 * centre. render pushes the transforms onto GUI.matrix, draws the base window and then restores
 * the previous matrix. fromJSON reads rotation and scale after the base window has been parsed.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UIRotateContainer : UIWindow
{
	protected Vector2 m_vector;
	
	private Vector2 m_scaleVector;
	
	public UIRotateContainer ()
	{
		m_vector = Vector2.zero;
		m_scaleVector = Vector2.one;
	}
	
	public override void render()
	{
		// Saved so the transforms affect only this window's contents; restoring it keeps later GUI
		// draws untransformed.
		var currMatrix = GUI.matrix;
		
		m_scaleVector.x = m_scale;
		m_scaleVector.y = m_scale;
		
		m_vector.x = rect.x + rect.width * 0.5f;
		m_vector.y = rect.y + rect.height * 0.5f;
		if (m_scale != 1)
			GUIUtility.ScaleAroundPivot(m_scaleVector, m_vector);
		// Only positive angles are applied; a zero or negative rotation leaves the matrix
		// unrotated.
		if (m_rotation > 0)
			GUIUtility.RotateAroundPivot(m_rotation, m_vector);
		
		base.render();
		
		GUI.matrix = currMatrix;
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		if (null != p_obj["rotation"]) m_rotation = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["rotation"].ToString());
		System.Single scale = 1.0f;
		if (null != p_obj["scale"]) scale = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["scale"].ToString());
        // scale defaults to 1 when the key is absent, replacing any value the base parse set.
        m_scale = scale;	
	}

	public override float scale {
        set
		{
			m_scale = value;
		}
	}

	public virtual Vector2 scaleVector {
        get
		{
			// render overwrites both components from m_scale on every call, so a value set here
			// lasts only until the next render.
			return m_scaleVector;
		}
        set
		{
			m_scaleVector = value;
		}
	}
}
