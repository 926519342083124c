/*
 * Builds the game's root UI as a set of child containers that it adds to itself: an under layer
 * holding a moving background, a current ("middle") layer for screens, an over layer for bars and
 * gestures, plus a speak bar, a cover and an error layer. Each private install method creates its
 * piece only while the field is null, so the public scene entry points first call disposeCurrentUI
 * to drop everything and then rebuild what that scene needs. Because addElement appends, the order
 * of install calls sets the order of children. Screens come from UIScreenFactory by integer id and
 * are shifted right by s_fixedX/s_screenXFactor. update watches device orientation and triggers a
 * global resize when it changes.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Collections.Generic;
using Object=UnityEngine.Object;

[System.Serializable]
public class UILayer : UIContainer
{
	/// <summary>
	/// Last seen device orientation as an int. It starts at 0, so the first update with any other
	/// orientation value triggers a resize.
	/// </summary>
	private int m_orientation = 0;
	// refer
	private GameMain m_game;
	private UIContainer m_underLayer = null;
	private UIContainer m_currentLayer = null;
	private UIContainer m_overLayer = null;
    private UIContainer m_errorLayer = null;
	/// <summary>
	/// addErrorPopup records popups here as well as putting them in the current layer;
	/// removeErrorPopup takes them off this list.
	/// </summary>
	private UnityScript.Lang.Array m_errorPopups = new UnityScript.Lang.Array();
    private MovingBackground m_background = null;
    private CoverLayer m_cover = null;
    private SpeakBar m_speakBar = null;

	private bool m_withWish = false;
	private UIImage m_checkBoxYes = null;
    /// <summary>
    /// Only stores the game reference. No layer exists until an install method runs, so
    /// currentLayer and the other fields stay null until then.
    /// </summary>
    public UILayer(GameMain p_game)
            : base(true) // strict on
    {
        name = "uilayer";
        m_game = p_game;
        m_errorPopups = new UnityScript.Lang.Array();
        name = "uilayer";
    }
    // -- install ---------------------------
	private void installUnderLayer()
	{
		// Guarded by the null check, so repeated installs keep the existing layer until
		// disposeCurrentUI clears the field.
		if(RuntimeServices.EqualityOperator(null, m_underLayer))
		{
			m_underLayer = new UIContainer(true);
			
            // The background goes into the under layer before init. Its own field lets
            // disposeCurrentUI reach it directly.
            m_background = new MovingBackground(true);
            m_underLayer.addElement(m_background);
			
			m_underLayer.init();
			this.addElement(m_underLayer);
			m_underLayer.name = "underLayer"; //overwrite its name 
		}
    }
	private void installCurrentLayer()
	{
		if(RuntimeServices.EqualityOperator(null, m_currentLayer))
		{
			m_currentLayer = new UIContainer(true);
			m_currentLayer.init();
			this.addElement(m_currentLayer);
			m_currentLayer.name = "middle layer"; //overwrite its name ~
		}
    }
	private void installCoverLayer()
	{
		if(RuntimeServices.EqualityOperator(null, m_cover))
		{
			m_cover = new CoverLayer(true, UIElement.s_fixedX);
			this.addElement(m_cover);
		}
	}
	/// <summary>
	/// Runs only when no speak bar exists. The old cover is disposed and then reinstalled after the
	/// speak bar, so the cover again ends up as the later child.
	/// </summary>
	public virtual void addSpeakBar()
	{
		if(RuntimeServices.EqualityOperator(m_speakBar, null))
		{
			if(!RuntimeServices.EqualityOperator(m_cover, null))
			{
				m_cover.dispose();
				m_cover = null;
			}

			installSpeakBar(true);
			installCoverLayer();
		}
	}
	public virtual SpeakBar getSpeakBar()
	{
		return m_speakBar;
	}

	/// <summary>
	/// The speak bar gets the same horizontal offset as screens. For example, with s_fixedX 40 and
	/// s_screenXFactor 2, x grows by 20.
	/// </summary>
	private void installSpeakBar(bool p_frist)
	{
		if(RuntimeServices.EqualityOperator(m_speakBar, null))
		{
			m_speakBar = new SpeakBar(m_game, p_frist);
			m_speakBar.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
			addElement(m_speakBar);
		}
	}
	private void installOverLayer()
	{
		if(RuntimeServices.EqualityOperator(null, m_overLayer))
		{
			m_overLayer = new UIContainer(true);
			m_overLayer.init();
			this.addElement(m_overLayer);
			m_overLayer.name = "over layer"; //overwrite its name ~
		}
    }
    private void installErrorLayer()
    {
        if (RuntimeServices.EqualityOperator(null, m_errorLayer))
		{
			m_errorLayer = new UIContainer(true);
			m_errorLayer.init();
			this.addElement(m_errorLayer);
		}
    }
    // -- hub -------------------------------------
	public virtual void installLoadingUI()
	{
		// The loading scene needs only the current layer (screen 1) plus a cover; no under or over
		// layer is created.
		this.disposeCurrentUI();

        // install layers
		installCurrentLayer();
		showScreen(1); // loading UI
		installCoverLayer();
	}

	public virtual void installLandingUI()
	{
		this.disposeCurrentUI();

		// install layers
		installUnderLayer();
		installCurrentLayer();
		installOverLayer();
		// FTE1 { //
		if(m_game.user.isFirstLogin() && !((User)m_game.user).createTeamWhenFirstLogin)
			showScreen(3); // UIScreenFactory.NEW_PLAYER_UI
		else
		{
			StadiumScreen stadium = new StadiumScreen(m_game); //landing scene
			
			// FTE2
			stadium.showMessageNotice();
			stadium.showAssistantNotice();
			stadium.shakeRewardBtn();
			stadium.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
			m_currentLayer.addElement(stadium);

			installSpeakBar(true);
		}
		installCoverLayer();
		// } FTE1 //
	}
	/// <summary>
	/// Flips m_withWish and mirrors the new value onto the checkbox image's visibility.
	/// </summary>
	private void skipFTE( UIButton p_button)
	{
		if(m_withWish)
		{
			m_withWish = false;
			m_checkBoxYes.visible = m_withWish;
		}
		else 
		{
			m_withWish = true;
			m_checkBoxYes.visible = m_withWish;
		}
	}
	public virtual void installNavibar()
	{
		bool flag = false;
		// m_overLayer must already be installed here. The scan only decides whether a child named
		// "navigationBarBottom" exists before adding one.
		for(int i=0; i<m_overLayer.numChildren; i++)
		{
			if(m_overLayer.getChildAt(i).name == "navigationBarBottom")
				flag = true;
		}

		if(!flag)
		{
			NavigationBarBottom navigationBar = new NavigationBarBottom(m_game);
			navigationBar.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
			m_overLayer.addElement(navigationBar);
		}
    }
    public virtual void installCreateTeamUI()
    {
        this.disposeCurrentUI();

        // install layers
        this.installUnderLayer();
        this.installCurrentLayer();
        this.installOverLayer();
        this.installCoverLayer();
        showScreen(3); // UIScreenFactory.NEW_PLAYER_UI

    }
	/// <summary>
	/// Tweens the under layer's alpha toward 0 over 0.25 seconds. This path installs no cover
	/// layer.
	/// </summary>
	public virtual void fadeInMatchUI()
	{
		this.disposeCurrentUI();

		// install layers
		installUnderLayer();
		installCurrentLayer();
		installOverLayer();
		installSpeakBar(false);

		// fade in slowly
		float time = 0.25f;
		float startAlpha = 0;
		m_underLayer.tweenTo(time, 0, alphaTween(startAlpha), null, 0);
	}
	// --
	public virtual void fadeOutMatchUI()
	{
		disposeCurrentUI();

		installUnderLayer();
		installCurrentLayer();
		installOverLayer();

		float time = .25f;

		// The under layer starts fully transparent and tweens to alpha 1 over 0.25 seconds, while
		// the speak bar and cover are installed right away.
		m_underLayer.alpha = 0;
		m_underLayer.tweenTo(time, 0, alphaTween(1), null, 0);
		installSpeakBar(false);
		installCoverLayer();
	}
    /// <summary>
    /// Every field is null-checked and then set to null, so this can be called with nothing
    /// installed and leaves every install method ready to rebuild.
    /// </summary>
    public virtual void disposeCurrentUI()
    {
        if (m_background != null)
        {
            m_background.dispose();
            m_background = null;
        }
        if (m_cover != null)
        {
            m_cover.dispose();
            m_cover = null;
        }
        if (m_speakBar != null)
        {
            m_speakBar.dispose();
            m_speakBar = null;
        }
        if (null != m_underLayer)
        {
            m_underLayer.dispose();
            m_underLayer = null;
        }
        if (null != m_currentLayer)
        {
            m_currentLayer.dispose();
            m_currentLayer = null;
        }
        if (null != m_overLayer)
        {
            m_overLayer.dispose();
            m_overLayer = null;
        }
		if (null != m_errorLayer)
        {
            m_errorLayer.dispose();
            m_errorLayer = null;
        }
        if (UIElement.count() > 1)
        {
        }
    }
    public virtual void wipeCurrent()
    {
        // Walks from the last index down, so the loop stays valid if disposing a child removes it
        // from the layer. The current layer must exist.
        for (int i = m_currentLayer.numChildren - 1; i >= 0; --i)
            m_currentLayer.getChildAt(i).dispose();
    }
    public virtual void wipeOver()
    {
        for (int i = m_overLayer.numChildren - 1; i >= 0; --i)
            m_overLayer.getChildAt(i).dispose();
    }
	// to control how the UI shows on current scene and is compatible to chat window
	public virtual object hideUpper
	{
		// Any value RuntimeServices.ToBool treats as true hides the over layer. The setter is
		// ignored while the layer is not installed.
		set
		{
			if(null != m_overLayer)
				m_overLayer.visible = ! RuntimeServices.ToBool(value);
		}
	}
	public virtual object hideCurrent
	{
		set
		{
			if(null != m_currentLayer)
				m_currentLayer.visible = ! RuntimeServices.ToBool(value);
		}
	}
	/// <summary>
	/// Completion callback of fadeOut. It clears the current layer and leaves alpha at 0 until
	/// fadeIn or resetAlpha raises it again.
	/// </summary>
	private void hideAndWipe()
	{
		this.wipeCurrent();
		m_currentLayer.alpha = 0;
	}
	/// <summary>
	/// Builds the one-element property list that tweenTo takes: a Hash naming the alpha target and
	/// its end value.
	/// </summary>
	private static UnityScript.Lang.Array alphaTween(float p_value)
	{
		Hash target = new Hash();
		target.Add("target", TargetVar.alpha);
		target.Add("value", p_value);
		return new UnityScript.Lang.Array(new object[] { target });
	}
    public virtual UIContainer showScreen(int p_class)
    {
		int type = p_class;
        UIContainer window = UIScreenFactory.getScreen(type, m_game);
		
		// The new window copies the current layer's alpha, so a screen opened mid-fade matches the
		// layer. The current layer must be installed.
		window.setChildAlpha(m_currentLayer.alpha);
		window.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
		m_currentLayer.addElement(window);
        return window;
    }

    public virtual UIContainer showScreenOver(int p_class)
    {
		int type = p_class;
		// Unlike showScreen, this installs its layer on demand and does not copy alpha.
		if(RuntimeServices.EqualityOperator(null, m_overLayer))
			this.installOverLayer();
        UIContainer window = UIScreenFactory.getScreen(type, m_game);
		window.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
		m_overLayer.addElement(window);
        return window;
    }
	//-- show ui -----------------------
	public virtual void showTrainingUI()
	{
		m_currentLayer.addElement(new ActionTagLayer(m_game));
        // Circle tags and training balls are added only for single training. init runs after all
        // elements are added.
        if (m_game.getMatch().isSingleTraining())
        {
            m_currentLayer.addElement(new CircleTagLayer(m_game));
			m_currentLayer.addElement(new TrainingBalls(m_game));
        }
        m_currentLayer.addElement(new BoostButton(m_game));
		m_currentLayer.addElement(new MatchOption(m_game));
        m_currentLayer.init();
	}
    public virtual void showMatchUI()
    {
		m_overLayer.addElement(new GestureLayer(m_game));
        m_currentLayer.addElement(new MatchHeader(m_game));
		m_currentLayer.addElement(new MatchOption(m_game));
        m_currentLayer.addElement(new ActionTagLayer(m_game));
		m_currentLayer.addElement(new MatchFooter(m_game));
		BoostButton boostBtn = new BoostButton(m_game);
		// The boost button is shifted by twice the usual fixed offset.
		boostBtn.x += 2*UIElement.s_fixedX/UIElement.s_screenXFactor;
        m_currentLayer.addElement (boostBtn);
        m_currentLayer.init();
	}
	public virtual void slideOutBoostAndMatchFooter()
	{
    	if( RuntimeServices.EqualityOperator(null, m_currentLayer ) )
            return;
        // Children are matched by name, and the cast assumes a child with that name is of the
        // matching HUD type.
        for (int i = 0; i < m_currentLayer.numChildren; ++i)
        {
            UIContainer c = m_currentLayer.getChildAt(i);
			if(c.name == "matchFoot")
				(c as MatchFooter).unhide();
			if(c.name == "boostButtonRoot")
				(c as BoostButton).unhide();
        }
	}
	public virtual void slideInBoostAndMatchFooter()
	{
    	if( RuntimeServices.EqualityOperator(null, m_currentLayer ) )
            return;
        for (int i = 0; i < m_currentLayer.numChildren; ++i)
        {
            UIContainer c = m_currentLayer.getChildAt(i);
			if(c.name == "matchFoot")
				(c as MatchFooter).hide();
			if(c.name == "boostButtonRoot")
				(c as BoostButton).hide();
        }
	}
	public virtual void showMatchHalfTimeWindow()
	{
		this.showScreen(15);
	}
	public virtual void showMatchEndWindow()
	{
		this.showScreen(17);
	}
	public virtual void showMatchOptionWindow()
	{
		// Opens screen 19 only when no current-layer child is already named "MatchOptionWindow",
		// which prevents a duplicate window.
		if(RuntimeServices.EqualityOperator(null, this.findScreenByName("MatchOptionWindow")))
			this.showScreen(19);
	}
	public virtual ErrorPopup addErrorPopup(string p_title, string p_message)
    {
		ErrorPopup popup = new ErrorPopup(m_game, p_title, p_message);
		// The popup is placed in the current layer, not in errorLayer.
		m_currentLayer.addElement(popup);
		m_errorPopups.push(popup);
		return popup;
    }
	public virtual void removeErrorPopup(ErrorPopup p_popup)
	{
		m_errorPopups.Remove(p_popup);
	}
    // -- search --------------------------
	public virtual UIContainer findScreenByName(string p_name)
	{
		if(RuntimeServices.EqualityOperator(null, m_currentLayer))
			return null;
		int count = m_currentLayer.numChildren;;
		for(int i=0; i<count; i++)
		{
			UIContainer container = m_currentLayer.getChildAt(i) as UIContainer;
			if(container.name == p_name)
				return container;
		}
		return null;
	}
	public virtual UIContainer findOverScreenByName(string p_name)
	{
		if(RuntimeServices.EqualityOperator(null, m_overLayer))
			return null;
		int count = m_overLayer.numChildren;;
		for(int i=0; i<count; i++)
		{
			UIContainer container = m_overLayer.getChildAt(i) as UIContainer;
			if(container.name == p_name)
				return container;
		}
		return null;
	}

    // -- properties -------------------------
    public virtual UIContainer currentLayer
    {
        get
		{
			return m_currentLayer;
		}
    }
	public virtual UIContainer overLayer
    {
        get
		{
			// The over layer is created lazily on first access, so this getter never returns null.
			if(RuntimeServices.EqualityOperator(m_overLayer, null))
				this.installOverLayer();
			return m_overLayer;
		}
    }
    public virtual UIContainer errorLayer
    {
        get
        {
            if (RuntimeServices.EqualityOperator(m_errorLayer, null))
                this.installErrorLayer();
            return m_errorLayer;
        }
    }
	/// <summary>
	/// Returns the same container as currentLayer.
	/// </summary>
	public virtual UIContainer DEBUGLAYER
    {
        get
		{
			return m_currentLayer;
		}
    }
    public override void update()
    {
		base.update ();
		// Compares the cached int against the live device orientation each frame and calls
		// UIElement.handleResize once per change.
		if(m_orientation != (int)Input.deviceOrientation)
		{
			m_orientation = (int)Input.deviceOrientation;
			UIElement.handleResize();
		}
    }
	public virtual NavigationBarBottom getNavBar2()
    {
		// Returns null without an over layer. Otherwise it keeps the last child named
		// "navigationBarBottom", or creates, offsets and adds a new one when none is found.
		NavigationBarBottom navi = null;
		if (RuntimeServices.EqualityOperator(null, m_overLayer))
			return navi;
		
		for (int i = 0; i < m_overLayer.numChildren; i++)
		{
			UIContainer screen = m_overLayer.getChildAt(i);
			if (screen.name == "navigationBarBottom")
				navi = screen as NavigationBarBottom;
		}
		if (RuntimeServices.EqualityOperator(navi, null))
		{
			navi = new NavigationBarBottom(m_game);
			navi.x += UIElement.s_fixedX/UIElement.s_screenXFactor;
			m_overLayer.addElement(navi);
		}
		return navi;
    }
    public virtual void fadeOut()
    {
        float time = 0.25f;
        if (null != m_currentLayer)
        {
            m_currentLayer.alpha = 1;
            // Forces alpha to 1 first so the tween always runs from fully opaque to 0. hideAndWipe
            // runs when the tween completes.
            m_currentLayer.tweenTo(time, 0, alphaTween(0), new TweenCallback(hideAndWipe), 0);
        }
    }
    public virtual void fadeIn()
    {
        float time = 0.25f;
        if (null != m_currentLayer)
        {
            m_currentLayer.alpha = 0;
            m_currentLayer.tweenTo(time, 0, alphaTween(1), null, 0);
        }
    }
    public virtual void resetAlpha()
    {
        m_currentLayer.alpha = 1;
    }
	public virtual void hideMatchUI()
	{
		// Names that are missing, or that don't resolve to a MatchHUD, are skipped.
		string[] names = new string[] {"matchHead", "matchFoot", "matchOption", "boostButtonRoot", "actionTagLayer"};
		for(int i=0; i<names.Length; ++i)
		{
			MatchHUD hud = this.findScreenByName(names[i]) as MatchHUD;
			if(RuntimeServices.EqualityOperator(null, hud))
				continue;
			hud.hide();
		}
	}
	public virtual void unhideMatchUI()
	{
		string[] names = new string[] {"matchHead", "matchFoot", "matchOption", "boostButtonRoot", "actionTagLayer"};
		for(int i=0; i<names.Length; ++i)
		{
			MatchHUD hud = this.findScreenByName(names[i]) as MatchHUD;
			if((names[i]) == "matchFoot" || (names[i]) == "boostButtonRoot")
			{
				// The footer and boost button are shown again only when the match is not under
				// isPControl. The other HUD parts are always unhidden.
				if(!RuntimeServices.EqualityOperator(null, hud) && !m_game.getMatch().isPControl)
					hud.unhide();
			}
			else
			{
				if(!RuntimeServices.EqualityOperator(null, hud))
					hud.unhide();
			}
		}
	}

	/// <summary>
	/// Adapts a System.Action to the ICallable that tweenTo expects. It ignores the arguments and
	/// returns null.
	/// </summary>
	private class TweenCallback : ICallable
	{
		private System.Action m_action;
		public TweenCallback(System.Action p_action)
		{
			m_action = p_action;
		}
		public object Call(object[] p_args)
		{
			m_action();
			return null;
		}
	}
}
