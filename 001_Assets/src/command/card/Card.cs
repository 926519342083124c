using System;
using System.Collections;
using Boo.Lang;

/// <summary>
/// The base Card class, inherited by all other card types
/// </summary>
#pragma warning disable 312
[System.Serializable]
public class Card
{	
	/// <summary>
	/// TypeName maps card type ids to display characters; SKILLITEM has an entry here but no case
	/// in the typeString switch of assignVo.
	/// </summary>
	static Card(){
		TypeName = new Hash(){
		{(int)CardType.MANAGEMENT, "绿"},
		{(int)CardType.SKILLBOOST, "红"},
		{(int)CardType.GEAR, "紫"},
		{(int)CardType.PLAYER, "橙"},
		{(int)CardType.SKILLITEM, "钻"}};
	}
	[NonSerialized] 
	public static Hashtable TypeName;
	public const int PLAYERCARD = (int)CardType.Player;
	public const int GEARCARD = (int)CardType.Gear;
	/// <summary>
	/// The cards' name
	/// </summary>
	protected String m_name;
	/// <summary>
	/// The basecards id
	/// </summary>
	protected int m_baseId;
	/// <summary>
	/// The cards' tier
	/// </summary>
	protected int m_tier;
	/// <summary>
	/// The cards' type
	/// </summary>
	protected int m_type;
	/// <summary>
	/// The cards' subtype
	/// </summary>
	protected int m_subtype;
	/// <summary>
	/// The cards' type in string mode
	/// </summary>
	protected String m_typeString;
	/// <summary>
	/// The cards' subtype in string mode
	/// </summary>
	protected String m_subtypeString;
	/// <summary>
	/// The cards' generation
	/// </summary>
	protected int m_generation;
	/// <summary>
	/// The cards' value
	/// </summary>
	protected int m_value;
	/// <summary>
	/// The cards' rarity weighting
	/// </summary>
	protected int m_weighting;
	/// <summary>
	/// The cards' state
	/// </summary>
	protected int m_cardState;
	/// <summary>
	/// The cards' training cost
	/// </summary>
	protected int m_trainCost;
	/// <summary>
	/// The cards' training exp points
	/// </summary>
	protected int m_trainExp;
	/// <summary>
	/// The cards'evolveCost
	/// </summary>
	protected int m_evolveCost;
	/// <summary>
	/// The cards' icon
	/// </summary>
	protected String m_icon;
	/// <summary>
	/// The cards' texture
	/// </summary>
	protected String m_texture;
	/// <summary>
	/// The cards' creation date
	/// </summary>
	protected long m_createDate;

	/// <summary>
	/// Instantiates a Card object
	/// </summary>
	public Card(){}

	/// <summary>
	/// Assigns the data from p_cardVo to member variables
	/// 
	///	The keys & values expected in p_cardVo are
	///	name <String>
	/// baseCardId <int>
	/// tier <int>
	/// cardType <int>
	/// cardSubType <int>
	/// cardState <int>
	/// evolvedState <int>
	/// trainingCosts <int> (optional)
	/// trainingXp <int> (optional)
	/// evolveCost or powerupCosts <int> (optional)
	/// createDate <long> (optional)
	/// </summary>
	/// <param name="p_cardVo">The p_card vo.</param>
	public virtual void assignVo(Hashtable p_cardVo)
	{
		// Required keys: a missing one throws NullReferenceException on ToString, and a
		// non-numeric value throws FormatException. name is the exception and becomes null when
		// missing or not a string.
		m_name = p_cardVo["name"] as String;
		m_baseId = int.Parse(p_cardVo["baseCardId"].ToString());
		m_tier = int.Parse(p_cardVo["tier"].ToString());
		m_type = int.Parse(p_cardVo["cardType"].ToString());
		m_subtype = int.Parse(p_cardVo["cardSubType"].ToString());
		m_cardState = int.Parse(p_cardVo["cardState"].ToString());
		m_generation = int.Parse(p_cardVo["evolvedState"].ToString());
		// Optional keys: when absent the field keeps its previous value, so reusing a Card for a
		// second Vo can carry over costs and dates from the first.
		if(null != p_cardVo["trainingCosts"])
			m_trainCost = int.Parse(p_cardVo["trainingCosts"].ToString());
		if(null != p_cardVo["trainingXp"])
			m_trainExp = int.Parse(p_cardVo["trainingXp"].ToString());
		// evolveCost wins when both keys are present; powerupCosts is read only without it.
		if(null != p_cardVo["evolveCost"])
			m_evolveCost = int.Parse(p_cardVo["evolveCost"].ToString());
		else if(null != p_cardVo["powerupCosts"])
			m_evolveCost = int.Parse(p_cardVo["powerupCosts"].ToString());
		// createDate is parsed as a 64-bit value through its string form.
		if(null != p_cardVo["createDate"])
			m_createDate = Convert.ToInt64(p_cardVo["createDate"].ToString());
		// Types without a case, including SKILLITEM, leave this placeholder as typeString.
		String type = "NO TYPE FOUND";
		switch(m_type){
			case (int)CardType.MANAGEMENT:
				type = "Management";
				break;
			case (int)CardType.SKILLBOOST:
				type = "Skill Boost";
				break;
			case (int)CardType.GEAR:
				type = "Gear";
				break;
			case (int)CardType.PLAYER:
				type = "Player";
				break;
			default:
				break;
		}
		m_typeString = type;
	}

