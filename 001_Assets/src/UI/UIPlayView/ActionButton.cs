/*
 * Draws one on-field action button and handles its mouse input; ActionTagLayer keeps a single
 * instance and calls it once per visible Button. The parameterless render and update overrides are
 * empty, so the button only draws or reacts through the overloads that take a Button. Both
 * overloads build the same hit rect: the caller's screen location, moved up by 135 * YFactor,
 * sized to this element. Mouse-down records the pressed Button in the shared static s_currButton.
 * Mouse-up commits only for that same Button: it rolls success, fills the team's ActiveChoice and
 * hands the match to ResultResolver.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class ActionButton : UIImage
{
	/// <summary>
	/// Static, so it is shared by every ActionButton: it holds the Button that took the last
	/// mouse-down inside its rect, and it is cleared when that press completes.
	/// </summary>
	[System.NonSerialized]
	public static Button s_currButton;

	[System.NonSerialized]
	public static Button s_prevButton;

	private bool m_down = false;

	private bool m_mouseUp = false;

	private Vector2 m_locationVector;

	/// <summary>
	/// Reused scale vector; the 0.85 start value is overwritten by getScale before each use.
	/// </summary>
	private Vector2 m_scaleVector;

	/// <summary>
	/// Rect is a struct, so each overload edits a copy and this field stays at its default.
	/// </summary>
	private Rect m_cacheRect;

	private UILabel m_percentLabel;

	private UIImage m_actionImage;

	public ActionButton() : base()
	{
		m_locationVector = Vector2.zero;
		m_scaleVector = new Vector2(0.85f,0.85f);
		// The layout must be parsed before _setup, because _setup looks up the child views it
		// creates.
		parseFile( "UIData/ActionButton" );
		_setup();
	}

	private void _setup()
	{
		m_percentLabel = getView( "percent" ) as UILabel;
		m_actionImage = getView( "actionImage" ) as UIImage;
		m_cacheRect = default( Rect );
	}

	public override void render()
	{
	}

	public override void update()
	{
	}

	public virtual void update( Button p_button, int p_percent, Player p_player, Vector2D p_rect, float p_angle )
	{
		var rect = m_cacheRect;
		rect.x = p_rect.x;
		rect.y = p_rect.y + -135*UIElement.YFactor;
		rect.width = realWidth;
		rect.height = realHeight;

		var current = Event.current;

		Vector2 mousePosition = current.mousePosition;
		// True only for a left-button mouse event whose position lies inside the unrotated hit
		// rect.
		bool flag = rect.Contains( mousePosition ) && current.button == 0 && current.isMouse;
		// Input goes on only if the button is idle and the game accepts input, or if the
		// tutorial's pass or shoot step is active.
		if (!((!p_button.canAnimate && p_player.match.game.canInteract()) || TutorialController.pass || TutorialController.shoot))
		{
			return;
		}

		if (current.type == EventType.MouseDown)
		{
			if (flag)
			{
				p_button.setDown( true );
				s_currButton = p_button;
				// The angle is stored so the layer can keep drawing this button at the same
				// rotation after bullet time ends.
				p_button.angle = p_angle;
			}
		}
		else if (current.type == EventType.MouseUp)
		{
			if (s_currButton == p_button)
			{
				if (flag)
				{
					p_button.pressed = true;
					setActiveChoice( p_player, p_button );
					p_player.match.startInactivityClock();
					s_prevButton = s_currButton;
					s_currButton = null;
				}
			}
			// Any mouse-up clears the down state, so a press that is released outside the rect is
			// cancelled without committing.
			p_button.setDown( false );
		}
	}

	public virtual void render( Button p_button, int p_percent, Player p_player, Vector2D p_rect, float p_angle )
	{
		var rect = m_cacheRect;
		rect.x = p_rect.x;
		rect.y = p_rect.y + -135*UIElement.YFactor;
		rect.width = realWidth;
		rect.height = realHeight;

		string key = null;
		// Colour tier by percent: 71 and above is green, 31 to 70 is yellow, 30 and below is red;
		// each colour has a separate pressed image.
		if (p_percent > 70)
		{
			image = (!p_button.getDown()) ? "InGame/InGame_HUD_Btn_Action_Green_Normal" : "InGame/InGame_HUD_Btn_Action_Green_Down";
			key = "0x6FA14E";
		}
		else if (p_percent > 30)
		{
			image = ((!p_button.getDown()) ? "InGame/InGame_HUD_Btn_Action_Yellow_Normal" : "InGame/InGame_HUD_Btn_Action_Yellow_Down");
			key = "0xE3B43F";
		}
		else
		{
			image = ((!p_button.getDown()) ? "InGame/InGame_HUD_Btn_Action_Red_Normal" : "InGame/InGame_HUD_Btn_Action_Red_Down");
			key = "0xF56E6E";
		}
		m_percentLabel.color = ColorUtility.HexToRGB( key );
		string value = null;
		string text3 = p_button.text;
		if (text3 == Button.BLOCK)
		{
			value = "InGame/InGame_HUD_Action_Text_Block";
		}
		else if (text3 == Button.STEAL)
		{
			value = "InGame/InGame_HUD_Action_Text_Steal";
		}
		else if (text3 == Button.DEFEND)
		{
			value = "InGame/InGame_HUD_Action_Text_Defend";
		}
		else if (text3 == Button.DRIVE)
		{
			value = "InGame/InGame_HUD_Action_Text_Drive";
		}
		else if (text3 == Button.PASS)
		{
			value = "InGame/InGame_HUD_Action_Text_Pass";
		}
		else if (text3 == Button.DUNK)
		{
			value = "InGame/InGame_HUD_Action_Text_Dunk";
		}
		else if (text3 == Button.CLEAR)
		{
			value = "InGame/InGame_HUD_Action_Text_Clear";
		}
		else if (text3 == Button.SHOOT_THREE)
		{
			value = "InGame/InGame_HUD_Action_Text_3PtShot";
		}
		else if (text3 == Button.SHOOT)
		{
			value = "InGame/InGame_HUD_Action_Text_Shoot";
		}
		else if (text3 == Button.LAYUP)
		{
			value = "InGame/InGame_HUD_Action_Text_Layup";
		}
		else if (text3 == Button.HOLD)
		{
			value = "InGame/InGame_HUD_Action_Text_Hold";
		}
		else if (text3 == Button.KICKOUT || text3 == Button.POST || text3 == Button.FAKE_SHOT || text3 == Button.ALLEYOOP || text3 == Button.STEAL || text3 == Button.FAST_BREAK || text3 == Button.GIVE_AND_GO || text3 == Button.PICK)
		{
			value = "InGame/InGame_HUD_Action_Text_Layup";
		}
		m_rect = rect;
		m_actionImage.image = value;
		percent = p_percent;
		m_actionImage.x = 17.5f;
		m_actionImage.y = 10;
		m_percentLabel.x = 0f;
		m_percentLabel.y = 10;
		// Saves GUI.matrix so the scale around the button centre applies only to this draw and is
		// undone after base.render.
		Matrix4x4 matrix = GUI.matrix;
		if (p_button.getDown() || p_button.canAnimate)
		{
			m_locationVector.x = this.rect.x + this.rect.width * 0.5f;
			m_locationVector.y = this.rect.y + this.rect.height * 0.5f;
			float num = p_button.getScale();
			m_scaleVector.x = num;
			m_scaleVector.y = num;
			GUIUtility.ScaleAroundPivot( m_scaleVector, m_locationVector );
		}
		base.render();
		GUI.matrix = matrix;
	}

	public virtual void setActiveChoice( Player p_player, Button p_button )
	{
		// Rolls success from the button's successRate and overwrites the team's single
		// ActiveChoice. forceSuccess is reset to false and forceAction to -1. A pass also makes
		// this player the team's receiver. The resolver is called last, so it sees the fully
		// filled choice.
		ProbabilityCalculator probabilityCalculator = null;
		ActiveChoice activeChoice = null;
		double successValue;
		bool successRoll;

		var flag = false;
		int forceOutcome = -1;

		successValue = p_button.successRate;
		probabilityCalculator = ProbabilityCalculator.instance();
		successRoll = probabilityCalculator.successRoll( "setActiveChoice (" + p_button.text + ")", successValue, 2 );
		if (p_button.text == Button.PASS)
		{
			p_player.team.receiver = p_player;
		}
		var team = p_player.team;
		activeChoice = team.activeChoice;
		activeChoice.name = p_button.text;
		activeChoice.successRate = successValue;
		activeChoice.success = successRoll;
		activeChoice.forceSuccess = flag;
		activeChoice.player = p_player;
		activeChoice.used = false;
		activeChoice.forceAction = forceOutcome;
		activeChoice.isGesture = activeChoice.isGestureAction();
		// During the first-match tutorial, the pass and shoot steps advance the tutorial, and the
		// steal step sends a message to the game.
		if (TutorialController.isStatus(Tutorial.FirstMatch))
		{
			if (TutorialController.pass)
			{
				TutorialController.run();
			}
			else if (TutorialController.shoot)
			{
				TutorialController.run();
			}
			else if (TutorialController.steal)
			{
				p_player.match.game.handleMessage( 0, GameState.IN_MATCH_STATE );
			}
		}
		ResultResolver.instance().resolveButtonAction( p_player.match );
	}

	/// <summary>
	/// Write-only; any value is formatted with ToString and a percent sign is added, so 85 shows as
	/// "85%".
	/// </summary>
	public virtual object percent
	{
		set
		{
			m_percentLabel.text = value.ToString() + "%";
		}
	}
}
