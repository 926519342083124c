using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class Deck
{
	[System.NonSerialized]
	private static int RECYCLE_SIZE = 5;
	// lineup is stored in a separate variable to manage references
	private Array m_deck;
	private Array m_lineup;
	private Array m_storage;
	private User m_user;
	private int m_deckSize;
	private Hashtable m_apiData;
	private Hashtable m_newCards;
	
	private Dictionary<int, int> m_collectionHash = new Dictionary<int, int>(); //key:baseId, value:count
	
	/// <summary>
	/// All three card lists start empty rather than null. cardState decides which list a card lives
	/// in: 0 or 2 deck, 1 lineup, 3 storage.
	/// </summary>
	public Deck(User p_user)
	{		
		m_apiData = new Hashtable();
		m_newCards = new Hashtable();
		m_user = p_user;
		m_lineup = new Array();
		m_storage = new Array();
		m_deck = new Array();
	}
	
	// called by server api - assigns json to cards
	public virtual void assignVo(Hashtable p_cards, int p_type)
	{
		// Player cards are concatenated before gear cards, so they are added first and keep that
		// relative order in each list.
		Array _playerCards = (p_cards["playerCardVos"] as ArrayList).ToArray();
		Array _gearCards = (p_cards["gearCardVos"] as ArrayList).ToArray();
		Array _cards = _playerCards.Concat(_gearCards);
		
		assignType(_cards, p_type);
	}
	
	// called by api server, just updating cards for now lineup and deck
	public virtual void refreshCardStates(Hashtable p_hash) {
		// Keys arrive as id strings and values as numeric states. findCardById looks only in deck
		// and lineup, so ids of stored cards are skipped, as are cards whose state is unchanged.
		foreach(DictionaryEntry p_card in p_hash) {
			int _id = int.Parse(p_card.Key.ToString());
			int _state = System.Convert.ToInt32(p_card.Value);
			Card _card = findCardById(_id);
			
			if(_card == null || _card.cardState == _state)
				continue;
			
			Array _prev = null;
			Array _next = null;
			
			switch(_card.cardState) {
				case 1:
					_prev = m_lineup;
					break;
				case 0:
				case 2:
					_prev = m_deck;
					break;
				case 3:
					_prev = m_storage;
					break;
			}
			
			switch(_state) {
				case 1:
					_next = m_lineup;
					break;
				case 0:
				case 2:
					_next = m_deck;
					break;
				case 3:
					_next = m_storage;
					break;
			}
			
			// Removal comes before the push so the card sits in exactly one list. cardState is
			// updated last because the first switch reads the old value.
			_prev.Remove(_card);
			_next.push(_card);
			
			_card.cardState = _state;
		}
	}

	/// <summary>
	/// p_type only chooses which lists are cleared: 0 or 3 storage, 1 lineup, 2 deck, 4 lineup and
	/// deck, 5 deck and storage. Each card still goes where its own cardState says, so a card can
	/// land in a list that was not cleared and be appended to what it already holds.
	/// </summary>
	public virtual void assignType(Array p_array, int p_type)
	{
		if(p_type == 0 || p_type == 3)
		{
			m_storage = new Array();
		}
		if(p_type == 2)
		{
			m_deck = new Array();
		}
		if(p_type == 1)
		{
			m_lineup = new Array();
		}
		if(p_type == 4)
		{
			m_lineup = new Array();
			m_deck = new Array();
		}
		
		if(p_type == 5)
		{
			m_deck = new Array();
			m_storage = new Array();
		}
		
		for(int i = 0; i < p_array.length; i++)
		{
			addCard(p_array[i] as Hashtable);
		}
	}
	
	// returns an array of all cards of a certain type ( player, gear, manager, skill )
	public virtual Array getType(int p_type) {
		
		Array _cards = new Array();
		
		for(int i = 0; i < m_deck.length; i++) {
			Card _card = (m_deck[i] as Card);
			if(_card.type == p_type) {
				_cards.push(_card);
			}
		}
		
		return _cards;
	}
	
	// returns true if the deck holds a card of a certain type ( player, gear, manager, skill )
	public virtual bool hasType(int p_type) {				
		for(int i = 0; i < m_deck.length; i++) {
			Card _card = (m_deck[i] as Card);
			if(_card.type == p_type) {
				return true;
			}
		}
		
		return false;
	}
	
	// returns all cards of lineup, deck and storage
	public virtual Array getAllCards() {
		// Builds a new list holding the same card objects, in lineup, deck, storage order.
		Array _cards = new Array();
		
		int i;
		for(i = 0; i < m_lineup.length; i++)
			_cards.push(m_lineup[i]);
		
		for(i = 0; i < m_deck.length; i++)
			_cards.push(m_deck[i]);
		
		for(i = 0; i < m_storage.length; i++)
			_cards.push(m_storage[i]);
		
		return _cards;
	}
	
	
	// merges a group of cards by deck type
	public virtual void mergeDeck(int p_type, Array p_cards) {
		// create deck array	
		Array _arrays = new Array();
		_arrays[1] = new Array();
		_arrays[2] = new Array();
		_arrays[3] = new Array();
		_arrays[4] = new Array();
		
		// store all positive cards
		_arrays[p_type] = p_cards; 
		
		// store all negative cards
		Card _card;
		
		// _arrays[p_type] is p_cards itself, so the null removal below also edits the caller's
		// array and the rebuilt deck.
		int i;
		for(i = 0; i < m_deck.length; i++) {
			
			_card = m_deck[i] as Card;
			
			if(_card.type != p_type) {
				Array _array = (_arrays[p_type] as Array);
				_array.push(_card);
			}
		}
		
		// remove null cards associated with the api request
		for(i = 0; i < p_cards.length; i++) {
			_card = p_cards[i] as Card;
			if(_card == null) {
				p_cards.RemoveAt(i); // remove null card
				// Step back so the entry shifted into slot i is checked too.
				i--;
			}
		}
		
		// rebuild deck in order of manager, skills, players, gear
		m_deck = new Array();
		m_deck = m_deck.Concat(_arrays[4] as Array); // managers
		m_deck = m_deck.Concat(_arrays[3] as Array); // skills
		m_deck = m_deck.Concat(_arrays[2] as Array); // players
		m_deck = m_deck.Concat(_arrays[1] as Array); // gear
	}
	
	/// <summary>
	/// Removes from every list since the card's state is not consulted. storageCount is resynced
	/// afterwards.
	/// </summary>
	public virtual void removeCard(Card p_card) {
		m_deck.Remove(p_card);
		m_lineup.Remove(p_card);
		m_storage.Remove(p_card);
		m_user.storageCount = m_storage.length;
	}
	
	/// <summary>
	/// Searches deck, then lineup, then storage, and stops at the first matching id. storageCount
	/// only needs refreshing when storage shrinks.
	/// </summary>
	public virtual void removeCard(int p_cardId) {
		Card _card;
		foreach(object _obj in m_deck) {
			_card = _obj as Card;
			if(_card.id == p_cardId) {
				m_deck.Remove(_card);
				return;
			}
		}
		foreach(object _obj in m_lineup) {
			_card = _obj as Card;
			if(_card.id == p_cardId) {
				m_lineup.Remove(_card);
				return;
			}
		}
		foreach(object _obj in m_storage) {
			_card = _obj as Card;
			if(_card.id == p_cardId) {
				m_storage.Remove(_card);
				m_user.storageCount = m_storage.length;
				return;
			}
		}
	}
	/// <summary>
	/// Ids come from BaseService.apiData["cardsFromStorageToDeck"], and null entries are skipped.
	/// Returns false at the first id not found in storage, leaving the cards moved before it in the
	/// deck.
	/// </summary>
	public virtual bool moveStorageCards() {
		Array _cards = BaseService.apiData["cardsFromStorageToDeck"] as Array;
		for(int n = 0; n < _cards.length; n++) {
			while(_cards[n] == null) {
				n++;
				if(n >= _cards.length) {
					return true;
				}
			}
			
			int _id = int.Parse(_cards[n].ToString());
			Card _card = findStorageCardById(_id);
			
			if(_card == null)
				return false;
			
			// removeCard clears the card from the deck as well, so it must run before the push or
			// the card would be taken out again.
			removeCard(_card);
			m_deck.push(_card);
			_card.cardState = 2;
		}
		return true;
	}
	
	// stacks up all like cards
	public virtual Array stackDeck(int p_filter, int p_sort, bool p_isDeck) {
		
		// tempDeck is a copy of the current deck
		Array _stack = new Array();
		// Concat with an empty array gives a copy, so the shift calls below never touch m_deck.
		// Reading storage also sorts m_storage by id.
		Array _tempDeck = m_deck.Concat(new Array());
		Array _tempStorage = storage;
		
		// stack up all doubles
		while(_tempDeck.length > 0) {
			Card _card = _tempDeck.shift() as Card;
			
			// filter cards
			if(_card.type == p_filter || p_filter == 0) {
				// check for doubles
				int _id = _card.baseId;
				int _generation = _card.generation;
				int _type = _card.type;
				Array _tempArray = new Array();
				
				// save original card to _tempArray
				_tempArray.push(_card);
				
				// check temp deck for doubles
				
				if(_card.type != Card.PLAYERCARD) {
					// Player cards skip this loop, so each one stays in its own one-card array.
					// Other cards group by matching baseId, generation and type.
					for(int i = 0; i < _tempDeck.length; i++) {
						Card _double = _tempDeck[i] as Card;
						
						if(_double.baseId == _id && _double.generation == _generation && _double.type == _type) {
							_tempArray.push(_double);
							_tempDeck.RemoveAt(i);
							// Step back after RemoveAt so the next candidate is not skipped.
							i--;
						}
					}
				}
				
				// save doubles by type
				_stack.push(_tempArray);		
			}
		}	
		// sort it
		sortDeck(_stack, p_sort, p_isDeck);
		
		// add x storage cards at end of stack array
		int _storageCardCount = Mathf.Min(10, _tempStorage.length);
		
		// The null entry marks where deck stacks end and storage begins. At most 10 storage cards
		// follow, lowest ids first, each in its own one-card array. For example, 12 stored cards
		// give a null, then 10 entries. Sorting ran before this, so the storage entries keep their
		// id order.
		if(_storageCardCount > 0)
		{
			_stack.push(null);
			for(int i = 0; i < _storageCardCount; i++) {
				Array _tempArray = new Array(); _tempArray.push(_tempStorage[i]);
				_stack.push(_tempArray);
			}
		}
		
		return _stack;
	}
	
	public virtual Array stackDeck() {
		return stackDeck(0, 0, false);
	}
	
	/// <summary>
	/// Nulls are skipped and cardState is left untouched.
	/// </summary>
	public virtual void addCardsToDeck(Array p_array)
	{
		foreach(object obj in p_array)
		{
			if(obj != null)
				m_deck.Add(obj);
		}
	}
	
	// returns the player deck array
	public virtual Array getDeckCards(int p_filter, int p_sort, bool p_isDeck) {
		Card _card;
		
		// The storage getter sorts m_storage by id as a side effect of this read.
		Array _tempDeck = storage;
		Array _cards = m_deck.Concat(new Array());
		Array _sortedArray = new Array();
		
		// filter
		while(_cards.length > 0) {
			_card = _cards.shift() as Card;
			
			// filter cards
			if(_card.type == p_filter || p_filter == 0) {
				_sortedArray.push(_card);
			}
		}
		
		sortDeck(_sortedArray, p_sort, p_isDeck);
		
		// returns an array of sorted cards
		return _sortedArray;
	}
	
	public virtual void filterCards(Array p_array, int p_filter) {	
		// filter
		for(int i = 0; i < p_array.length; i++) {
			Card _card = p_array[i] as Card;
			
			// filter cards
			if(_card.type == p_filter || p_filter == 0) {	
			} else {
				// remove the card from the temp array
				p_array.Remove(_card);
				// Remove shifts the rest left, so step back to check the element now at i.
				i--;
			}
		}
	}
		
	// adds a new card to the object
	public virtual Card addCard(Hashtable p_cardVo)
	{		
		// A card whose cardState is not 0 to 3 is built and returned but kept in no list.
		Card _card = createCard(p_cardVo);
		int _state = _card.cardState;
		
		if(_state == 0 || _state == 2) {
			m_deck.push(_card);
		} else if(_state == 1) {
			m_lineup.push(_card);
		} else if(_state == 3) {
			m_storage.push(_card);
		}
		
		m_user.storageCount = m_storage.length;
		
		return _card;
	}
	
	/// <summary>
	/// Expects one of these cardType codes: 1 management, 2 skill boost, 3 gear, 4 player. _card
	/// stays null for any other code.
	/// </summary>
	public static Card instantiateCard(Hashtable p_object) {
		Card _card = null;
		int _type = int.Parse(p_object["cardType"].ToString());
		
		switch(_type) {
			case 1:
				_card = new UserManagementCard() as Card;
				break;
			case 4:
				_card = new UserPlayerCard() as Card;
				break;
			case 3:
				_card = new UserGearCard() as Card;
				break;
			case 2:
				_card = new UserSkillBoostCard() as Card;
				break;
		}
		
		_card.assignVo(p_object);
		return _card;
	}
	
	/// <summary>
	/// Same mapping as instantiateCard, but called on an instance.
	/// </summary>
	public virtual Card createCard(Hashtable p_object) {
		
		Card _card = null;
		int _type = int.Parse(p_object["cardType"].ToString());
		
		switch(_type) {
			case 1:
				_card = new UserManagementCard() as Card;
				break;
			case 4:
				_card = new UserPlayerCard() as Card;
				break;
			case 3:
				_card = new UserGearCard() as Card;
				break;
			case 2:
				_card = new UserSkillBoostCard() as Card;
				break;
		}
		
		_card.assignVo(p_object);
		return _card;
	}
	
	/// <summary>
	/// Bubble sort by id ascending, repeated until a pass makes no swap. It runs on every read of
	/// storage.
	/// </summary>
	private void sortStorage() {
		bool _sorted = false;
		
		while(!_sorted) {
			_sorted = true;
			
			for(int i = 0; i < m_storage.length - 1; i++) {
				Card _current = m_storage[i] as Card;
				Card _next = m_storage[i + 1] as Card; 
				
				if(_current.id > _next.id) {
					Card _temp = _current;
					
					m_storage[i] = _next;
					m_storage[i + 1] = _temp;
					
					_sorted = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Entries pair by index: p_players[i] is applied to m_lineup[i]. Both must be in the same
	/// order, and the lineup must be at least as long and hold PlayerCards.
	/// </summary>
	public virtual void updateLineup(Array p_players) {		
		for(int i = 0; i < p_players.length; i++)
		{	
			Hashtable _hash = p_players[i] as Hashtable;
			PlayerCard _playerCard = m_lineup[i] as PlayerCard;
			_playerCard.assignVo(_hash);
		}
	}
	
	public virtual Array findPosition(int p_pos) {
		Array _position = new Array();	
		for(int i = 0; i < m_deck.length; i++)  {
			Card _card = m_deck[i] as Card;
			if(_card.type == Card.PLAYERCARD && _card.subtype == p_pos)  {
				_position.Push(_card);
			}
		}		
		return _position;
	}
	
	/// <summary>
	/// Matches by id, deck before lineup. Storage is not searched.
	/// </summary>
	public virtual Card findCard(Card p_card) {
		Card _card;
		int i;

		for(i = 0; i < m_deck.length; i++) {
			_card = m_deck[i] as Card;
			
			if(_card.id == p_card.id)
				return _card;
				
		}
		
		for(i = 0; i < m_lineup.length; i++) {
			_card = m_lineup[i] as Card;
			
			if(_card.id == p_card.id)
				return _card;				
		}
		
		Debug.Log("Card not found");
		
		return null;
	}

	/// <summary>
	/// Same search as findCard, but tolerates a null list.
	/// </summary>
	public virtual Card findCardById(int p_id) {
		Card _card;
		int i;

		if(m_deck!=null){
			for(i = 0; i < m_deck.length; i++) {
				_card = m_deck[i] as Card;
				
				if(_card.id == p_id)
					return _card;
					
			}
		}
		
		if(m_lineup!=null){
			for(i = 0; i < m_lineup.length; i++) {
				_card = m_lineup[i] as Card;
				
				if(_card.id == p_id)
					return _card;				
			}
		}
		
		Debug.Log("Card not found");
		return null;
	}
	
	public virtual Card findStorageCardById(int p_id) {
		
		if(m_storage != null) {
			for(int i = 0; i < m_storage.length; i++) {
				
				
				Card _card = m_storage[i] as Card;
				
				if(_card.id == p_id)
					return _card;				
			}
		}
		
		Debug.Log("Card not found");
		return null;
	}
	public virtual void replaceCard(Card p_card) {
		// Only states 2 and 1 are handled. Cards in state 0 or 3 are not replaced.
		if(p_card.cardState == 2) {
			replaceCardDeck(p_card);
		}
		
		if(p_card.cardState == 1) {
			replaceCardLineup(p_card);
		}
	}
	public virtual void replaceCardDeeply(Card p_card) {
		replaceCardDeeply(m_lineup, p_card);
		replaceCardDeeply(m_deck, p_card);
	}
	/// <summary>
	/// Stops at the first replacement in each list. When p_card is gear, each player's head, arms
	/// and shoes slots are checked too, so equipped gear is swapped inside the player.
	/// </summary>
	private void replaceCardDeeply(Array p_array, Card p_card) {
		for(int i=0; i<p_array.length; i++) {
			Card _card = p_array[i] as Card;
			if(Card.PLAYERCARD == _card.type) {
				if(_card.id == p_card.id) { //find it
					p_array[i] = p_card;
					break;
				}
				if(Card.GEARCARD == p_card.type) {
					PlayerCard _player = (_card as PlayerCard);
					if(_player.headCard!=null && _player.headCard.id == p_card.id) {
						_player.headCard = (p_card as GearCard);
						break;
					} else if(_player.armsCard!=null && _player.armsCard.id == p_card.id) {
						_player.armsCard = (p_card as GearCard);
						break;
					} else if(_player.shoesCard!=null && _player.shoesCard.id == p_card.id) {
						_player.shoesCard = (p_card as GearCard);
						break;
					}
				}
			} else if(Card.GEARCARD == _card.type) {
				if(_card.id == p_card.id) { //find it
					p_array[i] = p_card;
					break;
				}
			}
		}
	}
	public virtual void replaceCardLineup(Card p_card) {
		for(int i = 0; i < m_lineup.length; i++) {
			Card _card = m_lineup[i] as Card;
			
			if(_card.id == p_card.id) {
				m_lineup[i] = p_card;
				break;
			}
		}
	}
	
	public virtual void replaceCardDeck(Card p_card) {
		for(int i = 0; i < m_deck.length; i++) {
			Card _card = m_deck[i] as Card;
			
			if(_card.id == p_card.id) {
				m_deck[i] = p_card;
				break;
			}
		}
	}
	
	public virtual Array findSimilarCards(Card p_card) {
		Array _cards = null;
		if(p_card.type == Card.PLAYERCARD) {
			_cards = findSimilarPlayerCards(p_card as PlayerCard);
		}
		if(p_card.type == Card.GEARCARD) {
			_cards = findSimilarGear(p_card as GearCard);
		}
		
		return _cards;
	}
	// called by upgrade, power up, evo menu
	// returns an array of all similar gear cards
	private Array findSimilarGear(GearCard p_card) {
		Array _cards = new Array();
		
		// Gear at generation 3 or above has no similar cards. Both the reference and the id are
		// excluded so the card never matches itself.
		if(p_card.generation >= 3) {
			return _cards;
		}
		// for all cards in deck
		for(int i = 0; i < m_deck.length; i++) {
			Card _card = m_deck[i] as Card;
			if(_card!=p_card && _card.baseId == p_card.baseId && _card.generation < 3 && _card.id != p_card.id) {
				_cards.push(_card);
			}
		}
		
		return _cards;
	}
	
	private Array findSimilarPlayerCards(PlayerCard p_card) {
		Array _cards = new Array();
		
		// for all cards in deck
		for(int i = 0; i < m_deck.length; i++) {
			// Same-baseId cards count only while p_card is below generation 4. Gear that can power
			// one of the player's slots is added regardless.
			Card _card = m_deck[i] as Card;
			
			
			//avoid no gear for player with maxgeneration
			if(_card != p_card && _card.id != p_card.id && _card.baseId == p_card.baseId && p_card.generation < 4) {
				_cards.push(_card);
			} 
			
			// find gear cards that can power up
			PlayerCard _playerCard = p_card as PlayerCard;
			
			if(_card.type == Card.GEARCARD && canPowerPlayerGear(_playerCard, _card as GearCard))
				_cards.push(_card);
		}
		
		return _cards;
	}
	
	public virtual bool hasDoubles(Card p_card) {
		return hasDoubles(p_card, false);
	}
	
	public virtual void collectDoubles(){
	}
	public virtual void collectDoubles(bool p_checkLineup){
	}
	//1 player/gear double; 2 player with gear double
	public virtual int hasPowerup(Card p_card) {
		return hasPowerup(p_card, false);
	}
	/// <summary>
	/// Returns 0 at generation 5 or more. Each matching deck card overwrites _result, so the value
	/// comes from the last match in deck order, and 1 and 2 can replace each other.
	/// </summary>
	public virtual int hasPowerup(Card p_card, bool p_checkLineup) {
		if(p_card.type==Card.PLAYERCARD && p_card.generation >= 5)
			return 0;

		if(p_card.type==Card.GEARCARD && p_card.generation >= 5){
			return 0;
		}
		int _result = 0;
		Card _card;
		int i;
		for(i = 0; i < m_deck.length; i++) {
			_card = m_deck[i] as Card;
			if(_card==null)
				continue;
			if(_card.id != p_card.id && _card.baseId == p_card.baseId && _card.generation == p_card.generation) {
				if(_card.type==Card.PLAYERCARD) {
					if(p_card.generation >= 5){
						//all players have gear to power
					}else{
						_result = 1;
					}
				}else{
					if(_card.type==Card.GEARCARD && _card.generation < 5)
						_result = 1;
				}
			}
			
			// check for standard gear cards for powerup
			PlayerCard _playerCard;
			GearCard _gearCard;
			
			if(p_card.type == Card.PLAYERCARD && _card.type == Card.GEARCARD ) {
				_playerCard = p_card as PlayerCard;
				_gearCard = _card as GearCard;
				
				if(canPowerPlayerGear(_playerCard, _gearCard))
					_result = 2;
			}
		}
			
		if(p_checkLineup)
		{	
			i = 0;
			while(i < m_lineup.length) {
				_card = m_lineup[i] as PlayerCard;
				if(_card.id != p_card.id && _card.baseId == p_card.baseId && _card.generation == p_card.generation) {
					_result = 1;
				}
				// The loop breaks after its first pass, so only m_lineup[0] is compared.
				break;
			}
		}	
		//deal with maxlevel
		if(p_card.type == Card.PLAYERCARD && _result == 1) {
			// A player double reports 0 until the player's level reaches maxLevel.
			PlayerCard _player = p_card as PlayerCard;
			if(_player.level < _player.maxLevel) {
				return 0;
			}
		}
		return _result;
	}
	/// <summary>
	/// Thresholds are lower than in hasPowerup: players stop at generation 4, gear at 3. When
	/// p_checkLineup is set, any lineup card with the same baseId counts, whatever its generation
	/// or id.
	/// </summary>
	public virtual bool hasDoubles(Card p_card, bool p_checkLineup) {
		if(p_card.type==Card.PLAYERCARD && p_card.generation >= 4)
			return false;
		
		if(p_card.type==Card.GEARCARD && p_card.generation >= 3){
			return false;
		}
		
		Card _card;
		int i;
		for(i = 0; i < m_deck.length; i++) {
			_card = m_deck[i] as Card;
			
			if(_card.id != p_card.id && _card.baseId == p_card.baseId && _card.generation == p_card.generation) {
				if(_card.type==Card.PLAYERCARD) {
					if(p_card.generation >= 4){
						//all players have gear to power
					}else{
						return true;
					}
				}else{
					if(_card.type==Card.GEARCARD && _card.generation < 3)
						return true;
				}
			}
			
			// check for standard gear cards for powerup
			PlayerCard _playerCard;
			GearCard _gearCard;
			
			if(p_card.type == Card.PLAYERCARD && _card.type == Card.GEARCARD ) {
				_playerCard = p_card as PlayerCard;
				_gearCard = _card as GearCard;
				
				if(canPowerPlayerGear(_playerCard, _gearCard))
					return true;
			}
		}
		
		if(p_checkLineup)
		{	
			for(i = 0; i < m_lineup.length; i++) {
				_card = m_lineup[i] as PlayerCard;
				
				if(_card.baseId == p_card.baseId) {
					return true;
				}
			}
		}	
		
		return false;
	}
	
	/// <summary>
	/// Gear subtype picks the slot: 1 head, 2 arms, 3 shoes. The slot must hold gear of the same
	/// baseId and generation, with both below generation 5. An empty slot never qualifies.
	/// </summary>
	private bool canPowerPlayerGear(PlayerCard p_player, GearCard p_gear) {
		if(p_gear.generation >= 5){
			return false;
		}
		GearCard _gearSlot = null;
		
		switch(p_gear.subtype) {
			case 1:
				_gearSlot = p_player.headCard;
				break;
			case 2:
				_gearSlot = p_player.armsCard;
				break;
			case 3:
				_gearSlot = p_player.shoesCard;
				break;
		}
		
		if(_gearSlot != null) {
			if(_gearSlot.generation >= 5){
				return false;
			}
			if(_gearSlot.baseId == p_gear.baseId && _gearSlot.generation == p_gear.generation)
				return true;
		} 
		
		return false;
	}
	//deck page will check if p_card can be ignored when p_card is less than min eq
	//lineup page will notice user about better cards
	public virtual bool hasBetterPlayerCard(PlayerCard p_card) {
		//assume player card is not eq
		Array _playerCards = findPosition(p_card.subtype);
		// Only deck player cards in the same subtype are compared. Better means a higher tier, or
		// the same tier with a higher rating.
		PlayerCard _betterCard;
		for(int i = 0; i<_playerCards.length; i++){
			_betterCard = _playerCards[i] as PlayerCard;
			if(_betterCard.tier> p_card.tier || (_betterCard.tier== p_card.tier && _betterCard.rating > p_card.rating)){
				return true;
			}
		}
		return false;
	}
	
	public virtual Array sortedLineup {
		get {
			if(m_lineup == null) {
				return null;
			}
			
			Array _result = new Array();
			// Example: a lineup with positions 1 and 2 gives [card at 1, 1, 1, 1, card at 2].
			// Positions other than 1 to 5 are dropped.
			_result[0] = _result[1] = _result[2] = _result[3] = _result[4] = 1; //1, can pick EQ; 0, can not pick
			for(int i = 0; i<m_lineup.length; i++) {
				PlayerCard _card = m_lineup[i] as PlayerCard;
				switch(_card.position)
				{
					case 1: 
					{
						_result[0] = _card;
						break;
					}
					case 3: 
					{
						_result[1] = _card;
						break;
					}
					case 5: 
					{
						_result[2] = _card;
						break;
					}
					case 4: 
					{
						_result[3] = _card;
						break;
					}
					case 2: 
					{
						_result[4] = _card;
						break;				
					}
				}
			}
			
			return _result;
		}
	}
	public virtual int lineupRating {
		// Sums totalRating of the first five lineup entries, so the lineup must hold at least five
		// PlayerCards. -1 means no lineup.
		get {
			if(m_lineup == null) {
				return -1;
			}
			
			Array _array = m_lineup;
			int _tmp;
			int _total = 0;
			for(int i = 0; i<5; i++) {
				_tmp = (_array[i] as PlayerCard).totalRating;
				_total += _tmp;
			}
			
			return _total;
		}
	}
	//determine whether a card is new
	public virtual bool checkNewCard(Card p_card) {
		// Any non-null value stored under the card's id counts as new.
		return !(m_newCards[p_card.id] == null);
	}
	public virtual Hashtable apiData {
		get { return m_apiData; }
	}
	public virtual Array lineup {
		get { return m_lineup; }
		set { m_lineup = value; }
	}
	// deck getter
	public virtual Array deck {
		get { return m_deck; }
	}
	// storage getter
	public virtual Array storage {
		get {
			// Sorts m_storage in place on every read, so indexes taken before a read may not match
			// after it.
			if(m_storage != null)
				sortStorage();
			
			return m_storage;
		}
	}
	
	// deck size getter and setter
	public virtual int size {
		get { return m_deckSize; }
		set { m_deckSize = value; }
	}
	
	// returns newCards hashtable
	public virtual Hashtable newCards {
		get { return m_newCards; }
	}
	
	//sort algorithm
	
	public virtual void sortDeck(Array p_array, int p_sortType, bool p_isDeck) {
		// 0 puts the strongest first, 1 reverses the comparisons, 2 puts the newest first and 3
		// puts evolvable cards first. Other codes leave the array as it is. With direction false
		// only the tier, generation, rating and name comparisons flip; players still come before
		// other types.
		switch(p_sortType) {
			case 2:
				sortNewest(p_array, true);
				break;
			case 0:
				sortStrongest(p_array, true);
				break;
			case 1:
				sortStrongest(p_array, false);
				break;
			case 3:
				sortEvolveable(p_array, true, p_isDeck);
				break;
		}
	}
	
	/// <summary>
	/// Codes 0 and 1 build a new array from sortStrong or sortWeak, which read each entry as a
	/// single Card. Codes 2 and 3 sort p_array in place and return it. Any other code returns a new
	/// empty array.
	/// </summary>
	public virtual Array sortDeck(Array p_array, int p_sortType) {
		Array _sorted = new Array();
		switch(p_sortType) {
			case 2:
				sortNewest(p_array, true);
				_sorted = p_array;
				break;
			case 0:
				_sorted = sortStrong(p_array).ToArray();
				break;
			case 1:
				_sorted = sortWeak(p_array).ToArray();
				break;
			case 3:
				sortEvolveable(p_array, true, false);
				_sorted = p_array;
				break;
		}
		return _sorted;
	}

	// moves the cards that have doubles in front of the others,
	// both groups sorted by strength
	public virtual void sortEvolveable(Array p_array, bool p_direction, bool p_isDeck) {
		Array _sortedArray = new Array();
		
		bool _hasDoubles;
		
		for(int i = 0; i < p_array.length; i++) {
			Array _array = p_array[i] as Array;
			
			Card _card;
			bool _isArray = false;
			
			// checks if single card or array of doubles.  if array, sorts using first element of array
			if(_array != null) {
				_card = _array[0] as Card;
				_isArray = true;
			} else {
				_card = p_array[i] as Card;
			}
			
			// prevents null variable
			if(_card == null) {
				continue;
			}
			
			//hasDoubles() function will check playable card
			//in deck which evo less 4
			_hasDoubles = this.hasDoubles(_card, !p_isDeck);
			// The lineup is checked only when p_isDeck is false. Direction false inverts the test,
			// so entries without doubles move to the front instead.
			_hasDoubles = !p_direction ? !_hasDoubles : _hasDoubles;
			if(_hasDoubles) {
				if(_isArray) {
					_sortedArray.push(_array);
					p_array.Remove(_array);
				} else {
					_sortedArray.push(_card);
					p_array.Remove(_card);
				}
				// Step back because Remove shifted the next entry into slot i.
				i--;
			}
		}
		
		// sorts both arrays then appends lower strength to higher strength
		sortStrongest(_sortedArray, true);
		//same with sortDeck function
		sortStrongest(p_array, true);

		// Popping from the end and unshifting keeps the sorted order: [A,B,C] yields C, then B,
		// then A at the front, giving A,B,C before the rest.
		while(_sortedArray.length > 0)
			p_array.unshift(_sortedArray.pop());
	}
	
	/// <summary>
	/// Bubble sort, repeated while a pass swaps anything. A stack next to a single card reads as
	/// null and is skipped, so such pairs never swap and null entries hold their place.
	/// </summary>
	private void sortNewest(Array p_array, bool p_direction) {
		bool _sorted = true;
		
		while(_sorted) {
			_sorted = false;
			
			for(int i = 0; i < p_array.length - 1; i++) {
				// retrieves the stacks at both positions
				Array _card0 = p_array[i] as Array;
				Array _card1 = p_array[i + 1] as Array;
				
				Card _firstCard0;
				Card _firstCard1;
				
				// checks if single card or array of stacked cards, handles the objects based on type
				if(_card0 != null && _card1 != null) {
					_firstCard0 = _card0[0] as Card;
					_firstCard1 = _card1[0] as Card;
				} else {
					_firstCard0 = p_array[i] as Card;
					_firstCard1 = p_array[i + 1] as Card;
				}
				
				// skips empty/null entries
				if(_firstCard0 == null || _firstCard1 == null) {
					continue;
				}
				
				bool _needSort = needSortNew(_firstCard0, _firstCard1, p_direction);
				
				if(_needSort) {
					Array _tempArray = _card0;
					
					if(_card0 != null && _card1 != null) {
						p_array[i] = _card1;
						p_array[i+1] = _tempArray;
					} else {
						p_array[i] = _firstCard1;
						p_array[i+1] = _firstCard0;
					}
					_sorted = true; 
				}
				
			}
		}
	}
	
	// sorts cards from highest to lowest
	private void sortStrongest(Array p_array, bool p_direction) {
		// Same pass scheme as sortNewest, using needSortStrong.
		bool _sorted = true;
		
		while(_sorted) {
			_sorted = false;
			
			for(int i = 0; i < p_array.length - 1; i++) {
				// retrieves the stacks at both positions
				Array _card0 = p_array[i] as Array;
				Array _card1 = p_array[i + 1] as Array;
				
				Card _firstCard0;
				Card _firstCard1;
				
				// checks if single card or array of stacked cards, handles the objects based on type
				if(_card0 != null && _card1 != null) {
					_firstCard0 = _card0[0] as Card;
					_firstCard1 = _card1[0] as Card;
				} else {
					_firstCard0 = p_array[i] as Card;
					_firstCard1 = p_array[i + 1] as Card;
				}
				
				// skips empty/null entries
				if(_firstCard0 == null || _firstCard1 == null) {
					continue;
				}
				
				bool _needSort = needSortStrong(_firstCard0, _firstCard1, p_direction);
				
				if(_needSort) {
					Array _tempArray = _card0;
					
					if(_card0 != null && _card1 != null) {
						p_array[i] = _card1;
						p_array[i+1] = _tempArray;
					} else {
						p_array[i] = _firstCard1;
						p_array[i+1] = _firstCard0;
					}
					_sorted = true; 
				}
				
			}
		}
	}
	
	/// <summary>
	/// Each comparer returns true when p_card1 should move ahead of p_card0. Equal values return
	/// false, so equal neighbours never swap and the sort ends. Direction true puts the larger
	/// value first.
	/// </summary>
	private bool sortTier(Card p_card0, Card p_card1, bool p_direction) {
		bool _result = false;
		
		if(p_card1.tier != p_card0.tier) {
			_result = (p_card1.tier > p_card0.tier);
			_result = !p_direction ? !_result : _result;
		}
		
		return _result;
	}
	
	private bool sortGeneration(Card p_card0, Card p_card1, bool p_direction) {
		bool _result = false;
		
		if(p_card1.generation != p_card0.generation) {
			_result = (p_card1.generation > p_card0.generation);
			_result = !p_direction ? !_result : _result;
		}
		
		return _result;
	}
	
	// true: card1 is stronger
	// false: card1 is not stronger
	private bool sortRating(PlayerCard p_card0, PlayerCard p_card1, bool p_direction) {
		bool _result = false;
		
		if(p_card1.totalRating != p_card0.totalRating) {
			_result = (p_card1.totalRating > p_card0.totalRating);
			_result = !p_direction ? !_result : _result;
		}
		
		return _result;
	}
	
	private bool sortAlphabetical(Card p_card0, Card p_card1, bool p_direction) {
		bool _result = false;
		
		// Only the first character of each name is compared, so "Ace" and "Axe" tie.
		if(p_card1.name[0] != p_card0.name[0]) {
			_result = (p_card1.name[0] > p_card0.name[0]);
			_result = !p_direction ? !_result : _result;
		}
		
		return _result;
	}
	
	private bool sortNewest(Card p_card0, Card p_card1, bool p_direction) {
		bool _result = false;
		
		if(p_card1.createDate != p_card0.createDate) {
			_result = (p_card1.createDate > p_card0.createDate);
			_result = !p_direction ? !_result : _result;
		}
		
		return _result;
	}
	
	private bool needSortNew(Card p_card0, Card p_card1, bool p_direction) {
		// The newer createDate goes first. On equal dates the strongest-first order decides,
		// always with direction true.
		return (sortNewest(p_card0, p_card1, p_direction) || (p_card0.createDate == p_card1.createDate && needSortStrong(p_card0, p_card1, true)) ? true : false);
	}
	
	private bool needSortStrong(Card p_card0, Card p_card1, bool p_direction) {
		
		
		// This check ignores p_direction, so player cards lead in both directions.
		if(p_card1.type != p_card0.type && p_card1.type == Card.PLAYERCARD) {
			// player cards go first
			return true;
		}
		
		// according to tier
		if(p_card1.type == p_card0.type && sortTier(p_card0, p_card1, p_direction)) {
			return true;
		}
		
		// according to generation
		if(p_card1.type == p_card0.type && p_card1.tier == p_card0.tier && sortGeneration(p_card0, p_card1, p_direction)) {
			return true;
		}
		
		// according to rating and name if all other rules are same
		if(p_card1.type == p_card0.type && p_card1.tier == p_card0.tier 
			&& p_card1.generation == p_card0.generation) {
			if(p_card1.type== Card.PLAYERCARD && p_card0.type == Card.PLAYERCARD){
				if(sortRating(p_card0 as PlayerCard, p_card1 as PlayerCard, p_direction)) {
					return true;
				}
				
				// Name order applies only when rating is equal, a separate field from the
				// totalRating compared above.
				if((p_card1 as PlayerCard).rating == (p_card0 as PlayerCard).rating 
					&& p_card1.name != p_card0.name && sortAlphabetical(p_card0, p_card1, p_direction)) {					
					return true;
				}
			}else if(p_card1.type== Card.GEARCARD && p_card0.type== Card.GEARCARD
				&& p_card1.name != p_card0.name && sortAlphabetical(p_card0, p_card1, p_direction)) {					
					return true;
			}
		}
		return false;
	}
	//from least to most piro
	//it means that finally the most piro is the first in result
	private ArrayList sortStrong(Array p_array) {
		// Insertion sort into a new list, scanning from the end: a card goes after the first entry
		// that beats it, or to the front if none does. A card therefore lands before entries equal
		// to it. Gear never passes a non-gear entry.
		ArrayList _result = new ArrayList();
		if(p_array != null && p_array.length > 0)
			_result.Add(p_array[0]);
		
		for(int i=1; i<p_array.length; i++){
			Card _card = p_array[i] as Card;
			bool _notInserted = true;
			//from most to least
			for(int j=_result.Count-1; j>=0; j--){
				Card _resultCard = _result[j] as Card;
				//_card type is gear
				if(_card.type != _resultCard.type && _card.type == Card.GEARCARD){
					_result.Insert(j+1, _card);
					_notInserted = false;
					break;
				}
				
				//_card high tier
				if(_card.type == _resultCard.type && _resultCard.tier > _card.tier){
					_result.Insert(j+1, _card);
					_notInserted = false;
					break;
				}
				
				//_card high generation
				if(_card.type == _resultCard.type && _card.tier == _resultCard.tier
					&& _resultCard.generation > _card.generation){
					_result.Insert(j+1, _card);
					_notInserted = false;
					break;
				}
				//player check totalrating
				if(_card.type==Card.PLAYERCARD && _card.type == _resultCard.type && _card.tier == _resultCard.tier
					&& _card.generation == _resultCard.generation
					){
					PlayerCard _player = _card as PlayerCard;
					PlayerCard _playerResult = _resultCard as PlayerCard;
					if(_player.totalRating<_playerResult.totalRating){
						_result.Insert(j+1, _card);
						_notInserted = false;
						break;
					}
				}
				
				//gear check totalrating
				if(_card.type==Card.GEARCARD && _card.type == _resultCard.type && _card.tier == _resultCard.tier
					&& _card.generation == _resultCard.generation
					){
					GearCard _gear = _card as GearCard;
					GearCard _gearResult = _resultCard as GearCard;
					
					if(_gear.getTotalRating() < _gearResult.getTotalRating()){
						_result.Insert(j+1, _card);
						_notInserted = false;
						break;
					}
				}
			}
			//did not insert it
			if(_notInserted)
				_result.Insert(0, _card);
		}
		
		return _result;
	}
	//from most to least piro
	//it means that finally the most piro is the last in result
	private ArrayList sortWeak(Array p_array) {
		// Scans from the front and inserts before the first stronger entry. Gear never moves ahead
		// of a player card, and a player goes before the first gear card. A card beaten by none is
		// appended.
		ArrayList _result = new ArrayList();
		if(p_array != null && p_array.length > 0)
			_result.Add(p_array[0]);
		
		for(int i=1; i<p_array.length; i++){
			Card _card = p_array[i] as Card;
			//from least to most
			int j;
			for(j=0; j<_result.Count; j++){
				Card _resultCard = _result[j] as Card;
				//skip _card if type is gear and result type is player
				if(_card.type != _resultCard.type){
					if(_card.type == Card.GEARCARD)
						continue;
					//_card type is player
					if(_card.type == Card.PLAYERCARD){
						_result.Insert(j, _card);
						break;
					}
				}
				
				//_card low tier
				if(_card.type == _resultCard.type && _resultCard.tier > _card.tier){
					_result.Insert(j, _card);
					break;
				}
				
				//_card low generation
				if(_card.type == _resultCard.type && _card.tier == _resultCard.tier
					&& _resultCard.generation > _card.generation){
					_result.Insert(j, _card);
					break;
				}
				//player check totalrating
				if(_card.type==Card.PLAYERCARD && _card.type == _resultCard.type && _card.tier == _resultCard.tier
					&& _card.generation == _resultCard.generation
					){
					PlayerCard _player = _card as PlayerCard;
					PlayerCard _playerResult = _resultCard as PlayerCard;
					if(_player.totalRating<_playerResult.totalRating){
						_result.Insert(j, _card);
						break;
					}
				}
				
				//gear check totalrating
				if(_card.type==Card.GEARCARD && _card.type == _resultCard.type && _card.tier == _resultCard.tier
					&& _card.generation == _resultCard.generation
					){
					GearCard _gear = _card as GearCard;
					GearCard _gearResult = _resultCard as GearCard;
					
					if(_gear.getTotalRating() < _gearResult.getTotalRating()){
						_result.Insert(j, _card);
						break;
					}
				}
			}
			//did not insert it
			if(j==_result.Count)
				_result.Add(_card);
		}
		
		return _result;
	}
	
	// updates card in the deck on changes
	public virtual void upateCard(Card p_card) {
		
		// Replaces by id in the deck, then the lineup, stopping at the first match. Storage is not
		// searched, and a missing id changes nothing.
		Card _card;
		int i;
		
		for(i = 0; i < m_deck.length; i++) {
			_card = m_deck[i] as Card;	
			
			if(_card != null && _card.id == p_card.id) {
				m_deck[i] = p_card;
				return;
			}
		}
		
		for(i = 0; i < m_lineup.length; i++) {
			_card = m_lineup[i] as Card;	
			
			if(_card != null && _card.id == p_card.id) {
				m_lineup[i] = p_card;
				break;
			}
		}				
	}
	
	// returns true if player card can be evolved using another player card
	public virtual bool canEvolve(Card p_card) {
		Card _card = p_card;
		
		// container for base cards		
		Array _deckArray = m_deck;
		
		// checks for similar cards
		int _count = 0;
		
		// stores a player who can provide power gear
		Card _powerPlayerGear = null;
		
		// Gear at generation 3 or above cannot evolve.
		if(_card.type == Card.GEARCARD && _card.generation >= 3) {
			return false;
		}
		for(int i = 0; i < _deckArray.length; i++) {
			Card _evoCard = _deckArray[i] as Card;
			
			// finds player cards in deck
			if(_card != _evoCard && _card.baseId == _evoCard.baseId && _card.generation == _evoCard.generation && _evoCard.cardState != 1) {				
				// Deck cards in state 1 are not counted. The card itself is excluded by reference,
				// not by id.
				_count++;
			}
			
			// finds player cards in deck who can power standard gear
			PlayerCard _playerCard;
			GearCard _gearCard;
			
			
			if(_card.type == Card.PLAYERCARD && _evoCard.type == Card.GEARCARD) {
				_playerCard = _card as PlayerCard;
				_gearCard = _evoCard as GearCard;
				
				if(canPowerPlayerGear(_playerCard, _gearCard)) {
					int _type = _gearCard.subtype;
					
					switch(_type) {
						case 1:
							_powerPlayerGear = _playerCard.headCard;
							break;
						case 2:
							_powerPlayerGear = _playerCard.armsCard;
							break;
						case 3:
							_powerPlayerGear = _playerCard.shoesCard;
							break;
					}
				}
			}
		}
			
		
		// checks if enough cards for evolve
		if(_count > 0) {
			bool _canEvolve = true;
			
			// player cards cannot evolve if maxed out
			if(_card.type == Card.PLAYERCARD) {
				PlayerCard _player = _card as PlayerCard;
				// A player needs a generation below 4 and a level at maxLevel. Gear needs only one
				// matching card.
				if(_player.generation >= 4 || _player.level < _player.maxLevel)
					_canEvolve = false;
			}
			
			if(_canEvolve) {
				return true;
			}
		}
			
		return false;
	}
}
