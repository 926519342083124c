/*
 * Runs the scout tutorial one step per call to run(), branching on m_step. A step either shows a
 * text message, where a tap anywhere calls toNextStep, or lifts one real button out of its UI
 * container into the dialog's focus set with a click callback. Each callback puts its button back
 * into the container cached in a field, removes it from the focus set, hides the popup and reports
 * the click through sendAE. Containers carry over between steps, so steps 7 and 10 read the screen
 * field that step 3 stored.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoutTutorialScene : BaseTutorialScene
{
    /// <summary>
    /// Search player card screen looked up in step 3; steps 7 and 10 read actionRoot2 and
    /// barContainer from it without a lookup of their own.
    /// </summary>
    private UIContainer screen;

    /// <summary>
    /// Parent of the assistant button, kept so assistantCallback can put the button back where step
    /// 2 took it from.
    /// </summary>
    private UIContainer bottomContainer;

    /// <summary>
    /// Holds the search button until step 3 detaches it; searchCallback re-adds the button here.
    /// </summary>
    private UIContainer searchRoot;

    /// <summary>
    /// Holds the signing button between step 7 and signCallback.
    /// </summary>
    private UIContainer signContainer;

    /// <summary>
    /// Holds the close button between step 10 and homeCallback.
    /// </summary>
    private UIContainer barContainer;

    /// <summary>
    /// Inner popup of the confirmation popup, holding the cancel button between step 8 and
    /// returnCallback.
    /// </summary>
    private UIContainer returnContainer;

    public ScoutTutorialScene(GameMain p_game)
        : base(p_game)
    {
        // Each tutorial scene sets its own tutorial kind and category value here.
        m_tutorial = Tutorial.Scout;
        m_cata = "C3";
    }

    public override void run()
    {
        // base.run() comes first, so any shared base work happens before the switch acts on
        // m_step.
        base.run();
        switch (m_step)
        {
            case 1:
                // Text-only steps pair setContent with a screen-click callback, so the next step
                // follows any tap. Button steps wait for the button's own callback instead.
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_SCOUT_1"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 2:
                m_dialog.visible = true;
                m_dialog.showFocus();
                UIContainer navigationBar = m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;
                bottomContainer = (navigationBar.getChildBy("bottom") as UIContainer);
                UIButton assistantButton = (bottomContainer.getChildBy("assistantButton") as UIButton);
                // Detaching the button and adding it to the focus set moves it into the dialog;
                // assistantCallback reverses both moves on the tap.
                bottomContainer.removeElement(assistantButton);
                assistantButton.setAlwayShake(true);
                assistantButton.addClickCallback(new ButtonCallable(assistantCallback), p_top: true);
                m_dialog.addFocusElement(assistantButton);
                m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_SCOUT_5"));
                break;
            case 3:
                {
                    screen = (m_game.getUI().findScreenByName("searchPlayerCard") as UIContainer);
                    searchRoot = (screen.getView("actionRoot1") as UIContainer);
                    UIButton searchButton = (searchRoot.getChildBy("searchButton") as UIButton);
                    // When the button is missing, the whole step is skipped and the dialog stays
                    // as the previous step left it, since this step calls no initPopup.
                    if (searchButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        searchRoot.removeElement(searchButton);
                        searchButton.addClickCallback(new ButtonCallable(searchCallback), p_top: true);
                        m_dialog.addFocusElement(searchButton);
                        m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_SCOUT_6"));
                    }
                    break;
                }
            case 4:
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_SCOUT_2"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 5:
                // Step 5 only sets the controller flag; it shows nothing and hooks no callback.
                TutorialController.autoFlipCard = true;
                break;
            case 6:
                sendAE("点击卡牌");
                // toNextStep is passed as the callback of the delayed message, so step 7 follows
                // from this message rather than from a button.
                m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_SCOUT_3"), new ButtonCallable(toNextStep));
                break;
            case 7:
                {
                    // Reuses the screen stored in step 3.
                    signContainer = (screen.getView("actionRoot2") as UIContainer);
                    UIButton signingButton = (signContainer.getChildBy("signingButton") as UIButton);
                    if (signingButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        signContainer.removeElement(signingButton);
                        signingButton.addClickCallback(new ButtonCallable(signCallback), p_top: true);
                        m_dialog.addFocusElement(signingButton);
                    }
                    break;
                }
            case 8:
                {
                    // initPopup runs before the confirmation popup, which is found in the
                    // over-screen layer, not among the screens.
                    initPopup();
                    UIContainer confirmPopup = m_game.getUI().findOverScreenByName("ConfirmPopup") as UIContainer;
                    returnContainer = confirmPopup.getView("popup");
                    UIButton cancelButton = returnContainer.getChildBy("cancel") as UIButton;
                    if (cancelButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        returnContainer.removeElement(cancelButton);
                        cancelButton.addClickCallback(new ButtonCallable(returnCallback), p_top: true);
                        m_dialog.addFocusElement(cancelButton);
                    }
                    break;
                }
            case 9:
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_SCOUT_4"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 10:
                barContainer = (screen.getView("barContainer") as UIContainer);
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
                // Ends the tutorial; nothing is shown or hooked after this.
                TutorialController.finishFTE();
                break;
        }
    }

    private void assistantCallback(UIButton p_button)
    {
        // Every callback undoes its step in the same order: re-add to the cached container, leave
        // the focus set, hide the popup.
        bottomContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击球探图标");
    }

    private void searchCallback(UIButton p_button)
    {
        searchRoot.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击搜索按钮");
        // Unlike assistantCallback, this calls TutorialController.run() itself, so the next step
        // starts straight from the search tap.
        TutorialController.run();
    }

    private void signCallback(UIButton p_button)
    {
        signContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击签约");
    }

    private void returnCallback(UIButton p_button)
    {
        returnContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
    }

    private void homeCallback(UIButton p_button)
    {
        barContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击HOME");
        // Runs the controller at once, so step 11 finishes the tutorial right after the close tap.
        TutorialController.run();
    }
}
