/*
 * Runs four step-by-step onboarding sequences (evolving a player card, a closing message, a first
 * match, and a gift pack), each a BaseTutorialScene subclass whose run reads the inherited m_step
 * and sets up that step's dialog. A step either shows text in m_dialog with toNextStep as the
 * screen-tap callback, or lifts one UI element out of its parent container, hands it to the dialog
 * as a focus element and attaches a click callback. Most callbacks put the element back into the
 * container it came from, drop the focus, hide the popup and send an event label through sendAE.
 * Containers are stored in fields because later steps and callbacks reuse what an earlier step
 * found, so steps must run in order. Some steps set static TutorialController flags or send
 * GameState messages that pause and resume a match, and the final step of each sequence calls
 * TutorialController.finishFTE.
 */
using System;
using System.Collections;

/// <summary>
/// Nine-step sequence: from the bottom bar's team button through the card panel and evolve screen
/// to choosing a card, evolving it and returning.
/// </summary>
[Serializable]
public class EvolvePlayerTutorialScene : BaseTutorialScene
{
    /// <summary>
    /// Parent of teamButton, found in step 2 and kept so manageCallback can re-add the button to
    /// the same container.
    /// </summary>
    private UIContainer bottomContainer;
    /// <summary>
    /// The card panel's "contentBG" view, found in step 3 and needed by introCallback to restore
    /// the evolve button.
    /// </summary>
    private UIContainer contentContainer;
    /// <summary>
    /// Found in step 4 and read again in step 8 to reach "barContainer", so step 8 depends on step
    /// 4 having run.
    /// </summary>
    private UIContainer evolveScreen;
    /// <summary>
    /// Set in step 4; step 6 reads "evolveBtn" from it, and selectCallback and evolveCallback
    /// re-add their buttons to it.
    /// </summary>
    private UIContainer cardContainer;
    /// <summary>
    /// The popup view holding the card list; the list is taken out of it in step 5.
    /// </summary>
    private UIContainer swipContainer;
    /// <summary>
    /// Lifted whole into the dialog's focus in step 5, while only one card inside it gets the click
    /// callback.
    /// </summary>
    private UIContainer swipList;
    /// <summary>
    /// Set in step 8 from evolveScreen and used by returnCallback to restore the return button.
    /// </summary>
    private UIContainer barContainer;

    // Constructor
    public EvolvePlayerTutorialScene(GameMain p_game) : base(p_game)
    {
        // Sets which sequence this scene is and its m_cata code; both are inherited fields that
        // each subclass assigns in its constructor.
        this.m_tutorial = Tutorial.EvolvePlayer;
        this.m_cata = "C9";
    }

