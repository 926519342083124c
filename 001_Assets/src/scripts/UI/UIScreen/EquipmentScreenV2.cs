/*
 * Shows one selected player card with its three gear slots (head, arms, shoes), lets the player
 * pick a different card, strip all gear, or auto-equip the best gear, and shows base and bonus
 * stats. The selection lives in static fields (s_selectedPlayerCard, s_selectedEquips,
 * prevScreen), so other screens set it before this one opens and read it after it closes. Every
 * redraw goes through initPlayerCardData, which sets the buttons, the card view, the slot icons
 * and the stat rows from the card and a three-slot gear array. Requests go out by writing keys
 * into the deck's apiData and then calling m_game.handleMessage. update polls BaseService.apiData
 * for the card list that fills the chooser popup.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class EquipmentScreenV2 : UIEADBarWindow
{
	/// <summary>
	/// Blocks repeat taps on the card chooser; onClickChoose sets it false and popupChooseCard sets
	/// it back to true.
	/// </summary>
	private bool m_canClick;

	/// <summary>
	/// Card list for the chooser popup; it stays null until update receives "cards", and while it
	/// is null onClickChoose requests the list instead of opening the popup.
	/// </summary>
	private Array m_cards;

	/// <summary>
	/// Message sent by the return button; empty means go to card control. dispose resets it to
	/// empty.
	/// </summary>
	[NonSerialized]
	public static string prevScreen = string.Empty;

	/// <summary>
	/// Card that the chooser popup shows as already marked.
	/// </summary>
	private Card m_selectCard;

	private UICardV2 m_card;

	private UIButton m_cardChooseBtn;

	private UserExperienceBar m_levelBar;

	private Array m_equipments;

	/// <summary>
	/// Shared with other screens and read in _setupLocal, so it must be set before this screen is
	/// built or the screen opens with no card.
	/// </summary>
	[NonSerialized]
	public static PlayerCard s_selectedPlayerCard;

	/// <summary>
	/// Slot array indexed 0 head, 1 arms, 2 shoes; an empty slot holds null.
	/// </summary>
	[NonSerialized]
	public static Array s_selectedEquips;

	/// <summary>
	/// Each tutorial flag makes one tutorial step run at most once per instance: in update,
	/// chooseFinished and onFinishRapidEquip.
	/// </summary>
	private bool m_fte;
	private bool m_fte2;
	private bool m_fte3;

	public EquipmentScreenV2(GameMain p_game)
		: base(p_game)
	{
		m_canClick = true;
		// The layout must be parsed before _setupLocal and _addListener, because both look up
		// views by name.
		parseFile("UIData/EquipmentScreenV2");
		name = "EquipmentScreenV2";
		_setupLocal();
		_addListener();
	}

	public override void update()
	{
		base.update();
		// The "cards" key appears when a card-list response has been stored; the whole block runs
		// once per response because apiData is cleared at the end.
		Array cards = BaseService.apiData[(object)"cards"] as Array;
		if (!RuntimeServices.EqualityOperator(null, cards))
		{
			Array priorityCards = new Array();
			Array otherCards = new Array();
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cards);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is Card))
				{
					// Entries are coerced to Card when they are not already Card instances.
					current = RuntimeServices.Coerce(current, typeof(Card));
				}
				Card card = (Card)current;
				// Cards with cardState 1 keep their order and go first; the others are sorted by
				// sortDeck. For example, states [0,1,0,1] give both state-1 cards first, then the
				// two others in sorted order.
				if (1 == card.cardState)
				{
					priorityCards.Add(card);
					UnityRuntimeServices.Update(enumerator, card);
				}
				else
				{
					otherCards.Add(card);
					UnityRuntimeServices.Update(enumerator, card);
				}
			}
			otherCards = m_game.user.deck.sortDeck(otherCards, 0);
			m_cards = priorityCards.Concat(otherCards);
			// Puts the current selection, with its gear, into the new list so the chooser shows
			// up-to-date data.
			if (!RuntimeServices.EqualityOperator(null, s_selectedPlayerCard))
			{
				updatePlayerCards(s_selectedPlayerCard);
			}
			popupChooseCard();
			// Clearing here stops the next frame from rebuilding the list and reopening the popup.
			BaseService.apiData.Clear();
		}
		if (!m_fte && TutorialController.isStatus(Tutorial.EquipPlayer))
		{
			m_fte = true;
			TutorialController.run();
		}
	}

	private void _setupLocal()
	{
		showPolish = false;
		addCoinsAndDiamonds();
		m_card = getView("cardBackground") as UICardV2;
		m_cardChooseBtn = getView("cardChooseBtn") as UIButton;
		m_card.addClickCallback(new ButtonCallable(this.onClickChoose));
		m_cardChooseBtn.addClickCallback(new ButtonCallable(this.onClickChoose));
		// The deck's apiData is the request buffer later sent by the enhance and take-off
		// messages.
		Hashtable apiData = m_game.user.deck.apiData;
		PlayerCard playerCard = s_selectedPlayerCard as PlayerCard;
		Array selectedEquips = s_selectedEquips;
		m_selectCard = playerCard;
		// The slot array is rebuilt from the card's own headCard, armsCard and shoesCard, so it
		// always has three entries.
		selectedEquips = getSelectedEquipsFromPlayerCard(playerCard);
		if (!RuntimeServices.EqualityOperator(null, playerCard))
		{
			// Clears old keys and seeds the buffer with the card and its current gear only when a
			// card is selected.
			apiData.Clear();
			apiData[(object)"playerCard"] = playerCard;
			apiData[(object)"equipCards"] = selectedEquips;
		}
		initPlayerCardData(playerCard, selectedEquips);
	}

	private void initPlayerCardData(PlayerCard p_playerCard, Array p_selectedEquips)
	{
		// Button state, card view, slot icons and stat rows are refreshed together so they never
		// show different cards.
		initButtonsStatus(p_playerCard);
		initPlayerCard(p_playerCard);
		installEquips(p_selectedEquips);
		initPlayerCardAttributes(p_playerCard, p_selectedEquips);
	}

	private void initPlayerCard(PlayerCard p_playerCard)
	{
		if (!RuntimeServices.EqualityOperator(null, p_playerCard))
		{
			// hasPowerup 2 calls assignCard(card, false, true), 1 calls assignCard(card, true,
			// false), and anything else uses the default overload.
			int powerup = m_game.user.deck.hasPowerup(p_playerCard);
			if (powerup == 2)
			{
				m_card.assignCard(p_playerCard, false, true);
			}
			else if (powerup == 1)
			{
				m_card.assignCard(p_playerCard, true, false);
			}
			else
			{
				m_card.assignCard(p_playerCard);
			}
			// With a card shown, the choose button is hidden, and the card view itself (which has
			// the same callback) reopens the chooser.
			m_cardChooseBtn.visible = false;
		}
		else
		{
			m_cardChooseBtn.visible = true;
		}
	}

	private void initButtonsStatus(PlayerCard p_playerCard)
	{
		// The slot buttons, the strip button and the rapid-equip button work only while a card is
		// selected.
		bool enabled = RuntimeServices.EqualityOperator(p_playerCard, null) ? false : true;
		int i = 0;
		while (i < 3)
		{
			(getView("equipment" + (i + 1)) as UIButton).enabled = enabled;
			i++;
		}
		(getView("unsnatchBtn") as UIButton).enabled = enabled;
		(getView("rapidEquipBtn") as UIButton).enabled = enabled;
	}

	private void installEquips(Array p_selectedEquips)
	{
		GearCard gearCard = null;
		UIButton uIButton = null;
		// Placeholder icons for empty slots, in slot order: head, wrist, shoes.
		Array defaultIcons = new string[3]
		{
			"Card/Equipment/Head",
			"Card/Equipment/Wrist",
			"Card/Equipment/Shose"
		};
		string cardIcon = null;
		Array tierInfo = null;
		for (int i = 0; i < p_selectedEquips.length; i++)
		{
			gearCard = (p_selectedEquips[i] as GearCard);
			// Array index i maps to view "equipment" + (i + 1), so slot 0 is equipment1.
			uIButton = (getView("equipment" + (i + 1)) as UIButton);
			if (!RuntimeServices.EqualityOperator(gearCard, null))
			{
				cardIcon = CardConstants.instance().getCardIcon(gearCard);
				uIButton.normalState = cardIcon;
				uIButton.overState = cardIcon;
				uIButton.downState = cardIcon;
				tierInfo = getEquipColorByTier(gearCard.tier);
				(getView("equipmentName" + (i + 1)) as UILabel).text = tierInfo[0].ToString();
				(getView("equipmentName" + (i + 1)) as UILabel).textColor = tierInfo[1].ToString();
			}
			else
			{
				uIButton.normalState = defaultIcons[i];
				uIButton.overState = defaultIcons[i];
				uIButton.downState = defaultIcons[i];
				(getView("equipmentName" + (i + 1)) as UILabel).text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Returns [localized color name, hex color string] for a gear tier; a tier outside 1–5 falls
	/// back to green. For example, tier 3 gives the TXT_RED text and "0xFF0000".
	/// </summary>
	public static Array getEquipColorByTier(int p_tier)
	{
		string colorName = Localization.getString("TXT_GREEN");
		string colorValue = "0x00FF00";
		switch (p_tier)
		{
		case 1:
			colorName = Localization.getString("TXT_GREEN");
			colorValue = "0x00FF00";
			break;
		case 2:
			colorName = Localization.getString("TXT_BLUE");
			colorValue = "0x0000FF";
			break;
		case 3:
			colorName = Localization.getString("TXT_RED");
			colorValue = "0xFF0000";
			break;
		case 4:
			colorName = Localization.getString("TXT_ORANGE");
			colorValue = "0xFF6100";
			break;
		case 5:
			colorName = Localization.getString("TXT_DIAMOND");
			colorValue = "0xE6E8FA";
			break;
		}
		return new Array
		{
			colorName,
			colorValue
		};
	}

	private void initPlayerCardAttributes(PlayerCard p_playerCard, Array p_selectedEquips)
	{
		// With no card, the stat labels keep whatever they showed before.
		if (!RuntimeServices.EqualityOperator(p_playerCard, null))
		{
			UIContainer uIContainer = getView("statBackground") as UIContainer;
			// Each child of statBackground is one stat row, in the same order as baseValues; child
			// 1 of a row is the value label and child 2 is the bonus label.
			Array statRows = uIContainer.children as Array;
			int speed = p_playerCard.speed;
			int defense = p_playerCard.defense;
			int awareness = p_playerCard.awareness;
			int rebound = p_playerCard.rebound;
			int shoot = p_playerCard.shoot;
			int pass = p_playerCard.pass;
			int dunk = p_playerCard.dunk;
			int bonusSpeed = 0;
			int bonusDefense = 0;
			int bonusAwareness = 0;
			int bonusRebound = 0;
			int bonusShoot = 0;
			int bonusPass = 0;
			int bonusDunk = 0;
			Array baseValues = new Array
			{
				speed,
				defense,
				awareness,
				rebound,
				shoot,
				pass,
				dunk
			};
			Array equips = p_selectedEquips;
			UILabel valueLabel = null;
			UILabel bonusLabel = null;
			GearCard gearCard = null;
			int i = 0;
			i = 0;
			while (i < equips.length)
			{
				gearCard = (equips[i] as GearCard);
				if (!RuntimeServices.EqualityOperator(gearCard, null))
				{
					bonusSpeed += gearCard.speed;
					bonusDefense += gearCard.defense;
					// Gear vision counts toward the awareness row.
					bonusAwareness += gearCard.vision;
					bonusRebound += gearCard.rebound;
					bonusShoot += gearCard.shoot;
					bonusPass += gearCard.pass;
					bonusDunk += gearCard.dunk;
				}
				i++;
			}
			Array bonusValues = new Array
			{
				bonusSpeed,
				bonusDefense,
				bonusAwareness,
				bonusRebound,
				bonusShoot,
				bonusPass,
				bonusDunk
			};
			for (i = 0; i < baseValues.length; i++)
			{
				valueLabel = ((statRows[i] as UIContainer).getChildAt(1) as UILabel);
				bonusLabel = ((statRows[i] as UIContainer).getChildAt(2) as UILabel);
				valueLabel.text = baseValues[i].ToString();
				// For example, base speed 50 with head +3 and shoes +2 shows "50" and "+5".
				bonusLabel.text = RuntimeServices.op_Addition("+", bonusValues[i]);
				if (RuntimeServices.EqualityOperator(bonusValues[i], 0))
				{
					// With a zero bonus, the bonus label is hidden and the value label moves to x
					// 15.
					valueLabel.x = 15f;
					bonusLabel.visible = false;
				}
				else
				{
					valueLabel.x = 0f;
					bonusLabel.visible = true;
				}
			}
		}
	}

	private void _addListener()
	{
		// The slot callback is registered on views equipment1 to equipment6.
		for (int i = 0; i < 6; i++)
		{
			(getView("equipment" + (i + 1)) as UIButton).addClickCallback(new ButtonCallable(this.onClickEquipment));
		}
		(getView("unsnatchBtn") as UIButton).addClickCallback(new ButtonCallable(this.onUnsnatchAllEquipments));
		(getView("rapidEquipBtn") as UIButton).addClickCallback(new ButtonCallable(this.onRapidEquip));
		// Return goes to the previous or card-control screen, and close only clears the shared
		// selection; both clear it.
		addReturnCallback(new ActionCallback(toCardContorl));
		addCloseCallback(new ActionCallback(toHome));
	}

	private void onClickEquipment(UIButton p_button)
	{
		// The slot number is the last character of the button name, so "equipment2" gives 2
		// (1-based).
		int equipType = UnityBuiltins.parseInt(p_button.name.Substring(p_button.name.Length - 1));
		EnhancePlayerScreenV2.m_selectedEquipType = equipType;
		// The shared state is copied before fadeOut because dispose clears s_selectedPlayerCard
		// and prevScreen.
		EnhancePlayerScreenV2.s_selectedEquipments = s_selectedEquips;
		EnhancePlayerScreenV2.s_selectedPlayerCard = s_selectedPlayerCard;
		EnhancePlayerScreenV2.prevEquipScreen = prevScreen;
		fadeOut(new ActionCallback(this.dispose));
		m_game.getUI().showScreen(50);
	}

	private void onUnsnatchAllEquipments(UIButton p_button)
	{
		// Equipped gear is collected before the slots are cleared, so the take-off request lists
		// what was removed.
		Array equipCards = getEquipCards(s_selectedEquips);
		Hashtable apiData = m_game.user.deck.apiData;
		s_selectedEquips = getSelectedEquipsFromPlayerCard(null);
		s_selectedPlayerCard.headCard = null;
		s_selectedPlayerCard.armsCard = null;
		s_selectedPlayerCard.shoesCard = null;
		initPlayerCardData(s_selectedPlayerCard, s_selectedEquips);
		if (!RuntimeServices.EqualityOperator(null, s_selectedPlayerCard))
		{
			updatePlayerCards(s_selectedPlayerCard);
		}
		apiData[(object)"playerCard"] = s_selectedPlayerCard;
		apiData[(object)"unequipCards"] = equipCards;
		// When nothing was equipped, no request is sent and a message popup appears instead.
		if ((apiData[(object)"unequipCards"] as Array).length > 0)
		{
			m_game.handleMessage(0, GameState.TAKEOFF_GEAR_CARD_V2);
		}
		else
		{
			showPopup(Localization.getString("TXT_NO_EQUIPMENTS_TO_TAKEOFF"));
		}
	}

	private void onRapidEquip(UIButton p_button)
	{
		// Deck cards are grouped by gear subtype, and the best eligible card is chosen for each
		// slot.
		Array allCards = m_game.user.deck.getDeckCards(3, 3, false);
		Array headEquipments = getEquipmentsByType(EquipmentType.HEAD, allCards);
		Array armsEquipments = getEquipmentsByType(EquipmentType.ARMS, allCards);
		Array shoesEquipments = getEquipmentsByType(EquipmentType.SHOES, allCards);
		GearCard bestHead = getOptimalEquipment(headEquipments);
		GearCard bestArms = getOptimalEquipment(armsEquipments);
		GearCard bestShoes = getOptimalEquipment(shoesEquipments);
		Array newEquips = new Array(new object[3]);
		Array removedEquips = new Array(new object[3]);
		// An empty slot takes the best candidate, which may be null when none fits.
		if (RuntimeServices.EqualityOperator(s_selectedEquips[0], null))
		{
			s_selectedEquips[0] = bestHead;
			newEquips[0] = bestHead;
		}
		else
		{
			GearCard currentHead = s_selectedEquips[0] as GearCard;
			// An occupied slot is replaced only when the candidate's tier is not lower and its
			// total rating is strictly higher. For example, current tier 2 rating 40 against
			// candidate tier 2 rating 45 is replaced; a candidate of tier 1 rating 60 is not.
			if (!RuntimeServices.EqualityOperator(null, bestHead) && currentHead.tier <= bestHead.tier && currentHead.getTotalRating() < bestHead.getTotalRating())
			{
				removedEquips[0] = currentHead;
				s_selectedEquips[0] = bestHead;
				newEquips[0] = bestHead;
			}
		}
		if (RuntimeServices.EqualityOperator(s_selectedEquips[1], null))
		{
			s_selectedEquips[1] = bestArms;
			newEquips[1] = bestArms;
		}
		else
		{
			GearCard currentArms = s_selectedEquips[1] as GearCard;
			if (!RuntimeServices.EqualityOperator(null, bestArms) && currentArms.tier <= bestArms.tier && currentArms.getTotalRating() < bestArms.getTotalRating())
			{
				removedEquips[1] = currentArms;
				s_selectedEquips[1] = bestArms;
				newEquips[1] = bestArms;
			}
		}
		if (RuntimeServices.EqualityOperator(s_selectedEquips[2], null))
		{
			s_selectedEquips[2] = bestShoes;
			newEquips[2] = bestShoes;
		}
		else
		{
			GearCard currentShoes = s_selectedEquips[2] as GearCard;
			if (!RuntimeServices.EqualityOperator(null, bestShoes) && currentShoes.tier <= bestShoes.tier && currentShoes.getTotalRating() < bestShoes.getTotalRating())
			{
				removedEquips[2] = currentShoes;
				s_selectedEquips[2] = bestShoes;
				newEquips[2] = bestShoes;
			}
		}
		// The chosen slots are written back to the card's gear fields so updateAttributes and the
		// deck see the new gear.
		PlayerCard playerCard = s_selectedPlayerCard;
		object head = s_selectedEquips[0];
		if (!(head is GearCard))
		{
			head = RuntimeServices.Coerce(head, typeof(GearCard));
		}
		playerCard.headCard = (GearCard)head;
		PlayerCard playerCard2 = s_selectedPlayerCard;
		object arms = s_selectedEquips[1];
		if (!(arms is GearCard))
		{
			arms = RuntimeServices.Coerce(arms, typeof(GearCard));
		}
		playerCard2.armsCard = (GearCard)arms;
		PlayerCard playerCard3 = s_selectedPlayerCard;
		object shoes = s_selectedEquips[2];
		if (!(shoes is GearCard))
		{
			shoes = RuntimeServices.Coerce(shoes, typeof(GearCard));
		}
		playerCard3.shoesCard = (GearCard)shoes;
		if (!RuntimeServices.EqualityOperator(null, s_selectedPlayerCard))
		{
			updatePlayerCards(s_selectedPlayerCard);
		}
		Hashtable apiData = m_game.user.deck.apiData;
		apiData[(object)"playerCard"] = s_selectedPlayerCard;
		// Only the slots that changed, with nulls dropped, are sent for equipping.
		apiData[(object)"equipCards"] = getEquipCards(newEquips);
		bool hasRemoved = false;
		for (int i = 0; i < removedEquips.length; i++)
		{
			if (!RuntimeServices.EqualityOperator(null, removedEquips[i]))
			{
				hasRemoved = true;
			}
		}
		// Any displaced gear is sent for take-off before the equip request.
		if (hasRemoved && removedEquips.length > 0)
		{
			apiData[(object)"unequipCards"] = removedEquips;
			m_game.handleMessage(0, GameState.TAKEOFF_GEAR_CARD_V2);
		}
		// When no slot changed, a message popup appears instead of the equip request.
		if ((apiData[(object)"equipCards"] as Array).length > 0)
		{
			m_game.handleMessage(0, GameState.ENHANCE_CARD_V2);
		}
		else
		{
			showPopup(Localization.getString("TXT_NO_EQUIPMENTS_TO_EQUIP"));
		}
	}

	/// <summary>
	/// Replaces the entry with the same id in m_cards, recomputes the gear bonuses, and pushes the
	/// card to the deck.
	/// </summary>
	private void updatePlayerCards(PlayerCard p_playerCard)
	{
		m_selectCard = p_playerCard;
		int i = 0;
		if (!RuntimeServices.EqualityOperator(null, m_cards))
		{
			for (i = 0; i < m_cards.length; i++)
			{
				if ((m_cards[i] as PlayerCard).id == p_playerCard.id)
				{
					m_cards[i] = p_playerCard;
					break;
				}
			}
		}
		updateAttributes(p_playerCard);
		m_game.user.deck.upateCard(p_playerCard);
	}

	/// <summary>
	/// Stores the summed gear stats in the card's b-fields; each field is overwritten rather than
	/// added to, so repeated calls give the same result. Null gear adds nothing, and vision goes to
	/// bAwareness.
	/// </summary>
	public static void updateAttributes(PlayerCard p_playerCard)
	{
		if (!RuntimeServices.EqualityOperator(p_playerCard, null))
		{
			int bonusSpeed = 0;
			int bonusDefense = 0;
			int bonusAwareness = 0;
			int bonusRebound = 0;
			int bonusShoot = 0;
			int bonusPass = 0;
			int bonusDunk = 0;
			Array equips = new GearCard[3]
			{
				p_playerCard.headCard,
				p_playerCard.armsCard,
				p_playerCard.shoesCard
			};
			GearCard gearCard = null;
			int i = 0;
			i = 0;
			while (i < equips.length)
			{
				gearCard = (equips[i] as GearCard);
				if (!RuntimeServices.EqualityOperator(gearCard, null))
				{
					bonusSpeed += gearCard.speed;
					bonusDefense += gearCard.defense;
					bonusAwareness += gearCard.vision;
					bonusRebound += gearCard.rebound;
					bonusShoot += gearCard.shoot;
					bonusPass += gearCard.pass;
					bonusDunk += gearCard.dunk;
				}
				i++;
			}
			p_playerCard.bSpeed = bonusSpeed;
			p_playerCard.bDefense = bonusDefense;
			p_playerCard.bAwareness = bonusAwareness;
			p_playerCard.bRebound = bonusRebound;
			p_playerCard.bShoot = bonusShoot;
			p_playerCard.bPass = bonusPass;
			p_playerCard.bDunk = bonusDunk;
		}
	}

	/// <summary>
	/// Shows a popup on the error layer with its icon hidden and a confirm button.
	/// </summary>
	private void showPopup(string p_promptInfo)
	{
		ErrorPopup popup = new ErrorPopup(m_game, "Error", p_promptInfo, true, "CX");
		(popup as BasePopup).showIcon(false);
		popup.setButtonText(Localization.getString("TXT_BUTTON_CONFIRM"));
		m_game.getUI().errorLayer.addElement(popup);
	}

	/// <summary>
	/// Returns the non-null entries in order; for example, [head, null, shoes] gives [head, shoes].
	/// </summary>
	private Array getEquipCards(Array p_selectedEquips)
	{
		Array array = new Array();
		for (int i = 0; i < p_selectedEquips.length; i++)
		{
			if (!RuntimeServices.EqualityOperator(p_selectedEquips[i], null))
			{
				array.push(p_selectedEquips[i]);
			}
		}
		return array;
	}

	/// <summary>
	/// Returns the highest-rated card whose tier does not exceed the selected player card's tier.
	/// Because the test is &gt;=, the later card wins a tie. A null or empty list, or no card that
	/// fits, gives null.
	/// </summary>
	private GearCard getOptimalEquipment(Array p_equipmentsCard)
	{
		GearCard result = null;
		int bestRating = 0;
		if (!RuntimeServices.EqualityOperator(p_equipmentsCard, null) && p_equipmentsCard.length != 0)
		{
			GearCard gearCard = null;
			for (int i = 0; i < p_equipmentsCard.length; i++)
			{
				gearCard = (p_equipmentsCard[i] as GearCard);
				if (gearCard.tier <= s_selectedPlayerCard.tier && gearCard.getTotalRating() >= bestRating)
				{
					object candidate = p_equipmentsCard[i];
					if (!(candidate is GearCard))
					{
						candidate = RuntimeServices.Coerce(candidate, typeof(GearCard));
					}
					result = (GearCard)candidate;
					bestRating = gearCard.getTotalRating();
				}
			}
		}
		return result;
	}

	private Array getEquipmentsByType(EquipmentType p_equipType, Array l_allEquipments)
	{
		Array array = new Array();
		Card card = null;
		for (int i = 0; i < l_allEquipments.length; i++)
		{
			card = (l_allEquipments[i] as Card);
			// Gear subtype is compared with the integer value of the enum.
			if (card.subtype == (int)p_equipType)
			{
				array.push(card);
			}
		}
		return array;
	}

	/// <summary>
	/// Returns the card's seven base stats in row order, or seven zeros when the card is null.
	/// </summary>
	private Array getAddAttributesValueFromPlayerCard(PlayerCard p_playerCard)
	{
		Array values = new int[7]
		{
			0,
			0,
			0,
			0,
			0,
			0,
			0
		};
		int speed = 0;
		int defense = 0;
		int awareness = 0;
		int rebound = 0;
		int shoot = 0;
		int pass = 0;
		int dunk = 0;
		if (!RuntimeServices.EqualityOperator(p_playerCard, null))
		{
			speed += p_playerCard.speed;
			defense += p_playerCard.defense;
			awareness += p_playerCard.awareness;
			rebound += p_playerCard.rebound;
			shoot += p_playerCard.shoot;
			pass += p_playerCard.pass;
			dunk += p_playerCard.dunk;
		}
		return values = new int[7]
		{
			speed,
			defense,
			awareness,
			rebound,
			shoot,
			pass,
			dunk
		};
	}

	private void onClickChoose(UIButton p_button)
	{
		if (m_canClick)
		{
			m_canClick = false;
			// With no list yet, asks for the player cards; update opens the popup when they
			// arrive, and taps stay blocked until then.
			if (RuntimeServices.EqualityOperator(null, m_cards))
			{
				m_game.handleMessage(0, GameState.GET_PLAYER);
			}
			else
			{
				popupChooseCard();
			}
		}
	}

	private void popupChooseCard()
	{
		m_canClick = true;
		// Screen 48 opens over this one; the hashtable maps each pre-marked card to true.
		ChooseCardPopup chooseCardPopup = m_game.getUI().showScreenOver(48) as ChooseCardPopup;
		Hashtable hashtable = new Hashtable();
		if (!RuntimeServices.EqualityOperator(null, m_selectCard))
		{
			hashtable[m_selectCard] = (object)true;
		}
		chooseCardPopup.addCloseCallback(new ActionCallable<Hashtable>(chooseFinished));
		chooseCardPopup.populateData(m_cards, hashtable, 1);
	}

	private void toCardContorl()
	{
		// The shared selection is cleared before leaving.
		setPlayerCardData(null, (Array)null);
		if (prevScreen != string.Empty)
		{
			m_game.handleMessage(0, prevScreen);
		}
		else
		{
			m_game.handleMessage(0, GameState.GOTO_CARDCONTROL);
		}
	}

	private void toHome()
	{
		setPlayerCardData(null, (Array)null);
	}

	/// <summary>
	/// Redraws from the shared state once an outside step has finished a rapid equip.
	/// </summary>
	public virtual void onFinishRapidEquip()
	{
		initPlayerCardData(s_selectedPlayerCard, s_selectedEquips);
		if (!m_fte3 && TutorialController.isStatus(Tutorial.EquipPlayer))
		{
			m_fte3 = true;
			TutorialController.run();
		}
	}

	private void chooseFinished(Hashtable p_selectCard)
	{
		if (p_selectCard.Count > 0)
		{
			// The chosen card is a key of the result; if there are several keys, the last one
			// enumerated wins. An empty result clears the selection.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(p_selectCard.Keys);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				m_selectCard = (current as Card);
				UnityRuntimeServices.Update(enumerator, current);
			}
		}
		else
		{
			m_selectCard = null;
		}
		Array selectedEquipsFromPlayerCard = getSelectedEquipsFromPlayerCard(m_selectCard as PlayerCard);
		// The new card and its gear become the shared state, then the screen redraws from it.
		setPlayerCardData(m_selectCard as PlayerCard, selectedEquipsFromPlayerCard);
		initPlayerCardData(s_selectedPlayerCard, s_selectedEquips);
		// Kept in step with the shared card so the next chooser marks it.
		m_selectCard = s_selectedPlayerCard;
		if (!m_fte2 && TutorialController.isStatus(Tutorial.EquipPlayer))
		{
			m_fte2 = true;
			TutorialController.run();
		}
	}

	/// <summary>
	/// Always returns three entries in head, arms, shoes order; a null card gives three nulls so
	/// slot indexes stay valid.
	/// </summary>
	private Array getSelectedEquipsFromPlayerCard(PlayerCard p_playerCard)
	{
		Array array = new Array();
		if (!RuntimeServices.EqualityOperator(p_playerCard, null))
		{
			array.push(p_playerCard.headCard as GearCard);
			array.push(p_playerCard.armsCard as GearCard);
			array.push(p_playerCard.shoesCard as GearCard);
		}
		else
		{
			array.push(null);
			array.push(null);
			array.push(null);
		}
		return array;
	}

	public override void dispose()
	{
		base.dispose();
		// Clears the shared card and prevScreen but leaves s_selectedEquips as it is.
		s_selectedPlayerCard = null;
		prevScreen = string.Empty;
		m_selectCard = null;
		m_cards = null;
		m_card = null;
		m_cardChooseBtn = null;
	}

	/// <summary>
	/// Sets both shared fields together; passing null for both clears the selection.
	/// </summary>
	public static void setPlayerCardData(PlayerCard p_playerCard, Array p_equips)
	{
		s_selectedPlayerCard = p_playerCard;
		s_selectedEquips = p_equips;
	}
}
