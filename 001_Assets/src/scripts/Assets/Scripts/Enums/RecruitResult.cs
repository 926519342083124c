/*
 * Outcome codes of a recruit: success, or not enough coins or diamonds.
 */
using System;


[System.Serializable]
public enum RecruitResult
{
	SUCCESS = 1,
	NO_ENOUGH_Coin = 2,
	NO_ENOUGH_DIAMOND = 3
}