    // methods
    public override void run()
    {
        // Runs the base step handling before the switch, which then branches on the inherited
        // m_step value.
        base.run();

        switch (this.m_step)
        {
            case 1:
            {
                // initPopup is called before the dialog is shown, as at the start of most text and
                // focus steps.
                base.initPopup();

                this.m_dialog.visible = true;
                this.m_dialog.setContent(Localization.getString("TXT_FTE_EVOLVEPLAYER_1"));
                // The tap callback is toNextStep, so this text step waits for a tap anywhere on
                // the screen.
                this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                break;
            }

            case 2:
            {
                this.m_dialog.visible = true;
                this.m_dialog.showFocus();

                // The bottom navigation bar is an over-screen, so it is looked up with
                // findOverScreenByName rather than findScreenByName.
                var ui = this.m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;

                this.bottomContainer = ui.getChildBy("bottom") as UIContainer;
                var teamButton = this.bottomContainer.getChildBy("teamButton") as UIButton;
                // The button is detached from its container and given to the dialog as a focus
                // element; manageCallback reverses both moves when it is clicked.
                this.bottomContainer.removeElement(teamButton);
                teamButton.setAlwayShake(true);
                teamButton.addClickCallback(new ButtonCallable(this.manageCallback), true);
                this.m_dialog.addFocusElement(teamButton);

                // Tip text shown next to the focused element rather than as the dialog's main
                // content.
                this.m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_TEAM"));
                break;
            }

            case 3:
            {
                base.initPopup();

                // The screen name "CardContorlPanelScreen" is matched exactly as written.
                var ui = this.m_game.getUI().findScreenByName("CardContorlPanelScreen") as UIContainer;
                this.contentContainer = ui.getView("contentBG");
                var evolveButton = this.contentContainer.getChildBy("evolveButton") as UIButton;

                // If the button is absent, nothing is shown and no callback is attached, so the
                // sequence stays on this step.
                if (evolveButton != null)
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();
                    this.contentContainer.removeElement(evolveButton);
                    evolveButton.setAlwayShake(true);
                    evolveButton.addClickCallback(new ButtonCallable(this.introCallback), true);
                    this.m_dialog.addFocusElement(evolveButton);

                    this.m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_EVOLVE"));
                }
                break;
            }

            case 4:
            {
                base.initPopup();

                // Kept in a field because step 8 reads its "barContainer" view.
                this.evolveScreen = this.m_game.getUI().findScreenByName("EvolvePlayerScreenV2") as UIContainer;
                this.cardContainer = this.evolveScreen.getView("contentBG");

                var firstCardBtn = this.cardContainer.getChildBy("firstCardBtn") as UIButton;

                if (firstCardBtn != null)
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();
                    this.cardContainer.removeElement(firstCardBtn);
                    // Unlike the bottom-bar and evolve buttons, this one is not set to shake.
                    firstCardBtn.addClickCallback(new ButtonCallable(this.selectCallback), true);
                    this.m_dialog.addFocusElement(firstCardBtn);
                }
                break;
            }

            case 5:
            {
                base.initPopup();

                var ui = this.m_game.getUI().findOverScreenByName("ChooseCardPopup") as UIContainer;
                this.swipContainer = ui.getView("popupBG");
                this.swipList = this.swipContainer.getChildBy("swipelist") as UIContainer;

                // The target card is reached by a fixed index path, the first child four levels
                // down and then the second child, so it depends on the exact nesting inside the
                // list.
                var targetCard = this.swipList
                    .getChildAt(0)
                    .getChildAt(0)
                    .getChildAt(0)
                    .getChildAt(0)
                    .getChildAt(1) as UIButton;

                if (this.swipList != null)
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();
                    // The whole list becomes the focus element so the cards stay visible, but only
                    // targetCard gets cardCallback.
                    this.swipContainer.removeElement(this.swipList);
                    targetCard.addClickCallback(new ButtonCallable(this.cardCallback), true);
                    this.m_dialog.addFocusElement(this.swipList);
                }
                break;
            }

            case 6:
            {
                // Reuses cardContainer from step 4; the button name here is "evolveBtn", not the
                // "evolveButton" of step 3.
                var evolveButton = this.cardContainer.getChildBy("evolveBtn") as UIButton;

                if (evolveButton != null)
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();
                    this.cardContainer.removeElement(evolveButton);
                    evolveButton.addClickCallback(new ButtonCallable(this.evolveCallback), true);
                    this.m_dialog.addFocusElement(evolveButton);
                }
                break;
            }

            case 7:
            {
                // Progress is moved to the next stage before the closing text is shown with a
                // delay; its callback is toNextStep.
                TutorialController.updateFTEProgressToNext();
                this.m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_EVOLVEPLAYER_2"), new ButtonCallable(this.toNextStep));
                break;
            }

            case 8:
            {
                // Reads from evolveScreen stored in step 4, not a fresh lookup.
                this.barContainer = this.evolveScreen.getView("barContainer");
                var returnButton = this.barContainer.getChildBy("returnBtn") as UIButton;

                if (returnButton != null)
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();
                    this.barContainer.removeElement(returnButton);
                    returnButton.setAlwayShake(true);
                    returnButton.addClickCallback(new ButtonCallable(this.returnCallback), true);
                    this.m_dialog.addFocusElement(returnButton);

                    this.m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_RETURN"));
                }
                break;
            }

            case 9:
            {
                // Ends this sequence.
                TutorialController.finishFTE();
                break;
            }
        }
    }

    /// <summary>
    /// Undoes step 2: the team button goes back into bottomContainer and the dialog stops focusing
    /// it before the popup is hidden.
    /// </summary>
    private void manageCallback(UIButton p_button)
    {
        this.bottomContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击球队");
    }

    private void introCallback(UIButton p_button)
    {
        this.contentContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击强化卡牌");
    }

    private void selectCallback(UIButton p_button)
    {
        this.cardContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击选择卡牌");
    }

    /// <summary>
    /// Uses clearFocusElement because the focus element is swipList rather than the clicked card,
    /// and swipList is not re-added to swipContainer here.
    /// </summary>
    private void cardCallback(UIButton p_button)
    {
        this.m_dialog.clearFocusElement();
        this.hideFTEPopup();

        this.sendAE("点击卡牌亚伦.艾伦");
    }

    private void evolveCallback(UIButton p_button)
    {
        this.cardContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击强化按钮");
        // After the evolve click the dialog blocks click events; the sequence moves on through
        // step 7's delayed text.
        this.m_dialog.blockClickEvent();
    }

    private void returnCallback(UIButton p_button)
    {
        this.barContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();
        
        this.sendAE("点击返回按钮");

        // After restoring the return button, TutorialController.run is called to continue.
        TutorialController.run();
    }
}

