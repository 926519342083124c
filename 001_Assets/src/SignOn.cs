/*
 * Holds a user's assistant state, parsed from a server hashtable: achievement, activity and task
 * lists, scout search data, VIP data, a countdown in seconds and two new-content flags. assignVo
 * copies each list or table only when its key is present, so absent keys keep the constructor
 * defaults or earlier values. When the scout search data has players, assignVo stores it through
 * setSearchVo and then derives sec from its timestamps with _initCountDown. When it has no
 * players, sec is reset to -1. removeActivityVos and updateActivityVos find an activity by taskId
 * and return its index, or -1.
 */
using System.Collections;

[System.Serializable]
public class Assistant
{
    private UnityScript.Lang.Array m_achievementVos;
    private UnityScript.Lang.Array m_activityVos;
    private UnityScript.Lang.Array m_taskVos;
    private System.Collections.Hashtable m_scoutsSearchVo;
    private System.Collections.Hashtable m_searchVo;
    private System.Collections.Hashtable m_vipVo;
    /// <summary>
    /// Countdown length in seconds; -1 means no countdown. It is set to -1 by the constructor and
    /// by assignVo when the scout search has no players.
    /// </summary>
    private double m_sec;
    private string m_flipCardName;
    private bool m_newAchievement;
    private bool m_newActivity;
    private System.Collections.Hashtable m_recommendData;
    public bool cached;

    /// <summary>
    /// The three lists and recommendData start empty rather than null, so their properties can be
    /// iterated before assignVo runs. scoutsSearchVo, searchVo and vipVo stay null until they are
    /// supplied.
    /// </summary>
    public Assistant()
    {
        m_sec = -1;

        m_achievementVos = new UnityScript.Lang.Array();
        m_activityVos = new UnityScript.Lang.Array();
        m_taskVos = new UnityScript.Lang.Array();
        m_recommendData = new System.Collections.Hashtable();
    }

