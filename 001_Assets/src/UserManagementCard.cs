/*
 * Adds a per-user id to a management card: after the base mapping, assignVo reads the required
 * userCardId key, and id and id2 both return it.
 */
using System;
using UnityScript.Lang;

[Serializable()]
public class UserManagementCard : ManagementCard
{
	private int m_id = 0;
	
	public UserManagementCard ()
	{
	}
	
	public override void assignVo (System.Collections.Hashtable p_cardVo)
	{
		base.assignVo(p_cardVo);
		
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
