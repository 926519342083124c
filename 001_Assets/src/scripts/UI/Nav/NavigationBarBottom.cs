/*
 * Builds the bottom navigation bar from a layout file chosen by screen aspect, puts a
 * ProfileViewV2 in its profile root, and wires its buttons. Screens set up each button through the
 * set*Button methods. These call setButton, which replaces the button's click handler with a
 * navigation action unless the button is marked selected. Every update forwards to the profile
 * view, moves a three-label stadium message ticker on a server-time interval, and retweens the
 * energy meter when energy changes. slideIn and slideOut tween the profile and bottom roots
 * together, and onScreen only turns true once the slide-in tween finishes.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// all elements associated with the bottom navigation bar
/// </summary>
[Serializable()]
public class NavigationBarBottom : UIContainer
{

    private int m_prevEnergy;
	
	/// <summary>
	/// Highest message number in the ticker; after message 20 the sequence wraps back to 1.
	/// </summary>
	private int m_maxIndex = 20;
	/// <summary>
	/// Static, so the ticker position is shared by every bar instance and carries over when a bar
	/// is rebuilt; 0 means no message has been shown yet.
	/// </summary>
	[NonSerialized()] private static int m_lastItemIndex = 0;
	/// <summary>
	/// Ticker phase: 0 only before the first fill, then cycles 1, 2, 3, 1 to change which label
	/// leaves, which stays in the middle and which comes in.
	/// </summary>
	private int m_iteration;
	/// <summary>
	/// Delay between ticker steps, compared against TimeUtil.SERVERTIME in update.
	/// </summary>
	private long m_messageFrequence = 4000; // in miliseconds
	/// <summary>
	/// Time of the last ticker step; starting at 0 makes the first update step the ticker at once,
	/// as long as server time is already past the interval.
	/// </summary>
	private long m_lastShow;
	
    /// <summary>
    /// False while sliding in; set back to true only by the slide-in tween's completion callback.
    /// </summary>
    private bool m_onScreen = true;

    private UILabel m_energyAmount;
	
	private UIButton m_fansButton;
	private UIButton m_mailButton;
	private UIButton m_teamButton;
	private UIButton m_gameButton;
	private UIButton m_energyButton;
	private UIButton m_benefitsButton;
	private UIButton m_clubButton;
	private UIButton m_rankButton;
	private UIButton m_shopButton;
	private UIButton m_chatButton;
	private UIButton m_assistantButton;
	
	private ProfileViewV2 m_profileView;
	private TickerBar m_ticker;
	
	private Game m_game;
	
	private UIContainer m_profileRoot;
	private UIContainer m_bottomRoot;
	private UIImage m_newMessage;
	private UIImage m_newAssistant;
	
	private UIMeterFill m_energyFill;
    /// <summary>
    /// constructor build all elements
    /// </summary>
    /// <param name="p_game"></param>
    public NavigationBarBottom(Game p_game)
        : base(true)
    {
        m_game = p_game;

		name = "navigationBarBottom";
		// Layouts narrower than 3:2 get the alternate layout. parseFile must run before
		// _setupLocal, because every getView lookup there reads the parsed elements.
		float ratio = UIElement.s_fixedWidth / UIElement.s_fixedHeight;
		if (ratio < 1.5f)
			parseFile("UIData/NavigationBarBottom43");
		else
			parseFile("UIData/NavigationBarBottom");
		
        _setupLocal();
		_addListener();
    }

    /// <summary>
    /// Caches the parsed views and fills in starting values; the fans count is written once here,
    /// and update does not refresh it.
    /// </summary>
    private void _setupLocal()
    {
		m_fansButton = getView("fansButton") as UIButton;
		m_assistantButton = getView("assistantButton") as UIButton;
		m_mailButton = getView("mailButton") as UIButton;
		m_teamButton = getView("teamButton") as UIButton;
		m_gameButton = getView("gameButton") as UIButton;
		m_energyButton = getView("energyButton") as UIButton;
		m_benefitsButton = getView("benefitsButton") as UIButton;
		
		m_clubButton = getView("clubButton") as UIButton;
		m_rankButton = getView("rankButton") as UIButton;
		m_shopButton = getView("shopButton") as UIButton;
		m_chatButton = getView("chatButton") as UIButton;
		
		// The profile view builds its own layout and is attached under the profileRootV2
		// container, which slideIn and slideOut move.
		m_profileView = new ProfileViewV2(m_game);
		m_profileRoot = getView("profileRootV2") as UIContainer;
		m_profileRoot.addElement(m_profileView);

		m_bottomRoot = getView("bottom") as UIContainer;
		
		m_newMessage = getView("newMessage") as UIImage;
		m_newAssistant = getView("newAssistant") as UIImage;
		
		// fans
        (getView("fansCount") as UILabel).text = string.Empty + m_game.user.fans.currFans;
		
        m_energyAmount = getView("energyAmount") as UILabel;

        // energy bar		
		m_energyFill = getView("energyFill") as UIMeterFill;
		m_prevEnergy = (int)((m_game.user.currEnergy*1.0f) / (m_game.user.maxEnergy*1.0f));
		m_energyFill.percent = m_prevEnergy;
    }
	/// <summary>
	/// Only the energy and fans buttons get handlers here; any later setButton or
	/// removeButtonCallbacks call on them wipes these handlers.
	/// </summary>
	private void _addListener()
	{
		m_energyButton.addClickCallback(new ButtonCallable(toEnergy));
		m_fansButton.addClickCallback(new ButtonCallable(toFans));
	}
	
    /// <summary>
    /// Drops the profile view, profile root and game references after the base teardown.
    /// </summary>
    public override void dispose()
    {
        base.dispose();

        m_profileView = null;
		m_profileRoot = null;
		m_game = null;
    }

	/// <summary>
	/// Screen id 0 means no target, so the current screen stays; for any other id the current
	/// screen is wiped before the new one is shown.
	/// </summary>
	private void gotoScreen(int p_screen)
	{
		if (p_screen != 0)
		{
			m_game.getUI().wipeCurrent();	
			m_game.getUI().showScreen(p_screen);
		}	
	}
	
	/// <summary>
	/// Each named setter passes a string screen, so it resolves to the string overload of setButton
	/// and navigates through the game's handleMessage.
	/// </summary>
	public virtual void setFansButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_fansButton);
	}
	
	public virtual void setAssistantButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_assistantButton);
	}
	
	public virtual void setMailButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_mailButton);
	}
	
	public virtual void setTeamButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_teamButton);
	}
	
	public virtual void setGameButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_gameButton);
	}
	
	public virtual void setEnergyButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_energyButton);
	}
	
	public virtual void setBenefitsButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_benefitsButton);
	}
	
	public virtual void setRankButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_rankButton);
	}
	
	public virtual void setClubButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_clubButton);
	}
	
	public virtual void setShopButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_shopButton);
	}

	public virtual void setChatButton(string p_text, bool p_selected, string p_screen, bool p_brightText)
	{
		setButton(p_text, p_selected, p_screen, p_brightText, m_chatButton);
	}

	/// <summary>
	/// Integer overload: wipes existing handlers so repeated calls never stack, then, for an
	/// unselected button, navigates through gotoScreen on click. A selected button is left with no
	/// handler, so tapping the current section does nothing.
	/// </summary>
	public virtual void setButton(string p_text, bool p_selected, int p_screen, bool p_brightText, UIButton p_setButton)
	{
		// remove any current callbacks
		p_setButton.wipeCallbacks();
		
		if (!p_selected) {
			p_setButton.addClickCallback(
		    	new ButtonCallable(delegate(UIButton p_button) {
					gotoScreen(p_screen);
				})
			);
		}
	}
	
	/// <summary>
	/// String overload: same wipe-then-register pattern, but the click sends message type 0 with
	/// the screen string to the game instead of switching screens directly.
	/// </summary>
	public virtual void setButton(string p_text, bool p_selected, string p_screen, bool p_brightText, UIButton p_setButton)
	{
		// remove any current callbacks
		p_setButton.wipeCallbacks();
		
		if (!p_selected) {
			p_setButton.addClickCallback(
		    	new ButtonCallable(delegate(UIButton p_button) {
		            m_game.handleMessage(0, p_screen);
				})
			);
		}
	}
	
    public override void update()
    {
        base.update();

        m_profileView.update();

		// A ticker step fires once server time reaches the last step plus 4000. For example, a
		// last step at 10000 fires at 14000 or later. The new stamp is the current server time,
		// not 14000, so late frames never cause catch-up steps.
		long begin = m_lastShow + m_messageFrequence;
		if ( TimeUtil.SERVERTIME >= begin ) {
            swipeMessage();
			m_lastShow = TimeUtil.SERVERTIME;
		}
		int currEnergy = m_game.user.currEnergy;
		int maxEnergy = m_game.user.maxEnergy;
		// The energy text is rewritten every frame, while the meter is only retweened when the
		// value changes.
		m_energyAmount.text = string.Empty+currEnergy+" / "+maxEnergy;
		
        if (currEnergy != m_prevEnergy)
        {
            // Fraction of maximum energy, e.g. 30 of 120 tweens the fill to 0.25; the float math
            // keeps the division from truncating to 0.
            float percent = (currEnergy*1.0f) / (maxEnergy*1.0f);

            m_prevEnergy = currEnergy;

            m_energyFill.tweenFillTo(percent);
        }
    }
		
    /// <summary>
    /// Moves the ticker one step. The first step fills the labels: messages 1, 2 and 3 on a fresh
    /// start, otherwise the previous and current message so the text carries on. Later steps load
    /// the next message into the label coming in from below, then call swipeUp with the three
    /// labels in rotated roles.
    /// </summary>
    private void swipeMessage() {
		
		UILabel lblItem1 = getView("message1Lbl") as UILabel;
		UILabel lblItem2 = getView("message2Lbl") as UILabel;
		UILabel lblItem3 = getView("message3Lbl") as UILabel;
		// Stopping running tweens first lets swipeUp reposition labels that may still be
		// mid-animation.
		lblItem1.wipeTweens();
		lblItem2.wipeTweens();
		lblItem3.wipeTweens();
		
		if (m_iteration == 0) {
			if (m_lastItemIndex == 0) {
				lblItem1.text = Localization.getString("TXT_STADIUMMESSAGE_1");
				lblItem2.text = Localization.getString("TXT_STADIUMMESSAGE_2");
				lblItem3.text = Localization.getString("TXT_STADIUMMESSAGE_3");
				m_lastItemIndex = 3;
			} else {
				// Wraps backwards: with index 1 the previous message is number 20 (m_maxIndex)
				// rather than 0.
				if (m_lastItemIndex-1 > 0) {
					lblItem1.text = Localization.getString("TXT_STADIUMMESSAGE_"+(m_lastItemIndex-1));
					lblItem2.text = Localization.getString("TXT_STADIUMMESSAGE_"+m_lastItemIndex);
				} else {
					lblItem1.text = Localization.getString("TXT_STADIUMMESSAGE_"+m_maxIndex);
					lblItem2.text = Localization.getString("TXT_STADIUMMESSAGE_"+m_lastItemIndex);
				}
				// Moves past the message now in the middle label, so phase 1 loads the next one
				// into label 3.
				m_lastItemIndex++;
			}
			m_iteration = 1;
			
		} else if (1 == m_iteration ) {
			// Fresh-start example: the index is 3, so label 3 gets message 3 and comes in at y 25.
			// Label 2 moves up to y 7, label 1 slides off to -20, and the index becomes 4.
			lblItem3.text = Localization.getString("TXT_STADIUMMESSAGE_"+m_lastItemIndex);
			swipeUp(lblItem1, lblItem2, lblItem3);
			m_iteration = 2;
			m_lastItemIndex++;
		} else if (2 == m_iteration ) {
			lblItem1.text = Localization.getString("TXT_STADIUMMESSAGE_"+m_lastItemIndex);
			swipeUp(lblItem2, lblItem3, lblItem1);
			m_iteration = 3;
			m_lastItemIndex++;
		} else if (3 == m_iteration ) {
			lblItem2.text = Localization.getString("TXT_STADIUMMESSAGE_"+m_lastItemIndex);
			swipeUp(lblItem3, lblItem1, lblItem2);
			m_iteration = 1;
			m_lastItemIndex++;
		}
		// Index 21 after message 20 wraps to 1, keeping the numbering within 1 to m_maxIndex.
		if (m_lastItemIndex > m_maxIndex)
			m_lastItemIndex = 1;
    }

	/// <summary>
	/// Snaps the three labels to fixed start rows (7, 25, 47) and tweens each one row up over 0.5
	/// seconds. The top one leaves to -20, the middle one becomes the top, and the one below the
	/// visible rows becomes the middle.
	/// </summary>
	private void swipeUp(UIContainer p_out, UIContainer p_middle, UIContainer p_in) 
	{
		// reset
		p_out.y = 7;
		p_middle.y = 25;
		p_in.y = 47;
		
		p_out.tweenTo(0.5f, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", -20 }
			}
		}, null, 2);
		p_middle.tweenTo(0.5f, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", 7 }
			}
		}, null, 2);
		p_in.tweenTo(0.5f, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", 25 }
			}
		}, null, 2);
		
	}
	
	/// <summary>
	/// Places the profile root one simulated screen height above the top and the bottom root one
	/// screen height below its resting place, then tweens both back over one second. onSlideIn is
	/// only hooked to the bottom root's tween.
	/// </summary>
	public virtual void slideIn()
	{
		m_onScreen = false;
		
		// reset
		m_profileRoot.y = UIElement.simulatedScreenHeight * -1;
		m_bottomRoot.y = UIElement.simulatedScreenHeight * 2 - m_bottomRoot.height;
		
		m_profileRoot.tweenTo(1, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", 0 }
			}
		}, null, 2);
		m_bottomRoot.tweenTo(1, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", UIElement.simulatedScreenHeight - m_bottomRoot.height }
			}
		}, new ActionCallback(onSlideIn), 2);
	}
	
	/// <summary>
	/// Tweens both roots to the same off-screen positions slideIn starts from; onScreen stays as it
	/// was until the bottom root's tween calls onSlideOut.
	/// </summary>
	public virtual void slideOut()
	{
		m_profileRoot.tweenTo(1, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", UIElement.simulatedScreenHeight * -1 }
			}
		}, null, 1);
		m_bottomRoot.tweenTo(1, 0, new Hashtable[] {
			new Hashtable() {
				{ "target", TargetVar.Y },
				{ "value", UIElement.simulatedScreenHeight * 2 - m_bottomRoot.height}
			}
		}, new ActionCallback(onSlideOut), 1);
	}
	
	/// <summary>
	/// Opens screen 33 over the current one, cast to the energy purchase popup.
	/// </summary>
	private void toEnergy(UIButton p_button)
	{
		BuyEnergyPopup ep = m_game.getUI().showScreenOver(33) as BuyEnergyPopup;
	}
	
	private void toFans(UIButton p_button)
	{
		m_game.handleMessage(0,GameState.GOTO_FANSINFO);
	}
	
	/// <summary>
	/// Wipes every button's handlers, including those _addListener set on the energy and fans
	/// buttons. Nothing here restores them, so a button needs a set*Button call to respond again.
	/// </summary>
	public virtual void removeButtonCallbacks()
	{
		m_fansButton.wipeCallbacks();
		m_mailButton.wipeCallbacks();
		m_teamButton.wipeCallbacks();
		m_gameButton.wipeCallbacks();
		m_energyButton.wipeCallbacks();
		m_benefitsButton.wipeCallbacks();
		m_clubButton.wipeCallbacks();
		m_rankButton.wipeCallbacks();
		m_shopButton.wipeCallbacks();
		m_chatButton.wipeCallbacks();
		m_assistantButton.wipeCallbacks();
	}
	
	public virtual void removeHomeCallbacks()
	{
	}
	
	/// <summary>
	/// Toggles only the enabled flag; registered click handlers stay attached.
	/// </summary>
	public virtual void disableButtons()
	{
		m_fansButton.enabled = false;
		m_mailButton.enabled = false;
		m_teamButton.enabled = false;
		m_gameButton.enabled = false;
		m_energyButton.enabled = false;
		m_benefitsButton.enabled = false;
		m_clubButton.enabled = false;
		m_rankButton.enabled = false;
		m_shopButton.enabled = false;
		m_chatButton.enabled = false;
		m_assistantButton.enabled = false;
	}
	
	public virtual void enableButtons()
	{
		m_fansButton.enabled = true;
		m_mailButton.enabled = true;
		m_teamButton.enabled = true;
		m_gameButton.enabled = true;
		m_energyButton.enabled = true;
		m_benefitsButton.enabled = true;
		m_clubButton.enabled = true;
		m_rankButton.enabled = true;
		m_shopButton.enabled = true;
		m_chatButton.enabled = true;
		m_assistantButton.enabled = true;
	}
	
	private void onSlideOut()
	{
		m_onScreen = false;
	}
	
	private void onSlideIn()
	{
		m_onScreen = true;
	}
	
	/// <summary>
	/// Shows the new-message badge when any of the message, offense or defense flags is set.
	/// </summary>
	public virtual void showMessageNotice()
	{
		m_newMessage.visible = (PromotionUtil.getNewMessage() || PromotionUtil.getNewOffense() || PromotionUtil.getNewDefense()) ? true : false;
	}
	
	public virtual void showAssistantNotice()
	{
		m_newAssistant.visible = PromotionUtil.getNewAssistant() ? true : false;
	}
	
	/// <summary>
	/// The reward button keeps shaking while the promotion banner has not expired.
	/// </summary>
	public virtual void shakeRewardBtn()
	{
		m_benefitsButton.setAlwayShake(PromotionUtil.getBannerExpired() ? false : true);
	}
	
	public virtual ProfileViewV2 profile
    {
        get { return m_profileView; }
    }
    
    public virtual bool onScreen
    {
        get { return m_onScreen; }
    }
}
