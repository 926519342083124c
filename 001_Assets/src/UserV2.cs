/*
 * Extends User with the signed-in player's profile, parsed from a server hashtable: VIP level,
 * honor, PvP group, team appearance and progress, wallet, energy and optional flags. assignVo
 * rebuilds teamVo and the wallet on each call and passes the energy sub-table to parseEnergy. It
 * then copies team level and experience into the inherited level and exp. Optional keys are
 * skipped when null, while a missing required key throws. Assistant, fans and club are created
 * empty in the constructor; assignVo fills only fans, in place from fansVo.
 */
using System.Collections;

[System.Serializable]
public class UserV2 : User
{
    private int m_vipLv;
    private int m_honor;
    private int m_canPurchaseEnergy;
    private int m_energyPrice;
    private int m_recoverEnergy;
    private Assistant m_assistant;
    private string m_revision;
    private string m_revengeMatchId;
    private UnityScript.Lang.Array m_messages;
    private MyGroup m_myGroup;
    /// <summary>
    /// Combined PvP index that getPvpGroup and getPvpGroupLvl split into groups of three levels
    /// each.
    /// </summary>
    private int m_pvpGroup;
    private ClubVo m_club;
    private bool m_hasInClub;
    private System.Collections.Hashtable m_personalInfo;
    private Fans m_fans;
    private BaseLeagueInfoVo m_currentLeague;
    private string m_startMatchState;
    private int m_wish;
    private int m_speaker;
    private int m_speakCostDiamond;

    /// <summary>
    /// These four public fields change only when their optional keys are present in the assignVo
    /// payload.
    /// </summary>
    public int fteProgress = 0;
    public bool checkUpdateTeamVipLevel = false;
    public int updateTeamVipLevel;
    public int updateTeamDiamond;

    public UserV2()
    {
        m_personalInfo = new System.Collections.Hashtable();
        m_assistant = new Assistant();
        m_fans = new Fans();
        m_club = new ClubVo();
        m_hasInClub = false;
    }
    
