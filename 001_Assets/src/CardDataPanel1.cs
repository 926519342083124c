/*
 * Shows one player card's detail page: the card art, an experience bar, three equipment slots and
 * seven attribute rows with gear bonuses. The card comes from the static s_selectedPlayerCard,
 * which setPlayerCardData must set before the constructor runs, because setup reads it at once and
 * dereferences its cardState. initPlayerCardData fills the bar, the card, the equipment icons and
 * the stats in that order, and the equipment list it builds is shared by the icon and stat steps.
 */
namespace Assets.Scripts.Com.Talverel.Fanta.Card.UI
{
	using System;
	using UnityScript.Lang;
	using Boo.Lang;
	
	[System.Serializable]
	public class CardDataPanel1 : UIWindow
	{	
		private UICardV2 m_card;
		
		private UILabel m_maxLv;
		
		private UserExperienceBar m_levelBar;
		
		[System.NonSerialized]
		public static PlayerCard s_selectedPlayerCard;
		
		protected GameMain m_game;
		
		public CardDataPanel1(GameMain p_game) : base()
		{
			m_game = p_game;
			parseFile("UIData/CardDataPanel1");
			name = "cardDataPanel1";
			_setupLocal();
		}
		
		private void _setupLocal()
		{
			m_card = getView("cardBackground") as UICardV2;
			m_maxLv = getView("maxLbl") as UILabel;
			UIImage levelBg = getView("levelBar") as UIImage;
			UIMeterFill levelFill = getView("levelFill") as UIMeterFill;
			UIMeterFill expectFill = getView("expectLevelFill") as UIMeterFill;
			UILabel levelText = getView("levelMax") as UILabel;
			// The bar needs the level and expected-fill meters, its background and the max label,
			// all taken from the parsed layout before initPlayerCardData runs.
			m_levelBar = new UserExperienceBar(expectFill, levelBg, levelFill, m_game, levelText);
			initPlayerCardData(s_selectedPlayerCard);
			UIImage lineup = getView("lineup") as UIImage;
			// The "lineup" marker is shown only when the card's cardState equals 1.
			if (1 == s_selectedPlayerCard.cardState)
			{
				lineup.visible = true;
			}
			else
			{
				lineup.visible = false;
			}
		}
		
		private void initPlayerCardData(PlayerCard p_playerCard)
		{
			initExp(p_playerCard);
			initPlayerCard(p_playerCard);
			UnityScript.Lang.Array selectedEquips = getSelectedEquipsFromPlayerCard(p_playerCard);
			installEquips(selectedEquips);
			initPlayerCardAttributes(p_playerCard, selectedEquips);
		}
		
		private void initExp(PlayerCard p_playerCard)
		{
			int level = p_playerCard.level;
			// The bar's target is the total experience needed for the next level; at or above
			// maxLevel it is set to exp over exp, so it shows full.
			int expectedExpTotal = CardConstants.instance().getPlayerTotalExpToReach(level + 1);
			m_levelBar.setExp(p_playerCard.exp, expectedExpTotal);
			if (p_playerCard.level >= p_playerCard.maxLevel)
			{
				m_levelBar.setExp(p_playerCard.exp, p_playerCard.exp);
			}
			m_maxLv.text = "Max " + p_playerCard.maxLevel;
		}
		
		private void initPlayerCard(PlayerCard p_playerCard)
		{
			// The deck's power-up flag picks the assignCard overload: 2 sets the third argument, 1
			// sets the second, and any other value uses the plain call.
			int powerUpFlag = m_game.user.deck.hasPowerup(p_playerCard);
			if (2 == powerUpFlag)
			{
				m_card.assignCard(p_playerCard, false, true);
			}
			else if (1 == powerUpFlag)
			{
				m_card.assignCard(p_playerCard, true, false);
			}
			else
			{
				m_card.assignCard(p_playerCard);
			}
		}
		
		private void installEquips(UnityScript.Lang.Array p_selectedEquips)
		{
			GearCard gearCard = null;
			UIImage icon = null;
			UnityScript.Lang.Array defaultIcons = new UnityScript.Lang.Array(new String[]{"Card/Equipment/Head","Card/Equipment/Wrist","Card/Equipment/Shose"});
			String gearIcon = null;
			// Slot i fills view "equipment" + (i + 1); an empty slot gets the default icon at the
			// same index, so the list must follow head, wrist, shoes order and hold at most three
			// entries.
			for (int i = 0; i < p_selectedEquips.length; i++)
			{
				gearCard = p_selectedEquips[i] as GearCard;
				icon = getView("equipment" + (i + 1)) as UIImage;
				if (null != gearCard)
				{
					gearIcon = CardConstants.instance().getCardIcon(gearCard);
					icon.image = gearIcon;
				}
				else
				{
					icon.image = defaultIcons[i];
				}
			}
		}
		
