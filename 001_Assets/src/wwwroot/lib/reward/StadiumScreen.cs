/*
 * Drives the stadium hub screen: it loads its layout from "UIData/StadiumScreen", labels each
 * bottom navigation button with the game state it opens, and may show a buy-energy popup once on
 * setup. Every frame, update walks the tutorial steps in a fixed order and starts at most one of
 * them. Each step has a flag on the instance that latches, so a step fires once per screen
 * instance. Once no tutorial is active and no step fires, the notice screen is offered once.
 */
using System;
using UnityEngine;


[Serializable]
public class StadiumScreen : UIWindow
{
	GameMain m_game;
	PhotoFlash m_flash;
	
	/// <summary>
	/// Static, so any code can request the popup before this screen is built; _setupLocals clears
	/// it after showing, so one request yields one popup.
	/// </summary>
	[NonSerialized]
	public static bool s_showBuyEnergy;
	
	/// <summary>
	/// Latches the notice check so showNotes runs at most once per instance.
	/// </summary>
	bool shownNotes;

	#region FTE control flags
	/// <summary>
	/// One latch per tutorial step in the update chain; once a flag is true its branch is skipped
	/// on later frames.
	/// </summary>
	bool m_fteCreateTeam;
	bool m_fteScout;
	bool m_fteLineup;
	bool m_fteFirstMatch;
	bool m_fteTrain;
	bool m_fteSecondMatch;
	bool m_fteEnhance;
    bool m_fteEquip;
	bool m_ftePvp;
	bool m_fteBuyCards;
	bool m_fteBuyBoosts;
	bool m_fteGift;
	bool m_fteFinish;
	#endregion
	
	/// <summary>
	/// The layout is parsed before the navigation bar and locals are set up.
	/// </summary>
	public StadiumScreen( GameMain p_game ) : base()
	{
		m_game = p_game;
		
		parseFile("UIData/StadiumScreen");
		name = "StadiumScreen";
		
		_setNavBar2();
		_setupLocals();
	}
	
	void _setNavBar2()
	{
		NavigationBarBottom bottom = m_game.getUI().getNavBar2();
		
		bottom.setMailButton("消息", false , GameState.GOTO_MESSAGE, false);
		bottom.setTeamButton("卡牌管理", false , GameState.GOTO_CARDCONTROL, false);
		bottom.setGameButton("世界地图", false, GameState.GOTO_WORLDMAP, false);
		bottom.setRankButton("排行榜", false, GameState.GOTO_RANKING_V2, false);
		bottom.setClubButton("球会管理", false, GameState.GOTO_CLUB, false);
		// Written into the shared apiData before the shop button is configured.
		BaseService.apiData["storeCategory"] = 10;
		bottom.setShopButton("商店", false, GameState.GOTO_STORE, false);
		bottom.setChatButton("聊天", false, GameState.GOTO_CHATROOM, false);
		bottom.setAssistantButton("球探", false , GameState.GOTO_SCOUT, false);
		bottom.setBenefitsButton("奖励", false, GameState.GOTO_ASSISTANT, false);
		
		User user = m_game.user;
	}
	
	void _setupLocals()
	{
		m_flash = PhotoFlash.active(m_game);
		
		if(s_showBuyEnergy == true)
		{
			BuyEnergyPopup popup = m_game.getUI().showScreenOver((int)UIScreen.BuyEnergyPopup) as BuyEnergyPopup;
			s_showBuyEnergy = false;
		}
	}
	
	private void showNotes()
	{
		// 显示公告
		if(NoticeScreen.s_isFirstShow)
		{
			NoticeScreen screen = m_game.getUI().showScreenOver( (int)UIScreen.NoticeScreen ) as NoticeScreen;
		}
	}
	
	
	public virtual void showMessageNotice()
	{
		NavigationBarBottom bottom = m_game.getUI().getNavBar2();
		
		bottom.showMessageNotice();
	}
	
	public virtual void showAssistantNotice()
	{
		NavigationBarBottom bottom = m_game.getUI().getNavBar2();
		
		bottom.showAssistantNotice();
	}
	
	public virtual void shakeRewardBtn()
	{
		NavigationBarBottom bottom = m_game.getUI().getNavBar2();
		bottom.shakeRewardBtn();
	}
	
	/// <summary>
	/// Disposes the shared bottom navigation bar obtained from the UI before the base window
	/// teardown.
	/// </summary>
	public override void dispose()
	{
		NavigationBarBottom bottom = m_game.getUI().getNavBar2();
		bottom.dispose();
		
		base.dispose();
	}
	
	/// <summary>
	/// The else-if chain plus short-circuit evaluation means runFTE is only called for the first
	/// step whose flag is false while the status is None. For example, once m_fteScout is set, the
	/// next frame skips Scout and asks about ViewLineup.
	/// </summary>
	public override void update()
	{
		base.update();
		
		#region FTE section
		// Unlike the later steps, CreateTeam does not need the None status; it fires as soon as
		// that status is current.
		if(!m_fteCreateTeam && TutorialController.isStatus(Tutorial.CreateTeam))
		{
			m_fteCreateTeam = true;
			TutorialController.run();
		}
		else if(!m_fteScout &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.Scout ) == true)
		{
			m_fteScout = true;
			TutorialController.run();
		}
		else if(!m_fteLineup &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.ViewLineup ) == true)
		{
			m_fteLineup = true;
			TutorialController.run();
		}
		else if(!m_fteFirstMatch &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.FirstMatch ) == true)
		{
			m_fteFirstMatch = true;
			TutorialController.run();
		}
		else if(!m_fteTrain &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.TrainPlayer ) == true)
		{
			m_fteTrain = true;
			TutorialController.run();
		}
		else if(!m_fteSecondMatch &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.SecondMatch ) == true)
		{
			m_fteSecondMatch = true;
			TutorialController.run();
		}
		else if(!m_fteEnhance &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.EvolvePlayer ) == true)
		{
			m_fteEnhance = true;
			TutorialController.run();
		}
        else if (!m_fteEquip &&
            TutorialController.isStatus(Tutorial.None) &&
            TutorialController.runFTE(Tutorial.EquipPlayer) == true)
        {
			m_fteEquip = true;
			// This step changes game state to card control instead of calling
			// TutorialController.run.
			m_game.handleMessage( 0, GameState.GOTO_CARDCONTROL );
        }
		else if(!m_ftePvp &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.EnterPvpGroup ) == true)
		{
			m_ftePvp = true;
			TutorialController.run();
		}
		else if(!m_fteBuyCards &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.BuyCards ) == true)
		{
			m_fteBuyCards = true;
			TutorialController.run();
		}
		else if(!m_fteBuyBoosts &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.BuyBoosts ) == true)
		{
			m_fteBuyBoosts = true;
			// Also changes game state, here to the store, rather than running the tutorial in
			// place.
			m_game.handleMessage( 0, GameState.GOTO_STORE );
		}
		else if(!m_fteGift &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.GiftPack ) == true)
		{
			m_fteGift = true;
			TutorialController.run();
		}
		else if(!m_fteFinish &&
			TutorialController.isStatus(Tutorial.None) &&
			TutorialController.runFTE( Tutorial.Finish ) == true)
		{
			m_fteFinish = true;
			TutorialController.run();
		}
		else if(!shownNotes &&
			TutorialController.isStatus(Tutorial.None) )
		{
			shownNotes = true;
			
			showNotes();
		}
		#endregion
	}
}
