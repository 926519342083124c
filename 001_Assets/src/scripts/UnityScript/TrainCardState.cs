/*
 * Sends a card training request built from the shared API data and applies the server's answer to
 * the user's wallet, wish count and deck. enter reads the main card, the feed cards and the wish
 * flag from BaseService.apiData, then starts the call. onCallFinish is reached through
 * StringCallable, updates the user and sets m_callFinished. update polls that flag and moves to
 * the next queued state, or exits when none is queued.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrainCardState : GameAPIState
{
	private const int ERROR_POPUP_SCREEN = 42;
	private const int PLAYER_CARD_TYPE = 4;

	private Card m_card1;
	private Hashtable m_feedCardMap;
	private Game m_game;
	private bool m_callFinished;
	
	public override void enter (GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable apiData = BaseService.apiData;
		m_card1 = (apiData["cardOne"] as Card);
		m_feedCardMap = (apiData["feedCardMap"] as Hashtable);
		// withWish must be present and its text must parse as a bool, or this throws.
		bool useWish = bool.Parse(apiData["withWish"].ToString());
		string feedCards = string.Empty;
		// Feed card ids are joined with commas, so ids 7 and 9 give "7,9" in the Hashtable's key
		// order. Without a feed map an empty string is sent.
		if(null != m_feedCardMap)
		{
			foreach(object key in m_feedCardMap.Keys)
			{
				Card card = (Card)key;
				if(string.Empty.Equals(feedCards))
					feedCards += card.id;
				else
					feedCards = feedCards + "," + card.id;
			}
		}
		
		Hashtable apiObject = new Hashtable();
		apiObject["playerCardId"] = m_card1.id;
		apiObject["feedCards"] = feedCards;
		apiObject["userId"] = m_game.user.userId;
		apiObject["isBlessing"] = (useWish) ? 1 : 0;
		ServiceLayer.getService().trainCard(apiObject, new StringCallable(onCallFinish));
  }
  
  public override void update (GameController p_gameController, int p_time)
  {
  	base.update(p_gameController, p_time);

  	if(m_callFinished)
  	{
  		string nextState = p_gameController.takeState(GameState.TRAIN_CARD);
  		if(null != nextState)
				p_gameController.changeState(nextState);
			else
				exit(p_gameController);
  	}
  }

   public override void exit (GameController p_gameController)
   {
   	 base.exit(p_gameController);
   	 m_game = null;
   	 m_card1 = null;
   	 m_feedCardMap = null;
   }
   
   private void onCallFinish(string p_json)
   {
   	Hashtable p_result = MiniJSON.MiniJSON.jsonDecode(p_json) as Hashtable;
   	Hashtable resultObject = p_result["jsonResponse"] as Hashtable;
   	Hashtable apiData = resultObject["response"] as Hashtable;
			int status = int.Parse(resultObject["statusCode"].ToString());
			if(ServiceLayer.SERVER_SUCCESS == status)
			{
				m_callFinished = true;
				if(null != apiData["cost"])
				{
					int cost = int.Parse(apiData["cost"].ToString());
					Wallet wallet = (m_game.user as User).wallet;
					// Abs makes a reported cost of 50 and one of -50 deduct the same 50.
					wallet.addIGC(-Mathf.Abs(cost));
					wallet.sumIGC();
				}
				if(null != apiData["blessing"])
				{
					int wish = int.Parse(apiData["blessing"].ToString());
					m_game.user.wish = wish;
				}
				
				Card card = null;
				if(null != apiData["trainedPlayerCardVo"])
					card = Deck.instantiateCard(apiData["trainedPlayerCardVo"] as Hashtable);
				// If both card objects come back, the gear card overrides the trained player card.
				if(null != apiData["gearCardVo"])
					card = Deck.instantiateCard(apiData["gearCardVo"] as Hashtable);
					
				if(null == card)
					Debug.Log("Server did not return evolved card");
				else if(null != card)
				{
					// Clearing drops the inputs read in enter, so the trained card is the only
					// entry left for whatever reads the shared data next.
					BaseService.apiData.Clear();
					BaseService.apiData["trainedCard"] = card as Card;
					Deck deck = (m_game.user as User).deck;
					if(null != m_feedCardMap)
					{
						foreach(object key in m_feedCardMap.Keys)
						{
							Card feed = (Card)key;
							// Player-type feed cards put their arms, shoes and head cards back
							// into the deck. Every feed card, of any type, is then removed.
							if(feed.type == PLAYER_CARD_TYPE)
							{
								PlayerCard playerCard = feed as PlayerCard;
								if(null != playerCard.armsCard)
									deck.deck.Add(playerCard.armsCard);
								
								if(null != playerCard.shoesCard)
									deck.deck.Add(playerCard.shoesCard);
								
								if(null != playerCard.headCard)
									deck.deck.Add(playerCard.headCard);
							}
								deck.removeCard(feed);
						}
					}
				
					deck.replaceCard(card);
				}
				
				m_game.user.refreshRating();
			}
			else if(ServiceLayer.LOST_CARD == status)
			{
				Debug.Log("Illegal card!");
				Game game = m_game;
				m_game.handleMessage(0, GameState.GET_ALLCARD);
				ErrorPopup2 popup = game.getUI().showScreenOver(ERROR_POPUP_SCREEN) as ErrorPopup2;
				popup.setContent(Localization.getString("TXT_CARD_ILLEGALCARD"));
			}
			m_callFinished = true;
   }

}
