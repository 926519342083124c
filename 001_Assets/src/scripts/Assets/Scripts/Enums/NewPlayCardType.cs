/*
 * Card colours 1 to 5; RedCard is 2 here but 3 in PlayCardType.
 */
using System;


[System.Serializable]
public enum NewPlayCardType
{
	GreenCard = 1,
	RedCard,
	PurpleCard,
	OrangeCard,
	DiamondCard
}
