/*
 * Shows a gear item on a player body by loading its mesh from the gear meshes folder, binding it
 * to the body's bones, and setting its texture on every skinned renderer. changed runs before the
 * base class calls unload and equip, and it records whether the mesh name differs. Swapping to an
 * item with the same mesh therefore keeps the mesh object and only reloads its texture.
 */
using System;
using UnityEngine;

// A body response manager for general items in the body.  In this case
// it's the gears (headband, sweat rag, shoes)
[Serializable]
public class GearResponser : Bodyresponser {
	// The currently loaded texture
	protected Texture2D m_gearTexture;
	protected PlayerBody3D m_body3D;
	protected bool m_meshChanged;

	// For cache
	protected GameObject m_meshObject;

	//-----------------------
	public GearResponser(PlayerBody3D p_body3D) : base() {
		m_meshChanged = true;
		m_body3D = p_body3D;
	}

	protected override bool changed(Bodyitem p_item) {
		// A null on either side counts as a mesh change, so through update the first item always
		// loads a mesh and a removal always deletes it.
		if (null != m_item && null != p_item && m_item.meshName == p_item.meshName) {
			m_meshChanged = false;
		} else {
			m_meshChanged = true;
		}
		return base.changed(p_item);
	}
	protected override void equip() {
		if (m_meshChanged) {
			m_meshObject = m_body3D.root3D.createFromResource("Meshes/Player/Gear/"+m_item.meshName);
			m_meshObject.transform.parent = m_body3D.gameObject.transform;
			m_body3D.bindBones(m_meshObject);
		}

		Component[] renderers = m_meshObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		foreach(SkinnedMeshRenderer renderer in renderers) {
			renderer.material.mainTexture = gearTexture(m_item);
		}

	}

	protected override void unload() {
		if (m_meshChanged) {
			if (m_meshObject) {
				m_meshObject.transform.parent = null;
				m_body3D.root3D.deleteObject(m_meshObject);
				m_meshObject = null;
			}
		}
	}

	//----------------------------
	private Texture2D gearTexture(Bodyitem p_item) {
		Texture2D result;
		result = (m_body3D.root3D.loadResource("Textures/Gear/"+p_item.textureName) as Texture2D);
		m_gearTexture = result;
		return result;
	}
}
