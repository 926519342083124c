/*
 * Builds and drives the on-court 3D view of one player: load creates the body, blob shadow,
 * indicator bar and gesture arrows and registers with the root, update then runs once per frame,
 * and unload tears it all down. Each frame, update syncs animation, moves the model, shadow and
 * indicator to the player's court position and heading, parents the ball to the hand bone while
 * the player holds it, refreshes feedback views and toggles visibility and the pulsing light. The
 * scratch vector m_cache is shared by updatePosition and getScreenLocation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Player3D : Chunk3D
{
	[System.NonSerialized]
	public static string BALL_POSITION_BONE_NAME = "Bip01_Prop1-node";
	
	[System.NonSerialized]
	public static string BALL_POSITION_FINGER_BONE_NAME = "Bip01_R_Finger0-node";
	
	[System.NonSerialized]
	public static string BALL_POSITION_FINGER_BONE2_NAME = "Bip01_L_Finger0-node";
	
	[System.NonSerialized]
	public static string SKELETON_CENTER_POSITION_JOINT_NAME = "Bip01_Pelvis-node";
	
	[System.NonSerialized]
	public static string SKELETON_POSITION_JOINT_NAME = "Bip01-node";
	
	public bool isInClickRange = false;

	double m_speedFactor = 1f;

	private UnityScript.Lang.Array m_actionFeedbacks = null;

	private GameObject m_playerView;
	
	private Transform m_playerLight;

	private Transform m_ballBone;
	
	private Transform m_ballFingerBone;

	private Transform m_ballFingerBone2;

	private Transform m_centerBone;

	private PlayerBody3D m_playerBody = null;

	/// <summary>
	/// Scratch vector reused for court-to-3D conversion and for screen coordinates, so anything
	/// returned from it is overwritten later.
	/// </summary>
	private Vector2D m_cache = new Vector2D();

	private Player m_player = null;

	private Court3D m_court = null;

	private Ball3D m_ball = null;

	private GameObject m_shadow = null;
	
	private GameObject m_redIndicator = null;

	/// <summary>
	/// Stays null for non-human teams, so every gesture method checks it before use.
	/// </summary>
	private GestureArrow3D[] m_gestureArrow = null;

	private GameObject m_gesture = null;

	private Vector2D m_headingCache;

	private float playerBarAlpha = 0.6f;
	
	private double m_crossFadeTime = 0;
	
	private bool m_isDribbleTransition = false;
	
	private bool m_animationIsDribble = false;
	
	private AnimationController m_animationController = null;
	
	/// <summary>
	/// Index of the arrow that drawGesture and setGestureVisible act on; it must stay below the
	/// arrow count.
	/// </summary>
	private int m_gestureIndex = 0;
	
	/// <summary>
	/// Latched once the light has reached full size, so it only shrinks after that.
	/// </summary>
	private bool m_isLightMax = false;
	
	private Transform m_shadowTransform = null;
	
	private Transform m_playerTransform = null;
	
	private Transform m_redIndicatorTransform = null;
	
	private Vector3 m_rotation;
	
	private Vector3 m_position;

	public Player3D(Root3D p_root3D, Player p_player) : base(p_root3D)
	{
		m_player = p_player;

		m_rotation = new Vector3(0, 0, 0);

		m_position = new Vector3(0, 0, 0);

		m_headingCache = new Vector2D(0, 0);

		m_gestureIndex = 0;
	}

	public override void load()
	{
        var lt = this;

		m_court = root3D.court3D;

		m_ball = root3D.ball3D;

		m_actionFeedbacks = new UnityScript.Lang.Array();

		m_playerBody = new PlayerBody3D(root3D, m_player);

		m_playerView = m_playerBody.gameObject;

		m_ballBone = m_playerBody.getBoneByName(BALL_POSITION_BONE_NAME);

		m_ballFingerBone = m_playerBody.getBoneByName(BALL_POSITION_FINGER_BONE_NAME);

		m_ballFingerBone2 = m_playerBody.getBoneByName(BALL_POSITION_FINGER_BONE2_NAME);

		m_centerBone = m_playerBody.getBoneByName(SKELETON_CENTER_POSITION_JOINT_NAME);

		// Shadow is stretched to 6 by 3; the integer division 6 / 2 gives 3.
		var shadowScale = 6;
		m_shadow = root3D.createFromResource("Prefabs/BlobShadow");
		m_shadow.transform.parent = root3D.transform;
		Vector3 shadowSize = m_shadow.transform.localScale;
		shadowSize.x = shadowScale;
		shadowSize.z = shadowScale / 2;
		m_shadow.transform.localScale = shadowSize;
		
		var ballIndicatorScale = 4;
		m_redIndicator = root3D.createFromResource("Prefabs/RedIndicator");
		m_redIndicator.transform.parent = root3D.transform;
		Vector3 indicatorSize = m_redIndicator.transform.localScale;
		indicatorSize.x = ballIndicatorScale;
		indicatorSize.z = ballIndicatorScale;
		m_redIndicator.transform.localScale = indicatorSize;
		
		// The name bar is hidden unless the match is PvP or club PvP or the player is on the human
		// team.
		if(!m_player.match.isPvp && !m_player.match.isClubPvp && !m_player.team.isHuman)
		{
			m_redIndicator.transform.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			Transform playBar = m_redIndicator.transform.GetChild(0);
			TextMesh playerTier;
			TextMesh playerName;

			playerTier = playBar.GetChild(1).GetComponent(typeof(TextMesh)) as TextMesh;
			playerName = playBar.GetChild(2).GetComponent(typeof(TextMesh)) as TextMesh;

			// Names show for human players and for opponents of tier 4 or higher; the bar's first
			// child renders only at tier 5.
			if (m_player.team.isHuman || (!m_player.team.isHuman && m_player.vo.tier >= 4))
			{
				playBar.GetChild(0).renderer.enabled = m_player.vo.tier==5;
				playerTier.text = lt.getPositionString(m_player.position);

				playerName.renderer.enabled = true;
				playerName.text = m_player.playerName;
				lt.updatePlayerBarAlpha(playBar, playerBarAlpha, m_player);
			}
			else
			{
				playBar.GetChild(0).renderer.enabled = false;
				playerTier.renderer.enabled = playerName.renderer.enabled = false;
			}
		}
		
		int gestureCount = m_player.getGestures().Length;
		
		GestureArrow arrow = null;

		// Arrows are built only for human players, one per gesture, in the same order as
		// getGestures.
		if (m_player.team.isHuman)
		{
			m_gestureArrow = new GestureArrow3D[gestureCount];
			
			for (int i = 0; i < gestureCount; i ++)
			{
				arrow = m_player.getGestures()[i] as GestureArrow;
				m_gestureArrow[i] = new GestureArrow3D(root3D, arrow);
			}
		}

		m_redIndicatorTransform = m_redIndicator.transform;
		
		m_playerTransform = m_playerView.transform;
		
		m_shadowTransform = m_shadow.transform;

		m_isDribbleTransition = false;

		// Every clip starts at speed zero.
		foreach (AnimationState state in m_playerView.animation)
		{
			state.speed = 0;
		}
		
		m_playerLight = m_playerView.transform.Find("PlayerLight");

		root3D.addPlayer3D(this);

		m_animationController = new AnimationController(m_player, m_playerView.animation);
		
		m_speedFactor = GameSettings.instance().getProperty("DECISION_POINT_SPEED_FACTOR");
	}
	
	private string getPositionString(int p_position)
	{
		if (m_player.position == PlayerPositions.POINT_GUARD)
		{
			return "PG";
		}
		else if (m_player.position == PlayerPositions.SHOOTING_GUARD)
		{
			return "SG";
		}
		else if (m_player.position == PlayerPositions.SMALL_FORWARD)
		{
			return "SF";
		}
		else if (m_player.position == PlayerPositions.POWER_FORWARD)
		{
			return "PF";
		}
		else if (m_player.position == PlayerPositions.CENTER)
		{
			return "C";
		}
		
		return null;
	}
	
	public virtual Material setupMaterial(Texture p_texture)
	{
		Material material = null;
		
		Shader shader = null;
		
		shader = Shader.Find("Transparent/Diffuse");
		
		material = new Material(shader);
		
		material.mainTexture = p_texture;
		
		material.color = new Color32(255, 255, 255, 255);
		
		return material;
	}

	private void updatePlayerBarAlpha(Transform p_playerBar, float p_alpha, Player p_player)
	{
		// Only the alpha of the bar background changes; its colour stays as the material has it.
		Color color = p_playerBar.GetChild(0).renderer.material.color;
		color.a = p_alpha;
		
		p_playerBar.GetChild(0).renderer.material.SetColor("_Color", color);

		// Human players switch the name colour between two fixed colours by possession; others
		// take their tier colour, fully opaque while holding the ball and at p_alpha otherwise.
		if (p_player.team.isHuman)
		{
			p_playerBar.GetChild(2).renderer.material.SetColor("_Color", p_player.hasBall() ? ColorUtility.HexToRGB("0x961C22") : ColorUtility.HexToRGB("0x646464"));
		}
		else
		{
			color = ColorUtility.HexToRGB((string)ColorUtility.PLAYERTIER_COLOR[p_player.vo.tier]);
			color.a = p_player.hasBall() ? 1f : p_alpha;
			p_playerBar.GetChild(2).renderer.material.SetColor("_Color", color);
		}
	}
	
	public override void unload()
	{
		m_playerBody.unload();

		m_playerBody = null;
		
		// Shadow and indicator are detached from the root before being deleted.
		m_shadow.transform.parent = null;
		
		root3D.deleteObject(m_shadow);
		
		m_shadow = null;
		
		m_redIndicator.transform.parent = null;
		
		root3D.deleteObject(m_redIndicator);
		
		m_redIndicator = null;
		
		// This loop ends only if each view's destroy takes it out of m_actionFeedbacks, for
		// example through removeFeedback, because nothing here removes it.
		while (m_actionFeedbacks.Count > 0)
		{
			ActionFeedbackView view = m_actionFeedbacks[0] as ActionFeedbackView;
			
			view.destroy();
		}

		m_court = null;

		m_ball = null;

		m_ballBone = null;

		m_ballFingerBone = null;

		m_ballFingerBone2 = null;

		m_centerBone = null;

		m_cache = null;

		m_player = null;

		m_headingCache = null;

		m_shadowTransform = null;

		m_playerTransform = null;

		base.unload();
	}
	
	public virtual void update()
	{
        // Order matters: updateAnimation sets the dribble transition flag that updateAttachment
        // reads in the same frame, and position is set before the ball is attached.
        var lt = this;

		lt.updateAnimation();	

		lt.updatePosition(); 

		lt.updateAttachment();

		lt.updateFeedbackText();

		updateBallIndicator ();

		lt.updateVisibility();
		
		lt.updatePlayerLight();
	}
	
	private void updatePlayerLight()
	{
		m_playerLight.LookAt(root3D.camera.transform);
		
		// The light grows by 10 per second until x passes 8, then shrinks by 100 per second. From
		// 0 it grows for about 0.8 s and collapses in about 0.08 s; a step that overshoots below
		// zero, such as 0.5 minus 1.6, is clamped to 0 on the next frame.
		if (m_playerLight.localScale.x <= 8 && !m_isLightMax)
		{
			float x = m_playerLight.localScale.x + Time.deltaTime * 10;
			
			float y = m_playerLight.localScale.y + Time.deltaTime * 10;
			
			float z = m_playerLight.localScale.z + Time.deltaTime * 10;
			
			m_playerLight.localScale = new Vector3(x, y, z);
		}
		else if (m_playerLight.localScale.x > 0)
		{
			m_isLightMax = true;
			
			float x = m_playerLight.localScale.x - Time.deltaTime * 100;
			
			float y = m_playerLight.localScale.y - Time.deltaTime * 100;
			
			float z = m_playerLight.localScale.z - Time.deltaTime * 100;
			
			m_playerLight.localScale = new Vector3(x, y, z);
		}
		else
		{
			m_playerLight.localScale = new Vector3(0, 0, 0);
		}		
	}

	public virtual void updateBallIndicator()
	{
        var b = this;

		// The indicator renderer follows possession, and the bar colours are refreshed only while
		// the bar object is active.
		if (m_redIndicator.renderer.enabled != m_player.hasBall())
		{
            m_redIndicator.renderer.enabled = m_player.hasBall();
        }

		Transform playerBar = m_redIndicator.transform.GetChild(0);

        if (playerBar.gameObject.active)
        {
            b.updatePlayerBarAlpha(playerBar, playerBarAlpha, m_player);
		}
	}

	public virtual void refreshPlayerBody3D()
	{
		m_playerView.SetActive(true);
		
		m_playerBody.refreshPlayerBody3D();
	}

	public virtual void setGestureVisible(bool p_visible)
	{
		if (m_gestureArrow != null)
		{
			// The arrow and its model are shown or hidden together.
			m_gestureArrow[m_gestureIndex].setVisible(p_visible);
			m_gestureArrow[m_gestureIndex].model.setVisible(p_visible);
		}
	}

	public virtual void applyGestureVisibility()
	{
		int i;
		
		int j;
		
		GestureArrow3D gestureArrow = null;

		if (m_gestureArrow != null)
		{
			j = m_gestureArrow.Length;
			
			for (i = 0; i < j; i ++)
			{
				gestureArrow = m_gestureArrow[i];
				
				gestureArrow.updateVisibility();
			}
		}
	}
	

	public virtual void resetGestures()
	{
		int i;
		
		int j;
		
		GestureArrow3D gestureArrow = null;

		if (m_gestureArrow != null)
		{
			j = m_gestureArrow.Length;
			
			for (i = 0; i < j; i ++)
			{
				gestureArrow = m_gestureArrow[i];
				
				gestureArrow.setVisible(false);
				
				gestureArrow.model.setButton(null);

				gestureArrow.model.setVisible(false);
			}
			
			// Resetting hides every arrow and clears its button, then starts from the first arrow
			// again.
			m_gestureIndex = 0;
		}
	}
	
	public virtual void incrementGesture()
	{
		// No bounds check here, so callers must not advance past the last arrow.
		m_gestureIndex ++;
	}
	
	public virtual void drawGesture(Button p_button)
	{
		if (m_gestureArrow != null)
		{
			m_gestureArrow[m_gestureIndex].model.setButton(p_button);
		}
	}
	
	private void updatePosition()
	{
		m_court.convertTo3DPosition(m_player.position2D, m_cache);
		
		m_position.x = m_cache.x;
		
		// Model height is the player's height scaled by 10; the shadow and indicator stay on the
		// floor at y 0.
		m_position.y = (float)(m_player.height * 10);
		
		m_position.z = m_cache.y;
		
		m_playerTransform.localPosition = m_position;
		
		m_position.y = 0;
		
		m_shadowTransform.localPosition = m_position;
		
		m_redIndicatorTransform.localPosition = m_position;
		
		if (m_gestureArrow != null)
		{
			for (int i = 0; i < m_gestureArrow.Length; i ++)
			{
				m_gestureArrow[i].updatePosition();
			}
		}

		Vector2D heading = null;

		heading = m_headingCache;

		m_player.getSmoothedHeading(heading);
		
		// Atan2(x, y) turns heading into yaw about the vertical axis: heading (0, 1) gives 0
		// degrees and (1, 0) gives 90. The indicator is not rotated.
		m_rotation.y = Mathf.Atan2(heading.x, heading.y) * Mathf.Rad2Deg;

		m_playerTransform.eulerAngles = m_rotation;
		
		m_shadowTransform.eulerAngles = m_rotation;
	}

	private void updateAnimation()
	{
		String name = m_player.animation.name;

		// Dribble state is sampled only when the player's current clip exists on the view but is
		// not playing, and the previous value is kept as the transition flag.
		if (m_playerView.animation[name] && !m_playerView.animation.IsPlaying(name))
		{
			m_isDribbleTransition = m_animationIsDribble;
			
			m_animationIsDribble = m_player.isDribbleActive();
		}
		
		m_animationController.update();
	}

	private void updateAttachment()
	{
		bool yes = true;

		// While the animation holds the ball and this player owns it, the ball follows m_ballBone.
		if (m_player.animation.isAttached() && m_ball.ball.isOwnedBy(m_player))
		{

			if (m_crossFadeTime < Time.time || m_player.isShooting() == yes || m_isDribbleTransition == yes)
			{
				if (!m_player.isStealing() && !m_player.isIntercepting() && !m_player.isPassing())
				{
					m_ball.setTransform(m_ballBone);

					return;
				}			
			}
			
			if (m_player.isStealing() || m_player.isIntercepting())
			{
				m_ball.setTransform(m_ballBone);
			}
			else
			{
				m_ball.setTransform(m_ballBone);
			}
		}
		else
		{
			// Otherwise the ball is released only if it still hangs on this player's bone, so
			// another player's hold is not disturbed.
			if (m_ball.getTransform() == m_ballBone)
			{
				m_ball.setTransform(null);
			}
		}
	}

	private void updateFeedbackText()
	{
		for (int i = 0; i < m_actionFeedbacks.length; i ++)
		{
			ActionFeedbackView feedback = m_actionFeedbacks[i] as ActionFeedbackView;
			
			feedback.update();
		}
	}

	private void updateVisibility()
	{
		// Model, shadow and indicator switch together, and the model's active flag serves as the
		// state for all three, so changes happen only on a transition.
		if (m_player.visible == false)
		{
			if (m_playerView.active == true)
			{
				m_playerView.SetActive(false);
				
				m_shadow.SetActive(false);
				
				m_redIndicator.SetActive(false);
			}
		}
		else
		{
			if (m_playerView.active == false)
			{
				m_playerView.SetActive(true);
				
				m_shadow.SetActive(true);
				
				m_redIndicator.SetActive(true);
			}
		}
	}
	
	public virtual Player getPlayer()
	{
		return m_player;
	}

	public virtual Vector2D getScreenLocation()
	{
		Camera camera = root3D.camera;

		Vector3 centerBoneLoc = m_centerBone.position;
		
		// The point is lowered 40 units below the pelvis bone, and y is flipped so the origin is
		// at the top-left of the screen. The result is m_cache, which later calls overwrite.
		centerBoneLoc.y -= 40;
		
		Vector3 pt = camera.WorldToScreenPoint(centerBoneLoc);

		m_cache.x = pt.x;

		m_cache.y = camera.GetScreenHeight() - pt.y;

		return m_cache;
	}

	public virtual Camera getCamera()
	{
		return root3D.camera;
	}

	public virtual void addFeedback(ActionFeedbackModel p_model)
	{
		GameObject bb = m_playerBody.gameObject;
		
		// The new view first gets the current count as its index; then all views are reindexed so
		// each index matches its list position.
		ActionFeedbackView view = new ActionFeedbackView(bb, this, p_model, m_actionFeedbacks.length);

		m_actionFeedbacks.push(view);
		
		for (int i = 0; i < m_actionFeedbacks.length; i ++)
		{
			ActionFeedbackView tmpView = m_actionFeedbacks[i] as ActionFeedbackView;
			
			tmpView.setIndex(i);
		}
	}
	
	public virtual Transform getTransform()
	{
		return m_playerTransform;
	}

	public virtual void removeFeedback(ActionFeedbackView p_view)
	{
		m_actionFeedbacks.Remove(p_view);
	}
}
