/*
 * Holds a player's profile, looks, gear, team and two sets of skill values. copyToClientData
 * copies the nine base skills one to one into their c_ counterparts. After the copy, changing a c_
 * value leaves the base value untouched.
 */
using System;
[System.Serializable()]
public class PlayerVo
{
    public string playerName;
    public int level;
    public int tier;
    public int teamNumber;
    public int expertPosition;
    public int teamPosition;
    public int primaryColorId;
    public int secondaryColorId;
    public int skinId;
    public int facialId;
    public int hairStyleId;
    public int hairColorId;
    public int rating;
    public int currentFatigue;
    /// <summary>
    /// Starts at 1 rather than 0.
    /// </summary>
    public float probFactor = 1f;
    public BaseTeamVo c_team;
    public GearVo headGear;
    public GearVo armGear;
    public GearVo feetGear;

    public int dunk, shoot2Point, shoot3Point, block, steal, rebound, awareness, speed, handling;
    // the skills the match plays with (PlayerAttributes reads these)
    public int c_dunk, c_shoot2Point, c_shoot3Point, c_block, c_steal, c_rebound, c_awareness, c_speed, c_handling;

    public virtual void copyToClientData()
    {
        // Must run after the base skills are set; until then the c_ fields stay 0.
        c_dunk = dunk;
        c_shoot2Point = shoot2Point;
        c_shoot3Point = shoot3Point;
        c_block = block;
        c_steal = steal;
        c_rebound = rebound;
        c_awareness = awareness;
        c_speed = speed;
        c_handling = handling;
    }
}