		private void initPlayerCardAttributes(PlayerCard p_playerCard, UnityScript.Lang.Array p_selectedEquips)
		{
			if (null == p_playerCard)
				return;
			UIContainer statsBackground = getView("statBackground") as UIContainer;
			UnityScript.Lang.Array stats = statsBackground.children as UnityScript.Lang.Array;
			int speed = p_playerCard.speed;
			int defense = p_playerCard.defense;
			int awareness = p_playerCard.awareness;
			int rebound = p_playerCard.rebound;
			int shoot = p_playerCard.shoot;
			int pass = p_playerCard.pass;
			int dunk = p_playerCard.dunk;
			int speedAdd = 0;
			int defenseAdd = 0;
			int awarenessAdd = 0;
			int reboundAdd = 0;
			int shootAdd = 0;
			int passAdd = 0;
			int dunkAdd = 0;
			UnityScript.Lang.Array playerStats = new UnityScript.Lang.Array {speed,defense,awareness,rebound,shoot,pass,dunk};
			UnityScript.Lang.Array equipedCards = p_selectedEquips;
			UILabel stat = null;
			UILabel attributeAdd = null;
			GearCard card = null;
			// Bonuses from every equipped gear card are summed per attribute; gear vision feeds
			// awareness. Example: head speed 3 and shoes speed 2 give speedAdd 5.
			for (int i = 0; i < equipedCards.length; i++)
			{
				card = equipedCards[i] as GearCard;
				if (null != card)
				{
					speedAdd += card.speed;
					defenseAdd += card.defense;
					awarenessAdd += card.vision;
					reboundAdd += card.rebound;
					shootAdd += card.shoot;
					passAdd += card.pass;
					dunkAdd += card.dunk;
				}
			}
			UnityScript.Lang.Array playerStatAdd = new UnityScript.Lang.Array {speedAdd,defenseAdd,awarenessAdd,reboundAdd,shootAdd,passAdd,dunkAdd};
			// Rows are matched by index to statBackground's children, so the layout must list
			// speed, defense, awareness, rebound, shoot, pass, dunk in that order. Each row uses
			// child 1 for the base value and child 2 for the bonus; a zero bonus hides the bonus
			// label and moves the value to x 15.
			for (int i = 0; i < playerStats.length; i++)
			{
				stat = (stats[i] as UIContainer).getChildAt(1) as UILabel;
				attributeAdd = (stats[i] as UIContainer).getChildAt(2) as UILabel;
				stat.text = "" + playerStats[i];
				attributeAdd.text = "+" + playerStatAdd[i];
				if (0 == (int)playerStatAdd[i])
				{
					stat.x = 15;
					attributeAdd.visible = false;
				}
				else
				{
					stat.x = 0;
					attributeAdd.visible = true;
				}
			}
		}
		
		public override void dispose()
		{
			base.dispose();
		}
		
		private UnityScript.Lang.Array getSelectedEquipsFromPlayerCard(PlayerCard p_playerCard)
		{
			// Always returns three entries, one per slot; a null card gives three nulls, so every
			// slot shows its default icon and no bonus is added.
			UnityScript.Lang.Array selectedEquipsFromPlayerCard = new UnityScript.Lang.Array();
			if (null != p_playerCard)
			{
				selectedEquipsFromPlayerCard.push(p_playerCard.headCard as GearCard);
				selectedEquipsFromPlayerCard.push(p_playerCard.armsCard as GearCard);
				selectedEquipsFromPlayerCard.push(p_playerCard.shoesCard as GearCard);
			}
			else
			{
				selectedEquipsFromPlayerCard.push(null);
				selectedEquipsFromPlayerCard.push(null);
				selectedEquipsFromPlayerCard.push(null);
			}
			return selectedEquipsFromPlayerCard;
		}
		
		public static void setPlayerCardData(PlayerCard p_playerCard)
		{
			s_selectedPlayerCard = p_playerCard;
		}
	}

}
