/*
 * Image whose reported alpha is its base alpha times a multiplier (default 1); base 0.8 with multi
 * 0.5 reads 0.4.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MultiAlphaImage : UIImage
{
	private float m_multi;

	public override float alpha => base.alpha * m_multi;

	public virtual object multi
	{
		set
		{
			m_multi = RuntimeServices.UnboxSingle(value);
		}
	}

	public MultiAlphaImage(string p_path) : base(p_path)
	{
		m_multi = 1f;
	}
}
