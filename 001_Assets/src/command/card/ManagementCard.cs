using System;
using System.Collections;

/// <summary>
/// Handles Management cards
/// </summary>
#pragma warning disable 312
[System.Serializable]
public class ManagementCard : Card
{
	/// <summary>
	/// The managments contract length
	/// </summary>
	private int m_contractLength;
	/// <summary>
	/// Initializes a new instance of the <see cref="ManagementCard"/> class.
	/// </summary>
	public ManagementCard() {}
	
	/// <summary>
	/// Assigns the data from p_cardVo to member variables
	///
	///	The keys & values expected in p_cardVo are
	///	contractLength <int>
	///
	///	See Card.assignVo for the base values
	/// </summary>
 	public override void assignVo(Hashtable p_cardVo)
	{
		base.assignVo(p_cardVo);
		// contractLength is required; a missing key throws NullReferenceException.
		m_contractLength = int.Parse(p_cardVo["contractLength"].ToString());
		// Only subtype 0 gets a label; any other subtype leaves subtypeString as it was, null on a
		// fresh card.
		switch(m_subtype)
		{
			case 0:
				m_subtypeString = "Contract";
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Gets the managements contract length
	/// </summary>
	/// <returns>The contractLength</returns>
	public virtual int contractLength { get { return m_contractLength; } }
}
#pragma warning restore 312
