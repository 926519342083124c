/*
 * Walks the player through buying cards in the store, one m_step per call to run().
 * Tap-to-continue messages alternate with steps that lift store elements out of their containers
 * into the dialog's focus set. Step 6 also lifts the first item and the description label, and it
 * repositions the item by hand so it keeps its screen place. buyCallback undoes all three moves.
 * Step 7 focuses the confirm button of the confirmation popup, and step 8 ends this tutorial and
 * starts the BuyBoosts tutorial.
 */
using System;
using UnityEngine;

[Serializable]
public class ShoppingTutorialScene : BaseTutorialScene
{
    private UIContainer bottomContainer;

    /// <summary>
    /// Store screen found in step 4 and reused in step 6 and buyCallback.
    /// </summary>
    private UIContainer storeScreen;

    /// <summary>
    /// Category table; its child at index 1 is the focused tab.
    /// </summary>
    private UIContainer cateContainer;

    /// <summary>
    /// The store's panelButton, detached in step 6 and returned to storeScreen by buyCallback.
    /// </summary>
    private UIButton buyButton;

    private UIContainer confirmContainer;

    /// <summary>
    /// Parent of itemButton, saved so buyCallback can return the item to its list slot.
    /// </summary>
    private UIContainer itemContainer;

    /// <summary>
    /// First store item, found by the view path itemRoot.0,0 in step 6.
    /// </summary>
    private UIButton itemButton;

    /// <summary>
    /// Item description label, focused together with the item and the buy button.
    /// </summary>
    private UILabel despLabel;

    public ShoppingTutorialScene(GameMain p_game)
        : base(p_game)
    {
        m_tutorial = Tutorial.BuyCards;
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
                m_dialog.setContent(Localization.getString("TXT_FTE_SHOPPING_1"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 2:
                m_dialog.visible = true;
                m_dialog.showFocus();
                UIContainer navigationBar = m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;
                bottomContainer = (navigationBar.getChildBy("bottom") as UIContainer);
                UIButton shopButton = (bottomContainer.getChildBy("shopButton") as UIButton);
                bottomContainer.removeElement(shopButton);
                shopButton.setAlwayShake(true);
                shopButton.addClickCallback(new ButtonCallable(shopCallback), p_top: true);
                m_dialog.addFocusElement(shopButton);
                m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_STORE"));
                break;
            case 3:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_SHOPPING_2"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 4:
                {
                    storeScreen = (m_game.getUI().findScreenByName("storeScreen") as UIContainer);
                    cateContainer = storeScreen.getView("categoryTable");
                    // Picks the tab by position, not by name; a missing or non-button child skips
                    // the step.
                    UIButton cardTab = (cateContainer.getChildAt(1) as UIButton);
                    if (cardTab != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        cateContainer.removeElement(cardTab);
                        cardTab.addClickCallback(new ButtonCallable(cardCallback), p_top: true);
                        m_dialog.addFocusElement(cardTab);
                        m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_BUYCARD"));
                        // If the tab's first child is a label, sets its text colour and stroke
                        // colour while the tab is focused.
                        if (cardTab.children != null && cardTab.children.length > 0)
                        {
                            UILabel label = cardTab.children[0] as UILabel;
                            if (label != null)
                            {
                                label.textColor = "0xFFFFFF";
                                label.strokeColor = ColorUtility.HexToRGB("0xAAAAAA");
                            }
                        }
                    }
                    break;
                }
            case 5:
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_SHOPPING_3"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 6:
                {
                    buyButton = (storeScreen.getView("panelButton") as UIButton);
                    UIContainer pageTable = storeScreen.getView("pageTable");
                    itemButton = (storeScreen.getView("itemRoot.0,0") as UIButton);
                    // itemContainer comes from itemButton.parent because the item sits deeper than
                    // storeScreen, and buyCallback needs that exact parent.
                    itemContainer = itemButton.parent;
                    despLabel = (storeScreen.getView("itemDescription") as UILabel);
                    if (buyButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        storeScreen.removeElement(buyButton);
                        buyButton.addClickCallback(new ButtonCallable(buyCallback), p_top: true);
                        m_dialog.addFocusElement(buyButton);
                        // The code treats realX and realY as offsets from the parent, so offsets
                        // up the chain are summed before the item leaves it. For example, item
                        // realX 10 plus pageTable realX 40 gives itemX 50. Y also adds pageTable's
                        // parent and grandparent.
                        float itemX = itemButton.realX + pageTable.realX;
                        float itemY = itemButton.realY + pageTable.realY + pageTable.parent.realY + pageTable.parent.parent.realY;
                        // The offsets are read before removeElement while the item still has its
                        // parents, then assigned after it joins the focus set, followed by
                        // refreshPosition on the dialog.
                        itemContainer.removeElement(itemButton);
                        m_dialog.addFocusElement(itemButton);
                        itemButton.realX = itemX;
                        itemButton.realY = itemY;
                        m_dialog.refreshPosition();
                        storeScreen.removeElement(despLabel);
                        m_dialog.addFocusElement(despLabel);
                    }
                    break;
                }
            case 7:
                {
                    initPopup();
                    UIContainer confirmPopup = m_game.getUI().findOverScreenByName("ConfirmPopup") as UIContainer;
                    confirmContainer = confirmPopup.getView("popup");
                    UIButton confirmButton = confirmContainer.getChildBy("confirm") as UIButton;
                    if (confirmButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        confirmContainer.removeElement(confirmButton);
                        confirmButton.addClickCallback(new ButtonCallable(confirmCallback), p_top: true);
                        m_dialog.addFocusElement(confirmButton);
                    }
                    break;
                }
            case 8:
                // Finishing this tutorial and starting BuyBoosts in one step chains the two
                // tutorials.
                TutorialController.finishFTE();
                TutorialController.runFTE(Tutorial.BuyBoosts);
                break;
        }
    }

    private void shopCallback(UIButton p_button)
    {
        bottomContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击商店图标");
    }

    private void cardCallback(UIButton p_button)
    {
        cateContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击卡牌选项");
    }

    private void buyCallback(UIButton p_button)
    {
        // Undoes step 6: the item's offsets go back to 0 before it rejoins itemContainer and that
        // container's refreshPosition runs. Then the buy button and the label return to
        // storeScreen.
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
        // Unlike most callbacks, this one calls no sendAE and no TutorialController.run().
        confirmContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
    }
}
