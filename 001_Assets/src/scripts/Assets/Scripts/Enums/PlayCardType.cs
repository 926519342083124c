/*
 * Card colours 1 to 5 with BlueCard at 2 and RedCard at 3.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum PlayCardType 
{
	GreenCard = 1,
	BlueCard,
	RedCard,
	OrangeCard,
	DiamondCard
}
