/*
 * Leads the player from the bottom navigation bar into a PvP group match: the game button, the pvp
 * button on the world map, the group panel's action button on the pvp screen, and the start
 * button, with dialog lines in between. Each focus step lifts a control out of its container into
 * m_dialog's focus with a click callback. That callback returns the control, removes the focus,
 * hides the popup and reports a tag through sendAE. The containers live in fields because the
 * callbacks run later and must know where to put each control back.
 */
using System;
using UnityEngine;

[Serializable]
public class EnterPvpGroupTutorialScene : BaseTutorialScene
{
		private UIContainer bottomContainer;

		private UIContainer navContainer;

		private UIContainer groupContainer;

		private UIContainer gameContainer;

		public EnterPvpGroupTutorialScene(DSDesktop p_game) : base(p_game)
		{
			m_tutorial = Tutorial.EnterPvpGroup;
			m_cata = "C11";
		}

		public override void run()
		{
			base.run();
			switch (m_step)
			{
			case 1:
				initPopup();
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_ENTERPVPGROUP_1"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 2:
			{
				m_dialog.visible = true;
				m_dialog.showFocus();
				UIContainer uIContainer = m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;
				bottomContainer = (uIContainer.getChildBy("bottom") as UIContainer);
				UIButton uIButton = bottomContainer.getChildBy("gameButton") as UIButton;
				bottomContainer.removeElement(uIButton);
				// The button is set to shake for as long as it is in focus, then handed to the
				// dialog with its callback.
				uIButton.setAlwayShake(true);
				uIButton.addClickCallback((AbstractClickCallback)leagueCallback, true);
				m_dialog.addFocusElement(uIButton);
				m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_VS"));
				break;
			}
			case 3:
			{
				initPopup();
				UIContainer uIContainer = m_game.getUI().findScreenByName("WorldMapScreen") as UIContainer;
				navContainer = uIContainer.getView("matchNavContainer");
				UIButton uIButton = navContainer.getChildBy("pvpBtn") as UIButton;
				// If the world map has no pvpBtn, this step shows nothing and the tutorial waits
				// here.
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					navContainer.removeElement(uIButton);
					uIButton.addClickCallback((AbstractClickCallback)pvpCallback, true);
					m_dialog.addFocusElement(uIButton);
					m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_PVP"));
				}
				break;
			}
			case 4:
				initPopup();
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_ENTERPVPGROUP_2"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 5:
			{
				UIContainer uIContainer = m_game.getUI().findScreenByName("pvpScreen") as UIContainer;
				groupContainer = uIContainer.getView("groupBg");
				// The whole groupBg panel moves into the focus, while the callback goes on its
				// actionButton child.
				if (groupContainer != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					uIContainer.removeElement(groupContainer);
					(groupContainer.getChildBy("actionButton") as UIButton).addClickCallback((AbstractClickCallback)searchCallback, true);
					m_dialog.addFocusElement(groupContainer);
				}
				break;
			}
			case 6:
				initPopup();
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_ENTERPVPGROUP_3"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 7:
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_ENTERPVPGROUP_4"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 8:
			{
				UIContainer uIContainer = m_game.getUI().findScreenByName("PVPScreenStart") as UIContainer;
				gameContainer = uIContainer.getView("topWrap");
				UIButton uIButton = gameContainer.getChildBy("gameButton") as UIButton;
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					gameContainer.removeElement(uIButton);
					uIButton.addClickCallback((AbstractClickCallback)gameCallback, true);
					m_dialog.addFocusElement(uIButton);
				}
				break;
			}
			case 9:
				initPopup();
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_ENTERPVPGROUP_5"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				// Progress moves on as soon as this dialog opens, before the player clicks it.
				TutorialController.updateFTEProgressToNext();
				break;
			case 11:
				// Step 11 ends the tutorial, sends the game back to the stadium and resets the
				// world map's selected league id to 0.
				TutorialController.finishFTE();
				m_game.handleMessage(0, GameState.GOTO_STADIUM);
				WorldMapScreen.s_selectLeagueId = 0;
				break;
			}
		}

		private void leagueCallback(UIButton p_button)
		{
			bottomContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击VS");
		}

		private void pvpCallback(UIButton p_button)
		{
			navContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击约战旗帜");
		}

		private void searchCallback(UIButton p_button)
		{
			(m_game.getUI().findScreenByName("pvpScreen") as UIContainer).addElement(groupContainer);
			m_dialog.removeFocusElement(groupContainer);
			hideFTEPopup();
			sendAE("点击搜索按钮");
		}

		private void gameCallback(UIButton p_button)
		{
			gameContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击开始比赛按钮");
		}
	}
