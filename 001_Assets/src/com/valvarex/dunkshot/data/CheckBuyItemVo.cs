/*
 * Holds the status code of a purchase check, read from a decoded hashtable; an absent or null
 * status leaves it 0.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class CheckBuyItemVo
{
	private int m_status;

	public virtual void deserialize(Hashtable p_vo)
	{
		if (!RuntimeServices.EqualityOperator(null, p_vo["status"]))
			m_status = int.Parse(p_vo["status"].ToString());
	}

	public virtual int status { get { return m_status; } }
}
