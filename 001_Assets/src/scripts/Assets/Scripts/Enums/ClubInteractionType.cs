/*
 * Club interactions numbered from 1: energy 1, match 2, blessing 3.
 */
using System;



[System.Serializable]
public enum ClubInteractionType
{
	CLUB_INTERACTION_ENERGY = 1,
	CLUB_INTERACTION_MATCH,
	CLUB_INTERACTION_BLESSING
}
