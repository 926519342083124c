/*
 * Turns a numeric screen id into a newly built UI screen or popup, passing the game manager to
 * that screen's constructor. Callers pass a UIScreen value cast to int, and the switch compares it
 * against each UIScreen member to build the matching UIContainer subclass. The class holds no
 * state and caches nothing, so every call constructs a new object. An id with no matching case
 * yields null. A screen can only be shown through this path if it has both a UIScreen member and a
 * case here.
 */
using UnityEngine;
using Assets.Scripts.Com.Talverel.Fanta.Card.UI;
[System.Serializable]
public class UIScreenFactory
{
	/// <summary>
	/// Returns a new screen for p_screen, or null when no case matches. p_game is handed unchanged
	/// to the chosen constructor and is not checked for null here.
	/// </summary>
	public static UIContainer getScreen(int p_screen,_GameManager p_game  )
	{
		// Stays null if the switch finds no matching case, since there is no default branch to
		// assign it.
		UIContainer v_screen = null;
		// Because the switch is on int rather than on UIScreen, any integer compiles as an
		// argument. Values outside the listed members fall through to the null result.
		switch(p_screen)
		{
		// Each case label must be a distinct constant, so two UIScreen members sharing a value
		// would stop this switch from compiling.
		case (int)UIScreen.SplashScreen:
			v_screen = new SplashScreen (p_game);
			// Every case ends with break because C# forbids falling through from one non-empty
			// case into the next.
			break;
		case (int)UIScreen.CardView:
			v_screen = new CardView (p_game);
			break;
		case (int)UIScreen.CreateTeamScreen:
			v_screen = new CreateTeamScreen (p_game);
			break;
		case (int)UIScreen.ChooseTeamLogoPopup:
			v_screen = new ChooseTeamLogoPopup (p_game);
			break;
		case (int)UIScreen.DiscountOfferScreen:
			v_screen= new DiscountOfferScreen(p_game);
			break;
		case (int)UIScreen.EnergyRefillPopup:
			v_screen = new EnergyRefillPopup (p_game);
			break;
		case (int)UIScreen.EnhanceErrorPopup:
			v_screen = new EnhanceErrorPopup (p_game);
			break;
		case (int)UIScreen.ConfirmPopup:
			v_screen = new ConfirmPopup (p_game);
			break;
		case (int)UIScreen.StadiumScreen:
			v_screen = new StadiumScreen (p_game);
			break;
		case (int)UIScreen.SeasonScreen:
			v_screen = new SeasonScreen (p_game);
			break;
		case (int)UIScreen.PVPScreenStart:
			v_screen = new PVPScreenStart (p_game);
			break;
		case (int)UIScreen.LineupScreen:
			v_screen = new LineupScreen (p_game);
			break;
		case (int)UIScreen.MatchBuyBoostScreen:
			v_screen = new MatchBuyBoostScreen (p_game);
			break;
		case (int)UIScreen.MatchHalftimeWindow:
			// Enum member and class names need not match exactly: the member MatchHalftimeWindow
			// builds the class MatchHalfTimeWindow.
			v_screen = new MatchHalfTimeWindow (p_game);
			break;
		case (int)UIScreen.MatchOvertimeWindow:
			v_screen = new MatchOvertimeWindow (p_game);
			break;
		case (int)UIScreen.MatchResultsWindow:
			v_screen = new MatchResultsWindow (p_game);
			break;
		case (int)UIScreen.MatchRewardScreen:
			v_screen = new MatchRewardScreen (p_game);
			break;
		case (int)UIScreen.MatchOptionWindow:
			v_screen = new MatchOptionWindow(p_game);
			break;
		case (int)UIScreen.StoreScreen:
			v_screen = new StoreScreen (p_game);
			break;
		case (int)UIScreen.SeasonInfoWindow:
			v_screen = new SeasonInfoWindow(p_game);
			break;
		case (int)UIScreen.LoadSpinner:
			v_screen = new LoadSpinner(p_game);
			break;
		case (int)UIScreen.MessageScreen:
			v_screen = new MessageScreen(p_game);
			break;
		case (int)UIScreen.MessageDetailPopup:
			v_screen = new MessageDetailPopup(p_game);
			break;
		case (int)UIScreen.RankingScreen:
			v_screen = new RankingScreen(p_game);
			break;
		case (int)UIScreen.StrategyScreen:
			v_screen = new StrategyScreen(p_game);
			break;
		case (int)UIScreen.WorldMapScreen:
			v_screen = new WorldMapScreen(p_game);
			break;
		case (int)UIScreen.PVPScreen:
			v_screen = new PVPScreen(p_game);
			break;
		case (int)UIScreen.LeagueInfoPopup:
			v_screen = new LeagueInfoPopup(p_game);
			break;
		case (int)UIScreen.BuyEnergyPopup:
			v_screen =new BuyEnergyPopup(p_game);
			break;
		case (int)UIScreen.PersonalInfoScreen:
			v_screen = new PersonalInfoScreen(p_game);
			break;
		case (int)UIScreen.AssistantScreen:
			v_screen=new AssistantScreen(p_game);
			break;
		case (int)UIScreen.LeagueInfoStartPopup:
			v_screen = new LeagueInfoStartPopup(p_game);
			break;
		case (int)UIScreen.RegularSeasonPopup:
			v_screen = new RegularSeasonPopup(p_game);
			break;
		case (int)UIScreen.PlayoffLeaguePopup:
			v_screen = new PlayoffLeaguePopup(p_game);
			break;
		case (int)UIScreen.CompareTeamScreen:
			v_screen = new CompareTeamScreen(p_game);
			break;
		case (int)UIScreen.InfoPopup:
			v_screen = new InfoPopup(p_game);
			break;
		case (int)UIScreen.ErrorPopup2:
			v_screen = new ErrorPopup2(p_game);
			break;
		case (int)UIScreen.NoticeScreen:
			v_screen = new NoticeScreen(p_game);
			break;
		case (int)UIScreen.ComingSoonPopup:
			v_screen = new ComingSoonPopup(p_game);
			break;
		case (int)UIScreen.CardContorlPanelScreen:
			v_screen = new CardContorlPanelScreen(p_game);
			break;
		case (int)UIScreen.SellCardScreenV2:
			v_screen =new SellCardScreenV2(p_game);
			break;
		case (int)UIScreen.AllCardScreen:
			v_screen = new AllCardScreen(p_game);
			break;
		case (int)UIScreen.ChooseCardPopup:
			v_screen = new ChooseCardPopup(p_game);
			break;
		case (int)UIScreen.EvolvePlayerScreenV2:
			v_screen = new EvolvePlayerScreenV2(p_game);
			break;
		case (int)UIScreen.EquipmentScreenV2:
			v_screen = new EquipmentScreenV2(p_game);
			break;
		case (int)UIScreen.EnhancePlayerScreenV2:
			v_screen = new EnhancePlayerScreenV2(p_game);
			break;
		case (int)UIScreen.TrainPlayerScreenV2:
			v_screen = new TrainPlayerScreenV2(p_game);
			break;
		case (int)UIScreen.CardDetailPopup:
			v_screen = new CardDetailPopup(p_game);
			break;
		case (int)UIScreen.ChangeLineUpScreen:
			v_screen = new ChangeLineUpScreen(p_game);
			break;
		case (int)UIScreen.FansInfoScreen:
			v_screen = new FansInfoScreen(p_game);
			break;
		case (int)UIScreen.ChooseMultipleCardPopup:
			v_screen = new ChooseMultipleCardPopup(p_game);
			break;
		
		// Blank lines between groups of cases carry no meaning, and case order does not affect
		// which class is chosen for an id.
		case (int)UIScreen.GoldCupScreen:
			v_screen = new GoldCupScreen(p_game);
			break;
		case (int)UIScreen.CardAppraiseScreen:
			v_screen = new CardAppraiseScreen(p_game);
			break;	
		case (int)UIScreen.AnimationWordsPopup:
			v_screen = new AnimationWordsPopup(p_game);
			break;
			
		case (int)UIScreen.StrategyPanel:
			v_screen = new StrategyPanel(p_game);
			break;
			
		case (int)UIScreen.FTEPopup:
			v_screen = new FTEPopup(p_game);
			break;
		case (int)UIScreen.FTERewardScreen:
			v_screen = new FTERewardScreen(p_game);
			break;
		
		case (int)UIScreen.LoadingPopupV2:
			v_screen = new LoadingPopupV2(p_game);
			break;		
		case (int)UIScreen.BeforeInClubScreen:
			v_screen = new BeforeInClubScreen(p_game);
			break;
		case (int)UIScreen.ClubScreen:
			v_screen = new ClubScreen(p_game);
			break;
		case (int)UIScreen.ChooseClubSellCardPopup:
			v_screen = new ChooseClubSellCardPopup(p_game);
			break;
		
		case (int)UIScreen.ChatRoomScreen:
			v_screen = new ChatRoomScreen(p_game);
			break;
		case (int)UIScreen.RecommendGiftInfoPopup:
			v_screen = new RecommendGiftInfoPopup(p_game);
			break;	
		case (int)UIScreen.SystemMessageScreen:
			v_screen = new SystemMessageScreen(p_game);
			break;
		case (int)UIScreen.ChampionshipScreen:
			v_screen = new ChampionshipScreen(p_game);
			break;
		case (int)UIScreen.TimeLimitScreen:
			v_screen = new TimeLimitScreen(p_game);
			break;
		case (int)UIScreen.MyProfileScreen:
			v_screen = new MyProfileScreen(p_game);
			break;
		case (int)UIScreen.AboutUsScreen:
			v_screen= new AboutUsScreen(p_game);
			break;
		case (int)UIScreen.SystemSettingScreen:
			v_screen= new SystemSettingScreen(p_game);
			break;
		
		case (int)UIScreen.VIPScreen:
			v_screen = new VIPScreen(p_game);
			break;
		
		case (int)UIScreen.SearchPlayerScreen:
			v_screen = new SearchPlayerScreen(p_game);
			break;
		
		case (int)UIScreen.VIPBannerPopup:
			v_screen = new VIPBannerPopup(p_game);
			break;	
		// ConfirmPopup and ConfirmPopupV2 are separate ids that build separate classes. Asking for
		// one never falls back to the other.
		case (int)UIScreen.ConfirmPopupV2:
			v_screen = new ConfirmPopupV2(p_game);
			break;
		
		// This is the last case. An id added to UIScreen without a case here reaches the null
		// return below.
		case (int)UIScreen.UserRewardScreen:
			v_screen = new UserRewardScreen(p_game);
			break;
		
		}
		
		// v_screen is already typed UIContainer, so this as-cast leaves it unchanged and passes
		// null through for unmatched ids.
		return v_screen as UIContainer;
	}
}
