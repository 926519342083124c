/*
 * Turns mouse or touch events into match actions. Each frame, update reads Event.current and,
 * while the game allows interaction, routes press, drag and release. A press flags every player
 * view within click range and collects the visible gesture arrows, from human-team players, whose
 * source player is flagged; with no candidates, m_mouseDown stays false and drag and release are
 * ignored. Drags feed points to GestureParser. A release picks one arrow and, if it carries a
 * button, rolls success, fills the team's active choice and asks ResultResolver to resolve it. A
 * full time bar cancels any gesture in progress.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GestureLayer : UIContainer
{
	/// <summary>
	/// Click radius in screen units before scaling. For example, with XFactor 1.5 a player counts
	/// as in range under 90.
	/// </summary>
	[NonSerialized]
	private static int GESTURE_CLICK_RANGE = 60;
	private Root3D m_rootView;
	/// <summary>
	/// Built once in the constructor from the first playerCount views. Lookups index it directly,
	/// so every gesture's source player must be one of those.
	/// </summary>
	private Dictionary<Player, Player3D> m_playerToViewMap;
    private List<GestureArrow> m_gestureCandidates;
    private GestureParser m_gesture = null;
    /// <summary>
    /// True only between a press that found candidates and either the release or a decision-point
    /// cancel.
    /// </summary>
    private bool m_mouseDown;
    /// <summary>
    /// Reused for each distance check instead of allocating a new vector.
    /// </summary>
    private Vector2 m_cache = new Vector2();
    public GestureLayer(GameMain p_game)
            : base(true) // strict on
    {
        m_rootView = p_game.getRoot3D();
        m_gesture = new GestureParser(m_rootView.court3D);
        m_gestureCandidates = new List<GestureArrow>();
        m_playerToViewMap = new Dictionary<Player, Player3D>();
        this.initializePlayerToViewMap();
    }
    public override void update()
    {
        base.update();
		Event e = null;
        Vector2 gestureInput = new Vector2();
        Gesture g = null;
		Player p = null;
		e = Event.current;
		gestureInput = e.mousePosition;
		// The first player view is the route to the match and game, so at least one view must
		// exist.
		p = m_rootView.player3Ds[0].getPlayer();
		if (!p.match.game.canInteract())
			return;
		if (e.type == EventType.mouseDown)
        {
            this.onMouseDown(gestureInput);
        }
        else if (e.type == EventType.mouseUp)
        {
            this.onMouseUp(gestureInput);
        }
        else if (e.type == EventType.mouseDrag)
        {
            this.onMouseDrag(gestureInput);
        }
    }
    private void initializePlayerToViewMap()
    {
		int i = 0;
		int count = 0;
		Player3D playerView = null;
		Player player = null;
		
		Player3D[] p3Ds = m_rootView.player3Ds;
		count = (int)m_rootView.playerCount;
        for (i=0; i<count; i++)
        {
			playerView = p3Ds[i];
			player = playerView.getPlayer();
            m_playerToViewMap[player] = playerView;
        }
    }
    private void onMouseDown( Vector2 p_location )
    {
        m_gesture.clearPoints();
        this.updateClickRangeFlags(p_location);
        this.collectPotentialGestures();
    }
    private void onMouseDrag (Vector2 p_location)
    {
		// Checked before every drag point, so a time bar that fills mid-drag clears the points and
		// candidates and stops further tracking.
		this.checkDecisionPoint();
        if (m_mouseDown)
        {
            m_gesture.addPoint(p_location);
            m_gesture.parseCurrentSwipe(m_gestureCandidates);
        }
    }
    private void checkDecisionPoint()
    {
		Match match = null;
		Player p = null;
		Player3D view = null;
		Player3D[] p3Ds = m_rootView.player3Ds;
		view = p3Ds[0];
		p = view.getPlayer();
		match = p.match;
		if (match.timeBar.fillPercent() >= 1)
        {
            m_mouseDown = false;
            m_gesture.clearPoints();
            m_gestureCandidates.Clear();
        }
    }
    private void onMouseUp( Vector2 p_location )
    {
		GestureArrow chosenGesture = null;
        if (m_mouseDown)
        {
            // The parser picks among the candidates and may return null, which onGestureCompleted
            // ignores.
            chosenGesture = m_gesture.checkSwipeGesture(m_gestureCandidates);
            this.onGestureCompleted(chosenGesture);
            m_gesture.clearPoints();
        }
        m_mouseDown = false;
    }
    private void updateClickRangeFlags(Vector2 p_location)
    {
        int i = 0;
		int count = 0;
		Player3D playerView = null;
		Player3D[] p3Ds = m_rootView.player3Ds;
		count = (int)m_rootView.playerCount;
        for (i=0; i<count; i++)
        {
			playerView = p3Ds[i];
            // Range flags are recomputed on every press and read later by playerClickRangeFlagSet.
            playerView.isInClickRange = this.playerIsInClickRange(playerView, p_location);
        }
    }
    private void collectPotentialGestures()
    {
        int i = 0;
		int count = 0;
		Player3D playerView = null;

        m_gestureCandidates.Clear();
		Player3D[] p3Ds = m_rootView.player3Ds;
		count = (int)m_rootView.playerCount;
        for (i=0; i<count; i++)
        {
			playerView = p3Ds[i];
            if (this.isHumanTeam(playerView))
                this.collectPotentialGesturesFromPlayer(playerView);
        }
		// if no valid gesture, don't respond to drag/up behaviors
        if (m_gestureCandidates.Count == 0)
            m_mouseDown = false;
        else
            m_mouseDown = true;
    }
    private void collectPotentialGesturesFromPlayer(Player3D p_playerView)
    {
        int i = 0;
		int count = 0;
		Player currPlayer = null;
		UnityScript.Lang.Array gesArray = null;
		GestureArrow gesCandidate = null;
		Player player = null;
		Player3D playerView = null;
		
		currPlayer = p_playerView.getPlayer();
        gesArray = currPlayer.getGestures();
		count = (int)gesArray.length;
        for (i=0; i<count; i++)
        {
			gesCandidate = gesArray[i] as GestureArrow;
			player = gesCandidate.getSourcePlayer();
			playerView = m_playerToViewMap[player];
            // An arrow qualifies only if its source player was flagged at press time and it is
            // currently visible. Each chosen arrow is reset for the new swipe.
            if (this.playerClickRangeFlagSet(player) && (bool)gesCandidate.visible)
            {
                m_gestureCandidates.Add(gesCandidate);
                gesCandidate.reset();
            }
        }
    }
    private bool playerIsInClickRange(Player3D p_player, Vector2 p_click)
    {
        bool inRange = false;
        float dist = this.distanceToClick(p_player, p_click);
        // The comparison is strict, so a distance exactly equal to the scaled range is out of
        // range.
        if (dist < GESTURE_CLICK_RANGE*UIElement.XFactor)
            inRange = true;
        return inRange;
    }
    private bool playerClickRangeFlagSet(Player p_player)
    {
        Player3D playerView = null;
		playerView = m_playerToViewMap[p_player];
        return playerView.isInClickRange;
    }
    private bool isHumanTeam(Player3D p_player)
    {
		Player player = null;
		Team team = null;
        player = p_player.getPlayer();
		team = player.team;
        return team.isHuman;
    }
    // in 2d screen space
    private float distanceToClick(Player3D p_player, Vector2 p_clickLocation)
    {
        Vector2D playerScreenLocation = null;
		playerScreenLocation = p_player.getScreenLocation();
        this.m_cache.x = (float)playerScreenLocation.x;
        this.m_cache.y = (float)playerScreenLocation.y;
        return Vector2.Distance(this.m_cache, p_clickLocation);
    }
    private void onGestureCompleted(GestureArrow p_chosenGesture)
    {
       if (RuntimeServices.EqualityOperator(p_chosenGesture, null))
            return;
		Button button = null;
		Player source = null;
		button = p_chosenGesture.getButton();
		source = p_chosenGesture.getPlayer();
		// The previous button is saved and the current one cleared, so a gesture without a button
		// leaves s_currButton null.
		ActionButton.s_prevButton = ActionButton.s_currButton;
		ActionButton.s_currButton = null;
		
		if (null != button)
		{
			ActionButton.s_currButton = button;
			this.issueActionResolution(button, source);
		}
    }
    private void issueActionResolution(Button p_button, Player p_player)
    {
		ProbabilityCalculator pc = null;
		ActiveChoice activeChoice = null;
		double successRate = 0;
		bool success;
		bool success2;
		int rollResult = -1;
		string options = null;
		Team team = null;
		// The button text serves as both the feedback label and the active choice's name.
		options = p_button.text;
		p_player.match.spawnActionFeedback(p_player, options, false, false);
		p_button.pressed = true;
		p_player.match.startInactivityClock();

		successRate = p_button.successRate;
		pc = ProbabilityCalculator.instance();
		success = pc.successRoll("setActiveChoice (" + options + ")", successRate, 2);

		team = p_player.team;
		activeChoice = team.activeChoice;
        activeChoice.name = options;
        activeChoice.successRate = successRate;
        activeChoice.success = success;
        activeChoice.player = p_player;
        activeChoice.used = false;
		// The team's existing activeChoice object is overwritten field by field, and used is reset
		// so the resolver treats it as fresh.
		activeChoice.isGesture = activeChoice.isGestureAction();
		// During the first-match tutorial with drawLine set, the flag is cleared, skipFlag is
		// bumped and a message is sent to the game before the action resolves.
		if(TutorialController.isStatus(Tutorial.FirstMatch) &&
			TutorialController.drawLine) {
			TutorialController.drawLine = false;
			TutorialController.skipFlag++;
			p_player.match.game.handleMessage (0, GameState.IN_MATCH_STATE);
		}
        ResultResolver s = ResultResolver.instance();
        s.resolveButtonAction(p_player.match);
    }
}
