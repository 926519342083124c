/*
 * Places the action buttons of human-team players as tags around each player's screen position and
 * sends the drawing and the clicks to one shared ActionButton. update sets the bullet-time flag
 * and runs updateButtons as an input pass. render runs it as a draw pass, but only in bullet time
 * and only while the match is not under automatic control; when it is, render calls match.skip
 * instead. Each pass records where its tags land in m_buttonLocations, so getSafeRotation can turn
 * later tags away from ones already placed. Gesture-style actions are drawn on the 3D player
 * instead of as tags. The first-match tutorial limits which buttons appear.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using System.Collections.Generic;

[System.Serializable]
public class ActionTagLayer : MatchHUD
{
	public Game m_game;

	public bool m_currentFunction;

	public int m_time;

	/// <summary>
	/// True while the match time bar is below full, or always in single training; it controls
	/// whether tags are drawn and whether idle buttons show.
	/// </summary>
	public bool m_bulletTime;

	public ActionButton m_actionButton;

	/// <summary>
	/// These four styles and the colour textures below are used by drawFadeButton.
	/// </summary>
	public GUIStyle m_percentageStyleOver;

	public GUIStyle m_percentageStyleNormal;

	public GUIStyle m_actionStyleOver;

	public GUIStyle m_actionStyleNormal;

	public Texture2D m_redTexture;

	public Texture2D m_greenTexture;

	public Texture2D m_yellowTexture;

	public Texture2D m_redOver;

	public Texture2D m_greenOver;

	public Texture2D m_yellowOver;

	public Texture2D m_base1;

	public Texture2D m_base2;

	public Texture2D m_base3;

	private UIButton m_skipButton;
	private UILabel m_skipLabel;

	/// <summary>
	/// Number of slots in m_buttonLocations filled during the current updateButtons pass; it is
	/// reset to zero at the start of each pass.
	/// </summary>
	private int m_currentMarkedLocations = 0;

	private Vector2D m_vectorCache;

	private Vector2 m_vector2Cache;

    /// <summary>
    /// TAG_MAX Vector2D objects made once in _init and overwritten on every pass; isOccupied uses
    /// the last slot as scratch space.
    /// </summary>
    public List<Vector2D> m_buttonLocations;

	/// <summary>
	/// Together with m_linePlayer and m_lineIndex, this tracks the tutorial draw-line step:
	/// m_lineCount becomes 1 when the first ball owner gets a gesture, m_linePlayer remembers that
	/// player, and m_lineIndex counts that player's gestures within one pass.
	/// </summary>
	private int m_lineCount = 0;

	private Player m_linePlayer;

	private int m_lineIndex = 0;

	/// <summary>
	/// Created only during the first-match tutorial.
	/// </summary>
	UIColorImage m_blockImage;

	public ActionTagLayer(Game p_game) : base(true)
	{
		m_game = p_game;
		m_actionButton = new ActionButton();
		m_percentageStyleOver = createStyle(TextAnchor.MiddleCenter, Color.black);
		m_actionStyleOver = createStyle(TextAnchor.MiddleCenter, Color.black);
		m_percentageStyleNormal = createStyle(TextAnchor.MiddleCenter, Color.black);
		m_actionStyleNormal = createStyle(TextAnchor.MiddleCenter, Color.black);
		m_redTexture = Resources.Load( UIElement.assetPath() + "InGame/InGame_HUD_Btn_Action_Red_Normal" ) as Texture2D;
		m_greenTexture = Resources.Load( UIElement.assetPath() + "InGame/InGame_HUD_Btn_Action_Green_Normal" ) as Texture2D;
		m_yellowTexture = Resources.Load( UIElement.assetPath() + "InGame/InGame_HUD_Btn_Action_Yellow_Normal" ) as Texture2D;
		m_redOver = Resources.Load( UIElement.assetPath() + "InGame/InGame_HUD_Btn_Action_Red_Down" ) as Texture2D;
		m_greenOver = Resources.Load( UIElement.assetPath() + "InGame/InGame_HUD_Btn_Action_Green_Down" ) as Texture2D;
		m_yellowOver = Resources.Load( UIElement.assetPath() + "InGame/InGame_HUD_Btn_Action_Yellow_Down" ) as Texture2D;
		// Parsed before _init, because _init looks up skipButton and skipLabel.
		parseFile( "UIData/ActionLayer" );
		name = "actionTagLayer";
		_init();
		m_vectorCache = new Vector2D();
		m_vector2Cache = default( Vector2 );
	}

	/// <summary>
	/// Tag sizes are in unscaled units and are multiplied by XFactor or YFactor where they are
	/// used.
	/// </summary>
	[System.NonSerialized]
	private static double TAG_WIDTH = 100;

	[System.NonSerialized]
	private static double TAG_HEIGHT = 72;

	[System.NonSerialized]
	private static double TAG_SPACING = 64;

	[System.NonSerialized]
	private static double TAG_X = 80;

	[System.NonSerialized]
	private static int TAG_MAX = 8;

	private void _init()
	{
		m_skipButton = getView("skipButton") as UIButton;
		m_skipLabel = getView("skipLabel") as UILabel;

		var match = m_game.getMatch();
		// Every new layer starts with the match out of automatic control.
		match.isPControl = false;

		// The skip button is hidden for users below the LOCK_AUTO VIP level and during the
		// first-match tutorial. Callbacks are wiped before skipAction is added, so it is
		// registered only once.
		if ((m_game.user.vipLv < GameSettings.LOCK_AUTO) || TutorialController.isStatus(Tutorial.FirstMatch))
		{
			m_skipButton.visible = false;
			m_skipButton.wipeCallbacks();
			m_skipButton.addClickCallback(new ButtonCallable(skipAction));
		}
		else
		{
			m_skipButton.visible = true;

			m_skipButton.wipeCallbacks();
			m_skipButton.addClickCallback(new ButtonCallable(skipAction));

		}

		m_buttonLocations = new List<Vector2D>();
		int i = 0;
		for (; i < TAG_MAX; i++)
		{
			m_buttonLocations.Add(new Vector2D());
		}
		m_currentMarkedLocations = 0;

		if (TutorialController.isStatus(Tutorial.FirstMatch))
		{
			m_blockImage = new UIColorImage();
			m_blockImage.x = 0;
			m_blockImage.y = 0;
			m_blockImage.width = Screen.width;
			m_blockImage.height = Screen.height;
			m_blockImage.color = "0x000000";
			m_blockImage.alpha = 0.8f;
		}
	}

	private void idle( UIButton p_button )
	{
	}


	private void skipAction( UIButton p_button )
	{
		// Toggles automatic control: turning it on relabels the button as cancel and slides the
		// boost bar and match footer in, and turning it off reverses both.
		if (m_game.getMatch().isPControl)
		{
			m_game.getMatch().isPControl = false;
			m_skipLabel.text = Localization.getString( "TXT_LABEL_PCCONTROL" );

			m_game.getUI().slideOutBoostAndMatchFooter();

		}
		else
		{
			m_game.getMatch().isPControl = true;
			m_skipLabel.text = Localization.getString( "TXT_LABEL_CANCELCONTROL" );
			m_game.getUI().slideInBoostAndMatchFooter();
		}
	}	

	public virtual GUIStyle createStyle( TextAnchor p_alignment, Color p_color )
	{
		GUIStyle gUIStyle = new GUIStyle();
		gUIStyle.alignment = p_alignment;
		gUIStyle.normal.textColor = p_color;
		gUIStyle.font = (Resources.Load( "Fonts/USCORERGH17" ) as Font);
		gUIStyle.fontStyle = FontStyle.Bold;
		// Font size scales with screen height, so 17 at a YFactor of 2 becomes 34.
		gUIStyle.fontSize = (int)(17 * UIElement.YFactor);
		return gUIStyle;
	}

	public override void update()
	{
		m_bulletTime = ((m_game.getMatch().timeBar.fillPercent() >= 1f) ? false : true);
		m_bulletTime = m_bulletTime || m_game.getMatch().isSingleTraining();
		base.update();
		// Input pass only: positions are computed and clicks go to ActionButton.update, but
		// nothing is drawn.
		updateButtons( false );
	}

	public override void render()
	{
		if (m_bulletTime)
		{
			if (!m_game.getMatch().isPControl)
			{
				updateButtons( true );

				if (TutorialController.isStatus(Tutorial.FirstMatch))
				{
					m_skipButton.visible = TutorialController.showSkip;
				}
				else if (m_game.user.vipLv >= GameSettings.LOCK_AUTO)
				{
					m_skipButton.visible = true;
				}

			}
			else
			{
				// While automatic control is on, no tags are drawn; during bullet time the match
				// is skipped instead.
				m_game.getMatch().skip();
			}
		}
		if (visible)
		{
			base.render();
		}
	}

	public virtual void updateButtons( bool p_doRender )
	{
		Matrix4x4 gUI_matrix = default( Matrix4x4 );
		bool hasHuman = true;
		ActionTagLayer self = this;
		double num = UIElement.factor();
		Player3D[] player3Ds = m_game.getRoot3D().player3Ds;
		int num2 = m_game.getRoot3D().playerCount;
		m_currentMarkedLocations = 0;
		Player playerWithBall = m_game.getMatch().ball.owner;
		for (int i = 0; i < num2; i++)
		{
			Player3D player3D = player3Ds[i];
			Player player = player3D.getPlayer();
			if (player.team.isHuman)
			{
				Button[] buttons = player.buttons;
				int num3 = 0;
				// flag2 is true when the player's first button is visible and is neither PASS nor
				// NO_TEXT; it shifts the angles used for HOLD and for defensive tags.
				var flag = buttons[0].visible; 
				if (flag)
				{
					flag = buttons[0].text != Button.PASS;
				}
				if (flag)
				{
					flag = buttons[0].text != Button.NO_TEXT;
				}
				var flag2 = flag;
				player3D.resetGestures();
				m_lineIndex = 0;
				for (int id = 0; id < Extensions.get_length( buttons ); id++)
				{
					Button button = buttons[id];
					if (button.visible)
					{
						Vector2D screenLocation = player3D.getScreenLocation();
						Vector2 vector = m_vector2Cache;
						vector.x = screenLocation.x;
						// The pivot is the player's screen x with y a quarter tag height lower,
						// and screenLocation becomes the tag's top-left corner: half a tag width
						// left and a quarter tag height up.
						vector.y = (float)(screenLocation.y + TAG_HEIGHT * 0.25f * UIElement.YFactor);
						screenLocation.x = (float)(screenLocation.x - TAG_WIDTH * 0.5f * UIElement.XFactor);
						screenLocation.y = (float)(screenLocation.y - TAG_HEIGHT * 0.25f * UIElement.YFactor);

						// Each visible button adds boostNum * 10 to its boostPercent; the match
						// boost is reset once, after all players are processed.
						button.boostPercent += m_game.getMatch().boostNum * 10;
						m_game.getMatch().boostPercentage = (double)button.boostPercent;
						
						// successRate is a fraction, so 0.456 becomes 46; values above 100 and
						// DUNK are shown as 100.
						int num4 = Mathf.RoundToInt( (float)(button.successRate * 100.0) );
						if (num4 > 100 || button.text == "DUNK")
						{
							num4 = 100;
						}
						if (num4 > 0 && num4 < 1)
						{
							num4 = 1;
						}
						// Buttons fan out in 35 degree steps: id 0 is 0, id 1 is -35, id 2 is -70.
						// Offense mirrors the angle, so id 2 becomes 70. On defense without flag2,
						// 35 is added, so id 1 becomes 0.
						float p_angle = -(id * 35);
						if (button.text == Button.SHOOT_THREE)
						{
							p_angle = -35;
						}
						if (button.text == Button.HOLD)
						{
							if (flag2)
							{
								p_angle = 35;
							}
							else
							{
								p_angle = 0;
							}
						}
						if (player.team.onOffense())
						{
							p_angle = p_angle * -1;
						}
						else if (!flag2)
						{
							p_angle += 35;
						}
						num3++;
						clampToScreen( screenLocation, vector, player3D );
						// The pivot y is recomputed from the clamped location, half a tag height
						// below its top.
						vector.y = (float)(screenLocation.y + TAG_HEIGHT * 0.5f * UIElement.YFactor);
						// A button shows if it is animating, or for any button during bullet time.
						var flag3 = button.canAnimate; 
						if (!flag3)
						{
							flag3 = m_bulletTime;
						}
						var flag4 = flag3;
						string text = button.text;
						bool flag5 = false;

						if (TutorialController.isStatus(Tutorial.FirstMatch) && TutorialController.showPass && playerWithBall != null && playerWithBall.team.isHuman && text == Button.PASS)
						{
							TutorialController.showPass = false;
							TutorialController.run();
						}
						// Gesture-style actions are drawn on the 3D player instead of as a tag,
						// except in single training.
						if ((text == Button.DRIVE || text == Button.FAKE_SHOT || text == Button.ALLEYOOP || text == Button.POST || text == Button.FAST_BREAK || text == Button.DOUBLE_UP || text == Button.KICKOUT || text == Button.DOUBLE_UP || text == Button.GIVE_AND_GO || text == Button.CHEAT || text == Button.PICK) && !m_game.getMatch().isSingleTraining())
						{
							player3D.drawGesture( button );
							
							if (TutorialController.isStatus(Tutorial.FirstMatch) && m_game.getMatch().ball.owner != null && m_game.getMatch().ball.owner.team.isHuman == hasHuman)
							{
								if (TutorialController.showDrawLine)
								{
									TutorialController.showDrawLine = false;
									(TutorialController.getScene() as FirstMatchTutorialScene).showDrawLine();
								}
								
								if (TutorialController.shoot)
								{
									flag4 = false;
								}
								else if (TutorialController.drawLine)
								{
									// In the draw-line tutorial step, gestures show only for the
									// ball owner, only for the first owner recorded, and only for
									// that owner's first gesture in this pass.
									if (m_game.getMatch().ball.owner != player)
									{
										flag4 = false;
									}
									else if (flag4 == hasHuman)
									{
										m_lineIndex = m_lineIndex + 1;
										if (m_lineCount == 0)
										{
											m_lineCount = m_lineCount + 1;
											m_linePlayer = player;
										}
										else if (m_linePlayer != player)
										{
											flag4 = false;
										}
										else if (m_lineIndex > 1)
										{
											flag4 = false;
										}
									}
								}

							}

							player3D.setGestureVisible( flag4 );
							player3D.incrementGesture();
						}
						else if (flag4)
						{
							// In bullet time, a free angle is searched for; otherwise the angle
							// stored on the button at mouse-down is reused.
							if (m_bulletTime)
							{
								p_angle = (float)self.getSafeRotation( vector, p_angle, screenLocation );
							}
							else
							{
								p_angle = (float)button.angle;
							}
							if (p_angle != 0)
							{
								// The matrix is saved only when a rotation is applied, and it is
								// restored after this button so rotations do not add up across
								// buttons.
								gUI_matrix = GUI.matrix;
								GUIUtility.RotateAroundPivot( p_angle, vector );
								flag5 = true;
							}
							
							// Recorded in both passes, so later buttons in the same pass rotate
							// away from this one.
							self.markLocation( screenLocation, p_angle, vector );

							if (p_doRender)
							{
								bool showButton = true;
								
								if (TutorialController.isStatus(Tutorial.FirstMatch))
								{
									if (playerWithBall != null && playerWithBall.team.isHuman)
									{
										if (TutorialController.showShoot && playerWithBall == player && text == Button.SHOOT)
										{
											TutorialController.showShoot = false;
											TutorialController.run();
										}
										// In the pass step, only the PASS button shows, on the
										// shooting guard, or on the small forward when the
										// shooting guard has the ball.
										if (TutorialController.pass)
										{
											int pos = PlayerPositions.SHOOTING_GUARD;
											if (playerWithBall.position == PlayerPositions.SHOOTING_GUARD)
											{
												pos = PlayerPositions.SMALL_FORWARD;	
											}
											if (player.position != pos || text != Button.PASS)
											{
												showButton = false;
											}

										}
										else if (TutorialController.shoot)
										{
											if (playerWithBall != player || text != Button.SHOOT)
											{
												showButton = false;
											}

										}
										else if (TutorialController.drawLine)
										{
											// In the draw-line step, buttons show only for the
											// ball owner and only until a line player has been
											// recorded.
											if (player == m_game.getMatch().ball.owner && m_lineCount == 0)
											{
												Debug.Log("lineCount: " + m_lineCount);
											}
											else
											{
												showButton = false;
											}
										}
									}
									else if (playerWithBall != null && !playerWithBall.team.isHuman)
									{
										if (TutorialController.showSteal && text == Button.STEAL)
										{
											TutorialController.showSteal = false;
											(TutorialController.getScene() as FirstMatchTutorialScene).showSteal();
										}

										// When the opponents have the ball in the steal step, only
										// STEAL shows.
										if (TutorialController.steal && text != Button.STEAL)
										{
											showButton = false;
										}
									}
								}

								if (showButton)
								{
									m_actionButton.render( button, num4, player, screenLocation, p_angle );
								}
							}
							else
							{
								m_actionButton.update( button, num4, player, screenLocation, p_angle );
							}
						}
						if (flag5)
						{
							GUI.matrix = gUI_matrix;
						}
					}
				}
				// Under automatic control, gestures are cleared and hidden before visibility is
				// applied.
				if (m_game.getMatch().isPControl)
				{
					player3D.resetGestures();
					player3D.setGestureVisible( false );
				}
				player3D.applyGestureVisibility();
			}
		}
		m_game.getMatch().resetBoost();
		// When the ball changes owner, draw-line tracking resets; it keeps its values while nobody
		// holds the ball.
		if (m_game.getMatch().ball.owner != null && m_linePlayer != m_game.getMatch().ball.owner)
		{
			m_linePlayer = null;
			m_lineCount = 0;
		}
	}

	/// <summary>
	/// Alternates between pushing the angle 35 degrees further out and mirroring it. From -35 it
	/// tries -70, then 70, 105, -105, and so on. It stops at the first free angle, or returns the
	/// first value whose magnitude is above 360.
	/// </summary>
	private double getSafeRotation( Vector2 p_pivot, float p_rotation, Vector2D p_location )
	{
		ActionTagLayer self = this;
		int num = 0;
		while (Mathf.Abs( p_rotation ) <= 360f && self.isOccupied( p_pivot, p_rotation, p_location ))
		{
			if (num % 2 == 0)
			{
				if (p_rotation < 0)
				{
					p_rotation = p_rotation - 35f;
				}
				else
				{
					p_rotation = p_rotation + 35f;
				}
			}
			else
			{
				p_rotation = p_rotation * -1f;
			}
			num++;
		}
		return (double)p_rotation;
	}

	private bool isOccupied( Vector2 p_pivot, float p_rotation, Vector2D p_location )
	{
		// The candidate centre is built in the last slot with the same offset as markLocation. It
		// is rotated about the pivot, with degrees turned into radians by multiplying by pi/180.
		Vector2D vector2D = m_buttonLocations[m_buttonLocations.Count - 1];
		vector2D.copy( p_location );
		vector2D.y = (float)(vector2D.y + (-135 * UIElement.YFactor + TAG_WIDTH * 0.25f * UIElement.YFactor));
		vector2D.x = (float)(vector2D.x + TAG_WIDTH * 0.5f * UIElement.XFactor);
		vector2D.x = vector2D.x - p_pivot.x;
		vector2D.y = vector2D.y - p_pivot.y;
		vector2D.rotate( p_rotation * 0.0174532924f );
		vector2D.x = vector2D.x + p_pivot.x;
		vector2D.y = vector2D.y + p_pivot.y;
		int i = 0;
		// A tag counts as overlapping when its centre lies within 0.68 of a scaled tag width; at
		// an XFactor of 1 that is 68, compared as 4624 squared.
		double num = (double)(TAG_WIDTH * UIElement.XFactor * 0.68f);
		num *= num;
		for (i = 0; i < m_currentMarkedLocations; i++)
		{
			Vector2D vector2D2 = m_buttonLocations[i];
			if (vector2D2.distanceSquaredTo( vector2D ) < num)
			{
				return true;
			}
		}
		return false;
	}

	private void markLocation( Vector2D p_location, float p_angle, Vector2 p_pivot )
	{
		Vector2D vector2D = null;
		List<Vector2D> buttonLocations = m_buttonLocations;
		int num;
		// Fills the slot at the current count, then adds one to the count.
		m_currentMarkedLocations = (num = m_currentMarkedLocations) + 1;
		vector2D = buttonLocations[num];
		vector2D.copy( p_location );
		vector2D.y = (float)(vector2D.y + (-135 * UIElement.YFactor + TAG_WIDTH * 0.25f * UIElement.YFactor));
		vector2D.x = (float)(vector2D.x + TAG_WIDTH * 0.5f * UIElement.XFactor);
		if (p_angle != 0)
		{
			vector2D.x = vector2D.x - p_pivot.x;
			vector2D.y = vector2D.y - p_pivot.y;
			vector2D.rotate( p_angle * 0.0174532924f );
			vector2D.x = vector2D.x + p_pivot.x;
			vector2D.y = vector2D.y + p_pivot.y;
		}
	}

	private void clampToScreen( Vector2D p_location, Vector2 p_vector, Player3D p_player )
	{
		Camera camera = null;
		float height_f = default( float );
		float width_f = default( float );
		camera = p_player.getCamera();
		float num3 = 0f;
		height_f = camera.GetScreenHeight();
		width_f = camera.GetScreenWidth();
		// The distance to the bottom edge is measured from the y before the top clamp.
		num3 = height_f - p_location.y;
		// Top margin: three tag heights in the left half of the screen, two in the right half. At
		// a YFactor of 1, a y of 100 on the left becomes 216.
		if (p_location.x < width_f * 0.5f)
		{
			if (p_location.y < TAG_HEIGHT * UIElement.YFactor * 3f)
			{
				p_location.y = (float)(TAG_HEIGHT * UIElement.YFactor * 3f);
			}
		}
		else if (p_location.y < TAG_HEIGHT * UIElement.YFactor * 2f)
		{
			p_location.y = (float)(TAG_HEIGHT * UIElement.YFactor * 2f);
		}
		// Bottom margin: one tag height in the left 40% of the width, two elsewhere. On a 768-high
		// screen at 60% of the width, a y of 700 leaves 68, which is below 144, so y becomes 624.
		if (p_location.x < width_f * 0.4f)
		{
			if (num3 < TAG_HEIGHT * UIElement.YFactor)
			{
				p_location.y = (float)(height_f - TAG_HEIGHT * UIElement.YFactor);
			}
		}
		else if (!(num3 >= TAG_HEIGHT * 2f * UIElement.YFactor))
		{
			p_location.y = (float)(height_f - TAG_HEIGHT * UIElement.YFactor * 2f);
		}
	}

	public virtual void drawFadeButton( string p_text, int p_percent, Rect p_rect, double p_scale, Button p_button, Player p_player )
	{
		// Draws a tag with immediate GUI calls. The group width grows with animationPercent, which
		// clips the tag while it slides in. Mouse-down inside the rect commits at once, with no
		// wait for mouse-up.
		if (!p_button.canAnimate && !m_bulletTime)
		{
			return;
		}
		var current = Event.current;
		Vector2 mousePosition = current.mousePosition;
		Rect rect = new Rect( 0f, 0f, p_rect.width, p_rect.height );
		p_button.boostPercent += m_game.getMatch().boostNum * 10;
		m_game.getMatch().boostPercentage = (double)p_button.boostPercent;
		GUI.BeginGroup( new Rect( p_rect.x, p_rect.y, (p_rect.width + 6f + 28f * UIElement.XFactor) * p_button.animationPercent, p_rect.height ) );
		if (p_rect.Contains( mousePosition ) && current.button == 0 && current.isMouse && current.type == EventType.MouseDown)
		{
			GUI.DrawTexture( rect, m_greenOver );
			rect.y = (float)(-7f * p_scale);
			GUI.Label( rect, p_text, m_actionStyleOver );
			rect.y = rect.y + 25 * UIElement.XFactor;
			string text = p_percent.ToString() + "%";
			GUI.Label( rect, text, m_percentageStyleOver );
			p_button.pressed = true;
			setActiveChoice( p_player, p_button );
			p_player.match.startInactivityClock();
		}
		else
		{
			if (p_percent > 70)
			{
				GUI.DrawTexture( rect, m_greenTexture );
			}
			else if (p_percent > 30)
			{
				GUI.DrawTexture( rect, m_yellowTexture );
			}
			else
			{
				GUI.DrawTexture( rect, m_redTexture );
			}
			rect.y = (float)(-3f * p_scale);
			GUI.Label( rect, p_text, m_actionStyleNormal );
			rect.y = rect.y + 25 * UIElement.XFactor;
			GUI.Label( rect, p_percent.ToString() + "%", m_percentageStyleNormal );
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Same roll and ActiveChoice fill as ActionButton.setActiveChoice, but it does not reset the
	/// forced-outcome fields and has no tutorial handling.
	/// </summary>
	public virtual void setActiveChoice( Player p_player, Button p_button )
	{
		ProbabilityCalculator probabilityCalculator = null;
		ActiveChoice activeChoice = null;
		double successValue;
		bool successRoll;
		Team team = null;
		successValue = p_button.successRate;
		probabilityCalculator = ProbabilityCalculator.instance();
		successRoll = probabilityCalculator.successRoll( "setActiveChoice (" + p_button.text + ")", successValue, 2 );
		if (p_button.text == Button.PASS)
		{
			p_player.team.receiver = p_player;
		}
		team = p_player.team;
		activeChoice = team.activeChoice;
		activeChoice.name = p_button.text;
		activeChoice.successRate = successValue;
		activeChoice.success = successRoll;
		activeChoice.player = p_player;
		activeChoice.used = false;
		activeChoice.isGesture = activeChoice.isGestureAction();
		ResultResolver.instance().resolveButtonAction( p_player.match );
	}

	public override void hide()
	{
		base.hide();
		float p_duration = 0.5f;
		float p_delay = 0;
		Hash hash = new Hash();
		hash.Add( "target", TargetVar.Y );
		hash.Add( "value", UIElement.s_simulatedScreenHeight );
		// Slides the layer down to the simulated screen height over half a second; unhide slides
		// it back to 0.
		tweenTo( p_duration, p_delay, new Hash[] { hash }, null, 1 );
	}

	public override void unhide()
	{
		base.unhide();
		float p_duration = 0.5f;
		float p_delay = 0;
		Hash hash = new Hash();
		hash.Add( "target", TargetVar.Y );
		hash.Add( "value", 0 );
		tweenTo( p_duration, p_delay, new Hash[] { hash }, null, 2 );
	}

	public override void dispose()
	{
		base.dispose();
		// Also disposes the shared ActionButton and then drops the reference to it.
		if (m_actionButton != null)
		{
			m_actionButton.dispose();
		}
		m_actionButton = null;
	}

	public override void dispose( bool p_deep )
	{
		base.dispose( p_deep );
		m_actionButton.dispose();
		m_actionButton = null;
	}
}
