/*
 * Failure codes 10001 and 10002 for a search lacking diamonds or coins.
 */
using System;


[System.Serializable]
public enum SearchResultStatus
{
	NOT_ENOUGH_DIAMOND = 10001,
	NOT_ENOUGH_COIN = 10002
}