/// <summary>
/// Two-step closing sequence: one text page that names the player's team, then finishFTE.
/// </summary>
[Serializable]
public class FinishTutorialScene : BaseTutorialScene
{
    // Constructor
    public FinishTutorialScene(GameMain p_game) : base(p_game)
    {
        this.m_tutorial = Tutorial.Finish;
        this.m_cata = "C14";
    }

    // methods
    public override void run()
    {
        base.run();

        switch (this.m_step)
        {
            case 1:
                {
                    base.initPopup();

                    this.m_dialog.visible = true;
                    // The "{teamName}" placeholder in the localized text is replaced with the
                    // user's team name before display.
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FINISH_1").Replace("{teamName}", this.m_game.user.teamVo.teamName));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 2:
                {
                    // Ends this sequence once the text page is tapped.
                    TutorialController.finishFTE();
                    break;
                }
        }
    }
}

/// <summary>
/// Twenty-four-step sequence for the first match: navigating to a league, starting a match, pausing
/// it to teach pass, shoot, boost, steal, draw-line and skip, then the card reward.
/// </summary>
[Serializable]
public class FirstMatchTutorialScene : BaseTutorialScene
{
    /// <summary>
    /// Parent of the bottom bar's game button, restored by leagueCallback.
    /// </summary>
    private UIContainer bottomContainer;
    private UIContainer cupContainer;
    private UIContainer leagueContainer;
    private UIContainer gameContainer;
    private UIContainer rewardScreen;
    private UIContainer rewardContainer;
    /// <summary>
    /// Holds boostButton; both are kept in fields because boostCallback restores the button outside
    /// run.
    /// </summary>
    private UIContainer boostContainer;
    private UIButton boostButton;
    /// <summary>
    /// Found in step 17 and reused in step 19, so step 19 depends on step 17's lookup.
    /// </summary>
    private UIContainer skipContainer;
    private UIButton skipButton;
    /// <summary>
    /// Set on the first skip click so later clicks on the same button do nothing.
    /// </summary>
    private bool skipclicked;

    private ActionButton m_actionButton;
    private Button m_button;
    private int m_percent;
    private Player m_player;
    private Vector2D m_rect;
    private float m_angle;

    // Constructor
    public FirstMatchTutorialScene(GameMain p_game) : base(p_game)
    {
        this.m_tutorial = Tutorial.FirstMatch;
        this.m_cata = "C5";
    }

