/*
 * Decodes a reward bundle from a server Hashtable: currencies, items, experience, card lists, a
 * cooldown-reset flag and one-time offers. Scalars are parsed from their text form; card lists are
 * kept as raw arrays, while offers are each built into an OneTimeOfferVo. Keys that are absent or
 * null leave the matching field unchanged.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class RewardVo
{
    public virtual  void deserialize(Hashtable p_obj)
    {
        if (!RuntimeServices.EqualityOperator(null, p_obj["coin"]))
            this.coin = UnityBuiltins.parseInt(Convert.ToString(p_obj["coin"]));
        if (!RuntimeServices.EqualityOperator(null, p_obj["cash"]))
            this.cash = UnityBuiltins.parseInt(Convert.ToString(p_obj["cash"]));
        if (!RuntimeServices.EqualityOperator(null, p_obj["clockResetItem"]))
            this.clockResetItem = UnityBuiltins.parseInt(Convert.ToString(p_obj["clockResetItem"]));
        if (!RuntimeServices.EqualityOperator(null, p_obj["playerExp"]))
            this.playerExp = UnityBuiltins.parseInt(Convert.ToString(p_obj["playerExp"]));
        // The ArrayList is copied to an object array and wrapped as a UnityScript Array; its
        // elements stay undecoded.
        if (!RuntimeServices.EqualityOperator(null, p_obj["playerCardVos"]))
            this.playerCardVos = (UnityScript.Lang.Array)(System.Array)((p_obj["playerCardVos"] as ArrayList).ToArray());
        if (!RuntimeServices.EqualityOperator(null, p_obj["gearCardVos"]))
            this.gearCardVos = (UnityScript.Lang.Array)(System.Array)((p_obj["gearCardVos"] as ArrayList).ToArray());
        // System.Convert.ToBoolean accepts only "True" or "False" text and throws FormatException
        // otherwise.
        if (!RuntimeServices.EqualityOperator(null, p_obj["resetMatchCD"]))
            this.resetMatchCD = System.Convert.ToBoolean(Convert.ToString(p_obj["resetMatchCD"]));
        if (!RuntimeServices.EqualityOperator(null, p_obj["boost"]))
            this.boost = UnityBuiltins.parseInt(Convert.ToString(p_obj["boost"]));
        if (!RuntimeServices.EqualityOperator(null, p_obj["oneTimeOfferVos"]))
        {
            // Clearing first makes a repeated deserialize replace the offer list instead of
            // appending to it.
            if (!RuntimeServices.EqualityOperator(null, oneTimeOffers))
                oneTimeOffers.Clear();
            UnityScript.Lang.Array temp = (UnityScript.Lang.Array)(System.Array)((p_obj["oneTimeOfferVos"] as ArrayList).ToArray());
            for (int i = 0; i < temp.length; i++)
            {
                // Each offer entry is expected to be a Hashtable; it is decoded into a fresh
                // OneTimeOfferVo and pushed in server order.
                Hashtable hash = temp[i] as Hashtable;
                OneTimeOfferVo vo = new OneTimeOfferVo();
                vo.deserialize(hash);
                this.oneTimeOffers.push(vo);
            }
        }
    }
    public int boost = 0;
    public UnityScript.Lang.Array oneTimeOffers = new UnityScript.Lang.Array();
    public bool resetMatchCD;
    public int coin;
    public int cash;
    public int clockResetItem;
    public UnityScript.Lang.Array playerCardVos;
    public UnityScript.Lang.Array gearCardVos;
    public int playerExp;
}
