/*
 * Codes 1 and 2 for the SIGN_COIN and SIGN_DIAMOND search kinds.
 */
using System;


[System.Serializable]
public enum SearchType
{
	SIGN_COIN = 1,
	SIGN_DIAMOND = 2
}
