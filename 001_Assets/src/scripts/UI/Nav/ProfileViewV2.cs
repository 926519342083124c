/*
 * Builds the profile strip from its layout file: a level bar, honor count, animated coin and
 * diamond counters and the team name, plus buttons that open the profile, gold cup and store
 * screens. When built, the coin counter ticks from the stored balance up to the balance plus newly
 * added coins. After that, update keeps the counters, honor and name in step with the user each
 * frame. toCurrency and toDiamond write store parameters into the shared BaseService.apiData
 * before asking the game for the store.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// all elements associated with the top navigation bar
/// </summary>
[Serializable()]
public class ProfileViewV2 : UIContainer
{
    private UILabel m_nameLabel;
	
	private bool m_zeroCountdown = false;
	
	private UIMeterFill m_levelFill;

    private CoinCount m_coinCount;
	private CoinCount m_diamond;

	private UserLevelBar m_levelBar;

    private Game m_game;

	private long m_lastTime;
	
	private long m_time;
	private long m_switchTime = 5;

   	
	public ProfileViewV2(Game p_game) : base(true)
    {
        m_game = p_game;

		name = "profileRootV2";
        parseFile("UIData/ProfileViewV2");

        _setupLocal();
        _addListener();
    }

    private void _setupLocal()
    {
        UserV2 user = m_game.user;
        UIImage levelBarBg = getView("levelBar") as UIImage;
		UIMeterFill levelBar = getView("levelFill") as UIMeterFill;
		UILabel level = getView("level") as UILabel;
		UILabel levelMax = getView("levelMax") as UILabel;
		
		levelBar.percent = 0;
		// The level bar is given the exp value before user.sumExp runs, so it starts from the
		// figure as it stood before that call.
		m_levelBar = new UserLevelBar(level, levelBarBg, levelBar, user, m_game, levelMax);
        m_levelBar.exp = user.exp;
		user.sumExp();

        addElement(m_levelBar);
		
		//level
		(getView("level") as UILabel).text = string.Empty+user.teamVo.level;
		(getView("honorCount") as UILabel).text = user.honor.ToString();

		// currency
		Wallet wallet = user.wallet;
		m_coinCount = new CoinCount(getView("Coins") as UILabel);
        m_coinCount.value = wallet.igc;
		// Starts at the stored balance and ticks toward balance plus added coins; e.g. igc 100
		// with addedIGC 50 counts from 100 to 150. The coin sound plays only when something was
		// added, and sumIGC is called after the target is worked out.
		m_coinCount.tickToValue(wallet.igc + wallet.addedIGC);
		if (wallet.addedIGC > 0)
			SoundManager.getInstance().play("coins3");
        wallet.sumIGC();

        addElement(m_coinCount);
		
        m_diamond = new CoinCount(getView("diamonds") as UILabel);
        m_diamond.value = user.wallet.diamond;

        addElement(m_diamond);
        
        m_nameLabel = getView("nameLabel") as UILabel;
        m_nameLabel.text = user.teamVo.teamName;
    }

    private void _addListener()
    {
        UIButton levelBtn = getView("levelBtn") as UIButton;
        levelBtn.addClickCallback(new ButtonCallable(toUserInfo));

		UIButton honorBtn = getView("honorBtn") as UIButton;
		honorBtn.addClickCallback(new ButtonCallable(toHonor));
		
		UIButton coinBtn = getView("coinBtn") as UIButton;
		coinBtn.addClickCallback(new ButtonCallable(toCurrency));

		UIButton diamondBtn = getView("diamondBtn") as UIButton;
		diamondBtn.addClickCallback(new ButtonCallable(toDiamond));
    }
	

	private void toHonor(UIButton p_button)
	{
		m_game.handleMessage(0, GameState.GOTO_GOLDCUP);
	}
	
	private void toUserInfo(UIButton p_button)
	{
		MyProfileScreen profile = m_game.getUI().showScreenOver(72) as MyProfileScreen;
	}
	
	private void toCurrency(UIButton p_button)
	{
		// apiData is shared, so it is cleared first to keep keys from an earlier store request out
		// of this one.
		BaseService.apiData.Clear();
		BaseService.apiData["storeCategory"] = 11;		// gold
		BaseService.apiData["startIndex"] = 6;
		toStore();
	}
	
	private void toDiamond(UIButton p_button)
	{
		// Clearing matters here because this path sets no startIndex, so a value left by
		// toCurrency would otherwise remain.
		BaseService.apiData.Clear();
		BaseService.apiData["storeCategory"] = 10;		// diamonds
		toStore();
	}
	
	private void toRefreshEnergy(UIButton p_button)
	{
		Hashtable hash = new Hashtable();
        hash["userId"] = m_game.user.userId;
        ServiceLayer.getService().refreshEnergy(hash, new StringCallback(refreshEnergy));
	}

	/// <summary>
	/// Decodes the service reply and syncs user energy from the response object only when
	/// statusCode is 0; any other status leaves energy unchanged.
	/// </summary>
	private void refreshEnergy(string jsonString)
    {
        Hashtable response = MiniJSON.MiniJSON.jsonDecode(jsonString) as Hashtable;
        Hashtable jsonResponse = response["jsonResponse"] as Hashtable;
        int statusCode = Convert.ToInt32(jsonResponse["statusCode"]);

        if (statusCode == 0)
        {
            Hashtable taskObj = jsonResponse["response"] as Hashtable;
            m_game.user.syncEnergy(taskObj);
        }
	}
	
	private void toStore()
	{
		m_game.handleMessage(0, GameState.GOTO_STORE);
	}
	
    /// <summary>
    /// Pulls diamond, coin, honor and team-name values from the user every frame, so changes made
    /// elsewhere show up without explicit refresh calls.
    /// </summary>
    public override void update()
    {
        base.update();

		UserV2 user = m_game.user;
		
		
		m_diamond.value = user.wallet.diamond;
		
		// honor level coins
		(getView("honorCount") as UILabel).text = user.honor.ToString();

		
        m_coinCount.value = user.wallet.igc;
		
		int currEnergy = m_game.user.currEnergy;
		int maxEnergy = m_game.user.maxEnergy;
		
		m_nameLabel.text = user.teamVo.teamName;
    }

    public virtual CoinCount coinCount
    {
        get { return m_coinCount; }
    }
}
