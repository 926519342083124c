/*
 * Holds one shared instance that turns card data into numbers and sprite paths for card screens.
 * The gear icon lookup is read from a JSON resource when the instance is first created, while the
 * experience, enhance-cost and sell tables stay null until setTables receives the decoded server
 * hash, so the lookup methods that use those tables must be called after it. The path helpers
 * build resource names from a card's tier, generation and type. The draw methods fill labels and
 * images, and the static pip helpers install per-index callbacks on a page table.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CardConstants 
{
	[NonSerialized]
	public static string[] TIER_COLORS = new string[] { "green", "blue", "red", "bronze", "silver", "gold" };

	[NonSerialized]
	private static CardConstants s_instance;
	
	/// <summary>
	/// Maps a card's icon id, as a string, to the gear sprite name used in place of it.
	/// </summary>
	private Hashtable m_gearIconLookup;
	
	private object[] m_playerExpTable;
	private object[] m_userExpTable;
	private object[] m_enhanceCostTable;
	
	private Hashtable m_sellPlayer;
	private Hashtable m_sellGear;

    private CardConstants()
    {
        m_gearIconLookup = MiniJSON.MiniJSON.jsonDecode(((TextAsset)Resources.Load("UIData/gearCardIcons")).text) as Hashtable;
	}
	
	public virtual void setTables(Hashtable p_hash)
	{
        // Each list is copied into an array so it can be indexed by level; a missing key gives
        // null and the ToArray call then throws.
        object[] experienceTableOfPlayer = (object[])(p_hash["experienceTableOfPlayer"] as ArrayList).ToArray();
        object[] experienceTableOfTeam = (object[])(p_hash["experienceTableOfTeam"] as ArrayList).ToArray();
        object[] enhanceCostList = (object[])(p_hash["enhanceCostList"] as ArrayList).ToArray();

		
		// Both sell maps are keyed by tier as a string and hold inner maps keyed by generation as
		// a string.
		Hashtable sellPlayer = p_hash["mapSellPlayerCardVal"] as Hashtable;
		Hashtable sellGear = p_hash["mapSellGearCardVal"] as Hashtable;
		
		m_playerExpTable = experienceTableOfPlayer;
		m_enhanceCostTable = enhanceCostList;
		m_userExpTable = experienceTableOfTeam;
		
		m_sellPlayer = sellPlayer;
		m_sellGear = sellGear;
	}
	
	public virtual int getEvolveCost(Card p_card)
	{
		return p_card.evolveCost;
	}
	
	/// <summary>
	/// The instance is created lazily on the first call, and its constructor loads the icon
	/// resource at that point.
	/// </summary>
	public static CardConstants instance()
	{
		if(null == s_instance)
            s_instance = new CardConstants();
		
		return s_instance;
	}
	
	public virtual int getSellValue(Card p_card)
	{
		// Only types 4 and 3 have sell tables; any other type skips both lookups and returns 0.
		int cardType = p_card.type;
		float sellVal = 0;
		
		Hashtable sellTable = null;
		switch (cardType)
		{
			case 4:
                sellTable = m_sellPlayer[string.Empty + p_card.tier] as Hashtable;
				break;
				
			case 3:
                sellTable = m_sellGear[string.Empty + p_card.tier] as Hashtable;
				break;
		}
		
		// A missing tier or generation entry leaves the value at 0 instead of throwing.
		if(null != sellTable && null != sellTable[string.Empty + p_card.generation])
            sellVal = float.Parse(sellTable[string.Empty + p_card.generation].ToString());
		
		// The table value for a type 4 card is a per-rating rate, so the card's rating scales it.
		// For example, rate "1.5" and rating 80 give 120.
		if(cardType == 4)
            sellVal = ((PlayerCard)p_card).rating * sellVal;
		
		// Floor drops the fractional part, so 120.9 returns 120.
		return (int)Mathf.Floor(sellVal);
	}
	
	public virtual int getEnhanceCost(PlayerCard p_card, Card p_card2)
	{
		// The table holds four entries per tier, one per generation, so tier 2 generation 3 reads
		// index (2-1)*4 + 3-1 = 6. The second card supplies the column key, for example tier 1
		// generation 2 reads "tier1Stage2Cost".
		int index = (((Card)p_card).tier - 1) * 4 + ((Card)p_card).generation - 1;
		Hashtable table = m_enhanceCostTable[index] as Hashtable;
		
		return int.Parse(table["tier" + p_card2.tier + "Stage" + p_card2.generation + "Cost"].ToString());
	}
	
	public virtual string getCardIcon(Card p_card)
	{
		string icon = null;
		string iconId = p_card.icon;
		
		// When the icon id has a gear lookup entry, the mapped name replaces it, but only the gear
		// branch below uses the mapped name.
		if(null != m_gearIconLookup[string.Empty + p_card.icon])
            iconId = m_gearIconLookup[string.Empty + p_card.icon].ToString();
		
		if(p_card.type == 4)
        {
			// Type 4 icons must parse as integers, or int.Parse throws.
			int num = int.Parse(p_card.icon.ToString());
			switch(num)
			{
				// These four ids reuse the sprite ten below them, so 85 gives "Card
				// Pieces/Player/Card75".
				case 82:
				case 85:
				case 87:
				case 89:
					num -= 10;
					break;
			}

            icon = "Card Pieces/Player/Card" + num;
        }
		else
            icon = "Card Pieces/Gear/" + iconId;
			
		return icon;
	}
	
	public virtual string getCardBackgroundSmall(Card p_card)
	{
		string icon = null;
		int tier = p_card.tier;
		switch(tier)
		{
			case 1:
                icon = "Card Pieces/Card_Green_E";
				break;
			case 2:
                icon = "Card Pieces/Card_Blue_E";
				break;
			case 3:
                icon = "Card Pieces/Card_Red_E";
				break;
			case 4:
                icon = "Card Pieces/Card_Bronze_E";
				break;
			case 5:
                icon = "Card Pieces/Card_Silver_E";
				break;
			case 6:
                icon = "Card Pieces/Card_Gold_E";
				break;			
		}
		
        // The generation is added to the tier prefix, so tier 3 generation 2 gives "Card
        // Pieces/Card_Red_E2_LG". A tier outside 1 to 6 leaves the prefix null, and the result is
        // then only "2_LG".
        icon += p_card.generation + "_LG";
			
		return icon;
	}
	
	public virtual Hashtable gearIconLookup
	{
		get { return m_gearIconLookup; }
	}
	
	/// <summary>
	/// Returns null for a tier outside 1 to 6, and callers assign that null straight to the image.
	/// </summary>
	public virtual string getCardBackgroundLargeV2(Card p_card)
	{
		string icon = null;
		int tier = p_card.tier;
		switch(tier)
		{
			case 1:
				icon = "Card Pieces/BG_Green";
				break;
			case 2:
				icon = "Card Pieces/BG_Red";
				break;
			case 3:
				icon = "Card Pieces/BG_Purple";
				break;
			case 4:
				icon = "Card Pieces/BG_Orange";
				break;
			case 5:
				icon = "Card Pieces/BG_Diamond";
				break;
			case 6:
				icon = "Card Pieces/BG_Gold";
				break;			
		}
			
		return icon;
	}
	
	public static void drawGenerationPipsV2(UIPageTable p_pageTable)
	{
		// The callback runs once per pip child. With generation 3, indices 0 to 2 get the star and
		// indices 3 and 4 get an empty image name.
		p_pageTable.callback = new CallableAction((Action<object, int>)delegate(object p_data, int p_index) {
			Card card = p_data as Card;
			UIImage pipImg = (p_pageTable.getChildAt(p_index) as UIImage);
			
			string filled = "Match/Star";		
			
			string unfilled = string.Empty;
			
			if(p_index <= card.generation - 1) { pipImg.image = filled; } else { pipImg.image = unfilled; }
		});
	}
	
	public static void drawGenerationPips(UIPageTable p_pageTable)
	{
		p_pageTable.callback = new CallableAction((Action<object, int>)delegate(object p_data, int p_index) {
			Card card = p_data as Card;
			UIImage pipImg = (p_pageTable.getChildAt(p_index) as UIImage);
			
			// Despite its name, this holds the filled pip sprite for the card's tier, and a tier
			// outside 1 to 6 leaves it null.
			string tierEmpty = null;
			int tier = card.tier;
			string unfilled = "Card Pieces/CardPIP_EMPTY_T4_LG";
			switch (tier)
			{
				case 1:
					tierEmpty = "Card Pieces/CardPIP_Green_T4_LG";
					break;

				case 2:
					tierEmpty = "Card Pieces/CardPIP_Blue_T4_LG";
					break;

				case 3:
					tierEmpty = "Card Pieces/CardPIP_Red_T4_LG";
					break;

				case 4:
					tierEmpty = "Card Pieces/CardPIP_Bronze_T4_LG";
					break;

				case 5:
					tierEmpty = "Card Pieces/CardPIP_Silver_T4_LG";
					break;

				case 6:
					tierEmpty = "Card Pieces/CardPIP_Gold_T4_LG";
					break;
			}
			
			if(p_index <= card.generation - 1) { pipImg.image = tierEmpty; } else { pipImg.image = unfilled; }
		});
	}
	
	public virtual string getCardStripe(Card p_card)
	{
		string icon = "Card Pieces/";
		int genOffset = 0;
		if(p_card.type == 3) 
        {
			icon += "Gear/";
			genOffset = 0;
			// Gear cards of generation 1 have no stripe, so the caller gets an empty path.
			if(p_card.generation == 1) return string.Empty;
		}
		int num = p_card.generation + genOffset;
		// The generation is capped at 4, so tier 5 generation 6 gives "Card
		// Pieces/CardHUD_Silver_E4_LG", and gear tier 1 generation 2 gives "Card
		// Pieces/Gear/CardHUD_Green_E2_LG".
		num = Mathf.Min(num, 4);
		int tier = p_card.tier;
		switch(tier)
		{
			case 1:
                icon += "CardHUD_Green_E";
				break;
			case 2:
                icon += "CardHUD_Blue_E";
				break;
			case 3:
                icon += "CardHUD_Red_E";
				break;
			case 4:
                icon += "CardHUD_Bronze_E";
				break;
			case 5:
                icon += "CardHUD_Silver_E";
				break;
			case 6:
                icon += "CardHUD_Gold_E";
				break;			
		}
		
        icon += num + "_LG";
					
		return icon;
	}
	
	public virtual void drawPlayerCardV2(PlayerCard p_card, UIImage p_realBack, UILabel p_name, UIImage p_powerup, bool p_showPowerup, 
							UIPageTable p_pips, UIImage p_lvMax, UILabelBMF p_rating, UIImage p_icon, UILabel p_position)
	{
		UIContainer realBack = p_realBack;
		UILabel name = p_name;
		UIImage powerup = p_powerup;
		UIPageTable pips = p_pips;
		UIImage lvMax = p_lvMax;
		UILabelBMF rating = p_rating;
		UIImage icon = p_icon;
		UILabel position = p_position;
		
		// The background is set only when the container is actually an image.
		UIImage elem = realBack as UIImage;
		if(null != elem) 
		{
			string icon1 = this.getCardBackgroundLargeV2(p_card);
			elem.image = icon1;
		}					
		
		// At max level the level prefix is replaced by spaces and the max-level image is shown.
		// The powerup image is shown only in this case, and only if the flag asks for it.
		if(p_card.level >= p_card.maxLevel)
		{
			powerup.visible = p_showPowerup;
			name.text = "         " + p_card.name;
			lvMax.visible = true;
		}
		else
		{
			powerup.visible = false;
			name.text = "Lv." + p_card.level.ToString() + " " + p_card.name;					
			lvMax.visible = false;
		}
		
		icon.image = getCardIcon(p_card);					
		position.text = p_card.positionAbbreviation;
		
		// A positive preview rating is shown instead of the current total.
		if(p_card.previewRating > 0)
			rating.text = string.Empty + p_card.previewRating;
		else
			rating.text = string.Empty + p_card.totalRating;
		
		// Five copies of the card give the pip table five children, and its callback draws each
		// one by index against the card's generation.
		pips.data = new PlayerCard[] { p_card, p_card, p_card, p_card, p_card };

	}
	
	public virtual void drawOtherCardV2(Card p_card, UIImage p_realBack, UILabel p_name, UIImage p_powerup, bool p_showPowerup, 
							UIPageTable p_pips, UILabelBMF p_rating, UIImage p_icon, UILabel p_position, UILabel p_skill)
	{
		UIContainer realBack = p_realBack;
		UILabel name = p_name;
		UIImage powerup = p_powerup;
		UIPageTable pips = p_pips;
		UILabelBMF rating = p_rating;
		UIImage icon = p_icon;
		UILabel position = p_position;
		UILabel skill = p_skill;
		
		UIImage elem = realBack as UIImage;
		if(null != elem) 
		{
			string icon1 = this.getCardBackgroundLargeV2(p_card);
			elem.image = icon1;
		}	
		
		powerup.visible = p_showPowerup;
		name.text = p_card.name;
		icon.image = getCardIcon(p_card);					
		position.text = "装 备";
		
		pips.data = new Card[] { p_card, p_card, p_card, p_card, p_card };
		
		int totalSkill = 0;
		
		if(p_card.type == 3)
		{
			int skillCount = 0;
			skill.text = string.Empty;
			GearCard gPetrosa = p_card as GearCard;
			PlayerSkill[] skillList = new PlayerSkill[] { PlayerSkill.Shoot, PlayerSkill.Dunk, PlayerSkill.Defense, PlayerSkill.Rebound, PlayerSkill.Pass, PlayerSkill.Awareness, PlayerSkill.Speed};
			// The three slots hold skill ids, filled in list order with the first three skills
			// whose value is positive. Slots left unfilled keep 1000.
			int[] skillIndices = new int[] { 1000, 1000, 1000 };
			
			for(int i = 0; i < skillList.Length; i++)
			{
				int skillToDraw = gPetrosa.getSkill((int)skillList[i]);
				if(skillToDraw > 0 && skillCount < 3)
				{
					skillIndices[skillCount] = (int)skillList[i];
					skillCount++;
				}
			}

			bool sorted = false;
			// A bubble sort orders the three slots by skill value, highest first, and repeats
			// passes until a pass makes no swap.
			while(!sorted)
			{
				sorted = true;
				
				for(int i = 0; i < skillIndices.Length - 1; i++)
				{
					int valA = gPetrosa.getSkill(skillIndices[i]);
					int valB = gPetrosa.getSkill(skillIndices[i + 1]);
					
					if(valA < valB)
					{
						sorted = false;
						int temp = skillIndices[i];
						skillIndices[i] = skillIndices[i + 1];
						skillIndices[i + 1] = temp;
					}
				}
			}
			
			for(int i = 0; i < skillCount; i++)
			{
				string gearSkill = null;
				int skillGet = skillIndices[i];
				// The skill id, not its position, picks the localized label. Ids outside 0 to 6
				// leave it null.
				switch(skillGet)
				{
					case 0:
						gearSkill = Localization.getString("TXT_SKILL_SHOOT_SPACED");
						break;
						
					case 1:
						gearSkill = Localization.getString("TXT_SKILL_DUNK_SPACED");
						break;
						
					case 2:
						gearSkill = Localization.getString("TXT_SKILL_DEFENSE_SPACED");
						break;
						
					case 3:
						gearSkill = Localization.getString("TXT_SKILL_REBOUND_SPACED");
						break;
						
					case 4:
						gearSkill = Localization.getString("TXT_SKILL_PASS_SPACED");
						break;
						
					case 5:
						gearSkill = Localization.getString("TXT_SKILL_VISION_SPACED");
						break;
						
					case 6:
						gearSkill = Localization.getString("TXT_SKILL_SPEED_SPACED");
						break;
				}
				
				totalSkill += gPetrosa.getSkill(skillIndices[i]);
				skill.text += gearSkill + "  " + "+" + gPetrosa.getSkill(skillIndices[i]);
				
				// Here i is at most 2, so every skill line ends with a newline.
				if(i < 3)
					skill.text += "\n";
			}
		}
		
		// The rating label shows the sum of the listed gear skill values, and it shows "0" for a
		// non-gear card, whose skill label is left unchanged.
		rating.text = totalSkill.ToString();
	}
	
	public virtual int getPlayerTotalExpToReach(int p_level)
	{		
		int expCost;
		// Levels are 1-based. Level 0, or a level past the end of the table, throws
		// IndexOutOfRangeException, and calling this before setTables throws on the null table.
		object expObj = m_playerExpTable[p_level - 1];
		Hashtable expHash = expObj as Hashtable;
		if(null != expHash && null != expHash["totalReqExp"])
        {
			int total = int.Parse(expHash["totalReqExp"].ToString());
			expCost = total;
		}
		else 
			expCost = 999999;	
			
		return expCost;
	}
	
	public virtual int getPlayerExpToReach(int p_level)
	{		
		int expCost;
		object expObj = m_playerExpTable[p_level - 1];
		Hashtable expHash = expObj as Hashtable;
		if(null != expHash && null != expHash["requiredExp"])
        {
			int next = int.Parse(expHash["requiredExp"].ToString());
			expCost = next;
		}
		else 
			expCost = 999999;	
			
		return expCost;
	}	
	
	public virtual int getUserTotalExpToLevel(int p_level)
	{		
		int expCost;
		// Uses the team table from setTables with the same 1-based indexing and the same 999999
		// fallback as the player lookups.
		object expObj = m_userExpTable[p_level - 1];
		Hashtable expHash = expObj as Hashtable;
		if(null != expHash && null != expHash["totalXp"])
        {
			int total = int.Parse(expHash["totalXp"].ToString());
			expCost = total;
		}
		else 
			expCost = 999999;	
			
		return expCost;
	}
	
	public virtual int getUserExpToLevel(int p_level)
	{		
		int expCost;
		object expObj = m_userExpTable[p_level - 1];
		Hashtable expHash = expObj as Hashtable;
		if(null != expHash && null != expHash["requiredXp"])
        {
			int next = int.Parse(expHash["requiredXp"].ToString());
			expCost = next;
		}
		else 
			expCost = 999999;	
			
		return expCost;
	}		
	
}
