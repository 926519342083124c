/*
 * Drives an on-screen gesture arrow for one player, where the assigned button decides its
 * visibility, where it starts and points, and whether it fills at once. Each update eases the
 * shown fill toward a target fill, more slowly while the match time bar is not full, and clears
 * both fills when the arrow is hidden. Angles are Atan2 degrees measured the other way round,
 * turned half a circle for buttons that point away.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GestureArrow {

	[NonSerialized]public static int ids = 0;
	[NonSerialized]public static double NORMAL_FILL_MODIFIER = 0.16f;

	private Gesture m_gesture;
	private Player m_player ;
	private Vector2D m_target ;
	private float m_percent;
	private float m_shownPercent;
	private int m_length;
	private bool m_visible;
	private string m_action;
	public float confidence;
	private Button m_button;
	private GestureArrow3D m_3d;
	public int id;
	public int offsetIndex;
	public float percentBeforeConfidence ;

	public GestureArrow (Player p_player)
	{
		m_gesture = Gesture.CIRCLE_COUNTERCLOCK;
		m_action = Button.DRIVE;
		m_player = p_player;
		id = ids++;
		m_button = null;
	}
	
	virtual public	void  update ( float p_alpha  ){
		if (null != m_button && m_button.canAnimate && m_visible) m_percent = 1;
		bool has30 = !(m_player.match.timeBar.fillPercent() < 1);
		float diff = m_percent - m_shownPercent;
		double normalFillModifier = NORMAL_FILL_MODIFIER ;
		double decisionPointMod ;
		if (!has30)
		{
			decisionPointMod = GameSettings.instance().getProperty("DECISION_POINT_SPEED_FACTOR");
			normalFillModifier /= decisionPointMod;
		}
		// The fill closes a fraction of the gap each step: with target 1, shown 0, alpha 1 and
		// modifier 0.16 it becomes 0.16, then 0.2944; a speed factor of 2 halves the modifier to
		// 0.08.
		m_shownPercent += ((float)(diff * p_alpha * normalFillModifier));
		if (p_alpha == 0) m_shownPercent = m_percent;
		if (false == m_visible) reset();
	}
	
	virtual public	Player getPlayer (){ 
		return m_player;
	}
	
	virtual public	Vector2D getSourcePosition (){
		return (false == isFromBallPlayer()) ? m_player.position2D : m_player.team.match.ball.owner.position2D;
	}
	
	virtual public	Player getSourcePlayer (){
		return (false == isFromBallPlayer()) ? m_player : m_player.team.match.ball.owner;
	}
	
	virtual public	bool isFromBallPlayer (){
		bool result = (false == RuntimeServices.EqualityOperator(m_button, null));
		if (result) result = m_button.text == Button.ALLEYOOP;
		if (result) result = (m_player.team.match.ball.owner != null);
		return result;
	}
	
	virtual public	Vector2D getTarget (){
		Vector2D target;
		// An alley-oop with a ball owner targets this player, since the arrow then starts at the
		// owner (see getSourcePosition).
		if (m_button != null && m_button.text == Button.ALLEYOOP && m_player.team.match.ball.owner)
			target = m_player.position2D;
		else if (m_button != null && m_button.text == Button.DOUBLE_UP)
			target = m_player.match.ball.location;
		else if (m_button != null && m_button.text == Button.PICK)
			target = m_player.pickPlayer.position2D;
		else if (m_button != null && m_button.text == Button.CHEAT)
		{
			Vector2D gotoPosition = null;
			double offsetDistance;
			Vector2D ballLoc = null;
			Vector2D defLoc = null;
			gotoPosition = m_player.cache;
			ballLoc = m_player.match.ball.location;
			if (m_player.defenseTarget)
			{
				defLoc = m_player.defenseTarget.position2D;
				offsetDistance = 2;
				// For CHEAT, the offset point is built from the defended player, the ball and a
				// distance of 2, and it is written into the player's shared cache vector, which is
				// returned as the target.
				m_player.calculateOffsetPosition(gotoPosition, defLoc, ballLoc, m_player, offsetDistance);
				target = gotoPosition;
			} else target = ballLoc;
		} else target = m_player.team.opposingBasket.location;
		return target;
	}
	
	virtual public	void  setTarget ( Vector2D p_target  ){
		m_target = p_target;
	}
	
	virtual public	float getAngleToTarget (){
		Vector2D targetLocation = null;
		Vector2D vector = null;
		// The shared cache vector ends up as the point minus targetLocation, so the angle runs
		// from targetLocation to that point.
		vector = m_player.cache;
		if (m_button != null && m_button.text == Button.ALLEYOOP && m_player.team.match.ball.owner) {
			targetLocation = m_player.team.match.ball.owner.position2D;
			vector.copy(m_player.position2D);
		}
		else if (m_button != null && m_button.text == Button.DOUBLE_UP) {
			targetLocation = m_player.position2D;
			vector.copy(m_player.team.match.ball.location);
		}
		else
		{
			targetLocation = m_player.position2D;
			vector.copy(getTarget());
		}
		float degreesToTarget;
		degreesToTarget = default(float);
		vector.decrementBy(targetLocation);
		Vector2D targetVec = vector;
		degreesToTarget = Mathf.Atan2(targetVec.y, targetVec.x) * 57.29578f;
		if (!(degreesToTarget >= 0)) degreesToTarget = (360 + degreesToTarget) % 360;
		// Angles are brought into 0 to 360 and then mirrored: (0,1) gives 90, then 270; (0,-1)
		// gives -90, 270, then 90; and (1,0) gives 360 rather than 0.
		degreesToTarget = 360 - degreesToTarget ;
		// The added 180 is not wrapped, so results can reach 540.
		if (targetIsOppositeDirection()) degreesToTarget += 180;
		return degreesToTarget;
	}
	
	virtual public	bool targetIsOppositeDirection (){
		bool result = (false == RuntimeServices.EqualityOperator(m_button, null));
		if (result) {
			result = m_button.text == Button.FAKE_SHOT;
			if (!result) result = m_button.text == Button.POST;
			if (!result) result = m_button.text == Button.KICKOUT;
		}
		return result;
	}
	
	virtual public	float percent {
		get {
			return m_shownPercent;
		}
		// The setter sets the target fill while the getter returns the eased shown fill, so a
		// value read back right after setting can differ.
		set {
			m_percent = value;
		}
	}
	
	virtual public	void  reset (){
		m_percent = 0;
		m_shownPercent = 0;
	}

	virtual public	void  setButton ( Button p_button  ){
		m_button = p_button;
		if (RuntimeServices.EqualityOperator(p_button, null)) m_visible = false; else {
			// When the button can animate and the arrow is at zero fill, both fills snap to 1 so
			// the arrow shows full at once.
			if (m_button.canAnimate && m_shownPercent == 0) {
				m_percent = 1;
				m_shownPercent = 1;
			}
			bool visible = true;
			if (!RuntimeServices.EqualityOperator(null, m_3d)) m_3d.setVisible(visible);
		}
	}
	
	virtual public	Gesture getGesture (){
		return m_gesture;
	}
	
	virtual public	void  setVisible ( bool p_visible  ){
		m_visible = p_visible;
	}
	
	virtual public	bool visible {
		get {
			bool visible = m_visible;
			if (visible) {
				// m_button is read whenever m_visible is true, so setVisible(true) needs a button
				// set first; the arrow also counts as visible when its button is hidden but can
				// animate.
				visible = m_button.visible;
				if (!visible) visible = m_button.canAnimate;
			}
			return visible;
		}
	}
	
	virtual public	Button getButton (){
		return m_button;
	}
}
