/*
 * One item added by a one-time offer, holding its id, its limit and whether it is unlimited, each
 * parsed from the text of its hashtable value; absent keys leave the field unchanged.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class OtoAddedItemVo
{
	private long m_itemId;
	private int m_limit;
	private bool m_unlimited;

	public virtual void deserialize(Hashtable p_item)
	{
		if (!RuntimeServices.EqualityOperator(null, p_item["itemId"]))
			m_itemId = long.Parse(p_item["itemId"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_item["limit"]))
			m_limit = int.Parse(p_item["limit"].ToString());
		// bool.Parse takes only true or false text, in any case; any other text throws.
		if (!RuntimeServices.EqualityOperator(null, p_item["unlimited"]))
			m_unlimited = bool.Parse(p_item["unlimited"].ToString());
	}

	public virtual long itemId { get { return m_itemId; } }
	public virtual int limit { get { return m_limit; } set { m_limit = value; } }
	public virtual bool unlimited { get { return m_unlimited; } }
}
