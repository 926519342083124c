/*
 * Guides the player through starting a match and handling its card reward, one m_step per call to
 * run(). The sequence goes from the VS button on the bottom bar, to quick start on the world map,
 * to the season screen's game button, then to the reward popup and its cancel button. Each focused
 * element is detached from its container into the dialog's focus set and re-added by its callback.
 * The reward container is focused in both step 6 and step 8 and is restored only by the public
 * cardRewardCallback. Step 11 ends the tutorial and sends the game to the stadium.
 */
using System;
using UnityEngine;

[Serializable]
public class SecondMatchTutorialScene : BaseTutorialScene
{
    /// <summary>
    /// Parent of the bottom bar's game button, restored by leagueCallback.
    /// </summary>
    private UIContainer bottomContainer;

    /// <summary>
    /// World map bar holding the quick start button between step 2 and quickCallback.
    /// </summary>
    private UIContainer barContainer;

    private UIContainer leagueContainer;

    /// <summary>
    /// Season screen's topWrap, holding the game button between step 3 and gameCallback.
    /// </summary>
    private UIContainer gameContainer;

    /// <summary>
    /// Card reward popup found in step 6; steps 8 and 10 and cardRewardCallback use it without
    /// looking it up again.
    /// </summary>
    private UIContainer rewardScreen;

    /// <summary>
    /// First card reward container, or null when the popup has no child of that name. Step 8 and
    /// cardRewardCallback depend on the value step 6 stored.
    /// </summary>
    private UIContainer rewardContainer;

    public SecondMatchTutorialScene(GameMain p_game)
        : base(p_game)
    {
        m_tutorial = Tutorial.FirstMatch;
        m_cata = "C8";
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
                    m_dialog.showFocus();
                    UIContainer navigationBar = m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;
                    bottomContainer = (navigationBar.getChildBy("bottom") as UIContainer);
                    UIButton gameButton = (bottomContainer.getChildBy("gameButton") as UIButton);
                    bottomContainer.removeElement(gameButton);
                    gameButton.setAlwayShake(true);
                    gameButton.addClickCallback(new ButtonCallable(leagueCallback), p_top: true);
                    m_dialog.addFocusElement(gameButton);
                    m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_VS"));
                    break;
                }
            case 2:
                {
                    initPopup();
                    // Screen steps start with initPopup and only show the dialog when the wanted
                    // button exists.
                    UIContainer worldMapScreen = m_game.getUI().findScreenByName("WorldMapScreen") as UIContainer;
                    barContainer = (worldMapScreen.getView("barContainer") as UIContainer);
                    UIButton quickStartButton = (barContainer.getChildBy("quickStart") as UIButton);
                    if (quickStartButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        barContainer.removeElement(quickStartButton);
                        quickStartButton.addClickCallback(new ButtonCallable(quickCallback), p_top: true);
                        m_dialog.addFocusElement(quickStartButton);
                        m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_QUICKSTART"));
                    }
                    break;
                }
            case 3:
                {
                    initPopup();
                    UIContainer seasonScreen = m_game.getUI().findScreenByName("SeasonScreen") as UIContainer;
                    gameContainer = (seasonScreen.getView("topWrap") as UIContainer);
                    UIButton gameButton = (gameContainer.getChildBy("gameButton") as UIButton);
                    if (gameButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        gameContainer.removeElement(gameButton);
                        gameButton.addClickCallback(new ButtonCallable(gameCallback), p_top: true);
                        m_dialog.addFocusElement(gameButton);
                    }
                    break;
                }
            case 4:
                initPopup();
                m_dialog.visible = true;
                m_dialog.setContent(Localization.getString("TXT_FTE_SECONDMATCH_1"));
                m_dialog.addClickScreenCallback(new ButtonCallable(toNextStep));
                break;
            case 5:
                // Step 5 only hides the tutorial popup; nothing here leads on to step 6.
                hideFTEPopup();
                break;
            case 6:
                {
                    initPopup();
                    rewardScreen = (m_game.getUI().findOverScreenByName("CardRewardPopUp") as UIContainer);
                    // A container, not a button, is focused here, so no click callback is hooked.
                    // cardRewardCallback restores it; it is public and is not called within this
                    // class.
                    rewardContainer = rewardScreen.getChildBy("cardRewardContainer1");
                    if (rewardContainer != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        rewardScreen.removeElement(rewardContainer);
                        m_dialog.addFocusElement(rewardContainer);
                    }
                    break;
                }
            case 7:
                m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_SECONDMATCH_2"), new ButtonCallable(toNextStep));
                break;
            case 8:
                // Detaches the reward container a second time, which assumes cardRewardCallback
                // has put it back into rewardScreen since step 6.
                if (rewardContainer != null)
                {
                    m_dialog.visible = true;
                    m_dialog.showFocus();
                    rewardScreen.removeElement(rewardContainer);
                    m_dialog.addFocusElement(rewardContainer);
                }
                break;
            case 9:
                {
                    sendAE("点击一张卡牌");
                    m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_SECONDMATCH_3"), new ButtonCallable(toNextStep));
                    // Besides showing the delayed message, this step advances the saved tutorial
                    // progress.
                    TutorialController.updateFTEProgressToNext();
                    break;
                }
            case 10:
                {
                    // The cancel button is looked up directly on rewardScreen, not inside
                    // rewardContainer.
                    UIButton cancelButton = (rewardScreen.getChildBy("cancelButton") as UIButton);
                    if (cancelButton != null)
                    {
                        m_dialog.visible = true;
                        m_dialog.showFocus();
                        rewardScreen.removeElement(cancelButton);
                        cancelButton.addClickCallback(new ButtonCallable(cancelCallback), p_top: true);
                        m_dialog.addFocusElement(cancelButton);
                    }
                    break;
                }
            case 11:
                // Finishes the tutorial, sends GOTO_STADIUM with 0 as the first argument, then
                // resets the world map's selected league id to 0.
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

    private void quickCallback(UIButton p_button)
    {
        barContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击快速开始按钮");
    }

    private void gameCallback(UIButton p_button)
    {
        gameContainer.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击开始比赛按钮");
    }

    public virtual void cardRewardCallback()
    {
        // Reverses the focus move of step 6 or 8, then runs the controller so the next step starts
        // at once.
        rewardScreen.addElement(rewardContainer);
        m_dialog.removeFocusElement(rewardContainer);
        hideFTEPopup();
        TutorialController.run();
    }

    private void cancelCallback(UIButton p_button)
    {
        rewardScreen.addElement(p_button);
        m_dialog.removeFocusElement(p_button);
        hideFTEPopup();
        sendAE("点击返回按钮");
    }
}
