/*
 * Runs the first-time tutorial overlay. It combines a dimming block, a dialog whose label shows
 * tutorial text, a focus layer that swaps the dialog and background button for caller-supplied
 * elements, and two one-off tween sequences. Callers put text up with setContent or
 * showContentWithDelay and register one click callback. A tap on the background button then either
 * reveals the full text or, once the text is marked clickable, hides the popup and calls that
 * callback. playWelcomeAnimation and showRewardAnimation each load a layout under fte_background
 * and drive it through chained tween callbacks: the welcome chain ends by showing the localized
 * welcome text, and the reward chains credit the wallet and call TutorialController.run.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// A UIWindow built from the UIData/FTEPopup layout. Tutorial text, focus state and click routing
/// live in the m_ fields; the welcome and reward sequences keep references to their sprites so that
/// each tween completion callback can start the next step on the same element.
/// </summary>
[Serializable]
public class FTEPopup : UIWindow
{
    /// <summary>
    /// Looked up by the same view name as m_dialog. playWelcomeAnimation sets its alpha to 0, and
    /// flashCallback fades it back to 1 before the welcome text is set.
    /// </summary>
    private UIContainer dialog;

    /// <summary>
    /// Container built from FTEWelcome or FTEWelcome43 and added under fte_background.
    /// cleanUpWelcomeScene only fades that parent, so this container stays attached.
    /// </summary>
    private UIContainer welcomeScene;

    /// <summary>
    /// Set to alpha 0 and scale 2 before the background fades in; backgroundCallback tweens it to
    /// alpha 1 and scale 1, so it shrinks into place.
    /// </summary>
    private UIContainer playerContainer;

    /// <summary>
    /// Forced to alpha 1 when backgroundCallback starts, then tweened to alpha 0 and scale 2, so it
    /// grows and fades out over the other player container.
    /// </summary>
    private UIContainer playerContainer2;

    /// <summary>
    /// Found as a child of playerBlurContainer2 rather than of welcomeScene. Its own fade-in
    /// therefore shows only while the parent is still opaque; the parent is faded out afterwards.
    /// </summary>
    private UIContainer playerBlurContainer;

    private UIContainer playerBlurContainer2;

    /// <summary>
    /// Welcome HUD pieces. playWelcomeAnimation hides each one at alpha 0, and backgroundCallback
    /// fades it back in while moving it along X or widening it to a fixed size.
    /// </summary>
    private UIImage levelIcon;

    private UIImage levelBar;

    private UILabel levelLabel;

    private UIImage energyIcon;

    private UIImage energyBar;

    private UIImage energyFill;

    private UILabel energyLabel;

    private UIImage fansIcon;

    private UIImage fansBar;

    private UIImage fansFill;

    private UILabel fansLabel;

    /// <summary>
    /// Coin and diamond bars sit inside a rotator container under their root, and each fill image
    /// is a child of its bar, so a fill is drawn inside its bar's hierarchy.
    /// </summary>
    private UIImage coinIcon;

    private UIImage coinBar;

    private UIImage coinFill;

    private UILabel coinLabel;

    private UIImage honorIcon;

    private UIImage honorBar;

    private UIImage honorFill;

    private UILabel honorLabel;

    private UIImage diamondIcon;

    private UIImage diamondBar;

    private UIImage diamondFill;

    private UILabel diamondLabel;

    /// <summary>
    /// Bottom-row icons found under bottomContainer. Each one fades in and settles at a fixed X in
    /// backgroundCallback.
    /// </summary>
    private UIImage secretaryIcon;

    private UIImage mailIcon;

    private UIImage teamIcon;

    private UIImage gameIcon;

    private UIImage clubIcon;

    private UIImage shopIcon;

    private UIImage benefitsIcon;

    private UIImage rankIcon;

    /// <summary>
    /// The last welcome element to be tweened. The completion callback of its tween starts
    /// flashCallback, which leads to the welcome dialog.
    /// </summary>
    private UIImage messageBar;

    /// <summary>
    /// Y that messageBar tweens to: 475 when the screen ratio is 1.5 or more and 540 otherwise,
    /// chosen together with the welcome layout.
    /// </summary>
    private float messageBarY;

    /// <summary>
    /// Root of the reward layout. hideAnimation fades it to alpha 0, and hideCallback then hides it
    /// before handing control to TutorialController.run.
    /// </summary>
    private UIContainer rewardAnimation;

    /// <summary>
    /// Kept at alpha 0.7 for the whole reward sequence; it is not tweened on its own and disappears
    /// with its parent.
    /// </summary>
    private UIColorImage rewardBackground;

    /// <summary>
    /// Three diamond sprites, a blur pulse and a label, all under diamondRoot. Each sprite fades in
    /// and moves, then flies off in a second tween started from its callback.
    /// </summary>
    private UIContainer diamondWrap1;

    private UIContainer diamondWrap2;

    private UIContainer diamondWrap3;

    private UIContainer diamondBlurWrap;

    private UILabel diamondRewardLabel;

    /// <summary>
    /// Boost group under boostRoot. Its label chain is the one that ends in hideAnimation, which
    /// closes the reward layer.
    /// </summary>
    private UIContainer boostWrap1;

    private UIContainer boostWrap2;

    private UIContainer boostWrap3;

    private UIContainer boostBlurWrap;

    private UILabel boostRewardLabel;

    /// <summary>
    /// Five coin sprites, a blur pulse and a label under coinRoot. Every coin's second tween
    /// targets the same point, X 760 and Y -260.
    /// </summary>
    private UIContainer coinWrap1;

    private UIContainer coinWrap2;

    private UIContainer coinWrap3;

    private UIContainer coinWrap4;

    private UIContainer coinWrap5;

    private UIContainer coinBlurWrap;

    private UILabel coinRewardLabel;

    /// <summary>
    /// True once the whole text is on the label. While m_screenClickable is false, a tap reveals
    /// the text only if this flag is still false.
    /// </summary>
    private bool m_skipWord;

    /// <summary>
    /// Single callback slot, replaced by each addClickScreenCallback call. onClickScreen invokes it
    /// with the tapped button as the only argument, but only when m_screenClickable is true.
    /// </summary>
    private ICallable m_clickCallBack;

    /// <summary>
    /// Chooses onClickScreen's branch: true hides the popup and fires the callback, false runs the
    /// reveal step. setContent leaves it true, and showContentWithDelay holds it false during its
    /// fade.
    /// </summary>
    private bool m_screenClickable;

    /// <summary>
    /// Starts true. setContent records its p_show argument here, and showText reads and writes it.
    /// </summary>
    private bool m_isShow;

    private string[] m_richTag;

    private string m_curTag;

    private float m_nextTime;

    private float m_timer;

    /// <summary>
    /// Set to 0 or to the text length. After any full reveal it equals the length of
    /// m_tutorialText, for example 7 for "Welcome".
    /// </summary>
    private int m_index;

    private float m_speed;

    /// <summary>
    /// Text that is written to the label in full on reveal. It starts as whatever the layout put in
    /// the label, until setContent or showContentWithDelay replaces it.
    /// </summary>
    private string m_tutorialText;

    /// <summary>
    /// Resting alpha of 0.6 for both the block image and the focus block. It is also the target of
    /// their fade-in tweens, so changing it changes both dimming levels.
    /// </summary>
    private float m_bolckAlpha;

    /// <summary>
    /// The label starts empty after _setupLocal; setContent and the reveal branch of onClickScreen
    /// are the only places that write its text.
    /// </summary>
    private UILabel m_tutorialLabel;

    /// <summary>
    /// Hidden until text is fully shown. It is made visible together with the full text, never
    /// before it.
    /// </summary>
    private UILabel m_clickContinueLabel;

    /// <summary>
    /// Full-screen button whose clicks go to onClickScreen. hideFocus and showFocus toggle the view
    /// looked up by the same name.
    /// </summary>
    private UIButton m_bgButton;

    private UIImage m_bgImage;

    private UIContainer m_dialog;

    /// <summary>
    /// Looked up as a UIColorImage and stored as a UIImage. Its alpha starts at m_bolckAlpha, and
    /// showContentWithDelay fades it from 0 back to that value.
    /// </summary>
    private UIImage m_blockImage;

    /// <summary>
    /// Its click handler is idle, so clicks on it run no logic in this class; only its visibility
    /// changes here.
    /// </summary>
    private UIButton m_focusButton;

    /// <summary>
    /// Dimming layer for focus mode. hideFocus restores its alpha to 0.6, and showFocusWithDelay
    /// restarts it from 0.
    /// </summary>
    private UIColorImage m_focusBlock;

    /// <summary>
    /// Holds elements that callers add for a focus step; nothing in this class adds to it except
    /// addFocusElement.
    /// </summary>
    private UIContainer m_focusContainer;

    private UIImage m_focusTips;

    private UILabel m_focusTipsLabel;

    /// <summary>
    /// Used only to reach the user's wallet when reward labels finish, and cleared by dispose.
    /// </summary>
    private GameMain m_game;

    /// <summary>
    /// Fields are set before parseFile and _setupLocal, so m_bolckAlpha is already 0.6 when
    /// _setupLocal copies it onto the block image.
    /// </summary>
    public FTEPopup(GameMain p_game)
    {
        m_isShow = true;
        m_richTag = new string[]
        {
            "color",
            "size"
        };
        m_speed = 0.02f;
        m_tutorialText = string.Empty;
        m_bolckAlpha = 0.6f;
        m_game = p_game;
        // Builds the views from the UIData/FTEPopup layout; every getView call in _setupLocal
        // depends on this having run first.
        parseFile("UIData/FTEPopup");
        name = "FTEPopup";
        // Runs last, after the layout is parsed and m_bolckAlpha is set.
        _setupLocal();
    }

    /// <summary>
    /// Caches the layout views into fields, wires both button handlers and puts the popup in dialog
    /// mode with an empty tutorial label. It must run before any public method, since all of them
    /// use these fields.
    /// </summary>
    private void _setupLocal()
    {
        m_blockImage = (getView("blockImage") as UIColorImage);
        // Applies the 0.6 resting dim at once, so the first show needs no tween.
        m_blockImage.alpha = m_bolckAlpha;
        m_focusBlock = (getView("focusBlock") as UIColorImage);
        m_focusButton = (getView("focusButton") as UIButton);
        // The focus button gets a handler that does nothing, so a tap on it in focus mode does not
        // reach onClickScreen's logic through this button.
        m_focusButton.addClickCallback(new CallableDelegate(idle));
        m_focusContainer = (getView("focusContainer") as UIContainer);
        m_dialog = (getView("dialog") as UIContainer);
        m_focusTips = (getView("focusTips") as UIImage);
        m_focusTipsLabel = (getView("focusTipsLabel") as UILabel);
        // Called only after m_focusButton, m_focusBlock, m_dialog and m_focusTips are assigned,
        // because hideFocus writes to each of them.
        hideFocus();
        m_tutorialLabel = (getView("tutorialLabel") as UILabel);
        m_clickContinueLabel = (getView("clickContinueLabel") as UILabel);
        // Keeps the layout's text as the first m_tutorialText and blanks the label. A reveal tap
        // before any setContent call therefore shows this layout text.
        m_tutorialText = m_tutorialLabel.text;
        m_tutorialLabel.text = string.Empty;
        m_clickContinueLabel.visible = false;
        m_bgButton = (getView("fte_background_button") as UIButton);
        // Every tap on the full-screen background reaches onClickScreen with that button as the
        // argument.
        m_bgButton.addClickCallback(new ButtonCallable(onClickScreen));
        m_bgImage = (getView("fte_background") as UIImage);
    }

    /// <summary>
    /// Routes a background tap. When clickable, it hides the popup and then calls the stored
    /// callback. Otherwise it reveals the whole text once, but only if m_skipWord is still false.
    /// Example: after showContentWithDelay sets m_screenClickable false, m_skipWord is still true
    /// from the previous setContent, so taps during the fade do nothing.
    /// </summary>
    private void onClickScreen(UIButton p_button)
    {
        if (m_screenClickable)
        {
            // Hides the popup before the callback runs, so a callback that calls
            // showContentWithDelay or blockClickEvent turns it back on with visible set to true.
            visible = false;
            // With no callback stored, the tap only hides the popup.
            if (!RuntimeServices.EqualityOperator(null, m_clickCallBack))
            {
                m_clickCallBack.Call(new object[]
                {
                    p_button
                });
            }
        }
        else if (!m_skipWord)
        {
            // Marking the text as skipped first makes further taps in this state do nothing until
            // something sets m_screenClickable to true.
            m_skipWord = true;
            m_clickContinueLabel.visible = true;
            // Moves the index to the end, for example 12 for a 12-character text, so it matches
            // the fully shown label.
            m_index = Extensions.get_length(m_tutorialText);
            m_tutorialLabel.text = m_tutorialText;
        }
    }

    /// <summary>
    /// Replaces any earlier callback rather than adding to it; passing null clears the slot, so
    /// taps then only hide the popup.
    /// </summary>
    public virtual void addClickScreenCallback(ICallable p_function)
    {
        m_clickCallBack = p_function;
    }

    /// <summary>
    /// Shorthand that passes true for p_show.
    /// </summary>
    public virtual void setContent(string p_str)
    {
        setContent(p_str, true);
    }

    /// <summary>
    /// Puts p_str on the label at once and leaves the popup ready to close. For example,
    /// setContent("Tap here") ends with the label showing "Tap here", m_index at 8 and the continue
    /// label visible, and the next background tap hides the popup and runs the callback.
    /// </summary>
    public virtual void setContent(string p_str, bool p_show)
    {
        m_screenClickable = false;
        m_skipWord = false;
        // p_show is only recorded for the showText property; the label gets p_str whatever its
        // value.
        m_isShow = p_show;
        m_tutorialText = p_str;
        m_tutorialLabel.text = string.Empty;
        m_index = 0;
        // End state: clickable and skipped. The first tap after this call therefore takes the
        // hide-and-callback branch, not the reveal branch.
        m_screenClickable = true;
        m_skipWord = true;
        m_clickContinueLabel.visible = true;
        m_index = Extensions.get_length(m_tutorialText);
        // The whole string is written in one step, so nothing here reveals it character by
        // character.
        m_tutorialLabel.text = m_tutorialText;
    }

    /// <summary>
    /// Shows the tips image and sets its label. It leaves the dialog alone, and showFocus and
    /// showFocusWithDelay both hide the tips again, so call this after them.
    /// </summary>
    public virtual void setContentWhenFocus(string p_str)
    {
        m_focusTips.visible = true;
        m_focusTipsLabel.text = p_str;
    }

    /// <summary>
    /// Passes the string through to the image property of the fte_background view held in
    /// m_bgImage.
    /// </summary>
    public virtual void setBackgroundImage(string p_image)
    {
        m_bgImage.image = p_image;
    }

    /// <summary>
    /// Shows the popup with the dialog hidden and fades the block image from 0 up to m_bolckAlpha.
    /// Only after that tween's completion action does it show the dialog, set the text and install
    /// p_callback. Until then m_screenClickable is false, so taps cannot close the popup or fire a
    /// callback.
    /// </summary>
    public virtual void showContentWithDelay(string p_content, ICallable p_callback)
    {
        m_screenClickable = false;
        visible = true;
        m_dialog.visible = false;
        // Clearing the stored text means a reveal tap during the fade, which is possible only if
        // m_skipWord is false, writes an empty label.
        m_tutorialText = string.Empty;
        m_blockImage.visible = true;
        m_blockImage.alpha = 0f;
        // With a new callback, the old one is dropped right away. With a null p_callback, the
        // previous callback stays stored and fires on the first tap after the text appears.
        if (!RuntimeServices.EqualityOperator(null, p_callback))
        {
            m_clickCallBack = null;
        }
        // The block image tweens to m_bolckAlpha (0.6) with 0.8 and 1.5 as the two leading
        // arguments; the dialog stays hidden until the completion action runs.
        m_blockImage.tweenTo(0.8f, 1.5f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                m_bolckAlpha
            })
        }, new ActionCallback(delegate
        {
            // setContent would set this flag as well; both leave the popup clickable once the text
            // is on the label.
            m_screenClickable = true;
            m_dialog.visible = true;
            setContent(p_content);
            // The callback is installed after setContent, so the last text and the new callback
            // are in place together.
            if (!RuntimeServices.EqualityOperator(null, p_callback))
            {
                addClickScreenCallback(p_callback);
            }
        })
        );
    }

    /// <summary>
    /// Returns to dialog mode: the background button and dialog are shown, and the focus button and
    /// tips are hidden. The focus block is hidden and set back to alpha 0.6, so the next showFocus
    /// shows it at the resting dim.
    /// </summary>
    public virtual void hideFocus()
    {
        (getView("fte_background_button") as UIButton).visible = true;
        // Shown again here because showFocus, showFocusWithDelay and blockClickEvent all hide it.
        m_dialog.visible = true;
        m_focusButton.visible = false;
        m_focusBlock.visible = false;
        m_focusBlock.alpha = m_bolckAlpha;
        m_focusTips.visible = false;
    }

    /// <summary>
    /// Enters focus mode. Hiding the background button means background taps no longer reach
    /// onClickScreen, and the visible focus button, whose handler is idle, is shown in their place.
    /// The block alpha is not set here, so it keeps whatever hideFocus or an earlier tween left.
    /// </summary>
    public virtual void showFocus()
    {
        (getView("fte_background_button") as UIButton).visible = false;
        m_dialog.visible = false;
        m_focusButton.visible = true;
        m_focusBlock.visible = true;
        m_focusTips.visible = false;
    }

    /// <summary>
    /// Same switch as showFocus, but it sets the focus block to alpha 0 and tweens it up to
    /// m_bolckAlpha with 1 and 0 as the leading arguments and no completion action.
    /// </summary>
    public virtual void showFocusWithDelay()
    {
        (getView("fte_background_button") as UIButton).visible = false;
        m_dialog.visible = false;
        m_focusButton.visible = true;
        m_focusBlock.visible = true;
        m_focusTips.visible = false;
        m_focusBlock.alpha = 0f;
        m_focusBlock.tweenTo(1, 0, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                m_bolckAlpha
            })
        }
        );
    }

    /// <summary>
    /// Hands the element to the focus container. Removing it again is left to the caller, through
    /// removeFocusElement or clearFocusElement.
    /// </summary>
    public virtual void addFocusElement(UIElement p_element)
    {
        m_focusContainer.addElement(p_element);
    }

    /// <summary>
    /// Removes a single element added earlier; other children stay in the focus container.
    /// </summary>
    public virtual void removeFocusElement(UIElement p_element)
    {
        m_focusContainer.removeElement(p_element);
    }

    /// <summary>
    /// Removes every child of the focus container in one call, whoever added them.
    /// </summary>
    public virtual void clearFocusElement()
    {
        m_focusContainer.clearChildren();
    }

    /// <summary>
    /// Keeps the popup on screen with the dialog and focus button hidden. The background button's
    /// visibility and m_screenClickable are left as they were, so a tap still goes to onClickScreen
    /// if that button is visible.
    /// </summary>
    public virtual void blockClickEvent()
    {
        visible = true;
        m_dialog.visible = false;
        m_focusButton.visible = false;
    }

    /// <summary>
    /// Picks a welcome layout by screen ratio, adds it under fte_background and hides every welcome
    /// sprite at alpha 0 (the player container also starts at scale 2). It then fades the layout's
    /// background in. That tween's completion action is backgroundCallback, which starts the rest
    /// of the sequence.
    /// </summary>
    public virtual void playWelcomeAnimation()
    {
        UIContainer uIContainer = getView("fte_background") as UIContainer;
        // The ratio of fixed width to fixed height selects the layout. A ratio of 1.78 loads
        // FTEWelcome with message bar Y 475, while 1.33 loads FTEWelcome43 with 540; a ratio of
        // exactly 1.5 takes the first branch.
        float num = UIElement.s_fixedWidth / UIElement.s_fixedHeight;
        if (num >= 1.5f)
        {
            welcomeScene = UIContainer.createUI(UIContainer.loadFile("UIData/FTEWelcome"), true);
            messageBarY = 475f;
        }
        else
        {
            welcomeScene = UIContainer.createUI(UIContainer.loadFile("UIData/FTEWelcome43"), true);
            messageBarY = 540f;
        }
        uIContainer.addElement(welcomeScene);
        // Called after the new container is added, so the added layout is included in the position
        // refresh.
        refreshPosition();
        UIImage uIImage = welcomeScene.getChildBy("background") as UIImage;
        uIImage.alpha = 0f;
        playerContainer = (welcomeScene.getChildBy("playerContainer") as UIContainer);
        playerContainer.alpha = 0f;
        playerContainer.scale = 2f;
        playerContainer2 = (welcomeScene.getChildBy("playerContainer2") as UIContainer);
        playerContainer2.alpha = 0f;
        playerBlurContainer2 = (welcomeScene.getChildBy("playerBlurContainer2") as UIContainer);
        // The blur container is found one level down, inside playerBlurContainer2, not directly
        // under welcomeScene.
        playerBlurContainer = (playerBlurContainer2.getChildBy("playerBlurContainer") as UIContainer);
        playerBlurContainer.alpha = 0f;
        UIContainer uIContainer2 = welcomeScene.getChildBy("levelRoot") as UIContainer;
        levelIcon = (uIContainer2.getChildBy("levelIcon") as UIImage);
        levelIcon.alpha = 0f;
        levelBar = (uIContainer2.getChildBy("levelBar") as UIImage);
        levelBar.alpha = 0f;
        levelLabel = (uIContainer2.getChildBy("levelLabel") as UILabel);
        levelLabel.alpha = 0f;
        UIContainer uIContainer3 = welcomeScene.getChildBy("coinRoot") as UIContainer;
        // The coin bar is found through coinRotator, while the icon and label sit directly under
        // coinRoot; the fill is a child of the bar itself.
        UIContainer uIContainer4 = uIContainer3.getChildBy("coinRotator") as UIContainer;
        coinBar = (uIContainer4.getChildBy("coinBar") as UIImage);
        coinBar.alpha = 0f;
        coinFill = (coinBar.getChildBy("coinFill") as UIImage);
        coinFill.alpha = 0f;
        coinIcon = (uIContainer3.getChildBy("coinIcon") as UIImage);
        coinIcon.alpha = 0f;
        coinLabel = (uIContainer3.getChildBy("coinLabel") as UILabel);
        coinLabel.alpha = 0f;
        UIContainer uIContainer5 = welcomeScene.getChildBy("honorRoot") as UIContainer;
        honorIcon = (uIContainer5.getChildBy("honorIcon") as UIImage);
        honorIcon.alpha = 0f;
        honorBar = (uIContainer5.getChildBy("honorBar") as UIImage);
        honorBar.alpha = 0f;
        honorFill = (honorBar.getChildBy("honorFill") as UIImage);
        honorFill.alpha = 0f;
        honorLabel = (uIContainer5.getChildBy("honorLabel") as UILabel);
        honorLabel.alpha = 0f;
        UIContainer uIContainer6 = welcomeScene.getChildBy("diamondRoot") as UIContainer;
        // Same nesting as the coin group: diamondBar under diamondRotator, diamondFill under the
        // bar, and the icon and label under diamondRoot.
        UIContainer uIContainer7 = uIContainer6.getChildBy("diamondRotator") as UIContainer;
        diamondBar = (uIContainer7.getChildBy("diamondBar") as UIImage);
        diamondBar.alpha = 0f;
        diamondFill = (diamondBar.getChildBy("diamondFill") as UIImage);
        diamondFill.alpha = 0f;
        diamondIcon = (uIContainer6.getChildBy("diamondIcon") as UIImage);
        diamondIcon.alpha = 0f;
        diamondLabel = (uIContainer6.getChildBy("diamondLabel") as UILabel);
        diamondLabel.alpha = 0f;
        UIContainer uIContainer8 = welcomeScene.getChildBy("bottomContainer") as UIContainer;
        fansIcon = (uIContainer8.getChildBy("fansIcon") as UIImage);
        fansIcon.alpha = 0f;
        secretaryIcon = (uIContainer8.getChildBy("secretaryIcon") as UIImage);
        secretaryIcon.alpha = 0f;
        mailIcon = (uIContainer8.getChildBy("mailIcon") as UIImage);
        mailIcon.alpha = 0f;
        teamIcon = (uIContainer8.getChildBy("teamIcon") as UIImage);
        teamIcon.alpha = 0f;
        gameIcon = (uIContainer8.getChildBy("gameIcon") as UIImage);
        gameIcon.alpha = 0f;
        energyIcon = (uIContainer8.getChildBy("energyIcon") as UIImage);
        energyIcon.alpha = 0f;
        benefitsIcon = (uIContainer8.getChildBy("benefitsIcon") as UIImage);
        benefitsIcon.alpha = 0f;
        clubIcon = (uIContainer8.getChildBy("clubIcon") as UIImage);
        clubIcon.alpha = 0f;
        rankIcon = (uIContainer8.getChildBy("rankIcon") as UIImage);
        rankIcon.alpha = 0f;
        shopIcon = (uIContainer8.getChildBy("shopIcon") as UIImage);
        shopIcon.alpha = 0f;
        messageBar = (uIContainer8.getChildBy("messageBar") as UIImage);
        messageBar.alpha = 0f;
        // Re-fetches the dialog view into the dialog field and hides it at alpha 0; flashCallback
        // later fades it back in.
        dialog = (getView("dialog") as UIContainer);
        dialog.alpha = 0f;
        // Fades the welcome background to alpha 1. Its completion action, backgroundCallback,
        // launches every other welcome tween.
        uIImage.tweenTo(0.375f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            })
        }, new ActionCallback(backgroundCallback));
    }

    /// <summary>
    /// Returns null and does nothing else; it is used only as the focus button's click handler.
    /// </summary>
    private object idle()
    {
        return null;
    }

    /// <summary>
    /// Starts every welcome tween at once; each element skips its tween when its reference is null.
    /// The second tween argument staggers them: the left icons use 1.5, 1.6, 1.8, 1.88, 1.96 and
    /// 2.04, and the bars, labels and message bar run from 2.17 to 3.57. Only the message bar's
    /// tween has a completion action, so flashCallback follows it. When messageBar is null,
    /// flashCallback is called directly, which keeps the dialog step reachable.
    /// </summary>
    private void backgroundCallback()
    {
        if (!RuntimeServices.EqualityOperator(null, playerContainer))
        {
            // Brings the player in from scale 2 to 1 while fading it in; the trailing 1 is passed
            // through to tweenTo.
            playerContainer.tweenTo(0.625f, 0f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.scale,
                    "value",
                    1
                })
            }, 1);
        }
        if (!RuntimeServices.EqualityOperator(null, playerContainer2))
        {
            playerContainer2.alpha = 1f;
            // Set to alpha 1 just above, so this tween runs from fully visible to 0 while doubling
            // in scale.
            playerContainer2.tweenTo(0.7f, 0.4f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    0
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.scale,
                    "value",
                    2
                })
            }, 2);
        }
        if (!RuntimeServices.EqualityOperator(null, playerBlurContainer))
        {
            playerBlurContainer.tweenTo(0.46f, 0.6f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                })
            });
            // The parent is used without its own null check, since it was dereferenced to find
            // playerBlurContainer. Its second argument, 1.06, is later than the child's 0.6.
            playerBlurContainer2.tweenTo(0.8f, 1.06f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    0
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, levelIcon))
        {
            // Left-column icons all end at alpha 1 with X targets between 15 and 35: level 15,
            // fans 35, secretary 30, mail 35, team 35, game 29.
            levelIcon.tweenTo(0.17f, 1.5f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    15
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, fansIcon))
        {
            fansIcon.tweenTo(0.17f, 1.6f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    35
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, secretaryIcon))
        {
            secretaryIcon.tweenTo(0.17f, 1.8f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    30
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, mailIcon))
        {
            mailIcon.tweenTo(0.17f, 1.88f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    35
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, teamIcon))
        {
            teamIcon.tweenTo(0.17f, 1.96f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    35
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, gameIcon))
        {
            gameIcon.tweenTo(0.17f, 2.04f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    29
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, honorIcon))
        {
            // The honor icon settles at X 0 with second argument 2.8, the same as the diamond
            // icon.
            honorIcon.tweenTo(0.17f, 2.8f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    0
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, coinIcon))
        {
            // The coin icon moves to X 133, with second argument 1.6 like the fans and energy
            // icons.
            coinIcon.tweenTo(0.17f, 1.6f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    133
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, energyIcon))
        {
            // Right-column icons settle at X 840, except the shop icon at 835. Their second
            // arguments repeat the left column's 1.6 to 2.04 steps.
            energyIcon.tweenTo(0.17f, 1.6f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    840
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, benefitsIcon))
        {
            benefitsIcon.tweenTo(0.17f, 1.8f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    840
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, clubIcon))
        {
            clubIcon.tweenTo(0.17f, 1.88f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    840
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, rankIcon))
        {
            rankIcon.tweenTo(0.17f, 1.96f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    840
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, shopIcon))
        {
            shopIcon.tweenTo(0.17f, 2.04f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    835
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, diamondIcon))
        {
            diamondIcon.tweenTo(0.17f, 2.8f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    117
                })
            });
        }
        // Bars grow to width 145 and each fill to 141, so a full fill is 4 narrower than its bar.
        // The level and coin bars share 2.17, and the honor and diamond bars share 2.9.
        if (!RuntimeServices.EqualityOperator(null, levelBar))
        {
            levelBar.tweenTo(0.46f, 2.17f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    145
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, levelLabel))
        {
            // Labels fade in last in their group: level and coin labels at 2.84, honor and diamond
            // labels at 3.57.
            levelLabel.tweenTo(0.2f, 2.84f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    58
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, honorBar))
        {
            honorBar.tweenTo(0.46f, 2.9f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    145
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, honorFill))
        {
            honorFill.tweenTo(0.46f, 2.9f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    141
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, honorLabel))
        {
            honorLabel.tweenTo(0.2f, 3.57f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    25
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, coinBar))
        {
            coinBar.tweenTo(0.46f, 2.17f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    145
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, coinFill))
        {
            coinFill.tweenTo(0.46f, 2.17f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    141
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, coinLabel))
        {
            coinLabel.tweenTo(0.2f, 2.84f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    0
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, diamondBar))
        {
            diamondBar.tweenTo(0.46f, 2.9f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    145
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, diamondFill))
        {
            diamondFill.tweenTo(0.46f, 2.9f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.width,
                    "value",
                    141
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, diamondLabel))
        {
            diamondLabel.tweenTo(0.2f, 3.57f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.X,
                    "value",
                    0
                })
            });
        }
        if (!RuntimeServices.EqualityOperator(null, messageBar))
        {
            // Slides the message bar to messageBarY (475 or 540) as it fades in; when this tween
            // finishes, its completion action flashCallback starts the dialog fade.
            messageBar.tweenTo(0.29f, 3.57f, new Hash[]
            {
                new Hash(new object[]
                {
                    "target",
                    TargetVar.alpha,
                    "value",
                    1
                }),
                new Hash(new object[]
                {
                    "target",
                    TargetVar.Y,
                    "value",
                    messageBarY
                })
            }, new ActionCallback(flashCallback));
        }
        else
        {
            // Fallback when messageBar is null, so the dialog and welcome text still appear.
            flashCallback();
        }
    }

    /// <summary>
    /// Fades the dialog field to alpha 1; its completion action, dialogCallback, puts the welcome
    /// text up.
    /// </summary>
    public virtual void flashCallback()
    {
        dialog.tweenTo(0.3f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            })
        }, new ActionCallback(dialogCallback));
    }

    /// <summary>
    /// Shows the TXT_FTE_WELCOME string through setContent. The popup is therefore clickable at the
    /// end of the welcome chain, and the next tap runs the stored callback.
    /// </summary>
    public virtual void dialogCallback()
    {
        setContent(Localization.getString("TXT_FTE_WELCOME"));
    }

    /// <summary>
    /// Hides the dialog and adds the reward layout under fte_background. Each of the three groups
    /// gets its entry tweens: diamonds, boost and coins. Every sprite, blur and label starts at
    /// alpha 0 and has a completion action that starts its second step. The diamond label's chain
    /// credits 400 diamonds, the coin label's chain credits 5000 through addIGC, and the boost
    /// label's chain fades the layer out and calls TutorialController.run.
    /// </summary>
    public virtual void showRewardAnimation()
    {
        m_dialog.visible = false;
        UIContainer uIContainer = getView("fte_background") as UIContainer;
        rewardAnimation = UIContainer.createUI(UIContainer.loadFile("UIData/FTERewardAnimation"), true);
        uIContainer.addElement(rewardAnimation);
        refreshPosition();
        // A direct cast, unlike the as casts elsewhere, so a rewardBackground view of another type
        // throws here instead of giving null.
        rewardBackground = (UIColorImage)(rewardAnimation.getChildBy("rewardBackground"));
        rewardBackground.alpha = 0.7f;
        UIContainer uIContainer2 = rewardAnimation.getChildBy("diamondRoot");
        diamondWrap1 = uIContainer2.getChildBy("diamondWrap1");
        diamondWrap2 = uIContainer2.getChildBy("diamondWrap2");
        diamondWrap3 = uIContainer2.getChildBy("diamondWrap3");
        diamondBlurWrap = uIContainer2.getChildBy("diamondBlurWrap");
        diamondRewardLabel = (uIContainer2.getChildBy("diamondLabel") as UILabel);
        diamondWrap1.alpha = 0f;
        // Each diamond wraps fades in and drops to its own Y: 40, 147 and 120. The second
        // arguments are 0, 0.375 and 0.29, and wraps 2 and 3 pass a trailing 12.
        diamondWrap1.tweenTo(0.29f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                40
            })
        }, new ActionCallback(diamond1Callback));
        diamondWrap2.alpha = 0f;
        diamondWrap2.tweenTo(0.58f, 0.375f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                147
            })
        }, new ActionCallback(diamond2Callback), 12);
        diamondWrap3.alpha = 0f;
        diamondWrap3.tweenTo(0.5f, 0.29f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                120
            })
        }, new ActionCallback(diamond3Callback), 12);
        diamondBlurWrap.alpha = 0f;
        // The blur pulse runs in three steps: this tween reaches scale 1.675, diamondBlurCallback1
        // takes it to 1.975, and diamondBlurCallback2 fades it out while growing to 2.5.
        diamondBlurWrap.tweenTo(0.375f, 1.875f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                1.675f
            })
        }, new ActionCallback(diamondBlurCallback1));
        diamondRewardLabel.alpha = 0f;
        // The label rises to Y 185; its completion action starts diamondRewardLabelCallback, which
        // fades it out and then calls addDiamond.
        diamondRewardLabel.tweenTo(0.21f, 2.5f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                185
            })
        }, new ActionCallback(diamondRewardLabelCallback));
        UIContainer uIContainer3 = rewardAnimation.getChildBy("boostRoot");
        boostWrap1 = uIContainer3.getChildBy("boostWrap1");
        boostWrap2 = uIContainer3.getChildBy("boostWrap2");
        boostWrap3 = uIContainer3.getChildBy("boostWrap3");
        boostBlurWrap = uIContainer3.getChildBy("boostBlurWrap");
        boostRewardLabel = (uIContainer3.getChildBy("boostLabel") as UILabel);
        boostWrap1.alpha = 0f;
        boostWrap1.tweenTo(0.29f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                115
            })
        }, new ActionCallback(boost1Callback));
        // Boost wraps 2 and 3 share Y 95 and sit at X 75 and 167 either side of wrap 1, which
        // moves to X 115 only.
        boostWrap2.alpha = 0f;
        boostWrap2.tweenTo(0.21f, 0.29f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                75
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                95
            })
        }, new ActionCallback(boost2Callback));
        boostWrap3.alpha = 0f;
        boostWrap3.tweenTo(0.21f, 0.29f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                167
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                95
            })
        }, new ActionCallback(boost3Callback));
        boostBlurWrap.alpha = 0f;
        // Boost blur pulse: scale 1.45, then 1.65 in boostBlurCallback1, then fade out at scale 2
        // in boostBlurCallback2.
        boostBlurWrap.tweenTo(0.375f, 2.75f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                1.45f
            })
        }, new ActionCallback(boostBlurCallback1));
        boostRewardLabel.alpha = 0f;
        // The boost label rises to Y 290; its fade-out in boostRewardCallback leads to
        // hideAnimation.
        boostRewardLabel.tweenTo(0.25f, 3.33f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                290
            })
        }, new ActionCallback(boostRewardCallback));
        UIContainer uIContainer4 = rewardAnimation.getChildBy("coinRoot");
        coinWrap1 = uIContainer4.getChildBy("coinWrap1");
        coinWrap2 = uIContainer4.getChildBy("coinWrap2");
        coinWrap3 = uIContainer4.getChildBy("coinWrap3");
        coinWrap4 = uIContainer4.getChildBy("coinWrap4");
        coinWrap5 = uIContainer4.getChildBy("coinWrap5");
        coinBlurWrap = uIContainer4.getChildBy("coinBlurWrap");
        coinRewardLabel = (uIContainer4.getChildBy("coinLabel") as UILabel);
        coinWrap1.alpha = 0f;
        // The coin wraps use second arguments 0, 0.08, 0.17, 0.25 and 0.29 and Y targets 85, 105,
        // 60, 80 and 50, all with a trailing 9.
        coinWrap1.tweenTo(0.25f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                85
            })
        }, new ActionCallback(coin1Callback), 9);
        coinWrap2.alpha = 0f;
        coinWrap2.tweenTo(0.29f, 0.08f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                105
            })
        }, new ActionCallback(coin2Callback), 9);
        coinWrap3.alpha = 0f;
        coinWrap3.tweenTo(0.33f, 0.17f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                60
            })
        }, new ActionCallback(coin3Callback), 9);
        coinWrap4.alpha = 0f;
        coinWrap4.tweenTo(0.33f, 0.25f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                80
            })
        }, new ActionCallback(coin4Callback), 9);
        coinWrap5.alpha = 0f;
        coinWrap5.tweenTo(0.375f, 0.29f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                50
            })
        }, new ActionCallback(coin5Callback), 9);
        coinBlurWrap.alpha = 0f;
        // Coin blur pulse: scale 1.426, then 1.6 in coinBlurCallback1, then fade out at scale 2 in
        // coinBlurCallback2.
        coinBlurWrap.tweenTo(0.46f, 1f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                1.426f
            })
        }, new ActionCallback(coinBlurCallback1));
        coinRewardLabel.alpha = 0f;
        // The coin label rises to Y 170; its fade-out in coinRewardCallback ends in addCoins.
        coinRewardLabel.tweenTo(0.25f, 1.79f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                1
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                170
            })
        }, new ActionCallback(coinRewardCallback));
    }

    /// <summary>
    /// Second step for diamond sprite 1: it shrinks to scale 0.1 and fades to 0 while moving to X
    /// 270, Y -90. Sprites 2 and 3 head to (340, -40) and (325, -50).
    /// </summary>
    private void diamond1Callback()
    {
        diamondWrap1.tweenTo(0.29f, 3.625f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                270
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -90
            })
        });
    }

    /// <summary>
    /// Second step for sprite 2, with leading arguments 0.21 and 3.04.
    /// </summary>
    private void diamond2Callback()
    {
        diamondWrap2.tweenTo(0.21f, 3.04f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                340
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -40
            })
        });
    }

    /// <summary>
    /// Second step for sprite 3, with leading arguments 0.25 and 3.16.
    /// </summary>
    private void diamond3Callback()
    {
        diamondWrap3.tweenTo(0.25f, 3.16f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                325
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -50
            })
        });
    }

    /// <summary>
    /// Middle step of the diamond blur pulse: from 1.675 to 1.975, then it hands on to the final
    /// fade.
    /// </summary>
    private void diamondBlurCallback1()
    {
        diamondBlurWrap.tweenTo(0.17f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                1.975f
            })
        }, new ActionCallback(diamondBlurCallback2));
    }

    /// <summary>
    /// Final step of the diamond blur: alpha 0 and scale 2.5, with no further callback.
    /// </summary>
    private void diamondBlurCallback2()
    {
        diamondBlurWrap.tweenTo(0.29f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                2.5f
            })
        }, 10);
    }

    /// <summary>
    /// Fades the diamond label out while it drops from Y 185 to 175, then credits the diamonds
    /// through addDiamond.
    /// </summary>
    private void diamondRewardLabelCallback()
    {
        diamondRewardLabel.tweenTo(0.29f, 1.08f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                175
            })
        }, new ActionCallback(addDiamond));
    }

    /// <summary>
    /// Credits 400 diamonds to the user's wallet. It runs once per showRewardAnimation call, so
    /// calling that method twice credits twice.
    /// </summary>
    private void addDiamond()
    {
        ((User)m_game.user).wallet.addDiamond(400);
    }

    /// <summary>
    /// All three boost sprites converge on X 280, Y 285 while shrinking to 0.1 and fading. Sprite 1
    /// uses 4.125 as its second argument, sprite 2 uses 3.96 and sprite 3 uses 4.
    /// </summary>
    private void boost1Callback()
    {
        boostWrap1.tweenTo(0.21f, 4.125f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                280
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                285
            })
        });
    }

    private void boost2Callback()
    {
        boostWrap2.tweenTo(0.17f, 3.96f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                280
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                285
            })
        });
    }

    private void boost3Callback()
    {
        boostWrap3.tweenTo(0.13f, 4f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                280
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                285
            })
        });
    }

    /// <summary>
    /// Middle step of the boost blur pulse, from 1.45 to 1.65.
    /// </summary>
    private void boostBlurCallback1()
    {
        boostBlurWrap.tweenTo(0.17f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                1.65f
            })
        }, new ActionCallback(boostBlurCallback2));
    }

    /// <summary>
    /// Final step of the boost blur: alpha 0 and scale 2, with no further callback.
    /// </summary>
    private void boostBlurCallback2()
    {
        boostBlurWrap.tweenTo(0.29f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                2
            })
        }, 10);
    }

    /// <summary>
    /// Fades the boost label out from Y 290 to 280; its completion action is hideAnimation, which
    /// ends the reward sequence.
    /// </summary>
    private void boostRewardCallback()
    {
        boostRewardLabel.tweenTo(0.21f, 0.83f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                280
            })
        }, new ActionCallback(hideAnimation));
    }

    /// <summary>
    /// All five coin sprites fly to X 760, Y -260, shrinking to 0.1 and fading. Their second
    /// arguments drop from 4.04 for coin 1 to 3.54 for coin 5.
    /// </summary>
    private void coin1Callback()
    {
        coinWrap1.tweenTo(0.21f, 4.04f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                760
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -260
            })
        });
    }

    private void coin2Callback()
    {
        coinWrap2.tweenTo(0.21f, 3.92f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                760
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -260
            })
        });
    }

    private void coin3Callback()
    {
        coinWrap3.tweenTo(0.25f, 3.75f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                760
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -260
            })
        });
    }

    private void coin4Callback()
    {
        coinWrap4.tweenTo(0.25f, 3.67f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                760
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -260
            })
        });
    }

    private void coin5Callback()
    {
        coinWrap5.tweenTo(0.29f, 3.54f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                0.1f
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.X,
                "value",
                760
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                -260
            })
        });
    }

    /// <summary>
    /// Middle step of the coin blur pulse, from 1.426 to 1.6.
    /// </summary>
    private void coinBlurCallback1()
    {
        coinBlurWrap.tweenTo(0.17f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                1.6f
            })
        }, new ActionCallback(coinBlurCallback2));
    }

    /// <summary>
    /// Final step of the coin blur: alpha 0 and scale 2 over 0.42, with no further callback.
    /// </summary>
    private void coinBlurCallback2()
    {
        coinBlurWrap.tweenTo(0.42f, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.scale,
                "value",
                2
            })
        }, 10);
    }

    /// <summary>
    /// Fades the coin label out from Y 170 to 160, then credits the coins through addCoins.
    /// </summary>
    private void coinRewardCallback()
    {
        coinRewardLabel.tweenTo(0.33f, 2.125f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            }),
            new Hash(new object[]
            {
                "target",
                TargetVar.Y,
                "value",
                160
            })
        }, new ActionCallback(addCoins));
    }

    /// <summary>
    /// Adds 5000 through addIGC, then calls sumIGC in that order. Like addDiamond, it credits once
    /// per showRewardAnimation call.
    /// </summary>
    private void addCoins()
    {
        ((User)m_game.user).wallet.addIGC(5000);
        ((User)m_game.user).wallet.sumIGC();
    }

    /// <summary>
    /// Fades the whole reward layer, background included, to alpha 0; its completion action is
    /// hideCallback.
    /// </summary>
    private void hideAnimation()
    {
        rewardAnimation.tweenTo(1, 0f, new Hash[]
        {
            new Hash(new object[]
            {
                "target",
                TargetVar.alpha,
                "value",
                0
            })
        }, new ActionCallback(hideCallback));
    }

    /// <summary>
    /// Hides the reward layer and starts TutorialController.run. This is reached only through the
    /// boost label chain, not through the diamond or coin chains.
    /// </summary>
    private void hideCallback()
    {
        rewardAnimation.visible = false;
        TutorialController.run();
    }

    /// <summary>
    /// Fades fte_background to alpha 0 rather than removing the welcome container, and skips the
    /// step when the lookup gives null.
    /// </summary>
    public virtual void cleanUpWelcomeScene()
    {
        UIContainer uIContainer = getView("fte_background") as UIContainer;
        if (!RuntimeServices.EqualityOperator(null, uIContainer))
        {
            uIContainer.alpha = 0f;
        }
    }

    /// <summary>
    /// Calls base.dispose first, then drops the references listed here. setContent, the reveal
    /// branch of onClickScreen and flashCallback all dereference fields cleared here, so none of
    /// them may run on a disposed popup.
    /// </summary>
    public override void dispose()
    {
        base.dispose();
        dialog = null;
        welcomeScene = null;
        playerContainer = null;
        playerContainer2 = null;
        playerBlurContainer = null;
        playerBlurContainer2 = null;
        levelIcon = null;
        levelBar = null;
        energyIcon = null;
        energyBar = null;
        energyFill = null;
        fansIcon = null;
        fansBar = null;
        fansFill = null;
        coinIcon = null;
        coinBar = null;
        coinFill = null;
        honorIcon = null;
        honorBar = null;
        honorFill = null;
        diamondIcon = null;
        diamondBar = null;
        diamondFill = null;
        secretaryIcon = null;
        mailIcon = null;
        teamIcon = null;
        gameIcon = null;
        clubIcon = null;
        shopIcon = null;
        benefitsIcon = null;
        rankIcon = null;
        messageBar = null;
        m_clickCallBack = null;
        m_richTag = null;
        m_tutorialLabel = null;
        m_clickContinueLabel = null;
        m_bgButton = null;
        m_bgImage = null;
        m_game = null;
    }

    /// <summary>
    /// Exposes m_isShow. setContent writes it from p_show, and callers may read or override it
    /// directly.
    /// </summary>
    public virtual bool showText
    {
        get
        {
            return m_isShow;
        }
        set
        {
            m_isShow = value;
        }
    }

    /// <summary>
    /// Exposes m_screenClickable. Setting it false sends taps to the reveal branch; setting it true
    /// makes the next tap hide the popup and call the stored callback.
    /// </summary>
    public virtual bool screenClickable
    {
        get
        {
            return m_screenClickable;
        }
        set
        {
            m_screenClickable = value;
        }
    }
}
