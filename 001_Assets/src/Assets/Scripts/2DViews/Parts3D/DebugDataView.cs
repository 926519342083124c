/*
 * Draws a debug overlay on each update, all of it gated by TestValues.s_showDebug. Each of the
 * first playerCount players gets a label under its screen position with name, id, attributes and
 * its latest log lines. On the left sit a box with the latest global calculation entries and a box
 * with the action log. Text goes through drawTextBox or drawTextBox2, which differ only in
 * alignment, and render passes on to the base HUD only while visible.
 */
using System;
using UnityEngine;

// A display class that shows debug data around each player
[Serializable]
public class DebugDataView : MatchHUD {
    /// <summary>
    /// How many recent log lines each player label shows, while NUM_ENTRIES_GLOBAL does the same
    /// for the global box.
    /// </summary>
    [NonSerialized]
    private static int NUM_ENTRIES = 3;
    [NonSerialized]
    private static int NUM_ENTRIES_GLOBAL = 8;
    [NonSerialized]
    private static int TEXT_SIZE = 12;
    // Delegate to the controller for all logic
    public GameMain                 m_game;
    public GUIStyle     m_style;

    public GUIStyle m_styleO;
    public GUIStyle m_style2;
    public GUIStyle m_styleO2;

    public DebugDataView(GameMain p_game):base(true) {
        m_game = p_game;

        m_style = createStyle(TextAnchor.MiddleCenter, Color.black);
        m_styleO = createStyle(TextAnchor.MiddleCenter, Color.white);
        m_style2 = createStyle(TextAnchor.MiddleLeft, Color.black);
        m_styleO2 = createStyle(TextAnchor.MiddleLeft, Color.white);

        name = "DebugLayer";
    }

    public virtual GUIStyle createStyle(TextAnchor p_alignment, Color p_color) {
        GUIStyle result = new GUIStyle();
        result.alignment = p_alignment;
        result.normal.textColor = p_color;
        result.font = Resources.Load("Fonts/COLLEGE") as Font;
        // The base size of 12 scales with screen height, so a YFactor of 1.5 gives 18.
        result.fontSize = (int) (TEXT_SIZE * UIElement.YFactor);
        return result;
    }

    public override void update() {
        drawPlayers();
        drawGlobal();
        drawAction();

        base.update();
    }

    public virtual void drawAction() {
        if (DebugData.actionVisible && TestValues.s_showDebug) {
            Player3D[] p3ds = m_game.getRoot3D().player3Ds;
            Player3D p3d = p3ds[0];
            Player pJ2D = p3d.getPlayer();
            string text = string.Empty;
            int numEntries = 0;

            int len = DebugData.globalActionLogData.Count;
            for (int index = 0; index < len; index++) {
                text += "\n" + DebugData.globalActionLogData[index];
            }

            // Unlike the other boxes, this one appends every action log entry with no cap.
            drawTextBox2(text, new Rect(0, 300, 100*UIElement.XFactor, (TEXT_SIZE+1) * UIElement.YFactor * numEntries));

        }
    }

    public virtual void drawGlobal() {
        if (DebugData.globalVisible && TestValues.s_showDebug) {
            Player3D[] p3ds = m_game.getRoot3D().player3Ds;
            Player3D p3d = p3ds[0];
            Player pJ2D = p3d.getPlayer();
            string text = "ACTION RESOLUTION CALCULATIONS";
            int numEntries = 0;
            int len = DebugData.globalLogData.length;

            if (len >= NUM_ENTRIES_GLOBAL) {
                numEntries = NUM_ENTRIES_GLOBAL;

                // Get the last few
                int startIndex = len - NUM_ENTRIES_GLOBAL;
                // With 10 entries and a cap of 8, the start index is 2 and indices 2 through 9 are
                // shown.
                for (int index = startIndex; index < len; index++) {
                    text += "\n" + DebugData.globalLogData[index];
                }

            } else {
                numEntries = len;
                for (int index = 0; index < len; index++) {
                    text += "\n" + DebugData.globalLogData[index];
                }
            }

            drawTextBox2(text, new Rect(0, 100, 100*UIElement.XFactor, (TEXT_SIZE+1) * UIElement.YFactor * numEntries));
        }
    }

    public virtual void drawPlayers() {
        double yfactor = UIElement.factor();
        Player3D[] p3ds = m_game.getRoot3D().player3Ds;
        int playerCount = m_game.getRoot3D().playerCount;

        // Only the first playerCount entries of player3Ds are read, not the whole array.
        for (int index = 0; index < playerCount; index++) {
            Player3D p3d = p3ds[index];
            Player pJ2D = p3d.getPlayer();
            Vector2D screenPos = p3d.getScreenLocation();

            if (pJ2D.debugData.visible && TestValues.s_showDebug) {
                string text = pJ2D.name + " " + pJ2D.id;
                text += "\n" + pJ2D.debugData.attributesString;

                int numEntries = 1;
                int len = pJ2D.debugData.logData.length;
                if (len >= NUM_ENTRIES) {
                    // The two extra lines count the name line and the attributes line, so with 5
                    // log entries the last 3 are shown and the box is sized for 5 lines.
                    numEntries = NUM_ENTRIES+2;

                    // Get the last few
                    int startIndex = len - NUM_ENTRIES;
                    for (int i = startIndex; i < len; i++) {
                        text += "\n" + pJ2D.debugData.logData[i];
                    }
                } else {
                    numEntries = len+2;
                    for (int i = 0; i < len; i++) {
                        text += "\n" + pJ2D.debugData.logData[i];
                    }
                }
                
                // Each line gets 13 base units of height scaled by YFactor, and the box starts 50
                // units left of the player's projected point.
                drawTextBox(text, new Rect(screenPos.x - 50, screenPos.y, 100*UIElement.XFactor, (TEXT_SIZE+1) * UIElement.YFactor * numEntries));
            }
        }
    }
    // Make a rect with black color text then shift it a few pixels to make a white
    // border around it
    public virtual void drawTextBox(string p_text, Rect p_rect) {
        // White border around black
        for (int dy = -1; dy < 2; dy++) {
            // Offsets run from -1 to 1 on each axis, so nine white copies are drawn, including one
            // at the exact position, before the black text goes on top.
            for (int dx = -1; dx < 2; dx++) {
                GUI.Label(new Rect(p_rect.x+dx, p_rect.y+dy, p_rect.width, p_rect.height), p_text, m_styleO);
            }
        }
        GUI.Label(p_rect, p_text, m_style);
    }

        // Make a rect with black color text then shift it a few pixels to make a white
    // border around it
    public virtual void drawTextBox2(string p_text, Rect p_rect) {
        // White border around black
        for (int dy = -1; dy < 2; dy++) {
            for (int dx = -1; dx < 2; dx++) {
                GUI.Label(new Rect(p_rect.x+dx, p_rect.y+dy, p_rect.width, p_rect.height), p_text, m_styleO2);
            }
        }
        GUI.Label(p_rect, p_text, m_style2);
    }

    public override void render() {
        if (visible) {
            base.render();
        }
    }
}
