/*
 * Tutorial steps valued in order, CreateTeam 1 to Finish 14, with Jumped set apart at 99.
 */
using System;

[System.Serializable]
public enum Tutorial
{
	None = 0,
	CreateTeam,
	Introduce,
	Scout,
	ViewLineup,
	FirstMatch,
	TrainPlayer,
	SecondMatch,
	EvolvePlayer,
	EquipPlayer,
	EnterPvpGroup,
	BuyCards,
	BuyBoosts,
	GiftPack,
	Finish,
	Jumped = 99
}
