/*
 * Purchase check results, canBuy = 0 up to buyLimitPassed = 4.
 */
using System;


[System.Serializable]
public enum CheckBuyItemInfo 
{
	canBuy,
	otoTimeout,
	otoLimitPassed,
	lowLevel,
	buyLimitPassed,
	
}
