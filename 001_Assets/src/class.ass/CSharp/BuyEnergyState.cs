/*
 * Buys energy with diamonds: enter sends the user id to buyEnergy, and onCallFinish applies the
 * JSON reply to the user. On success, diamonds, current energy, next recovery, next price and
 * purchase permission are updated from whichever fields the reply holds. Then either an open
 * BuyEnergyPopup is refreshed, or the new energy is left in BaseService.apiData. Failure codes
 * open confirm or error popups, some offering a jump to the diamond store through toBuyDiamond.
 * update only removes the loading screen after the reply is handled; this state never changes
 * state itself.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class BuyEnergyState : GameAPIState
{
	/// <summary>
	/// Set by onCallFinish; once it is true, update disposes the loading screen.
	/// </summary>
	private bool m_callFinished;
	private GameMain m_game;
	private int m_status;
	public BuyEnergyState()
	{
	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		ServiceLayer.getService().buyEnergy(hashtable, new StringCallback(this.onCallFinish));
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			if (RuntimeServices.EqualityOperator(null, m_loadScreen) == false)
			{
				m_loadScreen.dispose();
			}
		}
	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
	}
	private void onCallFinish(string p_string)
	{
		System.Collections.Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable;
		System.Collections.Hashtable hashtable2 = hashtable["jsonResponse"] as System.Collections.Hashtable;
		System.Collections.Hashtable p_obj = hashtable2["response"] as System.Collections.Hashtable;
		int num = ((int)UnityScript.Lang.UnityBuiltins.parseInt(hashtable2["statusCode"].ToString()));
		UserV2 user = this.m_game.user;
		this.m_status = num;
		ConfirmPopup confirmPopup = null;
		this.m_callFinished = true;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			// Diamonds held before the reply; the wallet is given the difference, so 100 held and
			// 80 reported gives addDiamond(-20).
			int diamond = ((User)user).wallet.diamond;
			if (RuntimeServices.EqualityOperator(null, p_obj["diamond"]) == false)
			{
				int p_amount = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["diamond"].ToString()));
				((User)user).wallet.addDiamond(p_amount - diamond);
			}
			// Each field is applied only when present, so an absent field leaves the user's value
			// unchanged.
			if (RuntimeServices.EqualityOperator(null, p_obj["remEnergy"]) == false)
			{
				((User)user).currEnergy = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["remEnergy"].ToString()));
			}
			if (RuntimeServices.EqualityOperator(null, p_obj["nextRecoverEnergy"]) == false)
			{
				((UserV2)user).recoverEnergy = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["nextRecoverEnergy"].ToString()));
			}
			if (RuntimeServices.EqualityOperator(null, p_obj["nextEnergyPrice"]) == false)
			{
				((UserV2)user).energyPrice = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["nextEnergyPrice"].ToString()));
			}
			if (RuntimeServices.EqualityOperator(null, p_obj["canPurchaseEnergy"]) == false)
			{
				((UserV2)user).canPurchaseEnergy = ((int)UnityScript.Lang.UnityBuiltins.parseInt(p_obj["canPurchaseEnergy"].ToString()));
			}
			BuyEnergyPopup buyEnergyPopup = this.m_game.getUI().findOverScreenByName("BuyEnergyPopup") as BuyEnergyPopup;
			// When the popup is open, refreshWindow receives the diamond count from before the
			// purchase.
			if (RuntimeServices.EqualityOperator(null, buyEnergyPopup) == false)
			{
				((BuyEnergyPopup)buyEnergyPopup).refreshWindow(diamond);
				InfoPopup obj = this.m_game.getUI().showScreenOver(41) as InfoPopup;
				string content = Localization.getString("TXT_LABEL_ONEFREETITLE");
				((BasePopup)obj).setContent(content);
			}
			else
			{
				// With no popup open, apiData is cleared first, so buyEnergyResult (the new
				// current energy) is the only entry left for the next reader.
				BaseService.apiData.Clear();
				BaseService.apiData["buyEnergyResult"] = ((User)user).currEnergy;
			}
			// Analytics failures are only logged and do not change the purchase result.
			try
			{
				AeAgent._onEvent("buyenergy", this.m_game.user.vipLv.ToString(), Localization.getString("TXT_AE_TEAMLEVEL"), this.m_game.user.teamVo.level.ToString());
			}
			catch (Exception value)
			{
                Debug.Log(value);
			}
		}
		else
		{
			// The VIP and diamond shortfall codes open the same confirm layout with different
			// text, and its callback is toBuyDiamond.
			if (num == ServiceLayer.SERVER_LACK_VIP_LEVEL)
			{
				confirmPopup = (this.m_game.getUI().showScreenOver(8) as ConfirmPopup);
				((ConfirmPopup)confirmPopup).setText(Localization.getString("TXT_LABEL_LACK_VIP_LEVEL"));
				((ConfirmPopup)confirmPopup).setButtonText(Localization.getString("TXT_BUTTON_BUYDIAMOND"), Localization.getString("TXT_BUTTON_CANCEL"));
				((BasePopupBase)confirmPopup).addCallback(new ActionCallback(this.toBuyDiamond));
			}
			else
			{
				if (num == ServiceLayer.SERVER_LACK_DIAMOND)
				{
					confirmPopup = (this.m_game.getUI().showScreenOver(8) as ConfirmPopup);
					((ConfirmPopup)confirmPopup).setText(Localization.getString("TXT_LABEL_LACKDIAMOND"));
					((ConfirmPopup)confirmPopup).setButtonText(Localization.getString("TXT_BUTTON_BUYDIAMOND"), Localization.getString("TXT_BUTTON_CANCEL"));
					((BasePopupBase)confirmPopup).addCallback(new ActionCallback(this.toBuyDiamond));
				}
				else
				{
					if (num == ServiceLayer.SERVER_NO_BUY_ENERGY_TIME)
					{
						// No purchases left: VIP level 8 or higher gets a plain info popup, while
						// lower levels get a confirm popup whose callback leads to the diamond
						// store.
						if (this.m_game.user.vipLv >= 8)
						{
							InfoPopup obj2 = this.m_game.getUI().showScreenOver(41) as InfoPopup;
							((BasePopup)obj2).showIcon(false);
							((BasePopup)obj2).setContent(Localization.getString("TXT_LABEL_BUYTOMMOROW"));
						}
						else
						{
							confirmPopup = (this.m_game.getUI().showScreenOver(8) as ConfirmPopup);
							((ConfirmPopup)confirmPopup).setText(Localization.getString("TXT_LABEL_NO_BUY_ENERGY_TIME"));
							((ConfirmPopup)confirmPopup).setButtonText(Localization.getString("TXT_BUTTON_BUYDIAMOND"), Localization.getString("TXT_BUTTON_CANCEL"));
							((BasePopupBase)confirmPopup).addCallback(new ActionCallback(this.toBuyDiamond));
						}
					}
					else
					{
						// Codes other than those checked here show no popup.
						if (num == ServiceLayer.SERVER_ERROR)
						{
							ErrorPopup errorPopup = new ErrorPopup(this.m_game, "Error", "Invalid purchase!", true);
							((BasePopup)errorPopup).setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
							this.m_game.getUI().errorLayer.addElement(errorPopup);
						}
					}
				}
			}
		}
	}
	private void toBuyDiamond()
	{
		BuyEnergyState buyEnergyState = this;
		// apiData is cleared before storeCategory 10 is set, so the store state sees only that
		// key; the energy popup is closed after GOTO_STORE is sent.
		BaseService.apiData.Clear();
		BaseService.apiData["storeCategory"] = 10;
		this.m_game.handleMessage(0, GameState.GOTO_STORE);
		buyEnergyState.disposeBuyEngergyScreen();
	}
	private void toLanding()
	{
		BuyEnergyState buyEnergyState = this;
		buyEnergyState.disposeBuyEngergyScreen();
		this.m_game.handleMessage(0, GameState.GOTO_STADIUM);
	}
	private void disposeBuyEngergyScreen()
	{
		BuyEnergyPopup buyEnergyPopup = this.m_game.getUI().findOverScreenByName("BuyEnergyPopup") as BuyEnergyPopup;
		if (RuntimeServices.EqualityOperator(null, buyEnergyPopup) == false)
		{
			buyEnergyPopup.close();
		}
	}
}
