/*
 * Runs the opening tutorial in eleven steps keyed by m_step: a welcome animation, a jump to the
 * reward screen, dialog lines that drive the reward cards, a jump to the stadium, and a reward
 * animation before finishing. The toNextStep override sends clicks in steps 3 to 6 to the cached
 * rewardScreen instead of calling base.toNextStep, so step 3 must find that screen first.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateTeamTutorialScene : BaseTutorialScene
{
		private FTERewardScreen rewardScreen;

		public CreateTeamTutorialScene(DSDesktop p_game) : base(p_game)
		{
			m_tutorial = Tutorial.CreateTeam;
			m_cata = "C1";
			// On a first install an event goes out through AeAgent; any exception it throws is
			// only logged, so construction still completes.
			if (m_game.firstInstalled)
			{
				try
				{
					AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_GAMING"));
				}
				catch (Exception ex)
				{
					Debug.Log(ex);
				}
			}
		}

		public override void run()
		{
			base.run();
			switch (m_step)
			{
			case 1:
			{
				initPopup();
				m_dialog.visible = true;
				m_dialog.playWelcomeAnimation();
				m_dialog.addClickScreenCallback((AbstractClickCallback)clearAnimation);
				UILayer ui = m_game.getUI();
				UIContainer uIContainer = ui.findScreenByName("SeasonScreen");
				break;
			}
			case 2:
				m_game.handleMessage(0, GameState.GOTO_FTEREWARD);
				break;
			case 3:
				rewardScreen = (m_game.getUI().findScreenByName("FTERewardScreen") as FTERewardScreen);
				// If the reward screen isn't open yet, this step shows nothing; otherwise m_cata
				// becomes C2 and the team name fills the text's {teamName} placeholder.
				if (rewardScreen == null)
				{
					m_step = 3;
				}
				else
				{
					m_cata = "C2";
					initPopup();
					m_dialog.visible = true;
					m_dialog.setContent(Localization.getString("TXT_FTE_CREATETEAM_1").Replace("{teamName}", m_game.user.teamVo.teamName));
					m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				}
				break;
			case 4:
				m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_CREATETEAM_2"), null);
				break;
			case 5:
				m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_CREATETEAM_3"), null);
				break;
			case 6:
				m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_CREATETEAM_4"), null);
				break;
			case 7:
				m_game.handleMessage(0, GameState.GOTO_STADIUM);
				break;
			case 8:
				initPopup();
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_CREATETEAM_5"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 9:
				m_dialog.visible = true;
				m_dialog.showRewardAnimation();
				// Screen clicks are turned off while the reward animation plays and turned back on
				// in step 10.
				m_dialog.screenClickable = false;
				break;
			case 10:
				m_dialog.visible = true;
				m_dialog.screenClickable = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_CREATETEAM_6"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 11:
				TutorialController.finishFTE();
				break;
			}
		}

		protected override void toNextStep(UIButton p_button)
		{
			switch (m_step)
			{
			case 3:
				rewardScreen.doFlyIn();
				break;
			case 4:
				rewardScreen.doShowSecondCard();
				break;
			case 5:
				rewardScreen.doShowOtherCards();
				break;
			case 6:
				rewardScreen.endShow();
				break;
			// Step 8 reports its tag and advances without hiding the popup; any step not listed
			// hides it first.
			case 8:
				sendAE("领取奖励");
				base.toNextStep(p_button);
				break;
			default:
				hideFTEPopup();
				base.toNextStep(p_button);
				break;
			}
		}

		private void clearAnimation(UIButton p_button)
		{
			// Clears the step 1 welcome scene before the click is passed on to toNextStep.
			m_dialog.cleanUpWelcomeScene();
			toNextStep(p_button);
		}
	}
