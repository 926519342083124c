/*
 * Takes the player from the team button to training a player, one m_step per call to run(). The
 * path runs through the lineup button with the centre ball container, a card on the lineup page,
 * the card detail's train button, and then the training screen's one-key select, train and close
 * buttons. Each focused element is detached into the dialog's focus set and restored by its
 * callback into a cached container field. trainScreen and trainContainer are set in step 7 and
 * read in steps 8 and 10. selectCallback and homeCallback start the next step themselves, while
 * trainCallback advances saved progress and blocks dialog clicks.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainPlayerTutorialScene : BaseTutorialScene
{
    /// <summary>
    /// Parent of the team button, restored by manageCallback.
    /// </summary>
    private UIContainer bottomContainer;

    /// <summary>
    /// Holds both the lineup button and ballContainer; lineupCallback re-adds both.
    /// </summary>
    private UIContainer lineupContainer;

    /// <summary>
    /// Centre ball container, focused next to the lineup button with no callback of its own.
    /// </summary>
    private UIContainer ballContainer;

    /// <summary>
    /// Lineup page table; the focused card is its child cardBackground.2.
    /// </summary>
    private UIContainer cardContainer;

    /// <summary>
    /// Card detail popup's root3, holding the train button between step 5 and detailCallback.
    /// </summary>
    private UIContainer detailContainer;

    /// <summary>
    /// Training screen from step 7; step 10 gets barContainer from it.
    /// </summary>
    private UIContainer trainScreen;

    /// <summary>
    /// Top container of the training screen, holding oneKeyBtn for step 7 and trainBtn for step 8.
    /// </summary>
    private UIContainer trainContainer;

    /// <summary>
    /// Training screen's bar, holding the close button between step 10 and homeCallback.
    /// </summary>
    private UIContainer barContainer;

    public TrainPlayerTutorialScene(GameMain p_game)
        : base(p_game)
    {
        // Each tutorial scene sets its own tutorial kind and category value here.
        m_tutorial = Tutorial.TrainPlayer;
        m_cata = "C7";
    }

    public override void run()
    {
        // base.run() first, then the step switch.
        base.run();
        switch (m_step)
        {
            case 1:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_TRAINPLAYER_1"));
                // A tap anywhere on the message calls toNextStep.
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 2:
                m_dialog.visible = true;
                m_dialog.showFocus();
                UIContainer navigationBar = m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;
                bottomContainer = (navigationBar.getChildBy("bottom") as UIContainer);
                UIButton teamButton = (bottomContainer.getChildBy("teamButton") as UIButton);
                bottomContainer.removeElement(teamButton);
                teamButton.setAlwayShake(true);
                teamButton.addClickCallback(new ButtonCallable(manageCallback), p_top: true);
                m_dialog.addFocusElement(teamButton);
                m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_TEAM"));
                break;
            case 3:
                {
                    initPopup();
                    UIContainer controlPanel = (m_game.getUI().findScreenByName("CardContorlPanelScreen") as UIContainer);
                    lineupContainer = (controlPanel.getView("lineupContainer") as UIContainer);
                    UIButton lineupButton = (lineupContainer.getChildBy("lineupButton") as UIButton);
                    // ballContainer is looked up before the null check but is only detached when
                    // lineupButton exists, so the two move together or not at all.
                    ballContainer = (lineupContainer.getChildBy("centerBallContainer") as UIContainer);
                    if (lineupButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        lineupContainer.removeElement(lineupButton);
                        lineupButton.addClickCallback(new ButtonCallable(lineupCallback), p_top: true);
                        m_dialog.addFocusElement(lineupButton);
                        // The ball container gets no click callback; only lineupCallback puts it
                        // back.
                        lineupContainer.removeElement(ballContainer);
                        m_dialog.addFocusElement(ballContainer);
                    }
                    break;
                }
            case 4:
                {
                    initPopup();
                    UIContainer lineupScreen = m_game.getUI().findScreenByName("LineupScreen") as UIContainer;
                    cardContainer = (lineupScreen.getView("pageTable") as UIContainer);
                    // Focuses the card slot by its view name cardBackground.2; if no button has
                    // that name, the step shows nothing.
                    UIButton cardButton = (cardContainer.getChildBy("cardBackground.2") as UIButton);
                    if (cardButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        cardContainer.removeElement(cardButton);
                        cardButton.addClickCallback(new ButtonCallable(cardCallback), p_top: true);
                        m_dialog.addFocusElement(cardButton);
                    }
                    break;
                }
            case 5:
                {
                    initPopup();
                    UIContainer detailPopup = m_game.getUI().findOverScreenByName("cardDetailPopup") as UIContainer;
                    detailContainer = (detailPopup.getView("root3") as UIContainer);
                    UIButton trainButton = (detailContainer.getChildBy("trainButton") as UIButton);
                    if (trainButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        detailContainer.removeElement(trainButton);
                        trainButton.addClickCallback(new ButtonCallable(detailCallback), p_top: true);
                        m_dialog.addFocusElement(trainButton);
                        // The message appears only while the train button is focused.
                        m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_TRAIN"));
                    }
                    break;
                }
            case 6:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_TRAINPLAYER_2"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 7:
                {
                    initPopup();
                    trainScreen = (m_game.getUI().findScreenByName("TrainPlayerScreenV2") as UIContainer);
                    trainContainer = (trainScreen.getView("topContianer") as UIContainer);
                    UIButton oneKeyButton = (trainContainer.getChildBy("oneKeyBtn") as UIButton);
                    if (oneKeyButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        trainContainer.removeElement(oneKeyButton);
                        oneKeyButton.addClickCallback(new ButtonCallable(selectCallback), p_top: true);
                        m_dialog.addFocusElement(oneKeyButton);
                    }
                    break;
                }
            case 8:
                {
                    // Uses trainContainer from step 7 with no new lookup.
                    UIButton trainButton = (trainContainer.getChildBy("trainBtn") as UIButton);
                    if (trainButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        trainContainer.removeElement(trainButton);
                        trainButton.addClickCallback(new ButtonCallable(trainCallback), p_top: true);
                        m_dialog.addFocusElement(trainButton);
                    }
                    break;
                }
            case 9:
                // toNextStep is the delayed message's callback, so the close-button step follows
                // this message.
                m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_TRAINPLAYER_3"), new ButtonCallable(toNextStep));
                break;
            case 10:
                // Gets the bar from trainScreen cached in step 7.
                barContainer = (trainScreen.getView("barContainer") as UIContainer);
                UIButton closeButton = (barContainer.getChildBy("closeBtn") as UIButton);
                if (closeButton != null)
                {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    barContainer.removeElement(closeButton);
                    closeButton.setAlwayShake(true);
                    closeButton.addClickCallback(new ButtonCallable(homeCallback), p_top: true);
                    m_dialog.addFocusElement(closeButton);
                    m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_HOME"));
                }
                break;
            case 11:
                TutorialController.finishFTE();
                break;
        }
    }

    private void manageCallback(UIButton p_button)
    {
        bottomContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击球队图标");
    }

    private void lineupCallback(UIButton p_button)
    {
        // Re-adds the button and the ball container to lineupContainer, and each leaves the focus
        // set, matching the two removals in step 3.
        lineupContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        lineupContainer.addElement(ballContainer);
        m_dialog.removeFocusElement(ballContainer);
        hideFTEPopup();
        sendAE("点击调整阵容");
    }

    private void cardCallback(UIButton p_button)
    {
        cardContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击中锋");
    }

    private void detailCallback(UIButton p_button)
    {
        detailContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击训练球员按钮");
    }

    private void selectCallback(UIButton p_button)
    {
        trainContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击一键选择");
        // Runs the controller at once, so step 8 follows straight from this tap.
        TutorialController.run();
    }

    private void trainCallback(UIButton p_button)
    {
        trainContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击训练按钮");
        // Advances saved tutorial progress, then blocks the dialog's click events. It does not
        // start step 9 itself.
        TutorialController.updateFTEProgressToNext();
        m_dialog.blockClickEvent();
    }

    private void homeCallback(UIButton p_button)
    {
        barContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击HOME");
        // Runs the controller, so step 11 finishes the tutorial right after the close tap.
        TutorialController.run();
    }
}
