/*
 * Holds a single three-points flag, which starts false, behind a read-write property.
 */
using System;
using UnityEngine;

[Serializable]
public class Quadrant
{
	private bool m_threePoints;

	public Quadrant()
	{
		m_threePoints = false;
	}

	public virtual  bool  threePoints
	{
		get
		{
			return m_threePoints;
		}
		set
		{
			this.m_threePoints = value;
		}
	}
}
