/*
 * Offers a fixed bundle of boots for diamonds and uses the user's diamond balance to decide
 * whether the confirm button can be used. Confirming only stages a purchase request. The screen
 * polls the wallet in update and greys out the button once the balance falls below the cost.
 * Cancel disposes the screen, which resumes the game.
 */
using System.Collections;

public class MatchBuyBoostScreen : UIContainer {
	
	protected int m_storeItemId = 113;
	protected int m_diamondCost = 60;
	protected int m_bootsNum = 10;
	
	protected int m_currentDiamond;
	
	protected GameMain m_game;

	protected UIButton m_diamondConfirm;
	protected UIButton m_cancel;
	protected UILabel m_diamondCostLabel;
	protected UILabel m_bootsNumLabel;
	protected UILabel m_diamondConfirmLabel;
	
	public MatchBuyBoostScreen(GameMain p_game) : base(true) {
		m_game = p_game;

		parseFile("UIData/MatchBuyBoostScreen");
		
		_setupLocal();
	}

	protected virtual void _setupLocal() {
		m_diamondConfirm = getView("diamondConfirm") as UIButton;
		m_cancel = getView("cancel") as UIButton;
		m_diamondCostLabel = getView("diamondCostLabel") as UILabel;
		m_bootsNumLabel = getView("bootsNumLabel") as UILabel;
		m_diamondConfirmLabel = getView("diamondConfirmLabel") as UILabel;
		
		m_diamondCostLabel.text = m_diamondCost + "";
		m_bootsNumLabel.text = "x" + m_bootsNum;
		m_currentDiamond = m_game.user.wallet.diamond;
		// Exactly enough diamonds, such as 60 of 60, allows the purchase. Below that, the button
		// is disabled, stripped of callbacks and shown grey.
		if (m_currentDiamond >= m_diamondCost) {
			m_diamondConfirm.addClickCallback(new ScriptCallback(buyBoots));
			m_diamondConfirmLabel.text = "购买";
		}else{		
			m_diamondConfirm.enabled = false;
			m_diamondConfirm.wipeCallbacks();
			m_diamondConfirm.normalState = "Mission/V2/btn_gray";
			m_diamondConfirm.overState = "Mission/V2/btn_gray";
			m_diamondConfirm.downState = "Mission/V2/btn_gray";
			m_diamondConfirmLabel.text = "不足";		
		}
		m_cancel.addClickCallback(new ScriptCallback(dispose));
	}

	private void buyBoots(UIButton p_button) {
		Hashtable vo = BaseService.apiData;
		// The request table is shared, so it is cleared first to keep keys from an earlier request
		// out of this one.
		vo.Clear();

		vo["userId"] = m_game.user.userId;
		vo["storeItemId"] = m_storeItemId;
		vo["type"] = "client";
		m_game.handleMessage(0, GameState.BUY_ITEM); // 发送服务器，购买道具
		
	}
	
	public override void update() {
		base.update();
		// The button is touched only when the balance has changed since the last check. Only a
		// drop below the cost is acted on in this method.
		if(m_currentDiamond != m_game.user.wallet.diamond) {
			m_currentDiamond = m_game.user.wallet.diamond;
			
			if(m_currentDiamond < m_diamondCost) {
				m_diamondConfirm.enabled = false;
				m_diamondConfirm.wipeCallbacks();
				m_diamondConfirm.normalState = "Mission/V2/btn_gray";
				m_diamondConfirm.overState = "Mission/V2/btn_gray";
				m_diamondConfirm.downState = "Mission/V2/btn_gray";
				m_diamondConfirmLabel.text = "不足";
			}
		}	
	}
	
	public override void dispose() {
		// The game is resumed before m_game is cleared, because the reference is gone afterwards.
		m_game.onGameResume();
		base.dispose();
		
		m_game = null;
		m_diamondConfirm = null;
        m_cancel = null;
        m_diamondCostLabel = null;
        m_bootsNumLabel = null;
        m_diamondConfirmLabel = null;
	}
}
