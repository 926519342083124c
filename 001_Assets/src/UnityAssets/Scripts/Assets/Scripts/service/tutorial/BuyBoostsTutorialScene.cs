/*
 * Walks the player through buying from the store in five steps picked by m_step: an intro line,
 * the resources category, the buy button with the first item and its description, the confirm
 * popup, and the close button. Each focus step lifts a control out of its container into
 * m_dialog's focus and gives it a click callback. That callback puts the control back, drops it
 * from the focus, hides the popup and reports a tag through sendAE. The fields hold the containers
 * found in run so the callbacks know where to return each control, and steps 3 and 5 reuse
 * storeScreen, so step 2 must have run first.
 */
using System;
using UnityEngine;

[Serializable]
public class BuyBoostsTutorialScene : BaseTutorialScene
{
		private UIContainer bottomContainer;

		private UIContainer storeScreen;

		private UIContainer cateContainer;

		private UIButton buyButton;

		private UIContainer confirmContainer;

		private UIContainer barContainer;

		private UIContainer itemContainer;

		private UIButton itemButton;

		private UILabel despLabel;

		public BuyBoostsTutorialScene(DSDesktop p_game) : base(p_game)
		{
			m_tutorial = Tutorial.BuyBoosts;
			m_cata = "C12";
		}

		public override void run()
		{
			base.run();
			switch (m_step)
			{
			case 1:
				initPopup();
				m_dialog.visible = true;
				m_dialog.setContent(Localization.getString("TXT_FTE_SHOPPING_4"));
				m_dialog.addClickScreenCallback((AbstractClickCallback)toNextStep);
				break;
			case 2:
				storeScreen = m_game.getUI().findScreenByName("storeScreen") as UIContainer;
				cateContainer = storeScreen.getView("categoryTable");
				UIButton uIButton = null;
				// Scans the category buttons for the one whose first child label equals the
				// localized resources title; every child is taken to be a UIButton whose first
				// child is a UILabel. If none matches, uIButton stays null and this step shows
				// nothing.
				for (int i = 0; i < cateContainer.children.Length; i++)
				{
					UIButton uIButton2 = cateContainer.children[i] as UIButton;
					if ((uIButton2.children[0] as UILabel).text == Localization.getString("TXT_STORE_RESOURCES"))
					{
						uIButton = uIButton2;
						break;
					}
				}
				if (uIButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					cateContainer.removeElement(uIButton);
					uIButton.addClickCallback((AbstractClickCallback)resCallback, true);
					m_dialog.addFocusElement(uIButton);
					m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_BUYRES"));
					// Repaints the focused category's label white with a grey stroke, guarding
					// against a button with no children or a first child that isn't a label.
					if (uIButton.children != null && uIButton.children.Length > 0)
					{
						UILabel uILabel = uIButton.children[0] as UILabel;
						if (uILabel != null)
						{
							uILabel.textColor = "0xFFFFFF";
							uILabel.strokeColor = ColorUtility.HexToRGB("0xAAAAAA");
						}
					}
				}
				break;
			case 3:
				buyButton = (storeScreen.getView("panelButton") as UIButton);
				UIContainer view = storeScreen.getView("pageTable");
				itemButton = (storeScreen.getView("itemRoot.0,0") as UIButton);
				itemContainer = itemButton.parent;
				despLabel = (storeScreen.getView("itemDescription") as UILabel);
				if (buyButton != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					storeScreen.removeElement(buyButton);
					buyButton.addClickCallback((AbstractClickCallback)buyCallback, true);
					m_dialog.addFocusElement(buyButton);
					// The item is about to leave its container, so its on-screen spot is rebuilt
					// from the offsets of the enclosing containers: realY 10 inside pageTable at
					// 100, whose parents sit at 50 and 0, gives y = 160; x adds only pageTable's
					// offset.
					float x = itemButton.realX + view.realX;
					float y = itemButton.realY + view.realY + view.parent.realY + view.parent.parent.realY;
					itemContainer.removeElement(itemButton);
					m_dialog.addFocusElement(itemButton);
					// The coordinates are written after the move so the item keeps its place
					// inside the dialog, which then refreshes its layout.
					itemButton.realX = x;
					itemButton.realY = y;
					m_dialog.refreshPosition();
					storeScreen.removeElement(despLabel);
					m_dialog.addFocusElement(despLabel);
				}
				break;
			case 4:
			{
				initPopup();
				UIContainer uIContainer = m_game.getUI().findOverScreenByName("ConfirmPopup") as UIContainer;
				confirmContainer = uIContainer.getView("popup");
				UIButton uIButton3 = confirmContainer.getChildBy("confirm") as UIButton;
				if (uIButton3 != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					confirmContainer.removeElement(uIButton3);
					uIButton3.addClickCallback((AbstractClickCallback)confirmCallback, true);
					m_dialog.addFocusElement(uIButton3);
				}
				break;
			}
			case 5:
				barContainer = (storeScreen.getView("barContainer") as UIContainer);
				UIButton uIButton4 = barContainer.getChildBy("closeBtn") as UIButton;
				if (uIButton4 != null)
				{
					m_dialog.visible = true;
					m_dialog.showFocus();
					barContainer.removeElement(uIButton4);
					uIButton4.setAlwayShake(true);
					uIButton4.addClickCallback((AbstractClickCallback)homeCallback, true);
					m_dialog.addFocusElement(uIButton4);
					m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_HOME"));
				}
				break;
			}
		}

		private void buyCallback(UIButton p_button)
		{
			// Undoes step 3: the item's overridden coordinates are zeroed before it rejoins
			// itemContainer, whose positions are then refreshed, and the buy button and
			// description label go back to storeScreen.
			itemButton.realX = 0f;
			itemButton.realY = 0f;
			itemContainer.addElement(itemButton);
			m_dialog.removeFocusElement(itemButton);
			itemContainer.refreshPosition();
			storeScreen.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			storeScreen.addElement(despLabel);
			m_dialog.removeFocusElement(despLabel);
			hideFTEPopup();
			sendAE("点击购买按钮");
		}

		private void confirmCallback(UIButton p_button)
		{
			// Returns the confirm button to the popup container cached in step 4.
			confirmContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
		}

		private void resCallback(UIButton p_button)
		{
			cateContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击资源选项");
		}

		private void homeCallback(UIButton p_button)
		{
			// Last step: after the close button is restored, the tutorial ends through
			// TutorialController.finishFTE.
			barContainer.addElement(p_button);
			m_dialog.removeFocusElement(p_button);
			hideFTEPopup();
			sendAE("点击HOME");
			TutorialController.finishFTE();
		}
	}
