/*
 * Draws one drill circle on the 3D court and keeps it in step with its DrillCircle model on each
 * update. It shows or hides the ring, moves it to the model's court position, and switches to the
 * used material once the circle is complete. It also runs an expanding, fading pulse while the
 * circle has not started and is selectable. load reads root3D.court3D for later position updates,
 * so the court chunk is expected to have registered itself first, and load then registers this
 * circle with the root.
 */
using System;
using UnityEngine;

[Serializable]
public class Circle3D : Chunk3D {
	private DrillCircle m_model;
	private Court3D     m_court;

	private GameObject m_circle;
	private Material   m_matNotUsed;
	private Material   m_matUsed;

	private Vector2D m_cache;
	private Vector3  m_cache3D;

	private double m_pulseTimeOffset;
	private bool  m_pulseIsActive;
	private double m_lastPercent;
	private Material   m_matPulse;
	private GameObject m_pulse;
	
	//---------------------------
	public Circle3D(Root3D p_root3D, DrillCircle p_model) : base(p_root3D) {
		m_model = p_model;
		m_cache = new Vector2D();
		m_cache3D = new Vector3();
	}
	public override void load() {
		m_court = root3D.court3D;

		m_circle = root3D.createFromResource("Prefabs/MarkedCircle");
		m_circle.transform.parent = root3D.transform;
		m_matNotUsed = root3D.loadResource("Materials/CircleNotUsed") as Material;
		m_matUsed = root3D.loadResource("Materials/CircleUsed") as Material;

		m_pulse = root3D.createFromResource("Prefabs/MarkedCircle");
		m_pulse.transform.parent = root3D.transform;
		m_matPulse = root3D.loadResource("Materials/CirclePulse") as Material;
	
		// Replaces the prefab's own material on the pulse with the pulse material, whose alpha
		// updatePulse changes every frame.
		UnityEngine.Object.Destroy(m_pulse.renderer.material);
		m_pulse.renderer.material = m_matPulse;
		m_pulseIsActive = false;

		root3D.addCircle3D(this);
	}
	public override void unload() {
		root3D.unloadResource(m_matNotUsed);
		m_matNotUsed = null;

		root3D.unloadResource(m_matUsed);
		m_matUsed = null;

		m_matPulse = null;

		m_circle.transform.parent = null;
		root3D.deleteObject(m_circle);
		m_circle = null;

		m_pulse.transform.parent = null;
		root3D.deleteObject(m_pulse);
		m_pulse = null;

		m_model = null;
		m_cache = null;

		m_court = null;

		base.unload();
	}

	public virtual void update() {
		if (m_model != null) {
			updateVisibility();
			updatePosition();
			updateAction();
			updatePulse();
		}
	}
	/// <summary>
	/// Projects the last position set by updatePosition and flips y so the origin is the screen's
	/// top edge. The returned Vector2D is the shared cache, which the next updatePosition or call
	/// here overwrites.
	/// </summary>
	public virtual Vector2D getScreenLocation() {
		Camera cam = root3D.camera;
		Vector3 result = cam.WorldToScreenPoint(m_cache3D);
		m_cache.x = result.x;
		m_cache.y = cam.GetScreenHeight() - result.y;
		return m_cache;
	}

	public virtual DrillCircle model {
		get { return m_model; }
	}

	//-------------------------
	private void updateVisibility() {
		if (m_model.showCircle()) {
			m_circle.renderer.enabled = true;
		} else {
			m_circle.renderer.enabled = false;
			m_pulse.SetActive(false);
		}
	}
	private void updatePosition() {
		m_court.convertTo3DPosition(m_model.location, m_cache);
		m_cache3D.x = m_cache.x;
		// The circle sits at a fixed height of 0.1 above the court, while the pulse keeps its own
		// height.
		m_circle.transform.localPosition = new Vector3(m_cache3D.x, 0.1f, m_cache3D.z = m_cache.y);		

		m_pulse.transform.localPosition = new Vector3(m_cache3D.x = m_cache.x, m_pulse.transform.localPosition.y, m_cache3D.z = m_cache.y);
	}
	private void updatePulse() {
		const bool nothing = true;
		if (m_pulseIsActive) {
			// In each 1.5 second cycle t runs from 0 to about 1.57, so alpha rises from 0 toward
			// 1. Over that cycle the scale grows from 2.5 to about 7.5 while opacity fades from 1
			// toward 0.
			double t = (Time.time - m_pulseTimeOffset) % 1.5f;
			t *= 1.0461503f;
			double alpha = Mathf.Sin((float)t);
			double scaled = (alpha * 1.0f + 0.5f) * 5;
			m_pulse.transform.localScale = new Vector3((float)scaled, m_pulse.transform.localScale.y, (float)scaled);
			m_matPulse.color = new Color(m_matPulse.color.r, m_matPulse.color.g, m_matPulse.color.b, (float)(1 - alpha));

			// A drop in alpha means the cycle has wrapped. So once pulsing is no longer wanted,
			// the ring is hidden only after it finishes its current expansion.
			if (!shouldBePulsing() && m_lastPercent > alpha) {
				m_pulseIsActive = false;
				m_pulse.SetActive(false);
			}
			m_lastPercent = alpha;

		} else if (shouldBePulsing() == nothing) {
			m_pulseTimeOffset = Time.time;
			m_pulse.SetActive(true);
			m_pulseIsActive = true;
		}
	}
	private bool shouldBePulsing() {
		bool result = DrillCircle.CIRCLE_NOTSTART == m_model.state;
		if (result) {
			result = m_model.isSelectable();
		}
		return result;
	}

	private void updateAction() {
		if (m_model.showCircle()) {
			if (DrillCircle.CIRCLE_COMPLETE == m_model.state) {
				m_circle.renderer.material = m_matUsed;
			} else {
				m_circle.renderer.material = m_matNotUsed;
			}

		}
	}
}
