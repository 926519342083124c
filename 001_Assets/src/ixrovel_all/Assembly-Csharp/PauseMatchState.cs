/*
 * Game state that overrides nothing, so all of its behavior comes from GameState.
 */
using System;

[Serializable]
public class PauseMatchState : GameState
{
}
