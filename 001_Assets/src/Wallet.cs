/*
 * Tracks diamonds and in-game coins. Coin gains wait in addedIGC until sumIGC adds them to igc
 * under an optional cap. assignVo loads both balances and clears the dirty flag that the add
 * methods set.
 */
using System.Collections;

[System.Serializable]
public class Wallet
{
    private int m_walletId;
    private int m_diamond;
    private int m_igc;

    private bool m_isDirty = false;

    private int m_addedIGC = 0;
    private int m_maxCoins = 0;

    public Wallet() { }

    public virtual void assignVo(System.Collections.Hashtable p_walletVo)
    {
        int coinByLevel = UnityScript.Lang.UnityBuiltins.parseInt((p_walletVo["coin"]).ToString());
        m_igc = coinByLevel;
        m_diamond = UnityScript.Lang.UnityBuiltins.parseInt((p_walletVo["diamond"]).ToString());
        m_isDirty = false;

		if (null != p_walletVo["maxCoins"])
		{
			m_maxCoins = UnityScript.Lang.UnityBuiltins.parseInt((p_walletVo["maxCoins"]).ToString());
		}
    }

    public virtual void addDiamond(int p_value)
    {
        m_diamond += p_value;
        m_isDirty = true;
    }

    /// <summary>
    /// Added coins are not visible in igc until sumIGC runs.
    /// </summary>
    public virtual void addIGC(int p_value)
    {
        m_addedIGC += p_value;
        m_isDirty = true;
    }

    /// <summary>
    /// Caps only when maxCoins is positive, so 0 means no cap: igc 900 plus 200 added with maxCoins
    /// 1000 gives 1000. dirty is left as it was.
    /// </summary>
    public virtual void sumIGC()
    {
        m_igc += m_addedIGC;

        if (m_igc > m_maxCoins && m_maxCoins > 0)
        {
            m_igc = m_maxCoins;
        }

        m_addedIGC = 0;
    }

    public virtual int walletId
    {
        get
        {
            return m_walletId;
        }
    }

    public virtual int diamond
    {
        get
        {
            return m_diamond;
        }

        set
        {
            m_diamond = value;
        }
    }

    public virtual int igc
    {
        get
        {
            return m_igc;
        }

        set
        {
            m_igc = value;
        }
    }
    
    public virtual int addedIGC
    {
        get
        {
            return m_addedIGC;
        }
    }

    /// <summary>
    /// Set by addDiamond and addIGC and cleared only by assignVo; the property setters leave it
    /// unchanged.
    /// </summary>
    public virtual bool dirty
    {
        get
        {
            return m_isDirty;
        }
    }

    public virtual int maxCoins
    {
        get
        {
            return m_maxCoins;
        }
        set
        {
            m_maxCoins = value;
        }
    }
}
