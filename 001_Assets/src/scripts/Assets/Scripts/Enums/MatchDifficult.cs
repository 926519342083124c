/*
 * Difficulties Easy 1, Normal 2, Hard 3; a default 0 has no name.
 */
using System;

[System.Serializable]
public enum MatchDifficult
{
	Easy = 1,
	Normal,
	Hard
}
