/*
 * Holds one shop entry decoded from a server Hashtable: identifiers, pack data, price, unlock
 * rules and display flags. deserialize copies each known key into a public field of matching type,
 * so a caller builds an instance and then passes it the decoded hash.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class StoreItemVo
{
    public StoreItemVo(): base()
    {
    }

    public virtual  void deserialize(Hashtable p_hash)
    {
        // The key names are local strings, so they exist only inside deserialize; the later keys
        // are written inline.
        string STORE_ITEM_ID = "storeItemId";
        string PACK_VO = "packVo";
        string CURR_TYPE = "currencyType";
        string COST = "cost";
        string ORG_COST = "orgCost";
        // Each field is assigned only when its key is present and not null, so missing keys keep
        // the field's current value (zero, null or false on a new instance).
        if (!RuntimeServices.EqualityOperator(null, p_hash[STORE_ITEM_ID]))
            this.storeItemId = long.Parse(Convert.ToString(p_hash[STORE_ITEM_ID]));
        if (!RuntimeServices.EqualityOperator(null, p_hash[PACK_VO]))
            this.packVo = p_hash[PACK_VO] as Hashtable;
        if (!RuntimeServices.EqualityOperator(null, p_hash[CURR_TYPE]))
            this.currencyType = UnityBuiltins.parseInt(Convert.ToString(p_hash[CURR_TYPE]));
        if (!RuntimeServices.EqualityOperator(null, p_hash[COST]))
        {
            // Prices are parsed from text as floats, so "4.99" or 4.99 both give 4.99f.
            float temp = UnityBuiltins.parseFloat(Convert.ToString(p_hash[COST]));
            this.cost = temp;
        }
        if (!RuntimeServices.EqualityOperator(null, p_hash[ORG_COST]))
        {
            float temp2 = UnityBuiltins.parseFloat(Convert.ToString(p_hash[ORG_COST]));
            this.orgCost = temp2;
        }
        if (!RuntimeServices.EqualityOperator(null, p_hash["unlockLevel"]))
            this.unlockLevel = UnityBuiltins.parseInt(Convert.ToString(p_hash["unlockLevel"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["unlockCash"]))
        {
            float temp3 = UnityBuiltins.parseFloat(Convert.ToString(p_hash["unlockCash"]));
            this.unlockCash = temp3;
        }
        if (!RuntimeServices.EqualityOperator(null, p_hash["hidden"]))
            this.hidden = UnityBuiltins.parseInt(Convert.ToString(p_hash["hidden"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["hot"]))
            this.hot = UnityBuiltins.parseInt(Convert.ToString(p_hash["hot"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["unlockOptionId"]))
            this.unlockOptionId = long.Parse(Convert.ToString(p_hash["unlockOptionId"]));
        if (!RuntimeServices.EqualityOperator(null, p_hash["oneFree"]))
            this.oneFree = System.Convert.ToBoolean(Convert.ToString(p_hash["oneFree"]));
    }

    public long storeItemId;
    public Hashtable packVo;
    public int currencyType;
    public float cost;
    public float orgCost;
    public int unlockLevel;
    public float unlockCash;
    public int hidden;
    public int hot;
    public long unlockOptionId;
    public bool oneFree;
    public OneTimeOfferVo oto;
}
