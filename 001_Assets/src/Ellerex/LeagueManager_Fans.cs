/*
 * Tracks a team's current fan count against a cap, plus the count from the last league. assignVo
 * loads current and max from a server Hashtable; the currFans setter clamps writes to the cap.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class Fans
{
    public Fans(): base()
    {
        m_lastLeagueFans = 0;
    }

    public virtual  void assignVo(Hashtable p_fansVo)
    {
        // assignVo writes m_currFans directly, so a server value above maxFans is stored without
        // the clamp the property applies.
        if (!RuntimeServices.EqualityOperator(null, p_fansVo["currFans"]))
            this.m_currFans = UnityBuiltins.parseInt(Convert.ToString(p_fansVo["currFans"]));
        if (!RuntimeServices.EqualityOperator(null, p_fansVo["maxFans"]))
            this.m_maxFans = UnityBuiltins.parseInt(Convert.ToString(p_fansVo["maxFans"]));
    }

    public virtual  int currFans
    {
        get { return this.m_currFans; }
        // Clamps to the cap: with maxFans 500, setting 650 stores 500 while 300 stays 300.
        set { this.m_currFans = (value <= this.m_maxFans) ? value : this.m_maxFans; }
    }

    public virtual  int maxFans
    {
        get { return this.m_maxFans; }
        set { this.m_maxFans = value; }
    }

    public virtual  int lastLeagueFans
    {
        get { return m_lastLeagueFans; }
        set { this.m_lastLeagueFans = RuntimeServices.UnboxInt32(value); }
    }

    private int m_currFans = 0;
    private int m_maxFans;
    private int m_lastLeagueFans;
}