    // methods
    public override void run()
    {
        base.run();

        switch (this.m_step)
        {
            case 1:
                {
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_1"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 2:
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();

                    var ui = this.m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;

                    this.bottomContainer = ui.getChildBy("bottom") as UIContainer;
                    // Same lift-and-focus pattern as the other bottom-bar steps, with
                    // leagueCallback restoring the button.
                    var gameButton = this.bottomContainer.getChildBy("gameButton") as UIButton;
                    this.bottomContainer.removeElement(gameButton);
                    gameButton.setAlwayShake(true);
                    gameButton.addClickCallback(new ButtonCallable(this.leagueCallback), true);
                    this.m_dialog.addFocusElement(gameButton);

                    this.m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_VS"));
                    break;
                }

            case 3:
                {
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_2"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 4:
                {
                    var ui = this.m_game.getUI().findScreenByName("WorldMapScreen") as UIContainer;
                    // The view name "seasonContianer" is matched exactly as written.
                    this.cupContainer = ui.getView("seasonContianer");
                    var cupButton = this.cupContainer.getChildBy("season_1") as UIButton;

                    if (cupButton != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        this.cupContainer.removeElement(cupButton);
                        cupButton.addClickCallback(new ButtonCallable(this.cupCallback), true);
                        this.m_dialog.addFocusElement(cupButton);
                    }
                    break;
                }

            case 5:
                {
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_3"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 6:
                {
                    // The league start popup is an over-screen, so it is found with
                    // findOverScreenByName.
                    var ui = this.m_game.getUI().findOverScreenByName("LeagueInfoStartPopup") as UIContainer;
                    this.leagueContainer = ui.getView("leagueType");
                    var gameButton = this.leagueContainer.getChildBy("startButton") as UIButton;

                    if (gameButton != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        this.leagueContainer.removeElement(gameButton);
                        gameButton.setAlwayShake(true);
                        gameButton.addClickCallback(new ButtonCallable(this.introCallback), true);
                        this.m_dialog.addFocusElement(gameButton);
                    }
                    break;
                }

            case 7:
                {
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_4"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 8:
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_5"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 9:
                {
                    var ui = this.m_game.getUI().findScreenByName("SeasonScreen") as UIContainer;
                    this.gameContainer = ui.getView("topWrap");
                    // The match start button sits in the season screen's "topWrap" view;
                    // gameCallback restores it there.
                    var gameButton = this.gameContainer.getChildBy("gameButton") as UIButton;

                    if (gameButton != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        this.gameContainer.removeElement(gameButton);
                        gameButton.addClickCallback(new ButtonCallable(this.gameCallback), true);
                        this.m_dialog.addFocusElement(gameButton);
                    }

                    // The pass flag is set whether or not the button was found.
                    TutorialController.showPass = true;
                    break;
                }

            case 10:
                {
                    // Pauses the match before the pass text; the tap goes to the overridden
                    // toNextStep, whose step 10 case sets the pass flag and hides the popup
                    // without calling base.toNextStep.
                    this.m_game.handleMessage(0, GameState.PAUSE_MATCH_STATE);

                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_6"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 11:
                {
                    // Resumes the match and raises the shoot flag; this step shows no dialog.
                    this.m_game.handleMessage(0, GameState.IN_MATCH_STATE);
                    TutorialController.showShoot = true;
                    break;
                }

            case 12:
                {
                    // Pauses again for the shoot text; the override's step 12 case sets the shoot
                    // flag, hides the popup and does call base.toNextStep.
                    this.m_game.handleMessage(0, GameState.PAUSE_MATCH_STATE);

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_7"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 13:
                {
                    // The boost root is looked up as a screen and cast to BoostButton, then its
                    // "root" child holds the actual button.
                    var ui = this.m_game.getUI().findScreenByName("boostButtonRoot") as BoostButton;
                    this.boostContainer = ui.getChildBy("root");
                    this.boostButton = this.boostContainer.getChildBy("boostButton") as UIButton;

                    if (this.boostButton != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        // No click callback is attached here; boostCallback is public and restores
                        // the button and calls TutorialController.run.
                        this.boostContainer.removeElement(this.boostButton);
                        this.boostButton.setAlwayShake(true);
                        this.m_dialog.addFocusElement(this.boostButton);
                    }

                    // Boost is enabled and the boost widget activated even when the button was not
                    // found.
                    TutorialController.boostEnable = true;
                    ui.activate();
                    break;
                }

            case 14:
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_16"));
                    // The override's step 14 case only hides the popup, so this tap does not move
                    // on by itself.
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 15:
                {
                    // Resumes the match and raises both the steal and draw-line flags; showSteal
                    // and showDrawLine handle the pauses that follow.
                    this.m_game.handleMessage(0, GameState.IN_MATCH_STATE);
                    TutorialController.showSteal = true;
                    TutorialController.showDrawLine = true;
                    break;
                }

            case 16:
                {
                    this.m_game.handleMessage(0, GameState.PAUSE_MATCH_STATE);

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_12"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 17:
                {
                    // Raises the skip flag before looking up the skip button in the action tag
                    // layer's "root2" view.
                    TutorialController.showSkip = true;
                    var ui = this.m_game.getUI().findScreenByName("actionTagLayer") as UIContainer;
                    this.skipContainer = ui.getView("root2");
                    this.skipButton = this.skipContainer.getChildBy("skipButton") as UIButton;

                    if (this.skipButton != null)
                    {
                        this.skipButton.visible = true;
                        this.skipButton.alpha = 0;
                        // The button starts at alpha 0 and tweens alpha to 1; the tween's
                        // completion callback is toNextStep, so step 18 starts when the fade ends,
                        // not on a tap.
                        this.skipButton.tweenTo(1f, 0f, new Hashtable[] { new Hashtable() { { "target", TargetVar.alpha }, { "value", 1 } } }, new ButtonCallable(this.toNextStep));
                    }
                    break;
                }

            case 18:
                {
                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_13"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 19:
                {
                    // Reuses the skipButton found in step 17; if it was null the sequence does not
                    // move on here.
                    if (this.skipButton != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        this.skipContainer.removeElement(this.skipButton);
                        this.skipButton.addClickCallback(new ButtonCallable(this.skipCallback), true);
                        this.m_dialog.addFocusElement(this.skipButton);
                    }
                    break;
                }

            case 20:
                {
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_14"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    // Progress is moved to the next stage after the post-match text is set up.
                    TutorialController.updateFTEProgressToNext();
                    break;
                }

            case 21:
                {
                    // The reward popup and its "cardRewardContainer1" child are stored; steps 21
                    // to 23 and cardRewardCallback all use rewardScreen.
                    this.rewardScreen = this.m_game.getUI().findOverScreenByName("CardRewardPopUp") as UIContainer;
                    this.rewardContainer = rewardScreen.getChildBy("cardRewardContainer1");

                    if (this.rewardContainer != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        // The reward container is focused with no click callback;
                        // cardRewardCallback puts it back and calls TutorialController.run.
                        this.rewardScreen.removeElement(this.rewardContainer);
                        this.m_dialog.addFocusElement(this.rewardContainer);
                    }

                    break;
                }

            case 22:
                {
                    // Delayed text whose callback is toNextStep, leading to the cancel-button
                    // step.
                    this.m_dialog.showContentWithDelay(Localization.getString("TXT_FTE_FIRSTMATCH_15"), new ButtonCallable(this.toNextStep));
                    break;
                }

            case 23:
                {
                    // Reads the cancel button from the rewardScreen stored in step 21.
                    var cancelButton = this.rewardScreen.getChildBy("cancelButton") as UIButton;

                    if (cancelButton != null)
                    {
                        this.m_dialog.visible = true;
                        this.m_dialog.showFocus();
                        this.rewardScreen.removeElement(cancelButton);
                        cancelButton.addClickCallback(new ButtonCallable(this.cancelCallback), true);
                        this.m_dialog.addFocusElement(cancelButton);
                    }

                    break;
                }

            case 24:
                {
                    // Ends the sequence, sends the game to the stadium state and resets the static
                    // selected league id to 0.
                    TutorialController.finishFTE();
                    this.m_game.handleMessage(0, GameState.GOTO_STADIUM);
                    WorldMapScreen.s_selectLeagueId = 0;
                    break;
                }
        }
    }

    /// <summary>
    /// Steal hint: sets the steal flag, pauses the match and starts a two-page text chain through
    /// showSteal2 and showSteal3.
    /// </summary>
    public virtual void showSteal()
    {
        TutorialController.steal = true;

        this.m_game.handleMessage(0, GameState.PAUSE_MATCH_STATE);

        this.m_dialog.visible = true;
        this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_8"));
        // Uses BaseTutorialScene.ButtonCallback rather than ButtonCallable, so the next page
        // handler takes no button argument.
        this.m_dialog.addClickScreenCallback(new BaseTutorialScene.ButtonCallback(this.showSteal2));
    }

    /// <summary>
    /// Hides the first steal page, then shows the second with showSteal3 as its tap handler.
    /// </summary>
    private void showSteal2()
    {
        this.hideFTEPopup();
        this.m_dialog.visible = true;
        this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_9"));
        this.m_dialog.addClickScreenCallback(new BaseTutorialScene.ButtonCallback(this.showSteal3));
    }

    /// <summary>
    /// Ends the steal chain by hiding the popup; it neither resumes the match nor changes m_step.
    /// </summary>
    private void showSteal3()
    {
        this.hideFTEPopup();
    }

    /// <summary>
    /// Pauses the match for the draw-line text; when this runs during step 15, the override's step
    /// 15 case only hides the popup on tap.
    /// </summary>
    public virtual void showDrawLine()
    {
        this.m_game.handleMessage(0, GameState.PAUSE_MATCH_STATE);

        this.m_dialog.visible = true;
        this.m_dialog.setContent(Localization.getString("TXT_FTE_FIRSTMATCH_10"));
        this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
    }

    public virtual void boostCallback()
    {
        this.boostContainer.addElement(this.boostButton);
        this.m_dialog.removeFocusElement(this.boostButton);
        this.hideFTEPopup();

        TutorialController.run();
    }

    /// <summary>
    /// Redirects taps for steps 10, 12, 14 and 15; every other step falls through to
    /// base.toNextStep.
    /// </summary>
    protected override void toNextStep(UIButton p_button)
    {         
        switch (this.m_step)
        {
            // Sets the pass flag and hides the popup without calling base.toNextStep.
            case 10:
                {
                    TutorialController.pass = true;
                    this.hideFTEPopup();
                    break;
                }

            // The only redirected case that also calls base.toNextStep, after setting the shoot
            // flag.
            case 12:
                {
                    TutorialController.shoot = true;
                    this.hideFTEPopup();
                    base.toNextStep(p_button);
                    break;
                }

            case 14:
            case 15:
                {
                    this.hideFTEPopup();
                    break;
                }

            default:
                {
                    base.toNextStep(p_button);
                    break;
                }
        }    
    }

    /// <summary>
    /// Undoes step 2's lift of the bottom-bar game button and sends its event label.
    /// </summary>
    private void leagueCallback(UIButton p_button)
    {
        this.bottomContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击VS");
    }

    /// <summary>
    /// Restores the season button to cupContainer after it is clicked in step 4.
    /// </summary>
    private void cupCallback(UIButton p_button)
    {
        this.cupContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击太平洋赛区");
    }

    /// <summary>
    /// Restores the league popup's start button, found in step 6, to leagueContainer.
    /// </summary>
    private void introCallback(UIButton p_button)
    {
        this.leagueContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击开始比赛(联赛信息页面)");
    }

    /// <summary>
    /// Restores the season screen's match button to gameContainer after step 9.
    /// </summary>
    private void gameCallback(UIButton p_button)
    {
        this.gameContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击开始比赛");
    }

    /// <summary>
    /// Guarded by skipclicked so a second click does not re-add the button or resend
    /// IN_MATCH_STATE.
    /// </summary>
    private void skipCallback(UIButton p_button)
    {
        if (!skipclicked)
        {
            this.skipclicked = true;
            this.skipContainer.addElement(p_button);
            this.m_dialog.removeFocusElement(p_button);
            this.hideFTEPopup();
            // Resumes the match after the skip click; this callback sends no event label.
            this.m_game.handleMessage(0, GameState.IN_MATCH_STATE);
        }
    }

    /// <summary>
    /// Public counterpart of step 21: restores the reward container to rewardScreen and calls
    /// TutorialController.run, without an event label.
    /// </summary>
    public virtual void cardRewardCallback()
    {
        this.rewardScreen.addElement(this.rewardContainer);
        this.m_dialog.removeFocusElement(this.rewardContainer);
        this.hideFTEPopup();

        TutorialController.run();
    }

    /// <summary>
    /// Returns the cancel button to rewardScreen once it is clicked in step 23.
    /// </summary>
    private void cancelCallback(UIButton p_button)
    {
        this.rewardScreen.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击返回按钮");
    }
}

/// <summary>
/// Three-step sequence: focus the bottom bar's benefits button, show one text page, then update
/// progress and finish.
/// </summary>
[Serializable]
public class GiftPackTutorialScene : BaseTutorialScene
{
    /// <summary>
    /// Parent of benefitsButton, kept so buttonCallback can re-add the button.
    /// </summary>
    private UIContainer bottomContainer;

    // Constructor
    public GiftPackTutorialScene(GameMain p_game) : base(p_game)
    {
        this.m_tutorial = Tutorial.GiftPack;
        this.m_cata = "C13";
    }

    // methods
    public override void run()
    {
        base.run();

        switch (this.m_step)
        {
            case 1:
                {
                    // Here the first step starts directly on a focused button instead of an intro
                    // text page.
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.showFocus();

                    var ui = this.m_game.getUI().findOverScreenByName("navigationBarBottom") as UIContainer;

                    this.bottomContainer = ui.getChildBy("bottom") as UIContainer;
                    var benefitsButton = this.bottomContainer.getChildBy("benefitsButton") as UIButton;
                    this.bottomContainer.removeElement(benefitsButton);
                    benefitsButton.setAlwayShake(true);
                    benefitsButton.addClickCallback(new ButtonCallable(this.buttonCallback), true);
                    this.m_dialog.addFocusElement(benefitsButton);
                    this.m_dialog.setContentWhenFocus(Localization.getString("TXT_FTE_TIPS_GIFT"));

                    break;
                }

            case 2:
                {
                    // Text page shown after the benefits button is clicked; tapping calls
                    // toNextStep.
                    base.initPopup();

                    this.m_dialog.visible = true;
                    this.m_dialog.setContent(Localization.getString("TXT_FTE_GIFTPACK_1"));
                    this.m_dialog.addClickScreenCallback(new ButtonCallable(this.toNextStep));
                    break;
                }

            case 3:
                {
                    // Progress is moved to the next stage before the sequence is finished.
                    TutorialController.updateFTEProgressToNext();
                    TutorialController.finishFTE();
                    break;
                }
        }
    }

    /// <summary>
    /// Undoes step 1: restores the benefits button to bottomContainer, drops focus, hides the popup
    /// and sends the event label.
    /// </summary>
    private void buttonCallback(UIButton p_button)
    {
        this.bottomContainer.addElement(p_button);
        this.m_dialog.removeFocusElement(p_button);
        this.hideFTEPopup();

        this.sendAE("点击奖励");
    }
}
