using System;
using System.Collections;
using Boo.Lang.Runtime;

// The server's answer to "may this item be bought": status is a CheckBuyItemStatus (1: canBuy).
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
