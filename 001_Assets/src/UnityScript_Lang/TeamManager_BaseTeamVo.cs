/*
 * Holds a team's summary values and its player cards. parsePlayers replaces players with a fresh
 * array holding one UserPlayerCard per entry, each filled by assignVo from that entry's table.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[System.Serializable()]
public class BaseTeamVo
{
    public string teamName;
    public int logoId;
    public int jerseyId;
    public int primaryColorId;
    public int secondaryColorId;
    public int tacticOffenseId;
    public int tacticDefenseId;
    public int rating;
    public int level;
    public int remChslots;
    public int maxChSlots;
    public int standing;
    public int win;
    public int loss;
    public Array players = new Array();

    public virtual void parsePlayers(ArrayList p_players)
    {
        // A new array, so earlier cards are dropped rather than appended to.
        players = new Array();
        foreach (object p in p_players)
        {
            PlayerCard card = new UserPlayerCard();
            // An entry that is not a Hashtable reaches assignVo as null through the as cast.
            card.assignVo(p as Hashtable);
            players.push(card);
        }
    }
}
