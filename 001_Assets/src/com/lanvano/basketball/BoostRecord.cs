using System;
using System.Collections;

/// <summary>
/// This class records offensive value boosts during shot evaluation
/// </summary>
#pragma warning disable 312
[System.Serializable]
public class BoostRecord
{
	/// <summary>
	/// recorded boosts, using a dictionary style encoding
	/// </summary>
	/// <example>
	/// <code>
	/// // example
	/// {
	///	  "PASS": true,
	///	  "STEAL": true
	/// }
	/// </code>
	/// </example> 
	private Hashtable m_boostRecord;
	
	/// <summary>
	/// The default constructor
	/// </summary>
	/// <remarks>
	/// The empty hashtable is created in the constructor
	/// </remarks>
	public BoostRecord(){
		m_boostRecord = new Hashtable();
	}
	
	/// <summary>
	/// Clears the boost record
	/// </summary>
	public virtual void clearBoosts()
	{
		m_boostRecord.Clear();
	}

	/// <summary>
	/// Records a boost
	/// </summary>
	/// <param name="p_action">The p_action.</param>
	public virtual void recordBoosted(String p_action)
	{
		// Besides the action's own key, the empty-string key is set, so isBoosted(String.Empty)
		// reports whether any boost was recorded since the last clearBoosts. A null action throws,
		// as Hashtable keys cannot be null.
		m_boostRecord[p_action] = true;
		m_boostRecord[String.Empty] = true;
	}

	/// <summary>
	/// Returns whether p_action has been boosted
	/// </summary>
	/// <param name="p_action">The p_action.</param>
	/// <returns></returns> 
	public virtual bool isBoosted(String p_action)
	{
		// Unrecorded actions read as false rather than null.
		return (null != m_boostRecord[p_action])?(bool)m_boostRecord[p_action]:false;
	}
}
#pragma warning restore 312
