/*
 * Extends gear handling for hair items: it loads a hairstyle mesh chosen by the player's style id
 * and tints it with the player's hair color. Any other item falls back to the gear behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class HairResponser : GearResponser {

	private int m_hairStyleId;
	private int m_hairColorId;
	//-------------------------
	public HairResponser(PlayerBody3D p_body3D) : base(p_body3D) {
		m_hairStyleId = -1;
		m_hairColorId = -1;
	}

	protected override bool changed(Bodyitem p_item) {
		if (null != p_item && Bodyitem.HAIR == p_item.type) {
			bool result = false;
			// A new style id rebuilds the mesh, while a new color alone re-equips with the
			// existing mesh and only recolors it.
			if (m_hairStyleId != m_body3D.player.vo.hairStyleId) {
				m_meshChanged = true;
				result = true;
			} else {
				m_meshChanged = false;
			}
			
			if (m_hairColorId != m_body3D.player.vo.hairColorId) {
				result = true;
			}
			return result;
		} else {
			return base.changed(p_item);
		}
	}
	protected override void equip() {
		if (Bodyitem.HAIR == m_item.type) {
			// Style 12 loads no mesh and sets no color.
			if (12 == m_body3D.player.vo.hairStyleId) {
				return;
			}

			if (m_meshChanged) {
				m_meshObject = m_body3D.root3D.createFromResource("Meshes/Player/Hair/HairStyle_"+m_body3D.player.vo.hairStyleId);
				m_meshObject.transform.parent = m_body3D.gameObject.transform;
				m_body3D.bindBones(m_meshObject);
			}

			// The hair color id indexes a table of hex strings, and the parsed color is written
			// into each renderer's _PrimaryColor property.
			Color color = ColorUtility.HexToRGB(ColorUtility.PLAYER_HAIR_COLOR[m_body3D.player.vo.hairColorId] as string);
			Component[] renderers = m_meshObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
			foreach(SkinnedMeshRenderer renderer in renderers) {
				Material mat = renderer.material;
				mat.SetColor("_PrimaryColor", color);
			}
		}else {
			base.equip();
		}
	}

	protected override void unload() {
		base.unload();
	}
}
