/*
 * Runs only the base GameState behaviour in enter, update and exit. It shows no screen and never
 * asks takeState for a successor.
 */
using System;

[Serializable]
public class MatchEndScreenState : GameState
{
    public MatchEndScreenState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }
}
