/*
 * Draws immediate-mode GUI overlays on training drill circles. During render, before the base
 * render, each circle's screen location gets either a completion icon if the circle is complete
 * or, when its model shows an action, a button. A left-button press inside that button sets the
 * circle's state to CIRCLE_START.
 */
using UnityEngine;

using Object=UnityEngine.Object;

[System.Serializable]
public class CircleTagLayer : UIContainer
{
	private GameMain m_game;
	private Texture2D m_buttonTexture;
	private Texture2D m_completeTexture;
	
	public CircleTagLayer(GameMain p_game) : base(true)
	{
		m_game = p_game;
		// Both textures are loaded once per layer; the as cast yields null if a resource isn't a
		// Texture2D.
		m_buttonTexture = Resources.Load("UIData/dummy") as Texture2D;
		m_completeTexture = Resources.Load("Textures/Player/Training_HUD_Icon_Complete") as Texture2D;
	}
	public override void render()
	{
		// The buttons are drawn before the base render, so child elements render after them.
		this.drawButtons ();
		base.render();
	}
	
	// -- controls -------------------------------
	private void drawButtons()
	{
		string target = null;
		int type = m_game.getMatch().trainingType;
		if (Match.TRAINING_2PSHOOT == type)
			target = Localization.getString(Localization.TXT_DRILL_ACTION_2PSHOOT);
		else if(Match.TRAINING_3PSHOOT == type)
			target = Localization.getString(Localization.TXT_DRILL_ACTION_3PSHOOT);
		else target = Localization.getString(Localization.TXT_DRILL_ACTION_DRIVE);
		float XF = (float)UIElement.factor();
		Circle3D[] circles = m_game.getRoot3D().circle3Ds;
		int count = m_game.getRoot3D().circleCount;
		for (int i=0; i<count; i++)
		{
			Circle3D circle = circles[i];
			Vector2D pos = circle.getScreenLocation();
			if(DrillCircle.CIRCLE_COMPLETE == circle.model.state)
			{
				// draw complete indicator
				drawCompleteIndicator(new Rect(pos.x - 20*UIElement.XFactor, 
											   pos.y - 80*UIElement.YFactor, 
												64*UIElement.XFactor, 81*UIElement.YFactor));
				continue;
			}
			if(!circle.model.showAction())
				continue;
			// draw button
			drawFadeButton(new Rect(pos.x-40*UIElement.XFactor, 
									pos.y-30*UIElement.YFactor, 
									80*UIElement.XFactor, 60*UIElement.YFactor), circle.model);
		}
	}
	private void drawFadeButton(Rect p_rect, DrillCircle p_circle)
	{
		Event e = Event.current;
		
		Vector2 point = e.mousePosition;
		Rect rect = new Rect(0, 0, p_rect.width, p_rect.height);
		// The group is wider than the button by 6+28*XFactor, and the texture is drawn at the
		// group's origin.
		GUI.BeginGroup(new Rect(p_rect.x, p_rect.y, p_rect.width+6+28*UIElement.XFactor, p_rect.height));
		// The hit test uses p_rect in screen coordinates against the mouse position. Both branches
		// draw the same texture; only a left-button mouseDown changes state.
		if (p_rect.Contains(point) && Event.current.button == 0 && Event.current.isMouse && e.type == EventType.mouseDown)
		{
			GUI.DrawTexture(rect, m_buttonTexture);
			p_circle.state = DrillCircle.CIRCLE_START;
		}
		else
		{
			GUI.DrawTexture(rect, m_buttonTexture);
		}
		
		GUI.EndGroup();
	}
	private void drawCompleteIndicator(Rect p_rect)
	{
		GUI.DrawTexture(p_rect, m_completeTexture);
	}
}
