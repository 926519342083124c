using UnityEngine;
using Assets.Scripts.Com.Talverel.Fanta.Card.UI;
[System.Serializable]
public class UIScreenFactory
{
	public static UIContainer getScreen(int p_screen,_GameManager p_game  )
	{
		UIContainer v_screen = null;
		switch(p_screen)
		{
		case UIScreenType.SPLASH_SCREEN:
			v_screen = new SplashScreen (p_game);
			break;
		case UIScreenType.CARD_VIEW:
			v_screen = new CardView (p_game);
			break;
		case UIScreenType.CREATE_TEAM:
			v_screen = new CreateTeamScreen (p_game);
			break;
		case UIScreenType.CHOOSE_TEAM_LOGO:
			v_screen = new ChooseTeamLogoPopup (p_game);
			break;
		case UIScreenType.DISCOUNT_OFFER:
			v_screen= new DiscountOfferScreen(p_game);
			break;
		case UIScreenType.ENERGY_REFILL:
			v_screen = new EnergyRefillPopup (p_game);
			break;
		case UIScreenType.ENHANCE_ERROR:
			v_screen = new EnhanceErrorPopup (p_game);
			break;
		case UIScreenType.CONFIRM_POPUP:
			v_screen = new ConfirmPopup (p_game);
			break;
		case UIScreenType.STADIUM_SCREEN:
			v_screen = new StadiumScreen (p_game);
			break;
		case UIScreenType.SEASON_SCREEN:
			v_screen = new SeasonScreen (p_game);
			break;
		case UIScreenType.PVP_START_POPUP:
			v_screen = new PVPScreenStart (p_game);
			break;
		case UIScreenType.LINE_UP_SCREEN:
			v_screen = new LineupScreen (p_game);
			break;
		case UIScreenType.MATCH_BUY_BOOST_SCREEN:
			v_screen = new MatchBuyBoostScreen (p_game);
			break;
		case UIScreenType.MATCH_ANIMATION_HALF_TIME_SCREEN:
			v_screen = new MatchHalfTimeWindow (p_game);
			break;
		case UIScreenType.MATCH_OVERTIME_WINDOW:
			v_screen = new MatchOvertimeWindow (p_game);
			break;
		case UIScreenType.MATCH_RESULTS_WINDOW:
			v_screen = new MatchResultsWindow (p_game);
			break;
		case UIScreenType.MATCH_REWARD_SCREEN:
			v_screen = new MatchRewardScreen (p_game);
			break;
		case UIScreenType.MATCH_OPTION_SCREEN:
			v_screen = new MatchOptionWindow(p_game);
			break;
		case UIScreenType.STORE_SCREEN:
			v_screen = new StoreScreen (p_game);
			break;
		case UIScreenType.SEASON_INFO_WINDOW:
			v_screen = new SeasonInfoWindow(p_game);
			break;
		case UIScreenType.LOAD_SPINNER:
			v_screen = new LoadSpinner(p_game);
			break;
		case UIScreenType.MESSAGE_SCREEN:
			v_screen = new MessageScreen(p_game);
			break;
		case UIScreenType.MESSAGE_DETAIL:
			v_screen = new MessageDetailPopup(p_game);
			break;
		case UIScreenType.RANKING_SCREEN:
			v_screen = new RankingScreen(p_game);
			break;
		case UIScreenType.STRATEGY_SCREEN:
			v_screen = new StrategyScreen(p_game);
			break;
		case UIScreenType.WORLD_MAP_SCREEN:
			v_screen = new WorldMapScreen(p_game);
			break;
		case UIScreenType.PVP_SCREEN:
			v_screen = new PVPScreen(p_game);
			break;
		case UIScreenType.LEAGUE_INFO_POPUP:
			v_screen = new LeagueInfoPopup(p_game);
			break;
		case UIScreenType.BUY_ENERGY:
			v_screen =new BuyEnergyPopup(p_game);
			break;
		case UIScreenType.PERSONAL_INFO:
			v_screen = new PersonalInfoScreen(p_game);
			break;
		case UIScreenType.ASSISTANT_SCREEN:
			v_screen=new AssistantScreen(p_game);
			break;
		case UIScreenType.LEAGUE_INFO_START:
			v_screen = new LeagueInfoStartPopup(p_game);
			break;
		case UIScreenType.REGULAR_SEASON:
			v_screen = new RegularSeasonPopup(p_game);
			break;
		case UIScreenType.PLAYOFF_LEAGUE:
			v_screen = new PlayoffLeaguePopup(p_game);
			break;
		case UIScreenType.COMPARE_TEAM:
			v_screen = new CompareTeamScreen(p_game);
			break;
		case UIScreenType.INFO_POPUP:
			v_screen = new InfoPopup(p_game);
			break;
		case UIScreenType.ERROR_POPUP:
			v_screen = new ErrorPopup2(p_game);
			break;
		case UIScreenType.NOTICE_SCREEN:
			v_screen = new NoticeScreen(p_game);
			break;
		case UIScreenType.COMING_SOON_POPUP:
			v_screen = new ComingSoonPopup(p_game);
			break;
		case UIScreenType.CARD_CONTROL_PANEL:
			v_screen = new CardContorlPanelScreen(p_game);
			break;
		case UIScreenType.SELL_CARD_SCREEN:
			v_screen =new SellCardScreenV2(p_game);
			break;
		case UIScreenType.ALL_CARD_SCREEN:
			v_screen = new AllCardScreen(p_game);
			break;
		case UIScreenType.CHOOSE_CARD_SCREEN:
			v_screen = new ChooseCardPopup(p_game);
			break;
		case UIScreenType.EVOLVE_PLAYER:
			v_screen = new EvolvePlayerScreenV2(p_game);
			break;
		case UIScreenType.EQUIPMENT_SCREEN:
			v_screen = new EquipmentScreenV2(p_game);
			break;
		case UIScreenType.ENHANCE_PLAYER:
			v_screen = new EnhancePlayerScreenV2(p_game);
			break;
		case UIScreenType.TRAIN_PLAYER:
			v_screen = new TrainPlayerScreenV2(p_game);
			break;
		case UIScreenType.CARD_DETAIL_POPUP:
			v_screen = new CardDetailPopup(p_game);
			break;
		case UIScreenType.CHANGE_LINEUP_SCREEN:
			v_screen = new ChangeLineUpScreen(p_game);
			break;
		case UIScreenType.FANS_INFO:
			v_screen = new FansInfoScreen(p_game);
			break;
		case UIScreenType.CHOOSE_MULTIPLE_CARD_POPUP:
			v_screen = new ChooseMultipleCardPopup(p_game);
			break;
		
		case UIScreenType.GOLD_CUP_SCREEN:
			v_screen = new GoldCupScreen(p_game);
			break;
		case UIScreenType.APPRAISE_SCREEN:
			v_screen = new CardAppraiseScreen(p_game);
			break;	
		case UIScreenType.ANIMATION_WORDS_POPUP:
			v_screen = new AnimationWordsPopup(p_game);
			break;
			
		case UIScreenType.STRATEGY_PANEL:
			v_screen = new StrategyPanel(p_game);
			break;
			
		case UIScreenType.FTE_POPUP:
			v_screen = new FTEPopup(p_game);
			break;
		case UIScreenType.FTE_REWARD:
			v_screen = new FTERewardScreen(p_game);
			break;
		
		case UIScreenType.LOADING_POPUP_V2:
			v_screen = new LoadingPopupV2(p_game);
			break;		
		case UIScreenType.BEFORE_IN_CLUB_SCREEN:
			v_screen = new BeforeInClubScreen(p_game);
			break;
		case UIScreenType.CLUB_SCREEN:
			v_screen = new ClubScreen(p_game);
			break;
		case UIScreenType.CLUB_SELL_CARD:
			v_screen = new ChooseClubSellCardPopup(p_game);
			break;
		
		case UIScreenType.CHAT_ROOM:
			v_screen = new ChatRoomScreen(p_game);
			break;
		case UIScreenType.RECO_GIFT_INFO_POPUP:
			v_screen = new RecommendGiftInfoPopup(p_game);
			break;	
		case UIScreenType.SYSTEM_MESSAGE:
			v_screen = new SystemMessageScreen(p_game);
			break;
		case UIScreenType.CHAMPIONSHIP_SCREEN:
			v_screen = new ChampionshipScreen(p_game);
			break;
		case UIScreenType.TIME_LIMIT_SCREEN:
			v_screen = new TimeLimitScreen(p_game);
			break;
		case UIScreenType.PERSONAL_PROFILE:
			v_screen = new MyProfileScreen(p_game);
			break;
		case UIScreenType.ABOUT_US:
			v_screen= new AboutUsScreen(p_game);
			break;
		case UIScreenType.SYSTEM_SETTING:
			v_screen= new SystemSettingScreen(p_game);
			break;
		
		case UIScreenType.VIP_SCREEN:
			v_screen = new VIPScreen(p_game);
			break;
		
		case UIScreenType.SEARCH_PLAYER:
			v_screen = new SearchPlayerScreen(p_game);
			break;
		
		case UIScreenType.VIP_BANNER_POPUP:
			v_screen = new VIPBannerPopup(p_game);
			break;	
		case UIScreenType.CONFIRM_POPUP_V2:
			v_screen = new ConfirmPopupV2(p_game);
			break;
		
		case UIScreenType.USER_REWARD:
			v_screen = new UserRewardScreen(p_game);
			break;
		
		}
		
		return v_screen as UIContainer;
	}
}
