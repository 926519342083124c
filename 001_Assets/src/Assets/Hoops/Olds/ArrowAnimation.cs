/*
 * Animates the x scale of the object's transform as a triangle wave with a period of speed
 * seconds. It falls linearly from scaleX to scaleX*minScale and back. OnDestroy puts scaleX back.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class ArrowAnimation : MonoBehaviour
{
	public float speed;
	public float minScale;
	public float timer;
	float scaleX;

	public ArrowAnimation()
	{
		speed = 1.2f;
		minScale = 0.5f;
		scaleX = 2.5f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		timer += Time.deltaTime;
		float v_mod;
		v_mod = (float)(timer % speed);
		if (v_mod < speed / 2)
		{
			float v_value;
			Vector3 v_scale;
			// First half of the period, falling from scaleX toward scaleX*minScale. With the
			// defaults at v_mod 0.3: 2.5*((2/1.2)*(-0.5)*0.3+1) = 1.875, and at 0.6 it reaches
			// 1.25.
			v_value = scaleX * (((2 / speed) * (minScale - 1)) * v_mod + 1);
			v_scale = transform.localScale;
			v_scale.x = v_value;
			transform.localScale = v_scale;
		}
		else
		{
			// Second half: v_mod is rebased to zero so the same linear form rises from
			// scaleX*minScale back to scaleX by the end of the period.
			v_mod -= speed / 2;
			float v_value;
			Vector3 v_scale;
			v_value = scaleX * (((2 / speed) * (1 - minScale)) * v_mod + minScale);
			v_scale = transform.localScale;
			v_scale.x = v_value;
			transform.localScale = v_scale;
		}
	}

	public virtual void OnDestroy()
	{
		Vector3 v_scale;
		v_scale = transform.localScale;
		v_scale.x = scaleX;
		transform.localScale = v_scale;
	}

	public virtual void Main()
	{
	}
}
