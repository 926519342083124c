/*
 * Lists the club donation options and lets the user donate game coins to the club. show() passes
 * the server table to initData, which sets the remaining-donation count and its label, then draws
 * the donates array into a page table. Each donate button maps back to its option by hit index. A
 * donation checks the wallet, deducts the coins locally, stages the request in BaseService.apiData
 * and raises DONATE_CLUB, and updateRemainDonateTimes lowers the shown count afterwards.
 */
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;


[System.Serializable]
public class PushClubCoinPanel:UIContainer
{		
	UILabel m_currentInfo;
	UILabel m_myContributionlbl;
	UIPageTable m_pageTable;
	
	GameMain m_game;
	
	Array m_donates;
	int m_maxDonatestimes;
	int m_remainDonatestimes;
	
	
	public PushClubCoinPanel(GameMain p_game):base(true)
	{
		m_game = p_game;
		parseFile("UIData/PushClubCoinPanel");
		name = "pushClubCoinPanel";
		_setupLocal();
		_addListener();
	}
	
	void _setupLocal()
	{
		m_pageTable = getView("pageTable") as UIPageTable;
		m_pageTable.callback = UICallable.of<object, int>(drawItem);
		
		m_currentInfo = getView("currentinfolbl") as UILabel;
	}
	
	void _addListener()
	{			
		for(int i=0; i<m_pageTable.numElements;i++)
		{			
			UIButton btn = m_pageTable.getView("donate."+i) as UIButton;					
			btn.addClickCallback(UICallable.of<UIButton>(donate));			
		}
	}

	public virtual void initData(Hashtable p_data)
	{
		m_remainDonatestimes = int.Parse( p_data["userRemainDonatestimes"].ToString() );
		m_currentInfo.text = Localization.getString("TXT_LABEL_VIP_INFO") + m_game.user.vipLv + ", "+Localization.getString("TXT_LABEL_PUT_COUNT")+"" + m_remainDonatestimes;
	}

	public virtual void show(Hashtable p_data)
	{
		initData(p_data);
		
		// donates must be present as an ArrayList; for any other value the as-cast gives null and
		// the ToArray call then fails.
		m_donates = (Array)(p_data["donates"] as ArrayList).ToArray();
		m_pageTable.data = m_donates;
		m_pageTable.draw();
	}
	
	void drawItem(object p_data,int p_index)
	{		
		string append = "."+p_index;
		Hashtable data = p_data as Hashtable;
		
		
		UILabel contributionLbl = m_pageTable.getView("contribution"+append) as UILabel;
		UILabel coinLbl = m_pageTable.getView("coin"+append) as UILabel;
		
		contributionLbl.text = "<color=#FFFFFF>"+Localization.getString("TXT_LABEL_TEAM_CONTR")+"</color>+"+ data["contribution"].ToString();
		
		int coin = int.Parse(data["coin"].ToString());
		// Amounts of 10000 or more are shown in units of 10000 using integer division, e.g. 25000
		// shows as 2 followed by the unit text.
		if(coin >=10000)
			coinLbl.text = (coin/10000)+ " "+Localization.getString("TXT_LABEL_CLUB_WAN");
		else
			coinLbl.text = coin+ "";
			
	}
	
	void donate(UIButton p_btn)
	{									    
		// The text after the last delimiter in the button name is the row's hit index.
		string append = p_btn.name.Substring(p_btn.name.LastIndexOf(UIPageTable.DELIMITER)+1);
		Hashtable data = m_pageTable.getDataByHitIndex(int.Parse(append)) as Hashtable;	
		
		int coin = int.Parse(data["coin"].ToString());	
		int oldCoin = m_game.user.wallet.igc;	
		
		InfoPopup popup =null;
		
		// With too few coins only the error popup opens, and nothing is deducted or sent.
		if(coin>oldCoin)
		{
			popup = m_game.getUI().showScreenOver(41) as InfoPopup;
			popup.showIcon(false);
			popup.setContent(Localization.getString("TXT_ERROR_NOCOINS"));
		}
		else{
			// The wallet is debited before the request goes out, and oldCoin carries the balance
			// from before the debit.
			if(coin>0){
				m_game.user.wallet.addIGC(-coin);
				m_game.user.wallet.sumIGC();
			}
			
			BaseService.apiData.Clear();
			BaseService.apiData["userId"]=m_game.user.userId;		
			BaseService.apiData["donateId"]=int.Parse(data["donateId"].ToString());		
			BaseService.apiData["contribution"]=data["contribution"].ToString();
			BaseService.apiData["oldCoin"]=""+oldCoin;		
			BaseService.apiData["coin"]=data["coin"].ToString();						
	        
	        m_game.handleMessage(0, GameState.DONATE_CLUB);
		}
	}		
	
	//更新剩餘捐獻次數
	public virtual void updateRemainDonateTimes()	{
		
		// The count stops at zero and never goes negative here.
		if(m_remainDonatestimes!=0)
		{
			m_remainDonatestimes--;
			m_currentInfo.text = Localization.getString("TXT_LABEL_VIP_INFO") + m_game.user.vipLv + ", "+Localization.getString("TXT_LABEL_PUT_COUNT")+"" + m_remainDonatestimes;
		}
	}	
	
	
}