	/// <summary>
	/// Gets the ID of the correct card type.
	/// </summary>
	/// <returns> The users cards id</returns>
	public virtual int id
	{
		get
		{
			int targetId = 0;
			// Each type reads id2 from its matching User subclass; SKILLBOOST and SKILLITEM share
			// UserSkillBoostCard. A plain Card, or a type that does not match its subclass, yields
			// 0.
			switch(type)
			{
				case (int)CardType.PLAYER:
					targetId = (this is UserPlayerCard) ? (this as UserPlayerCard).id2 : 0;
					break;
				case (int)CardType.GEAR:
					targetId = (this is UserGearCard) ? (this as UserGearCard).id2 : 0;
					break;
				case (int)CardType.SKILLBOOST:
				case (int)CardType.SKILLITEM:
					targetId = (this is UserSkillBoostCard) ? (this as UserSkillBoostCard).id2 : 0;
					break;
				case (int)CardType.MANAGEMENT:
					targetId = (this is UserManagementCard) ? (this as UserManagementCard).id2 : 0;
					break;
				default:
					targetId = 0;
					break;
			}
			
			return targetId;
		}
	}

	/// <summary>
	/// Gets the ID of the user_card.
	/// </summary>
	/// <returns> The users cards user_card id</returns>
	public virtual int userCardId
	{
		// The base class always reports 0; subclasses can override it.
		get { return 0; }
	}

	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns> The cards value</returns>
	public virtual int value
	{
		get { return m_value; }
	}
	
	/// <summary>
	/// Gets the rarity weight of the card
	/// </summary>
	/// <returns> The cards weighting</returns>
	public virtual int weighting
	{
		get { return m_weighting; }
	}
	
	/// <summary>
	/// Gets and sets the cardName
	/// </summary>
	/// <returns>The cards' name</returns>
	public virtual String name { get { return m_name; } set { m_name = value; } }
	/// <summary>
	/// Gets and sets the baseId
	/// </summary>
	/// <returns>The cards' baseId</returns>
	public virtual int baseId { get { return m_baseId; } set { m_baseId = value; } }
	/// <summary>
	/// Gets and sets the tier
	/// </summary>
	/// <returns>The cards' tier</returns>
	public virtual int tier { get { return m_tier; } set { m_tier = value; } }
	/// <summary>
	/// Gets and sets the type
	/// </summary>
	/// <returns>The cards' type</returns>
	public virtual int type { get { return m_type; } set { m_type = value; } }
	/// <summary>
	/// Gets and sets the SubType
	/// </summary>
	/// <returns>The cards' SubType</returns>
	public virtual int subtype { get { return m_subtype; } set { m_subtype = value; } }
	/// <summary>
	/// Gets and sets the Generation
	/// </summary>
	/// <returns>The cards' Generation</returns>
	public virtual int generation { get { return m_generation; } set { m_generation = value; } }
	/// <summary>
	/// Gets and sets the Icon
	/// </summary>
	/// <returns>The cards' Icon</returns>
	public virtual String icon { get { return m_icon; } set { m_icon = value; } }
	/// <summary>
	/// Only cardState is settable among these; the rest change only through assignVo or a subclass.
	/// </summary>
	public virtual int cardState { get { return m_cardState; } set { m_cardState = value; } }
	public virtual int trainingExp { get { return m_trainExp; } }
	public virtual int trainingCost { get { return m_trainCost; } }
	public virtual int evolveCost { get { return m_evolveCost; } }
	public virtual long createDate { get { return m_createDate; } }
	public virtual String texture { get { return m_texture; } }
	public virtual String typeString { get { return m_typeString; } }
	public virtual String subtypeString { get { return m_subtypeString; } }
}
#pragma warning restore 312
