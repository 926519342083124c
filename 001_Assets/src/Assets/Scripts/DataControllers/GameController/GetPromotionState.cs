/*
 * Fetches promotions and then hands over to INITIALIZE_GAME_STATE. enter builds the request from
 * the user's id and revision and the persisted message id. onCallFinish applies a successful
 * response to PromotionUtil and the user's assistant, or on a revision error shows a popup that
 * quits the application. update advances as soon as the request reports status 1, whatever status
 * code the response carried.
 */
using System;
using System.Collections;
using Boo.Lang;
using MiniJSON;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GetPromotionState : GameState
{
	/// <summary>
	/// When this state finishes loading is set to 1 + 5 = 6.
	/// </summary>
	[System.NonSerialized]
	static private int LOADING_WEIGHT = 1;
	[System.NonSerialized]
	static private int LOADING_START = 5;

	private HttpRequest m_call;
	private Game m_game;
	
	public GetPromotionState()
	{
	}
	public GetPromotionState(Game p_game)
	{
		m_game = p_game;
	}
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		
		m_game = p_gameController.game;
		Hashtable postData = new Hashtable();
		postData["userId"] = m_game.user.userId;
		postData["modified"] = "-1";
		postData["messageId"] = PromotionUtil.getPersistentMessageID();
		
		postData["revision"] = m_game.user.revision;
		getPromotion(postData);
	}
	
	private void getPromotion(Hashtable postData) {
		
		m_call = ServiceLayer.getService().getPromotion(postData, new DelegateCallable(new Action<string>(onCallFinish)));
	}
	
	/// <summary>
	/// Makes the local diamond total equal the server's by adding the difference: local 50 and
	/// server 80 give addDiamond(30), server 40 gives addDiamond(-10).
	/// </summary>
	private void refreshOnFinish(string p_string) {
		
		Debug.Log("refreshOnFinish: " + p_string);
		Hashtable decodedResult =  MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable responseDic = decodedResult["jsonResponse"] as Hashtable;
		Hashtable response = responseDic["response"] as Hashtable;
			
		int statusCode = UnityBuiltins.parseInt(responseDic["statusCode"].ToString());	
		if(statusCode == 0) {
			int curr_diamond = m_game.user.wallet.diamond;
			m_game.user.wallet.addDiamond(UnityBuiltins.parseInt(response["diamond"].ToString()) - curr_diamond);
		}
	}
	
	/// <summary>
	/// When purchaseDown_paojiao is set it is cleared first, so the diamond refresh through buyItem
	/// for store item 133 is sent once; the promotion request is then sent again either way.
	/// </summary>
	public virtual void refresh(Hashtable postData) {
		if(m_game.purchaseDown_paojiao == true) {
			Debug.Log("need to refresh diamonds after paojiao purchase");
			m_game.purchaseDown_paojiao = false;
			Hashtable latestPostData = new Hashtable();
			latestPostData["userId"] = m_game.user.userId;
			latestPostData["type"] = "client";
			latestPostData["storeItemId"] = 133;
			
			ServiceLayer.getService().buyItem(latestPostData, new DelegateCallable(new Action<string>(refreshOnFinish)));
		}
		
		getPromotion(postData);
	}

	public override void update(GameController p_gameController, int p_time)
	{
		// m_call is never cleared here, so this advances on the first update after the request
		// reports status 1, even if onCallFinish saw an error status.
		if(m_call != null && m_call.status == 1)
		{
			p_gameController.game.loading = LOADING_WEIGHT + LOADING_START;
			p_gameController.changeState(INITIALIZE_GAME_STATE);
		}
	}
	
	private void onCallFinish(string p_string) {
		
		Hashtable decodedResult =  MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable responseDic = decodedResult["jsonResponse"] as Hashtable;
		Hashtable response = responseDic["response"] as Hashtable;
			
		int statusCode = UnityBuiltins.parseInt(responseDic["statusCode"].ToString());	
		if (statusCode == ServiceLayer.SERVER_SUCCESS) {
			PromotionUtil.instance().update(response);
			m_game.user.assistant.setNewAssistant(response);
		} else if(statusCode == ServiceLayer.SERVER_REVISION_ERROR) {
			// The overlay screen is cast to ErrorPopup2, and its callback quits the application.
			ErrorPopup2 popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			popup.setContent(Localization.getString("TXT_LABEL_REVISIONERROR"));
			popup.addCallback(new DelegateCallable(new Action(quit)));
		}
	}
	
	private void quit() {
		Application.Quit();
	}
	
}
