/*
 * Teaches equipping a player card: the equip button on the card control panel, the card chooser on
 * the equipment screen, a card in the choose-card popup, the quick-equip button, a dialog line,
 * and the close button. Each control is moved into m_dialog's focus with a click callback. That
 * callback returns it, clears the focus, hides the popup and reports a tag through sendAE. Step 2
 * stores equipScreen and cardContainer, which steps 4 and 6 reuse, so the steps must run in order.
 */
using System;
using UnityEngine;

[Serializable]
public class EquipPlayerTutorialScene : BaseTutorialScene
{
		private UIContainer contentContainer;

		private UIContainer equipScreen;

		private UIContainer cardContainer;

		private UIContainer swipContainer;

		private UIContainer targetCard;

		private UIContainer barContainer;

		public EquipPlayerTutorialScene(DSDesktop p_game) : base(p_game)
		{
			m_tutorial = Tutorial.EquipPlayer;
			m_cata = "C10";
		}

		public override void run()
		{
			base.run();
			switch (m_step)
			{
			case 1:
			{
				initPopup();
				UIContainer uIContainer = m_game.getUI().findScreenByName("CardContorlPanelScreen") as UIContainer;
				contentContainer = uIContainer.getView("contentBG");
				UIButton uIButton = contentContainer.getChildBy("equipButton") as UIButton;
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					contentContainer.removeElement(uIButton);
					uIButton.setAlwayShake(true);
					uIButton.addClickCallback((AbstractClickCallback)introCallback, true);
					m_dialog.addFocusElement(uIButton);
					m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_EQUIP"));
				}
				break;
			}
			case 2:
			{
				initPopup();
				equipScreen = (m_game.getUI().findScreenByName("EquipmentScreenV2") as UIContainer);
				cardContainer = equipScreen.getView("playerCardRoot");
				UIButton uIButton = cardContainer.getChildBy("cardChooseBtn") as UIButton;
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					cardContainer.removeElement(uIButton);
					uIButton.addClickCallback((AbstractClickCallback)cardCallback, true);
					m_dialog.addFocusElement(uIButton);
				}
				break;
			}
			case 3:
			{
				initPopup();
				UIContainer uIContainer = m_game.getUI().findOverScreenByName("ChooseCardPopup") as UIContainer;
				UIContainer uIContainer2 = uIContainer.getView("popupBG").getChildBy("swipelist");
				// The swipe list's items sit three levels down, each reached through the first
				// child; the target is the second item, and that card's own second child is the
				// button that gets the callback.
				swipContainer = uIContainer2.getChildAt(0).getChildAt(0).getChildAt(0);
				targetCard = (swipContainer.getChildAt(1) as UIContainer);
				if (targetCard != null)
				{
					// The card's y adds the swipe list's offset and those of its two ancestors to
					// its own; x is kept as is. Both are written back after the move so the card
					// stays in place inside the dialog.
					float x = targetCard.realX;
					float y = targetCard.realY + uIContainer2.realY + uIContainer2.parent.realY + uIContainer2.parent.parent.realY;
					m_dialog.visible = true;
					m_dialog.showFocus();
					swipContainer.removeElement(targetCard);
					(targetCard.getChildAt(1) as UIButton).addClickCallback((AbstractClickCallback)selectCallback, true);
					m_dialog.addFocusElement(targetCard);
					targetCard.realX = x;
					targetCard.realY = y;
					m_dialog.refreshPosition();
				}
				break;
			}
			case 4:
			{
				// Reuses cardContainer from step 2, since the quick-equip button sits on the same
				// card root.
				UIButton uIButton = cardContainer.getChildBy("rapidEquipBtn") as UIButton;
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					cardContainer.removeElement(uIButton);
					uIButton.addClickCallback((AbstractClickCallback)rapidCallback, true);
					m_dialog.addFocusElement(uIButton);
					m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_QUICKEQUIP"));
				}
				break;
			}
			case 5:
				// The line's click callback is toNextStep, so clicking the dialog moves on to the
				// close button.
				m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_EQUIPPLAYER_1"), (AbstractClickCallback)toNextStep);
				break;
			case 6:
			{
				barContainer = (equipScreen.getView("barContainer") as UIContainer);
				UIButton uIButton = barContainer.getChildBy("closeBtn") as UIButton;
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					barContainer.removeElement(uIButton);
					uIButton.setAlwayShake(true);
					uIButton.addClickCallback((AbstractClickCallback)homeCallback, true);
					m_dialog.addFocusElement(uIButton);
					m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_HOME"));
				}
				break;
			}
			case 7:
				TutorialController.finishFTE();
				break;
			}
		}

		private void introCallback(UIButton p_button)
		{
			contentContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击球员装备按钮");
		}

		private void cardCallback(UIButton p_button)
		{
			cardContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击选择卡牌");
		}

		private void selectCallback(UIButton p_button)
		{
			// Puts back the whole target card, not the clicked child button.
			swipContainer.addElement(targetCard);
			m_dialog.removeFocusElement(targetCard);
			hideFTEPopup();
			sendAE("点击亚伦.艾伦");
		}

		private void rapidCallback(UIButton p_button)
		{
			cardContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击快速装备");
			// Quick-equip moves the tutorial progress on as soon as it is clicked.
			TutorialController.updateFTEProgressToNext();
		}

		private void homeCallback(UIButton p_button)
		{
			barContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击HOME");
			// After the close button is restored, this calls TutorialController.run; finishFTE is
			// left to step 7.
			TutorialController.run();
		}
	}
