/*
 * Sends a club-market card request and applies the reply to the user and the club screen. enter
 * builds the request from the user id and an optional clubMarketId in BaseService.apiData, then
 * calls signClubCard. onCallFinish decodes the reply and sets m_callFinished. On success it syncs
 * coins, adds the returned gear and player cards to the deck, marks them new and clears the chosen
 * store slot; for known failure codes it shows an error popup. update waits for m_callFinished,
 * disposes the loading screen and moves to the state connected to BUY_CLUB_CARD.
 */
using System;
using System.Collections;
using UnityEngine;
using MiniJSON;
using Boo.Lang;



[System.SerializableAttribute]
public class BuyClubCardState : GameAPIState
{
	
	public BuyClubCardState ()
	{
	}
	private GameMain m_game;
    private UnityScript.Lang.Array m_cards;
    /// <summary>
    /// Set by onCallFinish for every decoded reply, whatever its status code, so update leaves
    /// after failures too.
    /// </summary>
    private bool m_callFinished;
    private StoreRevealAnimation m_rewardScreen;
	
	public override void  enter(GameController p_gameController)
    {
        base.enter( p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        // clubMarketId is sent only when present in apiData; its string form is parsed as an int,
        // so a non-numeric value throws FormatException here.
        object clubMarketId=BaseService.apiData["clubMarketId"];
		
		System.Collections.Hashtable request=new System.Collections.Hashtable();
		
		request["userId"]=((BaseUser)this.m_game.user).userId;
		if(null!=clubMarketId)
		request["clubMarketId"]=int.Parse(clubMarketId.ToString());
		
        ServiceLayer.getService().signClubCard(request ,new StringCallback(onCallFinish));
    }
	
	 public override void  update(GameController p_gameController, int p_time)
    {
        base.update( p_gameController, p_time);
        if (m_callFinished)
        {
            if (null != m_loadScreen)
                m_loadScreen.dispose();
			
            string m_nextState = p_gameController.takeState(GameState.BUY_CLUB_CARD);
            if (null != m_nextState)
                p_gameController.changeState(m_nextState);
        }
    }
	
	private void  onCallFinish(string p_string)
    {
        Hashtable responseJson = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;

        Hashtable jsonResponse = responseJson["jsonResponse"] as Hashtable;

        Hashtable response = jsonResponse["response"] as Hashtable;

        int statusCode = int.Parse(jsonResponse["statusCode"].ToString());

        m_callFinished = true;

        if (statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            UserV2 user = this.m_game.user;
			
			int userCoin;
			int oldCoin;

            if (null != response["userCoin"])
            {
				userCoin = int.Parse(response["userCoin"].ToString());
	            // The difference between the server's userCoin and the local igc goes to addIGC,
	            // and then sumIGC runs. For example, a server value of 500 and a local value of
	            // 320 give 180.
	            oldCoin = userCoin - user.wallet.igc;

                user.wallet.addIGC(oldCoin);
				user.wallet.sumIGC();
            }
			
			// Gear cards are collected before player cards, so deck insertion and the cards list
			// follow that order; a missing key just skips that group.
			UnityScript.Lang.Array outCards=new UnityScript.Lang.Array();
			
			UnityScript.Lang.Array gearCards;
			
			UnityScript.Lang.Array playerCards;
			
			if(null!=response["gearCardVos"])
			{
				gearCards=(UnityScript.Lang.Array)( response["gearCardVos"] as ArrayList).ToArray();
				
				outCards=outCards.Concat(gearCards);
			}
			
			if(null!=response["playerCardVos"])
			{
				playerCards=(UnityScript.Lang.Array)( response["playerCardVos"] as ArrayList).ToArray();
				
				outCards=outCards.Concat(playerCards);
			}

            
			
			UnityScript.Lang.Array cards=new UnityScript.Lang.Array();
			
			Hashtable newCards = user.deck.newCards;
			Hashtable cardHash;
			
			Card outCard;
			
			for(int i=0;i<outCards.length;i++)
			{
				cardHash=outCards[i] as Hashtable;
				
				// Each card hash is added to the deck, and the returned card's id is stored as
				// both key and value in newCards, whose count popupWindow later checks.
				outCard=user.deck.addCard(cardHash);
				
				cards.push(outCard);
				
				newCards[outCard.id]=outCard.id;
			}

            InfoPopup p = this.m_game.getUI().showScreenOver(41) as InfoPopup;
            p.setContent(Localization.getString("TXT_LABEL_ONEFREETITLE"));

            UILayer layer = this.m_game.getUI();
            ClubScreen clubScreen = layer.findScreenByName("clubScreen") as ClubScreen;
            // Success and NO_DONNOTEXIST both empty the selected store slot and call
            // finishBuyCard, but only while the club screen is found. NO_OUTOFTIME and
            // SERVER_NO_COINS only show a popup, and any other code shows nothing.
            if (null != clubScreen)
            {
                ClubCardItemVo vo = clubScreen.clubStorePanel.selectCardVo;
                vo.isEmpty = true;
                vo.userCardVo = null;

                clubScreen.clubStorePanel.finishBuyCard();
            }

        }
        else if (statusCode == ServiceLayer.NO_OUTOFTIME)
        {
            ErrorPopup2 p = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
            p.showIcon(false);
            p.setContent(Localization.getString("TXT_LABEL_CLUB_OUTOFTIME"));
        }
        else if (statusCode == ServiceLayer.NO_DONNOTEXIST)
        {
            ErrorPopup2 p = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
            p.showIcon(false);
            p.setContent(Localization.getString("TXT_LABEL_CLUB_DONNOTEXIST"));

            UILayer layer = this.m_game.getUI();
            ClubScreen clubScreen = layer.findScreenByName("clubScreen") as ClubScreen;
            if (null != clubScreen)
            {
                ClubCardItemVo vo = clubScreen.clubStorePanel.selectCardVo;
                vo.isEmpty = true;
                vo.userCardVo = null;

                clubScreen.clubStorePanel.finishBuyCard();
            }
        }
        else if (statusCode == ServiceLayer.SERVER_NO_COINS)
        {
            ErrorPopup2 p = this.m_game.getUI().showScreenOver(42) as ErrorPopup2;
            p.showIcon(false);
            p.setContent(Localization.getString("TXT_ERROR_NOCOINS"));
        }
    }
	 private void popupWindow()
    {
        // Asks the game for GET_DECK only while newCards holds at least one entry.
        if (((User)m_game.user).deck.newCards.Count > 0)
            m_game.handleMessage(0, GameState.GET_DECK); 
        
    }

    private void showRewardPopup(UnityScript.Lang.Array p_cards, int p_boosts, int p_clocks, int p_energyUnlock, bool p_hasBoosts, bool p_hasClocks, bool p_hasEnergyUnlock)
    {
        BuyClubCardState gamestate=this; 
        // With an empty m_cards, any reward screen is disposed and popupWindow runs at once.
        // Otherwise a StoreRevealAnimation is created only if none exists yet, and it calls
        // popupWindow when disposed.
        if (m_cards.length == 0)
        {
            if (null != m_rewardScreen)
                m_rewardScreen.dispose();
            gamestate.popupWindow();        
            
        }
        else if (null == m_rewardScreen)
        {
            m_rewardScreen = new StoreRevealAnimation(m_game);

            m_game.getUI().overLayer.addElement(m_rewardScreen);
            m_rewardScreen.startAnimation(p_cards, p_boosts, p_clocks, p_energyUnlock, p_hasBoosts, p_hasClocks, p_hasEnergyUnlock);
            m_rewardScreen.addDisposeFunction(new ActionCallback(delegate() { popupWindow(); }));
        }
    }
	
	public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        // m_game is kept while the reply has not arrived yet, because onCallFinish reads m_game
        // when it does.
        if (m_callFinished)
            m_game = null;
        m_rewardScreen = null;
        if (null != m_cards)
            m_cards.Clear();
        m_cards = null;
    }
}
