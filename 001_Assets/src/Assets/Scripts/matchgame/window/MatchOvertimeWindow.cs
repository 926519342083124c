/*
 * Reuses the half-time window's layout and relabels its title as overtime. When the match's
 * isPControl flag is set, the match resumes at once and the window is disposed without waiting for
 * input.
 */
using System;

    [System.Serializable]
    public class MatchOvertimeWindow : MatchHalfTimeWindow
    {
        public MatchOvertimeWindow(GameMain p_game) : base(p_game)
        {
            MatchOvertimeWindow matchOvertimeWindow;
            matchOvertimeWindow = this;
            // The title is set before the isPControl check.
            matchOvertimeWindow._setupOT();
            if (m_game.getMatch().isPControl)
            {
                m_game.resumeMatch();
                dispose();
            }
        }

        private void _setupOT()
        {
            ((object)((UIContainer)this).getView("title0") as UILabel).text = Localization.getString("TXT_LABEL_OVERTIME");
        }

        public override void dispose()
        {
            ((UIContainer)this).dispose(true, true);
        }
}
