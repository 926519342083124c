/*
 * Decodes a user's ranking and country code from a server Hashtable, setting each field only when
 * its key is present and not null.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class UserRankingVo
{
    public UserRankingVo(): base()
    {
    }

    public virtual  void deserialize(Hashtable p_hash)
    {
        if (!RuntimeServices.EqualityOperator(null, p_hash["ranking"]))
            this.ranking = UnityBuiltins.parseInt(Convert.ToString(p_hash["ranking"]));
        // The country code is kept as the text form of the value with no parsing.
        if (!RuntimeServices.EqualityOperator(null, p_hash["countryCode"]))
            this.countryCode = Convert.ToString(p_hash["countryCode"]);
    }

    public int ranking;
    public string countryCode;
}
