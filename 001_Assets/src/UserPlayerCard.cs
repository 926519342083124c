/*
 * Adds a per-user id to a player card, read from userCardId after the full player mapping. Here
 * the key is optional, so id and id2 stay 0 without it.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class UserPlayerCard : PlayerCard
{
	private int m_id = 0;

	public UserPlayerCard ()
	{
	}
	
	public override void assignVo (System.Collections.Hashtable p_cardVo)
	{
		base.assignVo(p_cardVo);
		
		if (!(null == p_cardVo["userCardId"]))
			m_id = (int) UnityBuiltins.parseInt(p_cardVo["userCardId"].ToString());
	}

	public override int id // readonly
	{
		get
		{
			return this.m_id;
		}
	}
	
	public virtual int id2 // readonly
	{
		get
		{
			return this.m_id;
		}
	}
}