    /// <summary>
    /// Requires userId, firstLogin, vipLv, honor, pvpGroup, boosts, revision and energyVo, plus a
    /// teamVo with logoId, jerseyId, both colour ids, teamName, rating, level and currExp. Each
    /// required value is read through ToString, so a missing key throws.
    /// </summary>
    public override void assignVo(System.Collections.Hashtable p_userVo)
    {
        m_userId = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["userId"]).ToString());
        if (null != p_userVo["thumbnailUrl"])
        {
            m_socialThumbnailUrl = ((string)p_userVo["thumbnailUrl"]);
        }
        
        // A fresh BaseTeamVo2 replaces the previous team on every call, so team fields not read
        // below keep the type's defaults.
        m_teamVo = new BaseTeamVo2();
        m_isFirstLogin = bool.Parse((p_userVo["firstLogin"]).ToString());

        UnityEngine.Debug.Log(" === UserId: " + m_userId + " isFirstLogin: " + m_isFirstLogin + " === ");

        m_vipLv = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["vipLv"]).ToString());

        m_honor = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["honor"]).ToString());
        m_pvpGroup = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["pvpGroup"]).ToString());
        m_boosts = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["boosts"]).ToString());
        System.Collections.Hashtable tmp = p_userVo["teamVo"] as System.Collections.Hashtable;
        m_teamVo.logoId = UnityScript.Lang.UnityBuiltins.parseInt((tmp["logoId"]).ToString());
        m_teamVo.jerseyId = UnityScript.Lang.UnityBuiltins.parseInt((tmp["jerseyId"]).ToString());
        m_teamVo.primaryColorId = UnityScript.Lang.UnityBuiltins.parseInt((tmp["primaryColorId"]).ToString());
        m_teamVo.secondaryColorId = UnityScript.Lang.UnityBuiltins.parseInt((tmp["secondaryColorId"]).ToString());
        m_teamVo.teamName = tmp["teamName"].ToString();
        m_teamVo.rating = UnityScript.Lang.UnityBuiltins.parseInt((tmp["rating"]).ToString());

        m_teamVo.level = UnityScript.Lang.UnityBuiltins.parseInt((tmp["level"]).ToString());
        m_teamVo.currExp = UnityScript.Lang.UnityBuiltins.parseInt((tmp["currExp"]).ToString());
        // Tactics are not in the payload; both are reset to fixed defaults on each call.
        m_teamVo.tacticOffenseId = E_TacticOffenseType.E_TACTIC_OFFENSE_STANDARD;
        m_teamVo.tacticDefenseId = E_TacticDefenseType.E_TACTIC_DEFENSE_LOW_PRESS;
        m_wallet = new Wallet();
        // The wallet receives the whole user table, so coin, diamond and the optional maxCoins are
        // read from its top level, not from a nested object.
        m_wallet.assignVo(p_userVo);
        // The direct cast throws if energyVo is not a Hashtable, and parseEnergy indexes it, so a
        // null value also fails.
        parseEnergy((System.Collections.Hashtable)p_userVo["energyVo"]);

        // level and exp mirror the team values parsed above, so these lines must follow the teamVo
        // reads.
        level = m_teamVo.level;

        m_exp = m_teamVo.currExp;

        if (!(p_userVo["storageCount"] == null))
        {
            m_storageCount = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["storageCount"]).ToString());
        }

        if (!(p_userVo["maxStorage"] == null))
        {
            m_maxStorage = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["maxStorage"]).ToString());
        }

        if (!(p_userVo["deckSpace"] == null))
        {
            m_deck.size = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["deckSpace"]).ToString());
        }

        // revision is required: a missing key makes ToString throw. This is the only place that
        // sets it, because the property has no setter.
        m_revision = p_userVo["revision"].ToString();

        if (!(p_userVo["blessing"] == null))
        {
            m_wish = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["blessing"]).ToString());
        }

        if (!(p_userVo["joinClub"] == null))
        {
            m_hasInClub = bool.Parse(p_userVo["joinClub"].ToString());
        }

        if (null != p_userVo["fansVo"])
        {
            m_fans.assignVo(p_userVo["fansVo"] as System.Collections.Hashtable);
        }
            
        if (null != p_userVo["fteprogress"])
        {
            fteProgress = UnityScript.Lang.UnityBuiltins.parseInt((p_userVo["fteprogress"]).ToString());
        }

        if (null != p_userVo["checkUpdateTeamVipLevel"])
        {
            checkUpdateTeamVipLevel = bool.Parse(p_userVo["checkUpdateTeamVipLevel"].ToString());
        }

        if (null != p_userVo["updateTeamVipLevel"])
        {
            updateTeamVipLevel = int.Parse(p_userVo["updateTeamVipLevel"].ToString());
        }

        if (null != p_userVo["updateTeamDiamond"])
        {
            updateTeamDiamond = int.Parse(p_userVo["updateTeamDiamond"].ToString());
        }

        // A non-blank gpUserName marks the user as not a guest and sets the social name. A blank
        // or missing name leaves both unchanged.
        if (null != p_userVo["gpUserName"])
        {
            string gpName = p_userVo["gpUserName"].ToString();

            if (gpName.Trim() != string.Empty)
            {
                isGuest = false;
                socialName = gpName;
            }
        }

    }

    /// <summary>
    /// Applies only the keys present, and the order matters. energy overrides remEnergy when both
    /// exist. totalEnergy is compared with max energy after any maxEnergy in the same payload is
    /// applied. If they differ, current energy is also set to totalEnergy: max 50 with totalEnergy
    /// 60 gives current 60 and max 60, while totalEnergy 50 leaves current unchanged.
    /// </summary>
    public override void parseEnergy(System.Collections.Hashtable p_energyVo)
    {
        if (p_energyVo["remEnergy"] != null)
            m_currEnergy = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["remEnergy"]).ToString());
       
        if (p_energyVo["energy"] != null)
            m_currEnergy = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["energy"]).ToString());
        if (p_energyVo["maxEnergy"] != null)
            m_maxEnergy = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["maxEnergy"]).ToString());
        if (p_energyVo["totalEnergy"] != null)
        {
            int totalEnergy;
            totalEnergy = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["totalEnergy"]).ToString());
            if (totalEnergy != m_maxEnergy)
            {
                m_currEnergy = totalEnergy;
            }
            m_maxEnergy = totalEnergy;
        }

        if (null != p_energyVo["lastAddEnergyTime"])
        {
            // The invariant culture makes a '.' decimal separator parse the same under any current
            // culture. The value is then truncated to a long before conversion, so 1234.9 becomes
            // 1234.
            double ticks = double.Parse((p_energyVo["lastAddEnergyTime"]).ToString(), System.Globalization.CultureInfo.InvariantCulture);
            m_lastEnergyAdded = TimeUtil.convertLong2DateTime((long)ticks);
        }


        if (p_energyVo["canPurchaseEnergy"] != null)
            m_canPurchaseEnergy = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["canPurchaseEnergy"]).ToString());
        if (p_energyVo["energyPrice"] != null)
            m_energyPrice = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["energyPrice"]).ToString());
        if (p_energyVo["recoverEnergy"] != null)
            m_recoverEnergy = UnityScript.Lang.UnityBuiltins.parseInt((p_energyVo["recoverEnergy"]).ToString());
    }

    /// <summary>
    /// Uses integer division into blocks of three, so 1–3 give 1, 4–6 give 2 and 7 gives 3;
    /// FloorToInt receives an already whole number. A pvpGroup of 0 also gives 1, because C#
    /// truncates -1/3 to 0.
    /// </summary>
    public virtual int getPvpGroup()
    {
        return UnityEngine.Mathf.FloorToInt(((m_pvpGroup - 1) / 3 + 1));
    }

    /// <summary>
    /// Gives the position within the block of three as 1 to 3, with a remainder of 0 mapped to 3: 4
    /// gives 1, 5 gives 2 and 6 gives 3. Combined with getPvpGroup, 7 is group 3, level 1.
    /// </summary>
    public virtual int getPvpGroupLvl()
    {
        int lvl = (m_pvpGroup % 3);
        if (0 == lvl)
        {
            lvl = 3;
        }
        return lvl;
    }

    /// <summary>
    /// Overwrites the rating from assignVo with the deck's current lineup rating and returns it.
    /// </summary>
    public override int refreshRating()
    {
        m_teamVo.rating = m_deck.lineupRating;
        return m_teamVo.rating;
    }

    public virtual int honor
    {
        get
        {
            return m_honor;
        }

        // Negative values are clamped to 0, so setting -5 stores 0. assignVo writes the field
        // directly and bypasses this clamp.
        set
        {
            m_honor = value;
            if (m_honor < 0) m_honor = 0;
        }
    }

    
    public override BaseTeamVo2 teamVo
    {
        get
        {
            return m_teamVo;
        }
    }

    /// <summary>
    /// Read-only. The constructor's Assistant instance is kept across assignVo calls, which do not
    /// fill it.
    /// </summary>
    public virtual Assistant assistant
    {
        get
        {
            return m_assistant;
        }
    }

    public override bool isFirstLogin()
    {
        return m_isFirstLogin;
    }

    public virtual Fans fans
    {
        get
        {
            return m_fans;
        }
    }

    public virtual int canPurchaseEnergy
    {
        get
        {
            return m_canPurchaseEnergy;
        }

        set
        {
            m_canPurchaseEnergy = value;
        }
    }

    public virtual int energyPrice
    {
        get
        {
            return m_energyPrice;
        }

        set
        {
            m_energyPrice = value;
        }
    }

    public virtual int recoverEnergy
    {
        get
        {
            return m_recoverEnergy;
        }

        set
        {
            m_recoverEnergy = value;
        }
    }
    public virtual System.Collections.Hashtable personalInfo
    {
        get
        {
            return m_personalInfo;
        }

        set
        {
            m_personalInfo = value;
        }
    }

    public virtual BaseLeagueInfoVo currentLeague
    {
        get
        {
            return m_currentLeague;
        }
        set
        {
            m_currentLeague = value;
        }
    }

    public virtual string startMatchState
    {
        get
        {
            return m_startMatchState;
        }
        set
        {
            m_startMatchState = value;
        }
    }

    public virtual string revengeMatchId
    {
        get
        {
            return m_revengeMatchId;
        }
        set
        {
            m_revengeMatchId = value;
        }
    }

    public virtual string revision
    {
        get
        {
            return m_revision;
        }

    }

    public virtual int vipLv
    {
        get
        {
            return m_vipLv;
        }

        set
        {
            m_vipLv = value;
        }
    }

    public virtual UnityScript.Lang.Array messages
    {
        get
        {
            return m_messages;
        }

        set
        {
            m_messages = value;
        }
    }

    public virtual MyGroup myGroup
    {
        get
        {
            return m_myGroup;
        }

        set
        {
            m_myGroup = value;
        }
    }
    public virtual int wish
    {
        get
        {
            return m_wish;
        }

        set
        {
            m_wish = value;
        }
    }

    public virtual int pvpGroup
    {
        get
        {
            return m_pvpGroup;
        }
        set
        {
            m_pvpGroup = value;
        }
    }

    public virtual ClubVo club
    {
        get
        {
            return m_club;
        }
        set
        {
            m_club = value;
        }
    }

    public virtual bool hasInClub
    {
        get
        {
            return m_hasInClub;
        }
        set
        {
            m_hasInClub = value;
        }
    }
    public virtual int speaker
    {
        get
        {
            return m_speaker;
        }

        set
        {
            m_speaker = value;
        }
    }

    public virtual int speakCostDiamond
    {
        get
        {
            return m_speakCostDiamond;
        }

        set
        {
            m_speakCostDiamond = value;
        }
    }
}
