/*
 * Loads the stadium model, registers itself as the root's court, and maps 2D court coordinates
 * onto the 3D court, whose origin is at its center.
 */
using System;
using UnityEngine;

[Serializable]
public class Court3D : Chunk3D {
	private GameObject m_stadium;
	[NonSerialized]
	public static int COURT_3D_WIDTH = 1070;
	[NonSerialized]
	public static int COURT_3D_HEIGHT = 566;

	//--------------------------
	public Court3D(Root3D p_root3D) : base(p_root3D) {
	}

	public override void load() {
		m_stadium = root3D.createFromResource("Prefabs/Stadium");
		m_stadium.transform.parent = root3D.transform;

		root3D.court3D = this;
	}
	public override void unload() {
		m_stadium.transform.parent = null;
		root3D.deleteObject(m_stadium);
		m_stadium = null;


		base.unload();
	}

	public virtual void convertTo3DPosition(Vector2D p_pos, Vector2D p_result) {
		// For example a point on the court's left edge maps to -535 and one at its midpoint maps
		// to 0, and the same scaling applies to y with 566.
		p_result.x = p_pos.x / Court.COURT_WIDTH * COURT_3D_WIDTH - 0.5f * COURT_3D_WIDTH;
		p_result.y = p_pos.y / Court.COURT_HEIGHT * COURT_3D_HEIGHT - 0.5f * COURT_3D_HEIGHT;
	}
}
