using System;
using System.Collections;

/// <summary>
/// The GearCard class represents gear card objects
/// </summary>
#pragma warning disable 312
[System.Serializable]
public class GearCard : Card
{
	/// <summary>
	/// The value gained when the 'Shoot' attribute is active
	/// </summary>
	private int m_shoot;
	/// <summary>
	/// The value gained when the 'Dunk' attribute is active
	/// </summary>
	private int m_dunk;
	/// <summary>
	/// The value gained when the 'Defense' attribute is active
	/// </summary>
	private int m_defense;
	/// <summary>
	/// The value gained when the 'Rebound' attribute is active
	/// </summary>
	private int m_rebound;
	/// <summary>
	/// The value gained when the 'Pass' attribute is active
	/// </summary>
	private int m_pass;
	/// <summary>
	/// The value gained when the 'Vision' attribute is active
	/// </summary>
	private int m_vision;
	/// <summary>
	/// The value gained when the 'Speed' attribute is active
	/// </summary>
	private int m_speed;
	
	// Gear model
	private int m_gearModel;
	
	/// <summary>
	/// Instantiates a GearCard object
	/// </summary>
	public GearCard() {}
	
	/// <summary>
	/// Assigns the data from p_cardVo to member variables
	/// 
	///	The keys & values expected in p_cardVo are
	///	gearModel <int>
	///	texture <String>
	///	iconId <String>
	///	bShoot <int>
	///	bDunk <int>
	///	bDefense <int>
	///	bRebound <int>
	///	bPassing <int>
	///	bVision <int>
	///	bSpeed <int>
	///
	/// See Card.assignVo for the base values
	/// </summary>
	/// <param name="p_cardVo">The p_card vo.</param>
	public override void assignVo(Hashtable p_cardVo)
	{
		base.assignVo(p_cardVo);
		// All gear keys are required; a missing one throws NullReferenceException and a
		// non-numeric skill value throws FormatException. Base fields are assigned first, so they
		// persist if this throws.
		m_gearModel = int.Parse(p_cardVo["gearModel"].ToString());
		m_texture = p_cardVo["texture"].ToString();
		m_icon = p_cardVo["iconId"].ToString();
		m_shoot = int.Parse(p_cardVo["bShoot"].ToString());
		m_dunk = int.Parse(p_cardVo["bDunk"].ToString());
		m_defense = int.Parse(p_cardVo["bDefense"].ToString());
		m_rebound = int.Parse(p_cardVo["bRebound"].ToString());
		m_pass = int.Parse(p_cardVo["bPassing"].ToString());
		m_vision = int.Parse(p_cardVo["bVision"].ToString());
		m_speed = int.Parse(p_cardVo["bSpeed"].ToString());
		// Each positive skill overwrites subtypeString, so the last one in this order wins: speed,
		// then vision, pass, rebound, defense, dunk, shoot. Example: shoot 3 and dunk 2 give the
		// dunk text. With no positive skill the previous subtypeString stays, null on a fresh
		// card.
		if(0 < m_shoot)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_SHOOT");
		}
		if(0 < m_dunk)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_DUNK");
		}
		if(0 < m_defense)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_DEFENSE");
		}
		if(0 < m_rebound)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_REBOUND");
		}
		if(0 < m_pass)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_PASS");
		}
		if(0 < m_vision)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_VISION");
		}
		if(0 < m_speed)
		{
			m_subtypeString = Localization.getString("TXT_SKILL_SPEED");
		}
	}

	/// <summary>
	/// Gets the amount of the given skill.
	/// </summary>
	/// <param name="p_skill">The p_skill.</param>
	/// <returns></returns>
	public virtual int getSkill(int p_skill)
	{
		// Unknown skill ids return -1 instead of 0.
		int v = -1;
		switch(p_skill)
		{
			case (int)GearLib.SHOOT:
				v = m_shoot;
				break;

			case (int)GearLib.DUNK:
				v = m_dunk;
				break;

			case (int)GearLib.DEFENSE:
				v = m_defense;
				break;

			case (int)GearLib.REBOUND:
				v = m_rebound;
				break;

			case (int)GearLib.PASS:
				v = m_pass;
				break;

			case (int)GearLib.VISION:
				v = m_vision;
				break;

			case (int)GearLib.SPEED:
				v = m_speed;
				break;

			default:
				break;
		}
		return v;
	}

	/// <summary>
	/// Gets the total rating. 
	/// </summary>
	/// <returns></returns>
	public virtual int getTotalRating()
	{
		// A plain sum of all seven skills with no weighting; example: shoot 3, dunk 2 and the rest
		// 0 gives 5.
		return m_shoot + m_dunk + m_defense + m_rebound + m_pass + m_vision + m_speed;
	}

	/// <summary>
	/// Sets the skills.
	/// </summary>
	/// <param name="shoot">The shoot.</param>
	/// <param name="dunk">The dunk.</param>
	/// <param name="defense">The defense.</param>
	/// <param name="rebound">The rebound.</param>
	/// <param name="pass">The pass.</param>
	/// <param name="vision">The vision.</param>
	/// <param name="speed">The speed.</param>
	public virtual void setSkills(int shoot, int dunk, int defense, int rebound, int pass, int vision, int speed)
	{
		// Only the values change; subtypeString keeps the text chosen in assignVo.
		m_shoot = shoot;
		m_dunk = dunk;
		m_defense = defense;
		m_rebound = rebound;
		m_pass = pass;
		m_vision = vision;
		m_speed = speed;
	}
	
	/// <summary>
	/// Gets the gear model
	/// </summary>
	/// <returns>The cards gear model</returns>
	public virtual int gearModel { get { return m_gearModel; } }
	/// <summary>
	/// Gets the cards Shoot
	/// </summary>
	/// <returns>The gear's Shoot value</returns>
	public virtual int shoot { get { return m_shoot; } }
	/// <summary>
	/// Gets the gear's Dunk
	/// </summary>
	/// <returns>The gear's Dunk value</returns>
	public virtual int dunk { get { return m_dunk; } }
	/// <summary>
	/// Gets the gear's Defense
	/// </summary>
	/// <returns>The gear's Defense value</returns>
	public virtual int defense { get { return m_defense; } }
	/// <summary>
	/// Gets the gear's Rebound
	/// </summary>
	/// <returns>The gear's Rebound value</returns>
	public virtual int rebound { get { return m_rebound; } }
	/// <summary>
	/// Gets the gear's Pass
	/// </summary>
	/// <returns>The gear's Pass value</returns>
	public virtual int pass { get { return m_pass; } }
	/// <summary>
	/// Gets the gear's Vision
	/// </summary>
	/// <returns>The gear's Vision value</returns>
	public virtual int vision { get { return m_vision; } }
	/// <summary>
	/// Gets the gear's Speed
	/// </summary>
	/// <returns>The gear's Speed value</returns>
	public virtual int speed { get { return m_speed; } }
}
#pragma warning restore 312
