/*
 * Models a player card: assignVo fills level, slot counts, looks, and the base and bonus values of
 * seven skills, and builds nested gear and boost cards through createCard. Skills live in two
 * parallel seven-slot arrays indexed 0 shoot, 1 dunk, 2 defense, 3 rebound, 4 passing, 5 awareness
 * and 6 speed. The total properties add the two arrays, and totalRating sums all seven totals.
 * resyncGearStats rebuilds the bonus array from the three equipped gear cards, and slotState
 * checks an offered gear or boost card against the card already in its slot.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class PlayerCard : Card
{
	
	protected int m_level = 0;
	
	protected int m_maxLevel = 0;
	
	protected int m_exp = 0;
	
	protected int m_rating = 0;

	protected int m_contract = 0;
	
	protected int m_sublevel = 0;
	
	protected int m_gearSlots = 0;
	
	protected int m_boostSlots = 0;
	
	protected int m_usedGearSlots = 0;
	
	protected int m_usedBoostSlots = 0;
	
	/*
		cards only. contains card object
	*/
	
	protected GearCard m_shoesCard = null;
	
	protected GearCard m_armsCard = null;
	
	protected GearCard m_headCard = null;
	
	protected SkillBoostCard m_shootBoost;
	
	protected SkillBoostCard m_dunkBoost;
	
	protected SkillBoostCard m_defenseBoost;
	
	protected SkillBoostCard m_reboundBoost;
	
	protected SkillBoostCard m_passingBoost;
	
	protected SkillBoostCard m_awarenessBoost;
	
	protected SkillBoostCard m_speedBoost;
	
	protected int m_jerseyNumber = 0;
	
	protected int m_faceTypeId = 0;
	
	protected int m_hairStyleId = 0;
	
	protected int m_hairColorId = 0;
	
	protected int m_skinColorId = 0;
	
	/// <summary>
	/// Bonus part of each skill, loaded from the b-prefixed keys and later rebuilt from gear by
	/// resyncGearStats.
	/// </summary>
	protected int[] m_skills;
	
	/// <summary>
	/// Base part of each skill, written only by assignVo.
	/// </summary>
	protected int[] m_baseSkills;
	
	protected int m_mvp = 0;
	
	private string m_positionAbbreviation = null;
	
	private int m_archetype = 0;

	private int m_previewRating = 0;
	
	public PlayerCard ()
	{
		// Both arrays must hold seven entries, since getSkill, syncGear and the skill properties
		// index 0 to 6 directly.
		m_skills = new int[7];
		m_baseSkills = new int[7];
	}
	
	public override void assignVo (System.Collections.Hashtable p_cardVo)
	{
		// The base call runs first, so the position line below reads m_subtype after the base call
		// has run.
		base.assignVo(p_cardVo);
		
		this.m_icon = (string) p_cardVo["potrait"].ToString();
		
		// Assigning position only fills the localized position name and abbreviation; the getter
		// still returns m_subtype.
		this.position = (int) this.m_subtype;
		
		// These keys are required: a missing one makes ToString throw a NullReferenceException and
		// leaves the rest of the card unassigned.
		this.m_usedGearSlots = (int) UnityBuiltins.parseInt(p_cardVo["usedGearSlot"].ToString());
		
		this.m_usedBoostSlots = (int) UnityBuiltins.parseInt(p_cardVo["usedSkillSlot"].ToString());
		
		this.m_gearSlots = (int) UnityBuiltins.parseInt(p_cardVo["gearSlotSize"].ToString());
		
		this.m_boostSlots = (int) UnityBuiltins.parseInt(p_cardVo["skillSlotSize"].ToString());
		
		this.m_level = (int) UnityBuiltins.parseInt(p_cardVo["level"].ToString());
		
		this.m_maxLevel = (int) UnityBuiltins.parseInt(p_cardVo["maxLevel"].ToString());
		
		this.m_exp = (int) UnityBuiltins.parseInt(p_cardVo["exp"].ToString());
		
		this.m_rating = (int) UnityBuiltins.parseInt(p_cardVo["rating"].ToString());
		
		this.m_jerseyNumber = (int) UnityBuiltins.parseInt(p_cardVo["jerseyNumber"].ToString());
		
		this.m_faceTypeId = (int) UnityBuiltins.parseInt(p_cardVo["faceTypeId"].ToString());
		
		this.m_hairStyleId = (int) UnityBuiltins.parseInt(p_cardVo["hairStyleId"].ToString());
		
		this.m_hairColorId = (int) UnityBuiltins.parseInt(p_cardVo["hairColorId"].ToString());
		
		this.m_skinColorId = (int) UnityBuiltins.parseInt(p_cardVo["skinColorId"].ToString());
		
		// Server keys map to fixed skill indices, so passing goes to slot 4 even though it is read
		// after awareness and speed.
		this.m_baseSkills[0] = (int) UnityBuiltins.parseInt(p_cardVo["shoot"].ToString());
		
		this.m_baseSkills[1] = (int) UnityBuiltins.parseInt(p_cardVo["dunk"].ToString());
		
		this.m_baseSkills[2] = (int) UnityBuiltins.parseInt(p_cardVo["defense"].ToString());
		
		this.m_baseSkills[3] = (int) UnityBuiltins.parseInt(p_cardVo["rebound"].ToString());
		
		this.m_baseSkills[5] = (int) UnityBuiltins.parseInt(p_cardVo["awareness"].ToString());
		
		this.m_baseSkills[6] = (int) UnityBuiltins.parseInt(p_cardVo["speed"].ToString());
		
		this.m_baseSkills[4] = (int) UnityBuiltins.parseInt(p_cardVo["passing"].ToString());
		
		// The b-prefixed keys carry the bonus part; for example shoot 60 and bShoot 8 give
		// totalShoot 68.
		this.m_skills[0] = (int) UnityBuiltins.parseInt(p_cardVo["bShoot"].ToString());
		
		this.m_skills[1] = (int) UnityBuiltins.parseInt(p_cardVo["bDunk"].ToString());
		
		this.m_skills[2] = (int) UnityBuiltins.parseInt(p_cardVo["bDefense"].ToString());
		
		this.m_skills[3] = (int) UnityBuiltins.parseInt(p_cardVo["bRebound"].ToString());
		
		this.m_skills[5] = (int) UnityBuiltins.parseInt(p_cardVo["bAwareness"].ToString());
		
		this.m_skills[6] = (int) UnityBuiltins.parseInt(p_cardVo["bSpeed"].ToString());
		
		this.m_skills[4] = (int) UnityBuiltins.parseInt(p_cardVo["bPassing"].ToString());
		
		// The as cast yields null both for a missing key and for a value that is not a Hashtable.
		var m_shoescard = p_cardVo["shoesCardVO"] as System.Collections.Hashtable;
		
		var m_armcard = p_cardVo["armsCardVO"] as System.Collections.Hashtable;
		
		var m_headcard = p_cardVo["headCardVO"] as System.Collections.Hashtable;
		
		// An absent gear entry leaves the current gear field as it was, so reassigning a card
		// keeps gear from the previous call.
		if(!(null == m_shoescard))
		{
			this.m_shoesCard = this.createCard(m_shoescard) as GearCard;
		}
		
		if(!(null == m_armcard))
		{
			this.m_armsCard = this.createCard(m_armcard) as GearCard;
		}
		
		if(!(null == m_headcard))
		{
			this.m_headCard = this.createCard(m_headcard) as GearCard;
		}
		
		var shootBoost = p_cardVo["shootCardVO"] as System.Collections.Hashtable;
		
		var dunkBoost = p_cardVo["dunkCardVO"] as System.Collections.Hashtable;
		
		var defenseBoost = p_cardVo["defenseCardVO"] as System.Collections.Hashtable;
		
		var reboundBoost = p_cardVo["reboundCardVO"] as System.Collections.Hashtable;
		
		var passBoost = p_cardVo["passingCardVO"] as System.Collections.Hashtable;
		
		// Awareness boosts arrive under the visionCardVO key.
		var awarenessBoost = p_cardVo["visionCardVO"] as System.Collections.Hashtable;
		
		var speedBoost = p_cardVo["speedCardVO"] as System.Collections.Hashtable;
		
		// Unlike gear, each boost slot is set to null when its entry is absent, so every call
		// replaces all seven.
		if(!(null == shootBoost))
		{
			this.m_shootBoost = this.createCard(shootBoost) as SkillBoostCard;
		}
		else
		{
			this.m_shootBoost = null;
		}
		
		if(!(null == dunkBoost))
		{
			this.m_dunkBoost = this.createCard(dunkBoost) as SkillBoostCard;
		}
		else
		{
			this.m_dunkBoost = null;
		}
		
		if(!(null == defenseBoost))
		{
			this.m_defenseBoost = this.createCard(defenseBoost) as SkillBoostCard;
		}
		else
		{
			this.m_defenseBoost = null;
		}
		
		if(!(null == reboundBoost))
		{
			this.m_reboundBoost = this.createCard(reboundBoost) as SkillBoostCard;
		}
		else
		{
			this.m_reboundBoost = null;
		}
		
		if(!(null == passBoost))
		{
			this.m_passingBoost = this.createCard(passBoost) as SkillBoostCard;
		}
		else
		{
			this.m_passingBoost = null;
		}
		
		if(!(null == awarenessBoost))
		{
			this.m_awarenessBoost = this.createCard(awarenessBoost) as SkillBoostCard;
		}
		else
		{
			this.m_awarenessBoost = null;
		}
		
		if(!(null == speedBoost))
		{
			this.m_speedBoost = this.createCard(speedBoost) as SkillBoostCard;
		}
		else
		{
			this.m_speedBoost = null;
		}
		
		// mvpCount and archetype are optional and keep their previous values when absent.
		if(!(null == p_cardVo["mvpCount"]))
		{
			this.m_mvp = (int) UnityBuiltins.parseInt(p_cardVo["mvpCount"].ToString());
		}
		
		if(!(null == p_cardVo["archetype"]))
		{
			this.m_archetype = (int) UnityBuiltins.parseInt(p_cardVo["archetype"].ToString());
		}
		
	}
	
	/// <summary>
	/// The getter returns m_subtype. The private setter maps 1 to 5 onto point guard, shooting
	/// guard, small forward, power forward and center labels, and any other value leaves both label
	/// fields unchanged.
	/// </summary>
	public virtual int position // readonly
	{
		get
		{
			return this.m_subtype;
		}
		private set
		{
			switch (value)
			{
				case 1:					
					this.m_subtypeString = Localization.getString(Localization.TXT_POSITION_POINTGUARD);
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_PG);
					break;
				
				case 2:
					this.m_subtypeString = Localization.getString(Localization.TXT_POSITION_SHOOTINGGUARD);
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_SG);
					break;
				
				case 3:
					this.m_subtypeString = Localization.getString(Localization.TXT_POSITION_SMALLFORWARD);
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_SF);
					break;
				
				case 4:
					this.m_subtypeString = Localization.getString(Localization.TXT_POSITION_POWERFORWARD);
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_PF);
					break;
				
				case 5:
					this.m_subtypeString = Localization.getString(Localization.TXT_POSITION_CENTER);
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_C);
					break;
			}
		}
	}
	
	/// <summary>
	/// Returns base plus bonus for a skill index; for index 2 with base 40 and bonus 5 it returns
	/// 45.
	/// </summary>
	public virtual int getSkill (int p_skill)
	{
		if (p_skill < UnityScript.Lang.Extensions.get_length(this.m_skills))
		{
			var m_current = this.m_skills[p_skill];
			var m_base = this.m_baseSkills[p_skill];
			return m_current + m_base;
		}
		else
			return this.m_baseSkills[p_skill];
	}
	
	/// <summary>
	/// Builds a nested card by its cardType: 1 management, 2 skill boost, 3 gear, 4 player, each as
	/// one of the User subclasses, then lets that card read the same table. Callers cast the result
	/// with as, so a card of an unexpected type ends up as a null field.
	/// </summary>
	protected virtual Card createCard (System.Collections.Hashtable p_object)
	{
		Card m_card = null;
		int m_type = (int) UnityBuiltins.parseInt(p_object["cardType"].ToString());
		
		switch (m_type)
		{
			case 1: // management
				m_card = new UserManagementCard() as Card;
				break;
			
			case 4: // player
				m_card = new UserPlayerCard() as Card;
				break;
			
			case 3: // gear
				m_card = new UserGearCard() as Card;
				break;
			
			case 2: // skill boost
				m_card = new UserSkillBoostCard() as Card;
				break;
		}
		
		// For a player card this runs PlayerCard.assignVo again, which builds that card's own gear
		// and boosts the same way.
		m_card.assignVo(p_object);
		
		return m_card;
	}
	
	/// <summary>
	/// Returns 0 when the target slot is empty or the card is neither gear (type 3) nor boost (type
	/// 2). It returns 1 when the occupant passes isSimilarCards, and 2 for any other occupant.
	/// </summary>
	public virtual int slotState (Card p_card)
	{
		var m_slotState = 0;
		Card m_placedCard = null;
		
		switch (p_card.type)
		{
			case 3: // gear
			{
				var p_gear = p_card as GearCard;
				// Gear subtype 1 is head, 2 is arms and 3 is shoes.
				switch (p_gear.subtype)
				{
					case 3:
						m_placedCard = this.m_shoesCard;
						break;
					
					case 1:
						m_placedCard = this.m_headCard;
						break;
					
					case 2:
						m_placedCard = this.m_armsCard;
						break;
				}
				break;
			}
			case 2: // skill boost
			{
				var p_skill = p_card as SkillBoostCard;
				// Boost subtype minus one equals the skill index used by m_skills, so subtype 5 is
				// passing and 6 is awareness.
				switch (p_skill.subtype)
				{
					case 1:
						m_placedCard = this.m_shootBoost;
						break;
					
					case 2:
						m_placedCard = this.m_dunkBoost;
						break;
					
					case 5:
						m_placedCard = this.m_passingBoost;
						break;
					
					case 3:
						m_placedCard = this.m_defenseBoost;
						break;
					
					case 4:
						m_placedCard = this.m_reboundBoost;
						break;
					
					case 6:
						m_placedCard = this.m_awarenessBoost;
						break;
					
					case 7:
						m_placedCard = this.m_speedBoost;
						break;
				}
				break;
			}
		}
		
		if (m_placedCard != null)
		{
			m_slotState = !this.isSimilarCards(m_placedCard, p_card) ? 2 : 1;
		}
		
		return m_slotState;
	}
	
	/// <summary>
	/// Cards count as similar only when they do not compare equal under
	/// RuntimeServices.EqualityOperator and share both baseId and generation. An argument that
	/// compares equal to the occupant therefore gives false, and slotState then reports 2.
	/// </summary>
	private bool isSimilarCards (Card p_card0, Card p_card1)
	{
		/*! compare each property
		 * 	- card id
		 * 	- generation
		*/
		var m_base = !RuntimeServices.EqualityOperator(p_card0, p_card1);
		
		if (m_base)
			m_base = p_card0.baseId == p_card1.baseId;
		
		if (m_base)
			m_base = p_card0.generation == p_card1.generation;
		
		return m_base;
	}
	
	/// <summary>
	/// Clears every bonus, then adds each equipped gear card's seven values; boost values and the
	/// bonus values loaded by assignVo are not kept. Call this after changing armsCard, shoesCard
	/// or headCard, since those setters do not touch m_skills.
	/// </summary>
	public virtual void resyncGearStats ()
	{
		/*!Reset Skills before Resync*/
		
		this.m_skills[0] = 0;
		this.m_skills[1] = 0;
		this.m_skills[2] = 0;
		this.m_skills[3] = 0;
		this.m_skills[5] = 0;
		this.m_skills[6] = 0;
		this.m_skills[4] = 0;
		
		if (!(null == this.m_headCard))
			this.syncGear(this.m_headCard);
		
		if (!(null == this.m_armsCard))
			this.syncGear(this.m_armsCard);
		
		if (!(null == this.m_shoesCard))
			this.syncGear(this.m_shoesCard);
	}
	
	/// <summary>
	/// Relies on GearCard.getSkill accepting indices 0 to 6; with two gear cards giving shoot 3 and
	/// 4, bShoot becomes 7.
	/// </summary>
	private void syncGear (GearCard p_gear)
	{
		for (var i = 0; i < 7; ++i)
			this.m_skills[i] += p_gear.getSkill(i);
	}
	
	/// <summary>
	/// Counts only the three gear slots; boosts are not included.
	/// </summary>
	public virtual int getCardEquipNumbers ()
	{
		var m_equipNumber = 0;
		
		if (!(null == this.m_armsCard))
			m_equipNumber++;
		
		if (!(null == this.m_shoesCard))
			m_equipNumber++;
		
		if (!(null == this.m_headCard))
			m_equipNumber++;
		
		return m_equipNumber;
	}
	
	/// <summary>
	/// The seven skill properties return the base value alone; the bonus comes from the b-prefixed
	/// properties and the sum from the total ones.
	/// </summary>
	public virtual int shoot // readonly
	{
		get
		{
			return this.m_baseSkills[0];
		}
	}
	
	public virtual int dunk // readonly
	{
		get
		{
			return this.m_baseSkills[1];
		}
	}
	
	public virtual int pass // readonly
	{
		get
		{
			return this.m_baseSkills[4];
		}
	}
	
	public virtual int defense // readonly
	{
		get
		{
			return this.m_baseSkills[2];
		}
	}
	
	public virtual int rebound // readonly
	{
		get
		{
			return this.m_baseSkills[3];
		}
	}
	
	public virtual int awareness // readonly
	{
		get
		{
			return this.m_baseSkills[5];
		}
	}
	
	public virtual int speed // readonly
	{
		get
		{
			return this.m_baseSkills[6];
		}
	}
	
	/// <summary>
	/// Sums base plus bonus over all seven skills; for example, seven skills each with 50 base and
	/// 5 bonus give 385. It is computed on each read and does not use the stored rating.
	/// </summary>
	public virtual int totalRating // readonly
	{
		get
		{
			return this.totalShoot + this.totalDunk + this.totalPass + this.totalDefense + this.totalRebound + this.totalAwareness + this.totalSpeed;
		}
	}
	
	/// <summary>
	/// previewRating is not set by assignVo; it holds whatever a caller stores.
	/// </summary>
	public virtual int previewRating
	{
		get
		{
			return m_previewRating;
		}
		set
		{
			m_previewRating = value;
		}
	}
	/// <summary>
	/// Setting a bonus writes straight into m_skills, and the next resyncGearStats overwrites it.
	/// </summary>
	public virtual int bShoot
	{
		get
		{
			return this.m_skills[0];
		}
		set
		{
			this.m_skills[0] = value; 
		}
	}
	
	public virtual int bDunk
	{
		get
		{
			return this.m_skills[1];
		}
		set
		{
			this.m_skills[1] = value; 
		}
	}
	
	public virtual int bPass
	{
		get
		{
			return this.m_skills[4];
		}
		set
		{
			this.m_skills[4] = value; 
		}
	}
	
	public virtual int bDefense
	{
		get
		{
			return this.m_skills[2];
		}
		set
		{
			this.m_skills[2] = value; 
		}
	}
	
	public virtual int bRebound
	{
		get
		{
			return this.m_skills[3];
		}
		set
		{
			this.m_skills[3] = value; 
		}
	}
	
	public virtual int bAwareness
	{
		get
		{
			return this.m_skills[5];
		}
		set
		{
			this.m_skills[5] = value; 
		}
	}
	
	public virtual int bSpeed
	{
		get
		{
			return this.m_skills[6];
		}
		set
		{
			this.m_skills[6] = value; 
		}
	}
	
	public virtual int totalShoot // readonly
	{
		get
		{
			return this.shoot + this.bShoot;
		}
	}
	
	public virtual int totalDunk // readonly
	{
		get
		{
			return this.dunk + this.bDunk;
		}
	}
	
	public virtual int totalPass // readonly
	{
		get
		{
			return this.pass + this.bPass;
		}
	}
	
	public virtual int totalDefense // readonly
	{
		get
		{
			return this.defense + this.bDefense;
		}
	}
	
	public virtual int totalSpeed // readonly
	{
		get
		{
			return this.speed + this.bSpeed;
		}
	}
	
	public virtual int totalRebound // readonly
	{
		get
		{
			return this.rebound + this.bRebound;
		}
	}
	
	public virtual int totalAwareness // readonly
	{
		get
		{
			return this.awareness + this.bAwareness;
		}
	}
	
	public virtual int exp // readonly
	{
		get
		{
			return this.m_exp;
		}
	}
	
	public virtual int rating // readonly
	{
		get
		{
			return this.m_rating;
		}
	}
	
	public virtual int contractLength // readonly
	{
		get
		{
			return this.m_contract;
		}
	}
	
	public virtual int subLevel // readonly
	{
		get
		{
			return this.m_sublevel;
		}
	}
	
	/// <summary>
	/// Holds the label the position setter last stored; a position outside 1 to 5 stores none.
	/// </summary>
	public virtual string positionString // readonly
	{
		get
		{
			return this.m_subtypeString;
		}
	}
	
	/// <summary>
	/// These setters only swap the reference: getCardEquipNumbers sees the change at once, while
	/// skill totals wait for a resync.
	/// </summary>
	public virtual GearCard armsCard
	{
		get
		{
			return m_armsCard;
		}
		set
		{
			m_armsCard = value;
		}
	}
	
	public virtual GearCard shoesCard
	{
		get
		{
			return m_shoesCard;
		}
		set
		{
			m_shoesCard = value;
		}
	}
	
	public virtual GearCard headCard
	{
		get
		{
			return m_headCard;
		}
		set
		{
			m_headCard = value;
		}
	}
	
	/// <summary>
	/// Boost cards can only be changed by assignVo.
	/// </summary>
	public virtual SkillBoostCard shootBoost // readonly
	{
		get
		{
			return this.m_shootBoost;
		}
	}
	
	public virtual SkillBoostCard dunkBoost // readonly
	{
		get
		{
			return this.m_dunkBoost;
		}
	}
	
	public virtual SkillBoostCard defenseBoost // readonly
	{
		get
		{
			return this.m_defenseBoost;
		}
	}
	
	public virtual SkillBoostCard passBoost // readonly
	{
		get
		{
			return this.m_passingBoost;
		}
	}
	
	public virtual SkillBoostCard reboundBoost // readonly
	{
		get
		{
			return this.m_reboundBoost;
		}
	}
	
	public virtual SkillBoostCard awarenessBoost // readonly
	{
		get
		{
			return this.m_awarenessBoost;
		}
	}
	
	public virtual SkillBoostCard speedBoost // readonly
	{
		get
		{
			return this.m_speedBoost;
		}
	}
	
	/// <summary>
	/// Slot sizes and used counts are the loaded values and are not recomputed from the equipped
	/// cards.
	/// </summary>
	public virtual int numBoostSlots // readonly
	{
		get
		{
			return m_boostSlots;
		}
	}
	
	public virtual int usedBoostSlots // readonly
	{
		get
		{
			return m_usedBoostSlots;
		}
	}
	
	public virtual int numGearSlots // readonly
	{
		get
		{
			return m_gearSlots;
		}
	}
	
	public virtual int usedGearSlots // readonly
	{
		get
		{
			return m_usedGearSlots;
		}
	}
	
	public virtual int jerseyNumber // readonly
	{
		get
		{
			return this.m_jerseyNumber;
		}
	}
	
	public virtual int faceType // readonly
	{
		get
		{
			return this.m_faceTypeId;
		}
	}
	
	public virtual int skinColor // readonly
	{
		get
		{
			return this.m_skinColorId;
		}
	}
	
	public virtual int hairStyle // readonly
	{
		get
		{
			return this.m_hairStyleId;
		}
	}
	
	public virtual int hairColor // readonly
	{
		get
		{
			return this.m_hairColorId;
		}
	}

	/// <summary>
	/// A value set here is replaced the next time assignVo sets position to a value from 1 to 5.
	/// </summary>
	public virtual string positionAbbreviation
	{
		get
		{
			return m_positionAbbreviation;
		}
		set
		{
			this.m_positionAbbreviation = value;
		}
	}
	
	public virtual int level
	{
		get
		{
			return m_level;
		}
		set
		{
			m_level = value;
		}
	}
	
	public virtual int maxLevel
	{
		get
		{
			return m_maxLevel;
		}
		set
		{
			m_maxLevel = value;
		}
	}
	
	public virtual int mvp
	{
		get
		{
			return m_mvp;
		}
		set
		{
			m_mvp = value;
		}
	}
	
	public virtual int archetype
	{
		get
		{
			return this.m_archetype;
		}
		set
		{
			this.m_archetype = value;
		}
	}
}