    /// <summary>
    /// Each key is checked for null before use, so a partial payload updates only the parts it
    /// carries. List values must be ArrayLists, because the as-cast otherwise gives null and
    /// ToArray throws.
    /// </summary>
    public virtual void assignVo(System.Collections.Hashtable p_assistant)
    {
        Assistant self_ = this;
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_assistant["achievementVos"], null))
        {
            m_achievementVos = ((UnityScript.Lang.Array)(System.Array)((p_assistant["achievementVos"] as System.Collections.ArrayList)).ToArray());
        }
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_assistant["activityVos"], null))
        {
            m_activityVos = ((UnityScript.Lang.Array)(System.Array)((p_assistant["activityVos"] as System.Collections.ArrayList)).ToArray());
        }
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_assistant["taskVos"], null))
        {
            m_taskVos = ((UnityScript.Lang.Array)(System.Array)((p_assistant["taskVos"] as System.Collections.ArrayList)).ToArray());
        }
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_assistant["scoutsSearchVo"], null))
        {
            m_scoutsSearchVo = p_assistant["scoutsSearchVo"] as System.Collections.Hashtable;
            // scoutsSearchVo must carry a playerVos list; if the key is missing, the as-cast
            // yields null and the ToArray call throws.
            UnityScript.Lang.Array playerVos = (UnityScript.Lang.Array)(System.Array)((m_scoutsSearchVo["playerVos"] as System.Collections.ArrayList)).ToArray();

            if (playerVos.length == 0)
            {
                m_sec = -1;
            }
            else
            {
                // setSearchVo must run before _initCountDown, which reads m_searchVo; here both
                // refer to the same scouts table.
                setSearchVo(m_scoutsSearchVo);
                m_flipCardName = "cardImage1";
                m_sec = self_._initCountDown();
            }
        }

        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p_assistant["vipVo"], null))
        {
            m_vipVo = p_assistant["vipVo"] as System.Collections.Hashtable;
        }
    }

    /// <summary>
    /// Returns the seconds between signCostVo's updateTimestamp and nextUpdateTimestamp, each
    /// parsed as a long from its string form and converted by DateConverter. For example, converted
    /// times of 10:00:00 and 10:30:00 on the same day give 1800. Throws if m_searchVo or signCostVo
    /// is null or a timestamp is not numeric.
    /// </summary>
    double _initCountDown()
    {
        System.Collections.Hashtable signCostVo = m_searchVo["signCostVo"] as System.Collections.Hashtable;
        long updateTimestamp = long.Parse(signCostVo["updateTimestamp"].ToString());
        long nextUpdateTimestamp = long.Parse(signCostVo["nextUpdateTimestamp"].ToString());
        System.DateTime end = DateConverter.instance().convertToDateTime(updateTimestamp);
        System.DateTime next = DateConverter.instance().convertToDateTime(nextUpdateTimestamp);
        return (next - end).TotalSeconds;
    }

    /// <summary>
    /// Stores the table as searchVo for _initCountDown to read afterwards. It also indexes
    /// m_scoutsSearchVo, so that field must already be set or the indexer throws.
    /// </summary>
    public virtual void setSearchVo(System.Collections.Hashtable p_searchVo)
    {
        m_searchVo = p_searchVo;

        System.Collections.Hashtable signCostVo = m_scoutsSearchVo["searchCostVo"] as System.Collections.Hashtable;

        if (p_searchVo.ContainsKey("searchCostVo"))
        {
            signCostVo = p_searchVo["searchCostVo"] as System.Collections.Hashtable;
        }

    }

    /// <summary>
    /// Both keys are read on every call with no presence check, and Caster.toBoolean converts
    /// whatever value each key holds.
    /// </summary>
    public virtual void setNewAssistant(System.Collections.Hashtable p_promotion)
    {

        m_newAchievement = Caster.toBoolean((object)p_promotion["newAchievement"]);
        m_newActivity = Caster.toBoolean((object)p_promotion["newActivity"]);

    }

    /// <summary>
    /// Scans in order for the first activity whose taskId, parsed from its string form, equals
    /// p_taskId. That one entry is removed with splice and its former index is returned, or -1 if
    /// none matches. Later entries with the same taskId stay in the list.
    /// </summary>
    public virtual int removeActivityVos(int p_taskId)
    {

        int j = -1;
        int c = m_activityVos.length;

        for (int i = 0; i < c; i++)
        {

            System.Collections.Hashtable activityVo = (m_activityVos[i] as System.Collections.Hashtable);

            if (UnityScript.Lang.UnityBuiltins.parseInt((activityVo["taskId"]).ToString()) == p_taskId)
            {
                j = i;
                break;
            }
        }

        if (j >= 0)
        {
            m_activityVos.splice(j, 1);
        }

        return j;
    }

    /// <summary>
    /// Finds the first activity with the given taskId and sets its status field to 3 in place,
    /// returning its index or -1. A negative p_taskId returns -1 without scanning.
    /// </summary>
    public virtual int updateActivityVos(int p_taskId, int p_status)
    {

        int j = -1;

        if (p_taskId < 0) return j;

        int c = m_activityVos.length;
        int i = 0;

        for (; i < c; i++)
        {
            System.Collections.Hashtable activityVo = (m_activityVos[i] as System.Collections.Hashtable);
            if (UnityScript.Lang.UnityBuiltins.parseInt((activityVo["taskId"]).ToString()) == p_taskId)
            {
                j = i;
                break;
            }
        }

        if (j >= 0)
        {
            // Indexing with i is valid because the loop breaks as soon as j is assigned, so i
            // equals j here.
            System.Collections.Hashtable activityVo = (m_activityVos[i] as System.Collections.Hashtable);
            activityVo["status"] = 3;
        }

        return j;

    }

    public virtual UnityScript.Lang.Array achievementVos
    {
        get
        {
            return m_achievementVos;
        }

        set
        {
            m_achievementVos = value;
        }
    }
    public virtual UnityScript.Lang.Array activityVos
    {
        get
        {
            return m_activityVos;
        }

        set
        {
            m_activityVos = value;
        }
    }
    public virtual UnityScript.Lang.Array taskVos
    {
        get
        {
            return m_taskVos;
        }
        set
        {
            m_taskVos = value;
        }
    }

    public virtual System.Collections.Hashtable scoutsSearchVo
    {
        get
        {
            return m_scoutsSearchVo;
        }
        set
        {
            m_scoutsSearchVo = value;
        }
    }

    public virtual System.Collections.Hashtable vipVo
    {
        get
        {
            return m_vipVo;
        }

        set
        {
            m_vipVo = value;
        }
    }

    public virtual System.Collections.Hashtable searchVo
    {
        get
        {
            return m_searchVo;
        }
        set
        {
            m_searchVo = value;
        }
    }

    public virtual double sec
    {
        get
        {
            return m_sec;
        }

        set
        {

            m_sec = value;
        }
    }

    public virtual string flipCardName
    {
        get
        {
            return m_flipCardName;
        }

        set
        {
            m_flipCardName = value;
        }
    }

    public virtual bool newAchievement
    {
        get
        {
            return m_newAchievement;
        }

        set
        {

            m_newAchievement = value;
        }
    }

    public virtual bool newActivity
    {
        get
        {
            return m_newActivity;
        }

        set
        {
            m_newActivity = value;
        }
    }
    public virtual System.Collections.Hashtable recommendData
    {
        get
        {
            return m_recommendData;
        }
        set
        {
            m_recommendData = value;
        }
    }
}
