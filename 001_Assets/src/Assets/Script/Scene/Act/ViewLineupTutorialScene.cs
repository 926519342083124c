/*
 * Drives the lineup tutorial as a sequence of numbered steps, each acted on by run after the base
 * run. A step either shows a text popup that advances on a screen tap, or lifts one control out of
 * its screen into the dialog's focus layer. The container fields remember each lifted control's
 * parent so the matching click callback can put it back, drop the focus and log a step label
 * through sendAE. Step 10 saves progress as the first match and step 11 ends this tutorial through
 * TutorialController.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class ViewLineupTutorialScene: BaseTutorialScene 
{
    /// <summary>
    /// Parents of the focused controls, set in run and read in the callbacks; a callback fired
    /// before its step has run would find its field null.
    /// </summary>
    private UIContainer bottomContainer = null;
    private UIContainer lineupContainer = null;
    private UIContainer ballContainer = null;
    private UIContainer cardContainer = null;
    private UIContainer changeContainer = null;
    /// <summary>
    /// Set in step 8 and reused by step 9 and targetCallback; step 10 looks it up again.
    /// </summary>
    private UIContainer changeScreen = null;
    private UIContainer swipeContainer = null;
    private UIContainer barContainer = null;
    private UIContainer compareContainer = null;
    
    public ViewLineupTutorialScene(GameMain p_game): base(p_game)
    {
        m_tutorial = Tutorial.ViewLineup;
        
        m_cata = "C4";
    }
	
    public override void run ()
    {
        // The base run comes first; the switch then works on whatever m_step holds after it.
        base.run();

        switch (m_step) {
            case 1:
                initPopup();
                m_dialog.visible = true;
                m_dialog.showFocus();
                UIContainer t_bottomScreen = m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;
                bottomContainer = t_bottomScreen.getChildBy("bottom") as UIContainer;
                UIButton manageButton = bottomContainer.getChildBy("teamButton") as UIButton;
                // A control is removed from its container and added to the dialog as a focus
                // element so it stays clickable above the overlay; manageCallback undoes both
                // steps.
                bottomContainer.removeElement(manageButton);
                manageButton.setAlwayShake(true);
                manageButton.addClickCallback(new ButtonCallable(manageCallback), true);
                m_dialog.addFocusElement(manageButton);
                m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_TEAM"));
                break;
            case 2:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_VIEWLINEUP_1"));
                // Text-only steps advance through toNextStep on any tap of the screen rather than
                // on a button.
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 3:
                // The deck request is sent before the card control panel screen is searched for
                // the lineup container.
                m_game.handleMessage(0, GameState.GET_DECK);
                UIContainer t_cardContorlPanelScreen = m_game.getUI().findScreenByName("CardContorlPanelScreen") as UIContainer;
                lineupContainer = t_cardContorlPanelScreen.getView("lineupContainer") as UIContainer;
                UIButton t_lineupButton = lineupContainer.getChildBy("lineupButton") as UIButton;
                ballContainer = lineupContainer.getChildBy("centerBallContainer") as UIContainer;
                // If the lineup button is missing the step shows nothing, and ballContainer is
                // detached only together with the button, so lineupCallback can safely re-add
                // both.
                if (t_lineupButton != null) {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    lineupContainer.removeElement(t_lineupButton);
                    t_lineupButton.addClickCallback(new ButtonCallable(lineupCallback), true);
                    m_dialog.addFocusElement(t_lineupButton);
                    
                    lineupContainer.removeElement(ballContainer);
                    m_dialog.addFocusElement(ballContainer);
                }
                break;
            case 4:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_VIEWLINEUP_2"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 5:
                UIContainer t_lineupScreen = m_game.getUI().findScreenByName("LineupScreen") as UIContainer;
                cardContainer = t_lineupScreen.getView("pageTable") as UIContainer;
                // The child named cardBackground.2 is the only card offered in this step;
                // cardCallback returns it to the page table.
                UIButton t_cardBackground = cardContainer.getChildBy("cardBackground.2") as UIButton;
                if (t_cardBackground != null) {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    cardContainer.removeElement(t_cardBackground);
                    t_cardBackground.addClickCallback(new ButtonCallable(cardCallback), true);
                    m_dialog.addFocusElement(t_cardBackground);
                }
                break;
            case 6:
                initPopup();
                UIContainer t_cardDetailCommonScreen =  m_game.getUI().findOverScreenByName("cardDetailPopup") as UIContainer;
                changeContainer = t_cardDetailCommonScreen.getView("root3") as UIContainer;
                UIButton t_changeButton = changeContainer.getChildBy("changeButton") as UIButton;
                
                if (t_changeButton != null) {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    changeContainer.removeElement(t_changeButton);
                    t_changeButton.addClickCallback(new ButtonCallable(changeCallback), true);
                    m_dialog.addFocusElement(t_changeButton);
                    m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_CHANGE"));
                }
                break;
            case 7:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_VIEWLINEUP_3"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 8:
                changeScreen = m_game.getUI().findScreenByName("ChangeLineUpScreen") as UIContainer;
                swipeContainer = changeScreen.getView("swipelist") as UIContainer;
                // The clickable button sits four levels inside the first child of the swipe list,
                // yet the whole swipe list is what gets detached and focused; a click on that
                // inner button is what brings the list back.
                UIButton t_swipeContainer = swipeContainer.getChildAt(0).getChildAt(0).getChildAt(0).getChildAt(0) as UIButton;
                if (t_swipeContainer != null) {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    changeScreen.removeElement(swipeContainer);
                    t_swipeContainer.addClickCallback(new ButtonCallable(targetCallback), true);
                    m_dialog.addFocusElement(swipeContainer);
                }
                break;
            case 9:
                // Relies on changeScreen having been found by step 8 in this same scene object.
                UIButton t_submit = changeScreen.getView("submit") as UIButton;
                compareContainer = changeScreen.getView("compareBg") as UIContainer;
                if (t_submit != null) {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    // submitCallback re-adds only compareContainer and leaves the popup shown,
                    // then sends the next progress step.
                    changeScreen.removeElement(t_submit);
                    t_submit.setAlwayShake(true);
                    t_submit.addClickCallback(new ButtonCallable(submitCallback), true);
                    m_dialog.addFocusElement(t_submit);
                    
                    changeScreen.removeElement(compareContainer);
                    m_dialog.addFocusElement(compareContainer);
                }
                break;
            case 10:
                initPopup();
                // The change screen is looked up again here rather than taken from step 8.
                changeScreen = m_game.getUI().findScreenByName("ChangeLineUpScreen") as UIContainer;
                barContainer = changeScreen.getView("barContainer") as UIContainer;
                UIButton t_closeBtn = barContainer.getChildBy("closeBtn") as UIButton;
                if (t_closeBtn != null) {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    barContainer.removeElement(t_closeBtn);
                    t_closeBtn.setAlwayShake(true);
                    t_closeBtn.addClickCallback(new ButtonCallable(homeCallback), true);
                    m_dialog.addFocusElement(t_closeBtn);
                    m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_HOME"));
                }

                // Records the first match as the next tutorial while this step is still shown,
                // before step 11 ends this one.
                TutorialController.saveFTEProgress(Tutorial.FirstMatch);

                break;
            case 11:
                // finishFTE clears the active scene and lets the controller admit tutorials whose
                // value is past ViewLineup.
                TutorialController.finishFTE();
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Focus callbacks mostly share one order: return the control to the container it came from,
    /// remove it from the focus list, hide the popup and log the step label.
    /// </summary>
    private void manageCallback(UIButton p_button)
    {
        bottomContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击球队图标");
    }
    
    private void lineupCallback(UIButton p_button)
    {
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
    
    private void changeCallback(UIButton p_button)
    {
        changeContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();  
        sendAE("点击替换球员");
    }
    
    private void targetCallback(UIButton p_button)
    {
        changeScreen.addElement(swipeContainer);
        m_dialog.removeFocusElement(swipeContainer);
        hideFTEPopup();
        sendAE("选择新中锋");
        // Unlike most callbacks, this one calls TutorialController.run itself, so the scene runs
        // again straight from the click.
        TutorialController.run();
    }
    
    private void submitCallback(UIButton p_button)
    {
        changeScreen.addElement(compareContainer);
        m_dialog.removeFocusElement(compareContainer);

        sendAE("点击确定");
        // Sends progress one past ViewLineup to the service while the tutorial stays active
        // locally.
        TutorialController.updateFTEProgressToNext();
    }
    
    private void homeCallback(UIButton p_button)
    {
        barContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击HOME");
        // Like targetCallback, runs the scene again directly after logging the step.
        TutorialController.run();
    }
}
