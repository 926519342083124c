/*
 * Reads a one-time offer from a decoded hashtable: its id, its expiration converted from a long by
 * TimeUtil, the added items, each parsed into an OtoAddedItemVo, and the removed item ids as an
 * int array. Keys that are absent or null keep the earlier value, except the added list, which is
 * rebuilt on every call.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class OneTimeOfferVo
{
	private long m_otoId;
	private DateTime m_expiration;
	private Array m_addedItemList = new Array();
	private int[] m_rmItemList = new int[0];

	public virtual void deserialize(Hashtable p_oto)
	{
		if (!RuntimeServices.EqualityOperator(null, p_oto["otoId"]))
			m_otoId = long.Parse(p_oto["otoId"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_oto["expiration"]))
			m_expiration = TimeUtil.convertLong2DateTime(Convert.ToInt64(p_oto["expiration"]));
		// Cleared on every call so that a second deserialize doesn't append to the items of the
		// first.
		m_addedItemList = new Array();
		if (!RuntimeServices.EqualityOperator(null, p_oto["addedItemList"]))
		{
			foreach (object item in p_oto["addedItemList"] as ArrayList)
			{
				OtoAddedItemVo vo = new OtoAddedItemVo();
				vo.deserialize(item as Hashtable);
				m_addedItemList.push(vo);
			}
		}
		if (!RuntimeServices.EqualityOperator(null, p_oto["rmItemList"]))
		{
			ArrayList removed = p_oto["rmItemList"] as ArrayList;
			m_rmItemList = new int[removed.Count];
			for (int i = 0; i < removed.Count; i++)
				m_rmItemList[i] = Convert.ToInt32(removed[i]);
		}
	}

	public virtual long otoId { get { return m_otoId; } }
	public virtual DateTime expiration { get { return m_expiration; } }
	public virtual Array addedItemList { get { return m_addedItemList; } }
	public virtual int[] rmItemList { get { return m_rmItemList; } }
}
