/*
 * Screen state that wipes only the current layer and shows screen 18. update polls takeState for a
 * successor of SCREEN_MATCHREWARD and switches to it once one is returned.
 */
using System;

[Serializable]
    public class MatchRewardScreenState : GameState
    {
        public MatchRewardScreenState()
        {
        }

        public override void enter(GameController p_gameController)
        {
            base.enter(p_gameController);
            UILayer uI = p_gameController.game.getUI();
            uI.wipeCurrent();
            uI.showScreen(18);
        }

        public override void update(GameController p_gameController, int p_time)
        {
            base.update(p_gameController, p_time);
            string str = p_gameController.takeState(GameState.SCREEN_MATCHREWARD);
            // A null result keeps the reward screen and polling repeats.
            if (null != str)
            {
                p_gameController.changeState(str);
            }
        }
    }
