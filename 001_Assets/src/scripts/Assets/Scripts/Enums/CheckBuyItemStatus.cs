/*
 * cannotBuy is 0, so a default value means cannot buy.
 */
using System;

[System.Serializable]
public enum CheckBuyItemStatus
{
	cannotBuy,
	canBuy
}
