/*
 * Runs the card management hub: each button posts one GameState navigation message to the game,
 * and the header shows the team logo, name and a rating recalculated on setup. On each frame
 * update it checks the tutorial controller and starts at most one tutorial step, with a flag per
 * step so each runs only once while this instance exists. dispose releases the button references
 * after the base cleanup.
 */
namespace Assets.Scripts.Com.Talverel.Fanta.Card.UI
{
	using System;
	using Boo.Lang;

	[System.Serializable]
	public class CardContorlPanelScreen : UIWindowWithBar
	{	
		private UIButton m_editButton;
		
		private UIButton m_lineupButton;
		
		private UIButton m_appraiseButton;
		
		private UIButton m_evolveButton;
		
		private UIButton m_trainButton;
		
		private UIButton m_equipButton;
		
		private UIButton m_sellButton;
		
		private UIButton m_infoButton;
		
		private bool m_fte = false;
		
		private bool m_fteTrain = false;
		
		private bool m_fteEnhance = false;
		
		private bool m_fteEquip = false;
		
		public CardContorlPanelScreen(GameMain p_game) : base(p_game)
		{
			base.showPolish = false;
			parseFile("UIData/CardContorlPanel");
			name = "CardContorlPanelScreen";
			_setupLocal();
		}
		
		private void _setupLocal()
		{
			m_editButton = getView("editButton") as UIButton;
			m_editButton.addClickCallback(new ButtonCallable(this.toEdit));
			m_lineupButton = getView("lineupButton") as UIButton;
			m_lineupButton.addClickCallback(new ButtonCallable(this.toLineup));
			m_appraiseButton = getView("appraiseButton") as UIButton;
			m_appraiseButton.addClickCallback(new ButtonCallable(this.toAppraise));
			m_evolveButton = getView("evolveButton") as UIButton;
			m_evolveButton.addClickCallback(new ButtonCallable(this.toEvolve));
			m_trainButton = getView("trainButton") as UIButton;
			m_trainButton.addClickCallback(new ButtonCallable(this.toTrain));
			m_equipButton = getView("equipButton") as UIButton;
			m_equipButton.addClickCallback(new ButtonCallable(this.toEquip));
			m_sellButton = getView("sellButton") as UIButton;
			m_sellButton.addClickCallback(new ButtonCallable(this.toSell));
			m_infoButton = getView("allCardsButton") as UIButton;
			m_infoButton.addClickCallback(new ButtonCallable(this.toAllCards));
			UserV2 useInfo = m_game.user;
			UIImage teamLogo = getView("teamLogo") as UIImage;
			// The logo image path is the team's logo id appended to "Logo/a", so logoId 7 gives
			// "Logo/a7".
			teamLogo.image = "Logo/a" + useInfo.teamVo.logoId;
			UILabel teamName = getView("teamName") as UILabel;
			teamName.text = useInfo.teamVo.teamName;
			UILabel teamRating = getView("teamRating") as UILabel;
			// refreshRating recalculates the rating as well as returning it, so the label matches
			// the current lineup when the panel opens.
			int rating = useInfo.refreshRating();
			teamRating.text = Localization.getString("TXT_LABEL_RATING_CCS") + rating;
		}
		
		public override void update()
		{
			base.update();
			// The else-if chain starts no more than one tutorial step per frame; the flags stop a
			// step from running again on later frames even if its status stays the same.
			if (false==m_fte && TutorialController.isStatus(Tutorial.ViewLineup))
			{
				m_fte = true;
				TutorialController.run();
			}
			else if (false==m_fteTrain && TutorialController.isStatus(Tutorial.TrainPlayer))
			{
				m_fteTrain = true;
				TutorialController.run();
			}
			else if (false==m_fteEnhance && TutorialController.isStatus(Tutorial.EvolvePlayer))
			{
				m_fteEnhance = true;
				TutorialController.run();
			}
			else if (false==m_fteEquip && TutorialController.isStatus(Tutorial.None) && TutorialController.runFTE(Tutorial.EquipPlayer))
			{
				m_fteEquip = true;
				TutorialController.run();
			}
			else if (false==m_fteEquip && TutorialController.isStatus(Tutorial.EquipPlayer))
			{
				m_fteEquip = true;
				TutorialController.run();
			}
		}	
		
		private void toEdit(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_CREATETEAM);
		}
		
		private void toLineup(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_LINEUP);
		}
		
		private void toAppraise(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_MYSTERIOUSCARD);
		}
		
		private void toEvolve(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_EVOLVEPLAYER);
		}
		
		private void toTrain(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_TRAINPLAYER);
		}
		
		private void toEquip(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_EQUIPMENT);
		}
		
		private void toSell(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_SELL);
		}
		
		private void toAllCards(UIButton p_button)
		{
			m_game.handleMessage(0, GameState.GOTO_ALLCARDS);
		}
		
		public override void dispose()
		{
			base.dispose();
			// The references are cleared after base.dispose so the released widgets are not kept
			// alive by this screen.
			m_editButton = null;
			m_lineupButton = null;
			m_appraiseButton = null;
			m_evolveButton = null;
			m_trainButton = null;
			m_equipButton = null;
			m_sellButton = null;
			m_infoButton = null;
		}
	}

}
