/*
 * Records a user's purchase limit for one pack, decoded from a server Hashtable by deserialize,
 * which fills the four counters when their keys are present and not null.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class UserLimitItemRecordVo
{
    public UserLimitItemRecordVo(): base()
    {
    }

    public virtual  void deserialize(Hashtable p_hash)
    {
        // packId is stored as a long but parsed through parseInt, so it goes through the int
        // parser first; absent keys leave fields unchanged.
        if (!RuntimeServices.EqualityOperator(null, p_hash["packId"]))
            this.packId = UnityBuiltins.parseInt(Convert.ToString(p_hash["packId"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["limit"]))
            this.limit = UnityBuiltins.parseInt(Convert.ToString(p_hash["limit"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["bought"]))
            this.bought = UnityBuiltins.parseInt(Convert.ToString(p_hash["bought"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["canBuy"]))
            this.canBuy = UnityBuiltins.parseInt(Convert.ToString(p_hash["canBuy"]));
    }

    public long packId;
    public int limit;
    public int bought;
    public int canBuy;
}
